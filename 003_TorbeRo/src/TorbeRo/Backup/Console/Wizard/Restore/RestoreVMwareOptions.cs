using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan.VM;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// Where restored virtual machines go on the host (datastore), their identity, and whether they are powered on.
    /// </summary>
    public class RestoreVMwareOptions : Base.WizardStep
    {
        private readonly TextBox txtDatastore = new TextBox { Name = "txtDatastore", Left = 150, Top = 10, Width = 300 };
        private readonly RadioButton rbKeep = new RadioButton { Name = "rbKeep", Text = "Keep the machine's identity", Left = 12, Top = 40, Width = 400, Checked = true };
        private readonly RadioButton rbNew = new RadioButton { Name = "rbNew", Text = "Give the machine a new identity (a copy)", Left = 12, Top = 64, Width = 400 };
        private readonly CheckBox chkPowerOn = new CheckBox { Name = "chkPowerOn", Text = "Power on after restore", Left = 12, Top = 96, Width = 400 };

        public RestoreVMwareOptions()
        {
            Title = "Virtual machine restore options";
            Description = "Specify the datastore (empty: the machine's own) and what happens after the restore.";
            Controls.AddRange(new Control[] { new Label { Text = "Datastore:", Left = 12, Top = 13 }, txtDatastore, rbKeep, rbNew, chkPowerOn });
        }

        public string Host { get; set; }
        public VMwareConnection VMwareInstance { get; set; }

        /// <summary>
        /// Trimmed. Empty means the machine's own datastore, which the summary shows as "original".
        /// </summary>
        public string Datastore { get { return txtDatastore.Text.Trim(); } set { txtDatastore.Text = value; } }

        public VMRestoreBehavior VMRestoreBehavior
        {
            // Anything but rbNew means KeepIdentity.
            get { return rbNew.Checked ? VMRestoreBehavior.NewIdentity : VMRestoreBehavior.KeepIdentity; }
            set { (value == VMRestoreBehavior.NewIdentity ? rbNew : rbKeep).Checked = true; }
        }

        public bool PowerOnAfterRestore { get { return chkPowerOn.Checked; } set { chkPowerOn.Checked = value; } }

        public override string SummaryText
        {
            get { return "Datastore: " + (Datastore.Length > 0 ? Datastore : "original") + (PowerOnAfterRestore ? ", power on" : string.Empty); }
        }
    }
}
