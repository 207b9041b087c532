/*
 * Turns one transfer record into display data for a detail screen. The constructor stores the
 * record in Info and immediately runs the initializers. They build a list of formatted fee lines,
 * three header-to-value tables for the receiving bank, the beneficiary and the sender, and a
 * status icon. The icon is written back onto the record itself rather than onto this view model.
 * Every initializer reads only Info and writes only its own output, so apart from Info being set
 * first their order does not matter.
 */
using System.Collections.Generic;
using BrasaRex.DependencyServiecs;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TransferSwift
{
    public class SwiftHistoryDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Currency code passed as the second format argument of every fee line, so all fees are
        /// labelled with it whatever currency the record itself uses.
        /// </summary>
        private const string THB = "THB";

        public TransferSwiftInfoEntity Info { get; set; }
        public List<string> FeeDetails { get; set; }
        /// <summary>
        /// Stays null unless a special account fee is present, which lets the view keep its default
        /// colour for the fee list.
        /// </summary>
        public Color? FeeDetailColor { get; set; }
        /// <summary>
        /// These tables are filled with Dictionary.Add keyed by localized header text, so two
        /// headers resolving to the same string would throw ArgumentException; null values are
        /// accepted as they are.
        /// </summary>
        public Dictionary<string, string> ToBankInfo { get; set; }
        public Dictionary<string, string> BeneficiaryInfo { get; set; }
        public Dictionary<string, string> SenderInfo { get; set; }


        public SwiftHistoryDetailPageViewModel(TransferSwiftInfoEntity info) : base()
        {
            Info = info;

            // Info must be assigned before this call because every initializer dereferences it.
            InitializeData();
        }

        private void InitializeData()
        {
            InitializeFeeDetails();
            InitializeToBankInfo();
            InitializeBeneficiaryInfo();
            InitializeSenderInfo();
            InitializeStatusIcon();
        }

        /// <summary>
        /// Each fee line is formatted with three arguments: amount, currency code and header. Only
        /// the transaction fee and the special account fee get a leading "+". Example:
        /// TotalTransactionFee 100, Commission 0, BahtnetFee 0, BankChargeType null and
        /// SpecialAccTransferFee 0 give two lines, the "+"-prefixed transaction fee and a Bahtnet
        /// line with amount 0.
        /// </summary>
        private void InitializeFeeDetails()
        {
            FeeDetails = new List<string>();

            if (Info.TotalTransactionFee > 0)
            {
                FeeDetails.Add(string.Format("+" + TransferSwiftResources.swift_fee_format, Info.TotalTransactionFee, THB, TransferSwiftResources.swift_transaction_fee_header));
            }

            if (Info.Commission > 0)
            {
                FeeDetails.Add(string.Format(TransferSwiftResources.swift_fee_format, Info.Commission, THB, TransferSwiftResources.swift_commission_header));
            }

            if (Info.CommissionInLieuOfExchange > 0)
            {
                FeeDetails.Add(string.Format(TransferSwiftResources.swift_fee_format, Info.CommissionInLieuOfExchange, THB, TransferSwiftResources.swift_commission_in_lieu_of_exchange_header));
            }

            // BahtnetFee is tested for null rather than greater than zero, so a fee of zero still
            // produces a line; only an absent fee hides it.
            if (Info.BahtnetFee != null)
            {
                FeeDetails.Add(string.Format(TransferSwiftResources.swift_fee_format, Info.BahtnetFee, THB, TransferSwiftResources.swift_bahtnet_fee_header));
            }

            // The foreign bank charges line depends only on the charge type ID being 1, so it
            // appears even when the charge is 0. A null BankChargeType skips it through the
            // null-conditional.
            if (Info.BankChargeType?.ID == 1)
            {
                FeeDetails.Add(string.Format(TransferSwiftResources.swift_fee_format, Info.ForeignBankCharges, THB, TransferSwiftResources.swift_foreign_bank_charges_header));
            }

            if (Info.SpecialAccTransferFee > 0)
            {
                FeeDetails.Add(string.Format("+" + TransferSwiftResources.swift_fee_format, Info.SpecialAccTransferFee, THB, TransferSwiftResources.swift_special_account_fee_2));
                // The colour is read from the application's resource dictionary by key and cast,
                // so the key must exist there when this view model is built.
                FeeDetailColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];
            }
        }

        private void InitializeToBankInfo()
        {
            ToBankInfo = new Dictionary<string, string>();

            ToBankInfo.Add(TransferSwiftResources.swift_country_header, Info.ToBankCountry);

            ToBankInfo.Add(TransferSwiftResources.swift_to_bank_name_header, Info.ToBankName);

            // The optional rows for another bank name and for the IBAN are added only when the
            // helper reports a non-blank value, so the row count varies between records.
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Info.SpecifyOtherToBankName))
            {
                ToBankInfo.Add(TransferSwiftResources.swift_specify_bank_header, Info.SpecifyOtherToBankName);
            }

            ToBankInfo.Add(TransferSwiftResources.swift_beneficiary_account_number_header, Info.BeneficiaryAccNo);


            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Info.IBAN))
            {
                ToBankInfo.Add(TransferSwiftResources.swift_to_bank_iban_header, Info.IBAN);
            }

            ToBankInfo.Add(TransferSwiftResources.swift_to_bank_code_header, Info.ToBankCode);
            ToBankInfo.Add(TransferSwiftResources.swift_to_bank_address_header, Info.ToBankAddress);
        }

        private void InitializeBeneficiaryInfo()
        {
            BeneficiaryInfo = new Dictionary<string, string>();

            BeneficiaryInfo.Add(TransferSwiftResources.swift_beneficiary_name_header, Info.BeneficiaryName);
            BeneficiaryInfo.Add(TransferSwiftResources.swift_beneficiary_country_header, Info.BeneficiaryCountry);
            BeneficiaryInfo.Add(TransferSwiftResources.swift_beneficiary_city_header, Info.BeneficiaryCity);
            BeneficiaryInfo.Add(TransferSwiftResources.swift_beneficiary_address_header, Info.BeneficiaryAddress);
        }

        private void InitializeSenderInfo()
        {
            SenderInfo = new Dictionary<string, string>();

            SenderInfo.Add(TransferSwiftResources.swift_sender_purpose_header, Info.SenderPurpose);

            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Info.SenderPurposeOther))
            {
                SenderInfo.Add(TransferSwiftResources.swift_sender_purpose_other_header, Info.SenderPurposeOther);
            }

            SenderInfo.Add(TransferSwiftResources.swift_sender_name_header, Info.SenderName);
            SenderInfo.Add(TransferSwiftResources.swift_sender_address_header, Info.SenderAddress);
            SenderInfo.Add(TransferSwiftResources.swift_sender_email_header, Info.SenderEmail);
        }

        /// <summary>
        /// Maps the three pending statuses to the waiting icon, the three unsuccessful ones to the
        /// fail icon, and Approved to the success icon.
        /// </summary>
        public void InitializeStatusIcon()
        {
            ImageSource statusIcon = null;

            switch (Info.Status)
            {
                case TransactionSwiftStatus.WaitingForApprove:
                case TransactionSwiftStatus.WaitingForProcess:
                case TransactionSwiftStatus.OnProcess:
                    statusIcon = ImageSource.FromResource(TransferSwiftResources.swift_waiting_icon);
                    break;
                case TransactionSwiftStatus.Denied:
                case TransactionSwiftStatus.Failed:
                case TransactionSwiftStatus.Rejected:
                    statusIcon = ImageSource.FromResource(TransferSwiftResources.swift_fail_icon);
                    break;
                case TransactionSwiftStatus.Approved:
                    statusIcon = ImageSource.FromResource(TransferSwiftResources.swift_success_icon);
                    break;
                // Any other status leaves statusIcon null, which clears an icon already stored on
                // the record.
                default:
                    break;
            }

            // The icon is stored on the TransferSwiftInfoEntity instance passed in, so any other
            // holder of that same object also sees it.
            Info.StatusIcon = statusIcon;
        }
       
    }
}
