using System.Windows.Forms;
using Xunit;

namespace TorbeRo.Tests.Console
{
    public class ListViewItemComparerTests
    {
        [UiFact]
        public void SortsByTheChosenColumnIgnoringCaseAndHonoursTheDirection()
        {
            var a = new ListViewItem(new[] { "x", "apple" });
            var b = new ListViewItem(new[] { "y", "Banana" });
            var comparer = new ListViewItemComparer { SortColumn = 1 };

            // With no sort direction set, the comparer reports the items as equal.
            Assert.Equal(0, comparer.Compare(a, b));
            comparer.SortDirection = SortOrder.Ascending;
            // "apple" sorts before "Banana" only when case is ignored.
            Assert.True(comparer.Compare(a, b) < 0);
            comparer.SortDirection = SortOrder.Descending;
            Assert.True(comparer.Compare(a, b) > 0);
        }
    }
}
