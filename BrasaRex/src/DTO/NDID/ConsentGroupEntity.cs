/*
 * Groups consent items under an optional order, an ID and Thai and English header and body texts;
 * ConsentList holds the items and stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class ConsentGroupEntity : BaseEntity
    {
        public int? GroupOrder { get; set; }

        public string GroupID { get; set; }

        public string GroupHeaderTH { get; set; }

        public string GroupHeaderEN { get; set; }

        public string GroupBodyTH { get; set; }

        public string GroupBodyEN { get; set; }

        public List<ConsentEntity> ConsentList { get; set; }
    }
}
