using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Posts a form request to an .aspx service: "servicename" plus the given fields, the way
        /// the form calls of this class do. The reply is read as T; any failure comes back as a T
        /// built by CreateResultFromException.
        /// </summary>
        private async Task<T> PostFormAsync<T>(string url, string serviceName, IDictionary<string, string> fields = null) where T : BaseEntity, new()
        {
            try
            {
                var parameters = new Dictionary<string, string> { { "servicename", serviceName } };
                if (fields != null)
                {
                    foreach (var field in fields)
                    {
                        parameters.Add(field.Key, field.Value);
                    }
                }
                string response = await SendRequestAsync(url, parameters, true, true);
                return DeserializeObject<T>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<T>(ex, false);
            }
        }

        /// <summary>
        /// Posts a JSON request to a micro service method, the way the JSON calls of this class do.
        /// gzip says the service answers GZip-compressed (DGL_GZipDecompress). The reply is read as
        /// T; any failure comes back as a T built by CreateResultFromException.
        /// </summary>
        private async Task<T> PostJsonAsync<T>(string url, string method, IDictionary<string, object> request = null, bool gzip = false) where T : BaseEntity, new()
        {
            try
            {
                string response = await SendJsonRequestAsync(url, method, request ?? new Dictionary<string, object>(), true, true);
                return DeserializeObject<T>(gzip ? DGL_GZipDecompress(response) : response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<T>(ex, false);
            }
        }
    }
}
