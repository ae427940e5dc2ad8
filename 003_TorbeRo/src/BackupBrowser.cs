/// <summary>
/// The browser of an account's backups that the restore wizard builds its pages on.
/// </summary>
public class BackupBrowser
{
}
