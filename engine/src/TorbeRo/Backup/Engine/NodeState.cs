namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Whether a browsed node's content has been read.
    /// </summary>
    public class NodeState
    {
        public NodeState(bool loaded)
        {
            Loaded = loaded;
        }

        public bool Loaded { get; set; }

        public bool IsLoaded()
        {
            return Loaded;
        }
    }
}
