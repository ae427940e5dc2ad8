using System;
using System.Windows.Forms;
using TorbeRo.Base.Schedule;

namespace TorbeRo.Backup.Console.Controls.Schedule
{
    /// <summary>
    /// A check box that turns a recurring schedule on, with how often (daily, weekly on the start day, monthly on its
    /// date) and at what time it runs.
    /// </summary>
    public class RecurringScheduleControl : UserControl
    {
        private readonly CheckBox checkBox = new CheckBox { Name = "checkBox", Left = 0, Top = 0, Width = 200 };
        private readonly ComboBox cmbRecur = new ComboBox { Name = "cmbRecur", DropDownStyle = ComboBoxStyle.DropDownList, Left = 200, Top = 0, Width = 110 };
        private readonly DateTimePicker dtpTime = new DateTimePicker { Name = "dtpTime", Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true, Left = 320, Top = 0, Width = 80 };
        private ScheduleSettings m_schedule = new ScheduleSettings { RecurType = RecurType.Daily };

        public event EventHandler Changed;

        public RecurringScheduleControl()
        {
            Height = 26;
            Width = 420;
            cmbRecur.Items.AddRange(new object[] { RecurType.Daily, RecurType.Weekly, RecurType.DayOfMonth });
            cmbRecur.SelectedIndex = 0;
            Controls.AddRange(new Control[] { checkBox, cmbRecur, dtpTime });
            checkBox.CheckedChanged += OnValueChanged;
            cmbRecur.SelectedIndexChanged += OnValueChanged;
            dtpTime.ValueChanged += OnValueChanged;
        }

        public bool CheckBoxChecked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        public string CheckBoxText
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }

        /// <summary>
        /// The schedule, enabled while the box is ticked; a null one is shown unticked.
        /// </summary>
        public ScheduleSettings Schedule
        {
            get
            {
                m_schedule.Enabled = checkBox.Checked;
                m_schedule.RecurType = (RecurType)cmbRecur.SelectedItem;
                m_schedule.Hour = dtpTime.Value.Hour;
                m_schedule.Minutes = dtpTime.Value.Minute;
                DateTime start = DateTime.Today.AddHours(m_schedule.Hour).AddMinutes(m_schedule.Minutes);
                if (m_schedule.WeekDays.Count == 0)
                    m_schedule.WeekDays.Add(start.DayOfWeek);
                if (m_schedule.DayOfMonth == 0)
                    m_schedule.DayOfMonth = start.Day;
                return m_schedule;
            }
            set
            {
                m_schedule = value ?? new ScheduleSettings { RecurType = RecurType.Daily };
                checkBox.Checked = value != null && value.Enabled;
                cmbRecur.SelectedItem = m_schedule.RecurType == RecurType.Weekly || m_schedule.RecurType == RecurType.DayOfMonth ? m_schedule.RecurType : RecurType.Daily;
                dtpTime.Value = DateTime.Today.AddHours(m_schedule.Hour).AddMinutes(m_schedule.Minutes);
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            cmbRecur.Enabled = dtpTime.Enabled = checkBox.Checked;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
