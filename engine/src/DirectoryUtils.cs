using System.IO;

/// <summary>
/// Folder operations of the engine.
/// </summary>
public static class DirectoryUtils
{
    public static bool Exists(string path) { return Directory.Exists(path); }

    public static bool DirectoryExists(string path) { return Exists(path); }

    /// <summary>
    /// Deletes the file if it is there; throwIfMissing asks for an error when it is not.
    /// </summary>
    public static void DeleteFile(string path, bool throwIfMissing)
    {
        if (throwIfMissing && !File.Exists(path))
        {
            throw new FileNotFoundException(path);
        }
        File.Delete(path);
    }

    public static string[] GetFiles(string path) { return Directory.GetFiles(path); }

    public static string[] GetFiles(string path, string mask) { return Directory.GetFiles(path, mask); }

    public static string[] GetDirectories(string path) { return Directory.GetDirectories(path); }
}
