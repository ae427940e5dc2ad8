using System.IO;

/// <summary>
/// File operations of the engine.
/// </summary>
public static class FileHelper
{
    public static bool FileExists(string path) { return File.Exists(path); }

    public static bool Exists(string path) { return FileExists(path); }

    public static void DeleteFile(string path) { File.Delete(path); }

    public static void Delete(string path) { DeleteFile(path); }

    /// <summary>
    /// Writes the text as the whole file.
    /// </summary>
    public static void WriteAllText(string path, string contents) { File.WriteAllText(path, contents); }

    public static StreamWriter CreateText(string path) { return new StreamWriter(path, false); }

    public static void Copy(string source, string target, bool overwrite) { File.Copy(source, target, overwrite); }
}
