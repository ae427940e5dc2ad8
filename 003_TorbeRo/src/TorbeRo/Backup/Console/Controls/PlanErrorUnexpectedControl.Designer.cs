namespace TorbeRo.Backup.Console.Controls
{
    partial class PlanErrorUnexpectedControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanErrorUnexpectedControl));
            this.lnkSendDiagnosticLog = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lnkSendDiagnosticLog
            // 
            this.lnkSendDiagnosticLog.AutoEllipsis = true;
            resources.ApplyResources(this.lnkSendDiagnosticLog, "lnkSendDiagnosticLog");
            this.lnkSendDiagnosticLog.LinkColor = System.Drawing.Color.Red;
            this.lnkSendDiagnosticLog.Name = "lnkSendDiagnosticLog";
            this.lnkSendDiagnosticLog.TabStop = true;
            this.lnkSendDiagnosticLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkSendErrorReport_LinkClicked);
            // 
            // PlanErrorUnexpectedControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lnkSendDiagnosticLog);
            this.Name = "PlanErrorUnexpectedControl";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.LinkLabel lnkSendDiagnosticLog;
    }
}
