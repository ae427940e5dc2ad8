namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The product the licence classes are asked about (Licensing&lt;LicenseKind&gt;); its name is
    /// the product name sent to the licence server.
    /// </summary>
    public sealed class LicenseKind
    {
    }
}
