namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Static entry points; both share Notification2.Send, so they send the same way.
    /// </summary>
    public static class NotificationService
    {
        public static void BackupFilesNotification(BackupNotificationFiles notification)
        {
            Notification2.Send(notification);
        }

        public static void BackupExchangeNotification(BackupNotificationExchangeServer notification)
        {
            Notification2.Send(notification);
        }
    }
}
