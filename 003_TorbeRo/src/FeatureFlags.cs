using System;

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

    // The plan wizards' flags.
    public static bool AsBackupSource { get { return false; } }
    public static bool IsPro { get { return true; } }
    public static bool AllowBackupAdvanceLevel { get { return true; } }
    public static bool AllowDifferentialAndOtherBackupModes { get { return true; } }
    public static bool IsStorageSelectionEnabled() { return true; }
    public static bool DisposeConnectionsOnClose() { return true; }
    public static bool IsDestinationSelectable() { return IsStorageSelectionEnabled(); }
    public static bool IsDifferentialAvailable() { return AllowDifferentialAndOtherBackupModes; }
    public static bool AllowActionBeforeAfterBackup() { return AllowBackupAdvanceLevel; }
    public static bool NoWebServices() { return false; }
    public static bool IsFreeEdition() { return false; }
    public static bool HasNavigation() { return false; }
    public static bool IsConsoleMode() { return false; }
    public static bool IsLocalBackupMode() { return true; }
    public static bool IsRestoreWizard() { return false; }
    public static bool IsWindowsAzureMode() { return false; }
    public static bool IsS3Edition() { return false; }
    public static bool UseAdvancedDifferential() { return AllowDifferentialAndOtherBackupModes; }
    public static bool IsInstantTrial() { return false; }
    public static bool IsLicenseValid() { return TorbeRo.Backup.Engine.LicenseGate<TorbeRo.Backup.Engine.LicensedProduct>.HasLicense(); }

    /// <summary>
    /// The console does not start after this date (the product's expiry date).
    /// </summary>
    public static DateTime GetExpirationDate()
    {
        return TorbeRo.Backup.Product.Resources.ExpirationDate;
    }

    private static readonly System.DateTime WebzillaEndDate = new System.DateTime(2015, 1, 1);

    /// <summary>
    /// Whether the Webzilla offer still runs; after its end date its OpenStack accounts are plain OpenStack accounts.
    /// </summary>
    public static bool IsValidDate()
    {
        return System.DateTime.Now < WebzillaEndDate;
    }
    // The restore wizard's data types: DataTypeStep names them by agent, RestoreWizardForm by restore.
    public static bool IsFileBackupSupported() { return true; }
    public static bool IsWindowsOsSupported() { return true; }
    public static bool IsMSSQLAgentSupported() { return true; }
    public static bool IsVMwareAgentSupported() { return true; }
    public static bool IsHyperVAgentSupported() { return true; }
    public static bool IsPostgreSQLAgentSupported() { return true; }
    public static bool AllowRestoreFile() { return IsFileBackupSupported(); }
    public static bool AllowBareMetalIndicator() { return IsWindowsOsSupported(); }
    public static bool AllowBareMetalMode() { return IsWindowsOsSupported(); }
    public static bool AllowRestoreDatabaseFeatures() { return IsMSSQLAgentSupported(); }
    public static bool AllowRestoreVMware() { return IsVMwareAgentSupported(); }
    public static bool AllowRestoreHyperV() { return IsHyperVAgentSupported(); }
    public static bool AllowRestorePostgreSql() { return IsPostgreSQLAgentSupported(); }
    public static bool AllowCloudServices() { return !NoWebServices(); }
    public static bool AnonymousRestore() { return false; }
    public static bool IsS3BackupVersion() { return IsS3Edition(); }
}
