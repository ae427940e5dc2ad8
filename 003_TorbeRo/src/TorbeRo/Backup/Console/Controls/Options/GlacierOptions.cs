/*
 * Options page for a Glacier account, built on the S3 page. The vault is chosen with the inherited
 * bucket selector, whose backup path is locked, and the access and secret keys are stored on a
 * GlacierConnection. Import accepts either a Glacier connection or an S3 one, converting the
 * latter by copying its name and keys.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs.Import;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Console.Controls.Options
{
	public class GlacierOptions : S3Options
	{
		private System.ComponentModel.IContainer components;

		public GlacierOptions()
		{
			InitializeComponent();
			// The backup path cannot be edited on this page.
			selectBucketAndPath.AllowEditBackupPath = false;
		}

		[Browsable(false)]
		[Localizable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool IsValid
		{
			get
			{
				// A missing vault name fails at once and skips the base checks.
				if (string.IsNullOrEmpty(selectBucketAndPath.BucketName))
				{
					m_errorMessage = Properties.Resources.strVaultNameIsNotSpecified;
					m_actionIfInvalid = Localization.StringTable.SelectVaultName();
					m_isValid = false;

					return false;
				}

				return base.IsValid;
			}
		}

		protected override void prompt_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			BackgroundLauncher.LaunchInBackground(Localization.StringTable.GLSLink());
		}

		protected override void InitNewConnection()
		{
			txtDisplayName.Text = Connection.DisplayName;
			accountS3Settings.AccessKey = ((GlacierConnection)Connection).Key;
			accountS3Settings.SecretKey = ((GlacierConnection)Connection).SecretKey;

			selectBucketAndPath.InitConnection(Connection);
		}

		protected override void SaveAccountSettings(object sender, EventArgs e)
		{
			((GlacierConnection)Connection).Key = accountS3Settings.AccessKey;
			((GlacierConnection)Connection).SecretKey = accountS3Settings.SecretKey;
			// Reloads the bucket selector after the keys change.
			selectBucketAndPath.Reload();

			m_changed = true;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public override BaseConnection Connection
		{
            get
            {
                if (m_connection == null)
                    m_connection = new GlacierConnection();

                return m_connection;
            }
            set
			{
				// A value that is not a GlacierConnection throws InvalidCastException; null
				// passes, and the getter then creates a new connection.
				m_connection = (GlacierConnection)value;
			}
		}
		protected override void OnImportLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				var dialog = new ImportGlacier();
				dialog.InitImportConnection();


				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// The selector is reset before the connection is replaced.
					selectBucketAndPath.ResetState();

					try
					{
						if (dialog.ImportedConnection is GlacierConnection)
						{
                            Connection = dialog.ImportedConnection;
						}
						else if (dialog.ImportedConnection is S3Connection)
						{
							// Only the display name, key and secret key are copied from the S3
							// connection.
							GlacierConnection converted = new GlacierConnection();
							var s3Connection = (S3Connection)dialog.ImportedConnection;
							converted.DisplayName = s3Connection.DisplayName;
							converted.Key = s3Connection.Key;
							converted.SecretKey = s3Connection.SecretKey;

							Connection = converted;
						}

						// Runs for whichever connection is now current; for any other imported
						// type, Connection is left unchanged.
						PreInit();
					}
					catch(Exception ex)
					{
						// Failures while applying the import are logged here; failures while
						// creating or showing the dialog reach the outer handler.
						ErrorLogger.Log(Localization.StringTable.MetabucketNotExists(), ex);
					}
				}
			}
			catch(Exception ex)
			{
				ErrorLogger.Log(Localization.StringTable.UnableToReadConfigurationFile(), ex);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlacierOptions));
			this.warningVirtualDisk.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.prompt, Localization.StringTable.PromptKey());
			resources.ApplyResources(this.lblAccount, Localization.StringTable.AccountLabelKey());
			resources.ApplyResources(this.selectBucketAndPath, Localization.StringTable.SelectBucketAndPathKey());
			resources.ApplyResources(this.warningVirtualDisk, Localization.StringTable.WarningVirtualDiskKey());
			this.pictureBox.Image = Properties.Resources.ice_32;
			resources.ApplyResources(this.lblDescription, Localization.StringTable.DescriptionLabelKey());
			resources.ApplyResources(this, Localization.StringTable.ThisKey());
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = Localization.StringTable.GlacierOptionsName();
			this.warningVirtualDisk.ResumeLayout(false);
			this.warningVirtualDisk.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
