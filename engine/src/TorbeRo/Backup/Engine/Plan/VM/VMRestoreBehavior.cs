namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// The identity a restored virtual machine gets: the one it was backed up with, or a new one (a copy).
    /// </summary>
    public enum VMRestoreBehavior
    {
        KeepIdentity,
        NewIdentity
    }
}
