using TorbeRo.Backup.Engine;

/// <summary>
/// The console's questions about the licence.
/// </summary>
public static class LicenseManager2
{
    public static bool IsTrialExpired()
    {
        return Licensing<LicenseKind>.GetState() == LicenseState.TrialExpired;
    }
}
