namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// GetState returns each of these; a confirmed licence outranks any trial.
    /// </summary>
    public enum LicenseState
    {
        None,
        Trial,
        TrialExpired,
        Licensed
    }
}
