/*
 * Sends a JSON request to a base URL joined with a path, retrying failed attempts until RETRY_MAX
 * attempts have run, with a RETRY_DELAY pause between them. Each failure is written to the local
 * log. When sendError is set, the failure is also reported to the mobile log service in the
 * background. A request that is not retryable, or one whose failure count exceeds the limit for
 * that exception, rethrows at once.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

using BrasaRex.Services;
using BrasaRex.DTO;
using System.Security.Principal;
using Rg.Plugins.Popup.Services;
using ModernHttpClient;

namespace BrasaRex.SAL
{
	public partial class SyrorelConnection
	{
		public async Task<string> SendRequestAsyncRobo(string url, string path, string jsonData, bool sendError, bool retryable)
		{
			int retryCount = 0;
			Exception except = null;

			// When this check fails, path is ignored and url passes through unchanged.
			if (!url.IsNullOrEmpty()) //first configured url, and not support restful API
			{
				if (!url.EndsWith("/"))
					url += "/";
				url += path;
			}

			while (retryCount < RETRY_MAX)
			{
				try
				{
					return await TrySendJsonRequestAsyncRobo(url, jsonData, retryCount); //once
				}
				catch (Exception e)
				{
					retryCount++;

					if (sendError)
						Task.Run(async () =>
						{
							var result = await CreateResultFromException<BaseEntity>(e, true);
							// M0777 : error service too much will effect app performance
							await MobileLogServiceUtils.WaitService();
							try
							{
								if (MobileLogServiceUtils.ShouldCallMobileLogByErrorType(result))
								{
									await MobileLogException("#connection_" + result.ErrorCode + " : ErrorMessage=" + result.ErrorMessage + " : " + e.GetType().Name + " : " + e, null);
									MobileLogServiceUtils.SaveLastSentLog(result.ErrorCode);
								}
							}
							finally
							{
								// The service slot is released in finally even if logging throws,
								// so later WaitService callers are not blocked.
								MobileLogServiceUtils.ReleaseService();
							}
						});

					except = e;

					WriteLog($"{DateTime.Now:MM-dd HH:mm:ss.fff} SyrorelConnection: exception occurs {e.GetType().Name} {e}");

					if (!retryable)
					{
						WriteLog($"{DateTime.Now:MM-dd HH:mm:ss.fff} SyrorelConnection: request is not retryable, throw exception");
						throw e;
					}

					// With a limit of 0 the first failure throws; with a limit of 2 the third
					// failure throws, since retryCount 3 > 2.
					int maxAllowedRetry = GetMaxAllowedRetry(e);
					WriteLog($"{DateTime.Now:MM-dd HH:mm:ss.fff} SyrorelConnection: retryCount={retryCount} maxAllowedRetry={maxAllowedRetry}");

					if (retryCount > maxAllowedRetry)
					{
						WriteLog($"{DateTime.Now:MM-dd HH:mm:ss.fff} SyrorelConnection: retryCount > maxAllowedRetry, throw exception");
						throw e;
					}
				}

				//next retry
				if (retryCount < RETRY_MAX)
					await Task.Delay(RETRY_DELAY);
			}

			//last retry
			WriteLog($"{DateTime.Now:MM-dd HH:mm:ss.fff} SyrorelConnection: no retry left, throw exception");
			// Reached only when every attempt failed without an earlier throw; except then holds
			// the last exception.
			throw except;
		}
	}
}
