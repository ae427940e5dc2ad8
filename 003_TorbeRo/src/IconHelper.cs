/*
 * Puts the shield marker on WinForms buttons and menu items, but only when the OS major version is
 * 6 or higher. Buttons get the marker from a window message sent to their handle. Menu items get a
 * bitmap that ShieldIcon extracts once, through ExtractIconFromFile, and then caches in m_shield.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Utils;

public static class IconHelper
{
  private const int ShieldIconIndex = 6;
  private static Image m_shield;

  /// <summary>
  /// Asks ExtractIconEx for the one icon at iconIndex and returns a clone of its small version, or
  /// null if none is found. The finally block destroys every native handle in both arrays, so the
  /// caller keeps only the clone. Any failure is rethrown as ApplicationException.
  /// </summary>
  private static Icon ExtractIconFromFile(string fileName, int iconIndex)
  {
    var largeIconCount = 0;
    var largeIcons = new[] { IntPtr.Zero };
    var smallIcons = new[] { IntPtr.Zero };
    try
    {
      largeIconCount = NativeMethods.ExtractIconEx(fileName, iconIndex, largeIcons, smallIcons, 1);
      if (largeIconCount > 0 && smallIcons[0] != IntPtr.Zero)
      {
        var icon = (Icon)Icon.FromHandle(smallIcons[0]).Clone();
        return icon;
      }
      return null;
    }
    catch (Exception ex)
    {
      throw new ApplicationException(Resources.Cx_ICO_CANT_BE_EXTRACED, ex);
    }
    finally
    {
      foreach (var t in smallIcons)
      {
        if (t != IntPtr.Zero)
        {
          NativeMethods.DestroyIcon(t);
        }
      }
      foreach (var t in largeIcons)
      {
        if (t != IntPtr.Zero)
        {
          NativeMethods.DestroyIcon(t);
        }
      }
    }
  }

  private static Image ShieldIcon
  {
    get
    {
      if (m_shield == null)
      {
        var shell32Path = Environment.GetFolderPath(Environment.SpecialFolder.System);
        // Runs only on first access, so every menu item given the shield shares this one Image.
        m_shield = Bitmap.FromHicon(ExtractIconFromFile(Path.Combine(shell32Path, Resources.RES_SHELL32_DLL), ShieldIconIndex).Handle);
      }
      return m_shield;
    }
  }

  public static bool IsVistaOrLater()
  {
    return Environment.OSVersion.Version.Major >= 6;
  }

  public static void SetButtonShield(Control control, bool add)
  {
    if (IsVistaOrLater())
    {
      // Reading control.Handle creates the window handle if it doesn't exist yet. An lParam of 1
      // adds the shield and 0 removes it.
      NativeMethods.SendMessage(new HandleRef(control, control.Handle), NativeMethods.SetShieldMessage, IntPtr.Zero,
      new IntPtr(add ? 1 : 0));
    }
  }

  public static void SetMenuItemShield(ToolStripMenuItem menuItem)
  {
    if (IsVistaOrLater())
    {
      menuItem.Image = ShieldIcon;
    }
  }
}
