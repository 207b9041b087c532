/*
 * Holds a consent group's nullable order, ID and TH/EN header and body; ConsentList is not
 * initialized, so it is null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MFAOConsentGroupEntity : BaseEntity
    {
        public int? GroupOrder { set; get; }
        public string GroupID { set; get; }
        public string GroupHeaderTH { set; get; }
        public string GroupHeaderEN { set; get; }
        public string GroupBodyTH { set; get; }
        public string GroupBodyEN { set; get; }
        public List<MFAOConsentEntity> ConsentList { get; set; }
    }
}
