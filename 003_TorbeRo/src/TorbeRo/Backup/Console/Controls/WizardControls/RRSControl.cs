/*
 * Exposes the checked state of a single check box, shown next to a tooltip icon, through IsChecked
 * and SetChecked.
 */
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Controls.WizardControls
{
    public partial class RRSControl : UserControl
    {
        public RRSControl()
        {
            InitializeComponent();
        }

        public bool IsChecked()
        {
            return rrsCheckBox.Checked;
        }

        public void SetChecked(bool rrs)
        {
            rrsCheckBox.Checked = rrs;
        }
    }
}
