using System;
using System.Net.Mail;
using System.Text;

namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// The mail of a run through the user's own mail server (the notification settings' Server,
    /// "host[:port]" or host and Port, to their Email, from EmailFrom where one is set, with SSL and the
    /// SMTP login where asked). The setters fill it; the statistics call sends it.
    /// </summary>
    public class NotificationSender
    {
        /// <summary>
        /// Grows with every setter and send and is never cleared, so a second send mails everything
        /// added before it too.
        /// </summary>
        private readonly StringBuilder body = new StringBuilder();
        private string subject;
        private string planName;
        private bool success;
        private bool hasHtmlReport;
        private int delayPurgeFiles;
        private int daysLeftToPurge;

        private void Line(string caption, string value)
        {
            // Null or empty values add no line, so unset fields are left out of the mail.
            if (!string.IsNullOrEmpty(value))
            {
                body.AppendLine(caption + ": " + value);
            }
        }

        public void SetErrors(string errors) { Line("Errors", errors); }
        /// <summary>
        /// The name is also kept for the default subject.
        /// </summary>
        public void SetPlanName(string name) { planName = name; Line("Plan", name); }
        public void SetComputerName(string computer) { Line("Computer", computer); }
        public void SetBucket(string bucket) { Line("Bucket", bucket); }
        public void SetDuration(string duration) { Line("Duration", duration); }
        public void SetVersion(string version) { Line("Version", version); }
        public void SetProductAlias(string alias) { Line("Product", alias); }
        public void SetPreCommand(string command) { Line("Pre-action", command); }
        public void SetPreCommandResult(string result) { Line("Pre-action result", result); }
        public void SetPreCommandError(string error) { Line("Pre-action error", error); }
        public void SetPostCommand(string command) { Line("Post-action", command); }
        public void SetPostCommandResult(string result) { Line("Post-action result", result); }
        public void SetPostCommandError(string error) { Line("Post-action error", error); }
        public void SetCostThreshold(string threshold) { Line("Cost threshold", threshold); }
        public void SetCostWarning(string warning) { Line("Cost warning", warning); }
        public void SetProductId(string productId) { Line("Product ID", productId); }
        public void SetRunOn(string runOn) { Line("Run on", runOn); }
        public void SetSucceeded(bool succeeded) { success = succeeded; }
        public void SetSubject(string mailSubject) { subject = mailSubject; }
        public void SetHtmlReport(bool withHtmlReport) { hasHtmlReport = withHtmlReport; }
        public void SetDelayPurgeFiles(int files) { delayPurgeFiles = files; }
        public void SetDaysLeftToPurge(int days) { daysLeftToPurge = days; }

        /// <summary>
        /// Adds the statistics of the run and sends the mail.
        /// </summary>
        public void FillBackupStatistics(int copied, int failed, int scanned, int toBackup, long copiedSize, long toBackupSize, long scannedSize, int daysToPurge, int daysToDelete,
            long diffSize, bool awsImport, bool importToDisk, string importStatus, string jobId, string jobCreated, string locationStatus, string progressStatus, string reportUrl)
        {
            // Example: 3 copied of 1024 bytes, 1 failed, 10 scanned of 4096 bytes and 4 to back up
            // of 2048 bytes give "Files copied: 3 (1024 bytes), failed: 1, scanned: 10 (4096
            // bytes), to back up: 4 (2048 bytes)".
            body.AppendLine(string.Format("Files copied: {0} ({1} bytes), failed: {2}, scanned: {3} ({4} bytes), to back up: {5} ({6} bytes)",
                copied, copiedSize, failed, scanned, scannedSize, toBackup, toBackupSize));
            if (diffSize > 0)
            {
                body.AppendLine("Differential data: " + diffSize + " bytes");
            }
            // Uses the values given to SetDelayPurgeFiles and SetDaysLeftToPurge, not the
            // daysToPurge argument.
            if (delayPurgeFiles > 0)
            {
                body.AppendLine(string.Format("Files kept before deletion: {0}, deleted in {1} days", delayPurgeFiles, daysLeftToPurge));
            }
            if (awsImport)
            {
                body.AppendLine(string.Format("Import job {0} ({1}), created {2}: {3}, {4}, {5}", jobId, importToDisk ? "to disk" : "online", jobCreated, importStatus, locationStatus, progressStatus));
            }
            // The report link appears only after SetHtmlReport(true) and with a non-empty URL.
            Line("Detailed report", hasHtmlReport ? reportUrl : null);
            Send();
        }

        public void AddArguments(int copied, int failed, int scanned, int toBackup, long copiedSize, long toBackupSize, long scannedSize, int daysToPurge, int daysToDelete,
            long diffSize, bool awsImport, bool importToDisk, string importStatus, string jobId, string jobCreated, string locationStatus, string progressStatus, string reportUrl)
        {
            // Same as FillBackupStatistics, so it also sends the mail.
            FillBackupStatistics(copied, failed, scanned, toBackup, copiedSize, toBackupSize, scannedSize, daysToPurge, daysToDelete, diffSize, awsImport, importToDisk, importStatus, jobId, jobCreated, locationStatus, progressStatus, reportUrl);
        }

        private void Send()
        {
            TorbeRo.Backup.Engine.Utils.NotificationSettings settings = EngineSettings.Instance.NotificationSettings;
            // Example: "host:587" gives that host and port 587. Without a colon, the Port setting
            // is used. A non-numeric port makes int.Parse throw.
            string[] server = (settings.Server ?? string.Empty).Split(':');
            // The sender is EmailFrom when one is set, otherwise the recipient address Email.
            using (SmtpClient client = new SmtpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : settings.Port))
            using (MailMessage message = new MailMessage(string.IsNullOrEmpty(settings.EmailFrom) ? settings.Email : settings.EmailFrom, settings.Email))
            {
                client.EnableSsl = settings.UseSSL;
                if (settings.SMTPRequiresAuthentication)
                {
                    client.Credentials = new System.Net.NetworkCredential(settings.SMTPUser, settings.SMTPPassword);
                }
                // With no subject set, plan "Docs" gives "Docs: Success" or "Docs: Failed",
                // according to SetSucceeded.
                message.Subject = string.IsNullOrEmpty(subject) ? string.Format("{0}: {1}", planName, success ? "Success" : "Failed") : subject;
                message.Body = body.ToString();
                // Nothing here catches a send error, so it reaches the caller of the statistics or
                // report method.
                client.Send(message);
            }
        }

        /// <summary>
        /// Adds the machines of a VM backup run and sends the mail.
        /// </summary>
        public void SetNotificationData(string host, string version, int scanned, int copied, int failed, VMWareVMBackupInfo[] machines)
        {
            body.AppendLine(string.Format("Host: {0} ({1}); machines copied: {2}, failed: {3}, scanned: {4}", host, version, copied, failed, scanned));
            foreach (VMWareVMBackupInfo machine in machines)
            {
                body.AppendLine(string.Format("{0}: {1}, {2} bytes. {3}", machine.MachineName, machine.Result, machine.Size, machine.Message));
            }
            Send();
        }

        // The SQL Server and Exchange reports: a line per database (or backup file), then the mail goes out.

        public void FillSQLTable(string instance, string version, int scanned, int copied, int failed, System.Collections.Generic.List<TorbeRo.Backup.MSSQL.DatabaseBackupInfo> files)
        {
            body.AppendLine(string.Format("SQL Server {0} ({1}): databases scanned {2}, copied {3}, failed {4}", instance, version, scanned, copied, failed));
            foreach (TorbeRo.Backup.MSSQL.DatabaseBackupInfo file in files)
            {
                SQLDatabaseBackupInfo info = file.ReportFile;
                // A failed database shows its message in place of OK.
                body.AppendLine(string.Format("{0}: {1} ({2} bytes) {3}", info.DatabaseName, info.FileName, info.Size, info.Success ? "OK" : info.Message));
            }
            Send();
        }

        public void SendExchangeReport(string host, string version, int scanned, int copied, int failed, System.Collections.Generic.IEnumerable<ExchangeDatabaseBackupInfo> databases)
        {
            body.AppendLine(string.Format("Exchange {0} on {1}: databases scanned {2}, copied {3}, failed {4}", version, host, scanned, copied, failed));
            foreach (ExchangeDatabaseBackupInfo info in databases)
            {
                body.AppendLine(string.Format("{0} {1}: {2} files {3}", info.StorageGroupName, info.DatabaseName, info.FilesCopied, info.Success ? "OK" : "failed"));
            }
            Send();
        }
    }
}
