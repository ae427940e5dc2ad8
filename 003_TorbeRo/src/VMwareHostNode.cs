/*
 * Tree nodes for a backup browser that list VMware and Hyper-V hosts and the virtual machines on
 * each host. A hosts node gets its hosts from a provider built from the parent browser's
 * connection and settings. Each host node lists its machines sorted by display name. Every node
 * starts with a placeholder child. On first expansion the grid shows only its parent item and
 * Drill is called; after LoadChildNodes has stored an empty element list, later expansions reuse
 * that list. Host nodes also build restore plans that cover every machine on the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Console.Properties;

class VMwareHostNode : BackupNodeBase
{
    CatalogItem host;
    /// <summary>
    /// mForm is read here, so the mediator must be set first; VMwareHostsNode calls SetMediator
    /// before this method.
    /// </summary>
    public void InitializeVMware(CatalogItem host)
    {
        this.host = host;
        varGridView = mForm.vmwareBackupControl;
        Text = host.GetName();
        ImageIndex = 11;
        SelectedImageIndex = 11;
        // A placeholder child makes the tree show an expand marker before the real children are
        // loaded.
        Nodes.Add(CreateEmptyNode());
        mConnection = host.GetContext().GetConnection();
    }

    public override void OnBeforeExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
        // mElement is assigned in LoadChildNodes; once it is set, expanding again only shows the
        // stored list.
        if (mElement != null) {
            varGridView.Elements = mElement;
            return;
        }
        var lst = new List<VirtualListItem>(1);
        lst.Add(varGridView.VirtualListViewManager.ParentItem);
        varGridView.Elements = lst;
        Drill();
    }

    public override System.Windows.Forms.TreeNode[] LoadChildNodes(bool cache)
    {
        // Passing true clears the host's cached machine list, so GetVirtualMachines reads it
        // again.
        if (cache) {
            host.ClearCache();
        }
        var lst = new List<VMwareVirtualMachineNode>();
        foreach (VirtualMachineInfo vm in host.GetVirtualMachines()) {
            var node = new VMwareVirtualMachineNode();
            node.SetMediator(mForm);
            node.SetVirtualMachine(vm);
            lst.Add(node);
        }

        // The ordinal comparison is case-sensitive and compares character codes, so "Zeta" sorts
        // before "alpha".
        lst.Sort((o, t) => String.CompareOrdinal(o.GetVirtualMachine().GetDisplayName(), t.GetVirtualMachine().GetDisplayName()));

        // Host nodes add no grid rows of their own. A non-null list tells OnBeforeExpand that the
        // node is already loaded.
        mElement = new List<VirtualListItem>(0);
        return lst.ToArray();
    }

    public override bool UpdateMenuState()
    {
        if (mForm == null) {
            return false;
        }
        mForm.mnuRestore.Visible = true;
        mForm.mnuRestore.Enabled = !IsBusy;
        mForm.toolStripSeparator1.Visible = true;
        mForm.mnuRefresh.Visible = true;
        mForm.mnuRefresh.Enabled = !IsBusy;
        return true;
    }

    public override RestorePlanType GetRestorePlanType()
    {
        return TorbeRo.Backup.Engine.Plan.RestorePlanType.VmwarePlan;
    }

    /// <summary>
    /// The plan lists every machine on the host, and each entry carries the host name.
    /// </summary>
    public override BaseRestorePlan CreateRestorePlan()
    {
        var plan = new RestoreVirtualMachinesESXiPlan();
        plan.ConnectionID = Connection.ID;
        plan.VMwareHost = host.GetName();
        plan.RestorePlanType = GetRestorePlanType();
        plan.RestoreType = RestoreType.PointInTime;
        foreach (VirtualMachineInfo vm in host.GetVirtualMachines()) {
            plan.VirtualMachines.Add(new RestoredVirtualMachine {
                HostName = host.GetName(), VMName = vm.GetName()
            });
        }
        return plan;
    }
}

/// <summary>
/// Declares its own host field and hides InitializeVMware with new, so the base field and the base
/// method stay separate. Only a call made through a HyperVHostNode-typed reference runs this
/// version and binds the Hyper-V grid; HyperVHostsNode makes its call that way.
/// </summary>
class HyperVHostNode : VMwareHostNode
{
    CatalogItem host;
    public new void InitializeVMware(CatalogItem host)
    {
        this.host = host;
        varGridView = mForm.hyperVBackupControl;
        Text = host.GetName();
        ImageIndex = 11;
        SelectedImageIndex = 11;
        Nodes.Add(CreateEmptyNode());
        mConnection = host.GetContext().GetConnection();
    }

    public override TreeNode[] LoadChildNodes(bool cache)
    {
        if (cache) {
            host.ClearCache();
        }
        // The list is typed to the VMware base class but holds Hyper-V nodes. SetVirtualMachine is
        // called on a HyperVVirtualMachineNode variable, so the Hyper-V version runs and sets the
        // Hyper-V grid and icon 28.
        var lst = new List<VMwareVirtualMachineNode>();
        foreach (VirtualMachineInfo vm in host.GetVirtualMachines()) {
            var node = new HyperVVirtualMachineNode();
            node.SetMediator(mForm);
            node.SetVirtualMachine(vm);
            lst.Add(node);
        }

        lst.Sort((o, t) => String.CompareOrdinal(o.GetVirtualMachine().GetDisplayName(), t.GetVirtualMachine().GetDisplayName()));

        mElement = new List<VirtualListItem>(0);
        return lst.ToArray();
    }

    public override bool UpdateMenuState()
    {
        if (mForm == null) {
            return false;
        }
        mForm.mnuRestore.Visible = true;
        mForm.mnuRestore.Enabled = !IsBusy;
        mForm.toolStripSeparator1.Visible = true;
        mForm.mnuRefresh.Visible = true;
        mForm.mnuRefresh.Enabled = !IsBusy;
        return true;
    }

    public override RestorePlanType GetRestorePlanType()
    {
        return TorbeRo.Backup.Engine.Plan.RestorePlanType.HyperVPlan;
    }

    /// <summary>
    /// Each machine's backup destination is looked up in history and turned into a local path. The
    /// plan gets one item per machine, so a host with three machines yields three items.
    /// </summary>
    public override BaseRestorePlan CreateRestorePlan()
    {
        var plan = new RestorePlan();
        plan.ConnectionID = mConnection.ID;
        plan.RestorePlanType = GetRestorePlanType();
        plan.RestoreType = RestoreType.PointInTime;
        foreach (VirtualMachineInfo vm in host.GetVirtualMachines()) {
            string destination = HistoryPathResolver.GetBackupDestination(true, vm.GetHost().GetName(), HistorySearchMode.HyperV, vm.GetName(), null);
            string path = TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper.GetLocalPathFromHistory(destination);
            plan.Items.Add(PlanItemFactory.Create(path));
        }
        return plan;
    }

}


class VMwareHostsNode : BackupNodeBase
{
    protected BackupBrowser ParentSource;
    protected VMwareHostProvider HostProvider;
    public virtual void Initialize(BackupBrowser node)
    {
        ParentSource = node;
        // With no mediator, varGridView is left unset; UpdateMenuState checks for the same null
        // case.
        if (mForm != null) {
            varGridView = mForm.vmwareBackupControl;
        }
        Text = Resources.strVMwareHosts;
        ImageIndex = 26;
        SelectedImageIndex = 26;
        Nodes.Add(CreateEmptyNode());
        // ParentSource must be non-null, because the provider and the connection both come from
        // it.
        HostProvider = VMwareHostProvider.Create(ParentSource.GetConnection(), ParentSource.GetSettings());
        mConnection = node.GetConnection();
    }


    public override void OnBeforeExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
        // Once the hosts are loaded, expanding only shows the cached elements.
        if (mElement != null) {
            varGridView.Elements = mElement;
            return;
        }

        var lst = new List<VirtualListItem>(1);
        lst.Add(varGridView.VirtualListViewManager.ParentItem);
        varGridView.Elements = lst;
        Drill();
    }


    public override System.Windows.Forms.TreeNode[] LoadChildNodes(bool cache)
    {
        if (cache) {
            HostProvider.ResetCache();
        }
        List<CatalogItem> lstHosts = HostProvider.GetHosts().ToList();
        var lst = new List<VMwareHostNode>(lstHosts.Count);
        foreach (CatalogItem host in lstHosts) {
            var node = new VMwareHostNode();
            node.SetMediator(mForm);
            node.InitializeVMware(host);
            lst.Add(node);
        }
        // Hosts appear only as tree children, so the grid element list stays empty.
        mElement = new List<VirtualListItem>(0);
        return lst.ToArray();
    }

    public override bool UpdateMenuState()
    {
        if (mForm == null) {
            return false;
        }
        mForm.mnuRefresh.Visible = true;
        mForm.mnuRefresh.Enabled = !IsBusy;
        return true;
    }
}


/// <summary>
/// Stores the result of HyperVCatalog.Create in the inherited VMwareHostProvider field and binds
/// the Hyper-V grid and icon 27.
/// </summary>
class HyperVHostsNode : VMwareHostsNode
{
    public override void Initialize(BackupBrowser node)
    {
        ParentSource = node;
        if (mForm != null) {
            varGridView = mForm.hyperVBackupControl;
        }
        Text = Resources.strHyperVHosts;
        ImageIndex = 27;
        SelectedImageIndex = 27;
        Nodes.Add(CreateEmptyNode());
        HostProvider = HyperVCatalog.Create(ParentSource.GetConnection(), ParentSource.GetSettings());
        mConnection = node.GetConnection();
    }

    public override TreeNode[] LoadChildNodes(bool cache)
    {
        if (cache) {
            HostProvider.ResetCache();
        }
        List<CatalogItem> lstHosts = HostProvider.GetHosts().ToList();
        var lst = new List<HyperVHostNode>(lstHosts.Count);
        foreach (CatalogItem host in lstHosts) {
            var node = new HyperVHostNode();
            node.SetMediator(mForm);
            // node is typed HyperVHostNode, so the hiding InitializeVMware runs and the Hyper-V
            // host field gets set.
            node.InitializeVMware(host);
            lst.Add(node);
        }
        mElement = new List<VirtualListItem>(0);
        return lst.ToArray();
    }
}
