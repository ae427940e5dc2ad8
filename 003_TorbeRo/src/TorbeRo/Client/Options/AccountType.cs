namespace TorbeRo.Client.Options
{
    /// <summary>
    /// Where an account's provider keeps its data.
    /// </summary>
    public enum AccountType
    {
        USbased,
        UKbased,
    }
}
