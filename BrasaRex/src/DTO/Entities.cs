/*
 * Data carriers for a mobile app's result screens, risk questionnaire and robo-advice features:
 * operation results, risk profiles, recommended and held funds, past performance, wealth-path
 * simulations, and the request bodies sent to fetch or update them. Most classes only hold values,
 * and their reference-typed members start as null unless a constructor or initializer sets them.
 * Each "...List" class wraps one collection: its constructor creates an empty list and a property
 * exposes that same list, so it reads as empty rather than null until a setter replaces it.
 * Request classes form an inheritance chain rooted at RequestSMAData, so every request in that
 * chain carries custid. Few members compute anything: the success flags on ResultEntity,
 * PortfolioValueString, YearlYReturnDec, and TextItem's Style, which reads application resources
 * when the object is built.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    /// <summary>
    /// Result Entity
    /// </summary>
    public class ResultEntity : BaseEntity
    {
        #region ===== Property =====
        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// ResultID
        /// </summary>
        public string ResultID { get; set; }
        /// <summary>
        /// Result Value
        /// </summary>
        public string ResultValue { get; set; }
        /// <summary>
        /// check user account is lock
        /// </summary>
        public bool? IsUserAndOTPLock { get; set; }
        /// <summary>
        ///  verify do fatca flag
        /// </summary>
        public bool? DoFatcaFlag { get; set; }
        /// <summary>
        ///  return valid email
        /// </summary>
        public string ResultObjectValue { get; set; }
        /// <summary>
        ///  if email isin Db so this flag valaible
        /// </summary>
        public bool ResultFlag { get; set; }
        /// <summary>
        /// Open Mutual Time will run to Checking EAISession until Has Error Retun EAIErrorCode
        /// </summary>
        public string EAIErrorCode { get; set; }
        /// <summary>
        /// Message text that goes with the result, for example a check that failed.
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// True when the call succeeded, that is when ErrorCode reports no error.
        /// </summary>
        public bool IsSuccess => !IsError();
        /// <summary>
        /// Same as IsSuccess: the returned code is a success code.
        /// </summary>
        public bool IsSuccessCode => !IsError();
        #endregion
    }

    /// <summary>
    /// Result List Entity
    /// </summary>
    public class ResultList : TotalRecords
    {
        /// <summary>
        /// List of Result
        /// </summary>
        public List<ResultEntity> Result { get; set; }
    }
    /// <summary>
    /// Result Payment
    /// </summary>
    public class ResultPayment : BaseEntity
    {
        #region ===== Property =====
        /// <summary>
        /// Token ID
        /// </summary>
        public string TokenID { get; set; }

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// ResultValue
        /// </summary>
        public string ResultValue { get; set; }
        #endregion
    }

    /// <summary>
    /// One run of text in a result detail, with its own style and colour, so a single detail can
    /// mix differently formatted parts.
    /// </summary>
    public class TextItem
    {
        /// <summary>
        /// The text to show; null unless set.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Resolved once per TextItem when it is constructed, not when it is drawn. This needs
        /// Xamarin.Forms.Application.Current to be set and its Resources to hold this key. Without
        /// them, creating any TextItem throws, including one built only to fill Text.
        /// </summary>
        public Xamarin.Forms.Style Style { get; set; } = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Style-Label-AssetCompanyHeader"];

        /// <summary>
        /// Black unless the caller sets another colour.
        /// </summary>
        public Xamarin.Forms.Color Color { get; set; } = Xamarin.Forms.Color.Black;
    }

    /// <summary>
    /// ResultDetailItem
    /// </summary>
    public class ResultDetailItem
    {
        /// <summary>
        /// Header
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// DetailText
        /// </summary>
        public List<TextItem> DetailText { get; set; }
        /// <summary>
        /// MaskDetailText
        /// </summary>
        public string MaskDetailText { get; set; }
        /// <summary>
        /// Detail List
        /// </summary>
        public List<string> Details { get; set; }
    }
    /// <summary>
    /// One row on a result screen. A row can have a title, an image given as an ImageSource or a
    /// path, QR code text, an optional arrow, nested ResultDetailItem groups, and parallel string
    /// arrays. All reference members are null until assigned.
    /// </summary>
    public class ResultRowItem
    {
        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Image
        /// </summary>
        public Xamarin.Forms.ImageSource ImageSource { get; set; }
        /// <summary>
        /// Image Path
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// QR Code Value
        /// </summary>
        public string QRCimagevalue { get; set; }
        /// <summary>
        /// AddRowArrow
        /// </summary>
        public bool AddRowArrow { get; set; }
        /// <summary>
        /// Detail List
        /// </summary>
        public List<ResultDetailItem> Details { get; set; }
        /// <summary>
        /// Desc Type
        /// </summary>
        public string Data { get; set; }
        /// <summary>
        /// txtQRCDesc
        /// </summary>
        public string txtQRCDesc { get; set; }

        /// <summary>
        /// Plain arrays with no link between them in this class. Code that reads AryTitle[i]
        /// together with AryData[i] has to check both lengths itself.
        /// </summary>
        public string[] AryTitle { get; set; }
        public string[] AryData { get; set; }

        /// <summary>
        /// Both flags are false unless set, so a row gets no bottom line and the default font size
        /// by default.
        /// </summary>
        public bool IsAddBottomLine { get; set; }
        public bool IsIncreaseDatFontSize { get; set; }

        /// <summary>
        /// Null unless assigned, like the other arrays; a row may set them or leave them out.
        /// </summary>
        public string[] AryDetailHeader { get; set; }
        public string[] AryDetail { get; set; }
    }
    /// <summary>
    /// Risk Confirm Entity
    /// </summary>
    public class RiskConfirmEntity
    {
        /// <summary>
        /// reference only第三方是否為股東 Y/N
        /// </summary>
        public string OwnerFlag { get; set; }
        /// <summary>
        /// reference only
        ///  定期存款提取稅後金額是否要取保留下來單位信託 Y/N
        /// </summary>
        public string WithdrawBank { get; set; }
        /// <summary>
        /// reference only 
        /// R/1
        /// </summary>
        public string MainRSPRef { get; set; }
        /// <summary>
        /// 是否同意購買高風險方案
        /// Y :是
        /// N:否
        /// </summary>
        public string HigherRiskConfirm { get; set; }
        /// <summary>
        /// 是否同意率率轉換
        /// Y :是
        /// N:否
        /// </summary>
        public string FxRiskConfirm { get; set; }
        /// <summary>
        /// 請投資人填寫「AI學習機器人服務之個人風險與程度測驗」申請人是否已完成評估： 
        /// Y:是
        /// N:否
        /// </summary>
        public string AiRiskConfirm { get; set; }
        /// <summary>
        /// 是否同意未評等之 I/N 認購
        /// Y :是
        /// N:否
        /// </summary>
        public string UnratedConfirm { get; set; }
        /// <summary>
        /// 請投資人填寫「衍生性金融商品交易風險預告書暨告知書」
        /// 申請人是否已完成風險評估： 
        /// Y:是
        /// N:否
        /// </summary>
        public string DerivertConfirm { get; set; }
        /// <summary>
        /// TRANSACTION_DATE
        /// </summary>
        public DateTime? TransactionDate { get; set; }
    }
    /// <summary>
    /// Risk List Entity
    /// </summary>
    public class RiskEntity : BaseEntity
    {
        /// <summary>
        /// 身份證 /ใบอนุญาตประกอบธุรกิจ
        /// </summary>
        public string idCard { get; set; }

        /// <summary>
        /// Free-text fields with no format checks here; whatever the service returns is stored as
        /// is.
        /// </summary>
        public string personType { get; set; }

        public string commFunction { get; set; }

        public string returnFlag { get; set; }

        public string returnFile { get; set; }

        /// <summary>
        /// Answers to the risk questions, one answerList per answer. Null until assigned, so
        /// callers check it before enumerating.
        /// </summary>
        public List<answerList> answer { get; set; }

        /// <summary>
        /// Score and risk levels are strings, so sorting or comparing them as text goes by
        /// character, not by number: "10" sorts before "9". Parse them before doing numeric
        /// comparisons.
        /// </summary>
        public string score { get; set; }

        public string investorType { get; set; }

        public string riskLevelLo { get; set; }

        public string riskLevelHi { get; set; }

        public string riskType { get; set; }

        public string riskUserID { get; set; }

        public string riskUserBr { get; set; }

        public string riskUserDept { get; set; }

        /// <summary>
        /// Nullable, so a profile without an assessment date keeps null instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? RiskDate { get; set; }
    }

    /// <summary>
    /// Answer Risk List
    /// </summary>
    public class answerList : TotalRecords
    {
        /// <summary>
        /// The answer is kept as text. The class inherits TotalRecords but adds only this one
        /// value.
        /// </summary>
        public string answerNo { get; set; }
    }


    /// <summary>
    /// Risk Profile
    /// </summary>
    public class RiskProfileEntity : BaseEntity
    {
        /// <summary>
        /// Code of the risk profile, kept as a string like the other risk fields.
        /// </summary>
        public string riskProfileCode { get; set; }
        /// <summary>
        /// investorTypeEN
        /// </summary>
        public string investorTypeEN { get; set; }

        /// <summary>
        /// investorTypeTH
        /// </summary>
        public string investorTypeTH { get; set; }

        /// <summary>
        /// riskLevel
        /// </summary>
        public string riskLevel { get; set; }

        /// <summary>
        /// depositsStortTermDebtsInstruments
        /// </summary>
        public string depositsStortTermDebtsInstruments { get; set; }

        /// <summary>
        /// governmentBondsEXC1Year
        /// </summary>
        public string governmentBondsEXC1Year { get; set; }

        /// <summary>
        /// privateSectorBonds
        /// </summary>
        public string privateSectorBonds { get; set; }

        /// <summary>
        /// equity
        /// </summary>
        public string equity { get; set; }

        /// <summary>
        /// alternativeInvestment
        /// </summary>
        public string alternativeInvestment { get; set; }

        /// <summary>
        /// typeOfInstrumentEN
        /// </summary>
        public string typeOfInstrumentEN { get; set; }

        /// <summary>
        /// typeOfInstrumentTH
        /// </summary>
        public string typeOfInstrumentTH { get; set; }

        /// <summary>
        /// score
        /// </summary>
        public string score { get; set; }

        /// <summary>
        /// custName
        /// </summary>
        public string custName { get; set; }

        /// <summary>
        /// returnFlag
        /// </summary>
        public string returnFlag { get; set; }

        /// <summary>
        /// riskLevelHi
        /// </summary>
        public string riskLevelHi { get; set; }

        /// <summary>
        /// IsSentitive
        /// </summary>
        public bool IsSentitive { get; set; }

        /// <summary>
        /// Result is Empty False / True
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// AccountNO
        /// </summary>
        public string AccountNo { get; set; }

        /// <summary>
        /// Risk Expire Date
        /// </summary>
        public string riskExpireDate { get; set; }

        /// <summary>
        /// First Name
        /// </summary>
        public string firstName { get; set; }

        /// <summary>
        /// Matches firstName, both plain strings with no trimming or checks.
        /// </summary>
        public string lastName { get; set; }

        /// <summary>
        /// Risk IP Address
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// WayChoose
        /// </summary>
        public NewSuitWayChooseType WayChoose { get; set; }

        /// <summary>
        /// The account the profile belongs to and the recommended allocation, one percentage per
        /// asset group (as text), with the risk score and the SID value of the holder.
        /// </summary>
        public string AccNo { get; set; }
        public string AccName { get; set; }
        public string AccHolderName { get; set; }
        public string SidValue { get; set; }
        public string RiskScore { get; set; }
        /// <summary>
        /// The five percentages are text, so summing them or checking that they add to 100 needs
        /// parsing first.
        /// </summary>
        public string Percent1 { get; set; }
        public string Percent2 { get; set; }
        public string Percent3 { get; set; }
        public string Percent4 { get; set; }
        public string Percent5 { get; set; }
    }

    /// <summary>
    /// Everything about one investor as the robo-advice screens see it: investor type and its
    /// texts, a model allocation across five asset groups, the customer's own allocation across the
    /// same groups, contact details, wealth-path inputs, and nested fund and performance lists.
    /// </summary>
    public class RoboEntity : BaseEntity
    {
        #region ODS

        /// <summary>
        /// Spelled InvestortypeID here, while several other classes use INVESTOR_TYPE_ID for their
        /// own field.
        /// </summary>
        public string InvestortypeID { get; set; }

        public string SolutionID { get; set; }

        public string InvestorTypeDesc { get; set; }

        public string InvestorTypeRecommendTH { get; set; }

        public string ExpectReturnDescTH { get; set; }

        public string InvestorTypeRecommendEN { get; set; }

        public string ExpectReturnDescEN { get; set; }

        /// <summary>
        /// The model allocations are nullable, so "not provided" (null) stays distinct from a real
        /// 0.
        /// </summary>
        public Decimal? FixedIncomeLocal { get; set; }

        public Decimal? FixedIncomeForeign { get; set; }

        public Decimal? EquityLocal { get; set; }

        public Decimal? EquityForeign { get; set; }

        public Decimal? Alternative { get; set; }

        /// <summary>
        /// The customer's allocations are not nullable and default to 0. A customer with no data in
        /// a group therefore reads as 0, unlike the nullable model values above.
        /// </summary>
        public Decimal Cust_FixedIncomeLocal { get; set; }

        public Decimal Cust_FixedIncomeForeign { get; set; }

        public Decimal Cust_EquityLocal { get; set; }

        public Decimal Cust_EquityForeign { get; set; }

        public Decimal Cust_Alternative { get; set; }

        /// <summary>
        /// Nullable, unlike the Cust_ allocation values, so a missing portfolio value can be told
        /// apart from zero.
        /// </summary>
        public Decimal? Cust_PortfolioVal { get; set; }

        /// <summary>
        /// A single RoboComparisonRatioEntity. It is null by default, unlike the nested lists
        /// below, which start empty.
        /// </summary>
        public RoboComparisonRatioEntity Cust_RecomendRatio { get; set; }

        /// <summary>
        /// False unless set, because of the bool default.
        /// </summary>
        public bool CustHasAccount { get; set; }

        public string EMAIL { get; set; }

        public string MOBILE_NO { get; set; }

        /// <summary>
        /// Case number as an int, 0 unless set. RoboContentWelcomeList and RoboNotiEntity carry
        /// similar case values.
        /// </summary>
        public int caseNo { get; set; }

        public bool DASHBOARD_FLAG { get; set; }

        /// <summary>
        /// Wealth-path inputs: a target value, a year count, and two decimal amounts.
        /// RoboWealthPathList holds the same four fields, and RequestPossibility sends nullable
        /// versions of them.
        /// </summary>
        public long wealthPathVal { get; set; }

        public int wealthPathYear { get; set; }

        public Decimal wealthPathPV { get; set; }

        public Decimal wealthPathPMT { get; set; }

        /// <summary>
        /// Long descriptions in Thai and English; each pair is set separately, and nothing keeps
        /// the two in step.
        /// </summary>
        public string InvestorTypeDescLongTH { get; set; }

        public string InvestorTypeDescLongEN { get; set; }

        public string SolutionDescTH { get; set; }

        public string SolutionDescEN { get; set; }

        /// <summary>
        /// Thai labels for the five asset groups, in the same order as the numeric allocation
        /// fields above.
        /// </summary>
        public string FixedIncomeLocalTH { get; set; }
        public string FixedIncomeForeignTH { get; set; }
        public string EquityLocalTH { get; set; }
        public string EquityForeignTH { get; set; }
        public string AlternativeTH { get; set; }

        /// <summary>
        /// English labels for the same five groups.
        /// </summary>
        public string FixedIncomeLocalEN { get; set; }
        public string FixedIncomeForeignEN { get; set; }
        public string EquityLocalEN { get; set; }
        public string EquityForeignEN { get; set; }
        public string AlternativeEN { get; set; }
        /// <summary>
        /// Transaction flag, false unless set.
        /// </summary>
        public bool IsTransaction { get; set; }
        public decimal? PortfolioValue { get; set; }
        /// <summary>
        /// Computed on every read and never stored. A null PortfolioValue gives the literal "0".
        /// Any other value goes through the ToDisplayAmount extension. Setting PortfolioValue is
        /// the only way to change it.
        /// </summary>
        public string PortfolioValueString { get { if (PortfolioValue == null) { return "0"; } return PortfolioValue.ToDisplayAmount(); } }
        #endregion

        #region Class

        /// <summary>
        /// Starts as an empty RoboFundList. Fund lists and unit holders can be filled straight
        /// away, with no null check, until a setter assigns null.
        /// </summary>
        public RoboFundList FundRecommendList { get; set; } = new RoboFundList();

        /// <summary>
        /// A separate instance from FundRecommendList, so recommended funds and customer funds
        /// never share a list by default.
        /// </summary>
        public RoboFundList FundCustomerList { get; set; } = new RoboFundList();

        /// <summary>
        /// RoboFundList and RoboFundEntity each have their own UnitHolderList as well. These are
        /// separate lists, and nothing here copies between them.
        /// </summary>
        public List<string> UnitHolderList { get; set; } = new List<string>();

        /// <summary>
        /// Starts empty, with an empty inner list, through the RoboPastPerformanceList constructor.
        /// </summary>
        public RoboPastPerformanceList PastPerformanceList { get; set; } = new RoboPastPerformanceList();
        #endregion

        /// <summary>
        /// Defaults to true, unlike the other bools in this class, which default to false.
        /// </summary>
        public bool wealthPathFlag { get; set; } = true;
        /// <summary>
        /// Starts as an empty RoboSolutionEntity, whose own FundList and PastPerformance1YList are
        /// empty too.
        /// </summary>
        public RoboSolutionEntity solutionEntity { get; set; } = new RoboSolutionEntity();
    }

    /// <summary>
    /// One fund row, used for both recommended and held funds, with IsFundRecommend and IsRecommend
    /// telling them apart. It holds the fund's split over the five asset groups as decimals, value
    /// and gain or loss, percentages as text, and minimum subscription amounts.
    /// </summary>
    public class RoboFundEntity : BaseEntity
    {
        #region ODS
        public string FundCode { get; set; }

        /// <summary>
        /// Percentages here are strings, while the five *_value fields are decimals. Do arithmetic
        /// on the decimals or parse these first.
        /// </summary>
        public string FundLevelPercentage { get; set; }

        public string AllocNameTH { get; set; }

        public string AllocNameEN { get; set; }

        public string AllocGroupID { get; set; }

        public string FUND_FACTSHEET_URL { get; set; }

        /// <summary>
        /// One value per asset group, in the same order as RoboEntity's five allocation fields.
        /// Each is 0 unless set.
        /// </summary>
        public decimal fix_local_value { get; set; }

        public decimal fix_for_value { get; set; }

        public decimal equity_local_value { get; set; }

        public decimal equity_for_value { get; set; }

        public decimal alternative_value { get; set; }

        /// <summary>
        /// Nullable, so a fund with no holding can keep null instead of 0.
        /// </summary>
        public decimal? PortfolioVal { get; set; }

        public decimal? GainLoss { get; set; }

        public string CustomerPercentage { get; set; }
        public bool IsFundRecommend { get; set; }
        /// <summary>
        /// MinSub is required and defaults to 0. RecMinSub is nullable, so a missing recommended
        /// minimum stays null.
        /// </summary>
        public decimal MinSub { get; set; }
        public decimal? RecMinSub { get; set; }

        public bool IsSubscription { get; set; }
        public bool IsRecommend { get; set; }

        /// <summary>
        /// Thai and English factsheet URLs, alongside the single FUND_FACTSHEET_URL above.
        /// </summary>
        public string FUND_FACTSHEET_URL_TH { get; set; }
        public string FUND_FACTSHEET_URL_EN { get; set; }

        public string AssetCompany { get; set; }

        public string assetClass { get; set; }
        #endregion

        /// <summary>
        /// Starts as an empty list, separate for each fund.
        /// </summary>
        public List<string> UnitHolderList { get; set; } = new List<string>();
    }

    /// <summary>
    /// A smaller fund row with the first fields of RoboFundEntity. It has no subscription data,
    /// flags or unit holders.
    /// </summary>
    public class RoboFundRecommendEntity : BaseEntity
    {
        #region ODS
        public string FundCode { get; set; }

        public string FundLevelPercentage { get; set; }

        public string AllocNameTH { get; set; }

        public string AllocNameEN { get; set; }

        public string AllocGroupID { get; set; }

        public decimal? PortfolioVal { get; set; }

        public decimal? GainLoss { get; set; }

        public string FUND_FACTSHEET_URL { get; set; }

        public decimal fix_local_value { get; set; }
        
        public decimal fix_for_value { get; set; }

        public decimal equity_local_value { get; set; }
        
        public decimal equity_for_value { get; set; }

        public decimal alternative_value { get; set; }
        
        #endregion
        /// <summary>
        /// Does nothing beyond the defaults, so every reference field starts as null.
        /// </summary>
        public RoboFundRecommendEntity()
        {
        }
    }

    /// <summary>
    /// Wraps a list of RoboFundRecommendEntity. The constructor fills the backing field, so
    /// RoboFundRecommends is an empty list, not null, until it is replaced.
    /// </summary>
    public class RoboFundRecommendList : TotalRecords
    {
        private List<RoboFundRecommendEntity> _RoboFundRecommend;
        public RoboFundRecommendList()
        {
            _RoboFundRecommend = new List<RoboFundRecommendEntity>();
        }

        /// <summary>
        /// The getter returns the stored list itself, so adding to the result changes this object.
        /// The setter accepts null, and later reads then return null.
        /// </summary>
        public List<RoboFundRecommendEntity> RoboFundRecommends
        {
            get { return _RoboFundRecommend; }
            set { _RoboFundRecommend = value; }
        }

        private string FundGroupHaeder
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds RoboFundEntity rows, also exposed under the name RoboFundRecommends, together with
    /// five group totals, a flag and a summed minimum subscription.
    /// </summary>
    public class RoboFundList : TotalRecords
    {
        private List<RoboFundEntity> _RoboFund;
        public List<string> UnitHolderList { get; set; } = new List<string>();

        public RoboFundList()
        {
            _RoboFund = new List<RoboFundEntity>();
        }
        /// <summary>
        /// Same pattern as RoboFundRecommendList: it returns the backing list itself, and assigning
        /// replaces it, null included.
        /// </summary>
        public List<RoboFundEntity> RoboFundRecommends
        {
            get { return _RoboFund; }
            set { _RoboFund = value; }
        }

        /// <summary>
        /// One decimal per asset group, named in step with the five *_value fields of
        /// RoboFundEntity. Each defaults to 0.
        /// </summary>
        public decimal fix_local { get; set; }
        public decimal fix_for { get; set; }
        public decimal equity_local { get; set; }
        public decimal equity_for { get; set; }
        public decimal alternative { get; set; }

        /// <summary>
        /// False unless set.
        /// </summary>
        public bool HasTrnRecSub { get; set; }

        /// <summary>
        /// sumMinSub
        /// </summary>
        public decimal? sumMinSub { get; set; }
        public InvestingSelect invesSelect { get; set; }
    }
    /// <summary>
    /// One fund's split across the five asset groups as decimal percentages, plus its status,
    /// factsheet link and import ID.
    /// </summary>
    public class RoboAssetAllocationEntity : BaseEntity
    {
        #region ODS
        public string FUND_CODE { get; set; }
        public decimal FIXED_INCOME_LOCAL_PERCENTAGE { get; set; }
        public decimal FIXED_INCOME_FOREIGN_PERCENTAGE { get; set; }
        public decimal EQUITY_LOCAL_PERCENTAGE { get; set; }
        public decimal EQUITY_FOREIGN_PERCENTAGE { get; set; }
        public decimal ALTERNATIVE_PERCENTAGE { get; set; }
        public string FUND_STATUS { get; set; }
        public string FUND_FACTSHEET_URL { get; set; }
        public string IMPORT_ID { get; set; }

        #endregion
    }
    /// <summary>
    /// Wraps RoboAssetAllocationEntity rows, created empty by the constructor.
    /// </summary>
    public class RoboAssetAllocationList : TotalRecords
    {
        private List<RoboAssetAllocationEntity> _RoboAssetAllocation;
        public RoboAssetAllocationList()
        {
            _RoboAssetAllocation = new List<RoboAssetAllocationEntity>();
        }

        public List<RoboAssetAllocationEntity> RoboAssetAllocation
        {
            get { return _RoboAssetAllocation; }
            set { _RoboAssetAllocation = value; }
        }
    }
    /// <summary>
    /// Comparison-ratio rule: an ID, a condition with its description, and result texts in Thai and
    /// English, all kept as strings.
    /// </summary>
    public class RoboComparisonRatioEntity : BaseEntity
    {
        #region ODS

        public string COMPARISON_INVESTMENT_ID { get; set; }
        public string COMPARISON_INVESTMENT_RATIO_CONDITION { get; set; }
        public string COMPARISON_INVESTMENT_RATIO_CONDITION_DESC { get; set; }
        public string COMPARISON_INVESTMENT_RATIO_RESULT_DESC_TH { get; set; }
        public string COMPARISON_INVESTMENT_RATIO_RESULT_DESC_EN { get; set; }
        public string IMPORT_ID { get; set; }

        #endregion
    }
    /// <summary>
    /// Wraps RoboComparisonRatioEntity rows, created empty by the constructor.
    /// </summary>
    public class RoboComparisonRatioList : TotalRecords
    {
        private List<RoboComparisonRatioEntity> _RoboComparisonRatio;
        public RoboComparisonRatioList()
        {
            _RoboComparisonRatio = new List<RoboComparisonRatioEntity>();
        }

        public List<RoboComparisonRatioEntity> RoboComparisonRatio
        {
            get { return _RoboComparisonRatio; }
            set { _RoboComparisonRatio = value; }
        }
    }
    /// <summary>
    /// One yearly past-performance point for an investor type and solution, with the return kept as
    /// text.
    /// </summary>
    public class RoboPastPerformanceEntity : BaseEntity
    {
        #region ODS

        public string PAST_PERFORMANCE_ID { get; set; }
        public string INVESTOR_TYPE_ID { get; set; }
        public string SOLUTION_ID { get; set; }
        public string YEARLY_INDEX_EN { get; set; }
        public string YEARLY_INDEX_TH { get; set; }
        public string YEARLY_RETURN { get; set; }
        public DateTime? REFERENCE_DATE { get; set; }
        /// <summary>
        /// Computed on every read, not stored. The text goes through GetValueOrDefault with "0" as
        /// the fallback, then decimal.Parse with the current culture. A value like "abc" throws
        /// FormatException, and a "5,25" written for another culture may parse wrongly or throw.
        /// </summary>
        public decimal YearlYReturnDec => decimal.Parse(YEARLY_RETURN.GetValueOrDefault("0"));

        /// <summary>
        /// A stored decimal set on its own; nothing here derives it from YEARLY_RETURN.
        /// </summary>
        public decimal YEARLY_GRAPH_VAL { get; set; }

        #endregion
    }
    /// <summary>
    /// Wraps past-performance rows, created empty by the constructor. It also carries the
    /// expected-return texts for the whole list.
    /// </summary>
    public class RoboPastPerformanceList : TotalRecords
    {
        private List<RoboPastPerformanceEntity> _RoboPastPerformance;
        public RoboPastPerformanceList()
        {
            _RoboPastPerformance = new List<RoboPastPerformanceEntity>();
        }

        public List<RoboPastPerformanceEntity> RoboPastPerformance
        {
            get { return _RoboPastPerformance; }
            set { _RoboPastPerformance = value; }
        }
        public string ExpectReturnDescTH { get; set; }
        public string ExpectReturnDescEN { get; set; }
    }
    /// <summary>
    /// The customer's robo-advice record: IDs, investor type and solution, usage dates, a nested
    /// investor and account-opening texts.
    /// </summary>
    public class RoboCustomerEntity : BaseEntity
    {
        #region ODS
        public string CUST_ID { get; set; }
        public string USERNAME { get; set; }
        public string CIF_ID { get; set; }
        public string INVESTOR_TYPE_ID { get; set; }
        public string SOLUTION_ID { get; set; }
        /// <summary>
        /// The usage dates are nullable, so a date that was never recorded stays null instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? FIRST_SMA_USED_DATE { get; set; }
        public bool DASHBOARD_FLAG { get; set; }
        public DateTime? DASHBOARD_DATE { get; set; }
        public DateTime? LAST_SMA_USED_DATE { get; set; }
        public DateTime? LAST_SMA_LOGOUT_DATE { get; set; }
        public DateTime? QUESTIONNAIR_EDIT_DATE { get; set; }
        public DateTime? RECOMMEND_ACKNOWLEDGE_DATE { get; set; }
        public string RECOMMEND_CAMERA_ROLL { get; set; }
        public DateTime? RECOMMEND_CAMERA_ROLL_DATE { get; set; }
        /// <summary>
        /// Null unless set; no constructor creates it.
        /// </summary>
        public RoboEntity Investor { get; set; }
        public bool OpenAO { get; set; }
        public string AddAccountTextTH1 { get; set; }
        public string AddAccountTextEN1 { get; set; }
        public string AddAccountTextTH2 { get; set; }
        public string AddAccountTextEN2 { get; set; }
        #endregion
    }
    /// <summary>
    /// Request body with a single string field.
    /// </summary>
    public class RequestData
    {
        public string data { get; set; }
    }
    /// <summary>
    /// Base of most request types here. Its key is spelled custid, while RequestGenLead and others
    /// use custId. If the JSON uses Newtonsoft.Json's default naming, the keys follow this casing,
    /// so renaming a property changes what is sent.
    /// </summary>
    public class RequestSMAData
    {
        public string custid { get; set; }
    }
    /// <summary>
    /// Adds the investor type and solution ID to the customer ID.
    /// </summary>
    public class RequestGetPastPerformanceData : RequestSMAData
    {
        public string investorType { get; set; }
        public string solutionID { get; set; }
    }
    /// <summary>
    /// A stand-alone lead request, not derived from RequestSMAData; custType is an int and 0 unless
    /// set.
    /// </summary>
    public class RequestGenLead
    {
        public string custId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public int custType { get; set; }
        public string mobile { get; set; }
        public string email { get; set; }
        public string topic { get; set; }
        public string detail { get; set; }
    }

    /// <summary>
    /// Welcome content for one case and investor type: two headers and a body, each in Thai and
    /// English, with an effective date, a notification flag and button texts.
    /// </summary>
    public class RoboContentWelcomeEntity : BaseEntity
    {
        #region ODS
        /// <summary>
        /// Both numeric keys are ints, 0 unless set.
        /// </summary>
        public int CONTENT_WELCOME_ID { get; set; }
        public string INVESTOR_TYPE_ID { get; set; }
        public int CONTENT_CASE { get; set; }
        public string CONTENT_WELCOME_HEADER_TH { get; set; }
        public string CONTENT_WELCOME_HEADER_TH2 { get; set; }
        public string CONTENT_WELCOME_BODY_TH { get; set; }
        public string CONTENT_WELCOME_HEADER_EN { get; set; }
        public string CONTENT_WELCOME_HEADER_EN2 { get; set; }
        public string CONTENT_WELCOME_BODY_EN { get; set; }
        public DateTime? CONTENT_WELCOME_EFF_DATE { get; set; }
        public bool NOTI_SHOW_FLAG { get; set; }
        public string BUTTON_TH { get; set; }
        public string BUTTON_EN { get; set; }
        #endregion
    }
    /// <summary>
    /// Wraps welcome content rows, created empty by the constructor, and carries a caseNo for the
    /// whole list.
    /// </summary>
    public class RoboContentWelcomeList : TotalRecords
    {
        private List<RoboContentWelcomeEntity> _RoboContentWelcome;
        public RoboContentWelcomeList()
        {
            _RoboContentWelcome = new List<RoboContentWelcomeEntity>();
        }

        public List<RoboContentWelcomeEntity> ContentWelcome
        {
            get { return _RoboContentWelcome; }
            set { _RoboContentWelcome = value; }
        }
        public int caseNo { get; set; }
    }
    /// <summary>
    /// Asks for welcome content for one customer and case.
    /// </summary>
    public class RequestContentWelcome
    {
        public string custId { get; set; }
        public int caseId { get; set; }
    }
    /// <summary>
    /// Case ID with its notification flag; notiShow is false unless set.
    /// </summary>
    public class RoboNotiEntity : BaseEntity
    {
        public int caseId { get; set; }
        public bool notiShow { get; set; }
    }
    /// <summary>
    /// value is nullable, so the request can be sent without an amount. minSubRec carries a whole
    /// RoboFundList.
    /// </summary>
    public class RequestProportionInvestment
    {
        public string custId { get; set; }
        public decimal? value { get; set; }
        public RoboFundList minSubRec { get; set; }
    }
    /// <summary>
    /// The amount is a non-nullable decimal, so an unset amount is sent as 0.
    /// </summary>
    public class RequestUpdSubsStatus
    {
        public string custId { get; set; }
        public string fundCode { get; set; }
        public decimal amount { get; set; }
        public string trancode { get; set; }
    }
    /// <summary>
    /// One recommended solution: its texts, UI flags, funds and one-year performance points.
    /// </summary>
    public class RoboSolutionEntity : BaseEntity
    {
        #region ODS
        public string SolutionID { get; set; }
        public string SolutionDescTH { get; set; }
        public string SolutionDescEN { get; set; }
        public string SolutionRecommendTH { get; set; }
        public string SolutionRecommendEN { get; set; }
        public string ExpectReturnDescTH { get; set; }
        public string ExpectReturnDescEN { get; set; }

        /// <summary>
        /// IsExpand and Has1YGraph are false unless set.
        /// </summary>
        public bool IsExpand { get; set; }
        public bool Has1YGraph { get; set; }
        #endregion
        /// <summary>
        /// Both lists start empty for each instance.
        /// </summary>
        public List<RoboFundEntity> FundList { get; set; } = new List<RoboFundEntity>();
        public List<RoboPastPerformance1YEntity> PastPerformance1YList { get; set; } = new List<RoboPastPerformance1YEntity>();
    }

    /// <summary>
    /// Derives from BaseEntity, unlike the other list wrappers, which derive from TotalRecords.
    /// Besides its solutions, it holds the investor-type texts and model allocation that RoboEntity
    /// and RoboInvestorTypeEntity also have.
    /// </summary>
    public class RoboSolutionList : BaseEntity
    {
        private List<RoboSolutionEntity> _RoboSolution;
        /// <summary>
        /// Starts as an empty list, separate from each solution's own PastPerformance1YList.
        /// </summary>
        public List<RoboPastPerformanceEntity> PastPerformanceList { get; set; } = new List<RoboPastPerformanceEntity>();
        public RoboSolutionList()
        {
            _RoboSolution = new List<RoboSolutionEntity>();
        }

        public int OptionId { get; set; }

        public string InvestortypeID { get; set; }
        public string InvestorTypeDescTH { get; set; }
        public string InvestorTypeDescLongTH { get; set; }
        public string InvestorTypeRecommendTH { get; set; }

        public string InvestorTypeDescEN { get; set; }
        public string InvestorTypeDescLongEN { get; set; }
        public string InvestorTypeRecommendEN { get; set; }
        public string ExpectReturnDescTH { get; set; }
        public string ExpectReturnDescEN { get; set; }

        public string FixedIncomeLocalTH { get; set; }
        public string FixedIncomeForeignTH { get; set; }
        public string EquityLocalTH { get; set; }
        public string EquityForeignTH { get; set; }
        public string AlternativeTH { get; set; }

        public string FixedIncomeLocalEN { get; set; }
        public string FixedIncomeForeignEN { get; set; }
        public string EquityLocalEN { get; set; }
        public string EquityForeignEN { get; set; }
        public string AlternativeEN { get; set; }

        /// <summary>
        /// Nullable, like RoboEntity's model allocation, so missing groups stay null.
        /// </summary>
        public decimal? FixedIncomeLocal { get; set; }
        public decimal? FixedIncomeForeign { get; set; }
        public decimal? EquityLocal { get; set; }
        public decimal? EquityForeign { get; set; }
        public decimal? Alternative { get; set; }

        /// <summary>
        /// Returns the list created in the constructor until it is replaced.
        /// </summary>
        public List<RoboSolutionEntity> RoboSolution
        {
            get { return _RoboSolution; }
            set { _RoboSolution = value; }
        }
    }

    /// <summary>
    /// One monthly return point. MONTHLY_INDEX is a non-nullable DateTime, so if it is never set it
    /// holds DateTime.MinValue. The return is text.
    /// </summary>
    public class RoboPastPerformance1YEntity : BaseEntity
    {
        #region ODS
        public string INVESTOR_TYPE_ID { get; set; }
        public string SOLUTION_ID { get; set; }
        public DateTime MONTHLY_INDEX { get; set; }
        public string MONTHLY_RETURN { get; set; }
        #endregion
    }
    /// <summary>
    /// Adds the questionnaire answers to the customer ID. Several requests below build on it.
    /// </summary>
    public class RequestSMASolutionData : RequestSMAData
    {
        public AnswerChoiceList ans { get; set; }
    }
    /// <summary>
    /// Adds a full solution list and a chosen solution to the answers.
    /// </summary>
    public class RequestSMAInvestorData : RequestSMASolutionData
    {
        public RoboSolutionList solutionList { get; set; }
        public string solution { get; set; }
    }
    public class RequestAddLogActivity : RequestSMAData
    {
        /// <summary>
        /// Both enums default to their zero member when not set. caseId is nullable, so it can be
        /// left out.
        /// </summary>
        public ActType actType { get; set; }
        public PageCode pageCode { get; set; }
        public int? caseId { get; set; }
    }
    public class RequestSMAGetCustData : RequestSMAData
    {
        /// <summary>
        /// Reload flag, false unless set.
        /// </summary>
        public bool reload { get; set; }
    }
    public class RequestUpdateCustomer : RequestSMASolutionData
    {
        /// <summary>
        /// Sends a whole RoboEntity with the answers.
        /// </summary>
        public RoboEntity roboRec { get; set; }
    }

    /// <summary>
    /// Texts for one investor type, the same ones RoboSolutionList holds, plus two feature flags
    /// that are false unless set.
    /// </summary>
    public class RoboInvestorTypeEntity : BaseEntity
    {
        public int OptionId { get; set; }
        public string InvestortypeID { get; set; }
        public string InvestorTypeDescTH { get; set; }
        public string InvestorTypeDescLongTH { get; set; }
        public string InvestorTypeRecommendTH { get; set; }

        public string InvestorTypeDescEN { get; set; }
        public string InvestorTypeDescLongEN { get; set; }
        public string InvestorTypeRecommendEN { get; set; }
        public string ExpectReturnDescTH { get; set; }
        public string ExpectReturnDescEN { get; set; }
        public bool HasGoalBase { get; set; }
        public bool HasWealthPath { get; set; }
    }
    /// <summary>
    /// Wealth-path parameters, all nullable, so any of them can be left unset.
    /// </summary>
    public class RequestPossibility : RequestSMAData
    {
        public string InvestortypeID { get; set; }
        public int? goal { get; set; }
        public int? year { get; set; }
        public decimal? PV { get; set; }
        public decimal? PMT { get; set; }
    }
    /// <summary>
    /// Wraps ChangeGoalEntity rows, created empty by the constructor, with a summary text.
    /// </summary>
    public class ChangeGoalList : TotalRecords
    {
        private List<ChangeGoalEntity> _ChangeGoal;
        public ChangeGoalList()
        {
            _ChangeGoal = new List<ChangeGoalEntity>();
        }

        public List<ChangeGoalEntity> ChangeGoal
        {
            get { return _ChangeGoal; }
            set { _ChangeGoal = value; }
        }
        public string wayToGoal { get; set; }
    }
    public class ChangeGoalEntity : BaseEntity
    {
        /// <summary>
        /// Numbered option for reaching a goal, with its text.
        /// </summary>
        public int wayNumber { get; set; }
        public string howToChange { get; set; }
    }
    /// <summary>
    /// Wraps wealth-path rows, created empty by the constructor, with the same four inputs as
    /// RoboEntity plus marker, goal and rate values.
    /// </summary>
    public class RoboWealthPathList : TotalRecords
    {
        private List<RoboWealthPathEntity> _RoboWealthPath;
        public RoboWealthPathList()
        {
            _RoboWealthPath = new List<RoboWealthPathEntity>();
        }

        public List<RoboWealthPathEntity> RoboWealthPath
        {
            get { return _RoboWealthPath; }
            set { _RoboWealthPath = value; }
        }

        public long wealthPathVal { get; set; }
        public int wealthPathYear { get; set; }
        public decimal wealthPathPV { get; set; }
        public decimal wealthPathPMT { get; set; }
        public int markerYear { get; set; }
        public long markerVal { get; set; }
        public decimal goalVal { get; set; }
        /// <summary>
        /// The only double among these amounts; the other money values are decimal or long, so
        /// mixing them needs explicit conversion.
        /// </summary>
        public double expRate { get; set; }
        /// <summary>
        /// Null unless set.
        /// </summary>
        public ChangeGoalList changeGoalList { get; set; }
    }
    /// <summary>
    /// One wealth-path row per ITERATION, holding five percentile values from the 95th down to the
    /// 5th.
    /// </summary>
    public class RoboWealthPathEntity : BaseEntity
    {
        #region ODS
        public string INVESTOR_TYPE_ID { get; set; }
        public string SOLUTION_ID { get; set; }
        public int ITERATION { get; set; }
        /// <summary>
        /// Whole numbers stored as long, so fractional amounts do not fit.
        /// </summary>
        public long PERCENTILE_95 { get; set; }
        public long PERCENTILE_80 { get; set; }
        public long PERCENTILE_50 { get; set; }
        public long PERCENTILE_20 { get; set; }
        public long PERCENTILE_5 { get; set; }

        #endregion
    }

    /// <summary>
    /// The same goal, year, PV and PMT as RequestPossibility, but built on RequestSMASolutionData,
    /// so it also carries the answers.
    /// </summary>
    public class RequestRecommendOptionData : RequestSMASolutionData
    {
        public int? goal { get; set; }
        public int? year { get; set; }
        public decimal? PV { get; set; }
        public decimal? PMT { get; set; }
    }
    /// <summary>
    /// The same investorType and solutionID as RequestGetPastPerformanceData, but it also inherits
    /// the answers.
    /// </summary>
    public class RequestInvestorTypeSolution : RequestSMASolutionData
    {
        public string investorType { get; set; }
        public string solutionID { get; set; }
    }
}
