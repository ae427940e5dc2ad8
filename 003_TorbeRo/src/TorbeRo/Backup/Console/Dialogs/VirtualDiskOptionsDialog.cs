using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Whether the storage-gateway account is mapped to a drive letter, and which.
    /// </summary>
    public class VirtualDiskOptionsDialog : Form
    {
        private readonly CheckBox chkMapped = new CheckBox { Text = "Map the storage to a drive", Left = 12, Top = 12, Width = 250 };
        private readonly ComboBox cmbLetter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 30, Top = 40, Width = 60 };
        /// <summary>
        /// These start as false and null, so the first apply reports a restart once mapping is on
        /// or a letter is chosen.
        /// </summary>
        private bool appliedEnabled;
        private string appliedLetter;

        public VirtualDiskOptionsDialog()
        {
            Text = "Virtual disk";
            Size = new System.Drawing.Size(300, 160);
            // Letters run from D to Z, 23 items. With none selected, MappedDriveLetter is null.
            for (char c = 'D'; c <= 'Z'; c++)
                cmbLetter.Items.Add(c.ToString());
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 110, Top = 80 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 195, Top = 80 };
            Controls.AddRange(new Control[] { chkMapped, cmbLetter, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool MappedDriveEnabled
        {
            get { return chkMapped.Checked; }
            set { chkMapped.Checked = value; }
        }

        public string MappedDriveLetter
        {
            get { return (string)cmbLetter.SelectedItem; }
            set { cmbLetter.SelectedItem = value; }
        }

        /// <summary>
        /// Whether the last applied settings differ from those before, so the service must reload them.
        /// </summary>
        public bool NeedRestart { get; private set; }

        public void ApplyVirtualDiskSettings()
        {
            // Compares with the last applied values, not with the values first set. A second apply
            // with no change gives false.
            NeedRestart = appliedEnabled != MappedDriveEnabled || appliedLetter != MappedDriveLetter;
            appliedEnabled = MappedDriveEnabled;
            appliedLetter = MappedDriveLetter;
        }
    }
}
