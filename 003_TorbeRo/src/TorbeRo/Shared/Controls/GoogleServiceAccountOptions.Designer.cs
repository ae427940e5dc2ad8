namespace TorbeRo.Shared.Controls {
    using System.ComponentModel;

    partial class GoogleServiceAccountOptions {
      private IContainer components = null;
      private System.Windows.Forms.Button btnImport;
      private System.Windows.Forms.TextBox txtServiceAccountEMail;
      private System.Windows.Forms.Label lblPrivateKeySpecified;
      private System.Windows.Forms.Label lblPrivateKey;
      private System.Windows.Forms.Label lblServiceAccountEMail;
      private System.Windows.Forms.Label lblPrivateKeyNotSpecified;

      protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
          components.Dispose();
        }
        base.Dispose(disposing);
      }

      private void InitializeComponent() {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(GoogleServiceAccountOptions));
        this.btnImport = new System.Windows.Forms.Button();
        this.txtServiceAccountEMail = new System.Windows.Forms.TextBox();
        this.lblPrivateKeySpecified = new System.Windows.Forms.Label();
        this.lblPrivateKey = new System.Windows.Forms.Label();
        this.lblServiceAccountEMail = new System.Windows.Forms.Label();
        this.lblPrivateKeyNotSpecified = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // btnImport
        // 
        resources.ApplyResources(this.btnImport, "btnImport");
        this.btnImport.Name = "btnImport";
        this.btnImport.UseVisualStyleBackColor = true;
        this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
        // 
        // txtServiceAccountEMail
        // 
        resources.ApplyResources(this.txtServiceAccountEMail, "txtServiceAccountEMail");
        this.txtServiceAccountEMail.Name = "txtServiceAccountEMail";
        this.txtServiceAccountEMail.TextChanged += new System.EventHandler(this.txtServiceAccount_TextChanged);
        // 
        // lblPrivateKeySpecified
        // 
        resources.ApplyResources(this.lblPrivateKeySpecified, "lblPrivateKeySpecified");
        this.lblPrivateKeySpecified.Name = "lblPrivateKeySpecified";
        // 
        // lblPrivateKey
        // 
        resources.ApplyResources(this.lblPrivateKey, "lblPrivateKey");
        this.lblPrivateKey.Name = "lblPrivateKey";
        // 
        // lblServiceAccountEMail
        // 
        resources.ApplyResources(this.lblServiceAccountEMail, "lblServiceAccountEMail");
        this.lblServiceAccountEMail.Name = "lblServiceAccountEMail";
        // 
        // lblPrivateKeyNotSpecified
        // 
        resources.ApplyResources(this.lblPrivateKeyNotSpecified, "lblPrivateKeyNotSpecified");
        this.lblPrivateKeyNotSpecified.Name = "lblPrivateKeyNotSpecified";
        // 
        // GoogleServiceAccountOptions
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.lblPrivateKeyNotSpecified);
        this.Controls.Add(this.btnImport);
        this.Controls.Add(this.txtServiceAccountEMail);
        this.Controls.Add(this.lblPrivateKeySpecified);
        this.Controls.Add(this.lblPrivateKey);
        this.Controls.Add(this.lblServiceAccountEMail);
        this.Name = "GoogleServiceAccountOptions";
        this.ResumeLayout(false);
        this.PerformLayout();
      }
    }
}
