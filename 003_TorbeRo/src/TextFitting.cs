/*
 * Shortens text to fit a control's width by keeping its start, its end or both, and joining them
 * with an ellipsis marker. Width is measured with TextRenderer, using the control's font. In path
 * mode, the root and file name are kept and only the folder part is shortened.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal static class TextFitting
{
  private static readonly string Ellipsis = "\\..\\";
  private static Regex LeadingSeparators = new Regex(@"^\\+");
  private static Regex TrailingSeparators = new Regex(@"\\+$");

  /// <summary>
  /// A Graphics object is created and disposed on each call, so repeated measuring has a per-call
  /// cost.
  /// </summary>
  public static int MeasureTextWidth(string text, Control control)
  {
    int result;
    using (Graphics graphics = control.CreateGraphics())
    {
      result = TextRenderer.MeasureText(graphics, text, control.Font).Width;
    }
    return result;
  }

  public static string TruncateText(string text, Control control, TruncateFlags flags)
  {
    if (string.IsNullOrEmpty(text))
    {
      return string.Empty;
    }
    // KeepStart and KeepEnd choose which ends are kept; when both are clear, the text is returned
    // as it is.
    if ((flags & TruncateFlags.KeepBoth) == 0)
    {
      return text;
    }
    if (control == null)
    {
      // Only reached when shortening could be needed, because empty text and clear flags return
      // earlier.
      throw new ArgumentNullException("you must specify target control if using WidthMode");
    }
    string result;
    using (Graphics graphics = control.CreateGraphics())
    {
      Size size = TextRenderer.MeasureText(graphics, text, control.Font);
      if (size.Width <= control.Width)
      {
        result = text;
      }
      else
      {
        string prefix = string.Empty;
        string body = text;
        string suffix = string.Empty;
        // Path treats the text as a path: the prefix and the suffix are kept, and only the middle
        // is shortened.
        bool isPath = (flags & TruncateFlags.Path) != 0;
        if (isPath)
        {
          prefix = PathUtil2.GetRoot(text);
          body = PathUtil2.GetFolder(text).Substring(prefix.Length);
          suffix = PathUtil2.GetFileName(text);
        }
        // Binary search on the number of body characters kept. step halves, rounding up, and each
        // candidate that fits adds step to fittedLength. For a 20-character body, the tries add
        // 10, 5, 3, 2 and 1 to what already fits.
        int fittedLength = 0;
        int step = body.Length;
        string fitted = string.Empty;
        while (step > 1)
        {
          step -= step / 2;
          int headLength = fittedLength + step;
          int tailStart = body.Length;
          if (headLength <= tailStart)
          {
            // With both ends kept, the tail gets n/2 characters and the head the rest. For n = 7,
            // the head keeps 4 characters and the tail keeps the last 3.
            if ((flags & TruncateFlags.KeepBoth) == TruncateFlags.KeepBoth)
            {
              tailStart -= headLength / 2;
              headLength -= headLength / 2;
            }
            else if ((flags & TruncateFlags.KeepEnd) != 0)
            {
              // With only the end kept, all n characters come from the tail. With only the start
              // kept, tailStart stays at body.Length and the tail is empty.
              tailStart -= headLength;
              headLength = 0;
            }
            if ((flags & TruncateFlags.TrimSeparators) != 0)
            {
              if ((flags & TruncateFlags.KeepStart) != 0)
              {
                // TrimSeparators trims backslashes next to the ellipsis, so the joins never double a
                // separator.
                headLength -= LeadingSeparators.Match(body, 0, headLength).Length;
              }
              if ((flags & TruncateFlags.KeepEnd) != 0)
              {
                tailStart += TrailingSeparators.Match(body, tailStart).Length;
              }
            }
            string candidate = body.Substring(0, headLength) + Ellipsis + body.Substring(tailStart);
            if (isPath)
            {
              candidate = PathUtil2.Combine(PathUtil2.Combine(prefix, candidate), suffix);
            }
            size = TextRenderer.MeasureText(graphics, candidate, control.Font);
            if (size.Width <= control.Width)
            {
              fittedLength += step;
              fitted = candidate;
            }
          }
        }
        // Nothing fit, even one kept character. A plain string becomes the marker alone. A path
        // tries root plus marker plus file name, and then marker plus file name, which is returned
        // even if it is still too wide.
        if (fittedLength == 0)
        {
          if (!isPath)
          {
            return Ellipsis;
          }
          if (prefix.Length == 0 && body.Length == 0)
          {
            return suffix;
          }
          fitted = PathUtil2.Combine(PathUtil2.Combine(prefix, Ellipsis), suffix);
          size = TextRenderer.MeasureText(graphics, fitted, control.Font);
          if (size.Width > control.Width)
          {
            fitted = PathUtil2.Combine(Ellipsis, suffix);
          }
        }
        result = fitted;
      }
    }
    return result;
  }
}
