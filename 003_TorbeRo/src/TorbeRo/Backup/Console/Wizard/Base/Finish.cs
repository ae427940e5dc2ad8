using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Wizard.Base
{
    /// <summary>
    /// The last page of a wizard: the wizard's closing words and a check box (e.g. "run now") that
    /// the opener reads once the wizard is finished.
    /// </summary>
    public class Finish : WizardStep
    {
        private readonly Label lblDescription = new Label();
        private readonly CheckBox checkBox = new CheckBox();

        public Finish()
        {
            lblDescription.Dock = DockStyle.Fill;
            lblDescription.Padding = new Padding(12);
            checkBox.SetBounds(12, Height - 36, Width - 24, 24);
            checkBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            Controls.Add(checkBox);
            Controls.Add(lblDescription);
        }

        public string CheckBoxText
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }

        public bool Checked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        public bool ShowCheckBox
        {
            set { checkBox.Visible = value; }
        }

        public override void Selected()
        {
            lblDescription.Text = Description;
            base.Selected();
        }
    }
}
