using System;
using System.IO;
using TorbeRo.Backup.Engine;

/// <summary>
/// The console's licence state: the trial's end, and saving the licence data the licence form left.
/// </summary>
public static class LicenseManager2
{
    /// <summary>
    /// The virtual machines the licence allows (the VM plan wizards' limit).
    /// </summary>
    public static int GetMaxVmCount()
    {
        return LicenseCheck.GetVmLimit();
    }

    public static bool IsTrialExpired()
    {
        return LicenseGate<LicensedProduct>.GetState() == LicenseState.TrialExpired;
    }

    /// <summary>
    /// Saves the licence data of the settings folder; false when it cannot be written.
    /// </summary>
    public static bool SaveOptions()
    {
        try
        {
            LicenseData.Save();
            return true;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return false;
        }
    }

    public static bool IsFreeEdition() { return FeatureFlags.IsFreeEdition(); }
}
