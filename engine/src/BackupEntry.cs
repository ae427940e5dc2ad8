using System;

/// <summary>
/// A queued file operation: its state, its error and its sizes. Run does the transfer.
/// </summary>
public class BackupEntry
{
    public EngineEventKind Kind { get; set; }

    public Exception Error { get; set; }

    /// <summary>
    /// The local file the operation reads (or writes).
    /// </summary>
    public string SourcePath { get; set; }

    /// <summary>
    /// The path in the account's history.
    /// </summary>
    public string HistoryPath { get; set; }

    /// <summary>
    /// Bytes of the source.
    /// </summary>
    public long Length { get; set; }

    /// <summary>
    /// Bytes moved to or from the storage.
    /// </summary>
    public long TransferredSize { get; set; }

    public EngineEventKind GetState() { return Kind; }

    public string GetPath() { return HistoryPath ?? SourcePath; }

    public long GetSourceSize() { return Length; }

    public void FinishOperation(EngineEventKind kind)
    {
        Kind = kind;
    }

    /// <summary>
    /// Does the operation; an entry of no transfer completes at once.
    /// </summary>
    public virtual void Run()
    {
        Kind = EngineEventKind.Completed;
    }
}
