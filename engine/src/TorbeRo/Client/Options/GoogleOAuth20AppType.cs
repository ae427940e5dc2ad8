namespace TorbeRo.Client.Options
{
    /// <summary>
    /// How a Google account signs in: as an installed application (interactive) or as a service account.
    /// </summary>
    public enum GoogleOAuth20AppType
    {
        OAuthClientApp,
        PgsaApp
    }
}
