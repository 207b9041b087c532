using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Services
{
    /// <summary>
    /// Azure AD sign-in of a service principal (client credentials), giving the bearer token that
    /// EventHubService sends to the key vault.
    /// </summary>
    public static class AuthHelper
    {
        private const string VaultResource = "https://vault.azure.net";

        /// <summary>
        /// Returns the access token, or null when Azure AD gives none; a failed request throws.
        /// </summary>
        public static async Task<string> AcquireTokenBySPN(string tenantId, string clientId, string clientSecret)
        {
            using (var client = new HttpClient())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "grant_type", "client_credentials" },
                    { "client_id", clientId },
                    { "client_secret", clientSecret },
                    { "resource", VaultResource }
                });
                using (var response = await client.PostAsync("https://login.microsoftonline.com/" + tenantId + "/oauth2/token", form))
                {
                    response.EnsureSuccessStatusCode();
                    var body = JObject.Parse(await response.Content.ReadAsStringAsync());
                    return (string)body["access_token"];
                }
            }
        }
    }
}
