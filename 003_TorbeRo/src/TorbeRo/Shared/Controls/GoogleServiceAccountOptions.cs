/*
 * A settings control for a Google service account: an email text box plus a private key read as
 * raw bytes from a file picked in an open-file dialog. Setting PrivateKey switches which of the
 * key labels, specified or not specified, is visible. Editing the email or importing a key raises
 * Changed unless RawMode is set. IsValid requires a trimmed, non-empty email and a non-null key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Base.Resources;

namespace TorbeRo.Shared.Controls {
    [Obfuscation(Exclude = true)]
    public partial class GoogleServiceAccountOptions : UserControl {
        private byte[] m_privateKey;

        public event EventHandler Changed;

        public int TextBoxLocation {
            get { return txtServiceAccountEMail.Location.X; }
            set {
                // The email box's left edge moves to the new X while its right edge stays put,
                // because its width shrinks by the shift. For example, moving from 100 to 120
                // gives dif 20: the box becomes 20 narrower and the Import button moves 20 to the
                // right.
                int dif = value - txtServiceAccountEMail.Location.X;
                txtServiceAccountEMail.Location = new Point(value, txtServiceAccountEMail.Location.Y);
                txtServiceAccountEMail.Width -= dif;
                lblPrivateKeyNotSpecified.Location = new Point(value, lblPrivateKeyNotSpecified.Location.Y);
                lblPrivateKeySpecified.Location = new Point(value, lblPrivateKeySpecified.Location.Y);
                btnImport.Location = new Point(btnImport.Location.X + dif, btnImport.Location.Y);
            }
        }

      [Localizable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public byte[] PrivateKey {
        get {
          return this.m_privateKey;
        }
        set {
          // Each assignment runs through UpdateKeyLabel, so the labels follow the key whether it
          // is set by import or from outside.
          this.m_privateKey = value;
          this.UpdateKeyLabel();
        }
      }


      [Localizable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public string ServiceAccountEmail {
            // Reads trim surrounding whitespace, but the setter stores the text as given.
            get { return txtServiceAccountEMail.Text.Trim(); }
            set { txtServiceAccountEMail.Text = value; }
        }

      [Browsable(false)]
      [Localizable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool RawMode { get; set; }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Localizable(false)]
      public bool IsValid {
            // A zero-length key array still counts as present, since only null is checked.
            get { return (txtServiceAccountEMail.Text.Trim().Length > 0) && (PrivateKey != null); }
        }

        public GoogleServiceAccountOptions() {
            InitializeComponent();
        }

        private void UpdateKeyLabel() {
            // With no key, only the not-specified label is shown.
            if (PrivateKey == null) {
                lblPrivateKeySpecified.Visible = false;
                lblPrivateKeyNotSpecified.Visible = true;
                lblPrivateKeySpecified.Font = new Font(lblPrivateKeySpecified.Font, FontStyle.Bold);
            }
            else {
                lblPrivateKeySpecified.Visible = true;
                lblPrivateKeyNotSpecified.Visible = false;
            }
        }

        private void btnImport_Click(object sender, EventArgs e) {
            using (var openFileDialog = new OpenFileDialog()) {
                // Cancelling the dialog leaves the key unchanged and raises nothing.
                if (openFileDialog.ShowDialog() != DialogResult.OK) return;

                using (var fileStream = new System.IO.FileStream(openFileDialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                    using (var br = new System.IO.BinaryReader(fileStream)) {
                        // The whole file's bytes become the key. Assigning PrivateKey updates the
                        // labels before Changed is raised.
                        PrivateKey = br.ReadBytes((int) fileStream.Length);
                        OnChanged();
                    }
                }
            }
        }

        private void txtServiceAccount_TextChanged(object sender, EventArgs e) {
            OnChanged();
        }

        protected void OnChanged() {
            // While RawMode is set, neither typing nor importing raises Changed.
            if (RawMode) return;

            // The null check skips the call when nothing is subscribed.
            if (Changed != null) {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
