using System.Net;

namespace Metcal.Storage
{
    /// <summary>Credentials a storage's data context sends: the signed-in Windows user's, for servers using Windows authentication.</summary>
    public static class WinAuthCredentials
    {
        public static ICredentials GetCredentials() => CredentialCache.DefaultCredentials;
    }
}
