/*
 * Holds one fund's details and, for order screens, the order being entered. The first group of
 * properties stores values in private backing fields and the rest are auto-properties; both act as
 * plain get and set. FundNameDisplay picks the English or Thai name from
 * PrinoMex.Current.Language, and UriImageSourceDefault asks MutualFundUtils for the default icon
 * on each read. MutualFundInfoList wraps a list of these entities, created empty in its
 * constructor.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using BrasaRex.SAL;
using Xamarin.Forms;




namespace BrasaRex.DTO
{
    public class MutualFundInfoEntity : BaseEntity
    {
        #region Variables Setting
        /// <summary>
        /// Backing fields for the matching properties in the next region.
        /// </summary>
        private string _assetCompany;
        private string _fundCode;
        private string _fundNameTH;
        private string _fundNameEN;
        private string _fundAccount;
        private string _minSub;
        private DateTime _infoDate;
        private string _fundAccount2;
        private string _delayNAVDay;
        private string _riskLevel;
        private string _investerType;
        private string _fundList;
        private decimal? _nav;
        private string _fundDateStr;
        private DateTime _fundDate;
        private string _size;
        private int _sortOrder;
        private string _bid;
        private string _offer;
        private string _switchIn;
        private string _switchOut;
        private string _rspref;
        private ImageSource _uriImageSource;
        private string _fundNameDisplay;

        #endregion

        #region NewSetting
        public string AssetCompany { get { return _assetCompany; } set { _assetCompany = value; } }
		public string FundCode { get { return _fundCode; } set { _fundCode = value; } }
		public string FundNameTH { get { return _fundNameTH; } set { _fundNameTH = value; } }
		public string FundNameEN { get { return _fundNameEN; } set { _fundNameEN = value; } }
        /// <summary>
        /// Returns FundNameEN only when the language is exactly "en"; any other value, null
        /// included, gives FundNameTH. Example: with language "th" and FundNameTH empty, the result
        /// is empty even if FundNameEN is set.
        /// </summary>
        public string FundNameDisplay { get { return (PrinoMex.Current.Language == "en") ? this.FundNameEN : this.FundNameTH; } set { _fundNameDisplay = value; } }
		public string FundAccount { get { return _fundAccount; } set { _fundAccount = value; } }
		public string MinSub { get { return _minSub; } set { _minSub = value; } }
		/// <summary>
		/// InfoDate and FundDate are non-nullable DateTime, so unset they read as
		/// DateTime.MinValue; FundDateStr is a separate string and is not derived from FundDate.
		/// </summary>
		public DateTime InfoDate { get { return _infoDate; } set { _infoDate = value; } }
		public string FundAccount2 { get { return _fundAccount2; } set { _fundAccount2 = value; } }
		public string DelayNAVDay { get { return _delayNAVDay; } set { _delayNAVDay = value; } }
		public string RiskLevel { get { return _riskLevel; } set { _riskLevel = value; } }
		public string InvesterType { get { return _investerType; } set { _investerType = value; } }
		public string FundList { get { return _fundList; } set { _fundList = value; } }
		public string FundDateStr { get { return _fundDateStr; } set { _fundDateStr = value; } }
		public DateTime FundDate { get { return _fundDate; } set { _fundDate = value; } }
		/// <summary>
		/// NAV is nullable, so null means no value was given, which is distinct from a NAV of 0.
		/// </summary>
		public decimal? NAV { get { return _nav; } set { _nav = value; } }
		public int SortOrder { get { return _sortOrder; } set { _sortOrder = value; } }
		public string Size { get { return _size; } set { _size = value; } }
		public string BID { get { return _bid; } set { _bid = value; } }
		public string Offer { get { return _offer; } set { _offer = value; } }
		public string SwitchIn { get { return _switchIn; } set { _switchIn = value; } }
		public string SwitchOut { get { return _switchOut; } set { _switchOut = value; } }
		public string RSPRef { get { return _rspref; } set { _rspref = value; } }
		public string FundGroupCode { get; set; }
		public string FundGroupNameEN { get; set; }
		public string FundGroupNameTH { get; set; }
		public string Percen { get; set; }
		public string Dec { get; set; }
		public bool HasFund { get; set; }
		public bool IsFav { get; set; }
		/// <summary>
		/// UnitBAL and PortfolioVal are decimal? here but non-nullable decimal on
		/// MutualFundCutomerEntity, so copying to that type needs a fallback for null.
		/// </summary>
		public decimal? UnitBAL { get; set; }
		public decimal? PortfolioVal { get; set; }
		public string MFAccountNo { get; set; }
		public int AmountType { get; set; }
		public string NAVChange { get; set; }
		public AccountEntity accEntity { get; set; }
		public TransactionType tranType { get; set; }
		/// <summary>
		/// mutualFundInfoEntityAll and mutualFundInfoEntityTo hold further entities of this same
		/// type, so one instance can carry a list of funds and a second fund alongside itself.
		/// </summary>
		public List<MutualFundInfoEntity> mutualFundInfoEntityAll { get; set; }
		public MutualFundInfoEntity mutualFundInfoEntityTo { get; set; }
		public string AboutTH { get; set; }
		public string AboutEN { get; set; }
		public string FundFactSheetUrlTH { get; set; }
		public string FundFactSheetUrlEN { get; set; }
		/// <summary>
		/// Nullable decimals; null is distinct from 0, so any sum over them must decide how to
		/// treat null.
		/// </summary>
		public decimal? AllowRedeem { get; set; }
		public decimal? Redeemed { get; set; }
		public decimal? BalanceRedeem { get; set; }
		public bool BuyFromCreditCard { get; set; }
		public bool IsRobo { get; set; }
		public bool IsInvestingSup { get; set; }
		/// <summary>
		/// FixAmount is a non-nullable decimal, while the order's Amount and Unit below are double,
		/// so moving a value between them needs an explicit cast.
		/// </summary>
		public decimal FixAmount { get; set; }
		public ModuleCode moduleCode { get; set; }
		public bool IsEnableTransfer { get; set; }
		public string OwnerFlag { get; set; }
		public string WithdrawBank { get; set; }
		public string MainRSPRef { get; set; }
		/// <summary>
		/// HigherRiskConfirm, FxRiskConfirm, AiRiskConfirm, UnratedConfirm and DerivertConfirm are
		/// plain strings with no format enforced here.
		/// </summary>
		public string HigherRiskConfirm { get; set; }
		public string FxRiskConfirm { get; set; }
		public string AiRiskConfirm { get; set; }
		public string UnratedConfirm { get; set; }
		public string DerivertConfirm { get; set; }
		public string AddChannel { get; set; }
		public NewSuitWayChooseType WayChoose { get; set; }
        public ImageSource UriImageSource { get { return _uriImageSource; } set { _uriImageSource = value; } }
        /// <summary>
        /// Computed on each read by calling MutualFundUtils.GetAssetCompImage with "iconDefault";
        /// it has no setter and nothing is cached.
        /// </summary>
        public ImageSource UriImageSourceDefault
        {
            get
            {
                return MutualFundUtils.GetAssetCompImage("iconDefault");
            }
        }
        #endregion

        /// <summary>
        /// The order being entered: the amount or the units, whether all units are sold, whether an
        /// RSP plan is changed, and the kind of sale.
        /// </summary>
        public double Amount { get; set; }
        public double Unit { get; set; }
        public bool isSellAll { get; set; }
        public bool IsUpdateRSP { get; set; }
        public UIFundTransactionSubType tranSubType { get; set; }
    }

    public class MutualFundInfoList : TotalRecords
    {
        private List<MutualFundInfoEntity> _fundInfo;
        /// <summary>
        /// FundInfo starts as an empty list, so it is never null unless the setter assigns null.
        /// </summary>
        public MutualFundInfoList()
        {
            _fundInfo = new List<MutualFundInfoEntity>();
        }
        public List<MutualFundInfoEntity> FundInfo
        {
            get { return _fundInfo; }
            set { _fundInfo = value; }
        }
    }
}
