namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The check of the machine a run needs a licence for: B() whether the machine is a server, c()
    /// whether the licence covers a server.
    /// </summary>
    public static class ResourceChecker
    {
        public static bool B()
        {
            return System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && System.Environment.OSVersion.Version.Major >= 6 && System.IO.Directory.Exists(@"C:\Windows\System32\ServerManager");
        }

        public static bool c()
        {
            return LicenseChecker.IsPro;
        }
    }
}
