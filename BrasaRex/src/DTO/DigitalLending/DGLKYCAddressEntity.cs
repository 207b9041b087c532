/*
 * Holds one KYC address: its type, an optional company name, three free-text address lines and a
 * zip code.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLKYCAddressEntity : BaseEntity
    {
        public string AddressType { get; set; }
        public string CompanyName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string ZipCode { get; set; }
    }
}
