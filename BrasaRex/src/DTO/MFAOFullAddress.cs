/*
 * Holds five full addresses as single strings: ID card, current, working, other and benefits.
 */
namespace BrasaRex.DTO
{
    public class MFAOFullAddress: BaseEntity
    {
        public string FullAddressInIDCard { get; set; }
        public string FullAddressCurrent { get; set; }
        public string FullAddressWorking { get; set; }
        public string FullAddressOther { get; set; }
        public string FullAddressBenefits { get; set; }
    }
}
