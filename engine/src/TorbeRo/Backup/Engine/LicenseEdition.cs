namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The product whose licence the plan runner asks about.
    /// </summary>
    public class LicenseEdition
    {
    }
}
