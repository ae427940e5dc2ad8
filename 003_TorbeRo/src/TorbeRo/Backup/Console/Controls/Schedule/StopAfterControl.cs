using System;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls.Schedule
{
    /// <summary>
    /// "Stop the run if it lasts longer than" hours and minutes; TimeSpan.MaxValue when unticked.
    /// </summary>
    public class StopAfterControl : UserControl
    {
        private readonly CheckBox chkStop = new CheckBox { Text = "Stop the plan if it runs longer than", Name = "chkStop" };
        private readonly NumericUpDown udHours = new NumericUpDown { Name = "udHours" };
        private readonly NumericUpDown udMinutes = new NumericUpDown { Maximum = 59, Name = "udMinutes" };

        public event EventHandler Changed;

        public StopAfterControl()
        {
            chkStop.SetBounds(0, 0, 230, 22);
            udHours.SetBounds(235, 0, 60, 22);
            udMinutes.SetBounds(300, 0, 50, 22);
            Controls.AddRange(new Control[] { chkStop, udHours, udMinutes });
            Height = 24;
            chkStop.CheckedChanged += OnChanged;
            udHours.ValueChanged += OnChanged;
            udMinutes.ValueChanged += OnChanged;
            OnChanged(null, EventArgs.Empty);
        }

        private void OnChanged(object sender, EventArgs e)
        {
            udHours.Enabled = udMinutes.Enabled = chkStop.Checked;
            if (sender != null && Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public bool CheckBoxEnabled
        {
            get { return chkStop.Enabled; }
            set { chkStop.Enabled = value; }
        }

        public bool Checked
        {
            get { return chkStop.Checked; }
            set { chkStop.Checked = value; }
        }

        public decimal MaxHours
        {
            get { return udHours.Maximum; }
            set { udHours.Maximum = value; }
        }

        public decimal MaxMinutes
        {
            get { return udMinutes.Maximum; }
            set { udMinutes.Maximum = value; }
        }

        public TimeSpan StopAfter
        {
            get { return chkStop.Checked ? new TimeSpan((int)udHours.Value, (int)udMinutes.Value, 0) : TimeSpan.MaxValue; }
            set
            {
                chkStop.Checked = value != TimeSpan.MaxValue && value != TimeSpan.Zero;
                if (!chkStop.Checked)
                    return;
                udHours.Value = Math.Min(udHours.Maximum, (int)value.TotalHours);
                udMinutes.Value = value.Minutes;
            }
        }
    }
}
