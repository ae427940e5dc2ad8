// Stand-in for the Google client's token service (exchange of a sign-in code, revocation), over the sign-in
// stand-in TorbeRo.Stubs.GoogleSignIn. The proxy is not used: the service is local.
using TorbeRo.Base.Exceptions;
using TorbeRo.GoogleClient;
using TorbeRo.GoogleClient.Data;
using TorbeRo.Stubs;

public class TokenRevoker
{
    /// <summary>Exchanges a code given out for this client (once) for its tokens; throws Status403Exception otherwise.</summary>
    public GoogleAuthToken GetAuthToken(string clientId, string clientSecret, string code, object proxy)
    {
        lock (GoogleSignIn.Lock)
        {
            GoogleGrants grants = StandInSettings.Load<GoogleGrants>(GoogleSignIn.StorePath) ?? new GoogleGrants();
            GoogleGrant grant = grants.Grants.Find(g => g.Code != null && g.Code == code && g.ClientId == clientId);
            if (grant == null)
            {
                throw new Status403Exception("invalid_grant: the code is not valid for this client.");
            }
            grant.Code = null;
            grant.AccessToken = "ya29." + System.Guid.NewGuid().ToString("N");
            grant.RefreshToken = "1/" + System.Guid.NewGuid().ToString("N");
            StandInSettings.Save(GoogleSignIn.StorePath, grants);
            return new GoogleAuthToken(grant.AccessToken, grant.RefreshToken, grant.Email);
        }
    }

    /// <summary>Revokes the grant that the access or refresh token belongs to; throws Status403Exception for an unknown token.</summary>
    public void RevokeToken(string token, object proxy)
    {
        lock (GoogleSignIn.Lock)
        {
            GoogleGrants grants = StandInSettings.Load<GoogleGrants>(GoogleSignIn.StorePath) ?? new GoogleGrants();
            if (grants.Grants.RemoveAll(g => token != null && (g.AccessToken == token || g.RefreshToken == token)) == 0)
            {
                throw new Status403Exception("invalid_token: the token is not known.");
            }
            StandInSettings.Save(GoogleSignIn.StorePath, grants);
        }
    }
}
