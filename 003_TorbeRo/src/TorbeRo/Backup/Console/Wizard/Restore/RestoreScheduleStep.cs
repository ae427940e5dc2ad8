using System;
using System.Windows.Forms;
using TorbeRo.Base.Schedule;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// When a kept restore plan runs: manually, once, or daily at a time; whether the storage is synchronized first and
    /// missed runs are made up at start.
    /// </summary>
    public class RestoreScheduleStep : Base.WizardStep
    {
        private readonly RadioButton rbNone = new RadioButton { Name = "rbNone", Text = "No schedule", Left = 12, Top = 10, Width = 300, Checked = true };
        private readonly RadioButton rbOnce = new RadioButton { Name = "rbOnce", Text = "Once at:", Left = 12, Top = 36, Width = 120 };
        private readonly DateTimePicker dtpOnce = new DateTimePicker { Name = "dtpOnce", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Left = 140, Top = 36, Width = 160 };
        private readonly RadioButton rbDaily = new RadioButton { Name = "rbDaily", Text = "Daily at:", Left = 12, Top = 62, Width = 120 };
        private readonly DateTimePicker dtpDaily = new DateTimePicker { Name = "dtpDaily", Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true, Left = 140, Top = 62, Width = 90 };
        private readonly CheckBox chkSync = new CheckBox { Name = "chkSync", Text = "Synchronize the repository before the restore", Left = 12, Top = 96, Width = 440 };
        private readonly CheckBox chkForceMissed = new CheckBox { Name = "chkForceMissed", Text = "Run a missed restore when the computer starts up", Left = 12, Top = 122, Width = 440 };
        /// <summary>
        /// The same object is returned and written back, so fields this page does not show keep the
        /// caller's values.
        /// </summary>
        private ScheduleSettings m_schedule = new ScheduleSettings();

        public RestoreScheduleStep()
        {
            Title = "Schedule";
            Description = "Specify when the restore plan runs.";
            Controls.AddRange(new Control[] { rbNone, rbOnce, dtpOnce, rbDaily, dtpDaily, chkSync, chkForceMissed });
        }

        public ScheduleSettings ScheduleObject
        {
            get
            {
                // With "No schedule", only Enabled changes here; the recurrence and times keep
                // their earlier values.
                m_schedule.Enabled = !rbNone.Checked;
                if (rbOnce.Checked)
                {
                    m_schedule.RecurType = RecurType.Once;
                    m_schedule.OnceDate = dtpOnce.Value;
                }
                else if (rbDaily.Checked)
                {
                    m_schedule.RecurType = RecurType.Daily;
                    m_schedule.Hour = dtpDaily.Value.Hour;
                    m_schedule.Minutes = dtpDaily.Value.Minute;
                }
                return m_schedule;
            }
            set
            {
                m_schedule = value ?? new ScheduleSettings();
                // A date at or below the picker's minimum, such as an unset DateTime, would make
                // the picker throw, so it is skipped and the picker keeps its date.
                if (m_schedule.OnceDate > DateTimePicker.MinimumDateTime)
                    dtpOnce.Value = m_schedule.OnceDate;
                // Only the time of day is used. For example, Hour 9 and Minutes 30 give today at
                // 09:30.
                dtpDaily.Value = DateTime.Today.AddHours(m_schedule.Hour).AddMinutes(m_schedule.Minutes);
                (!m_schedule.Enabled ? rbNone : m_schedule.RecurType == RecurType.Once ? rbOnce : rbDaily).Checked = true;
            }
        }

        public bool IsSynchronizeRepository { get { return chkSync.Checked; } set { chkSync.Checked = value; } }
        public bool ForceMissed { get { return chkForceMissed.Checked; } set { chkForceMissed.Checked = value; } }

        public override string SummaryText
        {
            // Reads the controls, not the held settings object.
            get { return "Schedule: " + (rbNone.Checked ? "none" : rbOnce.Checked ? "once at " + dtpOnce.Value.ToString("yyyy-MM-dd HH:mm") : "daily at " + dtpDaily.Value.ToString("HH:mm")); }
        }
    }
}
