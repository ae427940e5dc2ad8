using System;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// Retention of file versions: how many to keep, how old they may get, whether the last one goes too, and
    /// how long a purge waits.
    /// </summary>
    public class PurgeOptions : UserControl
    {
        private static readonly string[] Units = { "day(s)", "week(s)", "month(s)" };
        private static readonly int[] UnitDays = { 1, 7, 30 };
        private readonly CheckBox chkVersions = new CheckBox { Text = "Keep number of versions", Name = "chkVersions" };
        private readonly NumericUpDown udVersions = new NumericUpDown { Minimum = 1, Maximum = 100000, Value = 3, Name = "udVersions" };
        private readonly CheckBox chkAge = new CheckBox { Text = "Delete versions older than", Name = "chkAge" };
        private readonly NumericUpDown udAge = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 1, Name = "udAge" };
        private readonly ComboBox cmbAge = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "cmbAge" };
        private readonly CheckBox chkDeleteLast = new CheckBox { Text = "Delete the last version too", Name = "chkDeleteLast" };
        private readonly CheckBox chkDelay = new CheckBox { Text = "Delay purge for", Name = "chkDelay" };
        private readonly NumericUpDown udDelay = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 1, Name = "udDelay" };
        private readonly ComboBox cmbDelay = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "cmbDelay" };

        public event EventHandler ValueChanged;

        public PurgeOptions()
        {
            cmbAge.Items.AddRange(Units);
            cmbDelay.Items.AddRange(Units);
            cmbAge.SelectedIndex = cmbDelay.SelectedIndex = 0;
            Place(chkVersions, 0, 0, 200); Place(udVersions, 210, 0, 70);
            Place(chkAge, 0, 26, 200); Place(udAge, 210, 26, 70); Place(cmbAge, 290, 26, 90);
            Place(chkDeleteLast, 20, 52, 260);
            Place(chkDelay, 0, 78, 200); Place(udDelay, 210, 78, 70); Place(cmbDelay, 290, 78, 90);
            Height = 104;
            UpdateEnabled();
        }

        private void Place(Control control, int x, int y, int width)
        {
            control.SetBounds(x, y, width, 22);
            Controls.Add(control);
            EventHandler changed = (s, e) => { UpdateEnabled(); if (ValueChanged != null) ValueChanged(this, EventArgs.Empty); };
            if (control is CheckBox) ((CheckBox)control).CheckedChanged += changed;
            else if (control is NumericUpDown) ((NumericUpDown)control).ValueChanged += changed;
            else ((ComboBox)control).SelectedIndexChanged += changed;
        }

        private void UpdateEnabled()
        {
            udVersions.Enabled = chkVersions.Checked;
            udAge.Enabled = cmbAge.Enabled = chkDeleteLast.Enabled = chkAge.Checked;
            udDelay.Enabled = cmbDelay.Enabled = chkDelay.Checked;
        }

        private static TimeSpan Get(CheckBox check, NumericUpDown number, ComboBox unit, TimeSpan none)
        {
            return check.Checked ? TimeSpan.FromDays((double)number.Value * UnitDays[unit.SelectedIndex]) : none;
        }

        private static void Set(TimeSpan value, CheckBox check, NumericUpDown number, ComboBox unit, TimeSpan none)
        {
            check.Checked = value != none && value != TimeSpan.Zero;
            if (!check.Checked)
                return;
            int days = Math.Max(1, (int)value.TotalDays);
            int i = days % 30 == 0 ? 2 : days % 7 == 0 ? 1 : 0;
            unit.SelectedIndex = i;
            number.Value = Math.Min(number.Maximum, days / UnitDays[i]);
        }

        /// <summary>
        /// int.MaxValue keeps all versions.
        /// </summary>
        public int NumberOfVersions
        {
            get { return chkVersions.Checked ? (int)udVersions.Value : int.MaxValue; }
            set
            {
                chkVersions.Checked = value != int.MaxValue;
                if (chkVersions.Checked)
                    udVersions.Value = Math.Max(udVersions.Minimum, Math.Min(udVersions.Maximum, value));
            }
        }

        /// <summary>
        /// TimeSpan.MaxValue keeps versions of any age.
        /// </summary>
        public TimeSpan RetentionTime
        {
            get { return Get(chkAge, udAge, cmbAge, TimeSpan.MaxValue); }
            set { Set(value, chkAge, udAge, cmbAge, TimeSpan.MaxValue); }
        }

        public TimeSpan RetentionDelay
        {
            get { return Get(chkDelay, udDelay, cmbDelay, TimeSpan.Zero); }
            set { Set(value, chkDelay, udDelay, cmbDelay, TimeSpan.Zero); }
        }

        public bool RetentionDeleteLastVersion
        {
            get { return chkDeleteLast.Checked; }
            set { chkDeleteLast.Checked = value; }
        }

        public bool ShowDelayPurge
        {
            set { chkDelay.Visible = udDelay.Visible = cmbDelay.Visible = value; }
        }

        public decimal FileVersionAgeNum { get { return udAge.Value; } }
        public string FileVersionAge { get { return (string)cmbAge.SelectedItem; } }
        public decimal RetentionDelayNum { get { return udDelay.Value; } }
        public string RetentionDelayMeasure { get { return (string)cmbDelay.SelectedItem; } }
    }
}
