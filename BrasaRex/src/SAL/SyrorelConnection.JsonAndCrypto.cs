/*
 * Carries the app's JSON calls to the server. SendJsonRequestAsync retries
 * TrySendJsonRequestAsync, which serializes the request, AES-encrypts it together with a
 * device-info record under a session key, posts both through SendRawRequestAsync and decrypts the
 * Base64 reply. The key lives in EncryptKey: RequestKey fetches it once under _requestKeySemaphor,
 * and ResetKey replaces it whenever the server answers KEY_EXPIRED. Replies on URLs other than
 * login and logout pass DetectErrorResponse, which turns version and session markers into
 * SyrorelServiceException. TrySendJsonRequestAsyncRobo and SendAPIRequestAsync form a second path
 * for prebuilt JSON, and the GetRawDataFromUrl methods fetch plain bytes or an encrypted-token
 * GET.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ModernHttpClient;
using System.Net.Http;
using System.IO;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BrasaRex.Resources;
using Xamarin.Forms;
using BrasaRex.Views.NDID;
using System.Net;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Sends JSON text that the caller has already serialized. It goes through
        /// SendAPIRequestAsync instead of SendRawRequestAsync and has no outer retry loop. When
        /// EncryptKey is null it calls ResetKey directly, without _requestKeySemaphor, rather than
        /// RequestKey.
        /// </summary>
        private async Task<string> TrySendJsonRequestAsyncRobo(string url, string jsonData, int retryReq = 0)
        {
            var device = DeviceInfo.Current;
            String appVersion = "";
            bool _isEncrypt = true;
            String requestJson = (jsonData);
            DeviceInfo deviceInfo = DeviceInfo.Current;
            string platform;
            // The platform tag becomes the first part of AppVersion. iOS splits into iphone, ipad
            // or ios by idiom, Android gives android, and any other runtime gives other.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    platform = "iphone";
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    platform = "ipad";
                }
                else
                {
                    platform = "ios";
                }
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                platform = "android";
            }
            else
            {
                platform = "other";
            }

            String deviceModel;

            // The model comes from GetDeviceModel here, while TrySendJsonRequestAsync works out
            // the iOS model itself.
            deviceModel = deviceInfo.GetDeviceModel();

            DeviceInfoObject deviceInfoObject = new DeviceInfoObject();
            deviceInfoObject.DeviceID = deviceInfo.DeviceID;
            deviceInfoObject.PageCode = "";
            deviceInfoObject.Opercarrier = deviceInfo.Operator;
            deviceInfoObject.MacAddress = deviceInfo.MacAddress;
            deviceInfoObject.DeviceSerialNo = deviceInfo.DeviceSerial;
            deviceInfoObject.DeviceOS = deviceInfo.DeviceOS;
            deviceInfoObject.DeviceOSVersion = deviceInfo.OSVersion;
            // AppVersion joins three parts with underscores. For example, an Android device sends
            // android, then _mode, then PrinoMex.Version, each separated by an underscore.
            deviceInfoObject.AppVersion = platform + "_" + _mode + "_" + PrinoMex.Version;
            deviceInfoObject.Language = PrinoMex.Current.Language;
            deviceInfoObject.MyDeviceGuid = SyrorelIdentity.Current.MyDeviceGuid;
            deviceInfoObject.DeviceModel = deviceModel;
            deviceInfoObject.DeviceHardware = deviceInfo.DeviceHardware;
            deviceInfoObject.DeviceToken = deviceInfo.DeviceToken;
            String deviceInfoJson = JsonConvert.SerializeObject(deviceInfoObject);

            String queryStringLog = requestJson;
            // Only the log copy is shortened. A 3000-character request logs its first 2048
            // characters plus "...", 2051 in all, and the full text is still encrypted and sent.
            if (queryStringLog.Length > 2048)
            {
                queryStringLog = queryStringLog.Substring(0, 2048) + "...";
            }
            String responseString;
            if (_isEncrypt)
            {
                if (EncryptKey == null)
                {
                    EncryptKey = await ResetKey();
                }
                // The key is kept in a local so that the reply is decrypted with the same key that
                // encrypted this request.
                byte[] key = EncryptKey;
                RequestObject requestObject = new RequestObject();
                requestObject.ServiceKey = _serverSessionId;
                // The request body and the device info are encrypted separately under one key and
                // travel as Base64 strings beside the plain ServiceKey.
                requestObject.EncryptData = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(requestJson), key));
                requestObject.DeviceInfo = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(deviceInfoJson), key));
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url + " " + queryStringLog);

                // With an empty service name, SendAPIRequestAsync only adds a trailing slash to
                // url. Passing a retry count of 0 keeps the DEVICERETRY header off.
                responseString = await SendAPIRequestAsync(url, "", JsonConvert.SerializeObject(requestObject), 0);
                // The server reports an expired key with a plain-text prefix instead of
                // ciphertext. The request is rebuilt with a fresh key and sent once more. A second
                // KEY_EXPIRED is not caught here and fails in FromBase64String below.
                if (responseString.StartsWith("KEY_EXPIRED", StringComparison.OrdinalIgnoreCase))
                {
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypt key expired, request a new key ..");
                    key = EncryptKey = await ResetKey();
                    // ServiceKey is read again after ResetKey, so the resent request carries
                    // whatever session id is current at that point.
                    requestObject.ServiceKey = _serverSessionId;
                    requestObject.EncryptData = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(requestJson), key));
                    requestObject.DeviceInfo = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(deviceInfoJson), key));
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url + " " + queryStringLog);
                    responseString = await SendAPIRequestAsync(url, "", JsonConvert.SerializeObject(requestObject), 0);
                }
                // This check runs on the raw text before decryption, so markers sent in plain text
                // are caught before the Base64 step.
                if (url != URL_LOGIN && url != URL_LOGOUT)
                {
                    DetectErrorResponse(responseString);
                }

                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encryptedData : " + responseString);
                // The reply must be Base64 of AES ciphertext. Anything else throws FormatException
                // from FromBase64String, and this method does not catch it.
                byte[] encryptedResponse = System.Convert.FromBase64String(responseString);
                byte[] decryptedResponse = Decrypt(encryptedResponse, key);
                responseString = System.Text.Encoding.UTF8.GetString(decryptedResponse, 0, decryptedResponse.Length);
            }
            else
            {
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send " + url + " " + queryStringLog);
                responseString = await SendRawRequestAsync(url, appVersion, requestJson, retryReq);
            }

            String log = responseString;
            if (log != null && log.Length > 2048)
            {
                log = log.Substring(0, 2048) + "...";
            }
            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: receive : " + log);
            // This second check sees the decrypted text, so an error marker inside the encrypted
            // payload is caught too.
            if (url != URL_LOGIN && url != URL_LOGOUT)
            {
                DetectErrorResponse(responseString);
            }

            return responseString;
        }
        /// <summary>
        /// Posts jsonString as application/json to url plus servicename and returns the body text.
        /// A non-success status throws X06. Otherwise the body passes DetectErrorResponse unless
        /// url is the login or logout URL.
        /// </summary>
        private async Task<string> SendAPIRequestAsync(String url, String servicename, String jsonString, int retryReq = 0)
        {
            // Joins url and servicename with exactly one slash: a base ending in /api with service
            // Foo becomes /api/Foo, and a base ending in /api/ gets no second slash. When
            // IsNullOrEmpty reports true, the join is skipped and url goes to new Uri unchanged.
            if (!ExtentionStaticClass.IsNullOrEmpty(url))
            {
                if (!url.EndsWith("/"))
                {
                    url += "/";
                }
                url += servicename;
            }

            var uri = new Uri(url);

            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send POST request ...");
            var content = new StringContent(jsonString, Encoding.UTF8, "application/json");
            // The login session id header is added only when an id is set, so calls made before
            // login carry none.
            var sessionId = PrinoMex.Current.AnalyticUserLoginSessionId;
            if (!string.IsNullOrEmpty(sessionId))
            {
                content.Headers.Add("LOGIN_SESSION_ID", sessionId);
            }
            try
            {
                // This header carries the send time as a file-time tick count. Any failure while
                // adding it is swallowed, so the request still goes out.
                content.Headers.Add("DEVICEREQUEST", DateTime.Now.ToFileTimeUtc().ToString());
            }
            catch { }

            try
            {
                // The attempt number is sent only from the second attempt on, so a first try
                // carries no DEVICERETRY header.
                if (retryReq > 0)
                {
                    content.Headers.Add("DEVICERETRY", retryReq.ToString());
                }
            }
            catch { }
            // The post uses the shared _httpClient. Because of ConfigureAwait(false), the code
            // after the await may run off the UI thread.
            using (var response = await _httpClient.PostAsync(uri, content).ConfigureAwait(false))
            {
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request sent, wait for response ...");
                if (!response.IsSuccessStatusCode)
                {
                    // The third argument is the numeric status. GetHashCode of an HttpStatusCode
                    // gives its integer value, so NotFound becomes "404".
                    throw new SyrorelServiceException("X06", "Invalid HTTP status in response : " + response.StatusCode.ToString(), response.StatusCode.GetHashCode().ToString());
                }

                String responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response received");
                if (url != URL_LOGIN && url != URL_LOGOUT)
                {
                    DetectErrorResponse(responseString);
                }

                return responseString;
            }
        }

        /// <summary>
        /// The named flags come from the call sites. checkON and checkNetworkOnline fail the call at
        /// once with a network error (X05) when the device has no internet access. The others ask
        /// for what this pipeline already does on every request: it sends the device info and the
        /// session with the AES-encrypted body, accepts no self-signed certificate and returns the
        /// raw response text, so they change nothing here.
        /// </summary>
        private async Task<string> SendJsonRequestAsync(String url, String path, Object request, bool retryable = true, bool sendError = true,
            bool checkON = false, bool checkNetworkOnline = false, bool addDeviceHeader = false, bool addTrackingCodeHeader = false,
            bool addUserToken = false, bool addUtokenHeader = false, bool allowSelfSignedCert = false, bool useTokenResult = false,
            bool sendAuthenHeader = false, bool sendKeyAes = false)
        {
            // This check comes before the loop, so an offline device fails at once, with no retry
            // and no error report.
            if ((checkON || checkNetworkOnline) && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                throw new WebException("network is not available");
            int retryCount = 0;
            Exception lastException = null;
            while (retryCount < RETRY_MAX)
            {
                try
                {
                    // The attempt number goes down as retryReq and starts at 0. url and path are
                    // joined with a slash here.
                    return await TrySendJsonRequestAsync(url + "/" + path, request, retryCount);
                }
                catch (Exception e)
                {
                    // The counter is raised before the checks, so it counts failed attempts.
                    retryCount++;
                    if (sendError)
                    {
                        // The error report is started on the thread pool and not awaited, so a
                        // slow or failing report does not hold up the retry.
                        Task.Run(async () => { await SendErrorAsync(e.Message, path); });
                    }
                    lastException = e;
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: exception occurs " + e.GetType().Name + " " + e);


                    if (retryable == false)
                    {
                        WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request is not retryable, throw exception");
                        throw e;
                    }
                    // The limit depends on the exception through GetMaxAllowedRetry. For example,
                    // with a limit of 1 the first failure gives retryCount 1, which is not above
                    // 1, so the call waits and tries again. The second failure gives 2 and is
                    // thrown. RETRY_MAX caps the attempts from the loop side.
                    int maxAllowedRetry = GetMaxAllowedRetry(e);

                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: retryCount=" + retryCount + " maxAllowedRetry=" + maxAllowedRetry);
                    if (retryCount > maxAllowedRetry)
                    {
                        WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: retryCount > maxAllowedRetry, throw exception");
                        throw e;
                    }
                }
                // There is no wait after the last attempt that RETRY_MAX allows, since the loop
                // ends right after it.
                if (retryCount < RETRY_MAX)
                {
                    await Task.Delay(RETRY_DELAY);
                }
            }
            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: no retry left, throw exception");
            // Reached only when every attempt up to RETRY_MAX failed without an earlier throw.
            throw lastException;
        }
        /// <summary>
        /// One attempt of the main pipeline. It serializes the request, encrypts it with the
        /// session key, sends it through SendRawRequestAsync, recovers once from KEY_EXPIRED, then
        /// checks and decrypts the reply. Exceptions propagate to SendJsonRequestAsync, which
        /// decides whether to retry.
        /// </summary>
        private async Task<string> TrySendJsonRequestAsync(String url, Object request, int retryReq = 0)
        {
            var device = DeviceInfo.Current;
            String appVersion = "";
            bool _isEncrypt = true;

            // The request is serialized with default Newtonsoft settings, so null fields are
            // written out as null.
            String requestJson = JsonConvert.SerializeObject(request);
            DeviceInfo deviceInfo = DeviceInfo.Current;
            string platform;
            // Same platform tag as in the Robo send path.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    platform = "iphone";
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    platform = "ipad";
                }
                else
                {
                    platform = "ios";
                }
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                platform = "android";
            }
            else
            {
                platform = "other";
            }

            String deviceModel;
            // iOS hardware that DeviceInfo cannot identify is reported by the enum name iPhone.
            // Identified hardware sends its hardware string, and other platforms send DeviceModel.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (device.DeviceModelHardware == DeviceInfo.IOSHardware.Unknown)
                {
                    deviceModel = DeviceInfo.IOSHardware.iPhone.ToString();
                }
                else
                {
                    deviceModel = device.DeviceModelHardwareString;
                }
            }
            else
            {
                deviceModel = device.DeviceModel;
            }

            DeviceInfoObject deviceInfoObject = new DeviceInfoObject();
            deviceInfoObject.DeviceID = deviceInfo.DeviceID;
            deviceInfoObject.PageCode = "";
            deviceInfoObject.Opercarrier = deviceInfo.Operator;
            deviceInfoObject.MacAddress = deviceInfo.MacAddress;
            deviceInfoObject.DeviceSerialNo = deviceInfo.DeviceSerial;
            deviceInfoObject.DeviceOS = deviceInfo.DeviceOS;
            deviceInfoObject.DeviceOSVersion = deviceInfo.OSVersion;
            deviceInfoObject.AppVersion = platform + "_" + _mode + "_" + PrinoMex.Version;
            deviceInfoObject.Language = PrinoMex.Current.Language;
            deviceInfoObject.MyDeviceGuid = SyrorelIdentity.Current.MyDeviceGuid;
            deviceInfoObject.DeviceModel = deviceModel;
		    deviceInfoObject.DeviceHardware = deviceInfo.DeviceHardware;
            deviceInfoObject.DeviceToken = deviceInfo.DeviceToken;
            String deviceInfoJson = JsonConvert.SerializeObject(deviceInfoObject);
            String queryStringLog = requestJson;
            if (queryStringLog.Length > 2048)
            {
                queryStringLog = queryStringLog.Substring(0, 2048) + "...";
            }
            String responseString;
            if (_isEncrypt)
            {
                // Double-checked fetch. The outer test skips the semaphore once a key exists, and
                // the inner test stops requests queued behind the first one from each fetching a
                // new key.
                if (EncryptKey == null)
                {
                    await _requestKeySemaphor.WaitAsync();
                    try {
                        if (EncryptKey == null)
                        {
                            EncryptKey = await RequestKey();
                        }
                    }
                    finally {
                        _requestKeySemaphor.Release();
                    }
                }
                // The key is kept in a local so that the reply is decrypted with the key this
                // request used, even if another request replaces EncryptKey meanwhile.
                byte[] key = EncryptKey;
                RequestObject requestObject = new RequestObject();
                requestObject.ServiceKey = _serverSessionId;
                requestObject.EncryptData = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(requestJson), key));
                requestObject.DeviceInfo = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(deviceInfoJson), key));

                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url + " " + queryStringLog);
                // The envelope JSON carries the two ciphertexts, and retryReq passes the attempt
                // number on.
                responseString = await SendRawRequestAsync(url, appVersion, JsonConvert.SerializeObject(requestObject), retryReq);
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: responseString : " + responseString);
                if (responseString.StartsWith("KEY_EXPIRED", StringComparison.OrdinalIgnoreCase))
                {
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypt key expired, request a new key ..");
                    // The semaphore serializes the reset, but there is no second check, so each
                    // request that saw KEY_EXPIRED resets the key in turn.
                    await _requestKeySemaphor.WaitAsync();
                    try {
                        key = EncryptKey = await ResetKey();
                    }
                    finally {
                        _requestKeySemaphor.Release();
                    }
                    requestObject.ServiceKey = _serverSessionId;
                    requestObject.EncryptData = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(requestJson), key));
                    requestObject.DeviceInfo = System.Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(deviceInfoJson), key));

                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url + " " + queryStringLog);
                    responseString = await SendRawRequestAsync(url, appVersion, JsonConvert.SerializeObject(requestObject), retryReq);
                }
                // Plain-text markers are caught here before decryption, since those replies are
                // not Base64.
                if (url != URL_LOGIN && url != URL_LOGOUT)
                {
                    DetectErrorResponse(responseString);
                }
                try
                {
                    // A reply that is not Base64 is logged with its raw text and rethrown, so the
                    // retry loop sees the FormatException.
                    byte[] encryptedResponse = System.Convert.FromBase64String(responseString);
                    byte[] decryptedResponse = Decrypt(encryptedResponse, key);
                    responseString = Encoding.UTF8.GetString(decryptedResponse, 0, decryptedResponse.Length);
                }
                catch (FormatException exception) {
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: NOT base64 response:  " + responseString);
                    throw exception;
                }
            }
            else
            {
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send " + url + " " + queryStringLog);
                responseString = await SendRawRequestAsync(url, appVersion, requestJson, retryReq);
            }

            // The log copy is cut to 2048 characters plus an ellipsis, while responseString itself
            // stays whole.
            String log = responseString;
            if (log != null && log.Length > 2048)
            {
                log = log.Substring(0, 2048) + "...";
            }
            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: receive : " + log);
            // This second check runs on the decrypted text.
            if (url != URL_LOGIN && url != URL_LOGOUT)
            {
                DetectErrorResponse(responseString);
            }

            return responseString;
        }
        /// <summary>
        /// Downloads url with a GET through a new HttpClient that carries the given User-Agent, and
        /// returns the body bytes. Settings on the shared _httpClient do not apply. A non-success
        /// status throws X06 with the numeric code, and no encryption or DetectErrorResponse is
        /// involved.
        /// </summary>
        public async Task<byte[]> GetRawDataFromUrl(String url, string userAgent)
        {
            var uri = new Uri(url);

            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send GET request ...");
            HttpClient _client = new HttpClient();
            _client.DefaultRequestHeaders.Add("User-Agent", userAgent);
            using (var response = await _client.GetAsync(uri).ConfigureAwait(false))
            {
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request sent, wait for response ...");
                if (!response.IsSuccessStatusCode)
                {
                    throw new SyrorelServiceException("X06", "Invalid HTTP status in response : " + response.StatusCode.ToString(), response.StatusCode.GetHashCode().ToString());
                }

                Byte[] responseBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response received");
                return responseBytes;
            }
        }
        /// <summary>
        /// Same as the overload above, but without a User-Agent header.
        /// </summary>
        public async Task<byte[]> GetRawDataFromUrl(String url)
        {
            
            var uri = new Uri(url);

            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send GET request ...");
            HttpClient _client = new HttpClient();
            using (var response = await _client.GetAsync(uri).ConfigureAwait(false))
            {
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request sent, wait for response ...");
                if (!response.IsSuccessStatusCode)
                {
                    throw new SyrorelServiceException("X06", "Invalid HTTP status in response : " + response.StatusCode.ToString(), response.StatusCode.GetHashCode().ToString());
                }

                Byte[] responseBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response received");
                return responseBytes;
            }
        }

        /// <summary>
        /// Puts the token, already URL-encoded by the caller, in as the only query parameter.
        /// </summary>
        private string ToGetQueryString(String parms)
        {
            String data = "?token=" + parms;
            return data;
        }

        /// <summary>
        /// Joins param with "|", so ["a","b"] becomes a|b. It encrypts the result with
        /// EncryptGraph, Base64-encodes it and URL-encodes it, because Base64 can hold +, / and =
        /// that would break a query string. It then sends a GET for url?token=... on the shared
        /// _httpClient.
        /// </summary>
        public async Task<string> GetRawDataFromUrlGraph(string url, List<string> param)
        {
            var uri = new Uri(url);
            String value = string.Join("|", param);
            String encryptKey = System.Net.WebUtility.UrlEncode(System.Convert.ToBase64String(EncryptGraph(Encoding.UTF8.GetBytes(value))));
            string parms = ToGetQueryString(encryptKey);

            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send GET request ...");
            // uri + parms concatenates Uri.ToString() with the query text, so the base URL appears
            // in its normalized form.
            using (var response = await _httpClient.GetAsync(uri + parms).ConfigureAwait(false))
            {
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request sent, wait for response ...");
                if (!response.IsSuccessStatusCode)
                {
                    throw new SyrorelServiceException("X06", "Invalid HTTP status in response : " + response.StatusCode.ToString(), response.StatusCode.GetHashCode().ToString());
                }

                Byte[] responseBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response received");
                String responseString = Encoding.UTF8.GetString(responseBytes, 0, responseBytes.Length);
                // The reply is plain UTF-8 and is not decrypted, but it is still checked for error
                // markers.
                if (url != URL_LOGIN && url != URL_LOGOUT)
                {
                    DetectErrorResponse(responseString);
                }
                return responseString;
            }
        }
        /// <summary>
        /// Turns server markers into SyrorelServiceException, resetting the language in NDIDUtils
        /// and JHWUtils before each throw. A null responseString throws NullReferenceException at
        /// the first check.
        /// </summary>
        private void DetectErrorResponse(String responseString)
        {
            // The version marker must start the text and is matched ignoring case. The session
            // markers below may appear anywhere and are matched case-sensitively.
            if (responseString.StartsWith("VERSION_OUT_OF_DATE", StringComparison.OrdinalIgnoreCase))
            {
                NDIDUtils.ResetLanguage(null);
                Views.OpenAccOnline.New.JHWUtils.ResetLanguage();
                throw new SyrorelServiceException("X01", "version out of date");
            }
            else if (responseString.Contains("HPMMM0266W"))
            {
                NDIDUtils.ResetLanguage(null);
                Views.OpenAccOnline.New.JHWUtils.ResetLanguage();
                throw new SyrorelServiceException("X03", SyrorelConsts.SyrorelConnection.SessionTimeOutErrorMessage, "HPMMM0266W");
            }
            else if (responseString.Contains("HPMMM0266"))
            {
                NDIDUtils.ResetLanguage(null);
                Views.OpenAccOnline.New.JHWUtils.ResetLanguage();
                throw new SyrorelServiceException("X13", " ", "HPMMM0266#");
            }
        }
        /// <summary>
        /// Uses AES-CBC with PKCS7 padding and the shared InitialVector, and a null key falls back
        /// to EncryptKey. Output is padded up to the next 16-byte block, and a full block is added
        /// when the input is already aligned: 20 bytes give 32, and 16 bytes give 32. The key must
        /// be 16, 24 or 32 bytes, or CreateEncryptor throws.
        /// </summary>
        private Byte[] Encrypt(Byte[] data, Byte[] key = null)
        {
            using (Aes myAes = Aes.Create())
            {
                myAes.Mode = CipherMode.CBC;
                myAes.Padding = PaddingMode.PKCS7;

                // Create an encryptor to perform the stream transform.
                using (ICryptoTransform encryptor = myAes.CreateEncryptor(key ?? EncryptKey, InitialVector))
                {
                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            csEncrypt.Write(data, 0, data.Length);
                        }
                        // ToArray is read after the CryptoStream is disposed, because disposal
                        // writes the final padded block. A MemoryStream still allows ToArray once
                        // it is closed.
                        return msEncrypt.ToArray();
                    }

                }
            }
        }
        /// <summary>
        /// Same cipher settings and IV as Encrypt, but with a fixed key built from a constant
        /// string. Graph tokens therefore do not depend on EncryptKey or the session.
        /// </summary>
        private Byte[] EncryptGraph(Byte[] data)
        {
            using (Aes myAes = Aes.Create())
            {
                myAes.Mode = CipherMode.CBC;
                myAes.Padding = PaddingMode.PKCS7;

                // Create an encryptor to perform the stream transform.
                using (ICryptoTransform encryptor = myAes.CreateEncryptor(Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER"), InitialVector))
                {
                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            csEncrypt.Write(data, 0, data.Length);
                        }
                        return msEncrypt.ToArray();
                    }

                }
            }
        }
        /// <summary>
        /// Reverses Encrypt with the same mode, padding, IV and key fallback. A wrong key or
        /// damaged ciphertext typically surfaces as a CryptographicException when the padding is
        /// checked.
        /// </summary>
        private Byte[] Decrypt(Byte[] data, Byte[] key = null)
        {
            using (Aes myAes = Aes.Create())
            {
                myAes.Mode = CipherMode.CBC;
                myAes.Padding = PaddingMode.PKCS7;

                // Create a decryptor to perform the stream transform.
                using (ICryptoTransform decryptor = myAes.CreateDecryptor(key ?? EncryptKey, InitialVector))
                {
                    // Create the streams used for decryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        // The ciphertext is written through the decryptor into the memory stream,
                        // and the padding is stripped when the CryptoStream is disposed, before
                        // ToArray reads the result.
                        using (CryptoStream csDecrypt = new CryptoStream(msEncrypt, decryptor, CryptoStreamMode.Write))
                        {
                            csDecrypt.Write(data, 0, data.Length);
                        }
                        return msEncrypt.ToArray();
                    }

                }
            }
        }

        /// <summary>
        /// Runs deserialization on a task from Task.Factory.StartNew, so large replies are parsed
        /// off the caller's thread.
        /// </summary>
        private async Task<T> DeserializeObjectAsync<T>(String responseString)
        {
            return await Task.Factory.StartNew(() => {
                return JsonConvert.DeserializeObject<T>(responseString);
            });
        }
        /// <summary>
        /// Synchronous form that parses on the calling thread.
        /// </summary>
        private T DeserializeObject<T>(String responseString)
        {
            return JsonConvert.DeserializeObject<T>(responseString);
        }

        /// <summary>
        /// Fetches the first session key. In simulation mode it returns fixed key bytes without a
        /// network call. Otherwise the UTF-8 bytes of the register service's text reply become the
        /// key, so their length must suit AES. A null or empty reply throws X02.
        /// </summary>
        private async Task<Byte[]> RequestKey()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");
            }
            IDictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("servicename", "RequestKey");
            String responseString = await SendRequestAsync(URL_REGISTER_SERVICE, parms, true, true);
            if (responseString == null || responseString.Length == 0)
            {
                throw new SyrorelServiceException("X02", "invalid key from requestkey");
            }
            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: requestKey received");
            Byte[] requestKey = Encoding.UTF8.GetBytes(responseString);
            return requestKey;
        }

        /// <summary>
        /// Same as RequestKey but with servicename resetkey. It is called when the server reports
        /// KEY_EXPIRED, and in the Robo path it also supplies the first key.
        /// </summary>
        private async Task<Byte[]> ResetKey()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");
            }
            IDictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("servicename", "resetkey");
            String responseString = await SendRequestAsync(URL_REGISTER_SERVICE, parms, true, true);
            if (responseString == null || responseString.Length == 0)
            {
                throw new SyrorelServiceException("X02", "invalid key from requestkey");
            }
            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: requestKey received");
            Byte[] requestKey = Encoding.UTF8.GetBytes(responseString);
            return requestKey;
        }
    }
}
