namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A restore of virtual machines: the host they are restored to.
    /// </summary>
    public interface IVirtualMachineRestorePlan
    {
        string Host { get; }
    }
}
