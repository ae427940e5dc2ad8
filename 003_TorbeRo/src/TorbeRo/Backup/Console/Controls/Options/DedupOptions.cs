/*
 * Options page for a deduplicated repository account, edited through a display name, a cache path
 * and a repository password. Text box events copy each edit straight onto the page's
 * DedupConnection and set m_changed, while the advanced-settings dialog edits the backup path on
 * that same connection. IsValid checks the display name, and Validate may swap a redirected cache
 * path for its original before deferring to the base class. The change handlers read m_connection
 * directly, so the Connection getter must have run before they fire.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using TorbeRo.Backup.Engine;

using TorbeRo.Shared.Dialogs;

using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Console.Dialogs;

namespace TorbeRo.Backup.Console.Controls.Options
{
	public class DedupOptions : BaseOptionsWithVirtualDiskPrompt, IConnectionProvider
	{
		private System.ComponentModel.IContainer components;
		protected LinkLabel OptionsLink;
		private Label lblCachePath;
		private TextBox txtCachePath;
		private Label lblPassword;
		private TextBox txtDisplayName;
		private Label lblDisplayName;
		private Button btnBrowse;
		private LinkLabel lnkAdvancedSettings;
		private Label lblPasswordHint;
		private TextBox txtRepositoryPassword;

		/// <summary>
		/// One dialog instance is reused; InitNewConnection and the advanced link both point it at
		/// the current connection.
		/// </summary>
		private readonly AccountAdvancedSettings settings = new AccountAdvancedSettings();

		public DedupOptions()
		{
			InitializeComponent();
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Localizable(false)]
		public override BaseConnection Connection
		{
			get
			{
				if (m_connection == null)
				{
					m_connection = new DedupConnection();
					// If setting the default password throws, the error is logged and the new
					// connection is still kept and returned.
					try
					{
						((DedupConnection)m_connection).Password = StringFormatter.Format(Localization.StringTable.DefaultRepositoryPassword());
					}
					catch (Exception ex)
					{
						ErrorLogger.Log(Localization.StringTable.NoBetaAccessFileStorage(), ex);
					}
				}
				return m_connection;
			}
			set
			{
				m_connection = value;
			}
		}

		[Browsable(false)]
		[Localizable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool IsValid
		{
			get
			{
				// Whitespace-only names count as empty, so "  " fails here.
				if (txtDisplayName.Text.Trim() == string.Empty)
				{
					m_errorMessage = Properties.Resources.strDisplayNameIsNotSpecified;
					m_actionIfInvalid = Localization.StringTable.EnterDisplayName();
					m_isValid = false;
				}
				else
				{
					BaseConnection connection = EngineSettings.Instance.GetAccountByDisplayName(txtDisplayName.Text);

					// A name is taken only if another account, with a different ID, already uses
					// it; finding the page's own account passes.
					if (connection != null &&
						Connection.ID != connection.ID)
					{
						m_errorMessage = Properties.Resources.strAccountIsAlreadyRegistered;
						m_actionIfInvalid = Localization.StringTable.EnterDisplayName();
						m_isValid = false;
					}
					else
					{
						m_isValid = base.IsValid;
					}
				}

				return m_isValid;
			}
		}

		public override bool Validate()
		{
			// Cancelling the notice returns false without running base validation; accepting
			// replaces the path text and continues.
			if (PathHelper.IsRedirectedPath(txtCachePath.Text))
			{
				string originalPath = PathHelper.GetOriginalPath(txtCachePath.Text);

				DialogResult tempResult =
					System.Windows.Forms.MessageBox.Show
						(this,
						string.Format(
							Properties.Resources.FileSystemOptions_NotificationDestinationPathWillBeChanged,
							originalPath),
					    FindForm().Text,
							MessageBoxButtons.OKCancel,
							MessageBoxIcon.Asterisk);

				if (tempResult == DialogResult.OK)
				{
					txtCachePath.Text = originalPath;
				}
				else
				{
					return false;
				}
			}

			return base.Validate();
		}

		public override void SetFocusToInvalidControl()
		{
			string tag = m_actionIfInvalid as string;
			if (tag != null)
			{
				// Only the display-name action is handled; any other tag leaves focus where it is.
				if (tag == Localization.StringTable.EnterDisplayName())
				{
					txtDisplayName.Focus();
					txtDisplayName.SelectAll();
				}
			}
		}

		public override void SetFocusTo(string tag)
		{
			string scrollToTag = tag as string;
			if (scrollToTag != null)
			{
				// The metadata-cache tag selects the display name box, not the cache path box.
				if (scrollToTag == Localization.StringTable.PathToMetadataCached())
				{
					txtDisplayName.Select();
				}
			}
		}

		protected override void InitNewConnection()
		{
			txtDisplayName.Text = Connection.DisplayName;
			txtCachePath.Text = ((DedupConnection)Connection).Path;
			txtRepositoryPassword.Text = ((DedupConnection)Connection).Password;

			// Runs after the text boxes are filled, so the advanced settings see the same
			// connection.
			settings.InitConnection(Connection);
		}

		protected override void SubscribeEvents()
		{
			txtCachePath.TextChanged += new EventHandler(OnPathChanged);
			txtRepositoryPassword.TextChanged += cbUseCache_CheckedChanged;
			txtDisplayName.TextChanged += new EventHandler(OnDisplayNameChanged);
		}

		protected override void UnsubscribeEvents()
		{
			// Removing a newly built EventHandler works because delegates compare equal when their
			// target and method match.
			txtCachePath.TextChanged -= new EventHandler(OnPathChanged);
			txtRepositoryPassword.TextChanged -= cbUseCache_CheckedChanged;
			txtDisplayName.TextChanged -= new EventHandler(OnDisplayNameChanged);
		}
		/// <summary>
		/// Wired to the password box's TextChanged: copies the password onto the connection and
		/// refreshes the advanced settings' states.
		/// </summary>
		private void cbUseCache_CheckedChanged(object sender, EventArgs e)
		{
			((DedupConnection)m_connection).Password = txtRepositoryPassword.Text;
			settings.UpdateStates();
			m_changed = true;
		}
		private void OnPathChanged(object sender, EventArgs args)
		{
			((DedupConnection)m_connection).Path = txtCachePath.Text;
			settings.UpdateStates();
			m_changed = true;
		}
		private void OnDisplayNameChanged(object sender, EventArgs args)
		{
			// Stores the trimmed name, so " Repo " becomes "Repo".
			m_connection.DisplayName = txtDisplayName.Text.Trim();
			m_changed = true;
		}

		private void OptionsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Dialogs.Options options = new Dialogs.Options();

			options.ShowTab(Dialogs.Options.OptionsPage.Paths);
			options.ShowDialog(this);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			try
			{
                NetworkBrowserDialog fbd = new NetworkBrowserDialog();
                fbd.SelectedPath = txtCachePath.Text;
				fbd.ShowLocalDrives = true;
				if (fbd.ShowDialog(null) == DialogResult.OK)
				{
					string path = fbd.SelectedPath;
					// Setting the text also fires OnPathChanged while events are subscribed; the
					// path is also written directly, so the connection gets it in either case.
					txtCachePath.Text = path;

					((DedupConnection)m_connection).Path = path;
					m_changed = true;
				}
			}
			catch (Exception ex)
			{
				// Any failure of the browser dialog is logged and shown to the user instead of
				// propagating.
				ErrorLogger.Log(Localization.StringTable.FileBrowserException(), ex);
				MessageBox.Show(FindForm(), ex.Message, FindForm().Text,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void lnkAdvancedSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			settings.SetDedupMode(true);

			// Snapshot taken before the dialog so the connection can be compared afterwards; only
			// a real difference marks the page changed.
			BaseConnection tempConnection = m_connection.Clone();

			settings.InitConnection(m_connection);

			DialogResult result = settings.ShowDialog(FindForm());

			if (result == DialogResult.OK)
			{
				// Only BackupPath is copied back from the dialog, and only on OK.
				m_connection.BackupPath = settings.BackupPath;

				if (!m_connection.IsEqual(tempConnection))
					m_changed = true;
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

		/// <summary>
		/// Creates the page's own controls, applies localized resources by key, wires the link and
		/// browse handlers, and adds the controls. The later SetChildIndex calls each move one
		/// control to the front, so the last one moved, lnkAdvancedSettings, ends up topmost.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DedupOptions));
			this.OptionsLink = new System.Windows.Forms.LinkLabel();
			this.lblCachePath = new System.Windows.Forms.Label();
			this.txtCachePath = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtDisplayName = new System.Windows.Forms.TextBox();
			this.lblDisplayName = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lnkAdvancedSettings = new System.Windows.Forms.LinkLabel();
			this.lblPasswordHint = new System.Windows.Forms.Label();
			this.txtRepositoryPassword = new System.Windows.Forms.TextBox();
			this.warningVirtualDisk.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.warningVirtualDisk, Localization.StringTable.WarningVirtualDiskKey());
			this.pictureBox.Image = Properties.Resources.dedup32;
			resources.ApplyResources(this.pictureBox, Localization.StringTable.PictureBoxKey());
			resources.ApplyResources(this.lblDescription, Localization.StringTable.DescriptionLabelKey());
			resources.ApplyResources(this.OptionsLink, Localization.StringTable.OptionsLinkName());
			this.OptionsLink.Name = Localization.StringTable.OptionsLinkName();
			this.OptionsLink.TabStop = true;
			this.OptionsLink.UseCompatibleTextRendering = true;
			this.OptionsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OptionsLink_LinkClicked);
			resources.ApplyResources(this.lblCachePath, Localization.StringTable.CachePathLabelName());
			this.lblCachePath.Name = Localization.StringTable.CachePathLabelName();
			resources.ApplyResources(this.txtCachePath, Localization.StringTable.CachePathTextBoxName());
			this.txtCachePath.Name = Localization.StringTable.CachePathTextBoxName();
			resources.ApplyResources(this.lblPassword, Localization.StringTable.PasswordLabelName());
			this.lblPassword.Name = Localization.StringTable.PasswordLabelName();
			resources.ApplyResources(this.txtDisplayName, Localization.StringTable.DisplayNameTextBoxName());
			this.txtDisplayName.Name = Localization.StringTable.DisplayNameTextBoxName();
			resources.ApplyResources(this.lblDisplayName, Localization.StringTable.DisplayNameLabelName());
			this.lblDisplayName.Name = Localization.StringTable.DisplayNameLabelName();
			resources.ApplyResources(this.btnBrowse, Localization.StringTable.BrowseButtonName());
			this.btnBrowse.Name = Localization.StringTable.BrowseButtonName();
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			resources.ApplyResources(this.lnkAdvancedSettings, Localization.StringTable.AdvancedSettingsLinkName());
			this.lnkAdvancedSettings.Name = Localization.StringTable.AdvancedSettingsLinkName();
			this.lnkAdvancedSettings.TabStop = true;
			this.lnkAdvancedSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAdvancedSettings_LinkClicked);
			resources.ApplyResources(this.lblPasswordHint, Localization.StringTable.PasswordHintLabelName());
			this.lblPasswordHint.Name = Localization.StringTable.PasswordHintLabelName();
			resources.ApplyResources(this.txtRepositoryPassword, Localization.StringTable.PasswordTextBoxName());
			this.txtRepositoryPassword.Name = Localization.StringTable.PasswordTextBoxName();
			resources.ApplyResources(this, Localization.StringTable.ThisKey());
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lnkAdvancedSettings);
			this.Controls.Add(this.lblCachePath);
			this.Controls.Add(this.txtCachePath);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.OptionsLink);
			this.Controls.Add(this.lblPasswordHint);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtRepositoryPassword);
			this.Controls.Add(this.txtDisplayName);
			this.Controls.Add(this.lblDisplayName);
			this.Name = Localization.StringTable.DedupOptionsName();
			this.Controls.SetChildIndex(this.warningVirtualDisk, 0);
			this.Controls.SetChildIndex(this.lblDisplayName, 0);
			this.Controls.SetChildIndex(this.txtDisplayName, 0);
			this.Controls.SetChildIndex(this.txtRepositoryPassword, 0);
			this.Controls.SetChildIndex(this.lblPassword, 0);
			this.Controls.SetChildIndex(this.lblPasswordHint, 0);
			this.Controls.SetChildIndex(this.OptionsLink, 0);
			this.Controls.SetChildIndex(this.btnBrowse, 0);
			this.Controls.SetChildIndex(this.txtCachePath, 0);
			this.Controls.SetChildIndex(this.lblCachePath, 0);
			this.Controls.SetChildIndex(this.pictureBox, 0);
			this.Controls.SetChildIndex(this.line, 0);
			this.Controls.SetChildIndex(this.lblDescription, 0);
			this.Controls.SetChildIndex(this.lnkAdvancedSettings, 0);
			this.warningVirtualDisk.ResumeLayout(false);
			this.warningVirtualDisk.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
