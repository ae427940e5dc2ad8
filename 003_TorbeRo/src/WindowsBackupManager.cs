using System.Collections.Generic;
using TorbeRo.Stubs;

/// <summary>
/// The console's client of Windows Server Backup on this machine (the stand-in): the feature and the volumes.
/// </summary>
public class WindowsBackupManager
{
    /// <summary>Throws WindowsServerBackupFeatureNotInstalledException when the feature is not installed.</summary>
    public void CheckFeatureInstalled()
    {
        WindowsServerBackupHost.CheckFeatureInstalled();
    }

    public bool IsFeatureInstalled()
    {
        return WindowsServerBackupHost.IsFeatureInstalled();
    }

    public void InstallFeature()
    {
        WindowsServerBackupHost.InstallFeature();
    }

    public List<WindowsVolume> GetVolumes()
    {
        return WindowsServerBackupHost.GetVolumes();
    }
}
