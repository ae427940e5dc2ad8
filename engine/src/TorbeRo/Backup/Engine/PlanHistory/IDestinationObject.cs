namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// Something a restore writes to its destination.
    /// </summary>
    public interface IDestinationObject
    {
    }
}
