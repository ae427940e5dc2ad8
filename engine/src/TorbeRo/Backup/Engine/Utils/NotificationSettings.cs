namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// E-mail notification: the engine's mail settings (address, server, user) and a plan's choice
    /// of when to send and whether to attach a report.
    /// </summary>
    public class NotificationSettings
    {
        public string Email { get; set; }
        public string Server { get; set; }
        public string UserName { get; set; }
        public bool SendNotification { get; set; }
        public bool OnlyOnFailure { get; set; }
        public bool GenerateReport { get; set; }
        public bool UseSMTPServer { get; set; }
        public string Subject { get; set; }
    }
}
