/*
 * Request body for a SWIFT charge-rate lookup, holding an amount and Laos and vostro flags.
 */
namespace BrasaRex.DTO.TransferSwift
{
    public class LaosChargeRateSwiftRequestEntity
    {
        public decimal AmountTransfer { get; set; }
        public bool IsLaos { get; set; }
        public bool IsVostro { get; set; }
    }
}
