namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// Plain settings holder; both flags start false.
    /// </summary>
    public class WindowsEventLogNotificationSettings
    {
        public bool SendNotification { get; set; }
        public bool OnlyOnFailure { get; set; }
    }
}
