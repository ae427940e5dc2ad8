using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// An account page with a display name (set, and not taken by another account), an import link and an
    /// advanced-settings link.
    /// </summary>
    public class CommonAccountOptions : BaseOptionsWithVirtualDiskPrompt
    {
        /// <summary>
        /// Tags kept in m_actionIfInvalid so SetFocusToInvalidControl knows which control to focus
        /// after a failed check.
        /// </summary>
        protected const string ACTION_FOCUS_TO_DISPLAY_NAME = "DisplayName";
        protected const string ACTION_FOCUS_TO_AUTH_PANEL = "AuthPanel";

        private IContainer components;
        protected LinkLabel lnkImport;
        protected LinkLabel linkLabel;
        protected Label lblDisplayName;
        protected TextBox txtDisplayName;

        public CommonAccountOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the display name into the connection; pages that keep their own account list save it here too.
        /// </summary>
        public virtual bool SaveAccount()
        {
            // Trimmed the same way IsValid trims it, so "  Home " is both checked and stored as
            // "Home".
            Connection.DisplayName = txtDisplayName.Text.Trim();
            return true;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsValid
        {
            get
            {
                // Starts as failed with the display name as focus target; only passing both checks
                // clears the tag and sets valid.
                m_isValid = false;
                m_actionIfInvalid = ACTION_FOCUS_TO_DISPLAY_NAME;
                string displayName = txtDisplayName.Text.Trim();
                if (displayName.Length == 0)
                {
                    m_errorMessage = Resources.strDisplayNameIsNotSpecified;
                    return false;
                }

                var account = EngineSettings.Instance.GetAccountByDisplayName(displayName);
                // A match on the edited account's own ID is no clash, so saving an unchanged name
                // again passes.
                if (account != null && account.ID != Connection.ID)
                {
                    m_errorMessage = Resources.strAccountIsAlreadyRegistered;
                    return false;
                }

                m_actionIfInvalid = null;
                m_isValid = true;
                return true;
            }
        }

        public override void SetFocusToInvalidControl()
        {
            // Only the display-name tag is handled here; any other tag focuses nothing.
            if (m_actionIfInvalid == ACTION_FOCUS_TO_DISPLAY_NAME)
            {
                txtDisplayName.Focus();
                txtDisplayName.SelectAll();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CommonAccountOptions));
            lnkImport = new LinkLabel();
            linkLabel = new LinkLabel();
            lblDisplayName = new Label();
            txtDisplayName = new TextBox();
            SuspendLayout();
            resources.ApplyResources(lnkImport, "lnkImport");
            lnkImport.Name = "lnkImport";
            resources.ApplyResources(linkLabel, "linkLabel");
            linkLabel.Name = "linkLabel";
            resources.ApplyResources(lblDisplayName, "lblDisplayName");
            lblDisplayName.Name = "lblDisplayName";
            resources.ApplyResources(txtDisplayName, "txtDisplayName");
            txtDisplayName.Name = "txtDisplayName";
            Controls.Add(lnkImport);
            Controls.Add(linkLabel);
            Controls.Add(lblDisplayName);
            Controls.Add(txtDisplayName);
            resources.ApplyResources(this, "$this");
            Name = "CommonAccountOptions";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
