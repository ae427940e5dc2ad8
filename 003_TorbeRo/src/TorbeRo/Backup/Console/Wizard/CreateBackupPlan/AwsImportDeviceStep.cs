using System.IO;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// The device the first backup is written to for an import job: its folder, its ID and the storage class.
    /// </summary>
    public class AwsImportDeviceStep : WizardStep
    {
        private readonly TextBox txtFolder = new TextBox { Name = "txtFolder" };
        private readonly TextBox txtDeviceId = new TextBox { Name = "txtDeviceId" };
        private readonly ComboBox cmbStorage = new ComboBox { Name = "cmbStorage", DropDownStyle = ComboBoxStyle.DropDownList };

        public AwsImportDeviceStep()
        {
            Title = "Import device";
            Description = "Specify the device the first backup is written to.";
            // The first class is preselected, so MasterStorageType is STANDARD unless changed.
            cmbStorage.Items.AddRange(new object[] { "STANDARD", "REDUCED_REDUNDANCY" });
            cmbStorage.SelectedIndex = 0;
            int y = 10;
            // Rows are 30 pixels apart, at 10, 40 and 70; each label sits 2 pixels lower so its
            // text lines up with the control.
            foreach (var pair in new[] { new { L = "Device folder:", C = (Control)txtFolder }, new { L = "Device ID:", C = (Control)txtDeviceId }, new { L = "Storage class:", C = (Control)cmbStorage } })
            {
                Controls.Add(new Label { Text = pair.L, Left = 12, Top = y + 2, Width = 100 });
                pair.C.SetBounds(120, y, 330, 22);
                // The storage list raises TextChanged on a new selection too, so every field
                // rechecks validity.
                pair.C.TextChanged += (s, e) => OnChanged();
                Controls.Add(pair.C);
                y += 30;
            }
        }

        public string DeviceFolder { get { return txtFolder.Text.Trim(); } set { txtFolder.Text = value; } }

        public string DevicePlanId { get { return txtDeviceId.Text.Trim(); } set { txtDeviceId.Text = value; } }

        public string MasterStorageType { get { return (string)cmbStorage.SelectedItem; } }

        /// <summary>
        /// The device folder must exist and the device have an ID.
        /// </summary>
        public override bool IsValid
        {
            // Both values are trimmed. Directory.Exists is false for an empty path and for a path
            // that names a file.
            get { return DevicePlanId.Length > 0 && Directory.Exists(DeviceFolder); }
        }
    }
}
