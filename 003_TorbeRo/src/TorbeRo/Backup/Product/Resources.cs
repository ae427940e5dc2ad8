using System;
using System.Drawing;

namespace TorbeRo.Backup.Product
{
    /// <summary>
    /// Settings of this product build: its names, the data folders of the older products it
    /// imports from, and the switches that tell one edition of the console from another.
    /// </summary>
    public static class Resources
    {
        public static string strProductName => "TorbeRo Backup";
        public static string strProductNameSQL => "TorbeRo Backup for MS SQL Server";
        public static string strProductNameSE => "TorbeRo Backup Server Edition";
        public static string ProductPublisher => "TorbeRo";

        // Appended to the common/local application data folder.
        public static string ApplicationDataFolder => "\\TorbeRo\\Backup";
        public static string ApplicationDataFolderExchange => "\\TorbeRo\\Backup for Exchange";
        public static string ApplicationDataFolderSQL => "\\TorbeRo\\Backup for MS SQL Server";
        public static string ApplicationDataFolderSystemImage => "\\TorbeRo\\Backup System Image";
        public static string ApplicationDataFolderSE => "\\TorbeRo\\Backup Server Edition";

        public static string mnuFileAccount => "File System";
        public static string ModuleWizard => "Wizard";
        public static string TextListDash => " - ";

        // The normal build: licence form UnregisteredForm, the full console and every provider.
        public static bool VLicensing => false;
        public static bool AllowConsole => true;
        public static bool AllowBackupPlanEdit => true;
        public static bool AllowRestoreWizardOpening => true;
        public static bool OnlyS3AndAzure => false;
        public static bool SignUpEnabled => false;
        public static bool AllowVSS => true;
        public static bool DefaultUseVSS => false;
        public static bool DefaultUseBlockLevel => false;

        public static Icon MainIcon => TorbeRo.Backup.Console.Properties.Resources.MainIcon;

        // No product-specific image: the console shows its own.
        public static Bitmap CheckForUpdateImage => null;

        // The console does not start after this date.
        public static DateTime ExpirationDate => new DateTime(2027, 6, 30);
    }
}
