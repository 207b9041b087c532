/*
 * One consent item with optional order, ID, type code, Thai and English text, and a string value.
 */
namespace BrasaRex.DTO.NDID
{
    public class ConsentEntity : BaseEntity
    {
        public int? ConsentOrder { get; set; }

        public string ConsentID { get; set; }

        public string ConsentTypeCode { get; set; }

        public string ConsentTextTH { get; set; }

        public string ConsentTextEN { get; set; }

        public string ConsentValue { get; set; }
    }
}
