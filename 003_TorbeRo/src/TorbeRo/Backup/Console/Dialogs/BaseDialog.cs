/*
 * Base dialog form with an OK and Cancel button panel. At run time, but not in the designer, it
 * sets the window icon from ErrorReporter.
 */
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Dialogs
{
    public partial class BaseDialog : Form
    {
        public BaseDialog()
        {
            InitializeComponent();

            if (!BackgroundLauncher.IsDesignMode)
            {
                Icon = ErrorReporter.GetIcon();
            }
        }
    }
}
