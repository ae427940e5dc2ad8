namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The engine-wide e-mail settings (EngineSettings.NotificationSettings): the address and the mail server.
    /// </summary>
    public class GlobalNotificationSettings : Utils.NotificationSettings
    {
    }
}
