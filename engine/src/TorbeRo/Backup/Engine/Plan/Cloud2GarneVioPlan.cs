namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A cloud-to-cloud copy plan.
    /// </summary>
    public class Cloud2GarneVioPlan : BaseGarneVioPlan
    {
    }
}
