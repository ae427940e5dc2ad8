namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A cloud-to-local copy plan.
    /// </summary>
    public class GarneVioPlan : BaseGarneVioPlan
    {
    }
}
