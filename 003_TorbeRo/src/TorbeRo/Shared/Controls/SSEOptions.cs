using System;
using System.Windows.Forms;
using TorbeRo.S3Client.S3;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// Server-side encryption of the stored files: none, by the storage's keys, or by a KMS key (its ID).
    /// </summary>
    public class SSEOptions : UserControl
    {
        private readonly ComboBox cmbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "cmbType" };
        private readonly TextBox txtKeyId = new TextBox { Name = "txtKeyId" };

        public event EventHandler OnSSEChange;

        public SSEOptions()
        {
            // The index is set before the handlers are attached, so construction raises no
            // OnSSEChange. The key box starts disabled to match None.
            cmbType.Items.AddRange(new object[] { ServerSideEncryption.None, ServerSideEncryption.AWS_S3, ServerSideEncryption.AWS_KMS });
            cmbType.SelectedIndex = 0;
            cmbType.SetBounds(0, 0, 150, 21);
            txtKeyId.SetBounds(160, 0, 200, 21);
            txtKeyId.Enabled = false;
            // Leaving KMS only disables the key box. The text is kept and still returned by
            // KMSKeyId.
            cmbType.SelectedIndexChanged += (s, e) => { txtKeyId.Enabled = ServerSideEncryption == ServerSideEncryption.AWS_KMS; Raise(); };
            txtKeyId.TextChanged += (s, e) => Raise();
            Controls.Add(cmbType);
            Controls.Add(txtKeyId);
            Height = 24;
        }

        private void Raise()
        {
            if (OnSSEChange != null)
                OnSSEChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// A KMS key ID is needed when KMS is chosen.
        /// </summary>
        public bool IsValid
        {
            // The text is trimmed first, so a key of blanks does not count.
            get { return ServerSideEncryption != ServerSideEncryption.AWS_KMS || txtKeyId.Text.Trim().Length > 0; }
        }

        public ServerSideEncryption ServerSideEncryption
        {
            get { return (ServerSideEncryption)cmbType.SelectedItem; }
            set { cmbType.SelectedItem = value; }
        }

        public string KMSKeyId
        {
            get { return txtKeyId.Text.Trim(); }
            set { txtKeyId.Text = value; }
        }
    }
}
