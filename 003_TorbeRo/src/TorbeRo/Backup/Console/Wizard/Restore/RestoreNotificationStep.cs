using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// The notification page of the restore wizard.
    /// </summary>
    public class RestoreNotificationStep : Notification
    {
    }
}
