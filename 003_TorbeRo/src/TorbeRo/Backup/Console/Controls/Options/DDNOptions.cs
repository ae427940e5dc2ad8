/*
 * Options page for the DDN account type, built on the DunkelOptions layout. It supplies a
 * DDNConnection on first access, opens the DDN link from the prompt, and re-applies localized
 * resources and its own icon to the inherited controls.
 */
using System;
using System.ComponentModel;

using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Console.Controls.Options
{
	public class DDNOptions : DunkelOptions
	{
		private System.ComponentModel.IContainer components;

		public DDNOptions()
		{
			InitializeComponent();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection
		{
			get
			{
				// Created lazily, so a page that was never given a connection still edits a fresh
				// DDNConnection.
				if (m_connection == null)
					m_connection = (BaseConnection)new DDNConnection();

				return m_connection;
			}
			set
			{
				m_connection = value;
			}
		}
		protected override void prompt_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			BackgroundLauncher.LaunchInBackground(Localization.StringTable.DDNLink());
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DDNOptions));
			this.warningVirtualDisk.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.lnkImport, Localization.StringTable.ImportLinkKey());
			resources.ApplyResources(this.prompt, Localization.StringTable.PromptKey());
			resources.ApplyResources(this.lblAccount, Localization.StringTable.AccountLabelKey());
			this.pictureBox.Image = Properties.Resources.ddn32;
			resources.ApplyResources(this.lblDescription, Localization.StringTable.DescriptionLabelKey());
			resources.ApplyResources(this, Localization.StringTable.ThisKey());
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = Localization.StringTable.DDNOptionsName();
			this.warningVirtualDisk.ResumeLayout(false);
			this.warningVirtualDisk.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
