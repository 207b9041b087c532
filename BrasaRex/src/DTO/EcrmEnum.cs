/*
 * Defines the enumerations shared across the app and a customer-info contract. Members carry
 * explicit numbers, so casting an integer to one of these types maps by number, and renumbering a
 * member changes what an existing integer means. Several enums leave 0 unnamed, so their default
 * value and an uninitialised field match no member. Some enums give several names the same value,
 * and Enum.ToString on such a value may return any of those names.
 */
namespace BrasaRex.DTO
{
    public enum ActType
    {
        /// <summary>
        /// NONE is 99, not 0, so default(ActType) is 0, which matches no named member.
        /// </summary>
        NONE = 99,
        ACCESS = 1,
        LOGOUT = 2,
    }
    public enum ActionLoginType
    {
        LogIn = 0,
        LogOut = 1,
    }

    public enum AnyIDType
    {
        /// <summary>
        /// No member is 0; All is its own value 4, not a bitwise combination of 1, 2 and 3.
        /// </summary>
        Citizen = 1,
        Mobile = 2,
        ChangeAnyID = 3,
        All = 4,
    }

    public enum AnnouncementMode
    {
        View = 1,
        Edit = 2,
        Delete = 3,
        Approve = 4,
    }

    public enum AnnouncementState
    {
        Draft = 1,
        /// <summary>
        /// WaitingApprover is 21, so numeric order is not workflow order: sorting by value gives
        /// Draft 1, Publish 3, Rejected 4, then WaitingApprover 21.
        /// </summary>
        WaitingApprover = 21,
        Publish = 3,
        Rejected = 4
    }

    public enum ActionType
    {
        None = 0,
        Add = 1,
        Edit = 2,
        Delete = 3
    }

    public enum ActionStatus
    {
        Success = 1,
        Failed = 2
    }

    public enum LoanType
    {
        None = 0,
        Installment = 1,
        Revolving = 2
    }

    public enum DropLeadType
    {
        ErrorCheckDopa = 1,
        ErrorValidateUser = 2,
        EditPersonalInfo = 3
    }

    public enum CardType
    {
        NONE = 0,
        CitizenID = 1,
        Passport = 2,
    }
    public enum AccountStatus
    {
        /// <summary>
        /// Deleted is 0, so an uninitialised AccountStatus reads as Deleted.
        /// </summary>
        Deleted = 0,
        Active = 1,
        Temporary = 2,
        DeleteByEngine = 3
    }

    public enum ContentType
    {
        Product = 1,
        Banner = 2,
        Promotion = 3,
        Notification = 4,
        Newsfeed = 5,
        InvestmentUpdate = 6,
        EventBooking = 7,
    }

    public enum AccountGroup
    {
        /// <summary>
        /// -1 is a separate value standing for FENLAREX3rd and ORFT3rd together, not a bitwise union of
        /// 2 and 3.
        /// </summary>
        FENLAREX3rdAndORFT3rd = -1,
        Owner = 1,
        FENLAREX3rd = 2,
        ORFT3rd = 3,
    }
    public enum LastStatus
    {
        /// <summary>
        /// Success is 4 and Failed is 1; 0 has no name here.
        /// </summary>
        Success = 4,
        Failed = 1,
    }

    public enum ListCustomerBy
    {
        MobileNo = 0,
        Email = 1,
        CitizenID = 2,
        UserName = 3
    }

    public enum ListItemType
    {
        Header = 0,
        Body = 1,
        Bottom = 2
    }

    public enum RequestStatus
    {
        Waiting = 1,
        WaitingForApprove = 2,
        WaitingForFinalApprove = 3,
        Approve = 4,
        Reject = 5,
    }

    public enum RequestChannel
    {
        /// <summary>
        /// Same names and numbers as Channel, so casting between the two keeps the meaning.
        /// </summary>
        SYROREL = 1,
        BRABEDEX = 2,
        KBOL = 3
    }

