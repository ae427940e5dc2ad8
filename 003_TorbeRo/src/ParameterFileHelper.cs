using System.IO;
using System.Text;

/// <summary>
/// The arguments handed over in a file (/inputFile): one argument a line.
/// </summary>
public static class ParameterFileHelper
{
    public static string[] ReadParameters(string path, Encoding encoding)
    {
        return File.ReadAllLines(path, encoding);
    }

    public static void DeleteFile(string path)
    {
        File.Delete(path);
    }
}
