namespace TorbeRo.Backup.Console.Wizard.Common
{
    partial class SGAccount
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SGAccount));
            this.lnkProxySetting = new System.Windows.Forms.LinkLabel();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.linkAdvanced = new System.Windows.Forms.LinkLabel();
            this.lnkForgetPassword = new System.Windows.Forms.LinkLabel();
            this.lnkChangePassword = new System.Windows.Forms.LinkLabel();
            this.prompt = new TorbeRo.Backup.Console.Controls.Prompt();
            this.warningVirtualDisk = new System.Windows.Forms.Panel();
            this.lnkVirtualDisk = new System.Windows.Forms.LinkLabel();
            this.pictureVirtualDisk = new System.Windows.Forms.PictureBox();
            this.sgAccountPrefixControl = new SGAccountPrefixControl();
            this.lblDestination = new System.Windows.Forms.Label();
            this.cmbDestination = new System.Windows.Forms.ComboBox();
            this.warningVirtualDisk.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).BeginInit();
            this.SuspendLayout();
            // 
            // lnkProxySetting
            // 
            resources.ApplyResources(this.lnkProxySetting, "lnkProxySetting");
            this.lnkProxySetting.Name = "lnkProxySetting";
            this.lnkProxySetting.TabStop = true;
            this.lnkProxySetting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkProxySetting_LinkClicked);
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.TextChanged += new System.EventHandler(this.onChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbEmail
            // 
            resources.ApplyResources(this.tbEmail, "tbEmail");
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.TextChanged += new System.EventHandler(this.onChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // linkAdvanced
            // 
            resources.ApplyResources(this.linkAdvanced, "linkAdvanced");
            this.linkAdvanced.Name = "linkAdvanced";
            this.linkAdvanced.TabStop = true;
            this.linkAdvanced.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAdvanced_LinkClicked);
            // 
            // lnkForgetPassword
            // 
            resources.ApplyResources(this.lnkForgetPassword, "lnkForgetPassword");
            this.lnkForgetPassword.Name = "lnkForgetPassword";
            this.lnkForgetPassword.TabStop = true;
            this.lnkForgetPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkForgetPassword_LinkClicked);
            // 
            // lnkChangePassword
            // 
            resources.ApplyResources(this.lnkChangePassword, "lnkChangePassword");
            this.lnkChangePassword.Name = "lnkChangePassword";
            this.lnkChangePassword.TabStop = true;
            this.lnkChangePassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkChangePassword_LinkClicked);
            // 
            // prompt
            // 
            this.prompt.BackColor = System.Drawing.Color.FromArgb(234, 255, 204);
            this.prompt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.prompt, "prompt");
            this.prompt.Name = "prompt";
            this.prompt.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.prompt_LinkClicked);
            // 
            // warningVirtualDisk
            // 
            this.warningVirtualDisk.Controls.Add(this.lnkVirtualDisk);
            this.warningVirtualDisk.Controls.Add(this.pictureVirtualDisk);
            resources.ApplyResources(this.warningVirtualDisk, "warningVirtualDisk");
            this.warningVirtualDisk.Name = "warningVirtualDisk";
            // 
            // lnkVirtualDisk
            // 
            resources.ApplyResources(this.lnkVirtualDisk, "lnkVirtualDisk");
            this.lnkVirtualDisk.Name = "lnkVirtualDisk";
            this.lnkVirtualDisk.TabStop = true;
            this.lnkVirtualDisk.UseCompatibleTextRendering = true;
            this.lnkVirtualDisk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkVirtualDisk_LinkClicked);
            // 
            // pictureVirtualDisk
            // 
            resources.ApplyResources(this.pictureVirtualDisk, "pictureVirtualDisk");
            this.pictureVirtualDisk.Image = global::TorbeRo.Backup.Console.Properties.Resources.VirtualDisk;
            this.pictureVirtualDisk.Name = "pictureVirtualDisk";
            this.pictureVirtualDisk.TabStop = false;
            // 
            // sgAccountPrefixControl
            // 
            resources.ApplyResources(this.sgAccountPrefixControl, "sgAccountPrefixControl");
            this.sgAccountPrefixControl.Name = "sgAccountPrefixControl";
            this.sgAccountPrefixControl.Password = null;
            this.sgAccountPrefixControl.UserName = null;
            // 
            // lblDestination
            // 
            resources.ApplyResources(this.lblDestination, "lblDestination");
            this.lblDestination.Name = "lblDestination";
            // 
            // cmbDestination
            // 
            resources.ApplyResources(this.cmbDestination, "cmbDestination");
            this.cmbDestination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDestination.FormattingEnabled = true;
            this.cmbDestination.Name = "cmbDestination";
            this.cmbDestination.DropDown += new System.EventHandler(this.cmbDestination_DropDown);
            this.cmbDestination.SelectedIndexChanged += new System.EventHandler(this.cmbDestination_SelectedIndexChanged);
            // 
            // SGAccount
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkAdvanced);
            this.Controls.Add(this.lnkProxySetting);
            this.Controls.Add(this.lnkChangePassword);
            this.Controls.Add(this.lnkForgetPassword);
            this.Controls.Add(this.prompt);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbEmail);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.warningVirtualDisk);
            this.Controls.Add(this.lblDestination);
            this.Controls.Add(this.cmbDestination);
            this.Controls.Add(this.sgAccountPrefixControl);
            this.Name = "SGAccount";
            this.warningVirtualDisk.ResumeLayout(false);
            this.warningVirtualDisk.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureVirtualDisk)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected System.Windows.Forms.LinkLabel lnkProxySetting;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip;
        protected TorbeRo.Backup.Console.Controls.Prompt prompt;
        private System.Windows.Forms.LinkLabel linkAdvanced;
        private System.Windows.Forms.LinkLabel lnkForgetPassword;
        private System.Windows.Forms.LinkLabel lnkChangePassword;
        protected System.Windows.Forms.Panel warningVirtualDisk;
        private System.Windows.Forms.LinkLabel lnkVirtualDisk;
        private System.Windows.Forms.PictureBox pictureVirtualDisk;
        private SGAccountPrefixControl sgAccountPrefixControl;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.ComboBox cmbDestination;
    }
}
