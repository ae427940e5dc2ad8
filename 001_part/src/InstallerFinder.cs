using System.Reflection;
using TorbeRo.Backup.Engine;
using TorbeRo.Stubs;

/// <summary>
/// Finds the product's installer: downloaded from the vendor's update service into the temporary
/// folder, or the one beside this program. Reports a missing installer and gives null.
/// </summary>
public static class InstallerFinder
{
    public const string InstallerFileName = "TorbeRoSetup.exe";
    public const string UpdateServiceName = "Updates";

    public static string FindInstaller(bool online)
    {
        string path;
        if (online)
        {
            path = VendorWebService.Download(UpdateServiceName, InstallerFileName, PathUtil.GetTempFolder());
        }
        else
        {
            path = PathUtil.Combine(PathUtil.GetDirectoryName(Assembly.GetExecutingAssembly().Location), InstallerFileName);
            path = System.IO.File.Exists(path) ? path : null;
        }
        if (path == null)
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.InstallerNotFoundFormat(), InstallerFileName);
        }
        return path;
    }
}
