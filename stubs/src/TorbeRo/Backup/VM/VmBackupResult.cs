// Stand-in for the VM client's result of one machine's backup (see VmInfo.BackUp).
namespace TorbeRo.Backup.VM
{
    public class VmBackupResult
    {
        private readonly bool m_success;
        private readonly string m_log;
        private readonly BackedUpVm m_machine;

        public VmBackupResult(bool success, string log, string machineName, long size)
        {
            m_success = success;
            m_log = log;
            m_machine = new BackedUpVm { MachineName = machineName, CompressedSize = size };
        }

        public bool IsSuccess()
        {
            return m_success;
        }

        public string GetExecutionLog()
        {
            return m_log;
        }

        public BackedUpVm GetBackedUpVm()
        {
            return m_machine;
        }
    }

    public class BackedUpVm
    {
        public string MachineName { get; set; }
        /// <summary>The bytes the backup wrote.</summary>
        public long CompressedSize { get; set; }
    }
}
