/*
 * Newtonsoft.Json shapes for a reply whose "Data" object carries seminar details together with a
 * user name and password, a booked count, a coupon code, Thai/English conditions and a QR code.
 * ActivityResponse wraps that object with a status code.
 */
using System;

namespace BrasaRex.DTO.Prime
{
    using Newtonsoft.Json;

    public class ActivityResponseDetail : BaseEntity
    {
        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        [JsonProperty("SpeakerName")]
        public string SpeakerName { get; set; }

        /// <summary>
        /// Not nullable, so a missing date stays default(DateTime).
        /// </summary>
        [JsonProperty("SeminarDate")]
        public DateTime SeminarDate { get; set; }

        [JsonProperty("SeminarTime")]
        public string SeminarTime { get; set; }

        [JsonProperty("SeminarLocation")]
        public string SeminarLocation { get; set; }

        [JsonProperty("SeminarLocationDetail")]
        public string SeminarLocationDetail { get; set; }

        [JsonProperty("PrivilegeId")]
        public int PrivilegeId { get; set; }

        [JsonProperty("ContentType")]
        public ContentType ContentType { get; set; }

        [JsonProperty("UserName")]
        public string UserName { get; set; }

        [JsonProperty("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Integer count; an absent key leaves 0.
        /// </summary>
        [JsonProperty("NumOfBook")]
        public int NumOfBook { get; set; }

        [JsonProperty("CouponCode")]
        public string CouponCode { get; set; }

        [JsonProperty("ConditionTH")]
        public string ConditionTH { get; set; }

        [JsonProperty("ConditionEN")]
        public string ConditionEN { get; set; }

        [JsonProperty("SeminarStatus")]
        public SeminarStatus? SeminarStatus { get; set; }


        /// <summary>
        /// The QR code image arrives as Base64 text and must be decoded to bytes before it can be
        /// shown.
        /// </summary>
        [JsonProperty("QrCodeBase64String")]
        public string QrCodeBase64String { get; set; }
    }

    public class ActivityResponse : BaseEntity
    {
        /// <summary>
        /// Creating the detail here keeps ActivityResponseDetail non-null when the reply has no
        /// "Data" key.
        /// </summary>
        public ActivityResponse()
        {
            this.ActivityResponseDetail = new ActivityResponseDetail();
        }

        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ActivityResponseDetail ActivityResponseDetail { get; set; }
    }
}
