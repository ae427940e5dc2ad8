namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
    partial class ScheduleAdvanced
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TorbeRo.Backup.Console.Controls.Schedule.RecurringScheduleControl fullRecurringControl;
        private TorbeRo.Backup.Console.Controls.Schedule.RecurringScheduleControl diffRecurringControl;
        private TorbeRo.Backup.Console.Controls.Schedule.RecurringScheduleControl tlogRecurringControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleAdvanced));
            this.fullRecurringControl = new TorbeRo.Backup.Console.Controls.Schedule.RecurringScheduleControl();
            this.diffRecurringControl = new TorbeRo.Backup.Console.Controls.Schedule.RecurringScheduleControl();
            this.tlogRecurringControl = new TorbeRo.Backup.Console.Controls.Schedule.RecurringScheduleControl();
            this.SuspendLayout();
            // 
            // fullRecurringControl
            // 
            this.fullRecurringControl.CheckBoxChecked = false;
            this.fullRecurringControl.CheckBoxText = "&Full backup";
            resources.ApplyResources(this.fullRecurringControl, "fullRecurringControl");
            this.fullRecurringControl.Name = "fullRecurringControl";
            this.fullRecurringControl.Changed += new System.EventHandler(this.recurringControl_Changed);
            // 
            // diffRecurringControl
            // 
            this.diffRecurringControl.CheckBoxChecked = false;
            this.diffRecurringControl.CheckBoxText = "&Differential backup";
            resources.ApplyResources(this.diffRecurringControl, "diffRecurringControl");
            this.diffRecurringControl.Name = "diffRecurringControl";
            this.diffRecurringControl.Changed += new System.EventHandler(this.recurringControl_Changed);
            // 
            // tlogRecurringControl
            // 
            this.tlogRecurringControl.CheckBoxChecked = false;
            this.tlogRecurringControl.CheckBoxText = "&Transaction log";
            resources.ApplyResources(this.tlogRecurringControl, "tlogRecurringControl");
            this.tlogRecurringControl.Name = "tlogRecurringControl";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlogRecurringControl);
            this.Controls.Add(this.diffRecurringControl);
            this.Controls.Add(this.fullRecurringControl);
            this.Name = "ScheduleAdvanced";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
