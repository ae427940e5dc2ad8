using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Base.Schedule;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// When the plan runs: manually, once, daily, weekly on chosen days, or in real time (as files change).
    /// </summary>
    public class Schedule : WizardStep
    {
        private readonly RadioButton rbNone = new RadioButton { Name = "rbNone", Text = "No schedule (run manually)", Checked = true };
        private readonly RadioButton rbOnce = new RadioButton { Name = "rbOnce", Text = "Once at" };
        private readonly RadioButton rbDaily = new RadioButton { Name = "rbDaily", Text = "Daily" };
        private readonly RadioButton rbWeekly = new RadioButton { Name = "rbWeekly", Text = "Weekly on" };
        private readonly RadioButton rbRealtime = new RadioButton { Name = "rbRealtime", Text = "Real-time" };
        private readonly DateTimePicker dtpOnce = new DateTimePicker { Name = "dtpOnce", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" };
        private readonly DateTimePicker dtpTime = new DateTimePicker { Name = "dtpTime", Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true };
        private readonly CheckBox[] chkDays = new CheckBox[7];
        private readonly CheckBox chkForceMissed = new CheckBox { Name = "chkForceMissed", Text = "Run missed scheduled backup immediately" };
        private bool networkSources;

        public Schedule()
        {
            Title = "Schedule";
            Description = "Specify when the plan runs.";
            Place(rbNone, 12, 8, 300);
            Place(rbOnce, 12, 34, 100); Place(dtpOnce, 120, 34, 180);
            Place(rbDaily, 12, 60, 100);
            Controls.Add(new Label { Text = "at", Left = 310, Top = 62, Width = 20 });
            Place(dtpTime, 335, 60, 80);
            Place(rbWeekly, 12, 86, 100);
            for (int i = 0; i < 7; i++)
            {
                // The index follows DayOfWeek, so 0 is Sunday. Names and texts use the English
                // enum names, such as chkSunday and "Sun".
                chkDays[i] = new CheckBox { Name = "chk" + (DayOfWeek)i, Text = ((DayOfWeek)i).ToString().Substring(0, 3) };
                // The boxes are 50 px apart from x=120, so the seventh ends at 470.
                Place(chkDays[i], 120 + i * 50, 86, 50);
            }
            Place(rbRealtime, 12, 112, 300);
            Place(chkForceMissed, 12, 146, 400);
            UpdateControls();
        }

        private void Place(Control control, int x, int y, int width)
        {
            control.SetBounds(x, y, width, 22);
            Controls.Add(control);
            EventHandler changed = (s, e) => { UpdateControls(); OnChanged(); };
            if (control is CheckBox) ((CheckBox)control).CheckedChanged += changed;
            else if (control is RadioButton) ((RadioButton)control).CheckedChanged += changed;
            else ((DateTimePicker)control).ValueChanged += changed;
        }

        private void UpdateControls()
        {
            dtpOnce.Enabled = rbOnce.Checked;
            dtpTime.Enabled = rbDaily.Checked || rbWeekly.Checked;
            foreach (CheckBox day in chkDays)
                day.Enabled = rbWeekly.Checked;
        }

        public ScheduleSettings ScheduleObject
        {
            get
            {
                // Hour and minutes come from the time picker whatever recurrence is chosen.
                var schedule = new ScheduleSettings { Enabled = !rbNone.Checked, Hour = dtpTime.Value.Hour, Minutes = dtpTime.Value.Minute };
                // With no schedule, RecurType falls back to Daily; Enabled is what marks it as
                // off.
                schedule.RecurType = rbOnce.Checked ? RecurType.Once : rbWeekly.Checked ? RecurType.Weekly : rbRealtime.Checked ? RecurType.Realtime : RecurType.Daily;
                // The once date and the ticked week days are always written, even when another
                // recurrence is chosen.
                schedule.OnceDate = dtpOnce.Value;
                for (int i = 0; i < 7; i++)
                    if (chkDays[i].Checked)
                        schedule.WeekDays.Add((DayOfWeek)i);
                return schedule;
            }
            set
            {
                if (value == null)
                    return;
                // Each button is set in turn. A recurrence that matches none leaves only rbNone's
                // state.
                rbNone.Checked = !value.Enabled;
                rbOnce.Checked = value.Enabled && value.RecurType == RecurType.Once;
                rbDaily.Checked = value.Enabled && value.RecurType == RecurType.Daily;
                rbWeekly.Checked = value.Enabled && value.RecurType == RecurType.Weekly;
                rbRealtime.Checked = value.Enabled && value.RecurType == RecurType.Realtime;
                // Dates before the picker's minimum, such as DateTime.MinValue, are skipped
                // because the picker rejects them. The current value stays.
                if (value.OnceDate >= dtpOnce.MinDate)
                    dtpOnce.Value = value.OnceDate;
                // Today's date plus the stored time; only the time part is shown.
                dtpTime.Value = DateTime.Today.AddHours(value.Hour).AddMinutes(value.Minutes);
                for (int i = 0; i < 7; i++)
                    chkDays[i].Checked = value.WeekDays.Contains((DayOfWeek)i);
            }
        }

        public bool ForceMissed
        {
            get { return chkForceMissed.Checked; }
            set { chkForceMissed.Checked = value; }
        }

        public bool InstantBackupVisible
        {
            // This only hides the button. A checked hidden button still yields Realtime.
            set { rbRealtime.Visible = value; }
        }

        /// <summary>
        /// Real-time backup watches local disks only, so it is not offered for network sources.
        /// </summary>
        public void SetSourceOptions(bool shareFolderSelected, bool networkShareOrMappedSelected)
        {
            networkSources = shareFolderSelected || networkShareOrMappedSelected;
            // Disabling does not uncheck the button, so IsValid still rejects a real-time choice
            // kept from before.
            rbRealtime.Enabled = !networkSources;
            OnChanged();
        }

        public override bool IsValid
        {
            get
            {
                if (rbRealtime.Checked && networkSources)
                    return false;
                // A weekly schedule needs at least one day.
                if (rbWeekly.Checked)
                    return Array.Exists(chkDays, d => d.Checked);
                return true;
            }
        }

        public override string SummaryText
        {
            get { return "Schedule: " + (rbNone.Checked ? "no schedule" : ScheduleObject.ToString()); }
        }
    }
}
