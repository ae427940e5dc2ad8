using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan.VM;

/// <summary>
/// A node of the VM restore host picker: whether it, or a node under it, holds machines of the restore plan.
/// </summary>
public abstract class RestoreStateBase : TreeNode
{
    public abstract bool HasVirtualMachines();

    public virtual void StoreVirtualMachines(ref List<RestoredVirtualMachine> restoresVMs) { }
    public virtual void ExtractHostMachines(ref List<RestoredVirtualMachine> restoresVMs) { }
    public virtual void OnSelected() { }
    public virtual void OnDeselected() { }
}
