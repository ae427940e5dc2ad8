namespace TorbeRo.Backup.Console.Controls
{
    partial class MainControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.Panel leftPanel;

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
            // The pages of the tabs not shown are off the panel; they go with the control too.
            if (disposing && backupPlansPage != null)
            {
                backupPlansPage.Dispose();
                restorePlansPage.Dispose();
            }
            // The account event is static; a window closed in a process that goes on must not be told of accounts.
            Engine.EngineSettings.AccountAdded -= this.OnAccountAdded;
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
            this.leftPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.leftPanel, "leftPanel");
            this.leftPanel.Name = "leftPanel";
            // 
            // MainControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(171, 171, 171);
            this.Controls.Add(this.leftPanel);
            this.Name = "MainControl";
            this.Load += new System.EventHandler(this.OnUiLoaded);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
