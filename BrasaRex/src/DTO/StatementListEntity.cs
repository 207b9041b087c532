/*
 * Carries account statement data between layers. A StatementList holds one account's header
 * figures and dates, its StatementEntity lines, and a separate set of API factory page fields.
 * StatementSummaryShareEntity groups StatementAccountSummaryEntity rows under one shared credit
 * limit with totals. Every class derives from BaseEntity, and StatementList falls back to
 * BaseEntity's ErrorMessage when it has no description of its own. Apart from that fallback, the
 * summary list created in a constructor and the two shallow Clone methods, the types hold no
 * logic.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class StatementEntity : BaseEntity
    {
        /// <summary>
        /// Non-nullable, so a line built without it reads DateTime.MinValue; the nullable dates
        /// below use null for an absent value instead.
        /// </summary>
        public DateTime TranDateTime { get; set; }
        public DateTime? PostDateTime { get; set; }
        public string TranCodeSTM { get; set; }
        public string TranDetailTH { get; set; }
        public string TranDetailEN { get; set; }
        public string TranRef { get; set; }
        public string Mnemonic { get; set; }
        public string ItemNo { get; set; }
        public string ChequeRef { get; set; }
        public string AmountType { get; set; }
        public string AmountTypeString { get; set; }
        /// <summary>
        /// TranAmount and AvialBal default to 0 when unset, so a real zero cannot be told apart
        /// from a missing value; Credit, Debit and the other nullable amounts below can make that
        /// difference.
        /// </summary>
        public decimal TranAmount { get; set; }
        public decimal AvialBal { get; set; }
        public string TellerID { get; set; }
        public string ProcBR { get; set; }
        public string TranChannel { get; set; }
        public bool ShowRepeat { get; set; }

        public string LongDescriptionTH { get; set; }
        public string LongDescriptionEN { get; set; }
        public bool IsPlanInstallment { get; set; }
        public bool IsViewInstallment { get; set; }
        public string ToBankCode { get; set; }
        public DateTime? MaturityDateTime { get; set; }
        public string ToAccountName { get; set; }
        public decimal? Credit { get; set; }
        public decimal? Debit { get; set; }
        public decimal? OutsPrincipal { get; set; }
        public DateTime? BillDate { get; set; }
        public DateTime? DueDate { get; set; }
        public decimal? TotalBalDue { get; set; }
        public decimal? PrevTotalBalDue { get; set; }
        public int? StatementGroup { get; set; }
        public bool IsApiFactoryStatement { get; set; }
    }

    public class StatementList : BaseEntity
    {
        /// <summary>
        /// Not initialised, so it stays null until a caller assigns it; check for null before
        /// enumerating.
        /// </summary>
        public List<StatementEntity> Statement { get; set; }

        public string AccNo { get; set; }
        public string AccName { get; set; }
        public decimal? LedgerBal { get; set; }
        public decimal? AvailBal { get; set; }
        public decimal? Interest { get; set; }
        public decimal? OutstandingPrincipal { get; set; }
        public decimal? LoanLimit { get; set; }
        public decimal? CreditLimit { get; set; }
        public DateTime? StmDate { get; set; }

        public DateTime? PaymentDueDate { get; set; }
        /// <summary>
        /// Both the array and each of its entries may be null.
        /// </summary>
        public DateTime?[] HistoryDate { get; set; }
        public decimal? MinimumPayment { get; set; }

        public decimal? Total { get; set; }

        public bool? IsViewPDF { get; set; }
        public string UrlFile { get; set; }

        /// <summary>
        /// API factory statement: the account it is for, its lines, the number of lines in all
        /// pages and whether this page is the last one.
        /// </summary>
        public Statement.HostBridgeAccountEntity AccountInfo { get; set; }
        public List<AccountTransactionEntity> TransactionList { get; set; }
        public int TotalCount { get; set; }
        public bool CheckFinalData { get; set; }

        private string _errorDescription;
        /// <summary>
        /// Error text shown on the statement page; falls back to ErrorMessage when the service
        /// sends none, as results built from an exception do.
        /// </summary>
        public string ErrorDescription
        {
            // Only null triggers the fallback: an empty string assigned here is returned as is,
            // not replaced by ErrorMessage.
            get { return _errorDescription ?? ErrorMessage; }
            set { _errorDescription = value; }
        }
    }

    public class StatementSummaryShareEntity : BaseEntity
    {
        public List<StatementAccountSummaryEntity> AccountList { get; set; }
        public decimal? SharedCreditLimit { get; set; }
        public decimal? TotalCurrentBalance { get; set; }
        public decimal? TotalOverLimitAmount { get; set; }


        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the same AccountList instance,
        /// and adding or removing accounts through one object changes the other.
        /// </summary>
        public StatementSummaryShareEntity Clone()
        {
            return MemberwiseClone() as StatementSummaryShareEntity;
        }

        /// <summary>
        /// Starts AccountList empty so it is not null until reassigned; Clone runs no constructor
        /// and only copies this reference.
        /// </summary>
        public StatementSummaryShareEntity()
        {
            AccountList = new List<StatementAccountSummaryEntity>();
        }
    }

    public class StatementAccountSummaryEntity : BaseEntity
    {
        public string AccountNo { get; set; }
        public string CycleCut { get; set; }
        public decimal? CurrentBalance { get; set; }
        public decimal? SharedCreditLimit { get; set; }


        /// <summary>
        /// Shallow copy; the members declared here are strings and nullable decimals, so changing
        /// one on the clone leaves the source unchanged.
        /// </summary>
        public StatementAccountSummaryEntity Clone()
        {
            return MemberwiseClone() as StatementAccountSummaryEntity;
        }

    }
}
