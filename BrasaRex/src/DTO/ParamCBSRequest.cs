/*
 * Carries account, card, amount and reference parameters for one request; it derives from neither
 * BaseEntity nor TotalRecords.
 */
namespace BrasaRex.DTO
{
    public class ParamCBSRequest
    {
        public string FundAccNo { get; set; }
        public string FromAccNo { get; set; }
        public string Email { get; set; }
        public string CustName { get; set; }
        public string CardNo { get; set; }
        public string CVV { get; set; }
        public string ExpireDate { get; set; }
        /// <summary>
        /// Amount is a decimal, while ExpireDate is a string with no format check here.
        /// </summary>
        public decimal Amount { get; set; }
        public string Reference { get; set; }
    }
}
