/*
 * Pre-fill data for a statement request form: names, a citizen ID, and authority and currency
 * lists that have no initializer and can be null.
 */
namespace BrasaRex.DTO.Statement.FSS
{
    public class FSSPreFillEntity:BaseEntity
    {
        public string NameTH { get; set; }
        public string NameEN { get; set; }
        public string CitizenID { get; set; }
        public OfficialAuthList OfficialAuthList { get; set; }
        public CurrencyList CurrencyList { get; set; }
    }
}
