using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// The bucket (container, vault) and the backup path of an account; edits go straight into the connection it
    /// was given. Reload lists the buckets of the account's storage.
    /// </summary>
    public class SelectBucketAndPath : UserControl
    {
        private Label lblBucket;
        private ComboBox cboBucket;
        private Label lblPath;
        private TextBox txtPath;
        private BaseConnection m_connection;

        public SelectBucketAndPath()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowEditBackupPath
        {
            get { return txtPath.Enabled; }
            set { txtPath.Enabled = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string BucketName
        {
            get { return cboBucket.Text.Trim(); }
        }

        public void InitConnection(BaseConnection connection)
        {
            m_connection = null;
            cboBucket.Text = connection.Bucket ?? string.Empty;
            txtPath.Text = connection.BackupPath ?? string.Empty;
            m_connection = connection;
        }

        /// <summary>
        /// Lists the buckets the account's storage holds, keeping the typed name.
        /// </summary>
        public void Reload()
        {
            string bucket = cboBucket.Text;
            cboBucket.Items.Clear();
            if (m_connection != null)
            {
                foreach (CloudBucket item in m_connection.CreateCloudInstance().GetBuckets())
                {
                    cboBucket.Items.Add(item.Path);
                }
            }
            cboBucket.Text = bucket;
        }

        public void ResetState()
        {
            cboBucket.Items.Clear();
            cboBucket.Text = string.Empty;
            txtPath.Text = string.Empty;
        }

        private void OnChanged(object sender, EventArgs e)
        {
            if (m_connection == null)
            {
                return;
            }
            m_connection.Bucket = cboBucket.Text.Trim();
            m_connection.BackupPath = txtPath.Text.Trim();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectBucketAndPath));
            lblBucket = new Label();
            cboBucket = new ComboBox();
            lblPath = new Label();
            txtPath = new TextBox();
            SuspendLayout();
            resources.ApplyResources(lblBucket, "lblBucket");
            lblBucket.Name = "lblBucket";
            resources.ApplyResources(cboBucket, "cboBucket");
            cboBucket.Name = "cboBucket";
            cboBucket.TextChanged += OnChanged;
            resources.ApplyResources(lblPath, "lblPath");
            lblPath.Name = "lblPath";
            resources.ApplyResources(txtPath, "txtPath");
            txtPath.Name = "txtPath";
            txtPath.TextChanged += OnChanged;
            Controls.Add(lblBucket);
            Controls.Add(cboBucket);
            Controls.Add(lblPath);
            Controls.Add(txtPath);
            resources.ApplyResources(this, "$this");
            Name = "SelectBucketAndPath";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
