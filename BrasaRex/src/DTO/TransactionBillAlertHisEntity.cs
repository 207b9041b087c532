/*
 * Holds one bill-alert history record and derives display text and an image from its raw fields
 * for binding. Raw values arrive as strings, nullable numbers and nullable dates; the Display
 * region turns them into formatted text through resources, AccountUtils and the current PrinoMex
 * mask setting. StatusDisplay maps StrBillAlertStatus codes from StatusBillAlert and backs both
 * status-text properties. Reading PaidAmountDisplay also refreshes ShowPaidAmountDisplay, so that
 * flag depends on the getter having run.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class TransactionBillAlertHisEntity : BaseEntity
    {
        public TransactionBillAlertHisEntity()
        {
        }
        /// <summary>
        /// Returns a shallow copy via MemberwiseClone; the fields declared here are strings and
        /// nullable values, so changing a property on the copy leaves the original unchanged.
        /// </summary>
        public TransactionBillAlertHisEntity Clone()
        {
            return MemberwiseClone() as TransactionBillAlertHisEntity;
        }
        #region Variable
        public string BillAlertId { get; set; }
        public string SenderFee { get; set; }
        public string TransferFeeRequester { get; set; }
        public string TransferFeeReceiver { get; set; }
        public string StrRequesterProxyType { get; set; }
        public string RequesterProxyId { get; set; }
        public string RequesterBank { get; set; }
        public string RequesterAccountNo { get; set; }
        public string RequesterAccountName { get; set; }
        public string StrReceiverProxyType { get; set; }
        public string ReceiverProxyId { get; set; }
        public string ReceiverBank { get; set; }
        public string ReceiverAccountNo { get; set; }
        public string ReceiverDisplayName { get; set; }
        public string PinBlockType { get; set; }
        public string ReceiverAccountName { get; set; }
        public string Otp { get; set; }
        public string AdditionalNote { get; set; }
        public string BillReference1 { get; set; }
        public string BillReference2 { get; set; }
        public string BillReference3 { get; set; }
        public string BillPresentmentUrl { get; set; }
        public DateTime? SubmitDate { get; set; }
        public DateTime? InstructionDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public DateTime? ProcessingDate { get; set; }
        public DateTime? PaidDate { get; set; }
        /// <summary>
        /// Amounts are nullable; the display properties below format a null amount as an empty
        /// string rather than throwing.
        /// </summary>
        public decimal? RequestAmount { get; set; }
        public decimal? PaidAmount { get; set; }
        public string ItmxResponseCode { get; set; }
        public string StrRtpStatus { get; set; }
        public string RtpReferenceId { get; set; }
        public string SendingChannel { get; set; }
        public string SendingChannelPk { get; set; }
        public string TransactionType { get; set; }
        public string StrRtpType { get; set; }
        public DateTime? SourceUpdatedDate { get; set; }
        public string OrgMessage { get; set; }
        public string StrCircuitStatus { get; set; }

        public string SessionId { get; set; }
        public string CustId { get; set; }
        public string CifId { get; set; }
        public string TranCode { get; set; }
        public int? TranType { get; set; }

        public int? RecurringType { get; set; }
        public int? FromAccType { get; set; }
        public int? ToAccType { get; set; }

        public string BillerCode { get; set; }
        public int? NotifyStatus { get; set; }
        public string NotifyLang { get; set; }
        public int? TranStatus { get; set; }

        public string ErrCode1 { get; set; }
        public string ErrCode2 { get; set; }
        public string ErrDesc1 { get; set; }
        public string ErrDesc2 { get; set; }
        public int? Channel { get; set; }
        public string CurrencyCode { get; set; }
        public string Memo { get; set; }

        public int? BrabedexBillerId { get; set; }
        public string FromBranchCode { get; set; }
        public string ToBranchCode { get; set; }
        public string MobileLoginSessionId { get; set; }

        /// <summary>
        /// Compared as a string against the StatusBillAlert constants; any other value, including
        /// null, gives no status text and the fail image.
        /// </summary>
        public string StrBillAlertStatus { get; set; }
        #endregion

        #region Enum
        /// <summary>
        /// String constants rather than an enum, so they can be used directly as switch cases
        /// against StrBillAlertStatus: "0" pending, "1" success, "2" cancelled, "3" expire.
        /// </summary>
        public struct StatusBillAlert
        {
            public const string Pending = "0";
            public const string Success = "1";
            public const string Cancelled = "2";
            public const string Expire = "3";
        }
        #endregion

        #region Display
        /// <summary>
        /// Maps Channel 1, 2 and 3 to their resource names; null or any other number, e.g. 4, falls
        /// through to channel_Other.
        /// </summary>
        public string ChannelDisplay
        {
            get
            {
                if (Channel.HasValue)
                    if (Channel.Value == 1) return Resources.StringResources.channel_SYROREL;
                if (Channel.HasValue)
                    if (Channel.Value == 2) return Resources.StringResources.channel_BRABEDEX;
                if (Channel.HasValue)
                    if (Channel.Value == 3) return Resources.StringResources.channel_KSAM;
                return Resources.StringResources.channel_Other;
            }
        }


        /// <summary>
        /// Passes the default-currency resource to GetValueOrDefault as the fallback for
        /// CurrencyCode.
        /// </summary>
        public string CurrencyCodeDisplay
        {
            get
            {
                return CurrencyCode.GetValueOrDefault(Resources.TransferResources.history_list_default_currency_thb);
            }
        }


        /// <summary>
        /// Set only as a side effect of reading PaidAmountDisplay, so it holds its last value
        /// (false at first) until that getter is read.
        /// </summary>
        public bool ShowPaidAmountDisplay { get; set; }
        public string PaidAmountDisplay
        {
            get
            {
                // A null PaidAmount compares false, so null, zero and negative amounts all hide
                // the paid amount.
                ShowPaidAmountDisplay = PaidAmount > 0;
                // The three format sections cover positive, negative and zero: 1234.5 gives
                // "1,234.50", -5 gives "5.00" with no sign, 0 gives "0.00", and null gives an
                // empty string.
                return $"{PaidAmount:#,##0.00;#,##0.00;0.00}";
            }
        }
        public string Status { get; set; }
        /// <summary>
        /// Prefixes the localized status caption, e.g. "&lt;caption&gt; : &lt;pending text&gt;"; an
        /// unknown status leaves nothing after the colon.
        /// </summary>
        public string StatusDisplayAndCaption
        {
            get
            {
                return string.Format(Resources.TransferResources.history_detail_status + " : {0}", StatusDisplay());
            }
        }

        public string StatusDisplayOnly
        {
            get
            {
                return StatusDisplay();
            }
        }

        /// <summary>
        /// Switches on StrBillAlertStatus, not Status; unmatched codes and null keep the
        /// empty-string result rather than throwing.
        /// </summary>
        public string StatusDisplay()
        {
            string result = "";
            switch (StrBillAlertStatus)
            {
                case StatusBillAlert.Pending: result = Resources.TransferResources.history_page_status_pending; break;
                case StatusBillAlert.Success: result = Resources.TransferResources.history_page_status_success; break;
                case StatusBillAlert.Cancelled: result = Resources.TransferResources.history_page_status_cancelled; break;
                case StatusBillAlert.Expire: result = Resources.TransferResources.history_page_status_expire; break;
            }
            return result;
        }

        /// <summary>
        /// Uses the same format as PaidAmountDisplay, so a negative request amount is also shown
        /// without its sign.
        /// </summary>
        public string RequestAmountDisplay
        {
            get
            {
                return $"{RequestAmount:#,##0.00;#,##0.00;0.00}";
            }
        }
        public string RequesterAccountNoDisplay
        {
            get
            {
                // A non-blank RequesterAccountName takes priority over any account-number
                // formatting.
                if (!RequesterAccountName.IsNullOrEmptyOrWhiteSpace()) return RequesterAccountName;
                // With IsMaskV2 set, the number's form decides the handling: no dash means raw
                // digits to format; a dash without X has its dashes stripped first, so
                // "123-4-56789-0" becomes "1234567890"; a dash with X is returned unchanged.
                if (SAL.PrinoMex.Current.IsMaskV2)
                {
                    if (RequesterAccountNo == null) return "";
                    if (!RequesterAccountNo.Contains("-"))
                        return Services.AccountUtils.GetDisplayAccountNo(RequesterAccountNo);
                    else if (!RequesterAccountNo.Contains("X"))
                        return Services.AccountUtils.GetDisplayAccountNo(RequesterAccountNo.Replace("-", ""));
                    else return RequesterAccountNo;
                }

                // Without IsMaskV2, formatting goes entirely to GetTypeMaskAccount.
                return Services.AccountUtils.GetTypeMaskAccount(RequesterAccountNo);
            }
        }

        public string RequesterProxyIdDisplay
        {
            get
            {
                return Services.AccountUtils.GetDisplayAccountNo(RequesterProxyId);
            }
        }

        /// <summary>
        /// Null dates show the literal "N/A"; set dates go through ToDateTimeStringFormat(true).
        /// </summary>
        public string UpdatedDateDisplay { get { return UpdatedDate.HasValue ? UpdatedDate.Value.ToDateTimeStringFormat(true) : "N/A"; } }

        public string ProcessingDateDisplay { get { return ProcessingDate.HasValue ? ProcessingDate.Value.ToDateTimeStringFormat(true) : "N/A"; } }

        public ImageSource TranStatusImageDisplay
        {
            get
            {
                // Only the Success code gets the success image; pending, cancelled, expired and
                // unrecognized codes all get the fail image.
                if (StrBillAlertStatus.GetValueOrDefault("") == StatusBillAlert.Success) return ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_success.png");
                else return ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_fail.png");
            }
        }

        public string ReceiverAccountNoFormat
        {
            get
            {
                // This getter has no null check and does not prefer an account name; the catch
                // turns any exception, such as Contains on a null ReceiverAccountNo, into an empty
                // string.
                try
                {
                    if (SAL.PrinoMex.Current.IsMaskV2)
                    {
                        if (!ReceiverAccountNo.Contains("-"))
                            return Services.AccountUtils.GetDisplayAccountNo(ReceiverAccountNo);
                        else if (!ReceiverAccountNo.Contains("X"))
                            return Services.AccountUtils.GetDisplayAccountNo(ReceiverAccountNo.Replace("-", ""));
                        else return ReceiverAccountNo;
                    }

                    return Services.AccountUtils.GetTypeMaskAccount(ReceiverAccountNo);
                }
                catch
                {
                    return "";
                }
            }
        }
        #endregion
    }
}
