// Stand-in for the Google client's tokens from a sign-in (see TokenRevoker.GetAuthToken).
namespace TorbeRo.GoogleClient.Data
{
    public class GoogleAuthToken
    {
        public GoogleAuthToken(string accessToken, string refreshToken, string email)
        {
            AccessToken = accessToken;
            RefreshToken = refreshToken;
            Email = email;
        }

        public string AccessToken { get; private set; }
        public string RefreshToken { get; private set; }
        public string Email { get; private set; }

        /// <summary>As { access token, refresh token, e-mail }.</summary>
        public static implicit operator string[](GoogleAuthToken token)
        {
            return token == null ? null : new[] { token.AccessToken, token.RefreshToken, token.Email };
        }
    }
}
