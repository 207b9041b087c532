/*
 * Holds a statement's rows together with totals, as a TotalRecords type. FundStatement is created
 * empty in the constructor, and the total strings follow the same rule as the row fields: an empty
 * string reads back as null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO

{
    public class MutualFundStatementList : TotalRecords
    {
        #region variable
        private List<MutualFundStatementEntity> _fundStatement;
        private string _totalAmount;
        private string _totalUnitPrice;
        private string _totalUnitBal;
        private DateTime? _totalStatementDate;
		
		#endregion
		#region Constructor
		public MutualFundStatementList()
        {
            _fundStatement = new List<MutualFundStatementEntity>();
        }
		#endregion

		#region Properties
		public List<MutualFundStatementEntity> FundStatement
        {
            get { return _fundStatement; }
            set { _fundStatement = value; }
        }

        /// <summary>
        /// Example: assigning "" to TotalAmount and reading it gives null, while assigning "0"
        /// gives "0".
        /// </summary>
        public string TotalAmount
        {
            get { if (!string.IsNullOrEmpty(_totalAmount)) return _totalAmount; else return null; }
            set { _totalAmount = value; }
        }

        public string TotalUnitPrice
        {
            get { if (!string.IsNullOrEmpty(_totalUnitPrice)) return _totalUnitPrice; else return null; }
            set { _totalUnitPrice = value; }
        }

        public string TotalUnitBal
        {
            get { if (!string.IsNullOrEmpty(_totalUnitBal)) return _totalUnitBal; else return null; }
            set { _totalUnitBal = value; }
        }

        /// <summary>
        /// TotalStatementDate is nullable and not computed from the rows; it holds whatever is
        /// assigned.
        /// </summary>
        public DateTime? TotalStatementDate
        {
            get { return _totalStatementDate; }
            set { _totalStatementDate = value; }
        }
		

		#endregion

    }
}
