namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// A pre or post command and how it went, for a notification.
    /// </summary>
    public class ActionCommandInfo
    {
        public string Command { get; set; }
        public string ErrorMessage { get; set; }
        public ActionCommandResult Result { get; set; }

        public override string ToString()
        {
            return Command + ": " + Result + (string.IsNullOrEmpty(ErrorMessage) ? string.Empty : " (" + ErrorMessage + ")");
        }
    }
}
