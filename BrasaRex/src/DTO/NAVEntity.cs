/*
 * Holds one dated record for a fund type, with NAVValue, Offer and BID as decimals behind plain
 * get/set properties.
 */
using System;

namespace BrasaRex.DTO
{
    public class NAVEntity : BaseEntity
    {
        int _navID;
        string _fundType;
        /// <summary>
        /// Not nullable, so an unset NAVDate reads as DateTime.MinValue.
        /// </summary>
        DateTime _navDate;
        /// <summary>
        /// Decimal keeps these amounts exact in base ten, e.g. 10.1 is stored without binary
        /// rounding.
        /// </summary>
        decimal _navValue;
        decimal _offer;
        decimal _bid;

        public int NAVID
        {
            set { _navID = value; }
            get { return _navID; }
        }
        public string FundType
        {
            set { _fundType = value; }
            get { return _fundType;}
        }
        public DateTime NAVDate
        {
            set { _navDate = value; }
            get { return _navDate; }
        }
        public decimal NAVValue 
        {
            set { _navValue = value; }
            get { return _navValue; }
        }
        public decimal Offer 
        {
            set { _offer = value; }
            get { return _offer; }
        }
        public decimal BID 
        {
            set { _bid = value; }
            get { return _bid; }
        }
    }
}
