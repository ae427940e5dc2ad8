namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// The free edition backs up this computer only: a network path (\\server\share) is limited.
    /// </summary>
    public static class ServerLimitRules
    {
        public static bool IsLimited(string path)
        {
            return path.StartsWith(@"\\") || path.StartsWith("//");
        }
    }
}
