/*
 * Carries card verification data: card number, CVV, expiry date, customer name, and expiry year
 * and month, plus a separately set Casa value. Most properties are private, so outside code can
 * set them only through the constructor. Their JsonProperty attributes still make Json.NET include
 * them.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class VerifyCardEntity : BaseEntity
    {
        [JsonProperty("docId")]
        string DocId { get; set; }

        [JsonProperty("docType")]
        DocType DocType { get; set; }
            
        [JsonProperty("cardNumber")]
        string CardNumber { get; set; }

        [JsonProperty("cvv")]
        string Cvv { get; set; }

        [JsonProperty("expiryDate")]
        string ExpiryDate { get; set; }

        [JsonProperty("customerName")]
        string CustomerName { get; set; }

        [JsonProperty("expiryDateYY")]
        string ExpiryDateYY { get; set; }

        [JsonProperty("expiryDateMM")]
        string ExpiryDateMM { get; set; }

        /// <summary>
        /// The only public property, so it is set after construction.
        /// </summary>
        [JsonProperty("casa")]
        public string Casa { get; set; }

        /// <summary>
        /// Copies each argument into the private property of the same name; yy and mm fill
        /// ExpiryDateYY and ExpiryDateMM without being checked against ExpiryDate.
        /// </summary>
        public VerifyCardEntity(string CardNumber, string Cvv, string ExpiryDate, string CustomerName, string yy, string mm)
        {
            this.CardNumber = CardNumber;
            this.Cvv = Cvv;
            this.ExpiryDate = ExpiryDate;
            this.CustomerName = CustomerName;
            ExpiryDateYY = yy;
            ExpiryDateMM = mm;
        }
    }
}
