/*
 * Edits a Google Drive backup account. The user chooses between an installed-application OAuth
 * sign-in and a service account with an e-mail and a private key. The combo box mounts the
 * matching sub-control in pnlAuthControl and records the chosen mode on the GoogleDriveConnection.
 * Every handler reaches that connection through the Connection property. InitNewConnection loads
 * an existing connection into the controls, and the advanced settings dialog edits its backup
 * path. Any edit sets m_changed, and SaveAccount writes the connection into the engine settings
 * and saves them.
 */
namespace TorbeRo.Backup.Console.Controls.Options
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;
	using Backup.Engine.Cloud.Connection;
	using Client.Options;
	using Dialogs;
	using Properties;
	using Shared.Controls;

	public class GoogleDriveOptions : CommonAccountOptions, IConnectionProvider
	{
		/// <summary>
		/// The values are used as combo box indexes, so their order must match the two items added
		/// to cboAuthType: Installed is index 0 and ServiceAccount is index 1.
		/// </summary>
		private enum AuthMode
		{
			Installed,
			ServiceAccount
		}

		/// <summary>
		/// Built on first use by the GoogleServiceAccountOptions property. Reading through that
		/// property attaches the Changed handler only when the control is created.
		/// </summary>
		private GoogleServiceAccountOptions googleServiceAccountOptions;
		private InstalledApplicationOptions oauthClientOptions;
		private IContainer components;

		private GoogleServiceAccountOptions GoogleServiceAccountOptions
		{
			get
			{
				if (googleServiceAccountOptions == null)
				{
					googleServiceAccountOptions = new GoogleServiceAccountOptions();
					googleServiceAccountOptions.Changed += pgsaOptions_Changed;
				}

				return googleServiceAccountOptions;
			}
		}

		private InstalledApplicationOptions InstalledApplicationOptions
		{
			get
			{
				if (oauthClientOptions == null)
				{
					// The lambda reads Connection each time it runs, so the provider follows
					// whatever connection this page holds when it is used, not the one present at
					// creation.
					var authenticationProvider = new GoogleDriveAuthenticationProvider(() => Connection);
					oauthClientOptions = new InstalledApplicationOptions(authenticationProvider, this);
					oauthClientOptions.AddChanged(installedAppOptions_Changed);
				}

				return oauthClientOptions;
			}
		}

		[Localizable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection
		{
			get
			{
				// Created on demand when none was assigned. The display name is copied from the
				// text box, trimmed, only at that moment.
				if (m_connection != null)
					return m_connection;

				m_connection = new GoogleDriveConnection();
				m_connection.DisplayName = txtDisplayName.Text.Trim();
				return m_connection;
			}
			set { m_connection = value; }
		}

		public override bool SaveAccount()
		{
			// The base save runs first; then the connection is registered in the engine settings
			// and they are persisted. Returns true whenever these calls don't throw.
			base.SaveAccount();
			Engine.EngineSettings.Instance.UpdateAccounts(Connection, false);
			Engine.EngineSettings.Save();

			return true;
		}

		/// <summary>
		/// One dialog instance serves every click; its AccountConnection is reassigned before each
		/// showing.
		/// </summary>
		private readonly AccountAdvancedSettings advancedSettings = new AccountAdvancedSettings();

		public GoogleDriveOptions()
		{
			InitializeComponent();
		}

		private void pgsaOptions_Changed(object sender, EventArgs e)
		{
			// The cast needs Connection to hold a GoogleDriveConnection; any other assigned type
			// makes it throw.
			var connection = (GoogleDriveConnection)Connection;
			connection.ServiceAccountEMail = GoogleServiceAccountOptions.ServiceAccountEmail;
			connection.Key = GoogleServiceAccountOptions.PrivateKey;
			m_changed = true;
		}

		void installedAppOptions_Changed(object sender, EventArgs e)
		{
			m_changed = true;
		}

		protected override void InitNewConnection()
		{
			// Reading Connection here creates a connection if none was assigned, so m_connection
			// below is not null; the as-cast still skips loading for any other connection type.
			txtDisplayName.Text = Connection.DisplayName;

			var googleDriveConnection = m_connection as GoogleDriveConnection;
			if (googleDriveConnection != null)
			{
				if (googleDriveConnection.OAuth20AppType == GoogleOAuth20AppType.PgsaApp)
				{
					// Setting SelectedIndex fires cboAuthType_SelectedIndexChanged, which mounts
					// the sub-control, rewrites OAuth20AppType and sets m_changed.
					cboAuthType.SelectedIndex = (int)AuthMode.ServiceAccount;
					GoogleServiceAccountOptions.RawMode = true;

					// The finally block turns RawMode back off even if assigning the stored e-mail
					// or key throws.
					try
					{
						GoogleServiceAccountOptions.ServiceAccountEmail = googleDriveConnection.ServiceAccountEMail;
						GoogleServiceAccountOptions.PrivateKey = googleDriveConnection.Key;
					}
					finally
					{
						GoogleServiceAccountOptions.RawMode = false;
					}
				}
				else
				{
					cboAuthType.SelectedIndex = (int)AuthMode.Installed;
					InstalledApplicationOptions.SetAccount(new GoogleDriveAuthenticationProvider(() => Connection));
				}
			}

			advancedSettings.AccountConnection = Connection;
		}

		private void linkForAdvancedSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			advancedSettings.SetBackupAccount(true);

			// The snapshot is taken before the dialog, so m_changed is set only when a confirmed
			// dialog really altered the connection. A cancelled dialog returns before BackupPath
			// is touched.
			var prev = Connection.Clone();
			advancedSettings.AccountConnection = Connection;
			if (advancedSettings.ShowDialog(FindForm()) != DialogResult.OK)
				return;

			Connection.BackupPath = advancedSettings.BackupAccountPath;

			if (!Connection.IsEqual(prev))
				m_changed = true;
		}

		private void txtDisplayName_TextChanged(object sender, EventArgs e)
		{
			m_changed = true;
		}

		private void cboAuthType_SelectedIndexChanged(object sender, EventArgs e)
		{
			Control authControl;

			if (cboAuthType.SelectedIndex == (int)AuthMode.Installed)
			{
				authControl = InstalledApplicationOptions;
				((GoogleDriveConnection)Connection).OAuth20AppType = GoogleOAuth20AppType.OAuthClientApp;
			}
			else
			{
				authControl = GoogleServiceAccountOptions;
				((GoogleDriveConnection)Connection).OAuth20AppType = GoogleOAuth20AppType.PgsaApp;
			}

			// Only one auth sub-control is shown at a time. The cached instances keep their state
			// when they are swapped out and back in.
			if (pnlAuthControl.Controls.Count > 0)
				pnlAuthControl.Controls.Clear();

			authControl.Dock = DockStyle.Fill;
			pnlAuthControl.Controls.Add(authControl);

			m_changed = true;
		}

		private void GoogleDriveOptions_Load(object sender, EventArgs e)
		{

		}

		public override void SetFocusToInvalidControl()
		{
			base.SetFocusToInvalidControl();

			// m_actionIfInvalid is set by IsValid; only the auth-panel code gets handling here.
			switch (m_actionIfInvalid)
			{
				case ACTION_FOCUS_TO_AUTH_PANEL:
					pnlAuthControl.Focus();
					break;
			}
		}

		#region Overrides of CommonAccountOptions

		/// <summary>
		/// Gets a value indicating wheather options are valid or not
		/// </summary>
		public override bool IsValid
		{
			get
			{
				if (!base.IsValid)
					return false;

				// Runs only after the base checks pass. A failure records the message and the
				// focus action that SetFocusToInvalidControl later applies.
				m_isValid = Connection.IsValid();
				if (!m_isValid)
				{
					m_errorMessage = Resources.strAccountIsNotSpecified;
					m_actionIfInvalid = ACTION_FOCUS_TO_AUTH_PANEL;
				}

				return m_isValid;
			}
		}

		#endregion

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof (GoogleDriveOptions));
			lblAuthType = new Label();
			cboAuthType = new ComboBox();
			pnlAuthControl = new Panel();
			warningVirtualDisk.SuspendLayout();
			((ISupportInitialize) (pictureVirtualDisk)).BeginInit();
			((ISupportInitialize) (pictureBox)).BeginInit();
			SuspendLayout();
			// 
			// lnkImport
			// 
			resources.ApplyResources(lnkImport, "lnkImport");
			// 
			// linkLabel
			// 
			linkLabel.LinkClicked += linkForAdvancedSettings_LinkClicked;
			// 
			// txtDisplayName
			// 
			resources.ApplyResources(txtDisplayName, "txtDisplayName");
			txtDisplayName.TextChanged += txtDisplayName_TextChanged;
			// 
			// pictureBox
			// 
			pictureBox.Image = Properties.Resources.gdrive_32;
			resources.ApplyResources(pictureBox, "pictureBox");
			// 
			// lblDescription
			// 
			resources.ApplyResources(lblDescription, "lblDescription");
			// 
			// lblAuthType
			// 
			resources.ApplyResources(lblAuthType, "lblAuthType");
			lblAuthType.Name = "lblAuthType";
			// 
			// cboAuthType
			// 
			resources.ApplyResources(cboAuthType, "cboAuthType");
			cboAuthType.DropDownStyle = ComboBoxStyle.DropDownList;
			cboAuthType.FormattingEnabled = true;
			cboAuthType.Items.AddRange(new object[]
			{
				resources.GetString("cboAuthType.Items"), 
				resources.GetString("cboAuthType.Items1")
			});
			cboAuthType.Name = "cboAuthType";
			cboAuthType.SelectedIndexChanged += cboAuthType_SelectedIndexChanged;
			// 
			// pnlAuthControl
			// 
			resources.ApplyResources(pnlAuthControl, "pnlAuthControl");
			pnlAuthControl.Name = "pnlAuthControl";
			// 
			// GoogleDriveOptions
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(pnlAuthControl);
			Controls.Add(lblAuthType);
			Controls.Add(cboAuthType);
			Name = "GoogleDriveOptions";
			Load += GoogleDriveOptions_Load;
			Controls.SetChildIndex(warningVirtualDisk, 0);
			Controls.SetChildIndex(pictureBox, 0);
			Controls.SetChildIndex(line, 0);
			Controls.SetChildIndex(lblDescription, 0);
			Controls.SetChildIndex(lblDisplayName, 0);
			Controls.SetChildIndex(txtDisplayName, 0);
			Controls.SetChildIndex(linkLabel, 0);
			Controls.SetChildIndex(lnkImport, 0);
			Controls.SetChildIndex(cboAuthType, 0);
			Controls.SetChildIndex(lblAuthType, 0);
			Controls.SetChildIndex(pnlAuthControl, 0);
			warningVirtualDisk.ResumeLayout(false);
			warningVirtualDisk.PerformLayout();
			((ISupportInitialize) (pictureVirtualDisk)).EndInit();
			((ISupportInitialize) (pictureBox)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private Label lblAuthType;
		private ComboBox cboAuthType;
		private Panel pnlAuthControl;
	}
}
