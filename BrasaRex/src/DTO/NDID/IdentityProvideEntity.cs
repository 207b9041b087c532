/*
 * One identity provider: ID and name, nullable MaxIAL and MaxAAL, industry and company codes, Thai
 * and English marketing and proxy or subsidiary names, a role, a Running string and an IsIDPAgent
 * flag.
 */
namespace BrasaRex.DTO.NDID
{
    public class IdentityProvideEntity : BaseEntity
    {
        public string IdpID { get; set; }
        public string IdpName { get; set; }
        public decimal? MaxIAL { get; set; }
        public decimal? MaxAAL { get; set; }
        public string IndustryCode { get; set; }
        public string CompanyCode { get; set; }
        public string MarketingNameTH { get; set; }
        public string MarketingNameEN { get; set; }
        public string ProxyOrSubsidiaryNameTH { get; set; }
        public string ProxyOrSubsidiaryNameEN { get; set; }
        public string Role { get; set; }
        public string Running { get; set; }
        public bool IsIDPAgent { get; set; }
    }
}
