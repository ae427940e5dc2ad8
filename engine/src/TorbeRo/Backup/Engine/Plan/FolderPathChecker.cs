namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// Checks a folder given as a plan source; the rules are those of a file path.
    /// </summary>
    public static class FolderPathChecker
    {
        public static bool IsValidPath(string path)
        {
            return CloudPathChecker.IsValidPath(path);
        }
    }
}
