/*
 * Holds one favourite fund of a customer with its code, names, NAV, bid, offer, switch values,
 * risk level, date, colour and gain or loss. Prices and levels are strings, so no numeric parsing
 * happens here, and FundDate and FundDateStr are separate fields that nothing keeps in step.
 */
using System;

namespace BrasaRex.DTO
{
    public class FavoriteFundEntity : BaseEntity
    {
        /// <summary>
        /// Nullable, so the ID can be absent.
        /// </summary>
        private int? _favoriteFundID;
        private string _fundCode;
        private string _fundName;
        private string _customerID;
        private string _fundList;
        private string _nav;
        private string _bid;
        private string _offer;
        private string _switchIn;
        private string _switchOut;
        private string _riskLevel;
        private string _fundDateStr;
        private string _color;
        private DateTime _fundDate;
        private string _gain;
        private string _Loss;

        public int? FavoriteFundID
        {
            get { return _favoriteFundID; }
            set { _favoriteFundID = value; }
        }

        public string FundCode
        {
            get { return _fundCode; }
            set { _fundCode = value; }
        }

        /// <summary>
        /// FundName is separate from FundNameEN and FundNameTH below; nothing picks between them
        /// here.
        /// </summary>
        public string FundName
        {
            get { return _fundName; }
            set { _fundName = value; }
        }

        public string CustomerID
        {
            get { return _customerID; }
            set { _customerID = value; }
        }

        public string FundList
        {
            get { return _fundList; }
            set { _fundList = value; }
        }

        public string Nav
        {
            get { return _nav; }
            set { _nav = value; }
        }
        /// <summary>
        /// NAV and Nav both read and write _nav, so setting NAV = "10.25" also makes Nav "10.25";
        /// data under either name lands in the same field.
        /// </summary>
        public string NAV
        {
            get { return _nav; }
            set { _nav = value; }
        }

        public string BID
        {
            get { return _bid; }
            set { _bid = value; }
        }

        public string Offer
        {
            get { return _offer; }
            set { _offer = value; }
        }

        public string SwitchIn
        {
            get { return _switchIn; }
            set { _switchIn = value; }
        }

        public string SwitchOut
        {
            get { return _switchOut; }
            set { _switchOut = value; }
        }

        public string RiskLevel
        {
            get { return _riskLevel; }
            set { _riskLevel = value; }
        }

        public string FundDateStr
        {
            get { return _fundDateStr; }
            set { _fundDateStr = value; }
        }

        public DateTime FundDate
        {
            get { return _fundDate; }
            set { _fundDate = value; }
        }

        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public string Gain
        {
            get { return _gain; }
            set { _gain = value; }
        }
        public string Loss
        {
            get { return _Loss; }
            set { _Loss = value; }
        }

        /// <summary>
        /// Auto-properties outside the backing-field pattern; IsShowButton defaults to false and
        /// the strings to null.
        /// </summary>
        public string FundNameEN { get; set; }

        public string FundNameTH { get; set; }

        public bool IsShowButton { get; set; }

        public string NAVChange { get; set; }
    }
}
