using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Base.Schedule;

namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
    /// <summary>
    /// When a database plan runs: manually, once at a time, or on a simple or an advanced recurring schedule (the
    /// pages after this one); missed runs may be run at the next start.
    /// </summary>
    public class ScheduleOptions : WizardStep
    {
        private readonly RadioButton rbNone = new RadioButton { Name = "rbNone", Text = "No schedule", Left = 12, Top = 10, Width = 300, Checked = true };
        private readonly RadioButton rbOnce = new RadioButton { Name = "rbOnce", Text = "Once at:", Left = 12, Top = 34, Width = 120 };
        private readonly DateTimePicker dtpOnce = new DateTimePicker { Name = "dtpOnce", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Left = 140, Top = 34, Width = 160 };
        private readonly RadioButton rbSimple = new RadioButton { Name = "rbSimple", Text = "Recurring (simple)", Left = 12, Top = 58, Width = 300 };
        private readonly RadioButton rbAdvanced = new RadioButton { Name = "rbAdvanced", Text = "Recurring (advanced)", Left = 12, Top = 82, Width = 300 };
        private readonly CheckBox chkForceMissed = new CheckBox { Name = "chkForceMissed", Text = "Run missed scheduled backup immediately when computer starts up", Left = 12, Top = 116, Width = 440 };
        private ScheduleSettings m_schedule = new ScheduleSettings();

        public event EventHandler OnIsRecurringSelected;

        public ScheduleOptions()
        {
            Title = "Schedule";
            Description = "Specify when the plan runs.";
            Controls.AddRange(new Control[] { rbNone, rbOnce, dtpOnce, rbSimple, rbAdvanced, chkForceMissed });
            foreach (RadioButton rb in new[] { rbNone, rbOnce, rbSimple, rbAdvanced })
                rb.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) OnIsRecurringSelected?.Invoke(this, EventArgs.Empty); };
        }

        /// <summary>
        /// The plan's schedule as this page sets it: off, or once at the chosen time (a recurring one is taken from the
        /// next pages; its StopAfter is kept).
        /// </summary>
        public ScheduleSettings ScheduleObject
        {
            get
            {
                m_schedule.Enabled = !rbNone.Checked;
                if (rbOnce.Checked)
                {
                    m_schedule.RecurType = RecurType.Once;
                    m_schedule.OnceDate = dtpOnce.Value;
                }
                return m_schedule;
            }
            set
            {
                m_schedule = value;
                if (value.OnceDate > DateTimePicker.MinimumDateTime)
                    dtpOnce.Value = value.OnceDate;
                (value.Enabled && value.RecurType == RecurType.Once ? rbOnce : rbNone).Checked = true;
            }
        }

        public bool IsSimpleRecurring
        {
            get { return rbSimple.Checked; }
            set { rbSimple.Checked = value; }
        }

        public bool IsAdvancedRecurring
        {
            get { return rbAdvanced.Checked; }
            set { rbAdvanced.Checked = value; }
        }

        public bool ForceMissed
        {
            get { return chkForceMissed.Checked; }
            set { chkForceMissed.Checked = value; }
        }
    }
}
