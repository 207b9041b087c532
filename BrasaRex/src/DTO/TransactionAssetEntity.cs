/*
 * Holds one asset transaction's source account, target code, amounts, fees, units and references;
 * every value is either nullable or a string.
 */
using System;

namespace BrasaRex.DTO
{
    public class TransactionAssetEntity : BaseEntity
    {
        
        public Int32? TranID { get; set; }
        public String FrAccNo { get; set; }
        public String FrAccNameTH { get; set; }

        public String FrAccNameEN { get; set; }

        public String ToSetCode { get; set; }

        public String ToSetDesc { get; set; }

        public decimal? Amount { get; set; }

        public decimal? TrasactionFee { get; set; }

        public decimal? TransferFee { get; set; }
        public decimal? Unit { get; set; }

        public String RedeemAccNo { get; set; }

        public String RefNo { get; set; }

       
        /// <summary>
        /// A string rather than a DateTime, so sorting or date arithmetic needs parsing first.
        /// </summary>
        public String TranDateTime { get; set; }

        public String Memo { get; set; }
        public String ReserveNo { get; set; }
    }
}
