namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The engine's hold on the accounts of a run.
    /// </summary>
    public class AccountManager
    {
        /// <summary>
        /// The import job whose device this run writes to; null for none.
        /// </summary>
        public string ImportJobID { get; private set; }

        /// <summary>
        /// Lets go of the accounts at the end of a run; the storage layer keeps no open sessions.
        /// </summary>
        public static void ReleaseAll()
        {
        }

        public void SetImportJobID(string jobId)
        {
            ImportJobID = jobId;
        }
    }
}
