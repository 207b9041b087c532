/*
 * Request body for verifying a card: the constructor fills card number, CVV, expiry date, customer
 * name and expiry year and month, while Casa is set afterwards.
 */
using Newtonsoft.Json;
using BrasaRex.DTO.TravelCard;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class VerifyDSavingCardEntity : BaseEntity
    {
        /// <summary>
        /// Newtonsoft still writes these private properties because they carry JsonProperty, yet
        /// code outside the class cannot read or change them.
        /// </summary>
        [JsonProperty("docId")]
        private string DocId { get; set; }
        [JsonProperty("docType")]
        private DocType DocType { get; set; }
        [JsonProperty("cardNumber")]
        private string CardNumber { get; set; }
        [JsonProperty("cvv")]
        private string Cvv { get; set; }
        [JsonProperty("expiryDate")]
        private string ExpiryDate { get; set; }
        [JsonProperty("customerName")]
        private string CustomerName { get; set; }
        [JsonProperty("expiryDateYY")]
        private string ExpiryDateYY { get; set; }
        [JsonProperty("expiryDateMM")]
        private string ExpiryDateMM { get; set; }
        [JsonProperty("casa")]
        public string Casa { get; set; }

        /// <summary>
        /// Stores the expiry date and its yy and mm parts exactly as passed; nothing splits or
        /// checks them.
        /// </summary>
        public VerifyDSavingCardEntity(string CardNumber, string Cvv, string ExpiryDate, string CustomerName,string yy,string mm)
        {
            this.CardNumber = CardNumber;
            this.Cvv = Cvv;
            this.ExpiryDate = ExpiryDate;
            this.CustomerName = CustomerName;
            this.ExpiryDateYY = yy;
            this.ExpiryDateMM = mm;
        }
    }
}
