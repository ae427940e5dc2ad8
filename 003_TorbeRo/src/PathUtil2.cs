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
}
