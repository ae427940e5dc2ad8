namespace TorbeRo.Backup.Console.Properties {
    using System;
    using System.Drawing;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        /// <summary>
        /// Stays null until ResourceManager is first read, so a class that only reads Culture never
        /// loads the resource file.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null here makes every lookup use the calling thread's CurrentUICulture. A non-null value
        /// applies to all threads, because the field is static.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // This check-then-create has no lock, so two threads reaching it together can each
                // build a manager, and the last assignment wins. Both are built from the same base
                // name and assembly, so either one answers lookups the same way. The extra one is
                // simply dropped.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded .resources file
                    // exactly. If it doesn't, the manager is still created, but the first
                    // GetObject or GetString throws MissingManifestResourceException. Localized
                    // satellite assemblies are found relative to the assembly passed here, so
                    // moving the class to another assembly changes where they are looked up.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorbeRo.Backup.Console.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                // Every later call returns the same cached manager, so loaded resource sets are
                // reused instead of being read again from the assembly.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Null means no override is in effect, not that resources are missing.
                return resourceCulture;
            }
            // Assigning here changes every later lookup from any thread, not just the caller's.
            // Assigning null restores per-thread CurrentUICulture. Values already returned are not
            // refreshed, so anything shown before the change keeps its old text or image.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each image property does a fresh GetObject with the current culture. Changing Culture
        /// between two reads can therefore yield images from different cultures.
        /// </summary>
        internal static System.Drawing.Bitmap amazon16 {
            get {
                // Lookup falls back from the requested culture through its parents to the neutral
                // resources. GetObject returns null only when no level has the key. The key
                // literal has to stay equal to the name of the entry in the resource file;
                // renaming only the property is harmless.
                object obj = ResourceManager.GetObject("amazon16", resourceCulture);
                // A null object casts to a null Bitmap, so a missing entry comes back as null
                // rather than throwing; callers that draw the image must handle that. An entry
                // that exists but is not a Bitmap throws InvalidCastException here.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap amazon32 {
            get {
                object obj = ResourceManager.GetObject("amazon32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap amazon_add32 {
            get {
                object obj = ResourceManager.GetObject("amazon_add32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap amazon_china_16 {
            get {
                object obj = ResourceManager.GetObject("amazon_china_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap amazon_china_32 {
            get {
                object obj = ResourceManager.GetObject("amazon_china_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap amazon_china_32_add {
            get {
                object obj = ResourceManager.GetObject("amazon_china_32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap aruba16 {
            get {
                object obj = ResourceManager.GetObject("aruba16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap aruba32 {
            get {
                object obj = ResourceManager.GetObject("aruba32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap aruba_add {
            get {
                object obj = ResourceManager.GetObject("aruba_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap azure16 {
            get {
                object obj = ResourceManager.GetObject("azure16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap azure_32 {
            get {
                object obj = ResourceManager.GetObject("azure_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap azure_add {
            get {
                object obj = ResourceManager.GetObject("azure_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Keys are matched case-sensitively, since IgnoreCase is never set on this manager.
        /// "Azure_Cloud" and "azure16" must keep their exact casing from the resource file.
        /// </summary>
        internal static System.Drawing.Bitmap Azure_Cloud {
            get {
                object obj = ResourceManager.GetObject("Azure_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap backupExchangeWelcome {
            get {
                object obj = ResourceManager.GetObject("backupExchangeWelcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BackupSqlWelcome {
            get {
                object obj = ResourceManager.GetObject("BackupSqlWelcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap backupSystemImage_32 {
            get {
                object obj = ResourceManager.GetObject("backupSystemImage_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BackupWelcome {
            get {
                object obj = ResourceManager.GetObject("BackupWelcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// String properties follow the same fallback and culture rules as the image properties
        /// above. They differ only in using GetString, which does not cast.
        /// </summary>
        internal static string BTN_CLOSE {
            get {
                // GetString returns null when no culture level has the key. It throws
                // InvalidOperationException when the entry exists but is not a string, so an image
                // stored under a string key fails here, not at the caller.
                return ResourceManager.GetString("BTN_CLOSE", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap bucket {
            get {
                object obj = ResourceManager.GetObject("bucket", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bucket32 {
            get {
                object obj = ResourceManager.GetObject("bucket32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap check {
            get {
                object obj = ResourceManager.GetObject("check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap check_grey {
            get {
                object obj = ResourceManager.GetObject("check_grey", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap checkingForUpdate {
            get {
                object obj = ResourceManager.GetObject("checkingForUpdate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap clodo16 {
            get {
                object obj = ResourceManager.GetObject("clodo16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap clodo32 {
            get {
                object obj = ResourceManager.GetObject("clodo32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap clodo32_add {
            get {
                object obj = ResourceManager.GetObject("clodo32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Clodo_Cloud {
            get {
                object obj = ResourceManager.GetObject("Clodo_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap close_green {
            get {
                object obj = ResourceManager.GetObject("close_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap close_grey {
            get {
                object obj = ResourceManager.GetObject("close_grey", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap close_over {
            get {
                object obj = ResourceManager.GetObject("close_over", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap close_pressed {
            get {
                object obj = ResourceManager.GetObject("close_pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap close_red {
            get {
                object obj = ResourceManager.GetObject("close_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloud2cloud_32 {
            get {
                object obj = ResourceManager.GetObject("cloud2cloud_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloud2garneVioWelcome {
            get {
                object obj = ResourceManager.GetObject("cloud2garneVioWelcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloudian16 {
            get {
                object obj = ResourceManager.GetObject("cloudian16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloudian32 {
            get {
                object obj = ResourceManager.GetObject("cloudian32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloudian_add {
            get {
                object obj = ResourceManager.GetObject("cloudian_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloudwatt_16 {
            get {
                object obj = ResourceManager.GetObject("cloudwatt_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloudwatt_32 {
            get {
                object obj = ResourceManager.GetObject("cloudwatt_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloudwatt_add32 {
            get {
                object obj = ResourceManager.GetObject("cloudwatt_add32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap cloudwatt_cloud {
            get {
                object obj = ResourceManager.GetObject("cloudwatt_cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap connectria16 {
            get {
                object obj = ResourceManager.GetObject("connectria16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap connectria32 {
            get {
                object obj = ResourceManager.GetObject("connectria32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap connectria32_add {
            get {
                object obj = ResourceManager.GetObject("connectria32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Connectria_Cloud {
            get {
                object obj = ResourceManager.GetObject("Connectria_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CONSTANT {
            get {
                object obj = ResourceManager.GetObject("CONSTANT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CONSTANT16 {
            get {
                object obj = ResourceManager.GetObject("CONSTANT16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CONSTANT_add {
            get {
                object obj = ResourceManager.GetObject("CONSTANT_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Cx_ICO_CANT_BE_EXTRACED {
            get {
                return ResourceManager.GetString("Cx_ICO_CANT_BE_EXTRACED", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap database16 {
            get {
                object obj = ResourceManager.GetObject("database16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap db_diff_backup {
            get {
                object obj = ResourceManager.GetObject("db_diff_backup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap db_full_backup {
            get {
                object obj = ResourceManager.GetObject("db_full_backup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ddn16 {
            get {
                object obj = ResourceManager.GetObject("ddn16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ddn32 {
            get {
                object obj = ResourceManager.GetObject("ddn32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ddn_add {
            get {
                object obj = ResourceManager.GetObject("ddn_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dedup16 {
            get {
                object obj = ResourceManager.GetObject("dedup16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dedup32 {
            get {
                object obj = ResourceManager.GetObject("dedup32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dedup32_add {
            get {
                object obj = ResourceManager.GetObject("dedup32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap disk {
            get {
                object obj = ResourceManager.GetObject("disk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap disk_32 {
            get {
                object obj = ResourceManager.GetObject("disk_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap disk_cloud {
            get {
                object obj = ResourceManager.GetObject("disk_cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap disk_net {
            get {
                object obj = ResourceManager.GetObject("disk_net", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap disk_net32 {
            get {
                object obj = ResourceManager.GetObject("disk_net32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap disk_net_add {
            get {
                object obj = ResourceManager.GetObject("disk_net_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dreamhos16 {
            get {
                object obj = ResourceManager.GetObject("dreamhos16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dreamhost32 {
            get {
                object obj = ResourceManager.GetObject("dreamhost32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dreamhost_add {
            get {
                object obj = ResourceManager.GetObject("dreamhost_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dunkel16 {
            get {
                object obj = ResourceManager.GetObject("dunkel16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dunkel32 {
            get {
                object obj = ResourceManager.GetObject("dunkel32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dunkel_add {
            get {
                object obj = ResourceManager.GetObject("dunkel_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Dunkel_Cloud {
            get {
                object obj = ResourceManager.GetObject("Dunkel_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap easyStorage16 {
            get {
                object obj = ResourceManager.GetObject("easyStorage16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap easyStorage32 {
            get {
                object obj = ResourceManager.GetObject("easyStorage32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap easyStorage_add {
            get {
                object obj = ResourceManager.GetObject("easyStorage_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string EasyStorageCreateAccountLink {
            get {
                return ResourceManager.GetString("EasyStorageCreateAccountLink", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap empty {
            get {
                object obj = ResourceManager.GetObject("empty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FileDifferences_SelectedAverageBlockSize {
            get {
                return ResourceManager.GetString("FileDifferences_SelectedAverageBlockSize", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap garneVio_16 {
            get {
                object obj = ResourceManager.GetObject("garneVio_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap garneVio_32 {
            get {
                object obj = ResourceManager.GetObject("garneVio_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap garneVioWelcome {
            get {
                object obj = ResourceManager.GetObject("garneVioWelcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap process4 {
            get {
                object obj = ResourceManager.GetObject("process4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap progress32 {
            get {
                object obj = ResourceManager.GetObject("progress32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap qnap32 {
            get {
                object obj = ResourceManager.GetObject("qnap32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap qnap_16 {
            get {
                object obj = ResourceManager.GetObject("qnap_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap qnap_add {
            get {
                object obj = ResourceManager.GetObject("qnap_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rack16 {
            get {
                object obj = ResourceManager.GetObject("rack16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rack32 {
            get {
                object obj = ResourceManager.GetObject("rack32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rack32_add {
            get {
                object obj = ResourceManager.GetObject("rack32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Rackspace_Cloud {
            get {
                object obj = ResourceManager.GetObject("Rackspace_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap removable_disk {
            get {
                object obj = ResourceManager.GetObject("removable_disk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap removable_disk_32 {
            get {
                object obj = ResourceManager.GetObject("removable_disk_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RES_SHELL32_DLL {
            get {
                return ResourceManager.GetString("RES_SHELL32_DLL", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap S3_Cloud {
            get {
                object obj = ResourceManager.GetObject("S3_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap s3compatible16 {
            get {
                object obj = ResourceManager.GetObject("s3compatible16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap s3compatible32 {
            get {
                object obj = ResourceManager.GetObject("s3compatible32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap s3compatible_add32 {
            get {
                object obj = ResourceManager.GetObject("s3compatible_add32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap scal16 {
            get {
                object obj = ResourceManager.GetObject("scal16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap scality32 {
            get {
                object obj = ResourceManager.GetObject("scality32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap scality32_add {
            get {
                object obj = ResourceManager.GetObject("scality32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap schedule {
            get {
                object obj = ResourceManager.GetObject("schedule", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap seeweb16 {
            get {
                object obj = ResourceManager.GetObject("seeweb16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap seeweb32 {
            get {
                object obj = ResourceManager.GetObject("seeweb32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap seeweb32_add {
            get {
                object obj = ResourceManager.GetObject("seeweb32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Seeweb_Cloud {
            get {
                object obj = ResourceManager.GetObject("Seeweb_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap server16 {
            get {
                object obj = ResourceManager.GetObject("server16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap server_group {
            get {
                object obj = ResourceManager.GetObject("server_group", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap server_group_32 {
            get {
                object obj = ResourceManager.GetObject("server_group_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap sftp16 {
            get {
                object obj = ResourceManager.GetObject("sftp16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap sftp32 {
            get {
                object obj = ResourceManager.GetObject("sftp32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap sftp_add32 {
            get {
                object obj = ResourceManager.GetObject("sftp_add32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap shared_folder {
            get {
                object obj = ResourceManager.GetObject("shared_folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap shared_folder_32 {
            get {
                object obj = ResourceManager.GetObject("shared_folder_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SoftLayer16 {
            get {
                object obj = ResourceManager.GetObject("SoftLayer16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SoftLayer32 {
            get {
                object obj = ResourceManager.GetObject("SoftLayer32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SoftLayer32_add {
            get {
                object obj = ResourceManager.GetObject("SoftLayer32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SoftLayer_Cloud {
            get {
                object obj = ResourceManager.GetObject("SoftLayer_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap stack16 {
            get {
                object obj = ResourceManager.GetObject("stack16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap stack32 {
            get {
                object obj = ResourceManager.GetObject("stack32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap stack32_add {
            get {
                object obj = ResourceManager.GetObject("stack32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap storage_group {
            get {
                object obj = ResourceManager.GetObject("storage_group", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap storage_group_collection {
            get {
                object obj = ResourceManager.GetObject("storage_group_collection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string strAccount {
            get {
                return ResourceManager.GetString("strAccount", resourceCulture);
            }
        }
        
        internal static string strAccount2 {
            get {
                return ResourceManager.GetString("strAccount2", resourceCulture);
            }
        }
        
        internal static string strAccountForPlanIsNotSpecified {
            get {
                return ResourceManager.GetString("strAccountForPlanIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string strAccountIsAlreadyRegistered {
            get {
                return ResourceManager.GetString("strAccountIsAlreadyRegistered", resourceCulture);
            }
        }
        
        internal static string strAccountIsNotSpecified {
            get {
                return ResourceManager.GetString("strAccountIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string strAccountNotSetted {
            get {
                return ResourceManager.GetString("strAccountNotSetted", resourceCulture);
            }
        }
        
        internal static string strAdvanced {
            get {
                return ResourceManager.GetString("strAdvanced", resourceCulture);
            }
        }
        
        internal static string strAES {
            get {
                return ResourceManager.GetString("strAES", resourceCulture);
            }
        }
        
        internal static string strAll {
            get {
                return ResourceManager.GetString("strAll", resourceCulture);
            }
        }
        
        internal static string strAllPlans {
            get {
                return ResourceManager.GetString("strAllPlans", resourceCulture);
            }
        }
        
        internal static string strAlwaysUseVSS {
            get {
                return ResourceManager.GetString("strAlwaysUseVSS", resourceCulture);
            }
        }
        
        internal static string strAmazonS3Storage {
            get {
                return ResourceManager.GetString("strAmazonS3Storage", resourceCulture);
            }
        }
        
        internal static string strAWSImportJobWillBeCancelled {
            get {
                return ResourceManager.GetString("strAWSImportJobWillBeCancelled", resourceCulture);
            }
        }
        
        internal static string strAWSImportNotAllFilesCopied {
            get {
                return ResourceManager.GetString("strAWSImportNotAllFilesCopied", resourceCulture);
            }
        }
        
        internal static string strAzureAccounts {
            get {
                return ResourceManager.GetString("strAzureAccounts", resourceCulture);
            }
        }
        
        internal static string strAzureStorage {
            get {
                return ResourceManager.GetString("strAzureStorage", resourceCulture);
            }
        }
        
        internal static string strBackup {
            get {
                return ResourceManager.GetString("strBackup", resourceCulture);
            }
        }
        
        internal static string strBackupDatabasePlanName {
            get {
                return ResourceManager.GetString("strBackupDatabasePlanName", resourceCulture);
            }
        }
        
        internal static string strBackupDatabaseWizardDescription {
            get {
                return ResourceManager.GetString("strBackupDatabaseWizardDescription", resourceCulture);
            }
        }
        
        internal static string strBackupDatabaseWizardTitle {
            get {
                return ResourceManager.GetString("strBackupDatabaseWizardTitle", resourceCulture);
            }
        }
        
        internal static string strBackupExchangePlanName {
            get {
                return ResourceManager.GetString("strBackupExchangePlanName", resourceCulture);
            }
        }
        
        internal static string strBackupExchangeWizardDescription {
            get {
                return ResourceManager.GetString("strBackupExchangeWizardDescription", resourceCulture);
            }
        }
        
        internal static string strBackupExchangeWizardTitle {
            get {
                return ResourceManager.GetString("strBackupExchangeWizardTitle", resourceCulture);
            }
        }
        
        internal static string strBackupFinishTitle {
            get {
                return ResourceManager.GetString("strBackupFinishTitle", resourceCulture);
            }
        }
        
        internal static string strBackupHyperVPlanName {
            get {
                return ResourceManager.GetString("strBackupHyperVPlanName", resourceCulture);
            }
        }
        
        internal static string strBackupHyperVWizardDescription {
            get {
                return ResourceManager.GetString("strBackupHyperVWizardDescription", resourceCulture);
            }
        }
        
        internal static string strBackupHyperVWizardTitle {
            get {
                return ResourceManager.GetString("strBackupHyperVWizardTitle", resourceCulture);
            }
        }
        
        internal static string strBackupMode {
            get {
                return ResourceManager.GetString("strBackupMode", resourceCulture);
            }
        }
        
        internal static string strBackupOptions {
            get {
                return ResourceManager.GetString("strBackupOptions", resourceCulture);
            }
        }
        
        internal static string strBackupPostgreSQLWizardDescription {
            get {
                return ResourceManager.GetString("strBackupPostgreSQLWizardDescription", resourceCulture);
            }
        }
        
        internal static string strBackupPostgreSQLWizardTitle {
            get {
                return ResourceManager.GetString("strBackupPostgreSQLWizardTitle", resourceCulture);
            }
        }
        
        internal static string strBackupPrefix {
            get {
                return ResourceManager.GetString("strBackupPrefix", resourceCulture);
            }
        }
        
        internal static string strBackupSources {
            get {
                return ResourceManager.GetString("strBackupSources", resourceCulture);
            }
        }
        
        internal static string strBackupSourcesExcluded {
            get {
                return ResourceManager.GetString("strBackupSourcesExcluded", resourceCulture);
            }
        }
        
        internal static string strBackupSystemImagePlanName {
            get {
                return ResourceManager.GetString("strBackupSystemImagePlanName", resourceCulture);
            }
        }
        
        internal static string strBackupSystemImageWizardDescription {
            get {
                return ResourceManager.GetString("strBackupSystemImageWizardDescription", resourceCulture);
            }
        }
        
        internal static string strBackupSystemImageWizardTitle {
            get {
                return ResourceManager.GetString("strBackupSystemImageWizardTitle", resourceCulture);
            }
        }
        
        internal static string strBackupVMwarePlanName {
            get {
                return ResourceManager.GetString("strBackupVMwarePlanName", resourceCulture);
            }
        }
        
        internal static string strBackupVMwareWizardDescription {
            get {
                return ResourceManager.GetString("strBackupVMwareWizardDescription", resourceCulture);
            }
        }
        
        internal static string strBackupVMwareWizardTitle {
            get {
                return ResourceManager.GetString("strBackupVMwareWizardTitle", resourceCulture);
            }
        }
        
        internal static string strBackupWelcomeDescription {
            get {
                return ResourceManager.GetString("strBackupWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string strBackupWelcomeTitle {
            get {
                return ResourceManager.GetString("strBackupWelcomeTitle", resourceCulture);
            }
        }
        
        internal static string strBackupWizardAdvantageBlockLevelBackup {
            get {
                return ResourceManager.GetString("strBackupWizardAdvantageBlockLevelBackup", resourceCulture);
            }
        }
        
        internal static string strBackupWizardAdvantageEasyAccess {
            get {
                return ResourceManager.GetString("strBackupWizardAdvantageEasyAccess", resourceCulture);
            }
        }
        
        internal static string strBackupWizardAdvantageEasyAccessFilesystem {
            get {
                return ResourceManager.GetString("strBackupWizardAdvantageEasyAccessFilesystem", resourceCulture);
            }
        }
        
        internal static string strBackupWizardAdvantageEasyAccessS3 {
            get {
                return ResourceManager.GetString("strBackupWizardAdvantageEasyAccessS3", resourceCulture);
            }
        }
        
        internal static string strBackupWizardAdvantageEncryption {
            get {
                return ResourceManager.GetString("strBackupWizardAdvantageEncryption", resourceCulture);
            }
        }
        
        internal static string strBackupWizardAdvantageSimplifiedFileStructure {
            get {
                return ResourceManager.GetString("strBackupWizardAdvantageSimplifiedFileStructure", resourceCulture);
            }
        }
        
        internal static string strBackupWizardAdvantageVersions {
            get {
                return ResourceManager.GetString("strBackupWizardAdvantageVersions", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageBlockLevelBackup {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageBlockLevelBackup", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageBlockLevelBackup5GbLimit {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageBlockLevelBackup5GbLimit", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageComplicateFileStructure {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageComplicateFileStructure", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageEasyAccess {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageEasyAccess", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageEasyAccessFilesystem {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageEasyAccessFilesystem", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageEncryption {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageEncryption", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageEncryptionS3 {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageEncryptionS3", resourceCulture);
            }
        }
        
        internal static string strBackupWizardDisadvantageVersions {
            get {
                return ResourceManager.GetString("strBackupWizardDisadvantageVersions", resourceCulture);
            }
        }
        
        internal static string strBit {
            get {
                return ResourceManager.GetString("strBit", resourceCulture);
            }
        }
        
        internal static string strBucketName {
            get {
                return ResourceManager.GetString("strBucketName", resourceCulture);
            }
        }
        
        internal static string strCorruptedXMLSettings {
            get {
                return ResourceManager.GetString("strCorruptedXMLSettings", resourceCulture);
            }
        }
        
        internal static string strErrOAuthConnectionFailed {
            get {
                return ResourceManager.GetString("strErrOAuthConnectionFailed", resourceCulture);
            }
        }
        
        internal static string strErrorLogTitle {
            get {
                return ResourceManager.GetString("strErrorLogTitle", resourceCulture);
            }
        }
        
        internal static string strFileSystemAccount {
            get {
                return ResourceManager.GetString("strFileSystemAccount", resourceCulture);
            }
        }
        
        internal static string strFileSystemStorage {
            get {
                return ResourceManager.GetString("strFileSystemStorage", resourceCulture);
            }
        }
        
        internal static string strFriday {
            get {
                return ResourceManager.GetString("strFriday", resourceCulture);
            }
        }
        
        internal static string strFTPRegisteredAccounts {
            get {
                return ResourceManager.GetString("strFTPRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strFTPStorage {
            get {
                return ResourceManager.GetString("strFTPStorage", resourceCulture);
            }
        }
        
        internal static string strFullBackupScheduleDescription {
            get {
                return ResourceManager.GetString("strFullBackupScheduleDescription", resourceCulture);
            }
        }
        
        internal static string strFullBackupScheduleTitle {
            get {
                return ResourceManager.GetString("strFullBackupScheduleTitle", resourceCulture);
            }
        }
        
        internal static string strGettingMachines {
            get {
                return ResourceManager.GetString("strGettingMachines", resourceCulture);
            }
        }
        
        internal static string strGlacierChinaObjectsRegisteredAccounts {
            get {
                return ResourceManager.GetString("strGlacierChinaObjectsRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strGlacierChinaStorage {
            get {
                return ResourceManager.GetString("strGlacierChinaStorage", resourceCulture);
            }
        }
        
        internal static string strGlacierRegisteredAccounts {
            get {
                return ResourceManager.GetString("strGlacierRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strGlacierStorage {
            get {
                return ResourceManager.GetString("strGlacierStorage", resourceCulture);
            }
        }
        
        internal static string strGoogleDriveRegisteredAccounts {
            get {
                return ResourceManager.GetString("strGoogleDriveRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strGoogleDriveStorage {
            get {
                return ResourceManager.GetString("strGoogleDriveStorage", resourceCulture);
            }
        }
        
        internal static string strGoogleStorage {
            get {
                return ResourceManager.GetString("strGoogleStorage", resourceCulture);
            }
        }
        
        internal static string strGreenQloudRegisteredAccounts {
            get {
                return ResourceManager.GetString("strGreenQloudRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strGreenQloudStorage {
            get {
                return ResourceManager.GetString("strGreenQloudStorage", resourceCulture);
            }
        }
        
        internal static string strHaylixRegisteredAccounts {
            get {
                return ResourceManager.GetString("strHaylixRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strHaylixStorage {
            get {
                return ResourceManager.GetString("strHaylixStorage", resourceCulture);
            }
        }
        
        internal static string strHighLevel {
            get {
                return ResourceManager.GetString("strHighLevel", resourceCulture);
            }
        }
        
        internal static string strHistoryControl_CSVReportHasBeenGenerated {
            get {
                return ResourceManager.GetString("strHistoryControl_CSVReportHasBeenGenerated", resourceCulture);
            }
        }
        
        internal static string strHistoryControl_GenerationCSVProgress {
            get {
                return ResourceManager.GetString("strHistoryControl_GenerationCSVProgress", resourceCulture);
            }
        }
        
        internal static string strHitachiRegisteredAccounts {
            get {
                return ResourceManager.GetString("strHitachiRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strHitachiStorage {
            get {
                return ResourceManager.GetString("strHitachiStorage", resourceCulture);
            }
        }
        
        internal static string strHostEuropeStorage {
            get {
                return ResourceManager.GetString("strHostEuropeStorage", resourceCulture);
            }
        }
        
        internal static string strHostNotFound {
            get {
                return ResourceManager.GetString("strHostNotFound", resourceCulture);
            }
        }
        
        internal static string strHostNotFoundSelectNewOne {
            get {
                return ResourceManager.GetString("strHostNotFoundSelectNewOne", resourceCulture);
            }
        }
        
        internal static string strHour {
            get {
                return ResourceManager.GetString("strHour", resourceCulture);
            }
        }
        
        internal static string strHours {
            get {
                return ResourceManager.GetString("strHours", resourceCulture);
            }
        }
        
        internal static string strHPCloudStorage {
            get {
                return ResourceManager.GetString("strHPCloudStorage", resourceCulture);
            }
        }
        
        internal static string strHPHelionRegisteredAccounts {
            get {
                return ResourceManager.GetString("strHPHelionRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strHPHelionStorage {
            get {
                return ResourceManager.GetString("strHPHelionStorage", resourceCulture);
            }
        }
        
        internal static string strHyperVHosts {
            get {
                return ResourceManager.GetString("strHyperVHosts", resourceCulture);
            }
        }
        
        internal static string strItemIsBeingRetrieved {
            get {
                return ResourceManager.GetString("strItemIsBeingRetrieved", resourceCulture);
            }
        }
        
        internal static string strKeepAllVersions {
            get {
                return ResourceManager.GetString("strKeepAllVersions", resourceCulture);
            }
        }
        
        internal static string strKeepOnlyNVersions {
            get {
                return ResourceManager.GetString("strKeepOnlyNVersions", resourceCulture);
            }
        }
        
        internal static string strLabelAccount {
            get {
                return ResourceManager.GetString("strLabelAccount", resourceCulture);
            }
        }
        
        internal static string strLabelPath {
            get {
                return ResourceManager.GetString("strLabelPath", resourceCulture);
            }
        }
        
        internal static string strLastDay {
            get {
                return ResourceManager.GetString("strLastDay", resourceCulture);
            }
        }
        
        internal static string strLastMonth {
            get {
                return ResourceManager.GetString("strLastMonth", resourceCulture);
            }
        }
        
        internal static string strLastRunCannotBeConvertedToStartDateTime {
            get {
                return ResourceManager.GetString("strLastRunCannotBeConvertedToStartDateTime", resourceCulture);
            }
        }
        
        internal static string strLastWeek {
            get {
                return ResourceManager.GetString("strLastWeek", resourceCulture);
            }
        }
        
        internal static string strLocalStorageSummaryText {
            get {
                return ResourceManager.GetString("strLocalStorageSummaryText", resourceCulture);
            }
        }
        
        internal static string strLowLevel {
            get {
                return ResourceManager.GetString("strLowLevel", resourceCulture);
            }
        }
        
        internal static string strMenuRunPlan {
            get {
                return ResourceManager.GetString("strMenuRunPlan", resourceCulture);
            }
        }
        
        internal static string strMezeoStorage {
            get {
                return ResourceManager.GetString("strMezeoStorage", resourceCulture);
            }
        }
        
        internal static string strMinute {
            get {
                return ResourceManager.GetString("strMinute", resourceCulture);
            }
        }
        
        internal static string strMinutes {
            get {
                return ResourceManager.GetString("strMinutes", resourceCulture);
            }
        }
        
        internal static string strMonday {
            get {
                return ResourceManager.GetString("strMonday", resourceCulture);
            }
        }
        
        internal static string strMonth {
            get {
                return ResourceManager.GetString("strMonth", resourceCulture);
            }
        }
        
        internal static string strMonths {
            get {
                return ResourceManager.GetString("strMonths", resourceCulture);
            }
        }
        
        internal static string strMsgPleaseContactYourStorageProvider {
            get {
                return ResourceManager.GetString("strMsgPleaseContactYourStorageProvider", resourceCulture);
            }
        }
        
        internal static string strMSSQLServerInstances {
            get {
                return ResourceManager.GetString("strMSSQLServerInstances", resourceCulture);
            }
        }
        
        internal static string strNA {
            get {
                return ResourceManager.GetString("strNA", resourceCulture);
            }
        }
        
        internal static string strNABackupStorage {
            get {
                return ResourceManager.GetString("strNABackupStorage", resourceCulture);
            }
        }
        
        internal static string strNever {
            get {
                return ResourceManager.GetString("strNever", resourceCulture);
            }
        }
        
        internal static string strNeverPurgeVersions {
            get {
                return ResourceManager.GetString("strNeverPurgeVersions", resourceCulture);
            }
        }
        
        internal static string strNextRunTime {
            get {
                return ResourceManager.GetString("strNextRunTime", resourceCulture);
            }
        }
        
        internal static string strNo {
            get {
                return ResourceManager.GetString("strNo", resourceCulture);
            }
        }
        
        internal static string strNoLog {
            get {
                return ResourceManager.GetString("strNoLog", resourceCulture);
            }
        }
        
        internal static string strNotInstalled {
            get {
                return ResourceManager.GetString("strNotInstalled", resourceCulture);
            }
        }
        
        internal static string strOpenStackStorage {
            get {
                return ResourceManager.GetString("strOpenStackStorage", resourceCulture);
            }
        }
        
        internal static string strOperationWasCancelled {
            get {
                return ResourceManager.GetString("strOperationWasCancelled", resourceCulture);
            }
        }
        
        internal static string strOrigonAccounts {
            get {
                return ResourceManager.GetString("strOrigonAccounts", resourceCulture);
            }
        }
        
        internal static string strPaused {
            get {
                return ResourceManager.GetString("strPaused", resourceCulture);
            }
        }
        
        internal static string strPausePending {
            get {
                return ResourceManager.GetString("strPausePending", resourceCulture);
            }
        }
        
        internal static string strPeriodLastRun {
            get {
                return ResourceManager.GetString("strPeriodLastRun", resourceCulture);
            }
        }
        
        internal static string strPlanName {
            get {
                return ResourceManager.GetString("strPlanName", resourceCulture);
            }
        }
        
        internal static string strPostAction {
            get {
                return ResourceManager.GetString("strPostAction", resourceCulture);
            }
        }
        
        internal static string strPreAction {
            get {
                return ResourceManager.GetString("strPreAction", resourceCulture);
            }
        }
        
        internal static string strProcessPriorityAboveNormal {
            get {
                return ResourceManager.GetString("strProcessPriorityAboveNormal", resourceCulture);
            }
        }
        
        internal static string strProcessPriorityBelowNormal {
            get {
                return ResourceManager.GetString("strProcessPriorityBelowNormal", resourceCulture);
            }
        }
        
        internal static string strProcessPriorityHigh {
            get {
                return ResourceManager.GetString("strProcessPriorityHigh", resourceCulture);
            }
        }
        
        internal static string strProcessPriorityLow {
            get {
                return ResourceManager.GetString("strProcessPriorityLow", resourceCulture);
            }
        }
        
        internal static string strProcessPriorityNormal {
            get {
                return ResourceManager.GetString("strProcessPriorityNormal", resourceCulture);
            }
        }
        
        internal static string strProcessPriorityRealtime {
            get {
                return ResourceManager.GetString("strProcessPriorityRealtime", resourceCulture);
            }
        }
        
        internal static string strPurge {
            get {
                return ResourceManager.GetString("strPurge", resourceCulture);
            }
        }
        
        internal static string strPurgeDelayFor {
            get {
                return ResourceManager.GetString("strPurgeDelayFor", resourceCulture);
            }
        }
        
        internal static string strPurgeDescription {
            get {
                return ResourceManager.GetString("strPurgeDescription", resourceCulture);
            }
        }
        
        internal static string strPurgeOptions {
            get {
                return ResourceManager.GetString("strPurgeOptions", resourceCulture);
            }
        }
        
        internal static string strPurgeStepChkDeleteFilesText {
            get {
                return ResourceManager.GetString("strPurgeStepChkDeleteFilesText", resourceCulture);
            }
        }
        
        internal static string strPurgeStepWarningPromptText {
            get {
                return ResourceManager.GetString("strPurgeStepWarningPromptText", resourceCulture);
            }
        }
        
        internal static string strPurgeTitle {
            get {
                return ResourceManager.GetString("strPurgeTitle", resourceCulture);
            }
        }
        
        internal static string strPurgeVersionsOlderThan {
            get {
                return ResourceManager.GetString("strPurgeVersionsOlderThan", resourceCulture);
            }
        }
        
        internal static string strQNAPRegisteredAccounts {
            get {
                return ResourceManager.GetString("strQNAPRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strQNAPStorage {
            get {
                return ResourceManager.GetString("strQNAPStorage", resourceCulture);
            }
        }
        
        internal static string strRackspaceStorage {
            get {
                return ResourceManager.GetString("strRackspaceStorage", resourceCulture);
            }
        }
        
        internal static string strRC2 {
            get {
                return ResourceManager.GetString("strRC2", resourceCulture);
            }
        }
        
        internal static string strRecurrenceTypeDaily {
            get {
                return ResourceManager.GetString("strRecurrenceTypeDaily", resourceCulture);
            }
        }
        
        internal static string strRecurrenceTypeDayOfMonth {
            get {
                return ResourceManager.GetString("strRecurrenceTypeDayOfMonth", resourceCulture);
            }
        }
        
        internal static string strRecurrenceTypeMonthly {
            get {
                return ResourceManager.GetString("strRecurrenceTypeMonthly", resourceCulture);
            }
        }
        
        internal static string strRecurrenceTypeOnce {
            get {
                return ResourceManager.GetString("strRecurrenceTypeOnce", resourceCulture);
            }
        }
        
        internal static string strRecurrenceTypeWeekly {
            get {
                return ResourceManager.GetString("strRecurrenceTypeWeekly", resourceCulture);
            }
        }
        
        internal static string strRegisteredAzureAccounts {
            get {
                return ResourceManager.GetString("strRegisteredAzureAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredClodoAccounts {
            get {
                return ResourceManager.GetString("strRegisteredClodoAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredConnectriaAccounts {
            get {
                return ResourceManager.GetString("strRegisteredConnectriaAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredDunkelAccounts {
            get {
                return ResourceManager.GetString("strRegisteredDunkelAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredFileSystemAccounts {
            get {
                return ResourceManager.GetString("strRegisteredFileSystemAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredGoogleAccounts {
            get {
                return ResourceManager.GetString("strRegisteredGoogleAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredHostEuropeAccounts {
            get {
                return ResourceManager.GetString("strRegisteredHostEuropeAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredHPCloudAccounts {
            get {
                return ResourceManager.GetString("strRegisteredHPCloudAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredMezeoStorageAccounts {
            get {
                return ResourceManager.GetString("strRegisteredMezeoStorageAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredOpenStackAccounts {
            get {
                return ResourceManager.GetString("strRegisteredOpenStackAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredOrigonAccounts {
            get {
                return ResourceManager.GetString("strRegisteredOrigonAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredRackspaceAccounts {
            get {
                return ResourceManager.GetString("strRegisteredRackspaceAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredS3Accounts {
            get {
                return ResourceManager.GetString("strRegisteredS3Accounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredS3Accounts2 {
            get {
                return ResourceManager.GetString("strRegisteredS3Accounts2", resourceCulture);
            }
        }
        
        internal static string strRegisteredScalityAccounts {
            get {
                return ResourceManager.GetString("strRegisteredScalityAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredSeewebAccounts {
            get {
                return ResourceManager.GetString("strRegisteredSeewebAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredStorageAccounts {
            get {
                return ResourceManager.GetString("strRegisteredStorageAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredTiscaliAccounts {
            get {
                return ResourceManager.GetString("strRegisteredTiscaliAccounts", resourceCulture);
            }
        }
        
        internal static string strRegisteredWalrusAccounts {
            get {
                return ResourceManager.GetString("strRegisteredWalrusAccounts", resourceCulture);
            }
        }
        
        internal static string strReleaseLicenseMessage2 {
            get {
                return ResourceManager.GetString("strReleaseLicenseMessage2", resourceCulture);
            }
        }
        
        internal static string strReportAnIssue {
            get {
                return ResourceManager.GetString("strReportAnIssue", resourceCulture);
            }
        }
        
        internal static string strRestore {
            get {
                return ResourceManager.GetString("strRestore", resourceCulture);
            }
        }
        
        internal static string strRestoreBackupPlan {
            get {
                return ResourceManager.GetString("strRestoreBackupPlan", resourceCulture);
            }
        }
        
        internal static string strRestoreDesctinationDescription {
            get {
                return ResourceManager.GetString("strRestoreDesctinationDescription", resourceCulture);
            }
        }
        
        internal static string strRestoreDesctinationTitle {
            get {
                return ResourceManager.GetString("strRestoreDesctinationTitle", resourceCulture);
            }
        }
        
        internal static string strRestoreDestinationSummaryText {
            get {
                return ResourceManager.GetString("strRestoreDestinationSummaryText", resourceCulture);
            }
        }
        
        internal static string strRestoreEncryptionCheckboxText {
            get {
                return ResourceManager.GetString("strRestoreEncryptionCheckboxText", resourceCulture);
            }
        }
        
        internal static string strRestoreEncryptionDescription {
            get {
                return ResourceManager.GetString("strRestoreEncryptionDescription", resourceCulture);
            }
        }
        
        internal static string strRestorePlanCreated {
            get {
                return ResourceManager.GetString("strRestorePlanCreated", resourceCulture);
            }
        }
        
        internal static string strRestoreProgressDescription {
            get {
                return ResourceManager.GetString("strRestoreProgressDescription", resourceCulture);
            }
        }
        
        internal static string strRestoreSelectStorageDescription {
            get {
                return ResourceManager.GetString("strRestoreSelectStorageDescription", resourceCulture);
            }
        }
        
        internal static string strRestoreSummaryEncryptionText {
            get {
                return ResourceManager.GetString("strRestoreSummaryEncryptionText", resourceCulture);
            }
        }
        
        internal static string strRestoreVMwareSummary {
            get {
                return ResourceManager.GetString("strRestoreVMwareSummary", resourceCulture);
            }
        }
        
        internal static string strRestoreWelcomeDescription {
            get {
                return ResourceManager.GetString("strRestoreWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string strRestoreWelcomeTitle {
            get {
                return ResourceManager.GetString("strRestoreWelcomeTitle", resourceCulture);
            }
        }
        
        internal static string strRestoreWizard {
            get {
                return ResourceManager.GetString("strRestoreWizard", resourceCulture);
            }
        }
        
        internal static string strRetrievingData {
            get {
                return ResourceManager.GetString("strRetrievingData", resourceCulture);
            }
        }
        
        internal static string strRetrievingVirtualMachines {
            get {
                return ResourceManager.GetString("strRetrievingVirtualMachines", resourceCulture);
            }
        }
        
        internal static string strRunBackupNow {
            get {
                return ResourceManager.GetString("strRunBackupNow", resourceCulture);
            }
        }
        
        internal static string strRunning {
            get {
                return ResourceManager.GetString("strRunning", resourceCulture);
            }
        }
        
        internal static string strRunRestoreNow {
            get {
                return ResourceManager.GetString("strRunRestoreNow", resourceCulture);
            }
        }
        
        internal static string strS3ChinaObjectsStorage {
            get {
                return ResourceManager.GetString("strS3ChinaObjectsStorage", resourceCulture);
            }
        }
        
        internal static string strS3ChinaRegisteredAccounts {
            get {
                return ResourceManager.GetString("strS3ChinaRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strSaturday {
            get {
                return ResourceManager.GetString("strSaturday", resourceCulture);
            }
        }
        
        internal static string strScalityStorage {
            get {
                return ResourceManager.GetString("strScalityStorage", resourceCulture);
            }
        }
        
        internal static string strSecond {
            get {
                return ResourceManager.GetString("strSecond", resourceCulture);
            }
        }
        
        internal static string strSeconds {
            get {
                return ResourceManager.GetString("strSeconds", resourceCulture);
            }
        }
        
        internal static string strSeewebStorage {
            get {
                return ResourceManager.GetString("strSeewebStorage", resourceCulture);
            }
        }
        
        internal static string strSelectCloudStorageStepDescription {
            get {
                return ResourceManager.GetString("strSelectCloudStorageStepDescription", resourceCulture);
            }
        }
        
        internal static string strSelectDestinationForRestore {
            get {
                return ResourceManager.GetString("strSelectDestinationForRestore", resourceCulture);
            }
        }
        
        internal static string strSelectLocalStorageStepDescription {
            get {
                return ResourceManager.GetString("strSelectLocalStorageStepDescription", resourceCulture);
            }
        }
        
        internal static string strSelectLocalStorageStepTitle {
            get {
                return ResourceManager.GetString("strSelectLocalStorageStepTitle", resourceCulture);
            }
        }
        
        internal static string strSelectTargetCloudStorageStepDescription {
            get {
                return ResourceManager.GetString("strSelectTargetCloudStorageStepDescription", resourceCulture);
            }
        }
        
        internal static string strSelectVMHostStepDescriptionForBackup {
            get {
                return ResourceManager.GetString("strSelectVMHostStepDescriptionForBackup", resourceCulture);
            }
        }
        
        internal static string strSelectVMHostStepDescriptionForRestore {
            get {
                return ResourceManager.GetString("strSelectVMHostStepDescriptionForRestore", resourceCulture);
            }
        }
        
        internal static string strSFTPRegisteredAccounts {
            get {
                return ResourceManager.GetString("strSFTPRegisteredAccounts", resourceCulture);
            }
        }
        
        internal static string strSFTPStorage {
            get {
                return ResourceManager.GetString("strSFTPStorage", resourceCulture);
            }
        }
        
        internal static string strSignIn {
            get {
                return ResourceManager.GetString("strSignIn", resourceCulture);
            }
        }
        
        internal static string strSignOut {
            get {
                return ResourceManager.GetString("strSignOut", resourceCulture);
            }
        }
        
        internal static string strSimple {
            get {
                return ResourceManager.GetString("strSimple", resourceCulture);
            }
        }
        
        internal static string strSpecifyNewVirtualMachineName {
            get {
                return ResourceManager.GetString("strSpecifyNewVirtualMachineName", resourceCulture);
            }
        }
        
        internal static string strSpecifyStorageAccount {
            get {
                return ResourceManager.GetString("strSpecifyStorageAccount", resourceCulture);
            }
        }
        
        internal static string strSpecifyVMwareServer {
            get {
                return ResourceManager.GetString("strSpecifyVMwareServer", resourceCulture);
            }
        }
        
        internal static string strSpecifyVMwareServerFroRestore {
            get {
                return ResourceManager.GetString("strSpecifyVMwareServerFroRestore", resourceCulture);
            }
        }
        
        internal static string strStartPending {
            get {
                return ResourceManager.GetString("strStartPending", resourceCulture);
            }
        }
        
        internal static string strStopped {
            get {
                return ResourceManager.GetString("strStopped", resourceCulture);
            }
        }
        
        internal static string strStopPending {
            get {
                return ResourceManager.GetString("strStopPending", resourceCulture);
            }
        }
        
        internal static string strStopThePlan {
            get {
                return ResourceManager.GetString("strStopThePlan", resourceCulture);
            }
        }
        
        internal static string strStorage {
            get {
                return ResourceManager.GetString("strStorage", resourceCulture);
            }
        }
        
        internal static string strStorageAccount {
            get {
                return ResourceManager.GetString("strStorageAccount", resourceCulture);
            }
        }
        
        internal static string strSummaryDescription {
            get {
                return ResourceManager.GetString("strSummaryDescription", resourceCulture);
            }
        }
        
        internal static string strSummaryFullBackupDifferentialSizeCondition {
            get {
                return ResourceManager.GetString("strSummaryFullBackupDifferentialSizeCondition", resourceCulture);
            }
        }
        
        internal static string strSummaryFullBackupIsNotScheduled {
            get {
                return ResourceManager.GetString("strSummaryFullBackupIsNotScheduled", resourceCulture);
            }
        }
        
        internal static string strSummaryFullBackupSchedule {
            get {
                return ResourceManager.GetString("strSummaryFullBackupSchedule", resourceCulture);
            }
        }
        
        internal static string strSummaryRunDiffBackup {
            get {
                return ResourceManager.GetString("strSummaryRunDiffBackup", resourceCulture);
            }
        }
        
        internal static string strSummaryRunFullBackup {
            get {
                return ResourceManager.GetString("strSummaryRunFullBackup", resourceCulture);
            }
        }
        
        internal static string strSummaryRunTLogBackup {
            get {
                return ResourceManager.GetString("strSummaryRunTLogBackup", resourceCulture);
            }
        }
        
        internal static string strSummaryScheduleBackupDatabase {
            get {
                return ResourceManager.GetString("strSummaryScheduleBackupDatabase", resourceCulture);
            }
        }
        
        internal static string strSummaryTitle {
            get {
                return ResourceManager.GetString("strSummaryTitle", resourceCulture);
            }
        }
        
        internal static string strSunday {
            get {
                return ResourceManager.GetString("strSunday", resourceCulture);
            }
        }
        
        internal static string strSystemImageBackupNode {
            get {
                return ResourceManager.GetString("strSystemImageBackupNode", resourceCulture);
            }
        }
        
        internal static string strSystemImageBackupTypeBareMetal {
            get {
                return ResourceManager.GetString("strSystemImageBackupTypeBareMetal", resourceCulture);
            }
        }
        
        internal static string strSystemImageBackupTypeSystemState {
            get {
                return ResourceManager.GetString("strSystemImageBackupTypeSystemState", resourceCulture);
            }
        }
        
        internal static string strThursday {
            get {
                return ResourceManager.GetString("strThursday", resourceCulture);
            }
        }
        
        internal static string strTiscaliStorage {
            get {
                return ResourceManager.GetString("strTiscaliStorage", resourceCulture);
            }
        }
        
        internal static string strTranstionInDays {
            get {
                return ResourceManager.GetString("strTranstionInDays", resourceCulture);
            }
        }
        
        internal static string strTripleDES {
            get {
                return ResourceManager.GetString("strTripleDES", resourceCulture);
            }
        }
        
        internal static string strTryingToConnectTo {
            get {
                return ResourceManager.GetString("strTryingToConnectTo", resourceCulture);
            }
        }
        
        internal static string strTuesday {
            get {
                return ResourceManager.GetString("strTuesday", resourceCulture);
            }
        }
        
        internal static string strUKbased {
            get {
                return ResourceManager.GetString("strUKbased", resourceCulture);
            }
        }
        
        internal static string strUnknown {
            get {
                return ResourceManager.GetString("strUnknown", resourceCulture);
            }
        }
        
        internal static string strUrlS3ChineseProvider {
            get {
                return ResourceManager.GetString("strUrlS3ChineseProvider", resourceCulture);
            }
        }
        
        internal static string strUSbased {
            get {
                return ResourceManager.GetString("strUSbased", resourceCulture);
            }
        }
        
        internal static string strUseDifferential {
            get {
                return ResourceManager.GetString("strUseDifferential", resourceCulture);
            }
        }
        
        internal static string strUseOverwriteVirtualMachine {
            get {
                return ResourceManager.GetString("strUseOverwriteVirtualMachine", resourceCulture);
            }
        }
        
        internal static string strUseReducedRedundancyStorage {
            get {
                return ResourceManager.GetString("strUseReducedRedundancyStorage", resourceCulture);
            }
        }
        
        internal static string strVaultNameIsNotSpecified {
            get {
                return ResourceManager.GetString("strVaultNameIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string strVMwareHosts {
            get {
                return ResourceManager.GetString("strVMwareHosts", resourceCulture);
            }
        }
        
        internal static string strWalrusStorage {
            get {
                return ResourceManager.GetString("strWalrusStorage", resourceCulture);
            }
        }
        
        internal static string strWarningDailyIntervalIncorrect {
            get {
                return ResourceManager.GetString("strWarningDailyIntervalIncorrect", resourceCulture);
            }
        }
        
        internal static string strWarningDoNotKeepLastVersion {
            get {
                return ResourceManager.GetString("strWarningDoNotKeepLastVersion", resourceCulture);
            }
        }
        
        internal static string strWarningOneWeekDayShouldBeSelected {
            get {
                return ResourceManager.GetString("strWarningOneWeekDayShouldBeSelected", resourceCulture);
            }
        }
        
        internal static string strWarningYouHaveToRestrictCloudOrLocalBandwidth {
            get {
                return ResourceManager.GetString("strWarningYouHaveToRestrictCloudOrLocalBandwidth", resourceCulture);
            }
        }
        
        internal static string strWednesday {
            get {
                return ResourceManager.GetString("strWednesday", resourceCulture);
            }
        }
        
        internal static string strWeek {
            get {
                return ResourceManager.GetString("strWeek", resourceCulture);
            }
        }
        
        internal static string strWeekNumberFirst {
            get {
                return ResourceManager.GetString("strWeekNumberFirst", resourceCulture);
            }
        }
        
        internal static string strWeekNumberFourth {
            get {
                return ResourceManager.GetString("strWeekNumberFourth", resourceCulture);
            }
        }
        
        internal static string strWeekNumberLast {
            get {
                return ResourceManager.GetString("strWeekNumberLast", resourceCulture);
            }
        }
        
        internal static string strWeekNumberPenultimate {
            get {
                return ResourceManager.GetString("strWeekNumberPenultimate", resourceCulture);
            }
        }
        
        internal static string strWeekNumberSecond {
            get {
                return ResourceManager.GetString("strWeekNumberSecond", resourceCulture);
            }
        }
        
        internal static string strWeekNumberThird {
            get {
                return ResourceManager.GetString("strWeekNumberThird", resourceCulture);
            }
        }
        
        internal static string strWeeks {
            get {
                return ResourceManager.GetString("strWeeks", resourceCulture);
            }
        }
        
        internal static string strWhenRestoreCompletes {
            get {
                return ResourceManager.GetString("strWhenRestoreCompletes", resourceCulture);
            }
        }
        
        internal static string strWhenRestoreFails {
            get {
                return ResourceManager.GetString("strWhenRestoreFails", resourceCulture);
            }
        }
        
        internal static string strWhenRestoreSucceeds {
            get {
                return ResourceManager.GetString("strWhenRestoreSucceeds", resourceCulture);
            }
        }
        
        internal static string strWizardCompressBackupStep {
            get {
                return ResourceManager.GetString("strWizardCompressBackupStep", resourceCulture);
            }
        }
        
        internal static string strYear {
            get {
                return ResourceManager.GetString("strYear", resourceCulture);
            }
        }
        
        internal static string strYears {
            get {
                return ResourceManager.GetString("strYears", resourceCulture);
            }
        }
        
        internal static string strYes {
            get {
                return ResourceManager.GetString("strYes", resourceCulture);
            }
        }
        
        internal static string summaryAllRunningVirtualMachines {
            get {
                return ResourceManager.GetString("summaryAllRunningVirtualMachines", resourceCulture);
            }
        }
        
        internal static string summaryAllVirtualMachines {
            get {
                return ResourceManager.GetString("summaryAllVirtualMachines", resourceCulture);
            }
        }
        
        internal static string summaryBackupVirtualMachines {
            get {
                return ResourceManager.GetString("summaryBackupVirtualMachines", resourceCulture);
            }
        }
        
        internal static string summaryLogin {
            get {
                return ResourceManager.GetString("summaryLogin", resourceCulture);
            }
        }
        
        internal static string summaryUseServerSideEncryption {
            get {
                return ResourceManager.GetString("summaryUseServerSideEncryption", resourceCulture);
            }
        }
        
        internal static string summaryVMwareHost {
            get {
                return ResourceManager.GetString("summaryVMwareHost", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap SystemImage {
            get {
                object obj = ResourceManager.GetObject("SystemImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SystemImageWizardWelcome {
            get {
                object obj = ResourceManager.GetObject("SystemImageWizardWelcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap think_on16 {
            get {
                object obj = ResourceManager.GetObject("think_on16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap think_on32 {
            get {
                object obj = ResourceManager.GetObject("think_on32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap thinkon_add32 {
            get {
                object obj = ResourceManager.GetObject("thinkon_add32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ThinkOn_cloud {
            get {
                object obj = ResourceManager.GetObject("ThinkOn_cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tiscali_16 {
            get {
                object obj = ResourceManager.GetObject("tiscali_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tiscali_32 {
            get {
                object obj = ResourceManager.GetObject("tiscali_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tiscali_32_add {
            get {
                object obj = ResourceManager.GetObject("tiscali_32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tooltip {
            get {
                object obj = ResourceManager.GetObject("tooltip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tordafen_add {
            get {
                object obj = ResourceManager.GetObject("tordafen_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap uncheck {
            get {
                object obj = ResourceManager.GetObject("uncheck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap uncheck_grey {
            get {
                object obj = ResourceManager.GetObject("uncheck_grey", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VirtualDisk {
            get {
                object obj = ResourceManager.GetObject("VirtualDisk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string VMware_LicenseLimit_Error {
            get {
                return ResourceManager.GetString("VMware_LicenseLimit_Error", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap vmwareBackup_16 {
            get {
                object obj = ResourceManager.GetObject("vmwareBackup_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap vmwareBackup_32 {
            get {
                object obj = ResourceManager.GetObject("vmwareBackup_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap vmwareservergroup16 {
            get {
                object obj = ResourceManager.GetObject("vmwareservergroup16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap vmwareservergroup32 {
            get {
                object obj = ResourceManager.GetObject("vmwareservergroup32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap vmwareWizardWelcome {
            get {
                object obj = ResourceManager.GetObject("vmwareWizardWelcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Walrus_Cloud {
            get {
                object obj = ResourceManager.GetObject("Walrus_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap wz16 {
            get {
                object obj = ResourceManager.GetObject("wz16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap wz32 {
            get {
                object obj = ResourceManager.GetObject("wz32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap wz32_add {
            get {
                object obj = ResourceManager.GetObject("wz32_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Like "Azure_Cloud", this key mixes case with its sibling keys "wz16" and "wz32". The
        /// property and resource entry must keep the exact spelling shown.
        /// </summary>
        internal static System.Drawing.Bitmap WZ_Cloud {
            get {
                object obj = ResourceManager.GetObject("WZ_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
