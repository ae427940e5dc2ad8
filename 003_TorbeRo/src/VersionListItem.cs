using System.Windows.Forms;

/// <summary>
/// A row of the versions list of a file: name, date, size, stored size, encrypted, differential.
/// </summary>
public class VersionListItem : ListViewItem
{
    private FileVersion version;
    private FileVersionItem fileItem;

    public void SetVersion(FileVersion value)
    {
        version = value;
        Text = value.GetFile().GetName();
        ImageIndex = 0;
        SubItems.Add(value.GetDate().ToShortDateString() + Localization.StringTable.DateTimeSeparator() + value.GetDate().ToShortTimeString());
        SubItems.Add(DisplayFormatter.FormatNullableSize(value.OriginalSize));
        SubItems.Add(DisplayFormatter.FormatSize(value.CompressedSize));
        SubItems.Add(DisplayFormatter.FormatNullableSize(value.IsEncrypted));
        SubItems.Add(DisplayFormatter.GetYesNoText(value.IsDifferential));
    }

    public void SetFileItem(FileVersionItem item) { fileItem = item; }
    public FileVersion GetVersion() { return version; }
}
