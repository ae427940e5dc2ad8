/*
 * A list row for one system image backup, backed by an ItemGroup value. It formats five cells:
 * backup kind, local date and time, total size, differential size and system state size. Columns 1
 * and 2 are compared by typed date and differential size values; every other column is compared by
 * its displayed text.
 */
using System;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.WindowsServer;

/// <summary>
/// Represents system image inside list view
/// </summary>
public class SystemImageItem : VirtualListItem, IItemComparer {
    public new ItemGroup GetFolderNode() {
        return (ItemGroup)this.value;
    }

    #region Sorting
    public int Compare(VirtualListItem other, int columnIndex) {
        var otherVersion = (SystemImageItem)other;
        switch (columnIndex) {
            case 1:
                // Dates are compared as stored values, so the order does not depend on the display
                // format.
                return GetFolderNode().GetDate().CompareTo(otherVersion.GetFolderNode().GetDate());
            case 2:
                return GetFolderNode().GetDifferentialSize().CompareTo(otherVersion.GetFolderNode().GetDifferentialSize());
            default:
                return ListSorter.CompareText(GetSubItems()[columnIndex], other.GetSubItems()[columnIndex]);
        }
    }
    #endregion

    #region Implementation
    public override string[] GetSubItems() {
        DateTime utcTime = this.GetFolderNode().GetDate();
        // The stored date is treated as UTC and converted to local time only for display.
        DateTime time = utcTime.ToLocalTime();
        string date = time.ToShortDateString() + Localization.StringTable.DateTimeSeparator() + time.ToShortTimeString();
        var systemImageBackupKind = GetFolderNode().GetImageKind();
        // Any kind other than BareMetalRecovery is shown as a system state backup.
        string location = systemImageBackupKind == SystemImageBackupKinds.BareMetalRecovery
                              ? Resources.strSystemImageBackupTypeBareMetal //bare-metal recovery
                              : Resources.strSystemImageBackupTypeSystemState;

        return new[] {
                         location,
                         date,
                         DisplayFormatter.FormatSize(GetFolderNode().GetTotalSize()),     //size
                         DisplayFormatter.FormatSize(GetFolderNode().GetDifferentialSize()),   //differential size
                         DisplayFormatter.FormatSize(GetFolderNode().GetSystemStateSize())  //system state size
                     };
    }
    #endregion

    #region Create
    public SystemImageItem(ItemGroup file) : base(file) {
        // Every system image row uses image index 0.
        this.imageIndex = 0;
    }
    #endregion
}
