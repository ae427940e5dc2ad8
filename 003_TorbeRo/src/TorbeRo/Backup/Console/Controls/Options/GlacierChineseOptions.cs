/*
 * China-region variant of the Glacier options page. It swaps in a GlacierChineseConnection, its
 * own link and its own icon, and relies on GlacierOptions for everything else.
 */
using System;
using System.ComponentModel;

using TorbeRo.Backup.Console.Dialogs.Import;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Console.Controls.Options
{
	public class GlacierChineseOptions : GlacierOptions
	{
		private System.ComponentModel.IContainer components;

		public GlacierChineseOptions()
		{
			InitializeComponent();
		}
		protected override void prompt_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			BackgroundLauncher.LaunchInBackground(Localization.StringTable.GlacierChinaLink());
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override BaseConnection Connection
		{
			get
			{
				// Filling m_connection first means the base getter finds it set and returns it,
				// instead of creating a plain GlacierConnection.
				if (m_connection == null)
					m_connection = new GlacierChineseConnection();

				return base.Connection;
			}
			set
			{
				// Goes through the base setter, which casts the value to GlacierConnection.
				base.Connection = value;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlacierChineseOptions));
			this.warningVirtualDisk.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.lnkImport, Localization.StringTable.ImportLinkKey());
			resources.ApplyResources(this.prompt, Localization.StringTable.PromptKey());
			resources.ApplyResources(this.lblAccount, Localization.StringTable.AccountLabelKey());
			this.pictureBox.Image = Properties.Resources.glacier_china_32;
			resources.ApplyResources(this.lblDescription, Localization.StringTable.DescriptionLabelKey());
			resources.ApplyResources(this, Localization.StringTable.ThisKey());
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = Localization.StringTable.GlacierChineseOptionsName();
			this.warningVirtualDisk.ResumeLayout(false);
			this.warningVirtualDisk.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
