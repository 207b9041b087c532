/*
 * Models the reply to a redemption confirmation: a StatusCode string and, under the JSON key Data,
 * a ConfirmDetail. ConfirmDetail carries the TH/EN privilege names, a success flag, an error
 * message, the coupon code, QR and barcode payloads, several nullable dates, a content type, a
 * CouponExpireType value and an out-of-quota flag. The outer constructor creates an empty
 * ConfirmDetail, so a reply that omits Data still leaves a non-null object holding default values.
 */
using System;
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.Prime
{
    public class ConfirmDetail
    {
        [JsonProperty("PrivilegeNameTH")]
        public string PrivilegeNameTH { get; set; }

        [JsonProperty("PrivilegeNameEN")]
        public string PrivilegeNameEN { get; set; }

        /// <summary>
        /// Non-nullable, so a reply without this key reads as false, the same as an explicit
        /// failure.
        /// </summary>
        [JsonProperty("IsRedemptionSuccess")]
        public bool IsRedemptionSuccess { get; set; }

        [JsonProperty("ErrorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("CouponCode")]
        public string CouponCode { get; set; }

        /// <summary>
        /// Both codes arrive as Base64 text, not as decoded bytes.
        /// </summary>
        [JsonProperty("QrCodeBase64String")]
        public string QrCodeBase64String { get; set; }

        [JsonProperty("BarCodeBase64String")]
        public string BarCodeBase64String { get; set; }

        [JsonProperty("RedeemDate")]
        public DateTime? RedeemDate { get; set; }

        [JsonProperty("CouponExpireDate")]
        public DateTime? CouponExpireDate { get; set; }

        /// <summary>
        /// Stored as a raw int here, while InformativeDetailEntity uses the ContentType type for
        /// the same key.
        /// </summary>
        [JsonProperty("ContentType")]
        public int ContentType { get; set; }

        [JsonProperty("CouponExpireType")]
        public CouponExpireType CouponExpireType { get; set; }

        [JsonProperty("ReserveDate")]
        public DateTime? ReserveDate { get; set; }

        [JsonProperty("CancelDate")]
        public DateTime? CancelDate { get; set; }

        [JsonProperty("TransDate")]
        public DateTime? TransDate { get; set; }

        [JsonProperty("OutQuota")]
        public bool OutQuota { get; set; }

        public ConfirmDetail() { }
    }

    public class ConfirmRedemptionResponse : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ConfirmDetail ConfirmDetail { get; set; }

        public ConfirmRedemptionResponse()
        {
            ConfirmDetail = new ConfirmDetail();
        }
    }
}
