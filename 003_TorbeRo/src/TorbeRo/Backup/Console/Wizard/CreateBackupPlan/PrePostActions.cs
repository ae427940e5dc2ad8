using System;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// Commands run before and after the backup.
    /// </summary>
    public class PrePostActions : WizardStep
    {
        private readonly CheckBox chkPre = new CheckBox { Name = "chkPre", Text = "Execute before backup:" };
        private readonly TextBox txtPre = new TextBox { Name = "txtPre" };
        private readonly CheckBox chkTerminate = new CheckBox { Name = "chkTerminate", Text = "Stop the backup if the command fails" };
        private readonly CheckBox chkPost = new CheckBox { Name = "chkPost", Text = "Execute after backup:" };
        private readonly TextBox txtPost = new TextBox { Name = "txtPost" };
        private readonly CheckBox chkRunOnFailure = new CheckBox { Name = "chkRunOnFailure", Text = "Execute also when the backup fails" };

        public PrePostActions()
        {
            Title = "Pre / post actions";
            Description = "Commands to run before and after the backup.";
            int y = 10;
            foreach (Control control in new Control[] { chkPre, txtPre, chkTerminate, chkPost, txtPost, chkRunOnFailure })
            {
                control.SetBounds(12, y, 440, 22);
                y += 28;
                Controls.Add(control);
                // Every control reports text changes; check boxes also report check changes below.
                control.TextChanged += (s, e) => OnChanged();
                if (control is CheckBox)
                    ((CheckBox)control).CheckedChanged += (s, e) => OnChanged();
            }
        }

        public BackupActions Actions
        {
            get
            {
                return new BackupActions
                {
                    Pre = new BackupActionPre { Enabled = chkPre.Checked, FullCommandLine = txtPre.Text.Trim(), TerminateOnFailure = chkTerminate.Checked },
                    Post = new BackupActionPost { Enabled = chkPost.Checked, FullCommandLine = txtPost.Text.Trim(), RunOnBackupFailure = chkRunOnFailure.Checked }
                };
            }
            set
            {
                // A null BackupActions or a missing side clears that side's fields.
                BackupAction pre = value == null ? null : value.Pre;
                BackupAction post = value == null ? null : value.Post;
                chkPre.Checked = pre != null && pre.Enabled;
                txtPre.Text = pre == null ? string.Empty : pre.FullCommandLine;
                chkTerminate.Checked = pre != null && pre.TerminateOnFailure;
                chkPost.Checked = post != null && post.Enabled;
                txtPost.Text = post == null ? string.Empty : post.FullCommandLine;
                chkRunOnFailure.Checked = post != null && post.RunOnBackupFailure;
            }
        }

        /// <summary>
        /// A ticked action needs its command.
        /// </summary>
        public override bool IsValid
        {
            // While the step itself is disabled, ticked actions with no command do not block, and
            // they are left out of the summary.
            get { return !(Enabled && chkPre.Checked && txtPre.Text.Trim().Length == 0) && !(Enabled && chkPost.Checked && txtPost.Text.Trim().Length == 0); }
        }

        public override string SummaryText
        {
            get
            {
                var text = new StringBuilder();
                if (Enabled && chkPre.Checked)
                    text.AppendLine("Pre-action: " + txtPre.Text.Trim());
                if (Enabled && chkPost.Checked)
                    text.AppendLine("Post-action: " + txtPost.Text.Trim());
                // Empty when no action is ticked. Each line ends with a newline.
                return text.ToString();
            }
        }
    }
}
