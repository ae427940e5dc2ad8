using System.Reflection;
using System.Windows.Forms;

namespace TorbeRo.Shared.Dialogs
{
  public class NetworkBrowserDialog
  {
    private readonly FolderBrowserDialog m_dialog;

    public NetworkBrowserDialog()
    {
      m_dialog = new FolderBrowserDialog();
    }

    public string Description
    {
      get
      {
        return m_dialog.Description;
      }
      set
      {
        m_dialog.Description = value;
      }
    }

    public string SelectedPath { get; set; }
    public bool ShowNewFolderButton
    {
      get
      {
        return m_dialog.ShowNewFolderButton;
      }
      set
      {
        m_dialog.ShowNewFolderButton = value;
      }
    }

    public bool ShowLocalDrives { get; set; }

    /// <summary>
    /// The root folder is set just before each show, so changing ShowLocalDrives between calls
    /// takes effect.
    /// </summary>
    public DialogResult ShowDialog(IWin32Window owner = null)
    {
      const int networkSpecialFolder = 0x00000012;
      int rootFolder;
      if (ShowLocalDrives)
      {
        // Zero makes the desktop the root, so local drives are also listed.
        rootFolder = 0;
      }
      else
      {
        rootFolder = networkSpecialFolder;
      }

      var folderBrowserType = m_dialog.GetType();
      // The root is written through a private field of FolderBrowserDialog; if that field is not
      // found, SetValue throws.
      var rootFolderField = folderBrowserType.GetField("rootFolder", BindingFlags.Instance | BindingFlags.NonPublic);
      rootFolderField.SetValue(m_dialog, rootFolder);

      // SelectedPath is held here and copied in and out, so a cancelled dialog leaves it
      // unchanged.
      m_dialog.SelectedPath = SelectedPath;

      var result = owner == null ? m_dialog.ShowDialog() : m_dialog.ShowDialog(owner);
      if (result == DialogResult.OK)
      {
        SelectedPath = m_dialog.SelectedPath;
      }

      return result;
    }
  }
}
