/*
 * Holds a default address as zip code, province, district and sub-district IDs with Thai and
 * English descriptions. Unlike DGLZipCodeEntity it has no display property, so callers pick the
 * language themselves.
 */
namespace BrasaRex.DTO.DigitalLending.IFin
{
    public class IFinDefaultAddressEntity : BaseEntity
    {
        public string ZipcodeID { get; set; }
        public string ProvinceID { get; set; }
        public string DistrictID { get; set; }
        public string SubDistrictID { get; set; }
        public string Zipcode { get; set; }
        public string ProvinceDescTH { get; set; }
        public string ProvinceDescEN { get; set; }
        public string DistrictDescTH { get; set; }
        public string DistrictDescEN { get; set; }
        public string SubDistrictDescTH { get; set; }
        public string SubDistrictDescEN { get; set; }
    }
}
