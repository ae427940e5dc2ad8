using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;

namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
    /// <summary>
    /// The notification page of the database plans (SQL Server, Exchange, PostgreSQL).
    /// </summary>
    public class DatabaseBackupNotificationStep : Notification
    {
    }
}
