/*
 * One statement entry built entirely from public fields, not properties: transaction and posting
 * dates, invoice and due dates, numbered billing amounts, balances, payment references with
 * amounts, overdue data and fee totals. Most values are nullable, so an absent figure can be told
 * apart from zero. This class holds no logic, so no totals or relations between fields are
 * computed or checked here.
 */
using System;

namespace BrasaRex.DTO
{
    public class StatementAutoEntity : BaseEntity
    {
        /// <summary>
        /// TranDateTime is the only non-nullable date here, so it reads as DateTime.MinValue when
        /// never assigned rather than null.
        /// </summary>
        public DateTime TranDateTime;
        public DateTime? PostDateTime;
        public DateTime? InvoiceDate;
        public DateTime? DueDate;
        public decimal? BillingAmt1;
        public decimal? BillingAmt2;
        public decimal? BillingAmt3;
        public decimal? BillingAmt4;
        public decimal? BillingAmt5;
        public decimal? BillingAmt6;
        public decimal? BillingAmt7;
        public decimal? BillingAmt8;
        public decimal? BillingAmt9;
        public decimal? BillingAmt10;
        public decimal? BillingAmt21;
        public int? OverduePeriod;
        public decimal? TotalAmtDue;
        public int? PeriodBalance;
        public string BillingPeriod;
        public DateTime? DataDate;
        public DateTime? LastPaymentDate;
        public decimal? BalanceAmt1;
        public decimal? NetEarlySettlement;
        public decimal? BalanceAmt2;
        public decimal? OSBalanceIncVat;
        public decimal? PPIInstallment;
        public decimal? NoPeriodReceipt;
        public string InstallmentRef01;
        public string InstallmentRef;
        public decimal? InstallmentAmt;
        public string RoadTaxRef;
        public string InsurePaymentRef;
        public decimal? InsurePaymentAmt;
        public string CompulsoryRef;
        public decimal? CompulsoryAmt;
        public string DocCopyRef;
        public string TransferFeeOutRef;
        /// <summary>
        /// IsOverDue is stored as given and is not derived from DueDate or OverduePeriod.
        /// </summary>
        public bool? IsOverDue;
        public decimal? FollowupFeeLtd;
        public decimal? EarlySettlement;
        public decimal? InsufficientFund;
        public decimal? BankCharge;
        public decimal? ChequeReturnFee;
        public decimal? FollowupFeeExpenseOs;
        public decimal? RebateAmt;
        public decimal? LastPaidAmount;
        public decimal? PenaltyFee;
        public int? BillingBalancePeriod;
        public decimal? CollectionFee;
        public decimal? BalancePeriod;
        /// <summary>
        /// The fields ending in 2 mirror earlier fee and balance fields by name, but this class
        /// neither links nor compares the two sets.
        /// </summary>
        public decimal? OSBalanceIncVat2;
        public decimal? PPIInstallment2;
        public decimal? InsufficientFund2;
        public decimal? BankCharge2;
        public decimal? ChequeReturnFee2;
        public decimal? PenaltyFee2;
        public decimal? CollectionFee2;
        public decimal? FollowupFeeExpenseOs2;
        public decimal? FollowupFeeLtd2;
        public decimal? EarlySettlement2;
    }
}
