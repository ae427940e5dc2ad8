using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// A speed limit in KB/s, or none ("Unlimited"); the limit box starts at DefaultMaxSpeed.
    /// </summary>
    public class BandwidthFlatControl : UserControl
    {
        private readonly CheckBox chkUnlimited = new CheckBox { Text = "Unlimited", Name = "chkUnlimited", Left = 0, Top = 2, Width = 90 };
        /// <summary>
        /// Decimal places default to 0, so Value always holds a whole number.
        /// </summary>
        private readonly NumericUpDown numSpeed = new NumericUpDown { Name = "numSpeed", Left = 95, Top = 0, Width = 90, Minimum = 1, Maximum = 10000000 };
        private readonly Label lblUnit = new Label { Text = "KB/s", Left = 190, Top = 3, AutoSize = true };

        public BandwidthFlatControl()
        {
            Height = 24;
            // The limit box can only be edited while Unlimited is unchecked.
            chkUnlimited.CheckedChanged += (s, e) => numSpeed.Enabled = !chkUnlimited.Checked;
            Controls.AddRange(new Control[] { chkUnlimited, numSpeed, lblUnit });
        }

        public bool Unlimited
        {
            get { return chkUnlimited.Checked; }
            set { chkUnlimited.Checked = value; }
        }

        public long MaxSpeed
        {
            get { return (long)numSpeed.Value; }
            // NumericUpDown throws on a value outside its range, so the value is clamped first: 0
            // becomes 1, and 20,000,000 becomes 10,000,000.
            set { numSpeed.Value = System.Math.Max(numSpeed.Minimum, System.Math.Min(numSpeed.Maximum, value)); }
        }

        /// <summary>
        /// This is the same value as MaxSpeed, so setting one changes the other.
        /// </summary>
        public long DefaultMaxSpeed
        {
            get { return MaxSpeed; }
            set { MaxSpeed = value; }
        }
    }
}
