// Stand-in for the Google sign-in service (OAuth 2.0): under Google/ in StandInSettings.DataFolder it keeps the
// codes given out for a consent (one use each) and the tokens they were exchanged for, until revoked.
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Stubs;

namespace TorbeRo.GoogleClient
{
    public static class GoogleSignIn
    {
        internal static string StorePath
        {
            get { return Path.Combine(StandInSettings.Folder("Google"), "grants.xml"); }
        }

        internal static readonly object Lock = new object();

        /// <summary>The user with that e-mail consents to the client's request for scope: gives the code to exchange.</summary>
        public static string IssueCode(string clientId, string scope, string email)
        {
            lock (Lock)
            {
                GoogleGrants grants = StandInSettings.Load<GoogleGrants>(StorePath) ?? new GoogleGrants();
                GoogleGrant grant = new GoogleGrant { ClientId = clientId, Scope = scope, Email = email, Code = "4/" + Guid.NewGuid().ToString("N") };
                grants.Grants.Add(grant);
                StandInSettings.Save(StorePath, grants);
                return grant.Code;
            }
        }
    }

    public class GoogleGrants
    {
        public List<GoogleGrant> Grants = new List<GoogleGrant>();
    }

    public class GoogleGrant
    {
        public string ClientId;
        public string Scope;
        public string Email;
        public string Code;
        public string AccessToken;
        public string RefreshToken;
    }
}
