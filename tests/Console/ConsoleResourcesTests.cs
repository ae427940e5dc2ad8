using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Schedule.Recurrence;
using Xunit;

namespace TorbeRo.Tests.Console
{
    public class ConsoleResourcesTests
    {
        [UiFact]
        public void TheConsoleResourcesLoadUnderMono()
        {
            // The product icon is read through the console's Properties.Resources.
            Assert.Equal(32, TorbeRo.Backup.Product.Resources.MainIcon.Width);

            // The base name must match the embedded resource name. ListViewItemComparer only
            // serves to locate the console assembly.
            var resources = new ResourceManager("TorbeRo.Backup.Console.Properties.Resources", typeof(ListViewItemComparer).Assembly);
            var bitmap = Assert.IsType<Bitmap>(resources.GetObject("error_32"));
            Assert.Equal(32, bitmap.Width);
            Assert.Equal("Next run at 10:00 on 1/2/2030", string.Format(resources.GetString("strNextRunTime"), "10:00", "1/2/2030"));
        }

        [UiFact]
        public void ADesignerControlLaysOutFromItsResources()
        {
            using (var weekly = new Weekly())
            {
                var days = weekly.Controls.Cast<Control>().ToList();
                // Seven distinct Top values show that the day boxes took their positions from the
                // resources instead of all staying at 0.
                Assert.Equal(7, days.Select(c => c.Top).Distinct().Count());
                Assert.All(days, c => Assert.False(string.IsNullOrEmpty(c.Text)));
            }
        }
    }
}
