/*
 * Turns one finished SWIFT transfer record into display strings, all worked out once in the
 * constructor. The constructor stores the record, formats the date, masks the sender account and
 * picks the bank name to show, then builds the amount and fee texts. The fee lines are joined into
 * Commission in a fixed order. Last it copies the section headers from resource strings.
 * Properties with backing fields raise change notifications; the plain auto-properties do not, so
 * changing them after construction reaches no listener.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using System;
using Xamarin.Forms;
namespace BrasaRex.ViewModels.TransferSwift
{
    /// <summary>
    /// Builds the receipt texts for a finished wire transfer: amounts, the fee breakdown, and the
    /// headers for the bank, beneficiary and sender sections.
    /// </summary>
    public class TransferResultPageViewModel : ViewModelBase
    {
        #region Property
        public string HeadAmount1 { get; set; }
        public string HeadAmount2 { get; set; }
        public string HeadFee { get; set; }
        public string HeadRefNo { get; set; }
        public string HeadMemo { get; set; }
        public string HeadBeneficiaryBankTopic { get; set; }
        public string HeadBankCountry { get; set; }
        public string HeadBankName { get; set; }
        public string HeadBeneficiaryInfoTopic { get; set; }
        public string HeadSenderTopic { get; set; }
        public string HeadBeneficiaryAccNo { get; set; }
        public string HeaderSpecifyBank { get; set; }
        public string HeadBeneficiaryCode { get; set; }
        public string HeadBeneficiaryCode2 { get; set; }
        public string HeadBankBranchName { get; set; }
        public string HeadBankAddress { get; set; }
        public string HeadIban { get; set; }
        public string HeadBeneficiaryName { get; set; }
        public string HeadBeneficiaryCountry { get; set; }
        public string HeadBeneficiaryCity { get; set; }
        public string HeadBeneficiaryAddress { get; set; }
        public string HeadSenderName { get; set; }
        public string HeadSenderAddress { get; set; }
        public string HeadEmail { get; set; }
        public string HeadPurpose { get; set; }
        public string HeadOtherPurpose { get; set; }
        public string AmountTHB { get; set; }
        public string AmountCcy { get; set; }
        /// <summary>
        /// After construction this holds the base commission line, followed by each extra fee line
        /// that applies, separated by Environment.NewLine. The three properties below keep those
        /// lines one by one.
        /// </summary>
        public string Commission { get; set; }
        /// <summary>
        /// Stays null unless the currency is THB and the amount is above zero.
        /// </summary>
        public string CommissionInLieuOfExchange { get; set; }
        public string CommissionAmount { get; set; }
        public string ForeignBankCharges { get; set; }
        /// <summary>
        /// Stays null unless the bank was entered as "Others", the currency is THB and a fee value
        /// is present.
        /// </summary>
        public string BahtnetFee { get; set; }
        /// <summary>
        /// Stays null unless SpecialAccTransferFee is above zero.
        /// </summary>
        public string SpecialAccFee { get; set; }
        public string HeadBankCountryForRecieptSlip { get; set; }
        public bool IsFavorite { get; set; }
        /// <summary>
        /// Backing field for TransferInfo. The constructor assigns it before any other step reads
        /// the record.
        /// </summary>
        private TransferSwiftInfoEntity transferInfo;

        private string transactionDateTime;

        private string reciepTransactionDateTime;

        private string receiptTransactionDateTime;

        private string senderHeader;

        private string senderAccNo;
        private string senderAccNoMask;

        private ImageSource senderIcon;

        private string beneficiaryHeader;

        private string toBankName;

        private string beneficiaryNo;

        private ImageSource beneficiaryIcon;

        private string beneficiaryName;
        /// <summary>
        /// Each setter passes its property name to OnPropertyChanged as a literal string. If a
        /// property is renamed, the string must change with it, or listeners keep the old value.
        /// </summary>
        public TransferSwiftInfoEntity TransferInfo
        {
            get { return transferInfo; }
            set
            {
                transferInfo = value;
                OnPropertyChanged("TransferInfo");
            }
        }
        public String TransactionDateTime
        {
            get { return transactionDateTime; }
            set
            {
                transactionDateTime = value;
                OnPropertyChanged("TransactionDateTime");
            }
        }

        public String ReciepTransactionDateTime
        {
            get { return reciepTransactionDateTime; }
            set
            {
                reciepTransactionDateTime = value;
                OnPropertyChanged("ReciepTransactionDateTime");
            }
        }
        public String ReceiptTransactionDateTime
        {
            get { return receiptTransactionDateTime; }
            set
            {
                receiptTransactionDateTime = value;
                OnPropertyChanged("ReceiptTransactionDateTime");
            }
        }
        public String SenderHeader
        {
            get { return senderHeader; }
            set
            {
                senderHeader = value;
                OnPropertyChanged("SenderHeader");
            }
        }
        /// <summary>
        /// Holds what AccountUtils.GetTypeMaskAccount returns for the raw sender number. No
        /// property keeps the raw number itself.
        /// </summary>
        public String SenderAccNo
        {
            get { return senderAccNo; }
            set
            {
                senderAccNo = value;
                OnPropertyChanged("SenderAccNo");
            }
        }
        /// <summary>
        /// A second display form of the same raw number, made for the TransferSwift transaction
        /// type.
        /// </summary>
        public String SenderAccNoMask
        {
            get { return senderAccNoMask; }
            set
            {
                senderAccNoMask = value;
                OnPropertyChanged("SenderAccNoMask");
            }
        }
        public ImageSource SenderIcon
        {
            get { return senderIcon; }
            set
            {
                senderIcon = value;
                OnPropertyChanged("SenderIcon");
            }
        }
        public String BeneficiaryHeader
        {
            get { return beneficiaryHeader; }
            set
            {
                beneficiaryHeader = value;
                OnPropertyChanged("BeneficiaryHeader");
            }
        }
        public String ToBankName
        {
            get { return toBankName; }
            set
            {
                toBankName = value;
                OnPropertyChanged("ToBankName");
            }
        }
        /// <summary>
        /// The beneficiary account number is copied as it is, without masking.
        /// </summary>
        public String BeneficiaryNo
        {
            get { return beneficiaryNo; }
            set
            {
                beneficiaryNo = value;
                OnPropertyChanged("BeneficiaryNo");
            }
        }
        public ImageSource BeneficiaryIcon
        {
            get { return beneficiaryIcon; }
            set
            {
                beneficiaryIcon = value;
                OnPropertyChanged("BeneficiaryIcon");
            }
        }
        public String BeneficiaryName
        {
            get { return beneficiaryName; }
            set
            {
                beneficiaryName = value;
                OnPropertyChanged("BeneficiaryName");
            }
        }
        #endregion
        /// <summary>
        /// Every fee line uses THB as its currency. The base commission line always appears. Each
        /// later line is added only when its own condition holds, in a fixed order: commission in
        /// lieu of exchange, then Bahtnet fee, then foreign bank charges.
        /// </summary>
        public TransferResultPageViewModel(TransferSwiftInfoEntity info, bool isFavorite) : base(null)
        {
            // Used only by the sample data below. Real data carries its own BahtnetFee.
            int bahtnetFee = 100;
            #region Unit test
            // In "sim" mode, whatever the caller passed in is thrown away and replaced with fixed
            // sample data.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Fixed sample values. The four fee parts (100 commission, 50 in lieu of exchange,
                // 100 Bahtnet, 100 foreign charges) add up to the 350 TotalTransactionFee. With
                // CCY "THB", bank "Others" and charge type ID 1, every conditional fee line shows,
                // and the 500 special fee fills SpecialAccFee.
                info = new TransferSwiftInfoEntity
                {
                    SenderName = "Sample Sender",
                    SenderAccNo = "2222333344445555",
                    BeneficiaryAccNo = "777888999000",
                    SenderAddress = "99 Sample Road, Sample District,Bangkok 10000 Thailand",
                    ToBankName = "Others",
                    TransactionDateTime = DateTime.Now,
                    TotalAmount = 4350,
                    TotalAmountWithoutFeeCCY = 130,
                    CCY = "THB",
                    TotalTransactionFee = 350,
                    Commission = 100,
                    CommissionInLieuOfExchange = 50,
                    BahtnetFee = bahtnetFee,
                    ForeignBankCharges = 100,
                    TransferRefNo = "A927519284",
                    TransferMemo = "Order No. 231234",
                    SpecifyOtherToBankName = "ABC Bank ",
                    IBAN = "3456789",
                    ToBankCode = "SBLJOAX",
                    ToBankAddress = "1000 / 222 Vientiane,Laos",
                    BeneficiaryName = "Sample Beneficiary",
                    BeneficiaryCountry = "Laos",
                    Prefix = "Miss",
                    BeneficiaryCity = "Vientiane",
                    BeneficiaryAddress = "11002 / 2 Vientiane,Laos",
                    SenderPurpose = "Others",
                    SenderPurposeOther = "Pay Card",
                    SenderEmail = "sender@mail.example",
                    BankChargeType = new BankChargeTypeSwiftEntity
                    {
                        ID = 1
                    },
                    ToBankCountry = "JAPAN",
                    ToBankBranchName = "Japan Branch",
                    SpecialAccTransferFee = 500
                };
            }
            #endregion
            // The stored flag is the inverse of the argument passed in.
            this.IsFavorite = !isFavorite;
            // The checks below read info straight away, so info must not be null.
            this.TransferInfo = info;
            // A missing date or DateTime.MinValue counts as no date, and the current time is shown
            // instead.
            if (this.TransferInfo.TransactionDateTime.HasValue == true
                && this.TransferInfo.TransactionDateTime.GetValueOrDefault() != DateTime.MinValue)
            {
                // The display value and the receipt value come from the same timestamp through the
                // same extension method.
                TransactionDateTime = this.TransferInfo.TransactionDateTime.Value.ToDateTimeStringFormat();
                // ReceiptTransactionDateTime, which the page reads, is set in both branches.
                ReceiptTransactionDateTime = this.TransferInfo.TransactionDateTime.Value.ToDateTimeStringFormat();
            }
            else
            {
                TransactionDateTime = DateTime.Now.ToDateTimeStringFormat();
                ReceiptTransactionDateTime = DateTime.Now.ToDateTimeStringFormat(); ;
            }
            // The icon loads from an embedded resource whose name is kept in
            // TransferSwiftResources.
            SenderIcon = ImageSource.FromResource(TransferSwiftResources.swift_sender_icon);
            // Both sender values are worked out from TransferInfo.SenderAccNo, the raw number in
            // the record, not from the masked SenderAccNo property.
            SenderAccNo = AccountUtils.GetTypeMaskAccount(TransferInfo.SenderAccNo);
            SenderAccNoMask = AccountUtils.GetDisplayAccountNoMask(TransferInfo.SenderAccNo, TransactionType.TransferSwift);
            BeneficiaryIcon = ImageSource.FromResource(TransferSwiftResources.swift_beneficiary_icon);
            // "Others" means the user typed the bank name in, so the typed name is displayed in
            // place of the literal word "Others".
            if (TransferInfo.ToBankName == "Others")
            {
                // The typed name is shown exactly as given, with no trimming. The sample "ABC Bank
                // " keeps its trailing space.
                ToBankName = TransferInfo.SpecifyOtherToBankName;
            }
            else
            {
                ToBankName = TransferInfo.ToBankName;
            }
            BeneficiaryNo = TransferInfo.BeneficiaryAccNo;
            HeadAmount1 = TransferSwiftResources.swift_transfer_result_amount1;
            HeadAmount2 = TransferSwiftResources.swift_transfer_result_amount2;
            // The "N" format uses the current culture's grouping and two decimals. For example,
            // 4350 is shown as "4,350.00 THB".
            AmountTHB = TransferInfo.TotalAmount.ToString("N") + " THB";
            // Follows the same "N" rule as AmountTHB. With the sample, 130 and "THB" give "(
            // 130.00 THB )".
            AmountCcy = "( " + TransferInfo.TotalAmountWithoutFeeCCY.ToString("N") + " " + TransferInfo.CCY + " )";
            HeadFee = TransferSwiftResources.swift_transaction_fee_header;
            // Uses the record's TotalTransactionFee and does not add up the lines below it. With
            // the sample, 350 goes into the money format pattern.
            CommissionAmount = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferInfo.TotalTransactionFee) + " THB";
            // Every fee line fills swift_fee_format with the same argument order: amount, then
            // "THB", then the line's header text.
            Commission = string.Format(TransferSwiftResources.swift_fee_format, TransferInfo.Commission, "THB", TransferSwiftResources.swift_commission_header);
            // This line is shown only when the transfer currency is THB and the amount is above
            // zero.
            if (this.TransferInfo.CCY == "THB"
                && this.TransferInfo.CommissionInLieuOfExchange > 0)
            {
                // The separate property keeps this line alone, while the next line appends it to
                // Commission.
                CommissionInLieuOfExchange = string.Format(TransferSwiftResources.swift_fee_format, TransferInfo.CommissionInLieuOfExchange, "THB", TransferSwiftResources.swift_commission_in_lieu_of_exchange_header);
                Commission = Commission + Environment.NewLine + CommissionInLieuOfExchange;
            }
            // The Bahtnet fee applies only to THB transfers to a bank entered as "Others", and
            // only when a fee value is actually present.
            if (this.TransferInfo.ToBankName == "Others"
                && this.TransferInfo.CCY == "THB")
            {
                // This test reads the raw TransferInfo.ToBankName, not the ToBankName display
                // property, which was already swapped for the typed name. A fee of zero still
                // counts as present, because only HasValue is tested.
                if (this.TransferInfo.BahtnetFee.HasValue)
                {
                    // The nullable amount is passed to the format pattern as it is. HasValue was
                    // checked just above, so it is never null here.
                    BahtnetFee = string.Format(TransferSwiftResources.swift_fee_format, TransferInfo.BahtnetFee, "THB", TransferSwiftResources.swift_bahtnet_fee_header);
                    Commission = Commission + Environment.NewLine + BahtnetFee;
                }
            }
            // Charge type ID 1 adds the foreign bank charges line. BankChargeType must not be null
            // here.
            if (this.TransferInfo.BankChargeType.ID == 1)
            {
                // Unlike the other extra lines, this one has no amount check, so a zero
                // ForeignBankCharges is still listed.
                this.ForeignBankCharges = string.Format(TransferSwiftResources.swift_fee_format, TransferInfo.ForeignBankCharges, "THB", TransferSwiftResources.swift_foreign_bank_charges_header);
                Commission = Commission + Environment.NewLine + ForeignBankCharges;
            }
            // SpecialAccFee is kept separate and is never joined into Commission. It is filled
            // from a pattern with placeholders, and the amount is shown with two decimals, so 500
            // becomes "500.00".
            if (this.TransferInfo.SpecialAccTransferFee > 0)
            {
                // The placeholders are literal text swapped by Replace, not positions for
                // string.Format. N2 follows the current culture, and the "+" marks the fee as an
                // extra charge.
                this.SpecialAccFee =  "+" + TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", $"{this.TransferInfo.SpecialAccTransferFee:N2}")
                    .Replace("{currency}", TransferResources.transfer_thb);
            }
            // From here on, each header comes straight from a resource string and does not depend
            // on the transfer data. The one exception is BeneficiaryName below.
            HeadRefNo = TransferSwiftResources.swift_transfer_result_ref_no;
            HeadMemo = TransferSwiftResources.swift_result_transfer_result_memo;
            HeadBeneficiaryBankTopic = TransferSwiftResources.swift_to_bank_info_header;
            // This header is kept apart from HeadBankCountryForRecieptSlip, which is set at the
            // end from a different resource string.
            HeadBankCountry = TransferSwiftResources.swift_country_header;
            HeadBankName = TransferSwiftResources.swift_to_bank_name_header;
            // Header for the bank name that was entered by hand, the same value that replaced
            // "Others" in ToBankName.
            HeaderSpecifyBank = TransferSwiftResources.swift_result_specify_bank;
            HeadBeneficiaryAccNo = TransferSwiftResources.swift_beneficiary_account_number_header;
            HeadIban = TransferSwiftResources.swift_to_bank_iban_header;
            HeadBeneficiaryCode = TransferSwiftResources.swift_result_to_bank_code_header;
            HeadBankBranchName = TransferSwiftResources.swift_result_to_bank_branch_name_header;
            HeadBankAddress = TransferSwiftResources.swift_to_bank_address_header;
            HeadBeneficiaryInfoTopic = TransferSwiftResources.swift_beneficiary_info_header;
            HeadBeneficiaryName = TransferSwiftResources.swift_beneficiary_name_header;
            // The title is put in front of the name only when one is present. For example, "Miss"
            // and "Sample Beneficiary" give "Miss Sample Beneficiary".
            BeneficiaryName = TransferInfo.Prefix.IsNullOrEmptyOrWhiteSpace() ? TransferInfo.BeneficiaryName : TransferInfo.Prefix + " " + TransferInfo.BeneficiaryName;
            // The beneficiary headers are grouped after the name so that the section reads in
            // display order: name, country, city, address.
            HeadBeneficiaryCountry = TransferSwiftResources.swift_beneficiary_country_header;
            HeadBeneficiaryCity = TransferSwiftResources.swift_beneficiary_city_header;
            HeadBeneficiaryAddress = TransferSwiftResources.swift_beneficiary_address_header;
            HeadSenderTopic = TransferSwiftResources.swift_sender_info_header;
            HeadPurpose = TransferSwiftResources.swift_sender_purpose_header;
            // Header for the free text given when the purpose is "Others", as in the sample, where
            // "Pay Card" goes with purpose "Others".
            HeadOtherPurpose = TransferSwiftResources.swift_transfer_result_specify_purpose;
            HeadSenderName = TransferSwiftResources.swift_sender_name_header;
            HeadSenderAddress = TransferSwiftResources.swift_sender_address_header;
            HeadEmail = TransferSwiftResources.swift_sender_email_header;
            // The receipt slip has its own country header resource, separate from HeadBankCountry
            // used on the result page.
            HeadBankCountryForRecieptSlip = TransferSwiftResources.swift_receipt_slip_country_header;
        }
    }
}
