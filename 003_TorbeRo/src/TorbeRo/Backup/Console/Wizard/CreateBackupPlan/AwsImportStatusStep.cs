using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// The import job just created: its ID, the device and what the import service says of it.
    /// </summary>
    public class AwsImportStatusStep : WizardStep
    {
        private readonly Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Fill, Padding = new Padding(12) };
        private string deviceId;
        private string jobId;
        private BaseConnection connection;

        public AwsImportStatusStep()
        {
            Title = "Import job created";
            Description = "Copy the backup to the device and send it.";
            Controls.Add(lblStatus);
        }

        /// <summary>
        /// Each setter rebuilds the text, so the label is current whatever order they are set in.
        /// With an S3 connection and a job ID, each rebuild asks the service again.
        /// </summary>
        public string DeviceId { set { deviceId = value; Update(); } }

        public string JobID { set { jobId = value; Update(); } }

        public BaseConnection Connection { set { connection = value; Update(); } }

        /// <summary>
        /// Hides Control.Update, which repaints; this one only rebuilds the label text.
        /// </summary>
        private new void Update()
        {
            lblStatus.Text = SummaryText;
        }

        public override string SummaryText
        {
            get
            {
                // Status is shown only for an S3 connection with a job ID; otherwise that line is
                // empty.
                string status = connection is S3Connection && jobId != null ? ((S3Connection)connection).GetImportStatusDescription(jobId) : string.Empty;
                // Three lines, for example "Import job: J1", "Device: D1", then the status.
                return string.Format("Import job: {0}{3}Device: {1}{3}{2}", jobId, deviceId, status, Environment.NewLine);
            }
        }
    }
}
