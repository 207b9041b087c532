/*
 * Defines a list-of-values entry (type, id, order, English and Thai names, description) and a
 * collection that is itself a List of those entries, so entries are added and read through
 * inherited List members.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CListOfValueEntity
    {
        public string C4CLovType { get; set; }
        public int C4CLovId { get; set; }
        /// <summary>
        /// Only stored; nothing here sorts entries by it.
        /// </summary>
        public int C4CLovOrder { get; set; }
        public string C4CLovNameEn { get; set; }
        public string C4CLovNameTh { get; set; }
        public string C4CLovDescription { get; set; }
    }

    public class C4CListOfValueList : List<C4CListOfValueEntity>
    {
        public C4CListOfValueList()
        {
            List<C4CListOfValueEntity> items = new List<C4CListOfValueEntity>();
        }
    }
}
