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

        // The mail server of the engine's settings.
        public int Port { get; set; } = 25;
        public string EmailFrom { get; set; }
        public bool UseSSL { get; set; }
        public bool SMTPRequiresAuthentication { get; set; }
        public string SMTPUser { get; set; }
        public string SMTPPassword { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