    public enum RequestType
    {
        AddProduct = 1,
        UnlockOTP = 2,
        ChangeMobileNumber = 3,
        RequestUnlockUser = 4,
        RequestCancelUser = 5,
        RequestUnlockUserOTP = 6,
        ChangeCustomerProfile = 7
    }

    public enum RequestBy
    {
        Customer = 1,
        Operation = 2,
    }

    public enum AccountCustType
    {
        Normal = 0, 
        HighValue = 1,
        VIP = 2,
        PRIME = 3,
        PRIVATE = 4
    }

    public enum AssetType
    {
        None = 0,
        Debenture = 1,
        IPO = 2
    }

    public enum AccountManageType
    {
        INCOME = 1,
        EXPENSE = 2,
    }

    public enum EAppResult
    {
        /// <summary>
        /// Failed is 0, so default(EAppResult) means Failed.
        /// </summary>
        Failed = 0,
        Success = 1,
    }

    public enum MAPStatusPayment
    {
        Pending = 0,
        Paid = 1,
        Cancelled = 2,
        Expired = 3
    }

    public enum D4VStatus
    {
        Pending = 0,
        Success = 1,
        Unsuccess = 2,
        Expired = 3
    }

    public enum SmartDeviceType
    {
        None = 0,
        Mobile = 1,
        Tablet = 2,
        CCS = 3
    }

    public enum BillAlertStatus
    {
        Pending = 0,
        Success = 1,
        Cancelled = 2,
        Expire = 3
    }

    public enum LoginType
    {
        PASS = 0,
        PIN = 1,
        BIO = 2
    }


    public enum AutherizeType
    {
        NONE = 0,
        REGISTER = 1,
        REGISTER_DIRECT = 2,
        FORGOT_PASSWORD = 3,
        /// <summary>
        /// INVALID_AUTH is -1, the lowest value although it is declared last.
        /// </summary>
        INVALID_AUTH = -1
    }

    public enum RegisterChannel
    {
        /// <summary>
        /// SYROREL shares the value 1 with Channel.SYROREL and RequestChannel.SYROREL.
        /// </summary>
        SYROREL = 1,
    }

    public enum RegisterProduct
    {
        DebitATM = 1,
        CreditCard = 2,
        BELNERIO = 3,
        TemporaryUser = 4,
        SetupPinUser = 5,
        Account = 6,
        NewDevice = 7,
        NDIDFirstLoginPIN = 8
    }

    public enum OTPStatus
    {
        INACTIVE = 0,
        ACTIVE = 1,
        LOCKED = 2,
        SUCCESS = 3,
        EXPIRED = 4,
        FAILED = 5
    }
    public enum ProxyType
    {
        NONE = 0,
        MSISDN = 1,
        NATID = 2,
        BILLERID = 3,
        EWALLETID = 4
    }

    public enum QuestionAlignment
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum RTPRequest
    {
        Register = 1,
        SendRequestTransfer = 2, 
        SendRequestTransferList = 3,
        BillTransfer = 4,
        BillPayment = 5,
        DeRegister = 6,
        /// <summary>
        /// NotSet is 0 and therefore the default, though it is declared last.
        /// </summary>
        NotSet = 0,
    }

    public enum RTPType
    {
        NONE = 0,
        BillPayment = 1, 
        CreditTransfer = 2,
        RequestToPay = 3,
        InformationOnly = 4
    }

    public enum RTPTxnType
    {
        NONE = 0,
        REQUESTER = 1,
        RECEIVER = 2,
        Scan = 3,
        GenQR = 4
    }

    public enum RefNoType
    {
        ForgotPin = 1,
        Activate = 2,
        ForgotPinActivate = 3,
        UnlockOTP = 4,
        ChangeMobileNo = 5,
        ForgotPinChangeMobileNo = 6,
    }

    public enum ModeTransferPromptpay
    {
        Favorite = 0,
        Add = 1,
        Contact = 2,
        /// <summary>
        /// History is 4; the value 3 has no member.
        /// </summary>
        History = 4
    }

