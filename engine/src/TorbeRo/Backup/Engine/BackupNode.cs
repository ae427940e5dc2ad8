namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A node of a browsed account: a bucket, a directory or a file.
    /// </summary>
    public abstract class BackupNode
    {
        private readonly IValidator owner;
        private readonly string path;
        private readonly string name;
        private readonly NodeState state;

        /// <summary>
        /// Owner, path and name are fixed at construction; only the state object can carry changes.
        /// </summary>
        protected BackupNode(IValidator owner, string path, string name, bool loaded)
        {
            this.owner = owner;
            this.path = path;
            this.name = name;
            // Each node gets its own state, starting from whether its children were loaded.
            state = new NodeState(loaded);
        }

        public IValidator GetOwner()
        {
            return owner;
        }

        public string GetPath()
        {
            return path;
        }

        public string GetName()
        {
            return name;
        }

        public NodeState GetState()
        {
            return state;
        }
    }
}
