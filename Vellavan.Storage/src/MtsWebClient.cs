using System;
using System.Net;

namespace Vellavan.Storage
{
    /// <summary>The web client of the server's plain (non-OData) endpoints; a request may run as long as an OData one.</summary>
    public class MtsWebClient : WebClient
    {
        private const int TimeoutMilliseconds = 1800 * 1000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            request.Timeout = TimeoutMilliseconds;
            return request;
        }
    }

    /// <summary>Credentials the data context sends: the signed-in Windows user's, for servers using Windows authentication.</summary>
    public static class WinAuthCredentials
    {
        public static ICredentials GetCredentials() => CredentialCache.DefaultCredentials;
    }
}
