/*
 * Carries one customer's holding in one fund as plain settable properties with no logic: account
 * and fund identifiers, unit price, unit balance and portfolio value, names in English and Thai,
 * redemption fields, and the linked fund record in FundInfo. MutualFundCutomerList wraps a list of
 * these holdings and starts it empty. Nothing is computed here, so every value is whatever the
 * caller or deserializer assigns.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.Utils;

namespace BrasaRex.DTO
{
    public class MutualFundCutomerEntity : BaseEntity
    {
        #region NewSetting
		public string AssetCompany { get; set; }
		public string MFAccountNo { get; set; }
		public string FundCode { get; set; }
		/// <summary>
		/// UnitPrice, UnitBAL and PortfolioVal are non-nullable, so a missing value reads as 0,
		/// while NAV and GainLoss below are nullable and read as null.
		/// </summary>
		public decimal UnitPrice { get; set; }
		public decimal UnitBAL { get; set; }
		public decimal PortfolioVal { get; set; }
		public DateTime INQDate { get; set; }
		public string FundList { get; set; }
		public decimal? NAV { get; set; }
		public string SellAccNo { get; set; }
		public string MFAccName { get; set; }
		public string FundName { get; set; }
		public string FundNameEN { get; set; }
        public string FundNameTH { get; set; }
		public string FundType { get; set; }
		public string FundTypeNameTH { get; set; }
		public string FundTypeNameEN { get; set; }
		public string FundGroupCode { get; set; }
		public string FundGroupNameEN { get; set; }
		public string FundGroupNameTH { get; set; }
		public string MaturityDate { get; set; }
		public string TranDateTime { get; set; }
		public string Percen { get; set; }
		public string Dec { get; set; }
		public bool HasFund { get; set; }
		public bool IsFav { get; set; }
		public string RiskLevel { get; set; }
		public string IDFundCode { get; set; }
		public string IDBalanceRedeem { get; set; }
		public string IDBRedeem { get; set; }
		public TransactionType tranType { get; set; }
		public AccountEntity accEntity { get; set; }
		public bool ReadyToRedeem { get; set; }
		public decimal? GainLoss { get; set; }
		/// <summary>
		/// AllowRedeem, Redeemed and BalanceRedeem are strings here but decimal? on
		/// MutualFundInfoEntity, so copying between the two types needs parsing or formatting.
		/// </summary>
		public string AllowRedeem { get; set; }
		public string Redeemed { get; set; }
		public string BalanceRedeem { get; set; }
		public string AssetClass { get; set; }

        #endregion

        /// <summary>
        /// The fund this holding is in.
        /// </summary>
        public MutualFundInfoEntity FundInfo { get; set; }
    }

    public class MutualFundCutomerList : TotalRecords
    {
        private List<MutualFundCutomerEntity> _fund;
        /// <summary>
        /// Fund starts as an empty list, so it is never null unless the setter is given null.
        /// </summary>
        public MutualFundCutomerList()
        {
            _fund = new List<MutualFundCutomerEntity>();
        }
        public List<MutualFundCutomerEntity> Fund
        {
            get { return _fund; }
            set { _fund = value; }
        }
    }
}
