using System.IO;

/// <summary>
/// File operations of the engine.
/// </summary>
public static class FileHelper
{
    public static bool C(string path) { return File.Exists(path); }

    public static bool Exists(string path) { return C(path); }

    public static bool FileExists(string path) { return C(path); }

    public static void b(string path) { File.Delete(path); }

    public static void Delete(string path) { b(path); }

    public static void DeleteFile(string path) { b(path); }

    /// <summary>
    /// Writes the text as the whole file.
    /// </summary>
    public static void b(string path, string contents) { File.WriteAllText(path, contents); }

    public static StreamWriter B(string path) { return new StreamWriter(path, false); }

    public static void Copy(string source, string target, bool overwrite) { File.Copy(source, target, overwrite); }
}
