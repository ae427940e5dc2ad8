using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// The credentials for the network shares a plan reads from or writes to; the wizard leaves it only when
    /// every share can be reached.
    /// </summary>
    public class ExclusionsStep : WizardStep
    {
        private readonly ListBox lstShares = new ListBox { Name = "lstShares" };
        private readonly TextBox txtUser = new TextBox { Name = "txtUser" };
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", UseSystemPasswordChar = true };
        private List<string> selectedShares = new List<string>();
        private readonly List<string> requestSingleVolume = new List<string>();

        public ExclusionsStep()
        {
            Title = "Network credentials";
            Description = "Enter the credentials for the network shares.";
            lstShares.SetBounds(12, 12, 440, 100);
            var lblUser = new Label { Text = "User name:", Left = 12, Top = 124, Width = 90 };
            var lblPassword = new Label { Text = "Password:", Left = 12, Top = 152, Width = 90 };
            txtUser.SetBounds(110, 120, 200, 22);
            txtPassword.SetBounds(110, 148, 200, 22);
            Controls.AddRange(new Control[] { lstShares, lblUser, txtUser, lblPassword, txtPassword });
            txtUser.TextChanged += (s, e) => OnChanged();
            txtPassword.TextChanged += (s, e) => OnChanged();
        }

        public List<string> SelectedShares
        {
            set { selectedShares = value; Fill(); }
        }

        /// <summary>
        /// The storage folders on a share (the plan's destination).
        /// </summary>
        public List<string> RequestSingleVolume
        {
            get { return requestSingleVolume; }
        }

        // The system image wizard: the folders it writes to, checked like the shares.
        public event System.EventHandler CheckCompleted;

        public List<string> GetFoldersToCheck()
        {
            return requestSingleVolume;
        }

        public bool IsCheckSuccessful()
        {
            return lstShares.Items.Cast<string>().All(Directory.Exists);
        }

        public string UserName { get { return txtUser.Text.Trim(); } }

        public string Password { get { return txtPassword.Text; } }

        public override void Selected()
        {
            Fill();
            base.Selected();
            if (IsCheckSuccessful())
                CheckCompleted?.Invoke(this, System.EventArgs.Empty);
        }

        private void Fill()
        {
            lstShares.Items.Clear();
            foreach (string share in selectedShares)
                lstShares.Items.Add(share);
            foreach (string volume in requestSingleVolume)
                lstShares.Items.Add(volume);
        }

        /// <summary>
        /// True when every share and volume can be reached; otherwise says which cannot.
        /// </summary>
        public bool ValidateCredentials()
        {
            var unreachable = new List<string>();
            foreach (string path in lstShares.Items)
                if (!Directory.Exists(path))
                    unreachable.Add(path);
            if (unreachable.Count == 0)
                return true;
            MessageBox.Show(this, "Cannot reach: " + string.Join(", ", unreachable), Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }
}
