/*
 * A scheduled transaction record holding source and destination accounts, biller code and
 * references 1 to 5, notification settings, fees, amount, start and end dates, next and last
 * processing dates, last status and error codes. Most members are plain properties over private
 * fields, and a few are auto-properties. The four account label properties choose the first usable
 * value in a fixed fallback order: nickname, then account name, then account number.
 * FromAccountNickNameDisplay wraps its choice in the localized schedule_msg_from format.
 * NextDateProcessDisplay formats the next processing date with ToDateStringFormat inside
 * schedule_msg_Next. Every label is computed again on each read and none is stored.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class SchedulerReminderBusinessEntity : BaseEntity
    {
        /// <summary>
        /// Unlike most numeric fields here, scheduleID is a non-nullable int, so an unassigned ID
        /// reads as 0 and not as null.
        /// </summary>
        private int scheduleID;
        private int? scheduleType;
        private string customerID;
        private string userName;
        private string mobileNo;
        /// <summary>
        /// deviceNo backs the DeviceID property, so the field and property names differ.
        /// </summary>
        private string deviceNo;
        private string cifID;
        private string fromBankCode;
        private int? fromAccountType;
        private string fromAccountNo;
        private string fromAccountNickName;
        private string fromAccountName;
        private string toBankCode;
        private int? toAccountType;
        private string toAccountNo;
        private string toAccountNickName;
        private string toAccountName;
        private string billerCode;
        private string reference1;
        private string reference2;
        private string reference3;
        private string reference4;
        private string reference5;
        private int? notifyType;
        private int? notifyStatus;
        private string notifyLang;
        private string notifyText;
        private decimal? fee1;
        private decimal? fee2;
        private decimal? fee3;
        private int? amountType;
        private decimal? amount;
        private DateTime? startDate;
        private DateTime? endDate;
        private DateTime? nextDateProcess;
        private DateTime? lastDateProcess;
        private int? lastStatus;
        /// <summary>
        /// _period backs SchedulePeriod. Nothing in this class relates it to RecurringType or to
        /// the start and end dates.
        /// </summary>
        private string _period;
        private string errorCode1;
        private string errorCode2;
        private string errorDescription1;
        private string errorDescription2;
        private int? brabedexBillerID;
        /// <summary>
        /// IsPromptPay defaults to false. No other member of this class reads it.
        /// </summary>
        private bool _isPromptPay;


        /// <summary>
        /// Schedule ID
        /// </summary>
        public int ScheduleID
        {
            get { return scheduleID; }
            set { scheduleID = value; }
        }
        public int? ScheduleType
        {
            get { return scheduleType; }
            set { scheduleType = value; }
        }
        /// <summary>
        /// TransactionType is an auto-property with no backing field, so it starts at the enum's
        /// zero value.
        /// </summary>
        public TransactionType TransactionType { get; set; }
        public string CustomerID
        {
            get { return customerID; }
            set { customerID = value; }
        }
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        public string CIFID
        {
            get { return cifID; }
            set { cifID = value; }
        }
        public string MobileNo
        {
            get { return mobileNo; }
            set { mobileNo = value; }
        }
        public string DeviceID
        {
            get { return deviceNo; }
            set { deviceNo = value; }
        }
        public string FromBankCode
        {
            get { return fromBankCode; }
            set { fromBankCode = value; }
        }
        public int? FromAccountType
        {
            get { return fromAccountType; }
            set { fromAccountType = value; }
        }
        public string FromAccountNo
        {
            get { return fromAccountNo; }
            set { fromAccountNo = value; }
        }
        public string FromAccountNickName
        {
            get { return fromAccountNickName; }
            set { fromAccountNickName = value; }
        }
        public string FromAccountName
        {
            get { return fromAccountName; }
            set { fromAccountName = value; }
        }
        public string ToBankCode
        {
            get { return toBankCode; }
            set { toBankCode = value; }
        }
        public int? ToAccountType
        {
            get { return toAccountType; }
            set { toAccountType = value; }
        }
        public string ToAccountNo
        {
            get { return toAccountNo; }
            set { toAccountNo = value; }
        }
        public string ToAccountNickName
        {
            get { return toAccountNickName; }
            set { toAccountNickName = value; }
        }
        public string ToAccountName
        {
            get { return toAccountName; }
            set { toAccountName = value; }
        }
        public string BillerCode
        {
            get { return billerCode; }
            set { billerCode = value; }
        }
        public string Reference1
        {
            get { return reference1; }
            set { reference1 = value; }
        }
        public string Reference2
        {
            get { return reference2; }
            set { reference2 = value; }
        }
        public string Reference3
        {
            get { return reference3; }
            set { reference3 = value; }
        }
        public string Reference4
        {
            get { return reference4; }
            set { reference4 = value; }
        }
        public string Reference5
        {
            get { return reference5; }
            set { reference5 = value; }
        }
        public int? NotifyType
        {
            get { return notifyType; }
            set { notifyType = value; }
        }
        public int? NotifyStatus
        {
            get { return notifyStatus; }
            set { notifyStatus = value; }
        }
        public string NotifyLang
        {
            get { return notifyLang; }
            set { notifyLang = value; }
        }
        public string NotifyText
        {
            get { return notifyText; }
            set { notifyText = value; }
        }
        public decimal? Fee1
        {
            get { return fee1; }
            set { fee1 = value; }
        }
        public decimal? Fee2
        {
            get { return fee2; }
            set { fee2 = value; }
        }
        public decimal? Fee3
        {
            get { return fee3; }
            set { fee3 = value; }
        }
        /// <summary>
        /// TransferFee is stored apart from Fee1 to Fee3, and nothing here sums or compares them.
        /// </summary>
        public decimal? TransferFee { get; set; }
        public int? AmountType
        {
            get { return amountType; }
            set { amountType = value; }
        }
        public decimal? Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        public DateTime? StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }
        public DateTime? EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }
        public DateTime? NextDateProcess
        {
            get { return nextDateProcess; }
            set { nextDateProcess = value; }
        }
        public DateTime? LastDateProcess
        {
            get { return lastDateProcess; }
            set { lastDateProcess = value; }
        }
        public int? LastStatus
        {
            get { return lastStatus; }
            set { lastStatus = value; }
        }
        /// <summary>
        /// Schedule time
        /// </summary>
        public string SchedulePeriod
        {
            get
            {
                return _period;              
            }
            set
            {
                _period = value;
            }
        }
        /// <summary>
        /// RecurringType is an auto-property at the enum's zero value until set, and it is
        /// independent of SchedulePeriod.
        /// </summary>
        public RecurringType RecurringType { get; set; }
        public string ErrorCode1
        {
            get { return errorCode1; }
            set { errorCode1 = value; }
        }
        public string ErrorCode2
        {
            get { return errorCode2; }
            set { errorCode2 = value; }
        }
        public string ErrorDescription1
        {
            get { return errorDescription1; }
            set { errorDescription1 = value; }
        }
        public string ErrorDescription2
        {
            get { return errorDescription2; }
            set { errorDescription2 = value; }
        }
        public string BillerImgPath { get; set; }

        public int? BRABEDEXBillerID
        {
            get { return brabedexBillerID; }
            set { brabedexBillerID = value; }
        }
        public bool IsPromptPay
        {
            get { return _isPromptPay; }
            set { _isPromptPay = value; }
        }

        /// <summary>
        /// Each candidate goes through GetValueOrDefault("") and IsNullOrEmptyOrWhiteSpace, and the
        /// first that passes is returned. For example, nickname "  " with account name "Savings"
        /// returns "Savings". The account number is the last fallback and is returned unchecked, so
        /// it may itself be null or empty.
        /// </summary>
        public string ToAccountNickNameDisplay
        {
            get
            {
                if (!ToAccountNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return ToAccountNickName;
                }
                else if (!ToAccountName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return ToAccountName;
                }
                else
                {
                    return ToAccountNo;
                }
            }
        }

        /// <summary>
        /// This uses the same fallback as ToAccountNickNameDisplay, so the two properties currently
        /// return the same value.
        /// </summary>
        public string ToAccountNickNameDetail
        {
            get
            {
                if (!ToAccountNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return ToAccountNickName;
                }
                else if (!ToAccountName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return ToAccountName;
                }
                else
                {
                    return ToAccountNo;
                }
            }
        }

        /// <summary>
        /// The fallback order matches the To labels, but the chosen value is always passed through
        /// String.Format with the localized schedule_msg_from resource. For example, with both
        /// nickname and name blank and account number "123", the result is that format applied to
        /// "123".
        /// </summary>
        public string FromAccountNickNameDisplay
        {
            get
            {
                if (!FromAccountNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return String.Format(ScheduleListResource.schedule_msg_from, FromAccountNickName);
                }
                else if (!FromAccountName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return String.Format(ScheduleListResource.schedule_msg_from, FromAccountName);
                }
                else
                {
                    return String.Format(ScheduleListResource.schedule_msg_from, FromAccountNo);
                }
            }
        }

        /// <summary>
        /// This is the unformatted form of FromAccountNickNameDisplay. It returns the raw nickname,
        /// name or account number in the same fallback order.
        /// </summary>
        public string FromAccountNickNameDetail
        {
            get
            {
                if (!FromAccountNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return FromAccountNickName;
                }
                else if (!FromAccountName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return FromAccountName;
                }
                else
                {
                    return FromAccountNo;
                }
            }
        }

        /// <summary>
        /// When NextDateProcess is null, the resource format still gets an empty string. The label
        /// text therefore appears with a blank where the date would be, instead of the label being
        /// omitted.
        /// </summary>
        public string NextDateProcessDisplay
        {
            get
            {
                if (NextDateProcess.HasValue)
                {
                    return String.Format(ScheduleListResource.schedule_msg_Next, NextDateProcess.Value.ToDateStringFormat());
                }
                else
                {
                    return String.Format(ScheduleListResource.schedule_msg_Next, "");
                }
            }
        }
        /// <summary>
        /// DataDelete is a plain string auto-property, and no other member of this class reads it.
        /// </summary>
        public string DataDelete { get; set; }
    }
}
