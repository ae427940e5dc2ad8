/// <summary>
/// Marks an internal type that callers can ask to refresh itself.
/// </summary>
internal interface IRefreshable
{
    void Refresh();
}
