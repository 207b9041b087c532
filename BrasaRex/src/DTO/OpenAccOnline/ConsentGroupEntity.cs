/*
 * Groups ConsentEntity items under an optional order, an ID and TH/EN header and body texts.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;
using System.Collections.Generic;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class ConsentGroupEntity : BaseEntity
    {
        public int? GroupOrder { get; set; }

        public string GroupID { get; set; }

        public string GroupHeaderTH { get; set; }

        public string GroupHeaderEN { get; set; }

        public string GroupBodyTH { get; set; }

        public string GroupBodyEN { get; set; }

        /// <summary>
        /// No constructor fills this list, so it stays null until it is assigned or deserialized.
        /// </summary>
        public List<ConsentEntity> ConsentList { get; set; }
    }
}
