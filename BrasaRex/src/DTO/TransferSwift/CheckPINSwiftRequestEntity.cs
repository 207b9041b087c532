/*
 * Carries an ActivityType together with the one-time password, which is written under the JSON key
 * "otpPass".
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TransferSwift
{
    public class CheckPINSwiftRequestEntity
    {
        [JsonProperty("activity")]
        public ActivityType Activity { get; set; }

        [JsonProperty("otpPass")]
        public String OtpPassword { get; set; }
    }
}
