using System;

/// <summary>
/// One interactive Google sign-in: AuthorizationUrl carries the client id, DriveName the client secret, Scopes the
/// scope; the handler puts the tokens { access, refresh, e-mail } in AuthenticationToken.
/// </summary>
public class GoogleAuthRequest : EventArgs
{
    public string AuthorizationUrl { get; set; }
    public string DriveName { get; set; }
    public string Scopes { get; set; }
    public string[] AuthenticationToken { get; set; }
}
