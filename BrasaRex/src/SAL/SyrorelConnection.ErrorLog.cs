using System;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Reports a failed form request to the mobile log, the same way the robo calls report
        /// theirs: the exception is classified as CreateResultFromException does (without the
        /// session-timeout dialog), and the log is sent only when MobileLogServiceUtils lets that
        /// error code through, one report at a time.
        /// </summary>
        private static class ErrorLogService
        {
            internal static async Task SendErrorLogAsync(Exception e, string submodule, string requestData)
            {
                var connection = PrinoMex.Current.Connection;
                var result = await connection.CreateResultFromException<BaseEntity>(e, true, isLog: false);
                await MobileLogServiceUtils.WaitService();
                try
                {
                    if (MobileLogServiceUtils.ShouldCallMobileLogByErrorType(result))
                    {
                        await connection.MobileLogException("#connection_" + result.ErrorCode + " : ErrorMessage=" + result.ErrorMessage + " : " + e.GetType().Name + " : " + requestData + " : " + e, submodule);
                        MobileLogServiceUtils.SaveLastSentLog(result.ErrorCode);
                    }
                }
                finally
                {
                    MobileLogServiceUtils.ReleaseService();
                }
            }
        }

        /// <summary>
        /// Reports a failed JSON request (its message and the service method) as diagnostic
        /// information of the full-exception kind.
        /// </summary>
        private Task SendErrorAsync(string message, string methodName)
        {
            return SendDiagnosticInformation(message, methodName, ActivityType.FullException);
        }

        /// <summary>
        /// Posts the robo request body to url + path on the given client (which carries the robo
        /// headers) and returns the response text; an HTTP error status throws X06 like the other
        /// raw senders.
        /// </summary>
        private async Task<string> sendRawRequestAsyncRobo(string url, string path, string contentType, HttpContent content, HttpClient httpClient)
        {
            if (!string.IsNullOrEmpty(path))
            {
                url = url.EndsWith("/") ? url + path : url + "/" + path;
            }
            WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: send robo request " + url + " (" + contentType + ")");
            using (var response = await httpClient.PostAsync(new Uri(url), content).ConfigureAwait(false))
            {
                var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: response with " + response.StatusCode + " : " + responseString);
                    throw new SyrorelServiceException("X06", "Invalid HTTP status in response : " + response.StatusCode, response.StatusCode.GetHashCode().ToString());
                }
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: robo response received");
                return responseString;
            }
        }
    }
}
