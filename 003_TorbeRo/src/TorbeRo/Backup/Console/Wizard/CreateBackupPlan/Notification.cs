using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Utils;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// E-mail and Windows event log notification of a plan's runs; the address goes to the engine's settings.
    /// </summary>
    public class Notification : WizardStep
    {
        private readonly CheckBox chkEmail = new CheckBox { Name = "chkEmail", Text = "Send e-mail notification to:" };
        private readonly TextBox txtEmail = new TextBox { Name = "txtEmail" };
        private readonly RadioButton rbEmailFailure = new RadioButton { Name = "rbEmailFailure", Text = "Only on failure", Checked = true };
        private readonly RadioButton rbEmailAlways = new RadioButton { Name = "rbEmailAlways", Text = "Always" };
        private readonly CheckBox chkReport = new CheckBox { Name = "chkReport", Text = "Attach a detailed report" };
        private readonly CheckBox chkEventLog = new CheckBox { Name = "chkEventLog", Text = "Add entries to the Windows event log" };
        private readonly RadioButton rbLogFailure = new RadioButton { Name = "rbLogFailure", Text = "Only on failure", Checked = true };
        private readonly RadioButton rbLogAlways = new RadioButton { Name = "rbLogAlways", Text = "Always" };
        private GlobalNotificationSettings settings = new GlobalNotificationSettings();

        public Notification()
        {
            Title = "Notification";
            Description = "Choose how you are told about the plan's runs.";
            chkEmail.SetBounds(12, 10, 200, 22);
            txtEmail.SetBounds(215, 10, 240, 22);
            var email = new Panel { Left = 30, Top = 36, Width = 400, Height = 24 };
            rbEmailFailure.SetBounds(0, 0, 150, 22);
            rbEmailAlways.SetBounds(160, 0, 150, 22);
            email.Controls.AddRange(new Control[] { rbEmailFailure, rbEmailAlways });
            chkReport.SetBounds(30, 62, 300, 22);
            chkEventLog.SetBounds(12, 96, 400, 22);
            // Separate panels give two independent radio groups. In one container, the four
            // buttons would form a single group.
            var log = new Panel { Left = 30, Top = 122, Width = 400, Height = 24 };
            rbLogFailure.SetBounds(0, 0, 150, 22);
            rbLogAlways.SetBounds(160, 0, 150, 22);
            log.Controls.AddRange(new Control[] { rbLogFailure, rbLogAlways });
            Controls.AddRange(new Control[] { chkEmail, txtEmail, email, chkReport, chkEventLog, log });
            chkEmail.CheckedChanged += (s, e) => OnChanged();
            txtEmail.TextChanged += (s, e) => OnChanged();
        }

        protected override void OnChanged()
        {
            // The address and frequency follow the e-mail box on every change. The report box is
            // left to its own properties.
            txtEmail.Enabled = rbEmailFailure.Enabled = rbEmailAlways.Enabled = chkEmail.Checked;
            base.OnChanged();
        }

        /// <summary>
        /// A copy of the engine's e-mail settings; the address typed here is written to it.
        /// </summary>
        public GlobalNotificationSettings NotificationSettings
        {
            // The trimmed address is written into the held instance, which is returned as is. The
            // object passed to the setter is therefore changed too.
            get { settings.Email = txtEmail.Text.Trim(); return settings; }
            set { settings = value; txtEmail.Text = value.Email; }
        }

        public NotificationSettings NotificationObject
        {
            get
            {
                return new NotificationSettings
                {
                    SendNotification = chkEmail.Checked,
                    OnlyOnFailure = rbEmailFailure.Checked,
                    GenerateReport = chkReport.Enabled && chkReport.Visible && chkReport.Checked,
                    Email = txtEmail.Text.Trim()
                };
            }
            set
            {
                // The address is not taken from this object. It is loaded through
                // NotificationSettings.
                chkEmail.Checked = value != null && value.SendNotification;
                // A null value gives e-mail off and failure-only.
                rbEmailAlways.Checked = value != null && !value.OnlyOnFailure;
                rbEmailFailure.Checked = !rbEmailAlways.Checked;
                chkReport.Checked = value != null && value.GenerateReport;
                // Called explicitly because CheckedChanged does not fire when chkEmail keeps its
                // state, and the enabling must still be refreshed.
                OnChanged();
            }
        }

        public WindowsEventLogNotificationSettings WindowsEventLogNotificationSettings
        {
            get { return new WindowsEventLogNotificationSettings { SendNotification = chkEventLog.Checked, OnlyOnFailure = rbLogFailure.Checked }; }
            set
            {
                // A null value gives the event log off and failure-only.
                chkEventLog.Checked = value != null && value.SendNotification;
                rbLogAlways.Checked = value != null && !value.OnlyOnFailure;
                rbLogFailure.Checked = !rbLogAlways.Checked;
            }
        }

        public bool IsGenerateDetailedReportVisible
        {
            set { chkReport.Visible = value; }
        }

        public bool IsGenerateDetailedReportEnabled
        {
            set { chkReport.Enabled = value; }
        }

        /// <summary>
        /// E-mail notification needs an address.
        /// </summary>
        public override bool IsValid
        {
            // Only an "@" is required, so "a@" passes.
            get { return !chkEmail.Checked || txtEmail.Text.Trim().Contains("@"); }
        }

        public override string SummaryText
        {
            get
            {
                var text = new StringBuilder("Notification: ");
                text.Append(chkEmail.Checked ? "e-mail to " + txtEmail.Text.Trim() + (rbEmailFailure.Checked ? " on failure" : " always") : "no e-mail");
                if (chkEventLog.Checked)
                    text.Append(", event log" + (rbLogFailure.Checked ? " on failure" : " always"));
                return text.ToString();
            }
        }
    }
}
