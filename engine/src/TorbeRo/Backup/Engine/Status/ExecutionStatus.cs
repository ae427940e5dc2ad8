namespace TorbeRo.Backup.Engine.Status
{
	/// <summary>
	/// The stage or the outcome of a plan run, saved in the plan status. The runner's files call
	/// some values by several names; each such name is one value (the first name is the one saved).
	/// </summary>
	public enum ExecutionStatus
	{
		Inactive = 0,
		Started = 1,
		Connecting = 2,
		Preparing = 3,
		UPLOADING_TEMPORARY_FILES = 3,
		Waiting = 4,
		FileSearchStarted = 5,
		CreateFileList = 6,
		Processing = 7,
		PROCESSING = 7,
		Running = 7,
		RunningPaused = 8,
		Paused = 9,
		RunningPreAction = 10,
		RunningPostAction = 11,
		UploadCompleted = 12,
		COMPLETED = 12,
		UploadCanceled = 13,
		DeleteStarted = 14,
		PURGING = 14,
		RetentionStarted = 14,
		ReadingCleanupMask = 14,
		DeleteCalculated = 15,
		DeleteCanceled = 16,
		Success = 17,
		Completed = 17,
		Warning = 18,
		Incomplete = 19,
		FinishedWithError = 19,
		ErrorWarning = 19,
		COMPLETED_WITH_ERRORS = 19,
		FatalError = 20,
		Failed = 20,
		Error = 20,
		Interrupted = 21,
		CANCELLED = 21,
		LicenseRestriction = 22
	}
}
