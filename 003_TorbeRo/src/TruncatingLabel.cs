/*
 * Label that paints its own text and, on each Text change, works out a shorter display string that
 * fits the width. The full text is used if it fits. Otherwise, when the last backslash segment
 * alone is too wide, characters are cut from its middle. Failing both, whole segments are removed
 * from the middle outward and an ellipsis is inserted. OnPaint draws only the stored displayText,
 * so it depends on OnTextChanged having run; hovering shows the full Text in a tooltip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

public class TruncatingLabel : Label
{
    string displayText;
    private System.ComponentModel.IContainer components;
    private ToolTip toolTip1;

    public TruncatingLabel()
    {
        InitializeComponent();
        // Turning AutoSize off keeps a fixed width for the text to be fitted into.
        AutoSize = false;
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        // Nothing is measured or shortened here; displayText must already be set.
        pe.Graphics.DrawString(displayText, Font, new SolidBrush(ForeColor), 0, 0);
    }


    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        using (System.Drawing.Graphics gr = CreateGraphics())
        {
            SizeF size = gr.MeasureString(Text, Font);
            if (size.Width <= Width)
            {
                displayText = Text;
                Invalidate();
                return;
            }

            // Leading backslashes and trailing whitespace are removed before any shortening.
            if (Text.StartsWith(@"\"))
            {
                Text = Text.TrimStart(new char[] { '\\' });
                Text = Text.TrimEnd();
            }
            string handledString = PathUtil2.GetFileName(Text);
            size = gr.MeasureString(handledString, Font);
            // Even the last segment alone is too wide, so characters are cut from its middle
            // instead.
            if (size.Width > Width)
            {

                displayText = Text;
                // Names under 5 characters are not cut and the full Text is shown.
                if (handledString.Length < 5) {
                    Invalidate();
                    return;
                }

                SizeF three = gr.MeasureString("...", Font);
                int j = handledString.Length / 2;
                // Removes the middle character on each step, checking after every removal, until
                // the name plus "..." fits; j keeps the last cut point for the ellipsis. For
                // "abcdefgh", 'e' and then 'd' go, giving "abc...fgh".
                while (size.Width + three.Width - 1 > Width) {
                    int i = handledString.Length / 2;
                    handledString = handledString.Remove(i, 1);
                    j = i;
                    size = gr.MeasureString(handledString, Font);
                    if (size.Width + three.Width - 1 < Width) {
                        displayText = handledString;
                        break;
                    }
                    i = handledString.Length / 2;
                    handledString = handledString.Remove(i, 1);
                    j = i;
                    size = gr.MeasureString(handledString, Font);
                    if (size.Width + three.Width - 1 < Width) {
                        displayText = handledString;
                        break;
                    }
                }
                displayText = displayText.Insert(j, "...");
                Invalidate();
                return;
            }
            string[] arr = Text.Split(new char[] { '\\' });
            handledString = Text.Clone() as string;
            int index = 1;
            int count = arr.Length / 2;
            int all;
            // Segments are removed from the middle outward, one side then the other, each leaving
            // its backslashes so that counting them still finds later segments. With 5 segments
            // count is 2 and the order is 2, 1, 3, 0. handledString keeps the earlier removals.
            for (int i = 0; i <= count; i++)
            {
                // all is index modulo 2; on odd passes after the first, i is held back so that
                // each distance is used on both sides.
                Math.DivRem(index, 2, out all);
                if (all != 0 && i > 0)
                    i--;
                int first = all != 0 ? count + i : count - i;
                int second = 0;
                // second ends on the first-th backslash, searching from position 1, and removal
                // starts just after it.
                for (int j = 0; j < first; ++j)
                    second = handledString.IndexOf(@"\", second + 1);
                if (first == 0) {
                    handledString = handledString.Remove(0, arr[first].Length);
                } else if (first < arr.Length - 1){
                    handledString = handledString.Remove(second + 1, arr[first].Length);
                }
                // The last segment, the file name that fitted above, is kept; the first segment
                // is dropped at its own step.
                string dd = InsertEllipsis(handledString);
                size = gr.MeasureString(dd, Font);
                if (size.Width < Width)
                {
                    displayText = dd;
                    Invalidate();
                    return;
                }
                index++;
            }
            // Nothing fitted: the shortest form tried is shown.
            displayText = InsertEllipsis(handledString);
            Invalidate();
        }
    }

    /// <summary>
    /// Removes the character after each '$', then inserts "..." after the first ')', or at the
    /// start when there is none: "a$bc)d" becomes "a$c)...d".
    /// </summary>
    private static string InsertEllipsis(string source)
    {
        int i = source.IndexOf(@"$");
        while (i >= 0)
        {
            source = source.Remove(i + 1, 1);
            i = source.IndexOf(@"$", i + 1);
        }
        i = source.IndexOf(@")");
        source = source.Insert(i + 1, "...");
        return source;
    }

    /// <summary>
    /// Shows the full Text, not the shortened displayText.
    /// </summary>
    void OnMouseHover(object sender, EventArgs e)
    {
        toolTip1.Show(Text, this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The ToolTip belongs to components, so Dispose releases it.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        toolTip1 = new ToolTip(components);
        SuspendLayout();
        MouseHover += new EventHandler(OnMouseHover);
        ResumeLayout(false);
    }
}
