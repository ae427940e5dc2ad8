namespace TorbeRo.Backup.Console.Controls.Pages
{
    partial class WelcomeProxyPage
    {
        private System.Windows.Forms.Panel welcomeProxyPanel;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.welcomeProxyPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // welcomeProxyPanel
            // 
            this.welcomeProxyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.welcomeProxyPanel.Location = new System.Drawing.Point(0, 0);
            this.welcomeProxyPanel.Name = "welcomeProxyPanel";
            this.welcomeProxyPanel.Size = new System.Drawing.Size(150, 150);
            this.welcomeProxyPanel.TabIndex = 0;
            // 
            // WelcomeProxyPage
            // 
            this.Controls.Add(this.welcomeProxyPanel);
            this.Name = "WelcomeProxyPage";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