    public enum EDonationCate
    {
        None = 0,
        /// <summary>
        /// Only 10 and 26 are named besides None; other integers cast here match no member.
        /// </summary>
        EDonationCate10 = 10,
        EDonationCate26 = 26
    }

    public enum LocationType
    {
        Branch = 1,
        ATM = 2
    }

    public enum NotifyType
    {
        SMS = 1,
        Email = 2
    }

    public enum NotifyStatus
    {
        Success = 1,
        Failed = 2
    }

    public enum OTPChannel
    {
        SMS = 1,
        Email = 2,
        HardToken = 3
    }

    public enum ScheduleType
    {
        Transfer = 1,
        BillPayment = 2,
        Duedate = 3
    }

    public enum AssetCompanyType
    {
        KSM = 1,
        TORLEVEX = 2,
    }

    public enum CheckVersionMFNW
    {
        MF = 0,
        OA = 1,
        SUIT = 2,
        SMA = 3,
        RECOMMEND = 4
    }

    public enum CategoryType
    {
        PersonalLoan = 9
    }

    public enum CustType
    {
        All = 1,
        Personal = 2,
        Corporation = 3,
        ExclusiveBanking = 4
    }

    public enum PersonnelLimitType
    {
        TRANSFER = 0,
        BILLPAY = 1
    }

    public enum BannerButtonTheme
    {
        White = 1,
        MaroonGray = 2
    }

    public enum EcouponStatus
    {
        Draft = 1,
        /// <summary>
        /// Two approval levels, 21 and 22, share their leading digit; the same numbering appears in
        /// ProductStatus.
        /// </summary>
        WaitingApprover1 = 21,
        WaitingApprover2 = 22,
        Publish = 3,
        Rejected = 4,
        Expired = 5
    }

    public enum EventTrigger
    {
        FirstRegister = 1, 
        BillPayment = 2, 
        Transfer = 3,
        Lead = 4,
        Login = 5,
        Birthday = 6
    }

    public enum FileTransferType
    {
        Image = 1,
        Document = 2
    }

    public enum InvestingSelect
    {
        /// <summary>
        /// Each alias below resolves to Case1 or Case2, so a switch can name only one label per
        /// value, and ToString may print any alias.
        /// </summary>
        Case1 = 1,
        Case2 = 2,
        // A minimum subscription sum is present (Case1): the recommended funds, kept from the
        // last order; without it (Case2) the guaranteed/other funds.
        PERSISTED = Case1,
        RecommendedFundList = Case1,
        GUARANTEE = Case2,
        OtherFunds = Case2,
    }

    public enum FundGroupCode
    {
        RMF = 0,
        LTF = 1,
        SSF = 2,
        SSFX = 3
    }

    public enum InsuranceGroup
    {
        LifeInsurance = 1,
        NonLifeInsurance = 2,
        UnitLink = 3,
        none = 4
    }

    public enum MFFlowType
    {
        None = 0,
        Buy = 1,
        Sell = 2,
        Switch = 3,
        RSP = 4,
        groupFund_Fund = 5,
        groupFund_AssetMng = 6,
        groupFund_FundType = 7,
        RSP_Buy = 8, 
        RSP_Sell = 9,
        RSP_Switch = 10,
        /// <summary>
        /// These aliases equal Buy, Sell and groupFund_AssetMng; RSP_Buy, RSP_Sell and RSP_Switch
        /// are separate values 8 to 10.
        /// </summary>
        Investing = Buy,
        Withdraw = Sell,
        groupFund_AssetManage = groupFund_AssetMng,
    }

    public enum RSPTransactionState
    {
        PreTran = 1,
        ConfirmTran = 2
    }

    public enum RSPTranFunction
    {
        Insert = 1,
        Update = 2,
        Delete = 3,
        /// <summary>
        /// Unknown is 0 and is the default value.
        /// </summary>
        Unknown = 0,
    }

