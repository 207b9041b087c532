/*
 * Groups WithdrawEntity items under an order, an ID, a header and a body.
 */
using BrasaRex.ViewModels.Base;
using System.Collections.Generic;

namespace BrasaRex.DTO.PDPA
{
    public class WithdrawGroupEntity : BaseEntity
    {
        public int? GroupOrder { get; set; }

        public string GroupID { get; set; }

        public string GroupHeader { get; set; }

        public string GroupBody { get; set; }

        /// <summary>
        /// Null until assigned, because no constructor creates it.
        /// </summary>
        public List<WithdrawEntity> WithdrawList { get; set; }
    }
}
