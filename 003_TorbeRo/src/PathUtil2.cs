using System.IO;

/// <summary>
/// Path helpers of the console.
/// </summary>
public static class PathUtil2
{
    public static string Combine(string folder, string name)
    {
        // Path.Combine drops folder when name is rooted.
        return Path.Combine(folder, name);
    }

    public static string GetRoot(string path) { return Path.GetPathRoot(path); }
    /// <summary>
    /// Returns empty instead of null for a root or null path.
    /// </summary>
    public static string GetFolder(string path) { return Path.GetDirectoryName(path) ?? string.Empty; }
    public static string GetFileName(string path) { return Path.GetFileName(path); }
}