    public enum RSPTranCode
    {
        /// <summary>
        /// Codes are sparse (1, 2, 3, 6, 51, 71, 72) with Unknown 9999; 0 is unnamed, so
        /// Enum.IsDefined returns false for a default RSPTranCode.
        /// </summary>
        SubsCash = 1,
        SubsTR = 2,
        SubsCHQ = 3,
        SubsCreditCard = 6,
        Redeem = 51,
        Tranfer = 71,
        Switch = 72,
        Unknown = 9999
    }

    public enum Channel
    {
        SYROREL = 1,
        BRABEDEX = 2,
        KBOL = 3
    }

    public enum ModuleCode
    {
        None = 0,
        SMARTA_RECOMMEND_DASHBOARD = 1,
        SMARTA_NOREC_DASHBOARD = 2,
        SMARTA_RECOMMEND_EXISTING = 3,
        SMARTA_NOREC_EXISTING = 4,
        SMARTA_RECOMMEND_REC_ALL = 5,
        SMARTA_RECOMMEND_REC_SINGLE = 6,
        NAVROBOINVSUBINV = 7,
        NAVROBOINVSUBRMF = 8,
    }

    public enum FlowName
    {
        NDIDSubsidiary = 1,
        NDIDNewUser = 2,
        IConfirm = 3,
        SevenEleven = 4,
        ExistingDipChip = 5,
        ExistingNDID = 6
    }

    public enum IFinDropLeadType
    {
        /// <summary>
        /// NOT_DROPLEAD is 0, so an unset value reads as no drop lead.
        /// </summary>
        NOT_DROPLEAD = 0,
        NONBAY = 1,
        RM_FAIL = 2,
        DOPA_LASER = 3,
        DOPA_ABNORMAL = 4,
        INCORRECTINFO = 5,
        NOTNCB = 6,
        DOPA_ERROR = 7
    }

    public enum BELNERIOVerifyType
    {
        /// <summary>
        /// Only 2 and 4 are defined; 0 and 3 match no member.
        /// </summary>
        AddOrForget = 2, 
        Registration = 4 
    }

    public enum MFWebViewMode
    {
        Disclaimer = 1,
        HigherRiskAgreement = 2,
        RiskAssesmentProfile = 3,
        HigherRiskAndComplexAgreement = 4,
        ComplexAgreement = 5,
        KfOilRiskAgreement = 6,
        OneComplexAgreement = 7,
        OneComplex501YAAgreement = 8
    }

    public enum LoginBy
    {
        None = 0,
        FingerPrint = 1,
        Button = 2,
        Automatic = 3
    }
    public enum ProductCode
    {
        /// <summary>
        /// Values are fixed codes (432, 435, 436); no member is 0.
        /// </summary>
        meetaedai = 432,
        ExistingDSaving = 435,
        NewDSaving = 436
    }

    public enum ProductStatus
    {
        Draft = 1,
        WaitingApprover1 = 21,
        WaitingApprover2 = 22,
        Publish = 3,
        Rejected = 4,
        Expired = 5
    }

    public enum NewSuitWayChooseType
    {
        OpenAccount = 1,
        NewSuit = 2,
        Popup = 3,
        SellBuy = 4,
        MyAccont = 5,
        /// <summary>
        /// Closebtn is 11, not 6, so values 6 to 10 match no member.
        /// </summary>
        Closebtn = 11
    }

    public enum NDIDStateIconType
    {
        /// <summary>
        /// Gray is 0, so the default state shows Gray.
        /// </summary>
        Gray = 0,
        Yellow = 1,
        Green = 2
    }

    /// <summary>
    /// Implementers supply Thai and English names, an OTP mobile number and a profile image string,
    /// and decide for themselves what IsError reports.
    /// </summary>
    public interface ICustomerInfoEntity
    {
        string FirstNameTH { get; set; }
        string LastNameTH { get; set; }
        string FirstNameEN { get; set; }
        string LastNameEN { get; set; }
        string MobileNoOTP { get; set; }
        string ProfileImageBase { get; set; }
        bool IsError();
    }
}
