using System.Collections.Generic;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Asks the name of a plan's copy. Text takes the source plan's name as {0}; the plan data is the list
    /// of names already taken, which the new name must not repeat.
    /// </summary>
    public class ClonePlanDialog : Form
    {
        private readonly TextBox m_name = new TextBox { Left = 12, Top = 30, Width = 300, Name = "txtPlanName" };
        private List<string> m_taken = new List<string>();

        public ClonePlanDialog()
        {
            Text = "Clone plan {0}";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(324, 100);
            Button ok = new Button { Text = "OK", Left = 156, Top = 64, Name = "btnOK" };
            Button cancel = new Button { Text = "Cancel", Left = 237, Top = 64, DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                string name = PlanName;
                if (name.Length > 0 && !m_taken.Exists(n => string.Equals(n, name, System.StringComparison.CurrentCultureIgnoreCase)))
                {
                    DialogResult = DialogResult.OK;
                }
            };
            Controls.AddRange(new Control[] { new Label { Text = "Name of the new plan:", Left = 12, Top = 10, AutoSize = true }, m_name, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void SetPlanData(object data)
        {
            m_taken = new List<string>((IEnumerable<string>)data);
        }

        public string PlanName
        {
            get { return m_name.Text.Trim(); }
            set { m_name.Text = value; }
        }
    }
}
