using TorbeRo.Stubs;

/// <summary>
/// What kind of Windows this is, from the product type Windows keeps in the registry: WinNT a
/// workstation, ServerNT a server, LanmanNT a domain controller.
/// </summary>
public static class OperatingSystemInfo
{
    private static string ProductType()
    {
        return RegistryHost.GetValue(@"SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType");
    }

    public static bool IsServerOs()
    {
        string type = ProductType();
        return type == "ServerNT" || type == "LanmanNT";
    }

    public static bool IsDomainController()
    {
        return ProductType() == "LanmanNT";
    }
}
