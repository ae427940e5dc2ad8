namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A file or folder a plan backs up.
    /// </summary>
    public class PlanItem
    {
        public string Path { get; set; }
    }
}
