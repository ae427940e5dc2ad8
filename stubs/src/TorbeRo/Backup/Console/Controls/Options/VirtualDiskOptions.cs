// Stands in for the Windows iSCSI virtual-disk driver (install and removal). Whether it is installed, and every
// request made, are kept in DiskDriver/driver.xml under TorbeRo.Stubs.StandInSettings.DataFolder.
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Console.Controls.Options
{
    public class VirtualDiskOptions
    {
        public class DriverRecord
        {
            public bool Installed;
            public List<string> Requests = new List<string>();
        }

        private static string FilePath
        {
            get { return Path.Combine(StandInSettings.Folder("DiskDriver"), "driver.xml"); }
        }

        public static DriverRecord GetDriver()
        {
            return StandInSettings.Load<DriverRecord>(FilePath) ?? new DriverRecord();
        }

        /// <summary>Installs the driver (nothing to do when it is installed); true when it is installed.</summary>
        public bool InstallDiskDriver(object owner)
        {
            Save(GetDriver(), true, "install");
            return true;
        }

        /// <summary>Removes the driver; refuses when it is not installed.</summary>
        public static void RemoveiSCSIDiskDriver()
        {
            DriverRecord driver = GetDriver();
            if (!driver.Installed)
            {
                throw new InvalidOperationException("The iSCSI disk driver is not installed.");
            }
            Save(driver, false, "remove");
        }

        private static void Save(DriverRecord driver, bool installed, string request)
        {
            driver.Installed = installed;
            driver.Requests.Add(request);
            StandInSettings.Save(FilePath, driver);
        }
    }
}
