using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// The access key and secret key of an account; Changed tells of each edit.
    /// </summary>
    public class AccountS3Settings : UserControl
    {
        private Label lblAccessKey;
        private TextBox txtAccessKey;
        private Label lblSecretKey;
        private TextBox txtSecretKey;

        public AccountS3Settings()
        {
            InitializeComponent();
        }

        public event EventHandler Changed;

        /// <summary>
        /// Hidden from the designer and from its serialization, so key values are never written
        /// into designer code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AccessKey
        {
            // Read trimmed, so surrounding spaces never reach the account. The setter stores the
            // text exactly as given.
            get { return txtAccessKey.Text.Trim(); }
            set { txtAccessKey.Text = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SecretKey
        {
            get { return txtSecretKey.Text.Trim(); }
            set { txtSecretKey.Text = value; }
        }

        /// <summary>
        /// Raised on every edit in either box, including when the setters assign text.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AccountS3Settings));
            lblAccessKey = new Label();
            txtAccessKey = new TextBox();
            lblSecretKey = new Label();
            txtSecretKey = new TextBox();
            SuspendLayout();
            resources.ApplyResources(lblAccessKey, "lblAccessKey");
            lblAccessKey.Name = "lblAccessKey";
            resources.ApplyResources(txtAccessKey, "txtAccessKey");
            txtAccessKey.Name = "txtAccessKey";
            txtAccessKey.TextChanged += OnTextChanged;
            resources.ApplyResources(lblSecretKey, "lblSecretKey");
            lblSecretKey.Name = "lblSecretKey";
            resources.ApplyResources(txtSecretKey, "txtSecretKey");
            txtSecretKey.Name = "txtSecretKey";
            txtSecretKey.UseSystemPasswordChar = true;
            txtSecretKey.TextChanged += OnTextChanged;
            Controls.Add(lblAccessKey);
            Controls.Add(txtAccessKey);
            Controls.Add(lblSecretKey);
            Controls.Add(txtSecretKey);
            resources.ApplyResources(this, "$this");
            Name = "AccountS3Settings";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
