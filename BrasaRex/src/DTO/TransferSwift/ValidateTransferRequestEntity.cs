/*
 * Request holding the currency, amount and bank charge type for validating a transfer.
 */
namespace BrasaRex.DTO.TransferSwift
{
    public class ValidateTransferRequestEntity
    {
        public string CurrencyCode { get; set; }
        public decimal Amount { get; set; }
        public int BankChargeType { get; set; }
    }
}
