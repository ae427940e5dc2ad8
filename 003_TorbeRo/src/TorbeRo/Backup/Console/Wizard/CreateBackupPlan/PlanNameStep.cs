using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// The plan's name, whether the plan is also kept in the storage, and the option to send the first backup on
    /// a device (an import job) with the state of the plan's job.
    /// </summary>
    public class PlanNameStep : WizardStep
    {
        private readonly TextBox txtName = new TextBox { Name = "txtName" };
        private readonly CheckBox chkSaveInCloud = new CheckBox { Name = "chkSaveInCloud", Text = "Save the backup plan configuration to the storage" };
        private readonly CheckBox chkImport = new CheckBox { Name = "chkImport", Text = "Send the first backup on a device (import job)", Visible = false };
        private readonly Label lblJob = new Label { Name = "lblJob", Visible = false };
        private readonly LinkLabel lnkStatus = new LinkLabel { Name = "lnkStatus", Visible = false };
        private string jobId;
        private DateTime createdDate;

        public event EventHandler UseAwsImportExportChanged;
        public event EventHandler AwsImportOptionChanged;
        public event EventHandler StepLinkClicked;

        public PlanNameStep()
        {
            Title = "Plan name";
            Description = "Enter the name of the backup plan.";
            var lblName = new Label { Text = "Plan name:", AutoSize = true };
            lblName.Location = new System.Drawing.Point(12, 15);
            txtName.SetBounds(100, 12, 350, 22);
            chkSaveInCloud.SetBounds(12, 44, 440, 22);
            chkImport.SetBounds(12, 72, 440, 22);
            lblJob.SetBounds(30, 98, 420, 20);
            lnkStatus.SetBounds(30, 120, 420, 40);
            Controls.AddRange(new Control[] { lblName, txtName, chkSaveInCloud, chkImport, lblJob, lnkStatus });
            txtName.TextChanged += (s, e) => OnChanged();
            chkImport.CheckedChanged += (s, e) =>
            {
                // Both events are raised on every toggle, in this order.
                if (UseAwsImportExportChanged != null) UseAwsImportExportChanged(this, EventArgs.Empty);
                if (AwsImportOptionChanged != null) AwsImportOptionChanged(this, EventArgs.Empty);
            };
            lnkStatus.LinkClicked += (s, e) => { if (StepLinkClicked != null) StepLinkClicked(this, EventArgs.Empty); };
        }

        public string PlanName
        {
            // Trimmed, so a name of only spaces fails IsValid.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// The format of the name a new plan is offered ({0}: the date).
        /// </summary>
        public string PlanNameFormatString
        {
            set
            {
                // Only an empty name is filled, so set PlanName first to keep an existing plan's
                // name. {0} is the current date in the current culture's short format.
                if (txtName.Text.Length == 0)
                    txtName.Text = string.Format(value, DateTime.Now.ToShortDateString());
            }
        }

        public bool SavePlanInCloud
        {
            get { return chkSaveInCloud.Checked; }
            set { chkSaveInCloud.Checked = value; }
        }

        public bool AllowAwsImportExport
        {
            set { chkImport.Visible = value; }
        }

        public bool UseAwsImportExport
        {
            // A hidden box counts as unticked even if it is checked.
            get { return chkImport.Visible && chkImport.Checked; }
            set { chkImport.Checked = value; }
        }

        public string JobID
        {
            // Each setter refreshes the label. Until both are set, the other shows its default
            // (empty text, or the zero date).
            set { jobId = value; UpdateJobText(); }
        }

        public DateTime CreatedDate
        {
            set { createdDate = value; UpdateJobText(); }
        }

        private void UpdateJobText()
        {
            lblJob.Text = string.Format("Import job {0}, created {1}", jobId, createdDate);
        }

        public bool ShowImportJobStatus
        {
            set { lblJob.Visible = lnkStatus.Visible = value; }
        }

        public string Status
        {
            // New text removes the link, so set ShowLinkInStatus after Status.
            set { lnkStatus.Text = value; lnkStatus.LinkArea = new LinkArea(0, 0); }
        }

        public bool ShowLinkInStatus
        {
            // The link covers the whole text as it is at this moment.
            set { lnkStatus.LinkArea = value ? new LinkArea(0, lnkStatus.Text.Length) : new LinkArea(0, 0); }
        }

        public override bool IsValid
        {
            get { return PlanName.Length > 0; }
        }

        public override string SummaryText
        {
            get { return "Plan name: " + PlanName; }
        }
    }
}
