using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    partial class Destination
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Destination));
			this.lblDestination = new Label();
			this.txtDestination = new TextBox();
			this.btnBrowse = new Button();
			this.chkUseAsDefault = new CheckBox();
			this.rdbOriginalLocation = new RadioButton();
			this.rdbSpecificFolder = new RadioButton();
			this.chkOverwriteExistedFiles = new CheckBox();
			this.toolTip = new ToolTip(this.components);
			this.warningRemoteComputerRestore = new TorbeRo.Shared.Controls.WarningPrompt();
			this.checkRestoreOnlyNewFiles = new CheckBox();
			this.noteControl1 = new TorbeRo.Shared.Controls.NoteControl();
			this.SuspendLayout();
			// 
			// lblDestination
			// 
			resources.ApplyResources(this.lblDestination, "lblDestination");
			this.lblDestination.Name = "lblDestination";
			// 
			// txtDestination
			// 
			resources.ApplyResources(this.txtDestination, "txtDestination");
			this.txtDestination.Name = "txtDestination";
			this.txtDestination.TextChanged += new System.EventHandler(this.txtDestination_TextChanged);
			this.txtDestination.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDestination_KeyDown);
			this.txtDestination.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDestination_KeyPress);
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// chkUseAsDefault
			// 
			resources.ApplyResources(this.chkUseAsDefault, "chkUseAsDefault");
			this.chkUseAsDefault.Name = "chkUseAsDefault";
			this.chkUseAsDefault.UseVisualStyleBackColor = true;
			// 
			// rdbOriginalLocation
			// 
			resources.ApplyResources(this.rdbOriginalLocation, "rdbOriginalLocation");
			this.rdbOriginalLocation.Checked = true;
			this.rdbOriginalLocation.Name = "rdbOriginalLocation";
			this.rdbOriginalLocation.TabStop = true;
			this.rdbOriginalLocation.UseVisualStyleBackColor = true;
			// 
			// rdbSpecificFolder
			// 
			resources.ApplyResources(this.rdbSpecificFolder, "rdbSpecificFolder");
			this.rdbSpecificFolder.Name = "rdbSpecificFolder";
			this.rdbSpecificFolder.UseVisualStyleBackColor = true;
			this.rdbSpecificFolder.CheckedChanged += new System.EventHandler(this.DestinationTypeRadiobuttons_CheckedChanged);
			// 
			// chkOverwriteExistedFiles
			// 
			resources.ApplyResources(this.chkOverwriteExistedFiles, "chkOverwriteExistedFiles");
			this.chkOverwriteExistedFiles.Name = "chkOverwriteExistedFiles";
			this.chkOverwriteExistedFiles.UseVisualStyleBackColor = true;
			this.chkOverwriteExistedFiles.CheckedChanged += new System.EventHandler(this.chkOverwriteExistedFiles_CheckedChanged);
			// 
			// warningRemoteComputerRestore
			// 
			resources.ApplyResources(this.warningRemoteComputerRestore, "warningRemoteComputerRestore");
			this.warningRemoteComputerRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.warningRemoteComputerRestore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.warningRemoteComputerRestore.Image = ((System.Drawing.Image)(resources.GetObject("warningRemoteComputerRestore.Image")));
			this.warningRemoteComputerRestore.Name = "warningRemoteComputerRestore";
			// 
			// checkRestoreOnlyNewFiles
			// 
			resources.ApplyResources(this.checkRestoreOnlyNewFiles, "checkRestoreOnlyNewFiles");
			this.checkRestoreOnlyNewFiles.Name = "checkRestoreOnlyNewFiles";
			this.checkRestoreOnlyNewFiles.UseVisualStyleBackColor = true;
			// 
			// noteControl1
			// 
			this.noteControl1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.noteControl1, "noteControl1");
			this.noteControl1.Name = "noteControl1";
			this.noteControl1.TabStop = false;
			// 
			// Destination
			// 
			this.Controls.Add(this.noteControl1);
			this.Controls.Add(this.warningRemoteComputerRestore);
			this.Controls.Add(this.checkRestoreOnlyNewFiles);
			this.Controls.Add(this.chkOverwriteExistedFiles);
			this.Controls.Add(this.rdbSpecificFolder);
			this.Controls.Add(this.rdbOriginalLocation);
			this.Controls.Add(this.chkUseAsDefault);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtDestination);
			this.Controls.Add(this.lblDestination);
			resources.ApplyResources(this, "$this");
			this.Name = "Destination";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        #endregion

        private Label lblDestination;
        private TextBox txtDestination;
        private Button btnBrowse;
        private CheckBox chkUseAsDefault;
        private RadioButton rdbOriginalLocation;
        private RadioButton rdbSpecificFolder;
        private CheckBox chkOverwriteExistedFiles;
        private ToolTip toolTip;
        private TorbeRo.Shared.Controls.WarningPrompt warningRemoteComputerRestore;
        private CheckBox checkRestoreOnlyNewFiles;
        private Shared.Controls.NoteControl noteControl1;
    }
}
