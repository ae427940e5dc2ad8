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
}
