namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// The state of a plan's runs: whether it runs now and how its last run ended.
    /// </summary>
    public class CopyStatus : XmlStatus
    {
        public bool IsRunning { get; set; }
        public string LastRunResult { get; set; }
    }
}
