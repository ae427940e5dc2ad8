/*
 * Tree nodes for one VMware or Hyper-V virtual machine: they show the machine's disks in the grid
 * and build a restore plan for that machine alone. SetVirtualMachine binds the node to a machine,
 * its grid, its icon and its connection. Expansion follows the host-node pattern: the grid's
 * parent item is shown until LoadChildNodes fills mElement with one row per disk. These nodes
 * never return tree children.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;

class VMwareVirtualMachineNode : BackupNodeBase
{
    /// <summary>
    /// Protected so that the Hyper-V subclass reads the same machine in its own methods.
    /// </summary>
    protected VirtualMachineInfo VirtualMachine;

    public VirtualMachineInfo GetVirtualMachine()
    {
        return VirtualMachine;
    }

    /// <summary>
    /// mForm is read here, so SetMediator must be called before this method, as the host nodes do.
    /// </summary>
    public void SetVirtualMachine(VirtualMachineInfo node)
    {
        VirtualMachine = node;
        varGridView = mForm.vmwareBackupControl;
        Text = node.GetName();
        ImageIndex = 24;
        SelectedImageIndex = 24;
        mConnection = node.GetContext().GetConnection();
    }

    public override bool UpdateMenuState()
    {
        if (mForm == null) {
            return false;
        }
        mForm.mnuRestore.Visible = true;
        // Restore stays enabled even while the node is busy, unlike on host nodes; Refresh is
        // still disabled while busy.
        mForm.mnuRestore.Enabled = true;
        mForm.toolStripSeparator1.Visible = true;
        mForm.mnuRefresh.Visible = true;
        mForm.mnuRefresh.Enabled = !IsBusy;
        return true;

    }

    public override RestorePlanType GetRestorePlanType()
    {
        return TorbeRo.Backup.Engine.Plan.RestorePlanType.VmwarePlan;
    }

    public override BaseRestorePlan CreateRestorePlan()
    {
        var plan = new RestoreVirtualMachinesESXiPlan();
        plan.ConnectionID = Connection.ID;
        // The plan names the machine's own host and holds just this one machine.
        plan.VMwareHost = VirtualMachine.GetHost().GetName();
        plan.RestorePlanType = GetRestorePlanType();
        plan.RestoreType = RestoreType.PointInTime;
        plan.VirtualMachines.Add(new RestoredVirtualMachine{ HostName = VirtualMachine.GetHost().GetName(), VMName = VirtualMachine.GetName()});
        return plan;
    }

    public override void OnBeforeExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
        if (mElement != null) {
            varGridView.Elements = mElement;
            return;
        }
        var lst = new List<VirtualListItem>(1);
        lst.Add(varGridView.VirtualListViewManager.ParentItem);
        varGridView.Elements = lst;
        Drill();
    }

    public override TreeNode[] LoadChildNodes(bool cache)
    {
        // Passing true clears the machine's cached disk list before it is read again.
        if (cache) {
            VirtualMachine.ClearCache();
        }
        // A new list replaces the previous one on each load, so a machine with two disks gives two
        // grid rows.
        mElement = new List<VirtualListItem>();
        foreach (VirtualDisk2 vol in VirtualMachine.GetDisks()) {
            var mElement1 = new VirtualDiskListItem(vol);
            mElement.Add(mElement1);
        }
        // An empty array, so the machine has no tree children and its disks appear only in the
        // grid.
        return new TreeNode[0];
    }
}

class HyperVVirtualMachineNode : VMwareVirtualMachineNode
{
    /// <summary>
    /// Hides the base method but returns the same field, so both versions give the same value.
    /// </summary>
    public new VirtualMachineInfo GetVirtualMachine()
    {
        return VirtualMachine;
    }

    /// <summary>
    /// Declared with new, so it runs only through a HyperVVirtualMachineNode-typed reference, as
    /// HyperVHostNode uses. It binds the Hyper-V grid and icon 28.
    /// </summary>
    public new void SetVirtualMachine(VirtualMachineInfo node)
    {
        VirtualMachine = node;
        varGridView = mForm.hyperVBackupControl;
        Text = node.GetName();
        ImageIndex = 28;
        SelectedImageIndex = 28;
        mConnection = node.GetContext().GetConnection();
    }

    public override bool UpdateMenuState()
    {
        if (mForm == null) {
            return false;
        }
        mForm.mnuRestore.Visible = true;
        mForm.mnuRestore.Enabled = true;
        mForm.toolStripSeparator1.Visible = true;
        mForm.mnuRefresh.Visible = true;
        mForm.mnuRefresh.Enabled = !IsBusy;
        return true;

    }

    public override RestorePlanType GetRestorePlanType()
    {
        return TorbeRo.Backup.Engine.Plan.RestorePlanType.HyperVPlan;
    }

    public override BaseRestorePlan CreateRestorePlan()
    {
        var plan = new RestorePlan();
        plan.ConnectionID = mConnection.ID;
        plan.RestorePlanType = GetRestorePlanType();
        plan.RestoreType = RestoreType.PointInTime;
        // The machine's backup destination is looked up in history and turned into a local path,
        // which becomes the plan's only item.
        string destination = HistoryPathResolver.GetBackupDestination(true, VirtualMachine.GetHost().GetName(), HistorySearchMode.HyperV, VirtualMachine.GetName(), null);
        string path = TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper.GetLocalPathFromHistory(destination);
        plan.Items.Add(PlanItemFactory.Create(path));
        return plan;
    }


    public override TreeNode[] LoadChildNodes(bool cache)
    {
        if (cache) {
            VirtualMachine.ClearCache();
        }
        // Builds one disk row per virtual disk, in the same way as the VMware node.
        mElement = new List<VirtualListItem>();
        foreach (VirtualDisk2 vol in VirtualMachine.GetDisks()) {
            var mElement1 = new VirtualDiskListItem(vol);
            mElement.Add(mElement1);
        }
        return new TreeNode[0];
    }
}
