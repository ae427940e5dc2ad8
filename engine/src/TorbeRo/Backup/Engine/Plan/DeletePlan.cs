namespace TorbeRo.Backup.Engine.Plan
{
    public enum DeletePlan
    {
        Keep,
        DeletedAfterRun
    }
}
