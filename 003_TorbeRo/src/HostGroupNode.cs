/*
 * Builds a tree node that groups VMware hosts and gives each host its share of previously restored
 * virtual machines. Bind sets the title and icon, adds a loader placeholder child, and gets a host
 * provider using the browser's user name and password. StoreVirtualMachines takes over the
 * caller's restored-VM list. When the background work completes, a HostTreeNode is made for each
 * host, and each one pulls its own entries out of that list.
 */
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Plan.VM;
using System.Windows.Forms;
using System.ComponentModel;
using TorbeRo.Base.VM.Vsphere;

class HostGroupNode : RestoreNodeBase
{
    private VMwareHostProvider _vmwareHosts;
    
    public void Bind(BackupBrowser backupBrowser)
    {
        _backupBrowser = backupBrowser;
        Text = Resources.strVMwareHosts;
        ImageIndex = 26;
        SelectedImageIndex = 26;
        Nodes.Add(LoaderNode());
        _vmwareHosts = VMwareHostProvider.Instance(_backupBrowser.GetUserName(), _backupBrowser.GetPassword());
    }

    protected override void OnDoWork(DoWorkEventArgs e)
    {
        
    }

    protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
    {
        var hostList = _vmwareHosts.HostList().ToList();
        foreach (CatalogItem host in hostList)
        {
            HostTreeNode hostNode = new HostTreeNode();
            hostNode.Bind(host);
            // The list is passed by reference, and each host removes the entries it claims, so
            // later hosts only see what earlier hosts left behind.
            hostNode.ExtractHostMachines(ref _existedRestoredVMs);
            hostNode.Expand();
            Nodes.Add(hostNode);
        }
    }

    public override void StoreVirtualMachines(ref List<RestoredVirtualMachine> restoresVMs)
    {
        // Copies the entries into this node's list and empties the caller's list, so afterwards
        // only this node holds them.
        _existedRestoredVMs = new List<RestoredVirtualMachine>(restoresVMs);
        restoresVMs.Clear();
    }

    public override bool HasVirtualMachines()
    {
        // Restored VMs that no host has claimed count as content. Otherwise the answer comes from
        // asking each child node in turn.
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
}
