namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    partial class Purge
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RadioButton rbUseDefaults;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.LinkLabel lnkUseDefaults;
        private TorbeRo.Shared.Controls.WarningPrompt warningPrompt;
        private System.Windows.Forms.CheckBox chkDeleteFiles;
        protected System.Windows.Forms.Label lblPurging;
        protected TorbeRo.Backup.Console.Controls.PurgeOptions purgeOptions;
        protected System.Windows.Forms.Panel purgeOptionsPanel;
        private TorbeRo.Shared.Controls.WarningPrompt warningDoNotKeepLastVersion;
        private System.Windows.Forms.Label lblDeleteFilesPeriod2;
        private System.Windows.Forms.NumericUpDown udNumberOfDaysToDelete;
        private System.Windows.Forms.Label lblDeleteFilesPeriod;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Purge));
            this.purgeOptions = new TorbeRo.Backup.Console.Controls.PurgeOptions();
            this.rbUseDefaults = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.lnkUseDefaults = new System.Windows.Forms.LinkLabel();
            this.warningPrompt = new TorbeRo.Shared.Controls.WarningPrompt();
            this.chkDeleteFiles = new System.Windows.Forms.CheckBox();
            this.lblPurging = new System.Windows.Forms.Label();
            this.purgeOptionsPanel = new System.Windows.Forms.Panel();
            this.warningDoNotKeepLastVersion = new TorbeRo.Shared.Controls.WarningPrompt();
            this.lblDeleteFilesPeriod2 = new System.Windows.Forms.Label();
            this.udNumberOfDaysToDelete = new System.Windows.Forms.NumericUpDown();
            this.lblDeleteFilesPeriod = new System.Windows.Forms.Label();
            this.purgeOptionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udNumberOfDaysToDelete)).BeginInit();
            this.SuspendLayout();
            // 
            // purgeOptions
            // 
            resources.ApplyResources(this.purgeOptions, "purgeOptions");
            this.purgeOptions.Name = "purgeOptions";
            this.purgeOptions.NumberOfVersions = int.MaxValue;
            this.purgeOptions.RetentionDelay = System.TimeSpan.Parse("00:00:00");
            this.purgeOptions.RetentionDeleteLastVersion = false;
            this.purgeOptions.RetentionTime = System.TimeSpan.Parse("7.00:00:00");
            this.purgeOptions.ValueChanged += new System.EventHandler(this.purgeOptions_ValueChanged);
            // 
            // rbUseDefaults
            // 
            resources.ApplyResources(this.rbUseDefaults, "rbUseDefaults");
            this.rbUseDefaults.Checked = true;
            this.rbUseDefaults.Name = "rbUseDefaults";
            this.rbUseDefaults.TabStop = true;
            this.rbUseDefaults.UseVisualStyleBackColor = true;
            // 
            // rbCustom
            // 
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // lnkUseDefaults
            // 
            resources.ApplyResources(this.lnkUseDefaults, "lnkUseDefaults");
            this.lnkUseDefaults.Name = "lnkUseDefaults";
            this.lnkUseDefaults.TabStop = true;
            this.lnkUseDefaults.UseCompatibleTextRendering = true;
            this.lnkUseDefaults.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUseDefaults_LinkClicked);
            // 
            // warningPrompt
            // 
            resources.ApplyResources(this.warningPrompt, "warningPrompt");
            this.warningPrompt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.warningPrompt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.warningPrompt.Image = ((System.Drawing.Image)(resources.GetObject("warningPrompt.Image")));
            this.warningPrompt.Name = "warningPrompt";
            // 
            // chkDeleteFiles
            // 
            resources.ApplyResources(this.chkDeleteFiles, "chkDeleteFiles");
            this.chkDeleteFiles.Name = "chkDeleteFiles";
            this.chkDeleteFiles.UseVisualStyleBackColor = true;
            this.chkDeleteFiles.CheckedChanged += new System.EventHandler(this.chkDeleteFiles_CheckedChanged);
            // 
            // lblPurging
            // 
            resources.ApplyResources(this.lblPurging, "lblPurging");
            this.lblPurging.Name = "lblPurging";
            // 
            // purgeOptionsPanel
            // 
            resources.ApplyResources(this.purgeOptionsPanel, "purgeOptionsPanel");
            this.purgeOptionsPanel.Controls.Add(this.rbUseDefaults);
            this.purgeOptionsPanel.Controls.Add(this.purgeOptions);
            this.purgeOptionsPanel.Controls.Add(this.rbCustom);
            this.purgeOptionsPanel.Controls.Add(this.lnkUseDefaults);
            this.purgeOptionsPanel.Name = "purgeOptionsPanel";
            // 
            // warningDoNotKeepLastVersion
            // 
            resources.ApplyResources(this.warningDoNotKeepLastVersion, "warningDoNotKeepLastVersion");
            this.warningDoNotKeepLastVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.warningDoNotKeepLastVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.warningDoNotKeepLastVersion.Image = ((System.Drawing.Image)(resources.GetObject("warningDoNotKeepLastVersion.Image")));
            this.warningDoNotKeepLastVersion.Name = "warningDoNotKeepLastVersion";
            this.warningDoNotKeepLastVersion.WarningText = Properties.Resources.strRestoreProgressDescription;
            // 
            // lblDeleteFilesPeriod2
            // 
            resources.ApplyResources(this.lblDeleteFilesPeriod2, "lblDeleteFilesPeriod2");
            this.lblDeleteFilesPeriod2.Name = "lblDeleteFilesPeriod2";
            // 
            // udNumberOfDaysToDelete
            // 
            resources.ApplyResources(this.udNumberOfDaysToDelete, "udNumberOfDaysToDelete");
            this.udNumberOfDaysToDelete.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.udNumberOfDaysToDelete.Name = "udNumberOfDaysToDelete";
            this.udNumberOfDaysToDelete.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // lblDeleteFilesPeriod
            // 
            resources.ApplyResources(this.lblDeleteFilesPeriod, "lblDeleteFilesPeriod");
            this.lblDeleteFilesPeriod.BackColor = System.Drawing.Color.Transparent;
            this.lblDeleteFilesPeriod.Name = "lblDeleteFilesPeriod";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.warningDoNotKeepLastVersion);
            this.Controls.Add(this.udNumberOfDaysToDelete);
            this.Controls.Add(this.lblDeleteFilesPeriod2);
            this.Controls.Add(this.lblDeleteFilesPeriod);
            this.Controls.Add(this.purgeOptionsPanel);
            this.Controls.Add(this.lblPurging);
            this.Controls.Add(this.chkDeleteFiles);
            this.Controls.Add(this.warningPrompt);
            this.Name = "Purge";
            this.purgeOptionsPanel.ResumeLayout(false);
            this.purgeOptionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udNumberOfDaysToDelete)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
