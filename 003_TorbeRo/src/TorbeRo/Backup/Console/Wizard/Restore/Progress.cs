using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// The last page before the plan is created: the summary of the choices and what Next does.
    /// </summary>
    public class Progress : Base.WizardStep
    {
        private readonly Label lblComment = new Label { Name = "lblComment", Left = 12, Top = 10, Width = 440 };
        private readonly TextBox txtSummary = new TextBox { Name = "txtSummary", Left = 12, Top = 34, Width = 440, Height = 220, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public Progress()
        {
            Title = "Summary";
            Description = "Check the restore plan.";
            Controls.AddRange(new Control[] { lblComment, txtSummary });
        }

        public string Comment { set { lblComment.Text = value; } }

        public new string SummaryText
        {
            get { return txtSummary.Text; }
            set { txtSummary.Text = value; }
        }

        /// <summary>
        /// The restore runs from the runner, not in the wizard, so the wizard never waits on one.
        /// </summary>
        public bool IsRunning
        {
            get { return false; }
        }
    }
}
