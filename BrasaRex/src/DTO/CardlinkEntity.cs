 
/*
 * Carries card-link fields, all strings except the decimal amount: card and account numbers, two
 * reference numbers, a currency code, cvv and expiry date.
 */
namespace BrasaRex.DTO
{
    public class CardlinkEntity : BaseEntity
    {
        public string cardno { get; set; }
        public string fundaccno { get; set; }
        public string fromaccno { get; set; }
        public string refno { get; set; }
        public string referenceNo { get; set; }
        public decimal amount { get; set; }
        public string currencycode { get; set; }
        public string cvv { get; set; }
        public string expirydate { get; set; }
       
    }
}
