/*
 * Holds one debenture transaction history record, collected in DebentureHistoryList, and turns its
 * raw fields into text and images for display. The Display properties read
 * PrinoMex.Current.Language to pick Thai or English text, format Amount and Unit with fixed number
 * patterns, and add resource labels and the currency code. Several Unit getters write 0 back into
 * Unit when it is null, so reading them changes the object. A State of 4 or more selects the
 * success image and blanks the error text.
 */
using System.Collections.Generic;
using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class DebentureHistoryEntity : BaseEntity
    {
        public DebentureHistoryEntity() { }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value fields are copied, but reference fields such
        /// as the File byte array are shared with the original, so changing bytes in one shows in
        /// the other.
        /// </summary>
        public DebentureHistoryEntity Clone()
        {
            return this.MemberwiseClone() as DebentureHistoryEntity;
        }

        public string FrBankCode { get; set; }

        public string ToBankCode { get; set; }

        public string CurrencyCode { get; set; }

        public long? SubscriptionID { get; set; }

        public string CustID { get; set; }

        public string CifID { get; set; }

        public string CitizenID { get; set; }

        public long? TranID { get; set; }

        public string RefNo { get; set; }

        public string SetCode { get; set; }

        public string AssetCode { get; set; }

        public string AssetName { get; set; }

        public string TenorTotalYear { get; set; }

        public string TenorTotalMonth { get; set; }

        public string TenorTotalDay { get; set; }

        public int RiskLevel { get; set; }

        public int CustomerRiskLevel { get; set; }

        public string FromAccNo { get; set; }

        public string FromAccName { get; set; }

        public string RefundAccNo { get; set; }

        public decimal Amount { get; set; }

        public decimal? FeeAmount { get; set; }

        public decimal? Unit { get; set; }

        public int ShareOrder { get; set; }

        public string BrokerNo { get; set; }

        public string BrokerCustomerAccNo { get; set; }

        public string BrokerCustomerAccName { get; set; }

        public string SasNo { get; set; }

        public int State { get; set; }

        public bool CancelFlag { get; set; }

        public bool GenPDFSuccess { get; set; }

        public string AssetNameTH { get; set; }

        public string AssetNameEN { get; set; }

        public byte[] File { get; set; }

        public string ErrorCodeText { get; set; }

        public string ErrorMessageTH { get; set; }

        public string ErrorMessageEN { get; set; }

        public string AutomationIdSetAssetCode { get; set; }

        public string AutomationIdSetAssetName { get; set; }

        public string AutomationIdSetAmountTransHist { get; set; }

        public string AutomationIdSetUnitTransHist { get; set; }

        public string AutomationIdSetTransdateTransHist { get; set; }

        public string Memo { get; set; }

        public string ReserveNo { get; set; }

        public string SetCodeDisplay
        {
            get
            {
                return SetCode;
            }
        }

        public string AssetNameDisplay
        {
            get
            {
                // Starting from an empty string means a language other than "th" or "en" skips
                // both branches and falls through to AssetName.
                string value = "";
                if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                {
                    value = AssetNameTH;
                }
                else if (BrasaRex.SAL.PrinoMex.Current.Language == "en")
                {
                    value = AssetNameEN;
                }

                // Also catches a localized name that exists but is empty, e.g. language "en" with
                // AssetNameEN "" returns AssetName.
                if (value.IsNullOrEmpty())
                {
                    value = AssetName;
                }

                return value;
            }
        }

        public string ErrorDisplay
        {
            get
            {
                string value = "";
                if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                {
                    value = ErrorMessageTH;
                }
                else if (BrasaRex.SAL.PrinoMex.Current.Language == "en")
                {
                    value = ErrorMessageEN;
                }

                // The checks run in order: an ErrorCodeText of "0000" blanks the message first,
                // then any State of 4 or more, the same threshold TranStatusImageDisplay uses for
                // its success image. Example: State 2, ErrorCodeText "E01", language "en",
                // ErrorMessageEN "Timeout" gives "Timeout"; the same with State 4 gives "".
                if (ErrorCodeText == "0000")
                {
                    value = "";
                }
                else if (State >= 4)
                {
                    value = "";
                }
                else
                {
                    // Replaces a message that IsNullOrEmpty flags with an empty string.
                    if (value.IsNullOrEmpty())
                    {
                        value = "";
                    }
                }

                return value;
            }
        }

        public string AmountsDisplay
        {
            get
            {
                // The three sections format positive, negative and zero values; the negative
                // section has no minus sign, so -1234.5 shows as "1,234.50", the same as 1234.5,
                // and 0 shows as "0.00".
                string str = string.Format("{0:#,##0.00;#,##0.00;0.00}", Amount);
                // Example: Amount 1500 and CurrencyCode "USD" give the Amount label, then " :
                // 1,500.00 USD".
                str = DebentureHistoryResources.Amount + " : " + str + " " + CurrencyCodeDisplay;
                return str;
            }
        }

        public string UnitDisplay
        {
            get
            {
                // Writes 0 back into Unit when it is null, so after this getter runs Unit is no
                // longer null.
                if (Unit == null || Unit == 0) Unit = 0;
                // Four decimal places with grouping: Unit 12.5 becomes "12.5000" followed by the
                // unit label.
                return string.Format("{0:#,##0.0000;#,##0.0000;0.0000}", Unit) + " " + DebentureHistoryResources.Unit_Unit;
            }
        }

        public string UnitsDisplay
        {
            get
            {
                // Same null-to-0 write-back as UnitDisplay; this variant puts the Unit label and "
                // : " before the number.
                if (Unit == null || Unit == 0) Unit = 0;
                string unit = string.Format("{0:#,##0.0000;#,##0.0000;0.0000}", Unit);
                unit = DebentureHistoryResources.Unit + " : " + unit;
                return unit;
            }
        }

        public string UnitDisplayIPO
        {
            get
            {
                // The IPO variants round to a whole number: Unit 1500.6 shows as "1,501", and
                // negatives lose their sign as in the other patterns.
                if (Unit == null || Unit == 0) Unit = 0;
                return string.Format("{0:#,##0;#,##0;0}", Unit) + " " + DebentureHistoryResources.Unit_Unit;
            }
        }

        public string UnitsDisplayIPO
        {
            get
            {
                if (Unit == null || Unit == 0) Unit = 0;
                string unit = string.Format("{0:#,##0;#,##0;0}", Unit);
                unit = DebentureHistoryResources.Unit + " : " + unit;
                return unit;
            }
        }

        public string CreatedDateDisplay
        {
            get
            {
                // CreatedDate is inherited from BaseEntity and read through .Value, so it must
                // hold a value before this or CreatedDateTimeDisplay is read.
                return TransferResources.history_detail_transaction_dete + " : " + CreatedDate.Value.ToDateStringFormat();
            }
        }

        public string CreatedDateTimeDisplay
        {
            get
            {
                return CreatedDate.Value.ToDateTimeStringFormat();
            }
        }

        public string CurrencyCodeDisplay
        {
            get
            {
                // The THB default resource text is passed to GetValueOrDefault as the fallback for
                // CurrencyCode; AmountsDisplay and AmountDisplay both append this result.
                return CurrencyCode.GetValueOrDefault(DebentureHistoryResources.history_list_default_currency_thb);
            }
        }

        public string AmountDisplay
        {
            get
            {
                return string.Format("{0:#,##0.00;#,##0.00;0.00}", Amount) + " " + CurrencyCodeDisplay;
            }
        }

        public ImageSource TranStatusImageDisplay
        {
            get
            {
                // Any State of 4 or more picks the embedded success image; every lower value,
                // including 0 and negatives, picks the fail image.
                if (State >= 4)
                {
                    return ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_success.png");
                }
                else
                {
                    return ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_fail.png");
                }
            }
        }

        public string FromAccNoDisplay
        {
            get
            {
                return FromAccNo;
            }
        }

        public string RefundAccNoDisplay
        {
            get
            {
                return RefundAccNo;
            }
        }
    }

    public class DebentureHistoryList : TotalRecords
    {
        public DebentureHistoryList()
        {
            // Applications starts as an empty list so callers can add to or loop over it without a
            // null check, unless the setter is given null.
            Applications = new List<DebentureHistoryEntity>();
        }

        public List<DebentureHistoryEntity> Applications { get; set; }

    }
}
