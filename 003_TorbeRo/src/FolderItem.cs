/// <summary>
/// A folder of backed-up files.
/// </summary>
public class FolderItem : BackupContext2
{
    public FolderItem(BackupContext context, string folder) : base(context, folder)
    {
    }
}
