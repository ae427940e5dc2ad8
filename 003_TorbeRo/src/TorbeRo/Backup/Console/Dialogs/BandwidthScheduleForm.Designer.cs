using System.ComponentModel;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    partial class BandwidthScheduleForm
    {
        private IContainer components;
        private DateTimePicker timeDailyFrom;
        private DateTimePicker timeDailyTill;
        private Label lblDailyFrom;
        private Label lblDailyTill;
        private TorbeRo.Backup.Console.Controls.Schedule.Recurrence.Weekly ucWeekly;
        private Label lblFrequency;
        protected Label line;
        protected Label label1;
        private Label label2;
        private TorbeRo.Shared.Controls.BandwidthFlatControl bandwidthLocal;
        private TorbeRo.Shared.Controls.BandwidthFlatControl bandwidthCloud;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BandwidthScheduleForm));
            this.timeDailyFrom = new DateTimePicker();
            this.timeDailyTill = new DateTimePicker();
            this.lblDailyFrom = new Label();
            this.lblDailyTill = new Label();
            this.ucWeekly = new TorbeRo.Backup.Console.Controls.Schedule.Recurrence.Weekly();
            this.lblFrequency = new Label();
            this.line = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.bandwidthLocal = new TorbeRo.Shared.Controls.BandwidthFlatControl();
            this.bandwidthCloud = new TorbeRo.Shared.Controls.BandwidthFlatControl();
            this.ButtonsPanel.SuspendLayout();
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
            // timeDailyFrom
            // 
            resources.ApplyResources(this.timeDailyFrom, "timeDailyFrom");
            this.timeDailyFrom.Format = DateTimePickerFormat.Custom;
            this.timeDailyFrom.Name = "timeDailyFrom";
            this.timeDailyFrom.ShowUpDown = true;
            // 
            // timeDailyTill
            // 
            resources.ApplyResources(this.timeDailyTill, "timeDailyTill");
            this.timeDailyTill.Format = DateTimePickerFormat.Custom;
            this.timeDailyTill.Name = "timeDailyTill";
            this.timeDailyTill.ShowUpDown = true;
            // 
            // lblDailyFrom
            // 
            resources.ApplyResources(this.lblDailyFrom, "lblDailyFrom");
            this.lblDailyFrom.Name = "lblDailyFrom";
            // 
            // lblDailyTill
            // 
            resources.ApplyResources(this.lblDailyTill, "lblDailyTill");
            this.lblDailyTill.Name = "lblDailyTill";
            // 
            // ucWeekly
            // 
            resources.ApplyResources(this.ucWeekly, "ucWeekly");
            this.ucWeekly.Name = "ucWeekly";
            // 
            // lblFrequency
            // 
            resources.ApplyResources(this.lblFrequency, "lblFrequency");
            this.lblFrequency.Name = "lblFrequency";
            // 
            // line
            // 
            resources.ApplyResources(this.line, "line");
            this.line.BorderStyle = BorderStyle.Fixed3D;
            this.line.Name = "line";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // bandwidthLocal
            // 
            resources.ApplyResources(this.bandwidthLocal, "bandwidthLocal");
            this.bandwidthLocal.DefaultMaxSpeed = 1000L;
            this.bandwidthLocal.MaxSpeed = 1000L;
            this.bandwidthLocal.Name = "bandwidthLocal";
            this.bandwidthLocal.Unlimited = true;
            // 
            // bandwidthCloud
            // 
            resources.ApplyResources(this.bandwidthCloud, "bandwidthCloud");
            this.bandwidthCloud.DefaultMaxSpeed = 1000L;
            this.bandwidthCloud.MaxSpeed = 1000L;
            this.bandwidthCloud.Name = "bandwidthCloud";
            this.bandwidthCloud.Unlimited = true;
            // 
            // BandwidthScheduleForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.bandwidthLocal);
            this.Controls.Add(this.bandwidthCloud);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.line);
            this.Controls.Add(this.ucWeekly);
            this.Controls.Add(this.timeDailyFrom);
            this.Controls.Add(this.timeDailyTill);
            this.Controls.Add(this.lblDailyFrom);
            this.Controls.Add(this.lblDailyTill);
            this.Name = "BandwidthScheduleForm";
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.lblDailyTill, 0);
            this.Controls.SetChildIndex(this.lblDailyFrom, 0);
            this.Controls.SetChildIndex(this.timeDailyTill, 0);
            this.Controls.SetChildIndex(this.timeDailyFrom, 0);
            this.Controls.SetChildIndex(this.ucWeekly, 0);
            this.Controls.SetChildIndex(this.line, 0);
            this.Controls.SetChildIndex(this.lblFrequency, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.bandwidthCloud, 0);
            this.Controls.SetChildIndex(this.bandwidthLocal, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
