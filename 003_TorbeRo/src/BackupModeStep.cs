/*
 * Lets the user pick a file system connection's custom path with a folder browser that also lists
 * local drives, and leaves every other connection to the base page's bucket browser. The designer
 * code creates no controls of its own and only re-applies this type's resources to the controls
 * the base page built.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;

public class BackupModeStep : BackupMode
{
	private IContainer components;

	public BackupModeStep()
	{
		this.InitializeComponent();
	}

	public override BaseConnection SelectedConnection
	{
		get
		{
			return base.SelectedConnection;
		}
		set
		{
			base.SelectedConnection = value;
			// Every connection can be browsed: file systems through the local and network folder
			// browser below, the others through the base page's bucket browser.
			this.btnBrowse.Visible = true;
		}
	}

	protected override void BrowseCustomPath(object sender, EventArgs e)
	{
		// Only FileSystemConnection takes this branch, so the base browser's bucket handling is
		// never used for file systems.
		if (this.m_selectedConnection is FileSystemConnection)
		{
			try
			{
				TorbeRo.Shared.Dialogs.NetworkBrowserDialog fr = new global::TorbeRo.Shared.Dialogs.NetworkBrowserDialog();
				
					// Passes the current text so the dialog can open at the typed path; on cancel
					// the text box keeps its value.
					fr.SelectedPath = this.textCustomPath.Text;
					fr.ShowLocalDrives = true;
				
				if (fr.ShowDialog(null) == DialogResult.OK)
				{
					this.textCustomPath.Text = fr.SelectedPath;
				}
			}
			catch (System.Exception oError)
			{
				ErrorLogger.Add2(TorbeRo.Backup.Product.Resources.ModuleWizard, oError);
				MessageBox.Show(oError.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		else
		{
			base.BrowseCustomPath(sender, e);
		}
	}

	#region Windows Form Designer generated code

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The base constructor runs first and has already created and added every control, so the
	/// steps here only overwrite their resource values.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupModeStep));
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.picturePlus)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
		this.SuspendLayout();
		// 
		// rdbSimpleMode
		// 
		resources.ApplyResources(this.rdbSimpleMode, "rdbSimpleMode");
		// 
		// chkUseDifferential
		// 
		resources.ApplyResources(this.chkUseDifferential, "chkUseDifferential");
		// 
		// noteForceUsingVSS
		// 
		resources.ApplyResources(this.noteForceUsingVSS, "noteForceUsingVSS");
		// 
		// pictureBox2
		// 
		resources.ApplyResources(this.pictureBox2, "pictureBox2");
		// 
		// lblSimpleModePlus
		// 
		resources.ApplyResources(this.lblSimpleModePlus, "lblSimpleModePlus");
		// 
		// pictureBox3
		// 
		resources.ApplyResources(this.pictureBox3, "pictureBox3");
		// 
		// lblSimpleModeMinus
		// 
		resources.ApplyResources(this.lblSimpleModeMinus, "lblSimpleModeMinus");
		// 
		// lblAdvancedModePlus
		// 
		resources.ApplyResources(this.lblAdvancedModePlus, "lblAdvancedModePlus");
		// 
		// lblAdvancedModeMinus
		// 
		resources.ApplyResources(this.lblAdvancedModeMinus, "lblAdvancedModeMinus");
		// 
		// rdbCustomPath
		// 
		resources.ApplyResources(this.rdbCustomPath, "rdbCustomPath");
		// 
		// lblCustomPrefix
		// 
		resources.ApplyResources(this.lblCustomPrefix, "lblCustomPrefix");
		// 
		// textCustomPath
		// 
		resources.ApplyResources(this.textCustomPath, "textCustomPath");
		// 
		// btnBrowse
		// 
		resources.ApplyResources(this.btnBrowse, "btnBrowse");
		// 
		// lblCustomMode
		// 
		resources.ApplyResources(this.lblCustomMode, "lblCustomMode");
		// 
		// BackupModeStep
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Name = "BackupModePro";
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.picturePlus)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion
}
