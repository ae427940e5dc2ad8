/// <summary>
/// What this build of the product offers.
/// </summary>
public static class FeatureFlags
{
    public static bool IsSQLProductType()
    {
        return false;
    }

    public static bool IsInternalLicense()
    {
        return false;
    }

    // The console's start: the edition of this build and what it may do.
    public static bool IsBusinessEdition() { return false; }
    public static bool IsSqlProduct() { return IsSQLProductType(); }
    public static bool IsSystemImageProduct() { return false; }
    public static bool IsExchangeProduct() { return false; }
    public static bool IsHyperVProduct() { return false; }
    public static bool IsStrictLicense() { return true; }

    public static bool IsWindows()
    {
        return System.Environment.OSVersion.Platform == System.PlatformID.Win32NT;
    }

    /// <summary>
    /// Plans are handed to the Windows task scheduler.
    /// </summary>
    public static bool CanReschedulePlans()
    {
        return IsWindows();
    }
}
