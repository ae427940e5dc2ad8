namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// Texts of the errors a run ends with (saved in the plan status). Entries that several
	/// callers use under other names forward to one text.
	/// </summary>
	public static class ErrorText
	{
		public static string a() { return "There are not enough system resources to run the plan."; }
		public static string B() { return "The run was stopped by a fatal error: {0}"; }
		public static string b() { return "The import to the device failed."; }
		public static string C() { return "The import to the device finished with errors."; }
		public static string c() { return TransferOperationsFailed(); }
		public static string e() { return FailedOperationsDetected(); }
		public static string BackupTransferStoppedWithError() { return "The backup transfer stopped with an error: {0}"; }
		public static string TransferOperationsFailed() { return "Some files failed to transfer."; }
		public static string FailedOperationsDetected() { return "Some operations failed."; }
		public static string FileSizeLimitExceeded() { return "The backup size limit has been reached."; }
		public static string MissedBackups() { return "One or more database backups are missing."; }
	}
}
