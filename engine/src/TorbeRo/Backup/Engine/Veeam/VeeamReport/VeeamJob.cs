namespace TorbeRo.Backup.Engine.Veeam.VeeamReport
{
    /// <summary>
    /// The job report a post command asks for.
    /// </summary>
    public class VeeamJob
    {
        public VeeamCommand Command { get; } = new VeeamCommand();
    }
}
