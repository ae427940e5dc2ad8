using System;
using System.IO;
using TorbeRo.Backup.Engine;
using TorbeRo.Stubs;

/// <summary>
/// The licence of a build licensed by file: the licence file of the settings folder, and the
/// activation code kept in the registry, which counts only when the licence server confirms it.
/// </summary>
public static class LicenseManager3
{
    public const string RegistryKey = @"SOFTWARE\TorbeRo\Backup";
    public const string RegistryValue = "License";

    /// <summary>
    /// Reads the licence file (license.xml) of the settings folder; one that cannot be read is a LicenseException.
    /// </summary>
    public static void ReadLicenseByFileName()
    {
        try
        {
            LicenseData.Load();
        }
        catch (InvalidOperationException e)
        {
            throw new LicenseException(string.Format("The licence file {0} cannot be read: {1}", LicenseData.FileName, e.Message));
        }
    }

    public static void ReadOnlyLicenseFromRegistry()
    {
        string code = RegistryHost.GetValue(RegistryKey, RegistryValue);
        if (string.IsNullOrEmpty(code))
        {
            throw new NoLicenseException("There is no licence in the registry.");
        }
        LicenseData data = LicenseData.Instance;
        if (!Licensing<LicensedProduct>.ActivateOffline(data.UserEmail, data.ActivateKey, code, data.LicenseExpireDate, data.LicenseCreateDate))
        {
            throw new LicenseException("The licence in the registry is not valid.");
        }
    }
}
