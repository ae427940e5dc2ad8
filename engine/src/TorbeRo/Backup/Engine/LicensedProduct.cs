namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The product the console's licence gate asks about (LicenseGate&lt;LicensedProduct&gt;).
    /// </summary>
    public sealed class LicensedProduct
    {
    }
}
