namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Why a run was stopped; None (NotInterrupted) while it was not.
    /// </summary>
    public enum EngineInterruptedReason
    {
        None = 0,
        NotInterrupted = 0,
        FatalError,
        Manual,
        Schedule,
        PreActionFailed,
        ImportError
    }
}
