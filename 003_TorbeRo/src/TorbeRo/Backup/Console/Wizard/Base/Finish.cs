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
            checkBox.Dock = DockStyle.Bottom;
            checkBox.Padding = new Padding(12, 0, 0, 0);
            Controls.Add(lblDescription);
            Controls.Add(checkBox);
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
