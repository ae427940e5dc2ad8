using System;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Base.Schedule;

namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
    /// <summary>
    /// The simple recurring schedule of a database plan: a full backup every week on the start day, and optionally a
    /// differential and a transaction log backup every day, all at the start time.
    /// </summary>
    public class ScheduleSimple : WizardStep
    {
        /// <summary>
        /// The picker shows only weekday and time, but its date part still decides the weekday of
        /// the full backup.
        /// </summary>
        private readonly DateTimePicker dtpStart = new DateTimePicker { Name = "dtpStart", Format = DateTimePickerFormat.Custom, CustomFormat = "dddd HH:mm", Left = 200, Top = 10, Width = 160 };
        private readonly CheckBox chkDiff = new CheckBox { Name = "chkDiff", Text = "Differential backup every day", Left = 12, Top = 40, Width = 400, Checked = true };
        private readonly CheckBox chkTLog = new CheckBox { Name = "chkTLog", Text = "Transaction log backup every day", Left = 12, Top = 64, Width = 400, Checked = true };

        public ScheduleSimple()
        {
            Title = "Simple schedule";
            Description = "A weekly full backup, daily differential and transaction log backups.";
            Controls.AddRange(new Control[] { new Label { Text = "Full backup every week on:", Left = 12, Top = 13, Width = 185 }, dtpStart, chkDiff, chkTLog });
        }

        public DateTime DefaultStartTime
        {
            set { dtpStart.Value = value; }
        }

        public ScheduleSettings Schedule
        {
            // The full backup is always enabled. It runs on the weekday of the picker's date, so
            // that date must fall on the intended day.
            get { var s = Make(RecurType.Weekly, true); s.WeekDays.Add(dtpStart.Value.DayOfWeek); return s; }
        }

        public ScheduleSettings ScheduleDiff
        {
            get { return Make(RecurType.Daily, chkDiff.Checked); }
        }

        public ScheduleSettings ScheduleTLog
        {
            get { return Make(RecurType.Daily, chkTLog.Checked); }
        }

        private ScheduleSettings Make(RecurType type, bool enabled)
        {
            // All three schedules share the picker's hour and minute. OnceDate takes the whole
            // value, date included.
            return new ScheduleSettings { Enabled = enabled, RecurType = type, Hour = dtpStart.Value.Hour, Minutes = dtpStart.Value.Minute, OnceDate = dtpStart.Value };
        }

        public void SetScheduleSettings(ScheduleSettings full, ScheduleSettings diff, ScheduleSettings tlog)
        {
            // Moves forward from today, today included, to the first weekday of the full schedule;
            // for example, on a Wednesday with Friday first, the date becomes Friday, two days on.
            DateTime day = DateTime.Today;
            // With no weekdays the date stays today, and only the first weekday is used.
            while (full.WeekDays.Count > 0 && day.DayOfWeek != full.WeekDays[0])
                day = day.AddDays(1);
            dtpStart.Value = day.AddHours(full.Hour).AddMinutes(full.Minutes);
            // A null differential or log schedule leaves its box unchecked.
            chkDiff.Checked = diff != null && diff.Enabled;
            chkTLog.Checked = tlog != null && tlog.Enabled;
        }

        public override string SummaryText
        {
            get
            {
                var sb = new StringBuilder("\t" + string.Format(Properties.Resources.strSummaryRunFullBackup, Schedule) + Environment.NewLine);
                if (chkDiff.Checked)
                    sb.AppendLine("\t" + string.Format(Properties.Resources.strSummaryRunDiffBackup, ScheduleDiff));
                if (chkTLog.Checked)
                    sb.AppendLine("\t" + string.Format(Properties.Resources.strSummaryRunTLogBackup, ScheduleTLog));
                return sb.ToString();
            }
        }
    }
}
