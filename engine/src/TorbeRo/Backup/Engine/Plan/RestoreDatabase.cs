namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A database a SQL Server restore plan brings back (the plan runner's engine of the same name is another class).
    /// </summary>
    public class RestoreDatabase
    {
        public string DatabaseName { get; set; }
        public string InstanceName { get; set; }
    }
}
