/// <summary>
/// A FileVersionItem whose icon is always image index 0 instead of the shell icon for its file
/// name.
/// </summary>
class FileVersionPlaceholderItem : FileVersionItem {
    public override int GetImageIndex() {
        return 0;
    }

    public FileVersionPlaceholderItem(BackupNodeBase parent, BackupVersion2 file) : base(parent, file) {
    }
}
