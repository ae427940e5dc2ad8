/*
 * Describes a restore list view that receives its list items and folder node as write-only input.
 * It exposes its control, selection and list manager, and reports the point in time, data type,
 * checked items and restore plan.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

public interface IRestoreListView<out T>
{
    List<VirtualListItem> Elements { set; }

    ListNodeBase VirtualListViewManager { get; }

    Control Control { get; }

    T SelectedItem { get; }

    void SelectItem(VirtualListItem item);

    DateTime GetPointInTime();

    RestorePlanType GetDataType();

    List<BackupContext2> GetCheckedItems();

    BaseRestorePlan GetRestorePlan();

    BackupNodeBase FolderNode { set; }
}
