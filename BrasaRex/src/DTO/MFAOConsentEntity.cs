/*
 * Holds one consent's nullable order, ID, type code, TH/EN text and value;
 * MFAOConsentGroupEntity.ConsentList collects these.
 */
namespace BrasaRex.DTO
{
    public class MFAOConsentEntity : BaseEntity
    {
        public int? ConsentOrder { set; get; }
        public string ConsentID { set; get; }
        public string ConsentTypeCode { set; get; }
        public string ConsentTextTH { set; get; }
        public string ConsentTextEN { set; get; }
        public string ConsentValue { set; get; }

    }
}
