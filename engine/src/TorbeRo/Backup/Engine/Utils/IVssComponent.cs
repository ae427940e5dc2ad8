namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// A component of a VSS writer that a snapshot includes and whose backup result it is told.
    /// </summary>
    public interface IVssComponent
    {
        string Writer { get; }

        string Name { get; }
    }
}
