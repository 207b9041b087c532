/*
 * Holds one payment's data as plain properties with no logic: the token, customer and callback
 * details, the order's amount, shipping fee and currency, shop display fields, and the outcome
 * (status, payment date, reference, account and slip image). Nullable amounts, dates and status
 * stay null until a caller assigns them.
 */
using System;


namespace BrasaRex.DTO
{
    public class TransFacebookPayEntity : BaseEntity
    {
        public string TokenID { get; set; }
        public string CustID { get; set; }
        public string MobileNo { get; set; }
        public string CallBackAppUrl { get; set; }
        public Nullable<System.DateTime> ExpiryDate { get; set; }
        public string Reference1 { get; set; }
        public string Reference2 { get; set; }
        public Nullable<decimal> TotalAmount { get; set; }
        public string ShopImageUrl { get; set; }
        public string ShopName { get; set; }
        public Nullable<decimal> ShippingFee { get; set; }
        public string OsPlatform { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// The currency exponent is kept as text, and nothing here parses it or applies it to
        /// TotalAmount.
        /// </summary>
        public string CurrencyExponent { get; set; }
        public string BuyerName { get; set; }
        public string PartnerToken { get; set; }
        public string PromotionCode { get; set; }
        public string OrderID { get; set; }
        public Nullable<System.DateTime> PaymentIntitTime { get; set; }
        public string ExtraData { get; set; }
        public Nullable<int> PaymentStatus { get; set; }
        public Nullable<System.DateTime> PaymentDate { get; set; }
        public string PaymentReferenceID { get; set; }
        public string PaymentAccount { get; set; }
        public byte[] SlipImage { get; set; }
        public bool IsAcceptTC { get; set; }

      
    }
}
