/*
 * Sends JSON messages to an Azure Event Hub over HTTP, signing each request with a shared access
 * signature built from a key read out of Azure Key Vault. PostTag retries TryPostTag, which reuses
 * the cached token or else gets a bearer token from AuthHelper, fetches the key with
 * GetSingleSecret, signs a token with createToken and caches it before PostTelemetryAsync sends
 * the message. Every endpoint and credential is picked by PrinoMex.Current.Mode each time it is
 * read. MainAsync runs the same steps without the cache and posts a fixed sample event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using Xamarin.Forms;
using BrasaRex.SAL;

namespace BrasaRex.Services {
    /// <summary>
    /// All state is held in static fields, so the cached token is shared by every caller in the
    /// process.
    /// </summary>
    public class EventHubService {

        //---dev
        static string dev_tenantId = "<dev-tenant-id>";
        static string dev_clientId = "<dev-client-id>";
        static string dev_clientSecret = "<dev-client-secret>";
        static string dev_vaultName = "example-vault-dev";
        static string dev_secretName = "eventhub-pk";
        static string dev_ehPolicyName = "RootManageSharedAccessKey";
        static string dev_ehUri = "https://dev-eventhub.example/events/";
        static string dev_ehPostUri = "https://dev-eventhub.example/events/messages?timeout=60&api-version=2014-01";

        //---prod
        static string prod_tenantId = "<prod-tenant-id>";
        static string prod_clientId = "<prod-client-id>";
        static string prod_clientSecret = "<prod-client-secret>";
        static string prod_vaultName = "example-vault-prod";
        static string prod_secretName = "eventhub-pk";
        static string prod_ehPolicyName = "RootManageSharedAccessKey";
        static string prod_ehUri = "https://prod-eventhub.example/events/";
        static string prod_ehPostUri = "https://prod-eventhub.example/events/messages?timeout=60&api-version=2014-01";

        /// <summary>
        /// Controls whether PostTag sends a background exception report for each failed attempt.
        /// </summary>
        static bool sendError = true;
        /// <summary>
        /// Holds the signature token after it is first created; TryPostTag reuses it for later
        /// posts, and nothing in this class resets it.
        /// </summary>
        static string savedFutuToken = null;

        /// <summary>
        /// Each property checks the mode again on every read, so any value other than exactly
        /// "prod", including null, selects the dev settings.
        /// </summary>
        static string tenantId => PrinoMex.Current.Mode == "prod" ? prod_tenantId : dev_tenantId;
        static string clientId => PrinoMex.Current.Mode == "prod" ? prod_clientId : dev_clientId;
        static string clientSecret => PrinoMex.Current.Mode == "prod" ? prod_clientSecret : dev_clientSecret;
        static string vaultName => PrinoMex.Current.Mode == "prod" ? prod_vaultName : dev_vaultName;
        static string secretName => PrinoMex.Current.Mode == "prod" ? prod_secretName : dev_secretName;
        static string ehPolicyName => PrinoMex.Current.Mode == "prod" ? prod_ehPolicyName : dev_ehPolicyName;
        static string ehUri => PrinoMex.Current.Mode == "prod" ? prod_ehUri : dev_ehUri;
        static string ehPostUri => PrinoMex.Current.Mode == "prod" ? prod_ehPostUri : dev_ehPostUri;

        /// <summary>
        /// Makes up to maxRetry + 1 attempts and returns true on the first success. For example,
        /// maxRetry = 2 gives three attempts, each followed by a 3 second wait, so a false result
        /// arrives after about 9 seconds plus request time. A negative maxRetry makes no attempt at
        /// all.
        /// </summary>
        public static async Task<bool> PostTag(string messageString, int maxRetry = 0)
        {
            int retryCount = 0;
            while (retryCount <= maxRetry)
            {
                try {
                    var result = await TryPostTag(messageString);
                        // A false result means a non-success HTTP status; it is retried without
                        // being logged, and only thrown exceptions are reported.
                        if (result == true) return result;
                }
                catch (Exception ex) {
                    if (sendError) {
                        // This task is not awaited, so the report runs in the background and does
                        // not delay or stop the next retry.
                        Task.Run(async ()=>
                        {
                            await PrinoMex.Current.Connection.MobileLogException(
                                                "#eventhub_error" + " : " +
                                                "tag=" + messageString + " " +
                                                "exception=" + ex.GetType().Name + " : " + ex.ToString(),
                                                null
                                            );
                        });
                    }
                }

                retryCount++;
                // The wait also runs after the final failed attempt, before false is returned.
                await Task.Delay(3000);
            }
            return false;
        }

        private static async Task<bool> TryPostTag(string messageString)
        {
            var client_token = savedFutuToken;

            // Runs only when no token is cached. An exception from token acquisition or the secret
            // fetch passes up to PostTag, which counts it as a failed attempt.
            if (String.IsNullOrEmpty(client_token)) {
                var accessToken = await AuthHelper.AcquireTokenBySPN(tenantId, clientId, clientSecret);

                using (HttpClient client = new HttpClient()) {
                    string mediaType = "application/json";
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(mediaType));
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + accessToken);
                    client.BaseAddress = new Uri("https://" + vaultName + ".vault.azure.net");

                    var eventhub_privateKey = await GetSingleSecret(client);

                    client_token = createToken(ehUri, ehPolicyName, eventhub_privateKey);
                }

                // Only a non-empty token is cached, so later calls skip the Key Vault round trip.
                if (string.IsNullOrEmpty(client_token) == false) savedFutuToken = client_token;
            }

            return await PostTelemetryAsync(ehPostUri, client_token, messageString);
        }

        /// <summary>
        /// The url passed in is absolute, so PostAsync sends to it rather than to BaseAddress. The
        /// method returns true only for a 2xx status, and does not throw on an error status.
        /// </summary>
        private static async Task<bool> PostTelemetryAsync(string url, string fujuTokenEh, string messageString)
        {
            var uriString = "example-dev";
            var messageBytes = Encoding.UTF8.GetBytes(messageString);

            HttpClient client = new HttpClient()
            {
                BaseAddress = new Uri(string.Format("https://{0}.servicebus.windows.net/", uriString))
            };

            // Adds the token string as the raw Authorization value, without parsing it as a header
            // value.
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", fujuTokenEh);

            var content = new StringContent(messageString, Encoding.UTF8, "application/json");
            content.Headers.Add("ContentType", "application/atom+xml");

            using (HttpResponseMessage response = await client.PostAsync(url, content)) {
                var r = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode == false) return false;

                return true;
            }
        }
        /// <summary>
        /// Repeats TryPostTag's token steps without reading or writing the cache, then posts the
        /// sample event. Any failure propagates to the caller.
        /// </summary>
        public static async Task MainAsync()
        {
            // Authenticate with Azure AD using the 'Client Credentials' flow
            var accessToken = await AuthHelper.AcquireTokenBySPN(tenantId, clientId, clientSecret);

            // Create HttpClient
            using (HttpClient client = new HttpClient()) {
                string mediaType = "application/json";
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(mediaType));
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + accessToken);
                client.BaseAddress = new Uri("https://" + vaultName + ".vault.azure.net");

                // GetSingleSecret depends on the base address and bearer header set just above.
                var eventhub_privateKey = await GetSingleSecret(client);

                var fujuTokenEh = createToken(ehUri, ehPolicyName, eventhub_privateKey);

                mediaType = "application/atom+xml";
                await PostTelemetryAsync(ehPostUri, fujuTokenEh);

            }
        }

        /// <summary>
        /// Serializes a fixed anonymous object with Newtonsoft, stamped with local DateTime.Now.
        /// Unlike the three-argument overload, it throws on a non-success status, and on success it
        /// returns the response body read as an object.
        /// </summary>
        private static async Task<object> PostTelemetryAsync(string ehUri, string fujuTokenEh)
        {
            var uriString = "example-dev";

            var content = new {
                SessionId = "session_id1",
                UserId = "user_id1",
                LogType = "CustomizeMenuConfirm",
                Name = "CustomizeMenuConfirm",
                DateTime = DateTime.Now
            };

            var sendingString = JsonConvert.SerializeObject(content);

            var messageBytes = Encoding.UTF8.GetBytes(sendingString);

            HttpClient client = new HttpClient()
            {
                BaseAddress = new Uri(string.Format("https://{0}.servicebus.windows.net/", uriString))
            };

            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", fujuTokenEh);

            var stringContent = new StringContent(sendingString, Encoding.UTF8, "application/json");
            stringContent.Headers.Add("ContentType", "application/atom+xml");

            using (HttpResponseMessage response = await client.PostAsync(ehUri, stringContent)) {

                var status = response.IsSuccessStatusCode;
                response.EnsureSuccessStatusCode();

                return await response.Content.ReadAsAsync<object>();
            }
        }

        /// <summary>
        /// Sets the expiry to the current Unix seconds plus 604800 (seven days). For example, at
        /// 1,700,000,000 the value of se is 1700604800. The string signed is the URL-encoded
        /// resource URI, a newline and the expiry. It is hashed with HMAC-SHA256 keyed by the UTF-8
        /// bytes of the key, then Base64-encoded.
        /// </summary>
        private static string createToken(string resourceUri, string keyName, string key)
        {
            TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1);
            int tokenTimeToLive = 604800;
            var expiresOn = Convert.ToString((int)span.TotalSeconds + tokenTimeToLive);

            string stringToSign = WebUtility.UrlEncode(resourceUri) + "\n" + expiresOn;
            HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
            var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
            // The signature is URL-encoded again here because Base64 output can contain '+', '/'
            // and '='. InvariantCulture keeps the formatting independent of device locale.
            string token = String.Format(System.Globalization.CultureInfo.InvariantCulture, "SharedAccessSignature sr={0}&sig={1}&se={2}&skn={3}", WebUtility.UrlEncode(resourceUri), WebUtility.UrlEncode(signature), expiresOn, keyName);
            return token;
        }

        /// <summary>
        /// Reads one secret from the client's vault and returns its "value" field. A non-success
        /// status throws HttpRequestException. If the field is absent, the indexer yields null and
        /// ToString throws.
        /// </summary>
        public static async Task<string> GetSingleSecret(HttpClient client)
        {
            var requstUrl = "/secrets/" + secretName + "?api-version=2016-10-01";

            using (HttpResponseMessage httpResponse = await client.GetAsync(requstUrl)) {
                httpResponse.EnsureSuccessStatusCode();

                JObject resultObject = JObject.Parse(await httpResponse.Content.ReadAsStringAsync());

                return resultObject["value"].ToString();
            }
        }

        /// <summary>
        /// Returns the ids found in this single list response and follows no further links. An
        /// empty "value" array gives an empty list.
        /// </summary>
        public static async Task<List<string>> GetSecret(HttpClient client)
        {
            var requstUrl = "/secrets?api-version=2016-10-01";

            using (HttpResponseMessage response = await client.GetAsync(requstUrl)) {
                response.EnsureSuccessStatusCode();

                // Only the secret ids are returned, e.g. https://{vaultName}.vault.azure.net/secrets/{secret-name}/{secret-version}
                return (new List<string>(((JObject.Parse(await response.Content.ReadAsStringAsync()))).SelectTokens("value[*].id").Select(s => (string)s).ToList()));
            }
        }
    }
}
