namespace TorbeRo.Base.StreamImpl
{
    /// <summary>
    /// Something a long operation asks whether it is to stop.
    /// </summary>
    public interface ICancelable
    {
        bool IsCanceled { get; }
    }
}
