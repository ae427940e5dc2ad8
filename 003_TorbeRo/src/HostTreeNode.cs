/*
 * Builds a tree node for one VMware host. Bind stores the host, sets its title and icon, and adds
 * a loader placeholder. ExtractHostMachines moves the restored VMs whose host name matches this
 * host out of a shared list and into this node. When the background work completes, the node
 * creates a VM node for each VM on the host and lets each one match against the claimed entries.
 * The VM nodes are sorted by name and added in one batch.
 */
using System;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Base.VM.Vsphere;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

class HostTreeNode : RestoreNodeBase
{
    private CatalogItem _vmwareHost;

    public void Bind(CatalogItem vmwareHost)
    {
        this._vmwareHost = vmwareHost;
        Text = _vmwareHost.GetTitle();
        ImageIndex = 11;
        SelectedImageIndex = 11;
        Nodes.Add(RestoreNodeBase.LoaderNode());
    }

    protected override void OnDoWork(System.ComponentModel.DoWorkEventArgs e)
    {
    }

    protected override void OnRunWorkerCompleted(System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        var backupVms = new List<VirtualMachineRestoreNode>();
        foreach (VirtualMachineInfo vm in _vmwareHost.Vms())
        {
            VirtualMachineRestoreNode virtualMachine = new VirtualMachineRestoreNode();
            virtualMachine.SetBackupItem(vm);
            virtualMachine.SetState(0);
            // The host's claimed restored VMs are handed to each new VM node by reference.
            virtualMachine.MatchRestoredVirtualMachine(ref _existedRestoredVMs);
            backupVms.Add(virtualMachine);
        }
        
        // The ordinal comparison sorts by character code. For example, "Zeta" comes before "alpha"
        // because uppercase letters have lower codes.
        backupVms.Sort((a, b) => String.CompareOrdinal(a.GetBackupItem().GetName(), b.GetBackupItem().GetName()));
        Nodes.AddRange(backupVms.ToArray());           
    }

    public override void ExtractHostMachines(ref List<RestoredVirtualMachine> restoresVMs)
    {
        // Matches are collected first and removed in a second loop, because removing items from
        // restoresVMs while iterating over it with foreach would throw.
        List<RestoredVirtualMachine> removedVms = new List<RestoredVirtualMachine>();
        _existedRestoredVMs = new List<RestoredVirtualMachine>();
      
        foreach (RestoredVirtualMachine vm in restoresVMs) 
        {
            // Null entries and entries without a host name are skipped and stay in the shared
            // list. Names are compared ignoring case, so "ESX01" matches "esx01".
            if (vm!= null && vm.HostName != null && vm.HostName.Equals(_vmwareHost.GetName(), StringComparison.OrdinalIgnoreCase))
            {
                _existedRestoredVMs.Add(vm);
                removedVms.Add(vm);
            }                   
        }
        
        foreach (RestoredVirtualMachine vm in removedVms)
        {
            restoresVMs.Remove(vm);
        }
    }

    public override bool HasVirtualMachines()
    {
        // True while this host holds claimed restored VMs. Otherwise each child node is asked in
        // turn.
        if (_existedRestoredVMs != null && _existedRestoredVMs.Count > 0)
        {
            return true;
        }

        foreach (TreeNode node in Nodes)
        {
            if (((RestoreStateBase)node).HasVirtualMachines())
            {
                return true;
            }
        }
        return false;
    }

    public override void OnSelected()
    {
    }
    
    public override void OnDeselected()
    {
    }
}
