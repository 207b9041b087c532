using System.Net.Http;
using System.Threading.Tasks;

namespace BrasaRex.Services
{
    /// <summary>
    /// Stand-in for the sign-in of a service principal (client credentials) that gives the bearer
    /// token EventHubService sends to the key vault. A sign-in service is not rebuilt here: no such
    /// service is reachable from this host, so the sign-in fails as it does without a network, and
    /// EventHubService's own error handling takes over.
    /// </summary>
    public static class AuthHelper
    {
        public static Task<string> AcquireTokenBySPN(string tenantId, string clientId, string clientSecret)
        {
            throw new HttpRequestException("No sign-in service is reachable from this host.");
        }
    }
}
