/// <summary>
/// The state of a queued file operation.
/// </summary>
public enum EngineEventKind
{
    Pending,
    Queued = Pending,
    InProgress,
    Uploading = InProgress,
    Completed,
    Ok = Completed,
    Error,
    Failed = Error,
    ErrorSkip,
    DeleteFailed,
    Warning
}
