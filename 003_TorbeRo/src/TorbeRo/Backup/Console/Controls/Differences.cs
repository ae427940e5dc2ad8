using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Engine;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// A bar chart of a file: either its changed pages (Pages, out of SelectedBlocksCount pages) or its upload parts
    /// (Items, placed by offset within LayoutWidth bytes; changed parts filled).
    /// </summary>
    public class Differences : UserControl
    {
        public Differences()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
        }

        public uint SelectedBlocksCount { get; set; }
        public List<PageDifference> Pages { get; set; }
        public List<RemoteItem> Items { get; set; }
        public long LayoutWidth { get; set; }

        /// <summary>
        /// Drawn in the colour of protected (already stored) data.
        /// </summary>
        public bool IsProtected { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Brush brush = IsProtected ? Brushes.SteelBlue : Brushes.OrangeRed;
            if (Pages != null && SelectedBlocksCount > 0)
            {
                foreach (PageDifference page in Pages)
                {
                    float x = (float)page.PageIndex * Width / SelectedBlocksCount;
                    e.Graphics.FillRectangle(brush, x, 0, System.Math.Max(1f, (float)Width / SelectedBlocksCount), Height);
                }
            }
            if (Items != null && LayoutWidth > 0)
            {
                foreach (RemoteItem item in Items)
                {
                    float x = (float)item.Offset * Width / LayoutWidth, w = System.Math.Max(1f, (float)item.Length * Width / LayoutWidth);
                    e.Graphics.FillRectangle(brush, x, 0, w, Height);
                    e.Graphics.DrawRectangle(Pens.Black, x, 0, w, Height - 1);
                }
            }
        }
    }
}
