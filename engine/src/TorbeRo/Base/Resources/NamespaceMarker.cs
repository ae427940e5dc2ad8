namespace TorbeRo.Base.Resources
{
    /// <summary>
    /// Files import this namespace; nothing of it is used yet.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
