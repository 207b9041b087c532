/*
 * One node's ID and name with its reference IdP ID; MinIAL and MinAAL are nullable, so either may
 * be absent.
 */
namespace BrasaRex.DTO.NDID
{
    public class AuthoritativeSourceEntity : BaseEntity
    {
        public string ReferenceIdpID { get; set; }
        public string NodeID { get; set; }
        public string NodeName { get; set; }
        public decimal? MinIAL { get; set; }
        public decimal? MinAAL { get; set; }
    }
}
