/*
 * Groups ConsentEntity items under an order, an ID, a header, a body and a check-all caption.
 */
using BrasaRex.ViewModels.Base;
using System.Collections.Generic;

namespace BrasaRex.DTO.PDPA
{
    public class ConsentGroupEntity : BaseEntity
    {
        public int? GroupOrder { get; set; }

        public string GroupID { get; set; }

        public string GroupHeader { get; set; }

        public string GroupBody { get; set; }

        public string ConsentCheckAllText { get; set; }

        /// <summary>
        /// No constructor here initialises this list, so it is null until set.
        /// </summary>
        public List<ConsentEntity> ConsentList { get; set; }
    }
}
