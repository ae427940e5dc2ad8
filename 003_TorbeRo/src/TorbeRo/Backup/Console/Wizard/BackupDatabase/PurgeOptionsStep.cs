/*
 * Reuses the Purge step from the create-plan wizard as a backup-database step. It only reapplies
 * this class's own resources to the purging label, the purge options control and the form, with
 * layout suspended while it does so.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using Purge = TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Purge;

namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
	[Obfuscation(Exclude = true)]
	public class PurgeOptionsStep : Purge
	{
		private System.ComponentModel.IContainer components = null;

		public PurgeOptionsStep()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurgeOptionsStep));
			this.purgeOptionsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblPurging
			// 
			resources.ApplyResources(this.lblPurging, "lblPurging");
			// 
			// purgeOptions
			// 
			resources.ApplyResources(this.purgeOptions, "purgeOptions");
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PurgeOptionsStep";
			this.purgeOptionsPanel.ResumeLayout(false);
			this.purgeOptionsPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
