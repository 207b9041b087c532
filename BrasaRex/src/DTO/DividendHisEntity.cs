/*
 * Nests dividend history by fund: ListDividendHis holds one DividendHisEntityList per fund with
 * its code and Thai and English names, and each of those holds its DividendHisEntity payouts. No
 * constructor creates these lists, so each stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
   public class DividendHisEntity: BaseEntity
    {
        public DateTime  PayoutDate { get; set; }

        public decimal? Unit { get; set; }
        public decimal? Tax { get; set; }
        public string ToFundCode { get; set; }
        public decimal? Amount { get; set; }
        public decimal? NetAmount { get; set; }
    }

    public class ListDividendHis : TotalRecords
    {
        public List<DividendHisEntityList> DividendHistoryList { get; set; }
    }

    public class DividendHisEntityList : TotalRecords
    {
        public string FundCode { get; set; }
        public string FundNameTH { get; set; }
        public string FundNameEN { get; set; }
        public List<DividendHisEntity> DividendHistoryEntity { get; set; } 
    }
}
