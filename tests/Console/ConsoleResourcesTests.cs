using System.Drawing;
using System.Resources;
using Xunit;

namespace TorbeRo.Tests.Console
{
    public class ConsoleResourcesTests
    {
        [Fact]
        public void TheConsoleResourcesLoadUnderMono()
        {
            // The product icon is read through the console's Properties.Resources.
            Assert.Equal(32, TorbeRo.Backup.Product.Resources.MainIcon.Width);

            var resources = new ResourceManager("TorbeRo.Backup.Console.Properties.Resources", typeof(ListViewItemComparer).Assembly);
            var bitmap = Assert.IsType<Bitmap>(resources.GetObject("error_32"));
            Assert.Equal(32, bitmap.Width);
            Assert.Equal("Next run at 10:00 on 1/2/2030", string.Format(resources.GetString("strNextRunTime"), "10:00", "1/2/2030"));
        }
    }
}
