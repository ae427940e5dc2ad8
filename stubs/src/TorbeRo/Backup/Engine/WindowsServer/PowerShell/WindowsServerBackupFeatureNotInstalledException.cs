// Stand-in for the Windows feature check's error when Windows Server Backup is not installed
// (see TorbeRo.Stubs.WindowsServerBackupHost.CheckFeatureInstalled).
using System;

namespace TorbeRo.Backup.Engine.WindowsServer.PowerShell
{
    public class WindowsServerBackupFeatureNotInstalledException : Exception
    {
        public WindowsServerBackupFeatureNotInstalledException(string message) : base(message)
        {
        }
    }
}
