namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// Which machines a VM backup plan takes.
    /// </summary>
    public enum VMBackupTypes
    {
        AllVms,
        Selected,
        AllPowerdOn,
        BackupAllMachines = AllVms,
        BackupSelectedMachines = Selected,
        BackupAllPowerdOnMachines = AllPowerdOn
    }
}
