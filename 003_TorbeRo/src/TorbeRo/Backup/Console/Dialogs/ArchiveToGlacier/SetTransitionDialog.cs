/*
 * Lets the user choose a number of transition days and optionally save it as the stored default.
 * Setting Days to -1 loads the stored default and ticks the default box. Other values are clamped
 * to the numeric box's range. Pressing OK saves the value as the default when the box is ticked.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs.ArchiveToGlacier
{
    [Obfuscation]
    public partial class SetTransitionDialog : BaseDialog
    {
        public int Days
        {
            get { return (int)numTransitionDays.Value; }
            set
            {
                if (value == -1)
                {
                    numTransitionDays.Value = AppOptionsStore.GetSettings().DefaultTransitionDays;
                    chkSetDefault.Checked = true;
                    return;
                }

                // Clamps the value to the box's range. For example, 20000000 is stored as the
                // 10000000 maximum.
                int safitySetValue = Math.Max((int) numTransitionDays.Minimum, value);
                safitySetValue = Math.Min((int) numTransitionDays.Maximum, safitySetValue);
                numTransitionDays.Value = safitySetValue;

                // This only ever ticks the box and never unticks it, so an earlier tick stays when
                // a non-default value is set.
                if (safitySetValue == AppOptionsStore.GetSettings().DefaultTransitionDays)
                {
                    chkSetDefault.Checked = true;
                }
            }
        }

        public SetTransitionDialog()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Closing the dialog relies on the OK button's DialogResult. This handler only saves
            // the default.
            if (chkSetDefault.Checked)
            {
                AppOptionsStore.GetSettings().DefaultTransitionDays = Days;
                AppOptionsStore.Save();
            }
        }
    }
}
