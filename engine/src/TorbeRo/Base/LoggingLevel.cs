namespace TorbeRo.Base
{
    /// <summary>
    /// How much the logger writes: None writes nothing, Low only warnings and errors, High adds
    /// information, Debug adds debug lines.
    /// </summary>
    public enum LoggingLevel
    {
        None,
        Low,
        High,
        Debug
    }
}
