using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A local or network folder account: display name and folder.
    /// </summary>
    public class FileSystemOptions : CommonAccountOptions
    {
        private readonly Label lblPath = new Label();
        private readonly TextBox txtPath = new TextBox();

        public FileSystemOptions()
        {
            // Built in code at fixed pixel positions, unlike the base fields, which come from
            // resources.
            lblPath.Text = "Path:";
            lblPath.Location = new Point(60, 156);
            lblPath.Size = new Size(120, 17);
            txtPath.Location = new Point(190, 153);
            txtPath.Size = new Size(230, 20);
            txtPath.Name = "txtPath";
            // Neither base link is shown for a folder account.
            lnkImport.Visible = false;
            linkLabel.Visible = false;
            Controls.Add(lblPath);
            Controls.Add(txtPath);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            get { return m_connection ?? (m_connection = new FileSystemConnection()); }
            set { m_connection = value; }
        }

        protected override void InitNewConnection()
        {
            // Does not call the base; only these two fields are filled.
            txtDisplayName.Text = Connection.DisplayName;
            txtPath.Text = ((FileSystemConnection)Connection).Path;
        }

        protected override void SubscribeEvents()
        {
            // Replaces the base subscriptions; both boxes share one handler that copies both
            // values.
            txtDisplayName.TextChanged += OnFieldChanged;
            txtPath.TextChanged += OnFieldChanged;
        }

        protected override void UnsubscribeEvents()
        {
            txtDisplayName.TextChanged -= OnFieldChanged;
            txtPath.TextChanged -= OnFieldChanged;
        }

        private void OnFieldChanged(object sender, EventArgs e)
        {
            // Both values are written, trimmed, on any edit in either box.
            Connection.DisplayName = txtDisplayName.Text.Trim();
            ((FileSystemConnection)Connection).Path = txtPath.Text.Trim();
            m_changed = true;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsValid
        {
            get
            {
                // Name checks run first, so a missing or taken name is reported before the path.
                if (!base.IsValid)
                {
                    return false;
                }
                // The base cleared m_actionIfInvalid on passing, so this failure focuses no
                // control and shows one generic message.
                m_isValid = Connection.IsValid();
                if (!m_isValid)
                {
                    m_errorMessage = Resources.strAccountIsNotSpecified;
                }
                return m_isValid;
            }
        }
    }
}
