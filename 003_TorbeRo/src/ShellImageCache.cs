/*
 * Keeps the image lists shared by the console's tree and list views. These are 16px and 32px lists
 * whose fixed entries are added in the same order, plus a list of checkbox images. Each list is
 * built on first request, and cloud-provider icons are appended after the fixed entries. File-type
 * icons are fetched from the shell per extension and appended to both the small and large lists.
 * One cached index then serves both lists. GetItemImageIndex maps backup tree items to these
 * indexes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Utils;

public static class ShellImageCache
{
  private static readonly Dictionary<string, int> m_extensionIndexes = new Dictionary<string, int>();
  private static ImageList m_smallImages;
  private static ImageList m_checkImages;             // List of 16px checkbox images
  private static ImageList m_largeImages;
  private static int m_providerIconOffset;

  public static ImageList GetCheckImageList()
  {
    if (m_checkImages == null)
    {
      m_checkImages = new ImageList
      {
        ImageSize = new Size(16, 16),
        ColorDepth = ColorDepth.Depth32Bit
      };

      m_checkImages.Images.Add("", Resources.uncheck);
      m_checkImages.Images.Add("X", Resources.check);
      m_checkImages.Images.Add("XH", Resources.uncheck_grey);
      m_checkImages.Images.Add("XHX", Resources.check_grey);
    }

    return m_checkImages;
  }

  /// <summary>
  /// Requires GetSmallImageList and GetLargeImageList to have been called first, because it appends
  /// to both lists. The index is taken from the small list's count, so both lists must hold the
  /// same number of images for that index to pick the matching large icon. Anything without a
  /// usable extension gets index 0, the generic file image.
  /// </summary>
  private static int GetImageIndex(string fileName)
  {
    var imageIndex = 0;

    // The shell's file-type icons (shell32) exist only on Windows; elsewhere every file has the generic image.
    if (fileName.Contains(".") && Environment.OSVersion.Platform != PlatformID.Unix)
    {
      // The extension keeps its dot and is lowercased, so "Report.PDF" and "a.pdf" share one
      // cached entry. For "archive.tar.gz", only ".gz" is used.
      var extension = fileName.Substring(fileName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase)).ToLower();

      // For a path like "C:\dir.x\file", the last dot yields ".x\file". That contains a backslash,
      // which is an invalid file-name character, so it falls back to index 0 and is not cached.
      if (extension.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
      {
        return imageIndex;
      }

      if (m_extensionIndexes.ContainsKey(extension))
      {
        return m_extensionIndexes[extension];
      }

      var fileInfo = new ShellNativeMethods.ShellFileInfo();

      // The first query, with Bit0 included, feeds the small list. The second, with the same flags
      // minus Bit0, feeds the large list.
      ShellNativeMethods.SHGetFileInfo(extension, 0, ref fileInfo, Marshal.SizeOf(fileInfo),
        ShellNativeMethods.IconFlags.Bit8 | ShellNativeMethods.IconFlags.Bit0 | ShellNativeMethods.IconFlags.Bit4);

      var sizedSmallIcon = Icon.FromHandle(fileInfo.Icon);
      m_smallImages.Images.Add(CopyAndDestroyIcon(ref sizedSmallIcon));

      fileInfo = new ShellNativeMethods.ShellFileInfo();

      ShellNativeMethods.SHGetFileInfo(extension, 0, ref fileInfo, Marshal.SizeOf(fileInfo),
        ShellNativeMethods.IconFlags.Bit8 | ShellNativeMethods.IconFlags.Bit4);

      var sizedBigIcon = Icon.FromHandle(fileInfo.Icon);
      m_largeImages.Images.Add(CopyAndDestroyIcon(ref sizedBigIcon));

      // After the 29 fixed images and N provider icons, the first new extension gets index 29 + N.
      imageIndex = m_smallImages.Images.Count - 1;
      m_extensionIndexes[extension] = imageIndex;
    }
    return imageIndex;
  }

  /// <summary>
  /// GetImageIndex changes the shared image lists and extension cache. When called off the UI
  /// thread, the work is therefore handed to the main control, and the ImageIndexLookup object
  /// carries the path in and the index back out.
  /// </summary>
  internal static int GetImageIndexOnUiThread(string path)
  {
    var lookup = new ShellImageCache.ImageIndexLookup {path = path, imageIndex = 0};
    if (ErrorReporter.GetMainControl().InvokeRequired)
    {
      MainControl mainControl = ErrorReporter.GetMainControl();
      mainControl.InvokeDelegate(new MethodInvoker(lookup.Lookup));
      return lookup.imageIndex;
    }
    lookup.imageIndex = GetImageIndex(lookup.path);
    return lookup.imageIndex;
  }

  /// <summary>
  /// The returned numbers are positions in the fixed part of GetSmallImageList: 0 file, 1 folder,
  /// 12 database, 13 full backup, 14 differential backup, 15 mailbox. The "is" checks also match
  /// subclasses. The typeof comparisons match only the exact type.
  /// </summary>
  internal static int GetItemImageIndex(BackupContext2 item)
  {
    Type type = item.GetType();

    if (item is BackupVersion2)
    {
      // A backup version is shown with the shell icon for its name's extension.
      return GetImageIndexOnUiThread(item.GetName());
    }
    if (item is FolderItem)
    {
      return 1; // folder
    }
    if (type == typeof(ComputerItem))
    {
      return 12; // database
    }
    if (type == typeof(BackupItem))
    {
      switch (((BackupItem)item).BackupType)
      {
        case BackupType.FULL:
          return 13; // full database backup
        case BackupType.DIFFERENTIAL:
          return 14; // differential database backup
        default:
          return 0; // file
      }
    }
    if (type == typeof(ServerGroupItem))
    {
      return 15; // exchange mailbox
    }

    if (type == typeof(StorageItem))
    {
      return 0;
    }

    if (type == typeof(ItemGroup))
    {
      return 0;
    }
    return 0;
  }

  /// <summary>
  /// m_providerIconOffset is set only when one of the two lists is built. Before that it is 0, so
  /// this result is only meaningful afterwards.
  /// </summary>
  public static int GetConnectionImageIndex(BaseConnection connection)
  {
    return m_providerIconOffset + CloudProviderRegistry.GetSmallIconIndex(connection);
  }

  public static ImageList GetSmallImageList()
  {
    if (m_smallImages == null)
    {
      // The order of these Add calls defines the indexes that GetItemImageIndex returns, so
      // inserting or reordering entries shifts them.
      m_smallImages = new ImageList {ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit};

      m_smallImages.Images.Add(Resources.file);
      m_smallImages.Images.Add(Resources.folder);
      m_smallImages.Images.Add(Resources.disk);
      m_smallImages.Images.Add(Resources.process4);
      m_smallImages.Images.Add(Resources.error);
      m_smallImages.Images.Add(Resources.shared_folder);
      m_smallImages.Images.Add(Resources.disk_net);
      m_smallImages.Images.Add(Resources.removable_disk);
      m_smallImages.Images.Add(Resources.home_computer);
      m_smallImages.Images.Add(Resources.my_comp);
      m_smallImages.Images.Add(Resources.server_group);
      m_smallImages.Images.Add(Resources.server16);
      m_smallImages.Images.Add(Resources.database16);
      m_smallImages.Images.Add(Resources.db_full_backup);
      m_smallImages.Images.Add(Resources.db_diff_backup);
      m_smallImages.Images.Add(Resources.exchangeMailbox_16);
      m_smallImages.Images.Add(Resources.exchangeFolder_16);
      m_smallImages.Images.Add(Resources.exchange_16);
      m_smallImages.Images.Add(Resources.SystemImage);
      m_smallImages.Images.Add(Resources.storage_group_collection);
      m_smallImages.Images.Add(Resources.storage_group);
      m_smallImages.Images.Add(Resources.garneVio_16);
      m_smallImages.Images.Add(Resources.bucket);
      m_smallImages.Images.Add(Resources.garneVio_16);
      m_smallImages.Images.Add(Resources.vmwareBackup_16);
      m_smallImages.Images.Add(Resources.mssqlservergroup16);
      m_smallImages.Images.Add(Resources.vmwareservergroup16);
      m_smallImages.Images.Add(Resources.hypervgroup_16);
      m_smallImages.Images.Add(Resources.hypervBackup_16);

      // The offset is the count of fixed images, 29 here. Provider icons therefore start at index
      // 29.
      m_providerIconOffset = m_smallImages.Images.Count;

      m_smallImages.Images.AddRange(CloudProviderRegistry.GetSmallIcons());
    }

    return m_smallImages;
  }

  public static ImageList GetLargeImageList()
  {
    if (m_largeImages == null)
    {
      // Its fixed entries are added in the same order, and in the same number, as the small list.
      // A single index can then address both lists.
      m_largeImages = new ImageList
      {
        ImageSize = new Size(32, 32),
        ColorDepth = ColorDepth.Depth32Bit
      };
      m_largeImages.Images.Add(Resources.file);
      m_largeImages.Images.Add(Resources.folder_32);
      m_largeImages.Images.Add(Resources.disk_32);
      m_largeImages.Images.Add(Resources.progress32);
      m_largeImages.Images.Add(Resources.error_32);
      m_largeImages.Images.Add(Resources.shared_folder_32);
      m_largeImages.Images.Add(Resources.disk_net32);
      m_largeImages.Images.Add(Resources.removable_disk_32);
      m_largeImages.Images.Add(Resources.home_computer_32);
      m_largeImages.Images.Add(Resources.my_comp_32);
      m_largeImages.Images.Add(Resources.server_group_32);
      m_largeImages.Images.Add(Resources.server16);
      m_largeImages.Images.Add(Resources.database16);
      m_largeImages.Images.Add(Resources.db_full_backup);
      m_largeImages.Images.Add(Resources.db_diff_backup);
      m_largeImages.Images.Add(Resources.exchange_32);
      m_largeImages.Images.Add(Resources.exchangeFolder_16);
      m_largeImages.Images.Add(Resources.exchange_32);
      m_largeImages.Images.Add(Resources.backupSystemImage_32);
      m_largeImages.Images.Add(Resources.storage_group_collection);
      m_largeImages.Images.Add(Resources.storage_group);
      m_largeImages.Images.Add(Resources.garneVio_32);
      m_largeImages.Images.Add(Resources.bucket32);
      m_largeImages.Images.Add(Resources.cloud2cloud_32);
      m_largeImages.Images.Add(Resources.vmwareBackup_32);
      m_largeImages.Images.Add(Resources.mssqlServerGroup32);
      m_largeImages.Images.Add(Resources.vmwareservergroup32);
      m_largeImages.Images.Add(Resources.hypervgroup_32);
      m_largeImages.Images.Add(Resources.hypervBackup_32);

      // This overwrites the offset set by the small list. It holds the same value only while both
      // fixed sections stay equal in length.
      m_providerIconOffset = m_largeImages.Images.Count;

      m_largeImages.Images.AddRange(CloudProviderRegistry.GetLargeIcons());
    }

    return m_largeImages;
  }

  /// <summary>
  /// The clone is taken before the shell's icon handle is destroyed, so the caller keeps a usable
  /// Icon and the native handle doesn't leak.
  /// </summary>
  private static Icon CopyAndDestroyIcon(ref Icon icon)
  {
    var result = (Icon)icon.Clone();

    ShellNativeMethods.DestroyIcon(icon.Handle);

    return result;
  }

  /// <summary>
  /// Carries the path in and the resulting index out when Lookup runs on the UI thread.
  /// </summary>
  private sealed class ImageIndexLookup
  {
    public int imageIndex;
    public string path;

    public void Lookup()
    {
      imageIndex = ShellImageCache.GetImageIndex(path);
    }
  }
}
