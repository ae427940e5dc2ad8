/*
 * Wraps a raw window handle as an IWin32Window. Handle stays zero until SetHandle is called.
 */
using System;
using System.Windows.Forms;

internal class OwnerWindow : IWin32Window
{
  private IntPtr m_handle;

  public IntPtr Handle
  {
    get
    {
      return m_handle;
    }
  }

  public void SetHandle(IntPtr handle)
  {
    m_handle = handle;
  }
}
