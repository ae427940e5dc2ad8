using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls.Buttons
{
    /// <summary>
    /// A picture button: one image each for normal, hovered, pressed and disabled, with its text drawn
    /// at TextLocation.
    /// </summary>
    public class BigRoundButton : Control
    {
        private Bitmap m_normal, m_over, m_pressed, m_disabled;
        private bool m_hover, m_down;

        public event SelectionChangedEventHandler ButtonClick;

        public string BackToolTip { get; set; }
        public Color BottomColor { get; set; }
        public Color TopColor { get; set; }
        public Point TextLocation { get; set; }

        public BigRoundButton()
        {
            // Double buffering avoids flicker from the Invalidate called on every mouse state
            // change.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public void InitImages(Bitmap normal, Bitmap over, Bitmap pressed, Bitmap disabled)
        {
            m_normal = normal;
            m_over = over;
            m_pressed = pressed;
            m_disabled = disabled;
            Invalidate();
        }

        public void InitImages(Bitmap image)
        {
            // The one image serves as both normal and disabled. Hover and pressed keep any earlier
            // images, otherwise they also use this one.
            InitImages(image, m_over ?? image, m_pressed ?? image, image);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Disabled wins over pressed, and pressed over hover. A null image leaves only the
            // text drawn.
            Bitmap image = !Enabled ? m_disabled : m_down ? m_pressed : m_hover ? m_over : m_normal;
            if (image != null)
            {
                // The image is drawn at its own size, not scaled to the control.
                e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, TextLocation, ForeColor);
        }

        protected override void OnMouseEnter(EventArgs e) { m_hover = true; Invalidate(); base.OnMouseEnter(e); }
        /// <summary>
        /// Leaving also clears the pressed state, so releasing outside the button does not leave
        /// the pressed image showing.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) { m_hover = m_down = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { m_down = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { m_down = false; Invalidate(); base.OnMouseUp(e); }

        protected override void OnClick(EventArgs e)
        {
            // Click handlers run first, then ButtonClick.
            base.OnClick(e);
            ButtonClick?.Invoke(this, new ButtonClickEventArgs());
        }
    }
}
