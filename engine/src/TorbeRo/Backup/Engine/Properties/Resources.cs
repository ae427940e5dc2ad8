namespace TorbeRo.Backup.Engine.Properties
{
	/// <summary>
	/// The engine's resource texts, as a plain table. backup_detailed_report is the XSLT that turns
	/// the detailed report's XML (names in LogMessages.Messages) into HTML.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// Each property returns a literal. Placeholders such as {0} are filled by the caller with
		/// string.Format.
		/// </summary>
		public static string strMessageFileSizeLimitExceeded { get { return "The file was skipped: the backup size limit has been reached."; } }
		/// <summary>
		/// {0} is filled with the edition's size limit.
		/// </summary>
		public static string strMessageProductFileSizeLimitExceeded { get { return "The backup size limit of this edition ({0}) has been reached."; } }
		public static string strNextRestoreStatusCheck { get { return "Waiting for the files to be retrieved from the storage; the status is checked again later."; } }
		public static string errorCloud2LocalPlanEngine_SourceConnectionDoesNotExist { get { return "The plan's source account does not exist."; } }
		public static string strWarningSomeFilesAreEncryptedOnStorage { get { return "Some files are encrypted on the storage and could not be decrypted."; } }
		public static string strWarningSomeFilesAreInGlacier { get { return "Some files are in Glacier and were not retrieved."; } }
		public static string strInstantBackupStartsIn { get { return "The next backup starts in {0} second(s)."; } }
		public static string planStatusDescription_InterruptedByStopAfter { get { return "The run was stopped by the schedule after {0}."; } }
		public static string strRestoreError { get { return "{0} file(s) failed to restore."; } }
		public static string strErrorFileDoesNotExistOnStorage { get { return "The file does not exist on the storage."; } }
		public static string strSendingReportToServer { get { return "Sending the run report."; } }
		public static string strErrorSendReportToServer { get { return "Failed to send the run report."; } }
		public static string strSendingReportToWindowsEventLog { get { return "Writing the Windows event log notification."; } }
		/// <summary>
		/// These captions end in ": " so the value is appended straight after.
		/// </summary>
		public static string strEventLog { get { return "Product: "; } }
		public static string strEventLogVersionCaption { get { return "Version: "; } }
		public static string strEventLogBackupJob { get { return "Plan: "; } }
		public static string strEventLogBackupSourceFolderCaption { get { return "Backup prefix: "; } }
		public static string strEventLogBackupConnectionCaption { get { return "Bucket: "; } }
		public static string strEventLogElapedTime { get { return "Elapsed time: "; } }
		public static string strUserNameCaption { get { return "User name: "; } }
		public static string strNotificationEmailCaption { get { return "E-mail: "; } }
		public static string strTotalScannedFileCountEventLog { get { return "Files scanned: "; } }
		public static string strTotalUploadedFileCountEventLog { get { return "Files restored: "; } }
		public static string strTotalFailedFileCountEventLog { get { return "Files failed: "; } }
		public static string strTotalDataSizeCountEventLog { get { return "Size to restore: "; } }
		public static string strTotalUploadedFileSizeCountEventLog { get { return "Size restored: "; } }
		public static string strJobResultEventLog { get { return "Result: "; } }
		public static string strEventLogPreActionResult { get { return "Pre-action command: {0}"; } }
		public static string strOperationResultCaption { get { return "Result: {0}"; } }
		public static string strOperationResultFailedState { get { return "Failed"; } }
		public static string strOperationResultSuccessState { get { return "Success"; } }
		public static string strEventLogPostActionResult { get { return "Post-action command: {0}"; } }
		public static string strNotificationToEventLog { get { return "Writing the event log entry."; } }
		public static string strExceptionOccurredOnReportToEventLog { get { return "Failed to write the event log entry."; } }
		public static string strEventLogSuccessMessage { get { return "Event log entry written."; } }
		public static string strErrorReportToEventLog { get { return "Failed to write the event log notification."; } }
		public static string strErrorReport { get { return "Failed to send the run notifications."; } }
		public static string strErrorDatabaseNotFound { get { return "The database was not found."; } }
		/// <summary>
		/// {0} is the database name and {1} the percentage; the text adds the % sign itself.
		/// </summary>
		public static string strBackupDatabase { get { return "Backing up the database {0}: {1}%"; } }
		public static string errorMissedDatabaseBackup { get { return "The backup of the database {0} is missing: {1}"; } }
		public static string strErrorOneOrMoreDatabaseNotFound { get { return "One or more databases were not found."; } }
		/// <summary>
		/// {0} is the number of machines allowed and {1} the number in the plan.
		/// </summary>
		public static string VMware_LicenseLimit_Error { get { return "The licence allows {0} virtual machine(s); the plan backs up {1}."; } }
		public static string strErrorOneOrMoreVMwareNotFound { get { return "One or more virtual machines were not found."; } }

		public static string backup_detailed_report
		{
			get
			{
				// A verbatim string, so every quote in the stylesheet is doubled.
				return
@"<?xml version=""1.0"" encoding=""utf-8""?>
<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
  <xsl:output method=""html"" encoding=""utf-8"" indent=""yes""/>
  <xsl:template match=""/BackupReport"">
    <html>
      <head><title>Backup report: <xsl:value-of select=""@PlanName""/></title></head>
      <body>
        <h2>Backup report: <xsl:value-of select=""@PlanName""/></h2>
        <table border=""1"" cellpadding=""3"">
          <tr><td>Product</td><td><xsl:value-of select=""@Product""/></td></tr>
          <tr><td>Account</td><td><xsl:value-of select=""@Account""/></td></tr>
          <tr><td>Start time</td><td><xsl:value-of select=""@StartTime""/></td></tr>
          <tr><td>Duration</td><td><xsl:value-of select=""@Duration""/></td></tr>
          <tr><td>Simple mode</td><td><xsl:value-of select=""@SimpleMode""/></td></tr>
          <tr><td>Differential upload</td><td><xsl:value-of select=""@DifferentialUpload""/></td></tr>
          <tr><td>Encryption</td><td><xsl:value-of select=""@Encryption""/></td></tr>
          <tr><td>File name encryption</td><td><xsl:value-of select=""@FileNameEncryption""/></td></tr>
          <tr><td>Compression</td><td><xsl:value-of select=""@Compression""/></td></tr>
          <tr><td>Files scanned</td><td><xsl:value-of select=""@ScannedFiles""/> (<xsl:value-of select=""@ScannedSize""/> bytes)</td></tr>
          <tr><td>Files to back up</td><td><xsl:value-of select=""@FilesToBackup""/> (<xsl:value-of select=""@SizeToBackup""/> bytes)</td></tr>
          <tr><td>Files backed up</td><td><xsl:value-of select=""@UploadedFiles""/> (<xsl:value-of select=""@UploadedSize""/> bytes)</td></tr>
          <tr><td>Files failed</td><td><xsl:value-of select=""@FailedFiles""/></td></tr>
          <tr><td>Files deleted</td><td><xsl:value-of select=""@DeletedFiles""/></td></tr>
          <tr><td>Error</td><td><xsl:value-of select=""@Error""/></td></tr>
        </table>
        <xsl:if test=""Date"">
          <h3>Backed up</h3>
          <table border=""1"" cellpadding=""3"">
            <tr><th>Time</th><th>File</th></tr>
            <xsl:for-each select=""Date""><tr><td><xsl:value-of select=""@Date""/></td><td><xsl:value-of select=""text()""/></td></tr></xsl:for-each>
          </table>
        </xsl:if>
        <xsl:if test=""Failed"">
          <h3>Failed</h3>
          <table border=""1"" cellpadding=""3"">
            <tr><th>File</th><th>Error</th></tr>
            <xsl:for-each select=""Failed""><tr><td><xsl:value-of select=""text()""/></td><td><xsl:value-of select=""Message""/></td></tr></xsl:for-each>
          </table>
        </xsl:if>
        <xsl:if test=""Deleted"">
          <h3>Deleted</h3>
          <table border=""1"" cellpadding=""3"">
            <tr><th>Time</th><th>File</th></tr>
            <xsl:for-each select=""Deleted""><tr><td><xsl:value-of select=""@Date""/></td><td><xsl:value-of select=""text()""/></td></tr></xsl:for-each>
          </table>
        </xsl:if>
        <xsl:if test=""Purge"">
          <h3>To be deleted</h3>
          <table border=""1"" cellpadding=""3"">
            <tr><th>Version</th><th>Days left</th><th>File</th></tr>
            <xsl:for-each select=""Purge""><tr><td><xsl:value-of select=""@Date""/></td><td><xsl:value-of select=""@Purge""/></td><td><xsl:value-of select=""text()""/></td></tr></xsl:for-each>
          </table>
        </xsl:if>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>";
			}
		}
	}
}
