/*
 * Sends POST requests to the app's server URLs, with retries, optional payload encryption, device
 * fields and session cookie capture. SendRequestAsync and SendRequestAsyncNoHeaderNoCookie loop
 * over their Try counterparts. Each Try method builds a URL-encoded query string from the caller's
 * pairs and may encrypt it under a shared key, which is fetched once behind a semaphore and
 * renewed when the server answers KEY_EXPIRED. The raw senders pick a JSON or form content type by
 * URL prefix, POST through a shared client and turn a non-success status into an X06
 * SyrorelServiceException; for non-REST URLs they also copy two session cookies into fields.
 * EncryptKey, the session id fields and the handler timeout are shared by every request on the
 * instance, while SendJsonRequestAsyncRobo builds its own client for a JSON body.
 */
using ModernHttpClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using System.Net;
using System.Threading;
using System.Net.Http.Headers;
using System.Net.Http.Formatting;
using System.IO;
using System.Text;
using System.Net.Security;

namespace BrasaRex.SAL
{
	public partial class SyrorelConnection
	{
		#region url ops
		/// <summary>
		/// Case-insensitive prefix test against the service base URLs. A true result makes both raw
		/// senders label the body application/json and skip reading session cookies, and this holds
		/// for any deeper path under one of these bases. url must not be null, since StartsWith is
		/// called on it.
		/// </summary>
		private bool IsRESTfulURL(string url)
		{
			return url.StartsWith(URL_NDID_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NDID_UNAUTHEN_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NDID_COMMON_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NDID_OPENACCOUNT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NDID_AUTHORIZE_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ROBO_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ROBO_SERVICE_API, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_AO_AccountOpening, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_DGLLOAN_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_KSE_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_AO2_Flip, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_STATEMENT_SEVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_TA_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_RSP_MUTUALFUND_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NDID_CLOSEACCOUNT, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_AO2_Flip, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_STATEMENT_SEVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_DGL_AUTO_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_FSS_SEVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_DSaving_MICRO_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_MANAGE_ACCOUNT_SEVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_TVC_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ESIGNATURE_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_MAP_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_SWIFT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_MAP_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_DEEPLINK_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_REGISTER_MICRO_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_REGISTER_AUTHENTICATED_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_D4V_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_D4V_UA_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_DVP_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_KYC_REVIEW_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NEWSUIT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NEWWEALTH_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_EPAYAUTHEN_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_SMS_BANKING_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_WITHDRAW_CONSENT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE_AUTHEN, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE_AUTHEN, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_FB_API, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_WITHDRAW_CONSENT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_KYC_REVIEW_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NEWSUIT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_GET_GLOBAL_BILL_ALERT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_ACTIVAT_BILL_ALERT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_DEACTIVAT_BILL_ALERT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_GET_BLOCKED_BILLER_LIST_BILL_ALERT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_BLOCK_BILLER_BILL_ALERT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_UNBLOCK_BILLER_BILL_ALERT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_BLOCKED_BILL_ALERT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_NDID_DSTATEMENT_SERVICE, StringComparison.OrdinalIgnoreCase)
				|| url.StartsWith(URL_PRIME_SERVICE, StringComparison.OrdinalIgnoreCase)
				;
		}
		/// <summary>
		/// Extra content headers keyed by URL prefix. Only URLs starting with
		/// URL_REGISTER_GETMSISDN get one; every other URL gets null, which both raw senders check
		/// before looping.
		/// </summary>
		private (string, string)[] GetCustomHeaders(string url)
		{
			if (url.StartsWith(URL_REGISTER_GETMSISDN, StringComparison.OrdinalIgnoreCase))
			{
				return new[]
				{
					("SourceRequest", "SYROREL Mobile App")
				};
			}
			return null;
		}
		#endregion url ops

		/// <summary>
		/// Sets the timeout on the shared native handler, so it stays in force for later requests
		/// through that handler until SetTimeOut or SetDefaultTimeOut is called again;
		/// SetTimeOut(30) gives a TimeSpan of 00:00:30.
		/// </summary>
		public void SetTimeOut(double seconds)
		{
			_nativeMessageHandler.Timeout = TimeSpan.FromSeconds(seconds);
		}

		/// <summary>
		/// Restores the 120-second (two-minute) timeout on the shared handler.
		/// </summary>
		public void SetDefaultTimeOut()
		{
			_nativeMessageHandler.Timeout = TimeSpan.FromSeconds(120);
		}

