using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A command line run before or after a backup.
    /// </summary>
    [XmlInclude(typeof(BackupActionPre))]
    [XmlInclude(typeof(BackupActionPost))]
    public class BackupAction
    {
        public bool Enabled { get; set; }
        public string FullCommandLine { get; set; }
        public bool TerminateOnFailure { get; set; }
        public bool RunOnBackupFailure { get; set; }
    }
}
