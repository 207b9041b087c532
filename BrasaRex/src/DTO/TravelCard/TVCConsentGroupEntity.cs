/*
 * Groups consent items under an ordered header and body in Thai and English.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.TravelCard
{
    public class TVCConsentGroupEntity
    {
        public Int32? GroupOrder { get; set; }
        public string GroupID { get; set; }
        public string GroupHeaderTH { get; set; }
        public string GroupHeaderEN { get; set; }
        public string GroupBodyTH { get; set; }
        public string GroupBodyEN { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public List<TVCConsentEntity> ConsentList { get; set; }
    }
}
