using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Controls.WizardControls
{
    partial class EncryptionControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptionControl));
            this.confirmTextBox = new System.Windows.Forms.TextBox();
            this.confirmLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.encryptionCheckBox = new System.Windows.Forms.CheckBox();
            this.keySizeLabel = new System.Windows.Forms.Label();
            this.keySizeComboBox = new System.Windows.Forms.ComboBox();
            this.secondaryCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // confirmTextBox
            // 
            resources.ApplyResources(this.confirmTextBox, "txtVerifyPassword");
            this.confirmTextBox.Name = "txtVerifyPassword";
            this.confirmTextBox.TextChanged += new System.EventHandler(this.TextBox_validate);
            // 
            // confirmLabel
            // 
            resources.ApplyResources(this.confirmLabel, "lblVerifyPassword");
            this.confirmLabel.Name = "lblVerifyPassword";
            // 
            // passwordTextBox
            // 
            resources.ApplyResources(this.passwordTextBox, "txtPassword");
            this.passwordTextBox.Name = "txtPassword";
            this.passwordTextBox.TextChanged += new System.EventHandler(this.TextBox_validate);
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "lblPassword");
            this.passwordLabel.Name = "lblPassword";
            // 
            // encryptionCheckBox
            // 
            resources.ApplyResources(this.encryptionCheckBox, "chkCompress");
            this.encryptionCheckBox.Name = "chkCompress";
            this.encryptionCheckBox.UseVisualStyleBackColor = true;
            this.encryptionCheckBox.CheckedChanged += new System.EventHandler(this.OnEncryptionEnabledChanged);
            this.encryptionCheckBox.EnabledChanged += new System.EventHandler(this.OnEncryptionEnabledChanged);
            // 
            // keySizeLabel
            // 
            resources.ApplyResources(this.keySizeLabel, "lblAlgorithm");
            this.keySizeLabel.Name = "lblAlgorithm";
            // 
            // keySizeComboBox
            // 
            resources.ApplyResources(this.keySizeComboBox, "cbEncryptionAlgorithm");
            this.keySizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.keySizeComboBox.FormattingEnabled = true;
            this.keySizeComboBox.Name = "cbEncryptionAlgorithm";
            this.keySizeComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_validate);
            // 
            // secondaryCheckBox
            // 
            resources.ApplyResources(this.secondaryCheckBox, "chkExcludeExisting");
            this.secondaryCheckBox.Name = "chkExcludeExisting";
            this.secondaryCheckBox.UseVisualStyleBackColor = true;
            this.secondaryCheckBox.CheckedChanged += new System.EventHandler(this.ComboBox_validate);
            // 
            // EncryptionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.secondaryCheckBox);
            this.Controls.Add(this.keySizeLabel);
            this.Controls.Add(this.keySizeComboBox);
            this.Controls.Add(this.confirmTextBox);
            this.Controls.Add(this.confirmLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.encryptionCheckBox);
            this.Name = "EncryptionControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected System.Windows.Forms.TextBox confirmTextBox;
        protected System.Windows.Forms.Label confirmLabel;
        protected System.Windows.Forms.TextBox passwordTextBox;
        protected System.Windows.Forms.Label passwordLabel;
        protected System.Windows.Forms.CheckBox encryptionCheckBox;
        protected System.Windows.Forms.Label keySizeLabel;
        protected System.Windows.Forms.ComboBox keySizeComboBox;
        protected System.Windows.Forms.CheckBox secondaryCheckBox;
    }
}
