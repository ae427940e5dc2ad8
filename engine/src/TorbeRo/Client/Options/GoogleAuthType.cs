namespace TorbeRo.Client.Options
{
    /// <summary>
    /// The credentials a Google Cloud Storage account uses.
    /// </summary>
    public enum GoogleAuthType
    {
        InteroperableAccess,
        OAuth20,
        ServiceAccountThroughP12Key
    }
}
