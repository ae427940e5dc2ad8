/*
 * Lets the user edit an FTP backup account (name, server, path, credentials, passive mode,
 * keep-alive) by mirroring controls into an FTPConnection. InitNewConnection copies the connection
 * into the controls, and SubscribeEvents hooks the edit handlers so each later change is written
 * straight back to the same connection and marks the control as changed. A single
 * advanced-settings dialog instance stays tied to that connection and is refreshed after every
 * edit. IsValid records which section failed so SetFocusToInvalidControl can move focus there, and
 * the import link can replace the whole connection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Dialogs.Import;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options {
	public class FTPOptions : BaseOptionsWithVirtualDiskPrompt, IConnectionProvider {
		/// <summary>
		/// Created lazily by the Connection getter; handlers below read the field directly, so it
		/// must exist before they run.
		/// </summary>
		private FTPConnection _connection;
		private IContainer components;
		protected LinkLabel linkOpenOptions;
		private Label lblServerPath;
		private TextBox txtPath;
		private Label lblDisplayName;
		private TextBox txtDisplayName;
		private Label lblServerAddress;
		private LinkLabel lnkAccountAdvancedSettings;
		private Label lblHost;
		private TextBox txtHost;
		private Label lblUserName;
		private TextBox txtUserName;
		private Label lblPassword;
		private TextBox txtPassword;
		private CheckBox chkAnonymous;
		private CheckBox chkUsePassive;
		private CheckBox chkKeepAliveConnection;
		protected LinkLabel linkImport;
		/// <summary>
		/// One dialog instance reused for the lifetime of the control: Init binds it to the
		/// connection, ReloadChanges refreshes it, and the link handler resets and reopens it.
		/// </summary>
		private readonly AccountAdvancedSettings _repositoryAdvancedSettings = new AccountAdvancedSettings();

		public FTPOptions() {
			InitializeComponent();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public override BaseConnection Connection {
			get { return _connection ?? (_connection = new FTPConnection()); }
			// The cast throws InvalidCastException for any connection that is not an
			// FTPConnection.
			set { _connection = (FTPConnection) value; }
		}

		/// <summary>
		/// Reading Connection first creates the connection if needed, so the direct _connection
		/// reads after it cannot hit a null field.
		/// </summary>
		protected override void InitNewConnection() {
			txtDisplayName.Text = Connection.DisplayName;
			txtPath.Text = _connection.Path;
			txtHost.Text = _connection.Server;
			// A blank server means a new account, so anonymous is off and credentials are cleared;
			// otherwise an empty user name means anonymous, e.g. server set and UserName "" checks
			// the box and blanks both boxes.
			if (string.IsNullOrEmpty(_connection.Server)) {
				chkAnonymous.Checked = false;
				txtUserName.Text = string.Empty;
				txtPassword.Text = string.Empty;
			} else {
				chkAnonymous.Checked = string.IsNullOrEmpty(_connection.UserName);
				if (chkAnonymous.Checked) {
					txtUserName.Text = string.Empty;
					txtPassword.Text = string.Empty;
				} else {
					txtUserName.Text = _connection.UserName;
					txtPassword.Text = _connection.Password;
				}
			}

			chkKeepAliveConnection.Checked = _connection.KeepAlive;
			chkUsePassive.Checked = _connection.UsePassive;

			_repositoryAdvancedSettings.Init(_connection);
		}

		/// <summary>
		/// Every handler added here is removed in UnsubscribeEvents; the two lists must stay in
		/// step or edits will be written twice or not at all.
		/// </summary>
		protected override void SubscribeEvents() {
			txtPath.TextChanged += ReloadChanges;
			txtHost.TextChanged += ReloadChanges;
			txtUserName.TextChanged += ReloadChanges;
			txtPassword.TextChanged += ReloadChanges;
			chkAnonymous.CheckedChanged += ReloadChanges;
			chkKeepAliveConnection.CheckedChanged += ReloadChanges;
			chkUsePassive.CheckedChanged += ReloadChanges;
			txtDisplayName.TextChanged += TxtDisplayName_TextChanged;
		}

		protected override void UnsubscribeEvents() {
			txtPath.TextChanged -= ReloadChanges;
			txtHost.TextChanged -= ReloadChanges;
			txtUserName.TextChanged -= ReloadChanges;
			txtPassword.TextChanged -= ReloadChanges;
			chkAnonymous.CheckedChanged -= ReloadChanges;
			chkKeepAliveConnection.CheckedChanged -= ReloadChanges;
			chkUsePassive.CheckedChanged -= ReloadChanges;
			txtDisplayName.TextChanged -= TxtDisplayName_TextChanged;
		}

		/// <summary>
		/// Copies every field back on each change; anonymous stores empty credentials whatever the
		/// boxes still hold.
		/// </summary>
		private void ReloadChanges(object sender, EventArgs e) {
			_connection.Path = txtPath.Text;
			_connection.KeepAlive = chkKeepAliveConnection.Checked;
			_connection.UsePassive = chkUsePassive.Checked;

			if (chkAnonymous.Checked) {
				_connection.UserName = String.Empty;
				_connection.Password = String.Empty;
			} else {
				_connection.UserName = txtUserName.Text;
				_connection.Password = txtPassword.Text;
			}

			_connection.Server = txtHost.Text;

			_repositoryAdvancedSettings.Refresh();

			m_changed = true;

			OnPathChanged(txtPath.Text);
		}

		private void TxtDisplayName_TextChanged(object sender, EventArgs e) {
			Connection.DisplayName = txtDisplayName.Text.Trim();
			m_changed = true;
		}

		private void LnkTestLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			var options = new Dialogs.Options();
			options.SelectTab(Dialogs.Options.OptionsPage.proxy);
			options.ShowDialog(this);
		}

		/// <summary>
		/// Writes only on a case-insensitive difference, so an equal path does not raise another
		/// TextChanged.
		/// </summary>
		private void OnPathChanged(string path) {
			if (String.Compare(txtPath.Text, path, StringComparison.OrdinalIgnoreCase) != 0) {
				txtPath.Text = path;
			}
		}

		[Localizable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override bool IsValid {
			// Checks run in order: blank name, then another account with the same name but a
			// different ID, then the base checks; the first failure sets the message and section.
			get {
				if (txtDisplayName.Text.Trim() == String.Empty) {
					m_errorMessage = Resources.strDisplayNameIsNotSpecified;
					m_actionIfInvalid = "DisplayName";
					m_isValid = false;
					return m_isValid;
				}

				var conn = EngineSettings.Instance.GetAccountByDisplayName(txtDisplayName.Text);
				if (conn != null && Connection.ID != conn.ID) {
					m_errorMessage = Resources.strAccountIsAlreadyRegistered;
					m_actionIfInvalid = "DisplayName";
					m_isValid = false;
					return m_isValid;
				}

				m_isValid = base.IsValid;
				return m_isValid;
			}
		}

		public override void SetFocusTo(string section) {
			switch (section) {
				case "DisplayName":
					txtDisplayName.Select();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Relies on m_actionIfInvalid set by the last IsValid call.
		/// </summary>
		public override void SetFocusToInvalidControl() {
			switch (m_actionIfInvalid) {
				case "DisplayName":
					txtDisplayName.Focus();
					txtDisplayName.SelectAll();
					break;
			}
		}

		/// <summary>
		/// Snapshots the connection before the dialog; Cancel leaves it untouched, and OK marks a
		/// change only when SSL or temp path actually differ from the snapshot.
		/// </summary>
		private void LnkAccountAdvancedSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			_repositoryAdvancedSettings.Reset(true);
			var oldConnection = _connection.Clone();
			_repositoryAdvancedSettings.Init(_connection);

			if (_repositoryAdvancedSettings.ShowDialog(FindForm()) != DialogResult.OK) {
				return;
			}

			_connection.BackupPath = _repositoryAdvancedSettings.TempPath;
			_connection.UseSSL = _repositoryAdvancedSettings.SSLProtocol();

			if (!_connection.IsEqual(oldConnection)) {
				m_changed = true;
			}
		}

		/// <summary>
		/// Runs alongside ReloadChanges on the same CheckedChanged event; this one only greys out
		/// the credential controls.
		/// </summary>
		private void ChkAnonymous_CheckedChanged(object sender, EventArgs e) {
			txtUserName.Enabled = !chkAnonymous.Checked;
			txtPassword.Enabled = !chkAnonymous.Checked;
			lblUserName.Enabled = !chkAnonymous.Checked;
			lblPassword.Enabled = !chkAnonymous.Checked;
		}

		/// <summary>
		/// Failures are logged and swallowed; a non-FTP imported connection fails the Connection
		/// cast and lands in the inner catch.
		/// </summary>
		private void linkImport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				var importFtpForm = new ImportFTP();
				importFtpForm.Init();
				if (importFtpForm.ShowDialog(this) == DialogResult.OK) {
					try {
						Connection = importFtpForm.ImportedConnection;
						PreInit();
					} catch (Exception ex) {
						ErrorLogger.Error("ImportFtpForm.OnOK.getConnection" , ex);
					}
				}
			} catch (Exception ex) {
				ErrorLogger.Error("ImportFtpForm.lnkImport.LinkClicked", ex);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			var resources = new ComponentResourceManager(typeof(FTPOptions));
			this.linkOpenOptions = new LinkLabel();
			this.lblServerPath = new Label();
			this.txtPath = new TextBox();
			this.lblDisplayName = new Label();
			this.txtDisplayName = new TextBox();
			this.lblServerAddress = new Label();
			this.lnkAccountAdvancedSettings = new LinkLabel();
			this.lblHost = new Label();
			this.txtHost = new TextBox();
			this.lblUserName = new Label();
			this.txtUserName = new TextBox();
			this.lblPassword = new Label();
			this.txtPassword = new TextBox();
			this.chkAnonymous = new CheckBox();
			this.chkUsePassive = new CheckBox();
			this.chkKeepAliveConnection = new CheckBox();
			this.linkImport = new LinkLabel();
			((ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.warningVirtualDisk, "warningVirtualDisk");

			this.pictureBox.Image = Resources.ftp32;
			resources.ApplyResources(this.pictureBox, "pictureBox");
			resources.ApplyResources(this.lblDescription, "lblDescription");
			resources.ApplyResources(this.line, "line");
			resources.ApplyResources(this.linkOpenOptions, "lnkProxySetting");
			this.linkOpenOptions.Name = "lnkProxySetting";
			this.linkOpenOptions.TabStop = true;
			this.linkOpenOptions.UseCompatibleTextRendering = true;

			this.linkOpenOptions.LinkClicked += LnkTestLabel_LinkClicked;
			resources.ApplyResources(this.lblServerPath, "lblServerPath");
			this.lblServerPath.Name = "lblServerPath";
			resources.ApplyResources(this.txtPath, "txtPath");
			this.txtPath.Name = "txtPath";
			resources.ApplyResources(this.lblDisplayName, "lblDisplayName");
			this.lblDisplayName.Name = "lblDisplayName";
			resources.ApplyResources(this.txtDisplayName, "txtDisplayName");
			this.txtDisplayName.Name = "txtDisplayName";
			resources.ApplyResources(this.lblServerAddress, "lblServerAddress");
			this.lblServerAddress.Name = "lblServerAddress";
			resources.ApplyResources(this.lnkAccountAdvancedSettings, "lnkAccountAdvancedSettings");
			this.lnkAccountAdvancedSettings.Name = "lnkAccountAdvancedSettings";
			this.lnkAccountAdvancedSettings.TabStop = true;
			this.lnkAccountAdvancedSettings.LinkClicked += LnkAccountAdvancedSettings_LinkClicked;
			resources.ApplyResources(this.lblHost, "lblHost");
			this.lblHost.Name = "lblHost";
			resources.ApplyResources(this.txtHost, "txtHost");
			this.txtHost.Name = "txtHost";
			resources.ApplyResources(this.lblUserName, "lblUserName");
			this.lblUserName.Name = "lblUserName";
			resources.ApplyResources(this.txtUserName, "txtUserName");
			this.txtUserName.Name = "txtUserName";
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.Name = "lblPassword";
			resources.ApplyResources(this.txtPassword, "txtPassword");
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.UseSystemPasswordChar = true;
			resources.ApplyResources(this.chkAnonymous, "chkAnonymous");
			this.chkAnonymous.Name = "chkAnonymous";
			this.chkAnonymous.UseVisualStyleBackColor = true;
			this.chkAnonymous.CheckedChanged += ChkAnonymous_CheckedChanged;
			resources.ApplyResources(this.chkUsePassive, "chkUsePassive");
			this.chkUsePassive.Name = "chkUsePassive";
			this.chkUsePassive.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.chkKeepAliveConnection, "chkKeepAliveConnection");
			this.chkKeepAliveConnection.Name = "chkKeepAliveConnection";
			this.chkKeepAliveConnection.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.linkImport, "lnkImport");
			this.linkImport.Name = "lnkImport";
			this.linkImport.TabStop = true;
			this.linkImport.UseCompatibleTextRendering = true;
			this.linkImport.LinkClicked += linkImport_LinkClicked;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.linkImport);
			this.Controls.Add(this.lblServerPath);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.chkAnonymous);
			this.Controls.Add(this.lnkAccountAdvancedSettings);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtHost);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.chkUsePassive);
			this.Controls.Add(this.lblHost);
			this.Controls.Add(this.txtDisplayName);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.chkKeepAliveConnection);
			this.Controls.Add(this.lblServerAddress);
			this.Controls.Add(this.lblDisplayName);
			this.Controls.Add(this.linkOpenOptions);
			this.Name = "FTPOptions";
			this.Controls.SetChildIndex(this.linkOpenOptions, 0);
			this.Controls.SetChildIndex(this.lblDisplayName, 0);
			this.Controls.SetChildIndex(this.lblServerAddress, 0);
			this.Controls.SetChildIndex(this.chkKeepAliveConnection, 0);
			this.Controls.SetChildIndex(this.txtPath, 0);
			this.Controls.SetChildIndex(this.txtDisplayName, 0);
			this.Controls.SetChildIndex(this.lblHost, 0);
			this.Controls.SetChildIndex(this.chkUsePassive, 0);
			this.Controls.SetChildIndex(this.lblUserName, 0);
			this.Controls.SetChildIndex(this.txtHost, 0);
			this.Controls.SetChildIndex(this.lblPassword, 0);
			this.Controls.SetChildIndex(this.lnkAccountAdvancedSettings, 0);
			this.Controls.SetChildIndex(this.chkAnonymous, 0);
			this.Controls.SetChildIndex(this.txtUserName, 0);
			this.Controls.SetChildIndex(this.txtPassword, 0);
			this.Controls.SetChildIndex(this.lblServerPath, 0);
			this.Controls.SetChildIndex(this.warningVirtualDisk, 0);
			this.Controls.SetChildIndex(this.pictureBox, 0);
			this.Controls.SetChildIndex(this.line, 0);
			this.Controls.SetChildIndex(this.lblDescription, 0);
			this.Controls.SetChildIndex(this.linkImport, 0);
			((ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
