/*
 * Declares the Win32 and COM entry points used by the icon and shield helpers, together with the
 * constants passed to them.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

[ComVisible(false)]
internal class NativeMethods
{
  public const uint ComErrorCode = 2147944122u;
  public const int ShieldIconIndex = 6;
  public const uint SetShieldMessage = 0x0000160C;

  /// <summary>
  /// With PreserveSig = false, a failing HRESULT is thrown as an exception instead of being
  /// returned.
  /// </summary>
  [DllImport("ole32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
  [return: MarshalAs(UnmanagedType.Interface)]
  static internal extern object CoGetObject(string pszName, [In] ref NativeRecord pBindOptions,
    [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid);

  [DllImport("user32.dll", CharSet = CharSet.Unicode)]
  public static extern IntPtr SendMessage(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam);

  /// <summary>
  /// Returns how many icons were extracted. Each handle it writes into the two arrays must later be
  /// freed with DestroyIcon.
  /// </summary>
  [DllImport("Shell32", CharSet = CharSet.Auto)]
  public static extern int ExtractIconEx(string fileName, int iconIndex, IntPtr[] largeIcons, IntPtr[] smallIcons, int nIcons);

  [DllImport("user32.dll", SetLastError = true)]
  public static extern int DestroyIcon(IntPtr hIcon);
}
