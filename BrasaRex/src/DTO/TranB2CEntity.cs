/*
 * Holds one B2C payment record as flat properties: customer and token data, an expiry, a payment
 * status, biller names and IDs, three references, amounts with currency codes, VAT and withholding
 * figures, image values for QR and barcodes, and a source account.
 */
using System;

namespace BrasaRex.DTO
{
    public class TranB2CEntity : BaseEntity
    {
        /// <summary>
        /// Non-nullable, so an unset record reads DateTime.MinValue; ExpiryDate below is nullable
        /// instead.
        /// </summary>
        public DateTime RequestGenerate { get; set; }

        public string CustID { get; set; }

        public string TokenID { get; set; }

        public string OTA { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public string MobileNo { get; set; }

        public int? PaymentStatus { get; set; }

        public string TerminalType { get; set; }

        public string MerchantType { get; set; }

        /// <summary>
        /// TotalAmount and LocalAmount each carry their own currency code; nothing here converts
        /// between them or checks them against the VAT and withholding amounts.
        /// </summary>
        public decimal? TotalAmount { get; set; }

        public string CurrencyCode { get; set; }

        public string BillerNameEN { get; set; }

        public string BillerNameTH { get; set; }

        public string MerchantBillerID { get; set; }

        public string Reference1 { get; set; }

        public string Reference2 { get; set; }

        public string Reference3 { get; set; }

        public string AdditionNote { get; set; }

        public decimal? LocalAmount { get; set; }

        public string LocalCurrencyCode { get; set; }

        public string CountryCode { get; set; }

        public decimal? VatRate { get; set; }

        public decimal? VatAmount { get; set; }

        public string TypeWithholdingTax { get; set; }

        public decimal? WithholdingTaxRate { get; set; }

        public decimal? WithholdingVatAmount { get; set; }

        public string WithholdingCondition { get; set; }

        public string QRImageValue { get; set; }

        public string BarCodeImageValue { get; set; }

        public string BarCodeVerticalImageValue { get; set; }

        public string QrBarcodeExpiredMsg { get; set; }

        public string FrAccountNo { get; set; }

        public string KeyVerify { get; set; }
    }
}
