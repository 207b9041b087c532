/*
 * Currency codes for statement requests, listed by CurrencyList.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Statement.FSS
{
    public class CurrencyEntity: BaseEntity
    {
        public string CurrencyCode { get; set; }
    }

    public class CurrencyList:TotalRecords
    {
        public List<CurrencyEntity> Currency { get; set; }=new List<CurrencyEntity>();

        /// <summary>
        /// One instance is shared by every use of Empty; adding to its Currency list changes it
        /// everywhere.
        /// </summary>
        public static readonly CurrencyList Empty = new CurrencyList();
    }
}
