/*
 * Holds request inputs; an unset ConsentFlow reads 0 and an unset FlagConsentOnly reads false.
 */
namespace BrasaRex.DTO
{
    public class MFAOConsentRequestGetEntity : BaseEntity
    {
        public int ConsentFlow { get; set; }
        public string CitizenId { get; set; }
        public string Channel { get; set; }
        public bool FlagConsentOnly { get; set; }
    }
}
