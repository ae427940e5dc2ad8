namespace TorbeRo.Backup.Console.Wizard.VMWareBackup
{
    partial class SelectHost
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (SelectHost));
            this.cmbLogin = new System.Windows.Forms.ComboBox();
            this.lblLogin = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.chkRemeberPassword = new System.Windows.Forms.CheckBox();
            this.lblHost = new System.Windows.Forms.Label();
            this.cmbHosts = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmbLogin
            // 
            resources.ApplyResources(this.cmbLogin, "cmbLogin");
            this.cmbLogin.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbLogin.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbLogin.FormattingEnabled = true;
            this.cmbLogin.Name = "cmbLogin";
            this.cmbLogin.SelectedIndexChanged += new System.EventHandler(this.cmbLogin_SelectedIndexChanged);
            this.cmbLogin.TextChanged += new System.EventHandler(this.cmbLogin_TextChanged);
            // 
            // lblLogin
            // 
            resources.ApplyResources(this.lblLogin, "lblLogin");
            this.lblLogin.Name = "lblLogin";
            // 
            // lblServer
            // 
            resources.ApplyResources(this.lblServer, "lblServer");
            this.lblServer.Name = "lblServer";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            this.txtServer.TextChanged += new System.EventHandler(this.txtServer_TextChanged);
            // 
            // chkRemeberPassword
            // 
            resources.ApplyResources(this.chkRemeberPassword, "chkRemeberPassword");
            this.chkRemeberPassword.Name = "chkRemeberPassword";
            this.chkRemeberPassword.UseVisualStyleBackColor = true;
            // 
            // lblHost
            // 
            resources.ApplyResources(this.lblHost, "lblHost");
            this.lblHost.Name = "lblHost";
            // 
            // cmbHosts
            // 
            resources.ApplyResources(this.cmbHosts, "cmbHosts");
            this.cmbHosts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHosts.FormattingEnabled = true;
            this.cmbHosts.Name = "cmbHosts";
            this.cmbHosts.DropDown += new System.EventHandler(this.cmbHosts_DropDown);
            this.cmbHosts.SelectedIndexChanged += new System.EventHandler(this.cmbHosts_SelectedIndexChanged);
            // 
            // SelectHost
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbHosts);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.chkRemeberPassword);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.cmbLogin);
            this.Controls.Add(this.lblLogin);
            this.Name = "SelectHost";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cmbLogin;
        private System.Windows.Forms.Label lblLogin;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.CheckBox chkRemeberPassword;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.ComboBox cmbHosts;
    }
}
