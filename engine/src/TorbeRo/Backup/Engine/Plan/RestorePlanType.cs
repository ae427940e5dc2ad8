namespace TorbeRo.Backup.Engine.Plan
{
    public enum RestorePlanType
    {
        Files,
        SystemStateOnly,
        OSDriverOnly,
        VMOnly,
        PostgreSQLOnly,
        Database,
        MsSql = Database,
        VmwarePlan,
        HyperVPlan,
        SystemImage
    }
}
