using System;
using Xamarin.Forms;

namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// What the SWIFT transfer pages carry from one step to the next and show on the result and
    /// history detail pages: sender, beneficiary, receiving bank, amounts and fees (THB unless the
    /// name says CCY), and the state of a finished transfer.
    /// </summary>
    public class TransferSwiftInfoEntity : BaseEntity
    {
        public string SenderAccNo { get; set; }
        public string FrAccNickName { get; set; }
        public string SenderName { get; set; }
        public string SenderEmail { get; set; }
        public string SenderAddress { get; set; }
        public string SenderPurpose { get; set; }
        public int SenderPurposeID { get; set; }
        public string SenderPurposeOther { get; set; }
        public string PurposeOrderID { get; set; }

        public string Prefix { get; set; }
        public string BeneficiaryAccNo { get; set; }
        public string BeneficiaryName { get; set; }
        public string BeneficiaryAddress { get; set; }
        public string BeneficiaryCity { get; set; }
        public string BeneficiaryCountry { get; set; }
        public string CountryCode { get; set; }

        public string ToBankName { get; set; }
        public string SpecifyOtherToBankName { get; set; }
        public string ToBankCode { get; set; }
        public string ToBankBranchName { get; set; }
        public string ToBankAddress { get; set; }
        public string ToBankCountry { get; set; }
        public string BankCountryCode { get; set; }
        public string IBAN { get; set; }
        public int? VostroBankID { get; set; }

        public string CCY { get; set; }
        public decimal Rate { get; set; }
        public BankChargeTypeSwiftEntity BankChargeType { get; set; }
        public decimal TotalAmountWithoutFeeCCY { get; set; }
        public decimal TotalAmountWithoutFee { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal TotalTransactionFee { get; set; }
        public decimal Commission { get; set; }
        public decimal CommissionInLieuOfExchange { get; set; }
        public decimal ForeignBankCharges { get; set; }
        public decimal SpecialAccTransferFee { get; set; }
        /// <summary>
        /// Null when the transfer has no BAHTNET fee; the fee row is shown only when it is set.
        /// </summary>
        public decimal? BahtnetFee { get; set; }

        public string TransferRefNo { get; set; }
        public DateTime? TransactionDateTime { get; set; }
        public string TransferMemo { get; set; }
        public string ChannelDisplay { get; set; }
        public TransactionSwiftStatus Status { get; set; }
        public ImageSource StatusIcon { get; set; }
    }
}
