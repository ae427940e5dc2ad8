namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// Declares nothing of its own; all its members come from CancelToken.
    /// </summary>
    public class CancelTokenImpl : CancelToken
    {
    }
}
