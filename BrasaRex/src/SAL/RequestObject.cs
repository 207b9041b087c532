/*
 * Request envelope whose three string properties serialize under camelCase JSON names via
 * Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;

namespace BrasaRex.SAL
{
    public class RequestObject
    {
        [JsonProperty("encryptData")]
        public string EncryptData { get; set; }

        [JsonProperty("serviceKey")]
        public string ServiceKey { get; set; }

        [JsonProperty("deviceInfo")]
        public string DeviceInfo { get; set; }
    }
}
