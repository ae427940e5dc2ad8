namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The owner of browsed nodes (a session over an account): the storage a backup goes to, and
    /// whether it can be reached.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// The storage that backups of the owner's nodes go to.
        /// </summary>
        IValidator GetTarget();

        IValidator Validate();

        /// <summary>
        /// Whether the storage can be reached; throws when reaching it fails.
        /// </summary>
        bool IsValid();

        /// <summary>
        /// Whether the storage is a local or network folder.
        /// </summary>
        bool IsLocal();
    }
}
