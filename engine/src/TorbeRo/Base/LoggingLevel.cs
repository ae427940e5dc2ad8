namespace TorbeRo.Base
{
    /// <summary>
    /// How much the logger writes: None writes nothing, FilesProcessingOnly and Low only warnings
    /// and errors, High adds information, Debug adds debug lines.
    /// </summary>
    public enum LoggingLevel
    {
        None,
        FilesProcessingOnly,
        Low,
        High,
        Debug
    }
}
