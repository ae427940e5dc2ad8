namespace TorbeRo.Backup.Console.Dialogs.ArchiveToGlacier
{
    partial class SetTransitionDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetTransitionDialog));
            this.lblTransition = new System.Windows.Forms.Label();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.numTransitionDays = new System.Windows.Forms.NumericUpDown();
            this.lblDays = new System.Windows.Forms.Label();
            this.chkSetDefault = new System.Windows.Forms.CheckBox();
            this.ButtonsPanel.SuspendLayout();
            this.flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTransitionDays)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // bottomLine
            // 
            resources.ApplyResources(this.bottomLine, "bottomLine");
            // 
            // ButtonsPanel
            // 
            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            // 
            // lblTransition
            // 
            resources.ApplyResources(this.lblTransition, "lblTransition");
            this.lblTransition.Name = "lblTransition";
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Controls.Add(this.lblTransition);
            this.flowLayoutPanel.Controls.Add(this.numTransitionDays);
            this.flowLayoutPanel.Controls.Add(this.lblDays);
            this.flowLayoutPanel.Controls.Add(this.chkSetDefault);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // numTransitionDays
            // 
            resources.ApplyResources(this.numTransitionDays, "numTransitionDays");
            this.numTransitionDays.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numTransitionDays.Name = "numTransitionDays";
            // 
            // lblDays
            // 
            resources.ApplyResources(this.lblDays, "lblDays");
            this.flowLayoutPanel.SetFlowBreak(this.lblDays, true);
            this.lblDays.Name = "lblDays";
            // 
            // chkSetDefault
            // 
            resources.ApplyResources(this.chkSetDefault, "chkSetDefault");
            this.chkSetDefault.Name = "chkSetDefault";
            this.chkSetDefault.UseVisualStyleBackColor = true;
            // 
            // SetTransitionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "SetTransitionDialog";
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.flowLayoutPanel, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTransitionDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTransition;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.NumericUpDown numTransitionDays;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.CheckBox chkSetDefault;
    }
}
