using System;
using Xamarin.Forms;

namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// One row of the SWIFT transfer history. The display members (DisplayDateTime, Status*) are
    /// filled by the history page from TransactionDate and TransactionStatus.
    /// </summary>
    public class InterTransferHistoryEntity : BaseEntity
    {
        public string TransactionCode { get; set; }
        public DateTime? TransactionDate { get; set; }
        public TransactionSwiftStatus TransactionStatus { get; set; }
        public string ToAccNo { get; set; }
        public string ToAccName { get; set; }
        public string ToBankName { get; set; }
        public string CountryName { get; set; }
        public string ToCurrencyCode { get; set; }
        public decimal? Amount { get; set; }
        public decimal? AmountByCurrency { get; set; }

        public string DisplayDateTime { get; set; }
        public ImageSource StatusIcon { get; set; }
        public string StatusMessage { get; set; }
        public string StatusColor { get; set; }
    }
}
