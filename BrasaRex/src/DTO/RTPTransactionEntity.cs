/*
 * Holds one request-to-pay record as plain settable properties and adds read-only properties that
 * turn its raw values into display text and icons each time they are read. Nothing is cached, so a
 * change to RTPStatus, an amount or a date shows up on the next read of the matching display
 * property. Status, StatusConfirm, imgStatus and imgStatusDetail each switch on RTPStatus with the
 * same grouping of values, but differ in what they return for a value they do not list. Only the
 * two image properties carry JsonIgnore, so Newtonsoft skips just those two; it still writes out
 * the string display getters, which have public getters.
 */
using System;
using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    /// <summary>
    /// One request-to-pay record with sender and receiver details, amounts, dates and status, plus
    /// text and icons derived for display.
    /// </summary>
    public class RTPTransactionEntity : BaseEntity
    {
        #region Fields
        /// <summary>
        /// Backing fields for the Param and ParamRef properties below; their only access is through
        /// those plain getters and setters.
        /// </summary>
        string _Param1;
        string _Param2;
        string _Param3;
        string _Param4;
        string _Param5;
        string _ParamRef1;
        string _ParamRef2;
        string _ParamRef3;
        #endregion

        #region Public Properties
        /// <summary>
        /// Auto-properties with no checks. The nullable decimals and dates let a missing value stay
        /// null instead of being forced to zero or DateTime.MinValue.
        /// </summary>
        public string RTPreferenceid { get; set; }
        public RTPTxnType Txntype { get; set; }
        public RTPType RTPType { get; set; }
        public decimal? SenderFee { get; set; }
        public decimal? TransfereeFeeRequester { get; set; }
        public decimal? TransfereeFeeReceiver { get; set; }
        public string SendingBank { get; set; }
        public ProxyType SendingProxyType { get; set; }
        public string SendingProxyId { get; set; }
        public string SendingAccountNo { get; set; }
        public string SendingAccountName { get; set; }
        public string ReceivingBank { get; set; }
        public ProxyType ReceivingProxyType { get; set; }
        public string ReceivingProxyId { get; set; }
        public string ReceivingAccountNo { get; set; }
        public string ReceivingAccountName { get; set; }
        public string AdditionNote { get; set; }
        public string BillReference1 { get; set; }
        public string BillReference2 { get; set; }
        public string BillReference3 { get; set; }
        public string BillUrl { get; set; }
        public DateTime? SubmitDate { get; set; }
        public DateTime? InstructionDate { get; set; }
        public DateTime? ProcessingDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public DateTime? PaymentDate { get; set; }
        public decimal? RequestAmount { get; set; }
        public decimal? PaymentAmount { get; set; }
        public string ITMXResponseCode { get; set; }
        public RTPSendStatus RTPStatus { get; set; }
        public string Channel { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public string TransCode { get; set; }
        public string OTPReference { get; set; }
        public string CIFID { get; set; }
        /// <summary>
        /// Nullable, so an unknown value stays distinct from false; no property in this class reads
        /// it.
        /// </summary>
        public bool? IsBlackList { get; set; }

        public string SendingAccountNoDisplay
        {
            // The raw proxy id is inserted into the RTP_PromptPayID resource pattern.
            get { return String.Format(RTPResources.RTP_PromptPayID, SendingProxyId); }
        }

        /// <summary>
        /// Same pattern as the sending side but reads ReceivingProxyId. String.Format inserts a
        /// null id as empty text, so the pattern still renders without a number.
        /// </summary>
        public string ReceivingAccountNoDisplay
        {
            get { return String.Format(RTPResources.RTP_PromptPayID, ReceivingProxyId); }
        }

        /// <summary>
        /// Shows the requested amount; PaymentAmount is not read by any display property in this
        /// class.
        /// </summary>
        public string AmountDisplay
        {
            // A null amount is shown as 0 rather than left blank.
            get { return RequestAmount.GetValueOrDefault(0).ToDisplayAmount(); }
        }

        /// <summary>
        /// Only SenderFee is shown; the two TransfereeFee values feed no display property here.
        /// </summary>
        public string FeeDisplay
        {
            // A null sender fee is also shown as 0.
            get { return SenderFee.GetValueOrDefault(0).ToDisplayAmount(); }
        }

        public string CurrencyCodeDisplay
        {
            // The currency label is always THB, whatever the record holds.
            get { return "THB"; }
        }

        /// <summary>
        /// Passes the stored name through unchanged, so a null name stays null.
        /// </summary>
        public string SendingAccountNameDisplay
        {
            get { return SendingAccountName; }
        }

        /// <summary>
        /// Passes ReceivingAccountName through unchanged with no formatting or null handling.
        /// </summary>
        public string ReceivingAccounNameDisplay
        {
            get { return ReceivingAccountName; }
        }

        public string TransDateTimeDisplay
        {
            // Reads InstructionDate, not SubmitDate or ProcessingDate.
            get { return InstructionDate.ToDateTimeStringFormat(true, false, 0); }
        }

        public string DueDateTimeDisplay
        {
            // The due date comes from ExpiryDate.
            get { return ExpiryDate.ToDateStringFormat(0); }
        }

        /// <summary>
        /// OVERDUE maps to expired. The four paid states map to success, and the two ITMX states
        /// map to unsuccessful. Every other value, including any added to the enum later, falls to
        /// waiting. The result is wrapped in the RTP_Status pattern.
        /// </summary>
        public string Status
        {
            get
            {
                // Every branch below, including default, assigns status, so this starting value
                // never reaches the output.
                string status = "";
                // Example: PARTIAL_PAID falls through to the shared paid branch and yields
                // RTP_Success, the same text as a full PAID.
                switch (RTPStatus)
                {
                    case RTPSendStatus.OVERDUE:
                        status = RTPResources.RTP_Expire;
                        break;
                    case RTPSendStatus.PAID:
                    case RTPSendStatus.PARTIAL_PAID:
                    case RTPSendStatus.PAID_AFTER_EXPIRE:
                    case RTPSendStatus.PAID_OVER:
                        status = RTPResources.RTP_Success;
                        break;
                    case RTPSendStatus.ITMX_REJECT:
                    case RTPSendStatus.ITMX_EXCEPTION:
                        status = RTPResources.RTP_UnSuccess;
                        break;
                    default:
                        status = RTPResources.RTP_Waiting;
                        break;
                }
                // The chosen label is inserted into the RTP_Status pattern, so every result
                // carries the same surrounding text.
                return String.Format(RTPResources.RTP_Status, status);
            }
        }

        /// <summary>
        /// Uses the same grouping as Status but has no default branch and no RTP_Status wrapper. A
        /// value not listed here returns "".
        /// </summary>
        public string StatusConfirm
        {
            get
            {
                // Stays "" for any value the switch does not list; that empty string is returned
                // without the RTP_Status wrapper.
                string status = "";
                switch (RTPStatus)
                {
                    case RTPSendStatus.OVERDUE:
                        status = RTPResources.RTP_Expire;
                        break;
                    case RTPSendStatus.PAID:
                    case RTPSendStatus.PARTIAL_PAID:
                    case RTPSendStatus.PAID_AFTER_EXPIRE:
                    case RTPSendStatus.PAID_OVER:
                        status = RTPResources.RTP_Success;
                        break;
                    case RTPSendStatus.ITMX_REJECT:
                    case RTPSendStatus.ITMX_EXCEPTION:
                        status = RTPResources.RTP_UnSuccess;
                        break;
                    // These nine states are the ones Status reaches through its default branch.
                    // Both properties agree on them, and differ only for a value listed in neither
                    // switch.
                    case RTPSendStatus.NONE:
                    case RTPSendStatus.PROCESSING:
                    case RTPSendStatus.SENT:
                    case RTPSendStatus.NEW_INCOMING:
                    case RTPSendStatus.VIEWED:
                    case RTPSendStatus.IGNORE:
                    case RTPSendStatus.MAKER_RESEND:
                    case RTPSendStatus.CHECKER_APPROVE:
                    case RTPSendStatus.CHECKER_REJECT:
                        status = RTPResources.RTP_Waiting;
                        break;
                }
                return status;
            }
        }

        /// <summary>
        /// The image starts as the success icon, so any status not listed keeps it. OVERDUE and the
        /// ITMX states share the fail icon.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public ImageSource imgStatus
        {
            get
            {
                // This starting path is what an unlisted status returns.
                string imagePath = "BrasaRex.Images.Transfer.transaction_success.png";
                switch (RTPStatus)
                {
                    case RTPSendStatus.OVERDUE:
                        imagePath = "BrasaRex.Images.Transfer.transaction_fail.png";
                        break;
                    case RTPSendStatus.PAID:
                    case RTPSendStatus.PARTIAL_PAID:
                    case RTPSendStatus.PAID_AFTER_EXPIRE:
                    case RTPSendStatus.PAID_OVER:
                        // Assigns the same path the variable already holds, so the paid cases
                        // spell out their icon without changing the result.
                        imagePath = "BrasaRex.Images.Transfer.transaction_success.png";
                        break;
                    case RTPSendStatus.ITMX_REJECT:
                    case RTPSendStatus.ITMX_EXCEPTION:
                        // ITMX_REJECT and ITMX_EXCEPTION share the OVERDUE icon, so the list view
                        // cannot tell an expired request from a rejected one by icon alone.
                        imagePath = "BrasaRex.Images.Transfer.transaction_fail.png";
                        break;
                    case RTPSendStatus.NONE:
                    case RTPSendStatus.PROCESSING:
                    case RTPSendStatus.SENT:
                    case RTPSendStatus.NEW_INCOMING:
                    case RTPSendStatus.VIEWED:
                    case RTPSendStatus.IGNORE:
                    case RTPSendStatus.MAKER_RESEND:
                    case RTPSendStatus.CHECKER_APPROVE:
                    case RTPSendStatus.CHECKER_REJECT:
                        // The waiting states use a file named transfer_waiting rather than a
                        // transaction_ name, though it is in the same Transfer resource folder.
                        imagePath = "BrasaRex.Images.Transfer.transfer_waiting.png";
                        break;
                }
                // FromResource looks the path up as an embedded resource name. It is called again
                // on every read, since this class keeps no cached image.
                return ImageSource.FromResource(imagePath);
            }
        }

        /// <summary>
        /// For the detail view, the ITMX failures reuse the expire image rather than a separate
        /// failure image. An unlisted status keeps the success image.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public ImageSource imgStatusDetail
        {
            get
            {
                // The unlisted fallback is transaction_success.png from the list view, not
                // statusSuccess.png, which the paid states get in this detail view.
                string imagePath = "BrasaRex.Images.Transfer.transaction_success.png";
                switch (RTPStatus)
                {
                    case RTPSendStatus.OVERDUE:
                        // Expired requests and the ITMX failures below both use statusExpire.png
                        // in the detail view.
                        imagePath = "BrasaRex.Images.Transfer.statusExpire.png";
                        break;
                    case RTPSendStatus.PAID:
                    case RTPSendStatus.PARTIAL_PAID:
                    case RTPSendStatus.PAID_AFTER_EXPIRE:
                    case RTPSendStatus.PAID_OVER:
                        imagePath = "BrasaRex.Images.Transfer.statusSuccess.png";
                        break;
                    case RTPSendStatus.ITMX_REJECT:
                    case RTPSendStatus.ITMX_EXCEPTION:
                        imagePath = "BrasaRex.Images.Transfer.statusExpire.png";
                        break;
                    case RTPSendStatus.NONE:
                    case RTPSendStatus.PROCESSING:
                    case RTPSendStatus.SENT:
                    case RTPSendStatus.NEW_INCOMING:
                    case RTPSendStatus.VIEWED:
                    case RTPSendStatus.IGNORE:
                    case RTPSendStatus.MAKER_RESEND:
                    case RTPSendStatus.CHECKER_APPROVE:
                    case RTPSendStatus.CHECKER_REJECT:
                        // The nine waiting states match the set that StatusConfirm maps to
                        // RTP_Waiting, so the detail icon and that text agree for them.
                        imagePath = "BrasaRex.Images.Transfer.statusWaiting.png";
                        break;
                }
                // Loads the chosen embedded resource the same way imgStatus does.
                return ImageSource.FromResource(imagePath);
            }
        }

        /// <summary>
        /// Plain get and set over _Param1 with no checks or conversion, behaving like an
        /// auto-property. The same holds for Param2 to Param5 and ParamRef1 to ParamRef3 below.
        /// </summary>
        public string Param1
        {
            get { return _Param1; }
            set { _Param1 = value; }
        }
        public string Param2
        {
            get { return _Param2; }
            set { _Param2 = value; }
        }
        public string Param3
        {
            get { return _Param3; }
            set { _Param3 = value; }
        }
        public string Param4
        {
            get { return _Param4; }
            set { _Param4 = value; }
        }
        public string Param5
        {
            get { return _Param5; }
            set { _Param5 = value; }
        }
        /// <summary>
        /// ParamRef1 to ParamRef3 are separate from BillReference1 to BillReference3; no member
        /// here copies one set into the other.
        /// </summary>
        public string ParamRef1
        {
            get { return _ParamRef1; }
            set { _ParamRef1 = value; }
        }
        public string ParamRef2
        {
            get { return _ParamRef2; }
            set { _ParamRef2 = value; }
        }
        public string ParamRef3
        {
            get { return _ParamRef3; }
            set { _ParamRef3 = value; }
        }
        #endregion
    }
}
