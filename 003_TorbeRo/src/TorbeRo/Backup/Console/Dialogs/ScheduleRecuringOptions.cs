using System;
using System.Windows.Forms;
using TorbeRo.Base.Schedule;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Edits a recurring schedule in place (on OK): daily, weekly on chosen days, or monthly on a day, at a time.
    /// </summary>
    public class ScheduleRecuringOptions : Form
    {
        private readonly ComboBox cmbRecur = new ComboBox { Name = "cmbRecur", DropDownStyle = ComboBoxStyle.DropDownList, Left = 120, Top = 12, Width = 150 };
        private readonly DateTimePicker dtpTime = new DateTimePicker { Name = "dtpTime", Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true, Left = 120, Top = 40, Width = 80 };
        private readonly NumericUpDown udDay = new NumericUpDown { Name = "udDay", Minimum = 1, Maximum = 31, Left = 120, Top = 68, Width = 60 };
        private readonly CheckBox[] chkDays = new CheckBox[7];
        private ScheduleSettings m_schedule;

        public ScheduleRecuringOptions()
        {
            Text = "Schedule";
            Size = new System.Drawing.Size(480, 200);
            // The items are RecurType values themselves, so Apply casts SelectedItem straight
            // back.
            cmbRecur.Items.AddRange(new object[] { RecurType.Daily, RecurType.Weekly, RecurType.DayOfMonth });
            cmbRecur.SelectedIndex = 0;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 290, Top = 130 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 375, Top = 130 };
            Controls.AddRange(new Control[] { new Label { Text = "Repeat:", Left = 12, Top = 15 }, cmbRecur,
                new Label { Text = "At:", Left = 12, Top = 43 }, dtpTime, new Label { Text = "Day of month:", Left = 12, Top = 71 }, udDay, ok, cancel });
            for (int i = 0; i < 7; i++)
            {
                // DayOfWeek counts from Sunday as 0. The text is the first three letters of the
                // enum name, for example "Sun".
                chkDays[i] = new CheckBox { Name = "chk" + (DayOfWeek)i, Text = ((DayOfWeek)i).ToString().Substring(0, 3), Left = 12 + i * 60, Top = 98, Width = 58 };
                Controls.Add(chkDays[i]);
            }
            // Apply runs on Click, before the dialog closes. Schedule must be set before the
            // dialog is shown.
            ok.Click += (s, e) => Apply();
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public ScheduleSettings Schedule
        {
            set
            {
                m_schedule = value;
                // Any other RecurType is shown as Daily, and OK then saves it as Daily.
                cmbRecur.SelectedItem = value.RecurType == RecurType.Weekly || value.RecurType == RecurType.DayOfMonth ? value.RecurType : RecurType.Daily;
                // Only the time part matters. For example, Hour 7 and Minutes 30 show 07:30.
                dtpTime.Value = DateTime.Today.AddHours(value.Hour).AddMinutes(value.Minutes);
                // Clamped because the NumericUpDown rejects values outside 1–31. For example, 0
                // shows as 1 and 40 as 31.
                udDay.Value = Math.Max(1, Math.Min(31, value.DayOfMonth));
                for (int i = 0; i < 7; i++)
                    chkDays[i].Checked = value.WeekDays.Contains((DayOfWeek)i);
            }
        }

        private void Apply()
        {
            m_schedule.RecurType = (RecurType)cmbRecur.SelectedItem;
            m_schedule.Hour = dtpTime.Value.Hour;
            m_schedule.Minutes = dtpTime.Value.Minute;
            m_schedule.DayOfMonth = (int)udDay.Value;
            // The week days are replaced, not merged. All fields are written whatever the repeat
            // kind is.
            m_schedule.WeekDays.Clear();
            for (int i = 0; i < 7; i++)
                if (chkDays[i].Checked)
                    m_schedule.WeekDays.Add((DayOfWeek)i);
        }
    }
}
