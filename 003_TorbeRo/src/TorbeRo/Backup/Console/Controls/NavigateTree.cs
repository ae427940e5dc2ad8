using System.Windows.Forms;
using System.Drawing;

using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// Represents visual tree component to navigate between tasks.
    /// </summary>
    public partial class NavigateTree : TreeView
    {
        /// <summary>
        /// Create instance of NavigateTree class
        /// </summary>
        public NavigateTree()
        {
            InitializeComponent();
            // Custom painting is on at first and stays on only while the tree shows the single
            // missing account node.
            SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Handle OnPaint event to display hand cursor.
        /// </summary>
        /// <param name="e">
        /// PaintEventArgs instance.
        /// </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            #region choice

            // common usage
            if (Nodes.Count == 1 && Nodes[0].Text.Equals(Resources.strAccountNotSetted))
            {
                // A new underlined font is made on every paint and Font is replaced, which changes
                // the font for the whole tree.
                Font = new Font(Font.FontFamily, Font.Size, FontStyle.Underline);
                e.Graphics.DrawImage(
                        Resources.error,
                        Nodes[0].Bounds.Left + 1,
                        Nodes[0].Bounds.Top + 3,
                        16,
                        16);

                e.Graphics.DrawString(
                    Nodes[0].Text,
                    Font,
                    new SolidBrush(textColor),
                    new PointF(
                        // text location is 20 + <left node bounds>
                        Nodes[0].Bounds.Left + 20,
                        Nodes[0].Bounds.Top + 3
                        ));

            }
            else if (GetStyle(ControlStyles.UserPaint))
            {
                // Once the tree holds anything else, custom painting is switched off for good and
                // a native repaint is asked for once (under Mono that repaint comes back here).
                SetStyle(ControlStyles.UserPaint, false);
                Refresh();
            }

            #endregion

        }

        /// <summary>
        /// Disable hover action for node if needed
        /// </summary>
        /// <param name="a_tnhea">
        /// TreeNodeMouseHoverEventArgs instance.
        /// </param>
        protected override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs a_tnhea)
        {
            // The hand cursor marks the missing account node as clickable.
            if (Nodes.Count == 1 && Nodes[0].Text.Equals(Resources.strAccountNotSetted))
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
            base.OnNodeMouseHover(a_tnhea);
        }

        /// <summary>
        /// Unsubscribe hover events.
        /// </summary>
        /// <param name="a_e">
        /// Event arguments.
        /// </param>
        protected override void OnMouseLeave(System.EventArgs a_e)
        {
            Cursor = Cursors.Default;
            base.OnMouseLeave(a_e);
        }

        // set up node color
        private Color textColor = Color.Blue;

        /// <summary>
        /// Set up color when mouse down.
        /// </summary>
        /// <param name="a_mea">
        /// MouseEventArgs instance.
        /// </param>
        protected override void OnMouseDown(MouseEventArgs a_mea)
        {
            textColor = Color.DarkBlue;
            base.OnMouseDown(a_mea);
        }

        /// <summary>
        /// Set up default color when mouse up.
        /// </summary>
        /// <param name="a_mea">
        /// MouseEventArgs instance.
        /// </param>
        protected override void OnMouseUp(MouseEventArgs a_mea)
        {
            textColor = Color.Blue;
            base.OnMouseUp(a_mea);
        }
    }
}