		/// <summary>
		/// Retry wrapper around TrySendRequestAsync. The attempt count is bounded both by RETRY_MAX
		/// and by GetMaxAllowedRetry for the exception type. For example, if GetMaxAllowedRetry
		/// returns 1, the first failure leaves retryCount at 1 and the call is retried. The second
		/// failure makes it 2, which is above 1, so that exception is thrown.
		/// The named flags come from the call sites. checkON and checkNetworkOnline fail the call at
		/// once with a network error (X05) when the device has no internet access. useGZip passes the
		/// reply through DGL_GZipDecompress (a reply that is not gzip comes back unchanged). The others ask
		/// for what this pipeline already does on every request: it posts, sends the device info and
		/// session with the AES key, accepts no self-signed certificate and returns the raw
		/// response text, so they change nothing here.
		/// </summary>
		private async Task<string> SendRequestAsync(string url, IDictionary<string, string> pairs, bool retryable = true, bool sendError = true,
			bool checkON = false, bool checkNetworkOnline = false, bool isJsonReq = false, bool isUsePost = true, bool useGZip = false,
			bool allowSelfSignedCert = false, bool addDeviceHeader = false, bool addTrackingCodeHeader = false, bool addUtokenHeader = false,
			bool sendAuthenHeader = false, bool sendKeyAes = false, bool useTokenResult = false)
		{
			if ((checkON || checkNetworkOnline) && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
				throw new WebException("network is not available");
			// retryCount is both the failure count and the attempt index passed down. The first
			// attempt passes 0, and the raw sender adds a DEVICERETRY header only from the second
			// attempt on.
			int retryCount = 0;
			Exception lastException = null;

			// The loop also caps attempts at RETRY_MAX whatever GetMaxAllowedRetry allows. With
			// RETRY_MAX 3 and an allowance of 5, three failures leave retryCount at 3, the loop
			// ends and the last exception is thrown at the bottom.
			while (retryCount < RETRY_MAX)
			{
				try
				{
					string response = await TrySendRequestAsync(url, pairs, retryCount);
					// Decompression runs only on success, on text that TrySendRequestAsync has
					// already passed through its error checks.
					return useGZip ? DGL_GZipDecompress(response) : response;
				}
				catch (Exception e)
				{
					// Incremented before the limit test, so the value compared below is the number
					// of failures so far, including this one.
					retryCount++;

					// The error report is started on the thread pool and not awaited, so its
					// outcome or duration never holds up the retry.
					if (sendError)
					{
						// Fire and forget
						Task.Run(() => ErrorLogService.SendErrorLogAsync(e,"",$"{pairs}"));
					}
					lastException = e;
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: exception occurs " + e.GetType().Name + " " + e?.ToString());
					// A non-retryable request rethrows on its first failure, after the log line
					// and the error report.
					if (!retryable)
					{
						WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request is not retryable, throw exception");
						throw e;
					}

					// The allowance is looked up from each new exception, so different failure
					// kinds get different retry budgets within the same call.
					int maxAllowedRetry = GetMaxAllowedRetry(e);
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: retryCount=" + retryCount + " maxAllowedRetry=" + maxAllowedRetry);
					if (retryCount > maxAllowedRetry)
					{
						WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: retryCount > maxAllowedRetry, throw exception");
						throw e;
					}
					// else continue retry
				}

				// Skips the pause after the failure that uses up RETRY_MAX, since the loop is
				// about to end.
				if (retryCount < RETRY_MAX)
				{
					await Task.Delay(RETRY_DELAY);
				}
			}

			WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: no retry left, throw exception");
			// Reached only when all RETRY_MAX attempts failed within their allowance. If RETRY_MAX
			// were zero or less, the loop would not run, lastException would still be null, and
			// throwing it raises NullReferenceException.
			throw lastException;
		}

		/// <summary>
		/// One attempt: fills the caller's pairs with device fields, decides whether to encrypt,
		/// sends through SendRawRequestAsync and checks the reply. It changes the caller's
		/// dictionary in place, so the added fields stay in pairs for later retries and for its
		/// owner.
		/// </summary>
		private async Task<string> TrySendRequestAsync(string url, IDictionary<string, string> pairs, int retryReq = 0)
		{
			var info = DeviceInfo.Current;
			string appVersion = "";

			// appVersion stays empty without device info, which makes SendRawRequestAsync leave
			// out the APPVERSION header.
			if (info != null)
			{

				// Maps platform and idiom to a tag: an iOS phone gives iphone, an iOS tablet ipad,
				// any other iOS idiom ios, Android android, anything else other. Joined with _mode
				// and the app version it reads deviceType_mode_version.
				var deviceType = Device.RuntimePlatform == Device.iOS ? (Device.Idiom == TargetIdiom.Phone ? "iphone" : (Device.Idiom == TargetIdiom.Tablet ? "ipad" : "ios")) : Device.RuntimePlatform == Device.Android ? "android" : "other";

				appVersion = deviceType + "_" + _mode + "_" + PrinoMex.Version;


			}

			// devicehardware serves as the marker that pairs is already filled, so a retry with
			// the same dictionary skips these Add calls, which would throw on duplicate keys for a
			// Dictionary. pairs must not be null here, since ContainsKey runs before the null
			// check further down.
			if (!pairs.ContainsKey("devicehardware"))
			{
				if (info != null)
				{
					// mandatory fields on server side
					pairs.Add("deviceid", info.DeviceID); // Identification Id ที่สร้างจาก UUID
					pairs.Add("pagecode", "");            // ตำแหน่งที่ของ UI Page
					pairs.Add("opercarrier", info.Operator);

					pairs.Add("macaddress", info.MacAddress);
					pairs.Add("deviceserialno", info.DeviceSerial);
					pairs.Add("deviceos", info.DeviceOS);
					pairs.Add("deviceosversion", info.OSVersion);
					pairs.Add("appversion", appVersion);
				}
				pairs.Add("language", PrinoMex.Current.Language.ToUpper()); // ภาษาที่ให้ Server ระบบแสดงผล
				pairs.Add("mydeviceguid", SyrorelIdentity.Current.MyDeviceGuid); // key ใน service เดิม
				// These fields are added even without device info; the device values are then
				// null, which ToQueryString sends as an empty value, such as devicemodel=.
				pairs.Add("devicemodel", info?.GetDeviceModel()); // รุ่นของ Device
				pairs.Add("devicebrand", info?.DeviceBrand);      // ยี่ห้อของ Device วิธีการหา ref.Android : build.brand / ios : [UIDevice currentDevice].name
				pairs.Add("devicehardware", info?.DeviceHardware);// ชื่อ hardware Android : build.hardware / ios : [[UIDevice currentDevice] model],
				pairs.Add("devicetoken", info?.DeviceToken);      // Token ที่ไดรับตอน Push Notification
			}

			// ถ้า pair ไม่ต้อง encrypt ให้ใส่เพิ่ม และ url ไม่ต้อง encrypt ใน 4 lines ด้านล่าง
			bool isRequestKeyCommand = false;
			// A servicename of requestkey or resetkey, in any letter case, turns encryption off
			// for this call.
			if (pairs != null && pairs.ContainsKey("servicename"))
			{
				string svc = pairs["servicename"];
				isRequestKeyCommand = (svc.Equals("requestkey", StringComparison.OrdinalIgnoreCase) || svc.Equals("resetkey", StringComparison.OrdinalIgnoreCase));
			}
			// Encryption is on unless the call is a key command or the URL exactly equals one of
			// the listed constants. The test compares whole strings, so a listed URL with an extra
			// path or query is still encrypted.
			bool shouldEncrypt = !isRequestKeyCommand && url != URL_LOGIN && url != URL_LOGOUT && url != URL_LANDINGPAGE_SERVICE && url != URL_LANDINGPAGE_EXTEND_SERVICE && url != URL_EAPP_SERVICE && url != URL_CBS && url != URL_TA && url != URL_REGISTER_GETMSISDN && url != URL_MKP_CBS; // ถ้า pair ไม่ต้อง encrypt exclude url ใน condition นี้

			// actual request sending
			string queryString = ToQueryString(pairs); // send the actual pairs, no syrorel settings
			// Only the log copy is cut: a 5000-character query logs its first 2048 characters plus
			// "...", while the full text is still sent.
			string queryStringLog = queryString;
			if (queryStringLog.Length > 2048)
			{
				queryStringLog = queryStringLog.Substring(0, 2048) + "...";
			}

			string respString;
			if (shouldEncrypt)
			{
				// The null check is repeated inside the semaphore, so concurrent callers that both
				// see null request one key between them.
				if (EncryptKey == null) // request key by requestkey command
				{
					await _requestKeySemaphor.WaitAsync();
					try
					{
						if (EncryptKey == null)
						{
							// The fetched key is stored in the shared EncryptKey, so later
							// requests on this instance reuse it without fetching.
							EncryptKey = await RequestKey();
						}
					}
					finally
					{
						_requestKeySemaphor.Release();
					}
				}

				// encryption
				byte[] key = EncryptKey;
				// The encrypted body holds a single field: the UTF-8 query text, encrypted with
				// key and Base64-encoded. ToQueryString then URL-encodes it again, so +, / and =
				// in the Base64 become %2B, %2F and %3D.
				IDictionary<string, string> encryptedPairs = new Dictionary<string, string>();
				encryptedPairs["encrypt"] = Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(queryString), key));
				WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url +" "+ queryStringLog);
				respString = await SendRawRequestAsync(url, appVersion, ToQueryString(encryptedPairs), retryReq);
				// A reply starting with KEY_EXPIRED, compared case-sensitively, leads to one key
				// renewal and exactly one resend of the same query text under the new key.
				if (respString.StartsWith("KEY_EXPIRED", StringComparison.Ordinal))
				{
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypt key expired, request a new key ..");
					// Unlike the first fetch, renewal does not test EncryptKey first. Each request
					// that sees KEY_EXPIRED fetches its own key, one at a time, and the last one
					// stored stays in EncryptKey.
					await _requestKeySemaphor.WaitAsync();
					try
					{
						key = EncryptKey = await RequestKey();
					}
					finally
					{
						_requestKeySemaphor.Release();
					}
					encryptedPairs["encrypt"] = Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(queryString), key));
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url + " " + queryStringLog);
					respString = await SendRawRequestAsync(url, appVersion, ToQueryString(encryptedPairs), retryReq);
				}
				// DetectErrorResponse sees the reply as the server sent it, before Base64
				// decoding; the decrypted text is checked again below.
				if (url != URL_LOGIN && url != URL_LOGOUT)
				{
					DetectErrorResponse(respString);
				}
				// decryption
				var encryptedData = Convert.FromBase64String(respString); // base64 string
				// Decrypt uses the key that encrypted this request, including a key renewed
				// above, even if another request has renewed EncryptKey since.
				var bytes = Decrypt(encryptedData, key);
				// The plaintext is decoded as UTF-8, the same encoding used for the request before
				// encryption.
				respString = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			}
			else // shouldn't encrypt
			{
				WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send " + url +" "+ queryStringLog);
				// Unencrypted calls send the query text itself, and the reply is used as received.
				respString = await SendRawRequestAsync(url, appVersion, queryString, retryReq);
			}

			string respStringLog = respString;
			// Same 2048-character cut as for the request; only the log copy is shortened, and
			// respString is returned whole.
			if (respStringLog != null && respStringLog.Length > 2048)
			{
				respStringLog = respStringLog.Substring(0, 2048) + "...";
			}
			WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: receive : " + respStringLog);

			// Login and logout replies skip this check and reach the caller unexamined. For every
			// other URL, the final text, decrypted if it was encrypted, goes through
			// DetectErrorResponse before it is returned.
			if (url != URL_LOGIN && url != URL_LOGOUT)
			{
				DetectErrorResponse(respString);
			}
			return respString;
		}

		/// <summary>
		/// Same retry loop as SendRequestAsync, without the network check, the gzip step or the
		/// extra flags, driving TrySendRequestAsyncNoHeaderNoCookie. retryCount again serves as the
		/// attempt index passed down.
		/// </summary>
		private async Task<string> SendRequestAsyncNoHeaderNoCookie(string url, IDictionary<string, string> pairs, bool retryable = true, bool sendError = true)
		{
			int retryCount = 0;
			Exception lastException = null;

			while (retryCount < RETRY_MAX)
			{
				try
				{
					return await TrySendRequestAsyncNoHeaderNoCookie(url, pairs, retryCount);
				}
				catch (Exception e)
				{
					retryCount++;

					if (sendError)
					{
						// Fire and forget
						Task.Run(() => ErrorLogService.SendErrorLogAsync(e,"",$"{pairs}"));
					}
					lastException = e;
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: exception occurs " + e.GetType().Name + " " + e?.ToString());
					if (!retryable)
					{
						WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request is not retryable, throw exception");
						throw e;
					}

					int maxAllowedRetry = GetMaxAllowedRetry(e);
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: retryCount=" + retryCount + " maxAllowedRetry=" + maxAllowedRetry);
					if (retryCount > maxAllowedRetry)
					{
						WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: retryCount > maxAllowedRetry, throw exception");
						throw e;
					}
					// else continue retry
				}

				if (retryCount < RETRY_MAX)
				{
					await Task.Delay(RETRY_DELAY);
				}
			}

			WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: no retry left, throw exception");
			throw lastException;
		}

		/// <summary>
		/// One attempt that, unlike TrySendRequestAsync, adds no device fields to pairs and sends
		/// through the client without cookies. pairs must be non-null, because ToQueryString
		/// enumerates it.
		/// </summary>
		private async Task<string> TrySendRequestAsyncNoHeaderNoCookie(string url, IDictionary<string, string> pairs, int retryReq = 0)
		{


			// ถ้า pair ไม่ต้อง encrypt ให้ใส่เพิ่ม และ url ไม่ต้อง encrypt ใน 4 lines ด้านล่าง
			bool isRequestKeyCommand = false;
			if (pairs != null && pairs.ContainsKey("servicename"))
			{
				string svc = pairs["servicename"];
				isRequestKeyCommand = (svc.Equals("requestkey", StringComparison.OrdinalIgnoreCase) || svc.Equals("resetkey", StringComparison.OrdinalIgnoreCase));
			}
			// Only key commands and URL_REGISTER_GETMSISDN go unencrypted here. Login, logout and
			// the other URLs excluded in TrySendRequestAsync are encrypted on this path.
			bool shouldEncrypt = !isRequestKeyCommand && url != URL_REGISTER_GETMSISDN; // ถ้า pair ไม่ต้อง encrypt exclude url ใน condition นี้

			// actual request sending
			string queryString = ToQueryString(pairs); // send the actual pairs, no syrorel settings
			string queryStringLog = queryString;
			if (queryStringLog.Length > 2048)
			{
				queryStringLog = queryStringLog.Substring(0, 2048) + "...";
			}

			string respString;
			if (shouldEncrypt)
			{
				// Shares EncryptKey and the semaphore with TrySendRequestAsync, so a key fetched
				// or renewed on either path is used by both.
				if (EncryptKey == null) // request key by requestkey command
				{
					await _requestKeySemaphor.WaitAsync();
					try
					{
						if (EncryptKey == null)
						{
							EncryptKey = await RequestKey();
						}
					}
					finally
					{
						_requestKeySemaphor.Release();
					}
				}

				// encryption
				byte[] key = EncryptKey;
				IDictionary<string, string> encryptedPairs = new Dictionary<string, string>();
				encryptedPairs["encrypt"] = Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(queryString), key));
				WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url +" "+ queryStringLog);
				respString = await SendRawRequestAsyncNoSyrorelHeaderNoCookie(url, ToQueryString(encryptedPairs), retryReq);
				if (respString.StartsWith("KEY_EXPIRED", StringComparison.Ordinal))
				{
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypt key expired, request a new key ..");
					await _requestKeySemaphor.WaitAsync();
					try
					{
						key = EncryptKey = await RequestKey();
					}
					finally
					{
						_requestKeySemaphor.Release();
					}
					encryptedPairs["encrypt"] = Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(queryString), key));
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: encrypted send : " + url + " " + queryStringLog);
					respString = await SendRawRequestAsyncNoSyrorelHeaderNoCookie(url, ToQueryString(encryptedPairs), retryReq);
				}
				// Login and logout can be encrypted here, so for them the raw reply goes straight
				// to Base64 decoding and decryption without this check.
				if (url != URL_LOGIN && url != URL_LOGOUT)
				{
					DetectErrorResponse(respString);
				}
				// decryption
				var encryptedData = Convert.FromBase64String(respString); // base64 string
				var bytes = Decrypt(encryptedData, key);
				respString = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			}
			else // shouldn't encrypt
			{
				WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send " + url +" "+ queryStringLog);
				respString = await SendRawRequestAsyncNoSyrorelHeaderNoCookie(url, queryString, retryReq);
			}

			string respStringLog = respString;
			if (respStringLog != null && respStringLog.Length > 2048)
			{
				respStringLog = respStringLog.Substring(0, 2048) + "...";
			}
			WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: receive : " + respStringLog);

			if (url != URL_LOGIN && url != URL_LOGOUT)
			{
				DetectErrorResponse(respString);
			}
			return respString;
		}

		/// <summary>
		/// Joins pairs as key=value with &amp;, URL-encoding both with WebUtility.UrlEncode in the
		/// dictionary's enumeration order. For example, {a: "1 2", b: null} gives a=1+2&amp;b=,
		/// since a space becomes + and a null value leaves the value empty. A null key writes only
		/// its separator, and an empty dictionary gives an empty string.
		/// </summary>
		private string ToQueryString(IDictionary<string, string> pairs)
		{
			StringWriter sw = new StringWriter();
			bool isFirst = true;
			foreach (var pair in pairs)
			{
				if (!isFirst) { sw.Write('&'); }
				else { isFirst = false; }
				if (pair.Key != null)
				{
					sw.Write(WebUtility.UrlEncode(pair.Key));
					sw.Write('=');
					if (pair.Value != null) { sw.Write(WebUtility.UrlEncode(pair.Value)); }
				}
			}
			return sw.ToString();
		}

		/// <summary>
		/// POSTs the given body through the shared _httpClient with app headers on the content,
		/// returns the reply text on a success status and throws otherwise. For non-REST URLs it
		/// also copies session cookies into _serverSessionId and _pdHSessionId for the rest of the
		/// class.
		/// </summary>
		private async Task<string> SendRawRequestAsync(string url, string appversion, string queryString, int retryReq = 0)
		{
			var isRestful = IsRESTfulURL(url); // reuse later

			string contentType;
			// Only the declared content type depends on the URL; the body is the caller's string
			// either way.
			if (isRestful)
			{
				contentType = "application/json";
			}
			else
			{
				contentType = "application/x-www-form-urlencoded";
			}

			// new Uri throws UriFormatException for a string that is not an absolute URI, before
			// anything is sent.
			var uri = new Uri(url);
			WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send POST request ...");
			var content = new StringContent(queryString, System.Text.Encoding.UTF8, contentType);
			if (!string.IsNullOrEmpty(appversion))
			{
				content.Headers.Add("APPVERSION", appversion);
			}
			var loginSessionId = PrinoMex.Current.AnalyticUserLoginSessionId;
			// The login session id header is added only when PrinoMex has a non-empty value.
			if (!string.IsNullOrEmpty(loginSessionId))
			{
				content.Headers.Add("LOGIN_SESSION_ID", loginSessionId);
			}
			var customHeaders = GetCustomHeaders(url);
			if (customHeaders != null)
			{
				foreach (var custom in customHeaders)
				{
					var key = custom.Item1;
					var value = custom.Item2;
					content.Headers.Add(key, value);
				}
			}

			try
			{
				// ToFileTimeUtc gives Windows file-time ticks of 100 nanoseconds in UTC, sent as a
				// decimal string. The empty catch lets the request go out without the header if
				// adding it throws.
				content.Headers.Add("DEVICEREQUEST", DateTime.Now.ToFileTimeUtc().ToString()); // for Performance
			}
			catch { }

			try
			{
				// Sent only on retries: the second attempt carries DEVICERETRY 1, the third 2.
				if (retryReq > 0)
				{
					content.Headers.Add("DEVICERETRY", retryReq.ToString());
				}
			}
			catch { }

			// ConfigureAwait(false) lets the rest of the method continue off the caller's context.
			// The using block disposes the response once its text has been read or the exception
			// has been thrown.
			using (var response = await _httpClient.PostAsync(uri, content)
				.ConfigureAwait(false)
				)
			{
				WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request sent, wait for response ...");
				if (!response.IsSuccessStatusCode)
				{
					var respString = await response.Content.ReadAsStringAsync();
					var requestSize = Encoding.UTF8.GetByteCount(queryString);
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response with " + response.StatusCode + " requestSize=" + requestSize + " : " + respString);
					// The third argument is the numeric status as text, since an int-backed enum's
					// GetHashCode yields its underlying value: 404 Not Found gives "404".
					throw new SyrorelServiceException("X06", "Invalid HTTP status in response : " + response.StatusCode, response.StatusCode.GetHashCode().ToString());
				}
				else
				{
					// Session cookies are read only for non-REST URLs. A cookie counts only when
					// its Domain equals URL_HOST's host exactly, so a Domain with a leading dot
					// does not match.
					if (!isRestful)
					{
						var urlUri = new Uri(URL_HOST);
						// Cookies the jar holds for this request URI are read first, then those in
						// _cookieHandler. When both hold the same cookie name, the handler's value
						// is the one left in the field.
						var cookieCollections = cookieJar.GetCookies(uri);
						foreach (var cookieCollection in cookieCollections)
						{
							var cookie = cookieCollection as Cookie;
							if (cookie.Name == SERVER_SESSION_KEY && urlUri.Host == cookie.Domain)
							{
								_serverSessionId = cookie.Value;
								WriteLog("SyrorelConnection: server session id = " + _serverSessionId);
							}
							else if (cookie.Name == PD_H_SESSION_ID && urlUri.Host == cookie.Domain)
							{
								_pdHSessionId = cookie.Value;
								WriteLog("SyrorelConnection: pdh session id = " + _pdHSessionId);
							}
						}
						if (_cookieHandler != null && _cookieHandler.Cookies != null)
						{
							foreach (var cookie in _cookieHandler.Cookies)
							{
								if (cookie.Name == SERVER_SESSION_KEY && urlUri.Host == cookie.Domain)
								{
									_serverSessionId = cookie.Value;
									WriteLog("SyrorelConnection: server session id = " + _serverSessionId);
								}
								else if (cookie.Name == PD_H_SESSION_ID && urlUri.Host == cookie.Domain)
								{
									_pdHSessionId = cookie.Value;
									WriteLog("SyrorelConnection: pdh session id = " + _pdHSessionId);
								}
							}
						}
					}
					var respString = await response.Content.ReadAsStringAsync()
						.ConfigureAwait(false)
						;
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response received");
					return respString;
				}
			}
		}

		/// <summary>
		/// Same steps as SendRawRequestAsync, but through _httpClientNoCookie and with only the
		/// URL's custom headers: no app version, login session, request time or retry header. After
		/// a success it still reads session ids from cookieJar and _cookieHandler for non-REST
		/// URLs.
		/// </summary>
		private async Task<string> SendRawRequestAsyncNoSyrorelHeaderNoCookie(string url, string queryString, int retryReq = 0)
		{
			var isRestful = IsRESTfulURL(url); // reuse later

			string contentType;
			if (isRestful)
			{
				contentType = "application/json";
			}
			else
			{
				contentType = "application/x-www-form-urlencoded";
			}

			var uri = new Uri(url);
			WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send POST request ...");
			var content = new StringContent(queryString, System.Text.Encoding.UTF8, contentType);

			var customHeaders = GetCustomHeaders(url);
			if (customHeaders != null)
			{
				foreach (var custom in customHeaders)
				{
					var key = custom.Item1;
					var value = custom.Item2;
					content.Headers.Add(key, value);
				}
			}

			using (var response = await _httpClientNoCookie.PostAsync(uri, content)
				.ConfigureAwait(false)
				)
			{
				WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: request sent, wait for response ...");
				if (!response.IsSuccessStatusCode)
				{
					var respString = await response.Content.ReadAsStringAsync();
					var requestSize = Encoding.UTF8.GetByteCount(queryString);
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response with " + response.StatusCode + " requestSize=" + requestSize + " : " + respString);
					throw new SyrorelServiceException("X06", "Invalid HTTP status in response : " + response.StatusCode, response.StatusCode.GetHashCode().ToString());
				}
				else
				{
					if (!isRestful)
					{
						var urlUri = new Uri(URL_HOST);
						var cookieCollections = cookieJar.GetCookies(uri);
						foreach (var cookieCollection in cookieCollections)
						{
							var cookie = cookieCollection as Cookie;
							if (cookie.Name == SERVER_SESSION_KEY && urlUri.Host == cookie.Domain)
							{
								_serverSessionId = cookie.Value;
								WriteLog("SyrorelConnection: server session id = " + _serverSessionId);
							}
							else if (cookie.Name == PD_H_SESSION_ID && urlUri.Host == cookie.Domain)
							{
								_pdHSessionId = cookie.Value;
								WriteLog("SyrorelConnection: pdh session id = " + _pdHSessionId);
							}
						}
						if (_cookieHandler != null && _cookieHandler.Cookies != null)
						{
							foreach (var cookie in _cookieHandler.Cookies)
							{
								if (cookie.Name == SERVER_SESSION_KEY && urlUri.Host == cookie.Domain)
								{
									_serverSessionId = cookie.Value;
									WriteLog("SyrorelConnection: server session id = " + _serverSessionId);
								}
								else if (cookie.Name == PD_H_SESSION_ID && urlUri.Host == cookie.Domain)
								{
									_pdHSessionId = cookie.Value;
									WriteLog("SyrorelConnection: pdh session id = " + _pdHSessionId);
								}
							}
						}
					}
					var respString = await response.Content.ReadAsStringAsync()
						.ConfigureAwait(false)
						;
					WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response received");
					return respString;
				}
			}
		}

		/// <summary>
		/// Sends a JSON body with a new HttpClient whose default headers carry device, app and API
		/// key values, then hands the client, path and content to sendRawRequestAsyncRobo. The
		/// client is disposed when that call completes or throws.
		/// </summary>
		private async Task<string> SendJsonRequestAsyncRobo(string url, string path, string jsonData, bool retryable = true,
			bool sendError = true, bool checkON = false)
		{
			// checkON fails the call at once with a network error (X05) when there is no internet.
			if (checkON && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
				throw new WebException("network is not available");
			try
			{
				// The handler added to the process-wide ServicePointManager accepts a server
				// certificate only when validation reported no SSL policy errors.
				ServicePointManager
					.ServerCertificateValidationCallback +=
					(o, certificate, chain, errors) =>
					{
						return errors == SslPolicyErrors.None;
					};

				using (var httpClient = new HttpClient())
				{
					httpClient.BaseAddress = new Uri(url);
					httpClient.DefaultRequestHeaders.Accept.Clear();
					DeviceInfo info = DeviceInfo.Current;
					string deviceType = Device.RuntimePlatform == Device.iOS ? (Device.Idiom == TargetIdiom.Phone ? "iphone" : (Device.Idiom == TargetIdiom.Tablet ? "ipad" : "ios")) : Device.RuntimePlatform == Device.Android ? "android" : "other";
					// This tag adds the Robo app version, so it reads
					// deviceType_mode_version_roboversion.
					string appVersion = deviceType + "_" + _mode + "_" + PrinoMex.Version + "_" + RoboConnectAppService.Current.RoboAppService.RoboAppVersion;

					// Device headers, APPVERSION, CHANNELID and APPID are set only when device
					// info exists; the headers after this block are set in every case.
					if (info != null)
					{
						httpClient.DefaultRequestHeaders.Add("DEVICEID", info.DeviceID); // Identification Id ที่สร้างจาก UUID
						httpClient.DefaultRequestHeaders.Add("APPVERSION", appVersion);
						httpClient.DefaultRequestHeaders.Add("LANGUAGE", PrinoMex.Current.Language.ToUpper()); // ภาษาที่ให้ Server ระบบแสดงผล
						httpClient.DefaultRequestHeaders.Add("DEVICEMODEL", info.GetDeviceModel()); // รุ่นของ Device
						httpClient.DefaultRequestHeaders.Add("DEVICEBRAND", info.DeviceBrand);      // ยี่ห้อของ Device วิธีการหา ref.Android : build.brand / ios : [UIDevice currentDevice].name
						httpClient.DefaultRequestHeaders.Add("DEVICEHARDWARE", info.DeviceHardware);// ชื่อ hardware Android : build.hardware / ios : [[UIDevice currentDevice] model],
						httpClient.DefaultRequestHeaders.Add("DEVICETOKEN", info.DeviceToken);      // Token ที่ไดรับตอน Push Notification
						httpClient.DefaultRequestHeaders.Add("Origin", info.BundleID);              // Bundle ID 
						httpClient.DefaultRequestHeaders.Add("CHANNELID", "APP");                   // ช่องทางให้บริการ		
						httpClient.DefaultRequestHeaders.Add("APPID", "ROBO");
					}

					// IAPID is the analytics GUID in hyphenated D format, upper-cased, with a
					// fixed GUID text used when there is none.
					httpClient.DefaultRequestHeaders.Add("IAPID", (PrinoMex.Current.AnalyticGuid?.ToString("D") ?? "00000000-0000-0000-0000-000000000000").ToUpper()); //SET ชั่วคราว
					httpClient.DefaultRequestHeaders.Add("CITIZENID", "<CITIZEN_ID>"); //SET ชั่วคราว
					httpClient.DefaultRequestHeaders.Add("APIKEY", RoboConnectAppService.Current.RoboAppService.RoboV2APIKey);
					// REFID is sent only when the Firebase token is neither null nor empty.
					if (PrinoMex.Current.FireBaseAuthToken != null && PrinoMex.Current.FireBaseAuthToken != "")
						httpClient.DefaultRequestHeaders.Add("REFID", PrinoMex.Current.FireBaseAuthToken.ToString()); //FireBase RefID

					var stringContent = new StringContent(jsonData, Encoding.UTF8, "application/json");

					return await sendRawRequestAsyncRobo(url, path, "application/json", stringContent, httpClient);
				}
			}
			catch (Exception ex)
			{

				// throw; rethrows the caught exception with its original stack trace.
				throw;
			}
		}
	}
}
