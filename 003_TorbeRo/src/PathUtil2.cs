using System.IO;

/// <summary>
/// Path helpers of the console.
/// </summary>
public static class PathUtil2
{
    public static string Combine(string folder, string name)
    {
        return Path.Combine(folder, name);
    }

    // TextFitting's names: a = Combine, e = the root, b = the folder, c = the file name.
    public static string a(string folder, string name) { return Combine(folder, name); }
    public static string e(string path) { return Path.GetPathRoot(path); }
    public static string b(string path) { return Path.GetDirectoryName(path) ?? string.Empty; }
    public static string c(string path) { return Path.GetFileName(path); }
}
