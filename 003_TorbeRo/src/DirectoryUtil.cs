using System.IO;

/// <summary>
/// Folder helpers; a folder that does not exist has no files.
/// </summary>
public static class DirectoryUtil
{
    public static string[] GetFiles(string folder, string mask)
    {
        return Directory.Exists(folder) ? Directory.GetFiles(folder, mask) : new string[0];
    }

    public static bool Exists(string folder)
    {
        return Directory.Exists(folder);
    }

    public static void Create(string folder)
    {
        Directory.CreateDirectory(folder);
    }
}
