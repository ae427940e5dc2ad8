using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// The restore plan's name, whether it runs once (and is then deleted) and whether it is kept in the cloud.
    /// </summary>
    public class RestorePlanName : Base.WizardStep
    {
        private readonly TextBox txtName = new TextBox { Name = "txtName", Left = 12, Top = 30, Width = 440 };
        private readonly CheckBox chkRunOnce = new CheckBox { Name = "chkRunOnce", Text = "Run the restore once and delete the plan", Left = 12, Top = 62, Width = 440 };
        private readonly CheckBox chkSaveInCloud = new CheckBox { Name = "chkSaveInCloud", Text = "Save the plan configuration to the storage", Left = 12, Top = 88, Width = 440 };

        public RestorePlanName()
        {
            Title = "Restore plan name";
            Description = "Specify the name of the restore plan.";
            // The default name is the resource format with the current time as "{0}".
            txtName.Text = string.Format(Resources.strPlanName, DateTime.Now);
            Controls.AddRange(new Control[] { new Label { Text = "Plan name:", Left = 12, Top = 10, Width = 200 }, txtName, chkRunOnce, chkSaveInCloud });
            txtName.TextChanged += (s, e) => OnChanged();
            // A run-once plan is deleted afterwards, so saving it is disabled. The check box keeps
            // its tick, and SavePlanInCloud still reports it.
            chkRunOnce.CheckedChanged += (s, e) => { chkSaveInCloud.Enabled = !chkRunOnce.Checked; OnChanged(); };
        }

        public string PlanName
        {
            // Trimmed, so a blank name keeps IsValid false.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        public bool IsRunRestoreOnce
        {
            get { return chkRunOnce.Checked; }
            set { chkRunOnce.Checked = value; }
        }

        public bool SavePlanInCloud
        {
            get { return chkSaveInCloud.Checked; }
            set { chkSaveInCloud.Checked = value; }
        }

        public override bool IsValid
        {
            get { return PlanName.Length > 0; }
        }

        public override string SummaryText
        {
            get { return "Plan name: " + PlanName + (IsRunRestoreOnce ? " (run once)" : string.Empty); }
        }
    }
}
