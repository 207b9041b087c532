namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// Fees for a THB transfer to Laos or through a vostro bank, picked by the transfer amount.
    /// </summary>
    public class LaosChargeRateSwiftEntity : BaseEntity
    {
        public int FeeID { get; set; }
        public string CurrencyCode { get; set; }
        public bool IsLaos { get; set; }
        public bool IsVostroBank { get; set; }
        public decimal CommissionCharge { get; set; }
        public decimal ForeignBankCharge { get; set; }
        public decimal? MinimumCommissionExchange { get; set; }
        public decimal? CommissionExchangeRateByPercent { get; set; }
        public decimal? BahtNetFee { get; set; }
    }
}
