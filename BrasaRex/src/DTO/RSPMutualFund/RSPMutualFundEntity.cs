/*
 * Holds the fields of one RSP mutual fund transaction or plan. RSPMutualFundList carries a set of
 * these on top of TotalRecords, along with buy sums and an account return value. Only TranCode,
 * RSPState, AccEntity, TransactionDate and IsFailed are typed; amounts, units, dates and flags are
 * all strings, so callers parse and format them. The Add* and Maint* groups mirror each other
 * field for field.
 */
using BrasaRex.SAL.Themes;
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.RSPMutualFund
{
    public class RSPMutualFundEntity : BaseEntity
    {
        public string MainCisNo { get; set; }
        public string MFAccountNo { get; set; }
        public string RSPRefNo { get; set; }
        /// <summary>
        /// The code is held twice, as the RSPTranCode enum and as RSPTranCodeStr text; nothing here
        /// keeps the two in step, so set both when building an entity.
        /// </summary>
        public RSPTranCode TranCode { get; set; }
        public string RSPTranCodeStr { get; set; }
        /// <summary>
        /// Enum state; when unset it holds the enum's zero value.
        /// </summary>
        public RSPTransactionState RSPState { get; set; }
        public string WithdrawAcct { get; set; }
        /// <summary>
        /// Amount and Unit are strings, so nothing here validates them or does arithmetic on them.
        /// </summary>
        public string Amount { get; set; }
        public string Unit { get; set; }
        public string FundCode { get; set; }
        public string FundNameEN { get; set; }
        public string FundNameTH { get; set; }
        public string AMCCode { get; set; }
        public string ToAssetCompany { get; set; }
        public string Function { get; set; }
        public string ScheduleType { get; set; }
        public string DayOfMonth { get; set; }
        public string DayOfWeek { get; set; }
        public string PaymentType { get; set; }
        public string ToFundCode { get; set; }
        public string ToFundNameEN { get; set; }
        public string ToFundNameTH { get; set; }
        public string CreditCard { get; set; }
        public string RedeemSwitchType { get; set; }
        public string ConfirmFlag { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string RunningRef { get; set; }
        public string AddUser { get; set; }
        public string AddDate { get; set; }
        public string AddTime { get; set; }
        public string AddChannel { get; set; }
        public string AddBranch { get; set; }
        public string AddDept { get; set; }
        public string AddPosition { get; set; }
        public string MaintUser { get; set; }
        public string MaintDate { get; set; }
        public string MaintTime { get; set; }
        public string MaintChannel { get; set; }
        public string MaintBranch { get; set; }
        public string MaintDept { get; set; }
        public string MaintPosition { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string TellerId { get; set; }
        public string AddIcCode { get; set; }
        public string MaintIcCode { get; set; }
        public string ScheduleDisplay { get; set; }
        public string EffectiveDate { get; set; }
        /// <summary>
        /// Nested account object with no initializer; it is null unless set.
        /// </summary>
        public AccountEntity AccEntity { get; set; }
        public string AllotmentDateIn { get; set; }
        public string DateSattlement { get; set; }
        public string AllotmentDateOut { get; set; }
        /// <summary>
        /// Nullable pair: null means the value was not supplied, which differs from a false
        /// IsFailed.
        /// </summary>
        public DateTime? TransactionDate { get; set; }
        public bool? IsFailed { get; set; }
        public string errDescTrans { get; set; }
        public string OwnerFlag { get; set; }
        public string WithdrawBank { get; set; }
        public string MainRSPRef { get; set; }
        /// <summary>
        /// These confirmation flags are strings, not bools, and their values are not checked here.
        /// </summary>
        public string HigherRiskConfirm { get; set; }
        public string FxRiskConfirm { get; set; }
        public string AiRiskConfirm { get; set; }
        public string UnratedConfirm { get; set; }
        public string DerivertConfirm { get; set; }

        /// <summary>
        /// Plan settings as the service sends them: frequency ("weekly"/"monthly"), the period
        /// number (day), the management strategy and payment method, and whether results are also
        /// e-mailed ("Y") to CRMEmailAddress.
        /// </summary>
        public string FrequencyCode { get; set; }
        public string PeriodNo { get; set; }
        public string Strategy { get; set; }
        public string PaymentMethod { get; set; }
        public string EmailServiceFlag { get; set; }
        public string CRMEmailAddress { get; set; }
    }

    public class RSPMutualFundList : TotalRecords
    {
        /// <summary>
        /// The sums and return value are strings, like the entity amounts.
        /// </summary>
        public string SumBuyLTF { get; set; }
        public string SumBuyRMF { get; set; }
        public string MFAccountReturn { get; set; }
        /// <summary>
        /// Initialised to an empty list, so enumeration needs no null check until the list is
        /// reassigned.
        /// </summary>
        public List<RSPMutualFundEntity> RSPMutualFund { get; set; } = new List<RSPMutualFundEntity>();
    }
}
