/*
 * Holds the state of one digital-lending application, loan or credit card, in a single static
 * instance, and turns that state into display text, validation results and back-end request
 * objects. Form pages fill the Page and CreditCardPage objects and the cached lookup lists, and
 * the three clear methods reset parts of that state between applications.
 * ConvertToConfirmProfileDataModel builds the confirm-profile view from CustomerProfile and seeds
 * page-one contact fields, and IsValidCustomerProfile then checks that view against ApplyType. The
 * promotion helpers pick and price a cash promotion, the address helpers format addresses, and the
 * two request builders read the form pages to assemble the loan or credit-card submission. Several
 * helpers read or write Current directly even when handed a model, so the argument and Current
 * share state.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrasaRex.Views.DigitalLending
{
    /// <summary>
    /// Holds all form-page data and reference lists for one lending application, shared through
    /// Current.
    /// </summary>
    public class RegisterDetailModel
    {
        /// <summary>
        /// One shared instance. The clear methods below always reset Current, whichever instance
        /// they are called on.
        /// </summary>
        public static RegisterDetailModel Current { get; set; } = new RegisterDetailModel();
        /// <summary>
        /// Starts at 1, and Clear puts it back to 1. This class only stores the value and never
        /// reads or advances it.
        /// </summary>
        public int LatestSavePoint { get; set; } = 1;

        public const int CheckMinProvinceList = 77;
        /// <summary>
        /// The chosen product. IsThaiOnly reads its CompanyCode, and the request builders read
        /// ProductId, NameDisplay, CompanyCode, CardFaceId and IsGaltatiaFlag from it. Clear
        /// replaces it with an empty entity rather than null, so those reads still find an object
        /// after a reset.
        /// </summary>
        public DGLProductEntity Product { get; set; } = new DGLProductEntity();
 
        /// <summary>
        /// Has no initializer, so it is null until a page sets it, unlike the page objects below,
        /// which all start as fresh instances.
        /// </summary>
        public RegisterImageFileModel ImageFileCurrent { get; set; }
        /// <summary>
        /// Chooses the loan or credit-card branch in IsThaiOnly, IsValidCustomerProfile and the
        /// skip-profile part of ConvertToConfirmProfileDataModel. Clear sets it to None, and under
        /// None IsThaiOnly is false and the profile check fails with no message.
        /// </summary>
        public DigitalLendingType ApplyType { get; set; }
        /// <summary>
        /// Sent as DraftReferenceID in the loan request, trimmed, and as DraftSendFileID in the
        /// credit-card request, untrimmed. Clear sets it to "" rather than null.
        /// </summary>
        public string DraftId { get; set; }
        /// <summary>
        /// Becomes "Y" or "N" in the applicant's NCBConsentModel field of the loan request.
        /// </summary>
        public bool IsNCBConsentModel { get; set; } = false;
        /// <summary>
        /// Sent as NCBEconsentRef in both requests. The loan request also copies it into the
        /// applicant's NCBEconsentReference.
        /// </summary>
        public string NCBRefNo { get; set; }
        public string NCBTerms { get; set; }
        /// <summary>
        /// Both request builders call .Value on this without a check, so building either request
        /// while it is null throws InvalidOperationException. The loan request formats it twice, as
        /// ApplyDate and NCBConsentDate, and the credit-card request once, as NCBEconsentDate.
        /// Clear sets it back to null.
        /// </summary>
        public DateTime? NCBRefDateTime { get; set; }
        /// <summary>
        /// Clear resets this and OTPPassword to "". No method in this class reads either of them.
        /// </summary>
        public string OTPRefNo { get; set; }
        public string OTPPassword { get; set; }
        /// <summary>
        /// Sent unformatted as UpdatedDate in the credit-card request.
        /// </summary>
        public DateTime? OTPDateTime { get; set; }
        /// <summary>
        /// Loan request-document page. The loan builder reads its receive and deduct account
        /// options, receiving bank, pay-by-self choice and deduction day. The work status, however,
        /// is read from Current.Page0 rather than from the model passed in.
        /// </summary>
        public RequestDocumentModelPage Page0 { get; set; } = new RequestDocumentModelPage();
        public RegisterDetailModelPage1 Page1 { get; set; } = new RegisterDetailModelPage1();
        public RegisterDetailModelPage2 Page2 { get; set; } = new RegisterDetailModelPage2();
        public RegisterDetailModelPage3 Page3 { get; set; } = new RegisterDetailModelPage3();
        public RegisterDetailModelPage3_1 Page3_1 { get; set; } = new RegisterDetailModelPage3_1();
        public RegisterDetailModelPage4 Page4 { get; set; } = new RegisterDetailModelPage4();
        public RegisterDetailModelPage5 Page5 { get; set; } = new RegisterDetailModelPage5();
        /// <summary>
        /// Its Employee flag sets ApplicantType in the credit-card request, and NeedAdditionalCard
        /// decides whether the supplementary-card data is kept.
        /// </summary>
        public RegisterDetailModelCreditCardRequestDocumentPage CreditCardRequestDocumentPage { get; set; } = new RegisterDetailModelCreditCardRequestDocumentPage();
        public RegisterDetailModelCreditCardPage1 CreditCardPage1 { get; set; } = new RegisterDetailModelCreditCardPage1();
        public RegisterDetailModelCreditCardPage2 CreditCardPage2 { get; set; } = new RegisterDetailModelCreditCardPage2();
        public RegisterDetailModelCreditCardPage3 CreditCardPage3 { get; set; } = new RegisterDetailModelCreditCardPage3();
        public RegisterDetailModelCreditCardPage4 CreditCardPage4 { get; set; } = new RegisterDetailModelCreditCardPage4();
        /// <summary>
        /// Holds the self-declared other-bank products. The credit-card builder reads this from
        /// Current, not from its model argument.
        /// </summary>
        public RegisterDetailModelCreditCardPage4_1 CreditCardPage4_1 { get; set; } = new RegisterDetailModelCreditCardPage4_1();
        public RegisterDetailModelCreditCardPage5 CreditCardPage5 { get; set; } = new RegisterDetailModelCreditCardPage5();
        /// <summary>
        /// Filled by whatever the caller does with the result of ConvertToConfirmProfileDataModel,
        /// which does not store it itself. IsValidCustomerProfile and the ID-type properties read
        /// it, and the credit-card builder takes the Thai names, ID type, birth date and
        /// nationality from it.
        /// </summary>
        public ConfirmProfileDataModel ConfirmProfileData { get; set; } = new ConfirmProfileDataModel();
        /// <summary>
        /// Holds the numbered error text built by IsValidCustomerProfile. It is "" when the last
        /// check found nothing to report.
        /// </summary>
        public string StrValidCustomerProfile  { get; set; }
        /// <summary>
        /// Clear resets this flag, and no method in this class reads it.
        /// </summary>
        public bool IsAcceptTerm { get; set; } = false;
        /// <summary>
        /// These four loan flags become the "Y" or "N" values TC_Flag, Scoring_Flag, CrossSell_Flag
        /// and NCB_Flag on the loan applicant. Clear resets all four.
        /// </summary>
        public bool IsLoanAcceptTermOfTcFlg { get; set; } = false;
        public bool IsLoanAcceptTermOfConsentCreditScoringFlg { get; set; } = false;
        public bool IsLoanAcceptTermOfConsentCrossSellFlg { get; set; } = false;
        public bool IsLoanAcceptTermOfEConsentFlg { get; set; } = false;
        /// <summary>
        /// The credit-card flags become "Y" or "N" on the main card holder. The cross-sell flag is
        /// sent only when Product.IsGaltatiaFlag is set and is null otherwise.
        /// IsCreditCardAcceptTermOfManU is not read by this class.
        /// </summary>
        public bool IsCreditCardAcceptTermOfTcFlg { get; set; } = false;
        public bool IsCreditCardAcceptTermOfConsentCreditScoringFlg { get; set; } = false;
        public bool IsCreditCardAcceptTermOfEConsentFlg { get; set; } = false;
        public bool IsCreditCardAcceptTermOfConsentCrossSellFlg { get; set; } = false;
        public bool IsCreditCardAcceptTermOfConsentCRCFlg { get; set; } = false;
        public bool IsCreditCardAcceptTermOfManU { get; set; } = false;

        /// <summary>
        /// Kept by ClearByCase for both application types. Only ClearNoSave, directly or through
        /// ClearAll, replaces it.
        /// </summary>
        public DGLProvinceList ResponseDataAddressList { get; set; } = new DGLProvinceList();
        /// <summary>
        /// The loan builder maps the profile's Thai prefix through this list under the TITLE_NAME
        /// group to find the title code. An empty list leaves the raw prefix in use.
        /// </summary>
        public DGLLovList ResponseDataLovList { get; set; } = new DGLLovList();
        public DGLBranchList ResponseDataBranchList { get; set; } = new DGLBranchList();
        /// <summary>
        /// Has no initializer, so it is null until set. Clear sets it to an empty entity, and most
        /// methods below dereference it without a check.
        /// </summary>
        public DGLCustomerProfileEntity CustomerProfile { get; set; }
        public RegisterDraftHelper.DraftDataModel ResponseDraftDataList { get; set; } = new RegisterDraftHelper.DraftDataModel();
        public AccountList MyAccountList { get; set; } = new AccountList();
        public BankList MyBankList { get; set; } = new BankList();
        public SystemConfigList MySystemConfigList { get; set; } = new SystemConfigList();
        public RegisterDraftHelper.DraftFileModelJSON DraftFileModel { get; set; } = new RegisterDraftHelper.DraftFileModelJSON();
        public DGLCycleCutList CycleCutList { get; set; } = new DGLCycleCutList();
        /// <summary>
        /// ClearByCase drops this list when switching to a loan but keeps it for a credit card.
        /// </summary>
        public DGLPromotionZENVAROList PromotionZENVAROList { get; set; } = new DGLPromotionZENVAROList();
        public DGLSupCardPercentList SupCardPercentList { get; set; } = new DGLSupCardPercentList();

        /// <summary>
        /// Resets the application data to a fresh state. It leaves untouched the reference lists,
        /// OTPDateTime, Page3_1, ImageFileCurrent, StrValidCustomerProfile and the credit-card
        /// acceptance flags.
        /// </summary>
        public void Clear()
        {
            // Each page and profile object is replaced by a new instance rather than emptied. Any
            // view still holding a reference to an old page object keeps seeing the old values and
            // does not affect the new ones.
            Current.LatestSavePoint = 1;
            Current.ApplyType = DigitalLendingType.None;
            Current.Product = new DGLProductEntity();
 
            // Empty string rather than null, so the builders send "" for the draft fields after a
            // reset.
            Current.DraftId = "";
            // An empty entity rather than null, so null checks on CustomerProfile pass after a
            // reset. Its CustInfoBus and KycCustomer are whatever the entity's constructor leaves,
            // and the loan builder dereferences CustInfoBus directly.
            Current.CustomerProfile = new DGLCustomerProfileEntity();

            Current.IsNCBConsentModel = false;
            Current.NCBRefNo = "";
            Current.NCBTerms = "";
            // After this, both request builders throw until a new NCB reference time is stored.
            Current.NCBRefDateTime = null;
            Current.OTPRefNo = "";
            Current.OTPPassword = "";

            Current.ConfirmProfileData = new ConfirmProfileDataModel();

            Current.IsAcceptTerm = false;

            Current.Page0 = new RequestDocumentModelPage();
            Current.Page1 = new RegisterDetailModelPage1();
            Current.Page2 = new RegisterDetailModelPage2();
            Current.Page3 = new RegisterDetailModelPage3();
            Current.Page4 = new RegisterDetailModelPage4();
            Current.Page5 = new RegisterDetailModelPage5();
 
            Current.CreditCardRequestDocumentPage = new RegisterDetailModelCreditCardRequestDocumentPage();
            Current.CreditCardPage1 = new RegisterDetailModelCreditCardPage1();
            Current.CreditCardPage2 = new RegisterDetailModelCreditCardPage2();
            Current.CreditCardPage3 = new RegisterDetailModelCreditCardPage3();
            Current.CreditCardPage4 = new RegisterDetailModelCreditCardPage4();
            Current.CreditCardPage4_1 = new RegisterDetailModelCreditCardPage4_1();
            Current.CreditCardPage5 = new RegisterDetailModelCreditCardPage5();
            
            Current.IsLoanAcceptTermOfTcFlg = false;
            Current.IsLoanAcceptTermOfConsentCreditScoringFlg = false;
            Current.IsLoanAcceptTermOfConsentCrossSellFlg = false;
            Current.IsLoanAcceptTermOfEConsentFlg = false;
        }

        /// <summary>
        /// Clear runs before ClearNoSave, so both the application data and the cached lists end up
        /// fresh.
        /// </summary>
        public void ClearAll()
        {
            Clear();
            ClearNoSave();
        }

        /// <summary>
        /// Drops the cached lookup lists and draft data without touching the form pages.
        /// </summary>
        public void ClearNoSave()
        {
            // Each list is replaced by a new, empty instance, so code holding the old list object
            // keeps its old contents.
            Current.ResponseDataAddressList = new DGLProvinceList();
            Current.ResponseDataLovList = new DGLLovList();
            Current.ResponseDataBranchList = new DGLBranchList();
            Current.ResponseDraftDataList = new RegisterDraftHelper.DraftDataModel();
            Current.MyAccountList = new AccountList();
            Current.MyBankList = new BankList();
            Current.MySystemConfigList = new SystemConfigList();
            Current.DraftFileModel = new RegisterDraftHelper.DraftFileModelJSON();
            Current.CycleCutList = new DGLCycleCutList();
            Current.PromotionZENVAROList = new DGLPromotionZENVAROList();
            Current.SupCardPercentList = new DGLSupCardPercentList();
        }

        /// <summary>
        /// Both types drop the LOV, branch, account and bank lists. Loans also drop cycle-cut,
        /// promotion and supplementary-card lists. Address and draft data are kept, and any other
        /// type changes nothing.
        /// </summary>
        public void ClearByCase(DigitalLendingType applyType)
        { 
            // Only Loan and CreditCard are handled. For None or any other value, the method
            // returns without clearing anything.
            if (applyType == DigitalLendingType.Loan)
            {
                Current.ResponseDataLovList = new DGLLovList();
                Current.ResponseDataBranchList = new DGLBranchList();
                Current.MyAccountList = new AccountList();
                Current.MyBankList = new BankList();
                // These three resets apply to loans only. A credit-card switch keeps the
                // cycle-cut, promotion and supplementary-card lists already loaded.
                Current.CycleCutList = new DGLCycleCutList();
                Current.PromotionZENVAROList = new DGLPromotionZENVAROList();
                Current.SupCardPercentList = new DGLSupCardPercentList();
            }
            else if (applyType == DigitalLendingType.CreditCard)
            {
                Current.ResponseDataLovList = new DGLLovList();
                Current.ResponseDataBranchList = new DGLBranchList();
                Current.MyAccountList = new AccountList();
                Current.MyBankList = new BankList();
            }
        }

        /// <summary>
        /// Reads Current, not the instance it is called on. ConvertToConfirmProfileDataModel calls
        /// it before it builds the new confirm data, so the ID type seen there comes from the
        /// previous conversion. After Clear, ConfirmProfileData is a fresh model, and this returns
        /// true if its Extra_IdType starts out null.
        /// </summary>
        public bool IsIdTypeOfCitizenID
        {
            // A null DglLovId fails both comparisons and gives false, not the citizen-ID default
            // used when the whole ID type is missing.
            get
            {
                // With no ID type known yet, the customer is treated as holding a citizen ID. This
                // makes the ID number get citizen-ID formatting by default.
                if (RegisterDetailModel.Current == null || RegisterDetailModel.Current.ConfirmProfileData == null || RegisterDetailModel.Current.ConfirmProfileData.Extra_IdType == null)
                    return true;

                // Both the "1" and the "01" codes are accepted for the citizen ID type.
                return "1".Equals(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdType.DglLovId, StringComparison.OrdinalIgnoreCase) ||
                    "01".Equals(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdType.DglLovId, StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool IsIdTypeOfPass
        {
            get
            {
                // Unlike the citizen-ID check, a missing ID type means "not passport".
                if (RegisterDetailModel.Current == null || RegisterDetailModel.Current.ConfirmProfileData == null || RegisterDetailModel.Current.ConfirmProfileData.Extra_IdType == null)
                    return false;

                // Ordinal ignore-case comparison on the exact strings. "2" and "06" match, but
                // "02" or "6" do not, and a null DglLovId gives false.
                return "2".Equals(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdType.DglLovId, StringComparison.OrdinalIgnoreCase) ||
                    "06".Equals(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdType.DglLovId, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Checks the customer's own nationality from CustomerProfile. IsThaiOnly, by contrast,
        /// depends on the application type and product, and the ID-type checks read
        /// ConfirmProfileData instead.
        /// </summary>
        public bool IsThaiCustomerOfZENVARO
        {
            get
            {
                if (RegisterDetailModel.Current == null || RegisterDetailModel.Current.CustomerProfile == null || RegisterDetailModel.Current.CustomerProfile.Extra_Nationality == null)
                    return true;
                
                // A missing nationality is treated as Thai. The country code is trimmed and
                // compared without regard to case.
                return "TH".Equals(Helper.Trim(RegisterDetailModel.Current.CustomerProfile.Extra_Nationality.CountryCode), StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Reads Current rather than this instance. ConvertToConfirmProfileDataModel passes it to
        /// the date formatting of the birth date, and GetFullAddressZENVARO_Edit uses it to choose
        /// between the two sets of address labels.
        /// </summary>
        public bool IsThaiOnly
        {
            get
            {
                // Current is settable, so a null value is possible and is handled by falling
                // through to false.
                if (Current != null)
                {
                    // Every loan application is Thai-only, whatever the product.
                    if (Current.ApplyType == DigitalLendingType.Loan)
                    {
                        return true;
                    }
                    else if (Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        // Only credit-card products whose company code is exactly "ZENVARO"
                        // (case-sensitive) are Thai-only. A null product gives false.
                        return "ZENVARO".Equals(Current.Product?.CompanyCode);
                    }
                }

                // Reached when there is no current model or ApplyType is neither Loan nor
                // CreditCard.
                return false;
            }
        }

        /// <summary>
        /// Returns the first CashRe promotion for the card face whose amount range holds the
        /// amount, or null. A null or empty list gives null without searching, and a null cardFace
        /// argument matches nothing. A null CardFace on an entry reached before a match throws, and
        /// the catch logs the error and returns null. For example, an entry with range 5000 to
        /// 20000 matches 10000 but not 25000.
        /// </summary>
        public static DGLPromotionZENVAROEntity GetPromotionOfCashRe(DGLPromotionZENVAROList list, string cardFace, decimal amount)
        {
            DGLPromotionZENVAROEntity obj = null;
            try
            {
                if (list != null && list.Promotions != null && list.Promotions.Count > 0)
                {
                    // Only "CashRe" entries for this card face whose amount range covers the
                    // amount are considered.
                    obj = list.Promotions?.FirstOrDefault(o => {
                        // Both comparisons are invariant-culture and ignore case, so a LoanType of
                        // "cashre" or "CASHRE" also counts.
                        if (o.CardFace.Equals(cardFace, StringComparison.InvariantCultureIgnoreCase) && "CashRe".Equals(o.LoanType, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A missing MinAmount or MaxAmount counts as 0, so an entry without a
                            // maximum matches only amounts up to zero. The first matching entry in
                            // list order wins.
                            return amount >= (o.MinAmount ?? 0) && amount <= (o.MaxAmount ?? 0);
                        }
                        else
                        {
                            return false;
                        }
                    });
                }
            }
            catch (Exception ex) { Helper.DebugError(null, ex); }
            // Null both when nothing matched and when the search threw, so the caller cannot tell
            // the two cases apart.
            return obj;
        }

        /// <summary>
        /// Works like GetPromotionOfCashRe, but the entry must be a CashIns entry whose TotalTerm
        /// equals the term parsed from displayTotalTerm. For example, an entry with term 10 and
        /// range 1000 to 50000 matches 20000 when the parsed term is 10, but not when it is 12.
        /// </summary>
        public static DGLPromotionZENVAROEntity GetPromotionOfCashIns(DGLPromotionZENVAROList list, string cardFace, string displayTotalTerm, decimal amount)
        {
            DGLPromotionZENVAROEntity obj = null;
            try
            {
                if (list != null && list.Promotions != null && list.Promotions.Count > 0)
                {
                    // Parsed only after the list is known to be non-empty, inside the try. A parse
                    // failure that throws is logged, and null is returned.
                    var totalTerm = Helper.GetPromotionZENVAROOfTotalTermValue(displayTotalTerm);
                    obj = list.Promotions?.FirstOrDefault(o => {
                        // A null CardFace on any entry throws inside the lambda. The catch then
                        // logs it and null is returned.
                        if (o.CardFace.Equals(cardFace, StringComparison.InvariantCultureIgnoreCase) && "CashIns".Equals(o.LoanType, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (o.TotalTerm.HasValue)
                            {
                                // The displayed term text is parsed once, before the search. An
                                // entry with no TotalTerm never matches an instalment request.
                                if (o.TotalTerm.Value == totalTerm)
                                {
                                    return amount >= (o.MinAmount ?? 0) && amount <= (o.MaxAmount ?? 0);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    });

                }
            }
            catch (Exception ex) { Helper.DebugError(null, ex); }
            return obj;
        }

        public static PromotionZENVAROModel CalculatePromotion(DGLPromotionZENVAROEntity obj, decimal amount)
        {
            // Created before the try, so the method never returns null. When obj is null or a step
            // throws, this model is returned with only the fields set before the failure.
            PromotionZENVAROModel model = new PromotionZENVAROModel();
            try
            {
                if (obj != null)
                {
                    // The three nullable fields go through Helper conversions. The term has to
                    // come out above zero for any per-term amount to be computed.
                    int totalTerm = Helper.ObjToInt(obj.TotalTerm);
                    decimal interestRate = Helper.ObjToDecimal(obj.InterestRate);
                    decimal calulateRate = Helper.ObjToDecimal(obj.CalulateRate);
                    // Spreads interest and fee over the whole term on the original amount, then
                    // splits evenly. For example, amount 10000, interest 1, fee 0.5 and term 10
                    // give ((0.015 × 10 × 10000) + 10000) / 10 = 1150 per term. A zero or missing
                    // term yields zero instead of dividing by zero.
                    decimal amountPerTerm = totalTerm > 0 ? (((interestRate + calulateRate) / 100M) * totalTerm * amount + amount) / totalTerm : decimal.Zero;

                    // Midpoint values round away from zero, so a per-term amount of 1150.005
                    // becomes 1150.01 rather than the banker's-rounding 1150.00.
                    model.AmountPerTerm = Math.Round(amountPerTerm, 2, MidpointRounding.AwayFromZero);
                    model.PercentOfInterest = interestRate;
                    model.PercentOfFee = calulateRate;
                    // The first instalment is the same rounded per-term figure. Both fields are
                    // then floored at zero separately below.
                    model.Installment1Amount = model.AmountPerTerm;
                    // Total interest over all terms on the original amount. For example, 1% × 10 ×
                    // 10000 = 1000, rounded half away from zero to 2 places.
                    decimal AmountOfInterest1 = ((interestRate / 100M) * totalTerm * amount);
                    model.Interest1Amount = Math.Round(AmountOfInterest1, 2, MidpointRounding.AwayFromZero);
                    // Total fee over all terms, worked the same way as interest. For example, 0.5%
                    // × 10 × 10000 = 500.
                    decimal AmountOfCuc1 = ((calulateRate / 100M) * totalTerm * amount);
                    model.Cuc1Amount = Math.Round(AmountOfCuc1, 2, MidpointRounding.AwayFromZero);

                    // Negative rates or amounts are floored at zero, so the request never carries
                    // a negative figure.
                    model.AmountPerTerm = model.AmountPerTerm > decimal.Zero ? model.AmountPerTerm : decimal.Zero;
                    model.PercentOfInterest = model.PercentOfInterest > decimal.Zero ? model.PercentOfInterest : decimal.Zero;
                    model.PercentOfFee = model.PercentOfFee > decimal.Zero ? model.PercentOfFee : decimal.Zero;
                    model.Interest1Amount = model.Interest1Amount > decimal.Zero ? model.Interest1Amount : decimal.Zero;
                    model.Installment1Amount = model.Installment1Amount > decimal.Zero ? model.Installment1Amount : decimal.Zero;
                    model.Cuc1Amount = model.Cuc1Amount > decimal.Zero ? model.Cuc1Amount : decimal.Zero;

                }
            }
            catch (Exception ex) { Helper.DebugError(null, ex); }
            // Interest and fee totals use the same term and amount as the per-term figure. For the
            // example above, the request gets 1000.00 interest, 500.00 fee and 1150.00 per
            // instalment.
            return model;
        }

        /// <summary>
        /// Builds the confirm-profile view from CustomerProfile. As a side effect, it seeds blank
        /// email and phone fields on Page1 and CreditCardPage1. Any exception is logged, and an
        /// empty model is returned.
        /// </summary>
        public static ConfirmProfileDataModel ConvertToConfirmProfileDataModel(RegisterDetailModel registerObj)
        {
            try
            {
                // Under this flag, a missing profile is filled from the settings profile and
                // written back to Current. Later steps then read the same object.
                if (Helper.IsFixTestMyDeviceGUID)
                {
                    // The profile is replaced only when it or its CustInfoBus is missing. A
                    // profile that already has CustInfoBus keeps its own data under the flag.
                    if (registerObj.CustomerProfile == null || registerObj.CustomerProfile.CustInfoBus == null)
                    {
                        registerObj.CustomerProfile = new DGLCustomerProfileEntity();
                        registerObj.CustomerProfile.CustInfoBus = PrinoMex.Current.CustomerProfile;
                    }
                    // Current is pointed at registerObj's profile object. When registerObj is not
                    // Current, the two models then share one profile, and later writes through
                    // Current change registerObj too.
                    RegisterDetailModel.Current.CustomerProfile = registerObj.CustomerProfile;

                }

                // A null CustomerProfile throws on the next lines and ends in the catch with an
                // empty model.
                var custObj = registerObj.CustomerProfile;
                // The birth date is parsed as dd/MM/yyyy in the English culture. An unparsable
                // value leaves dob empty, and DataBirthDate is then "".
                var dob = Helper.StrToDateTime(custObj.Extra_DateOfBirth, "dd/MM/yyyy", Helper.CultureInfoEng);
                // Only citizen IDs get the citizen-ID formatting. Other ID types keep the trimmed
                // raw number.
                var idNo = registerObj.IsIdTypeOfCitizenID ? Helper.FormatCitizenID(Helper.Trim(custObj.Extra_IdNo)) : Helper.Trim(custObj.Extra_IdNo);
                // Fields named Data hold display text, and fields named Extra hold the underlying
                // values. Gender and nationality text come from NameDisplay and are null when the
                // entity is missing. DataIdNumber takes the formatted number, while Extra_IdNo
                // keeps the raw, untrimmed one.
                ConfirmProfileDataModel profile = new ConfirmProfileDataModel()
                {
                    DataNameTh = custObj.Extra_FullNameTH,
                    DataNameEn = custObj.Extra_FullNameEN,
                    DataBirthDate = dob.HasValue ? dob.Value.ToDateStringFormat((int)DateFormatType.Normal, Current?.IsThaiOnly) : "",
                    DataIdNumber = idNo,
                    DataGender = custObj.Extra_Gender?.NameDisplay,
                    DataNationality = custObj.Extra_Nationality?.NameDisplay,
                    DataImgPath = custObj.CustInfoBus?.ProfileImageBase,
                    Extra_BirthDate = dob,
                    Extra_IdNo = custObj.Extra_IdNo,
                    Extra_IdType = custObj.Extra_IdType,
                    Extra_Gender = custObj.Extra_Gender,
                    Extra_Nationality = custObj.Extra_Nationality,
                    Extra_MobliePhoneNumber = SelectOptionModel.FixReplaceDisplay(custObj.ZENVARO_Mobile_No)
                };
                // Extra_Age is set only when the birth date parsed. Otherwise it keeps the model's
                // default.
                if (dob.HasValue)
                {
                    profile.Extra_Age = new Services.Age(dob.Value);
                }
                // KYC names take priority over the bus profile. The English prefix is left blank
                // on this path.
                if (custObj.KycCustomer != null)
                {
                    // On the KYC path, the mobile number stays the one taken from
                    // ZENVARO_Mobile_No in the initializer.
                    profile.Extra_Email = custObj.KycCustomer.EmailAddress;
                    profile.Extra_PrefixTh = custObj.KycCustomer.TitleName;
                    profile.Extra_FirstNameTh = custObj.KycCustomer.FirstNameTH;
                    profile.Extra_LastNameTh = custObj.KycCustomer.LastNameTH;
                    profile.Extra_PrefixEn = "";
                    profile.Extra_FirstNameEn = custObj.KycCustomer.FirstNameEN;
                    profile.Extra_LastNameEn = custObj.KycCustomer.LastNameEN;

                }
                else
                {
                    // Without KYC, CustInfoBus is read directly, so it must not be null here. The
                    // mobile number from the bus profile replaces the one set in the initializer.
                    profile.Extra_Email = custObj.CustInfoBus.Email;
                    profile.Extra_MobliePhoneNumber = SelectOptionModel.FixReplaceDisplay(custObj.CustInfoBus.MobileNoOTP);
                    profile.Extra_PrefixTh = custObj.CustInfoBus.PrefixTH;
                    profile.Extra_FirstNameTh = custObj.CustInfoBus.FirstNameTH;
                    profile.Extra_LastNameTh = custObj.CustInfoBus.LastNameTH;
                    profile.Extra_PrefixEn = custObj.CustInfoBus.PrefixEN;
                    profile.Extra_FirstNameEn = custObj.CustInfoBus.FirstNameEN;
                    profile.Extra_LastNameEn = custObj.CustInfoBus.LastNameEN;

                }
                // Home and office phones are copied only when a KYC record exists.
                if (custObj.KycCustomer != null && custObj.ZENVARO_Home_Phone != null) {
                    profile.Extra_Home_Phone = custObj.ZENVARO_Home_Phone.TelNo.GetValueOrDefault("");
                    profile.Extra_Home_Phone_Ex = custObj.ZENVARO_Home_Phone.TelExtNo.GetValueOrDefault("");
                }
                if (custObj.KycCustomer != null && custObj.ZENVARO_Office_Phone != null)
                {
                    profile.Extra_Office_Phone = custObj.ZENVARO_Office_Phone.TelNo.GetValueOrDefault("");
                    profile.Extra_Office_Phone_Ex = custObj.ZENVARO_Office_Phone.TelExtNo.GetValueOrDefault("");
                }
                // Logged before the skip-profile override below, so this entry shows the values
                // before any fixed test data is applied.
                Helper.PrintDebugJSON(" >>  ConvertToConfirmProfileDataModel !!", profile);
                // Under this flag, a credit-card application without KYC gets its names and ID
                // from CustInfoBus. It also gets a fixed gender, a fixed nationality and a built
                // KYC record written into Current.CustomerProfile. A missing DOB is set to a fixed
                // date.
                if (Helper.IsFixTestMyDeviceGUID_SkipProfile)
                {
                    // Reads come from custObj, but writes go to Current.CustomerProfile. They are
                    // the same object when registerObj is Current or when the first flag block has
                    // run. Otherwise, the writes land on a different profile.
                    if (Current.ApplyType == DigitalLendingType.CreditCard && custObj.KycCustomer == null)
                    {

                        // Takes CitizenID from CustInfoBus for the raw ID. DataIdNumber keeps the
                        // value formatted earlier from the profile's own ID.
                        profile.Extra_IdNo = custObj.CustInfoBus.CitizenID;
                        profile.Extra_PrefixTh = custObj.CustInfoBus.PrefixTH;
                        profile.Extra_FirstNameTh = custObj.CustInfoBus.FirstNameTH;
                        profile.Extra_LastNameTh = custObj.CustInfoBus.LastNameTH;
                        profile.Extra_PrefixEn = custObj.CustInfoBus.PrefixEN;
                        profile.Extra_FirstNameEn = custObj.CustInfoBus.FirstNameEN;
                        profile.Extra_LastNameEn = custObj.CustInfoBus.LastNameEN;
                        // Both branches store a DOB on Current's bus profile and copy it into
                        // Extra_BirthDate and DataBirthDate. Extra_Age stays whatever was computed
                        // from the earlier parsed date.
                        if (custObj.CustInfoBus.DOB.HasValue == false)
                        {
                            Current.CustomerProfile.CustInfoBus.DOB = Helper.ParseTimestamp("1990-12-12");
                            profile.Extra_BirthDate = Current.CustomerProfile.CustInfoBus.DOB;
                            profile.DataBirthDate = profile.Extra_BirthDate.Value.ToDateStringFormat((int)DateFormatType.Normal, Current?.IsThaiOnly);
                        }
                        else
                        {
                            // When custObj and Current.CustomerProfile are the same object, this
                            // copies the value onto itself.
                            Current.CustomerProfile.CustInfoBus.DOB = custObj.CustInfoBus.DOB;
                            profile.Extra_BirthDate = Current.CustomerProfile.CustInfoBus.DOB;
                            profile.DataBirthDate = profile.Extra_BirthDate.Value.ToDateStringFormat((int)DateFormatType.Normal, Current?.IsThaiOnly);
                        }
                        // Prefix and first name are joined without a space. Only the last name is
                        // separated by a space.
                        string full_nameth;
                        // For example, prefix "P", first name "F" and last name "L" give "PF L". A
                        // null part adds nothing, because concatenating null gives an empty
                        // string.
                        full_nameth = profile.Extra_PrefixTh;
                        full_nameth += profile.Extra_FirstNameTh;
                        full_nameth += " ";
                        full_nameth += profile.Extra_LastNameTh;
                        string full_nameeng;
                        full_nameeng = profile.Extra_PrefixEn;
                        full_nameeng += profile.Extra_FirstNameEn;
                        full_nameeng += " ";
                        full_nameeng += profile.Extra_LastNameEn;
                        // Updates the stored profile's full names and ID. DataNameTh and
                        // DataNameEn on the returned profile keep the names read from custObj
                        // before this block.
                        Current.CustomerProfile.Extra_FullNameTH = full_nameth;
                        Current.CustomerProfile.Extra_FullNameEN = full_nameeng;
                        Current.CustomerProfile.Extra_IdNo = profile.Extra_IdNo;
                        // Fixed gender and nationality entities replace the profile's own.
                        // profile.Extra_Nationality still holds the entity taken from custObj
                        // earlier, so DataNationality and Extra_Nationality can disagree.
                        Current.CustomerProfile.Extra_Gender = new DGLLovEntity() { DglLovId = "1", NameEn = "Male", NameTh = "ชาย" };
                        Current.CustomerProfile.Extra_Nationality = new DGLNationalityEntity() { NationalityCode = "001", CountryCode = "TH", NameTh = "ไทย", NameEn = "Thai" };
                        profile.Extra_Gender = Current.CustomerProfile.Extra_Gender;
                        // This reads custObj's gender, which may still be the old value, while
                        // Extra_Gender above takes the fixed one.
                        profile.DataGender = custObj.Extra_Gender?.NameDisplay;
                        profile.DataNationality = Current.CustomerProfile.Extra_Nationality.NameDisplay;
                        // Always true here, because the enclosing test already required
                        // custObj.KycCustomer to be null, and nothing in between changes custObj's
                        // KYC record.
                        if (custObj.KycCustomer == null)
                        {
                            // Nationality reads profile.Extra_Nationality, which is still the
                            // pre-override entity. When that entity is null, the access throws,
                            // and the method returns an empty model through the catch. The two
                            // built addresses use types C and O, the keys GetKYCAddress looks up,
                            // so later address lookups find them.
                            Current.CustomerProfile.KycCustomer = new DGLKYCCustomerEntity()
                            {
                                TitleName = profile.Extra_PrefixTh,
                                FirstNameTH = profile.Extra_FirstNameTh,
                                LastNameTH = profile.Extra_LastNameTh,
                                FirstNameEN = profile.Extra_FirstNameEn,
                                LastNameEN = profile.Extra_LastNameEn,
                                BirthDate = profile.Extra_BirthDate,
                                Gender = Gender.Male,
                                Nationality = profile.Extra_Nationality.CountryCode,
                                CitizenID = profile.Extra_IdNo,
                                IDType = IDTypeZENVARO.ID_Card,
                                MailingAddress = MailingAddressZENVARO.Current,
                                EmailAddress = "tester@example.com",
                                EligibleReferIncomeFlag = false,
                                IncomeType = "",
                                Addresses = new DGLKYCAddressList()
                                {
                                    Address = new List<DGLKYCAddressEntity>() {
                                        new DGLKYCAddressEntity()
                                        {
                                            AddressType = "C",
                                            CompanyName = "Fix Test My Company ic",
                                            AddressLine1 = "Fix Test 123 ซอยทดสอบ 1",
                                            AddressLine2 = "แขวงทดสอบ",
                                            AddressLine3 = "เขตทดสอบ กรุงเทพมหานคร",
                                            ZipCode = "10160",
                                        },
                                        new DGLKYCAddressEntity()
                                        {
                                            AddressType = "O",
                                            CompanyName = "Fix Test My Company ic",
                                            AddressLine1 = "Fix Test 999 ซอยทดสอบ 9",
                                            AddressLine2 = "แขวงทดสอบ",
                                            AddressLine3 = "เขตทดสอบ กรุงเทพมหานคร",
                                            ZipCode = "10900",
                                        }
                                    }
                                }
                            };
                        }

                    }
                    // This second log shows the profile after the fixed test values are applied.
                    // It runs whenever the flag is set, even if the inner branch did not.
                    Helper.PrintDebugJSON(" * >>[Fix Test]  ConvertToConfirmProfileDataModel !!", profile);
                }

                // Only blank fields are filled, so values the user already typed survive repeated
                // conversions.
                if (Helper.IsNoValue(Current.Page1.Email))
                {
                    // The email comes from KYC when a KYC record exists and from the bus profile
                    // otherwise, following the branch chosen above.
                    Current.Page1.Email = profile.Extra_Email;
                }
                if (Helper.IsNoValue(Current.Page1.PhoneNumber))
                {
                    Current.Page1.PhoneNumber = SelectOptionModel.FixReplaceDisplay(profile.Extra_MobliePhoneNumber);
                }
                if (Helper.IsNoValue(Current.CreditCardPage1.Email))
                {
                    Current.CreditCardPage1.Email = profile.Extra_Email;
                }
                if (Helper.IsNoValue(Current.CreditCardPage1.MobliePhoneNumber))
                {
                    Current.CreditCardPage1.MobliePhoneNumber = SelectOptionModel.FixReplaceDisplay(profile.Extra_MobliePhoneNumber);
                }
                // The result is not stored here. The caller decides whether to assign it to
                // ConfirmProfileData, which the validation below reads.
                return profile;
            }
            catch (Exception ex){ Helper.DebugError(null, ex);  return new ConfirmProfileDataModel();}
        }

        /// <summary>
        /// Returns whether the confirm-profile data has what the chosen product needs. The numbered
        /// error text is left in Current.StrValidCustomerProfile. Any exception counts as invalid.
        /// </summary>
        public static bool IsValidCustomerProfile(RegisterDetailModel registerObj)
        {
            // Messages are collected in check order, and that order sets the numbering the user
            // sees.
            List<string> errMsg = new List<string>();
            try
            {
                // Cleared first so an early return does not leave an earlier message showing.
                Current.StrValidCustomerProfile = "";
                var type = registerObj.ApplyType;
                var profileObj = registerObj.ConfirmProfileData;
                // A null confirm model returns false with an empty message, the same outcome as an
                // unknown application type.
                if (profileObj == null) return false;
                // A null CustomerProfile throws here and is reported as invalid through the catch.
                bool hasKycCustomer = registerObj.CustomerProfile.KycCustomer != null;
                bool validFlg = true;
                if (type == DigitalLendingType.Loan)
                {
                    // Each check appends its own message without stopping. A profile missing
                    // several fields reports all of them in one list.
                    if (Helper.IsNoValue(profileObj.Extra_FirstNameTh)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_th_firstname); }
                    if (Helper.IsNoValue(profileObj.Extra_LastNameTh)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_th_lastname); }
                    // English names and gender are required only when there is no KYC record. With
                    // KYC they come from later form pages.
                    if (hasKycCustomer == false && Helper.IsNoValue(profileObj.Extra_FirstNameEn)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_en_firstname); }
                    if (hasKycCustomer == false && Helper.IsNoValue(profileObj.Extra_LastNameEn)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_en_lastname); }
                    if (profileObj.Extra_BirthDate.HasValue == false) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_dateofbirth); }
                    if (Helper.IsNoValue(profileObj.Extra_IdNo)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_idnumber); }
                    if (hasKycCustomer == false && profileObj.Extra_Gender == null) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_sex); }
                    // Nationality is checked in two steps, so a missing entity and a non-TH code
                    // give different messages. A null CountryCode fails the TH test.
                    if (profileObj.Extra_Nationality == null) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_nationality); }
                    else if ("TH".Equals(profileObj.Extra_Nationality.CountryCode, StringComparison.OrdinalIgnoreCase) == false) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_ploan_nationality_th); }
                }
                else if (type == DigitalLendingType.CreditCard)
                {
                    // Same checks as for loans, with credit-card message texts. The one difference
                    // is that nationality only has to be present, and any country passes.
                    if (Helper.IsNoValue(profileObj.Extra_FirstNameTh)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_th_firstname); }
                    if (Helper.IsNoValue(profileObj.Extra_LastNameTh)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_th_lastname); }
                    if (hasKycCustomer == false && Helper.IsNoValue(profileObj.Extra_FirstNameEn)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_en_firstname); }
                    if (hasKycCustomer == false && Helper.IsNoValue(profileObj.Extra_LastNameEn)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_en_lastname); }
                    if (profileObj.Extra_BirthDate.HasValue == false) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_dateofbirth); }
                    if (Helper.IsNoValue(profileObj.Extra_IdNo)) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_idnumber); }
                    if (hasKycCustomer == false && profileObj.Extra_Gender == null) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_sex); }
                    if (profileObj.Extra_Nationality == null) { validFlg = false; errMsg.Add(DigitalLendingResources.invalid_profile_credit_nationality); }
                }
                else
                {
                    // Any other application type is invalid and produces no message.
                    validFlg = false;
                }
                // validFlg and the message list move together, except for an unknown type, where
                // the result is false but the text stays empty.
                Current.StrValidCustomerProfile = "";
                for (int i = 0; i < errMsg.Count; i++)
                {
                    // Builds a numbered list such as "1. a\n2. b", with no trailing newline.
                    Current.StrValidCustomerProfile += (i + 1).ToString() + ". " + errMsg[i];
                    if (i + 1 < errMsg.Count)
                        Current.StrValidCustomerProfile += "\n";
                }
                return validFlg;
            }
            catch (Exception ex) { Helper.DebugError(null, ex); return false;  }
        }

        /// <summary>
        /// Finds the company whose product list holds a card with this org, logo and type. It
        /// searches product groups 1 and 2 and returns null when nothing matches.
        /// </summary>
        public static async Task<DGLProductCompanyEntity> GetCallCenterContactAsync(string orgID, string logo, string cardType)
        {
            // The result stays null when no company matches or when a later step throws and is
            // logged.
            DGLProductCompanyEntity comObj = null;
            try
            {
                var dglInfo = new List<DGLProductCompanyEntity>();
                try
                {
                    // Each group is fetched on its own. A failure or a null result in one is
                    // swallowed, and the other group is still searched.
                    var res1 = await PrinoMex.Current.Connection.DigitalLending_ListAllProduct(1);
                    dglInfo.AddRange(res1.ProductCompany);
                }
                catch {; }
                try
                {
                    var res2 = await PrinoMex.Current.Connection.DigitalLending_ListAllProduct(2);
                    dglInfo.AddRange(res2.ProductCompany);
                }
                catch {; }
                // Companies without a product list are skipped, not treated as errors.
                foreach (var com in dglInfo)
                {
                    if (com.Products != null && com.Products.Product != null)
                    {
                        bool chkFlg = false;
                        // chkFlg is overwritten for each product. Because the loop breaks on the
                        // first match, chkFlg is true after the loop only when a match was found.
                        foreach (var pro in com.Products.Product)
                        {
                            // All three fields must match after trimming, without regard to case.
                            // The first company containing such a product wins.
                            chkFlg = Helper.Trim(pro.CardOrg).Equals(Helper.Trim(orgID), StringComparison.OrdinalIgnoreCase) &&
                                     Helper.Trim(pro.CardLogo).Equals(Helper.Trim(logo), StringComparison.OrdinalIgnoreCase) &&
                                     Helper.Trim(pro.CardType).Equals(Helper.Trim(cardType), StringComparison.OrdinalIgnoreCase);
                            if (chkFlg) break;
                        }
                        if (chkFlg)
                        {
                            comObj = com; break;
                        }
                    }
                }
            }
            catch (Exception ex){ Helper.DebugError(null, ex);  }
            return comObj;
        }

        /// <summary>
        /// Returns the first KYC address of the given type, compared without regard to case, or
        /// null when there is no KYC or no such address.
        /// </summary>
        public static DGLKYCAddressEntity GetKYCAddress(RegisterDetailModel registerObj, string addressType)
        {
            // Stays null when there is no KYC record, no address list or no address of that type.
            DGLKYCAddressEntity obj = null;
            try
            {
                // CustomerProfile itself is not checked. A null profile throws, and null is
                // returned through the catch.
                if (registerObj.CustomerProfile.KycCustomer != null && registerObj.CustomerProfile.KycCustomer.Addresses != null && registerObj.CustomerProfile.KycCustomer.Addresses.Address != null)
                {
                    // A null AddressType on an earlier entry throws, and null is returned through
                    // the catch.
                    obj = registerObj.CustomerProfile.KycCustomer.Addresses.Address.FirstOrDefault(o => o.AddressType.Equals(addressType, StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (Exception ex) { Helper.DebugError(null, ex); }
            return obj;
        }

        /// <summary>
        /// Joins the three address lines, each followed by a newline, and puts the zip code last.
        /// When the zip code is empty, a trailing newline remains.
        /// </summary>
        public static string GetFullAddressZENVARO(DGLKYCAddressEntity addrr)
        {
            try
            {
                string rsTxt = "";
                if (addrr != null)
                {
                    if (Helper.IsNoValue(addrr.AddressLine1) == false) rsTxt += Helper.Trim(addrr.AddressLine1) + "\n";
                    if (Helper.IsNoValue(addrr.AddressLine2) == false) rsTxt += Helper.Trim(addrr.AddressLine2) + "\n";
                    if (Helper.IsNoValue(addrr.AddressLine3) == false) rsTxt += Helper.Trim(addrr.AddressLine3) + "\n";
                    if (Helper.IsNoValue(addrr.ZipCode) == false) rsTxt += Helper.Trim(addrr.ZipCode);
                }
                return rsTxt;
            }
            catch (Exception ex) { Helper.DebugError(null, ex); return ""; }
        }

        /// <summary>
        /// Formats an edited credit-card address as three groups separated by two spaces. The first
        /// holds number, village, floor and soi; the second holds moo and road; the third holds
        /// sub-district, district, province and zip. Empty groups are dropped.
        /// </summary>
        public static string GetFullAddressZENVARO_Edit(string addressNumber, string addressGroup, string addressVillage, string addressFloor, string addressSoi, string addressRoad, SelectOptionModel subDistrictOption, SelectOptionModel districtOption, SelectOptionModel provinceOption, SelectOptionModel zipCodeOption)
        {
            // A null Current makes the property read throw, and the catch returns "".
            try
            {
                // Labels come from the Thai-only resource set when the current product is
                // Thai-only, and from the general set otherwise.
                bool IsThaiOnly = Current.IsThaiOnly;
                string tmpAddress = "";
                if (!Helper.IsNoValue(addressNumber))
                    tmpAddress += Helper.Trim(addressNumber);
                if (!Helper.IsNoValue(addressVillage))
                    tmpAddress += " " + Helper.Trim(addressVillage);
                if (!Helper.IsNoValue(addressFloor))
                    tmpAddress += " " + (IsThaiOnly ? DigitalLendingCreditCardResources.registerdetail_addresspage_floor_thaionly : DigitalLendingCreditCardResources.registerdetail_addresspage_floor) + " " + Helper.Trim(addressFloor);
                if (!Helper.IsNoValue(addressSoi))
                    tmpAddress += " " + (IsThaiOnly ? DigitalLendingCreditCardResources.registerdetail_addresspage_alley_thaionly : DigitalLendingCreditCardResources.registerdetail_addresspage_alley) + " " + Helper.Trim(addressSoi);
                // The trim removes the leading space left when there is no house number. For
                // example, village "V" alone gives " V" before the trim and "V" after.
                tmpAddress = Helper.Trim(tmpAddress);
                string tmpRoad = "";
                if (!Helper.IsNoValue(addressGroup))
                    tmpRoad += " " + (IsThaiOnly ? DigitalLendingCreditCardResources.registerdetail_addresspage_group_thaionly : DigitalLendingCreditCardResources.registerdetail_addresspage_group) + " " + Helper.Trim(addressGroup);
                if (!Helper.IsNoValue(addressRoad))
                    tmpRoad += " " + (IsThaiOnly ? DigitalLendingCreditCardResources.registerdetail_addresspage_road_thaionly : DigitalLendingCreditCardResources.registerdetail_addresspage_road) + " " + Helper.Trim(addressRoad);
                tmpRoad = Helper.Trim(tmpRoad);
                string tmpArea = "";
                // Options that IsOptionOfNullOrPleaseSelect rejects are left out. The zip code is
                // appended without a label.
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(subDistrictOption))
                    tmpArea += " " + (IsThaiOnly ? DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict_thaionly : DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict) + " " + Helper.Trim(subDistrictOption.NameDisplay);
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(districtOption))
                    tmpArea += " " + (IsThaiOnly ? DigitalLendingCreditCardResources.registerdetail_addresspage_district_thaionly : DigitalLendingCreditCardResources.registerdetail_addresspage_district) + " " + Helper.Trim(districtOption.NameDisplay);
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(provinceOption))
                    tmpArea += " " + (IsThaiOnly ? DigitalLendingCreditCardResources.registerdetail_addresspage_province_thaionly : DigitalLendingCreditCardResources.registerdetail_addresspage_province) + " " + Helper.Trim(provinceOption.NameDisplay);
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(zipCodeOption))
                    tmpArea += " " + Helper.Trim(zipCodeOption.NameDisplay);
                tmpArea = Helper.Trim(tmpArea);
                // For example, the number "12" with only a road and a province set gives "12
                // <road label> X  <province label> Y".
                return tmpAddress + (!Helper.IsNoValue(tmpRoad) ? "  " + tmpRoad : "") + (!Helper.IsNoValue(tmpArea) ? "  " + tmpArea : "");
            }
            catch (Exception ex) { Helper.DebugError(null, ex); return ""; }
        }

        /// <summary>
        /// Same layout as the credit-card version, but always uses the loan resource labels.
        /// </summary>
        public static string GetFullAddressPLoan(string addressNumber, string addressGroup, string addressVillage, string addressFloor, string addressSoi, string addressRoad, SelectOptionModel subDistrictOption, SelectOptionModel districtOption, SelectOptionModel provinceOption, SelectOptionModel zipCodeOption)
        {
            try
            {
                // Builds the same three groups as the credit-card version. It does not read
                // Current, so it works without a current model.
                string tmpAddress = "";
                if (!Helper.IsNoValue(addressNumber))
                    tmpAddress += Helper.Trim(addressNumber);
                if (!Helper.IsNoValue(addressVillage))
                    tmpAddress += " " + Helper.Trim(addressVillage);
                if (!Helper.IsNoValue(addressFloor))
                    tmpAddress += " " + DigitalLendingResources.register_detail_address_floor_title + " " + Helper.Trim(addressFloor);
                if (!Helper.IsNoValue(addressSoi))
                    tmpAddress += " " + DigitalLendingResources.register_detail_address_alley_title + " " + Helper.Trim(addressSoi);
                tmpAddress = Helper.Trim(tmpAddress);
                string tmpRoad = "";
                if (!Helper.IsNoValue(addressGroup))
                    tmpRoad += " " + DigitalLendingResources.register_detail_address_group_title + " " + Helper.Trim(addressGroup);
                if (!Helper.IsNoValue(addressRoad))
                    tmpRoad += " " + DigitalLendingResources.register_detail_address_road_title + " " + Helper.Trim(addressRoad);
                tmpRoad = Helper.Trim(tmpRoad);
                string tmpArea = "";
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(subDistrictOption))
                    tmpArea += " " + DigitalLendingResources.register_detail_address_canton_title + " " + Helper.Trim(subDistrictOption.NameDisplay);
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(districtOption))
                    tmpArea += " " + DigitalLendingResources.register_detail_address_district_title + " " + Helper.Trim(districtOption.NameDisplay);
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(provinceOption))
                    tmpArea += " " + DigitalLendingResources.register_detail_address_province_title + " " + Helper.Trim(provinceOption.NameDisplay);
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(zipCodeOption))
                    tmpArea += " " + Helper.Trim(zipCodeOption.NameDisplay);
                tmpArea = Helper.Trim(tmpArea);
                // Each group is added with two leading spaces only when it is non-empty, and the
                // first group gets no separator. With only the area group set, the result begins
                // with those two spaces, for example "  <subdistrict label> S ...". The
                // credit-card version behaves the same way.
                return tmpAddress + (!Helper.IsNoValue(tmpRoad) ? "  " + tmpRoad : "") + (!Helper.IsNoValue(tmpArea) ? "  " + tmpArea : "");
            }
            catch (Exception ex) { Helper.DebugError(null, ex); return ""; }
        }

        /// <summary>
        /// The mailing address comes from the office page when mailing goes to the office, and from
        /// the current-address page otherwise.
        /// </summary>
        public static string GetAddressSendDocumentOfPLoan(RegisterDetailModel model)
        {
            // Reads the pages of the model passed in, unlike the credit-card version. Both calls
            // pass the same ten fields in the same order, so a change to the address layout has to
            // be made in both.
            if (model.Page3.IsMailingAddressAtOffice)
                return GetFullAddressPLoan(
                                model.Page3.AddressNumber, model.Page3.AddressGroup, model.Page3.AddressVillage,
                                model.Page3.AddressFloor, model.Page3.AddressSoi, model.Page3.AddressRoad,
                                model.Page3.SubDistrictOption, model.Page3.DistrictOption, model.Page3.ProvinceOption,
                                model.Page3.ZipCodeOption);
            else
                return GetFullAddressPLoan(
                                model.Page2.AddressNumber, model.Page2.AddressGroup, model.Page2.AddressVillage,
                                model.Page2.AddressFloor, model.Page2.AddressSoi, model.Page2.AddressRoad,
                                model.Page2.SubDistrictOption, model.Page2.DistrictOption, model.Page2.ProvinceOption,
                                model.Page2.ZipCodeOption);
        }

        /// <summary>
        /// An address whose province was never chosen counts as unedited, so the KYC address is
        /// shown instead. It reads Current rather than the model passed in.
        /// </summary>
        public static string GetAddressSendDocumentOfZENVARO(RegisterDetailModel model)
        {
            if (model.CreditCardPage3.IsMailingAddressAtOffice)
            {
                // An office page with no province falls back to the type O KYC address formatted
                // by GetFullAddressZENVARO. That text is "" when no such address exists. An edited
                // page returns its own FormatFullAddressEdit text.
                if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(Current.CreditCardPage3.ProvinceOption))
                    return GetFullAddressZENVARO(GetKYCAddress(Current, "O"));
                else
                    return Current.CreditCardPage3.FormatFullAddressEdit;
            }
            else
            {
                if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(Current.CreditCardPage2.ProvinceOption))
                    return GetFullAddressZENVARO(GetKYCAddress(Current, "C"));
                else
                    return Current.CreditCardPage2.FormatFullAddressEdit;
            }
        }

        /// <summary>
        /// Builds the loan submission. CustomerProfile.CustInfoBus,
        /// ConfirmProfileData.Extra_BirthDate and NCBRefDateTime must all be set. Nothing here
        /// catches a missing one.
        /// </summary>
        public static DGLRequestLoanTempEntity GetDGLRequestLoanTempEntity(RegisterDetailModel model)
        {
            // CustInfoBus is dereferenced without a check, so a profile lacking it throws here
            // before anything is built.
            string cifNo = Helper.Trim(model.CustomerProfile.CustInfoBus.CIFID);
            // Falls back to the logged-in settings profile's CIF when the applicant profile has
            // none.
            cifNo = Helper.IsNoValue(cifNo) ? Helper.Trim(PrinoMex.Current.CustomerProfile.CIFID) : cifNo;
            // The Loan and Personal lists start empty and are filled below in order: one loan
            // entry, then personal entries of types A, R and T. BranchNo is "0" unless signing at
            // a branch with a chosen branch option. Account numbers and the bank code fall back to
            // "".
            var requestObj = new DGLRequestLoanTempEntity()
            {
                CifNo = cifNo,
                TranCode = "",
                CitizenID = SelectOptionModel.FixReplaceDisplay(model.CustomerProfile.Extra_IdNo),
                BranchNo = (model.Page4.IsSignAtBankBranch && model.Page4.BankBranchOption != null) ? model.Page4.BankBranchOption.Value : "0",
                AccountNo = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page0.AccountReceiveNumberOption) ? SelectOptionModel.FixReplaceDisplay(model.Page0.AccountReceiveNumberOption.Value) : "",
                DebitAccountNo = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page0.AccountDeductedNumberOption) ? SelectOptionModel.FixReplaceDisplay(model.Page0.AccountDeductedNumberOption.Value) : "",
                BankCode = model.Page0.BankReceive != null ? Helper.Trim(model.Page0.BankReceive.BankCode) : "",
                NCBEconsentRef = model.NCBRefNo,
                DGLProductID = model.Product.ProductId.ToString("#0"),
                DGLProductName = model.Product.NameDisplay,
                ReferenceID = new DGLRequestLoan_GetReferenceTempEntity()
                {
                    SP1 = "", SP2 = "", SP3 = "", SP4 = "", SP5 = "", SP6 = "", SP7 = "", SP8 = "", SP9 = "", SP10 = "",
                },
                CreateApp = new DGLRequestLoan_CreateAppTempEntity()
                {
                    Loan = new List<LoanObjectTemp>(),
                    Personal = new List<PersonalObjectTemp>(),
                    LeadDSA = model.Page4.IsSignAtMessenger ? "SYROREL00001" : "SYROREL00002",
                    CloseDSA = model.Page4.IsSignAtMessenger ? "SYROREL00001" : "SYROREL00002",
                    IDNo = "",
                    CifNo = "",
                    CouponNo = "",
                    CRMReferenceNo = "",
                    ApplyDate = model.NCBRefDateTime.Value.ToDateTimeStringFormat(true, false, thaiOnly: false),
                    EventCode = "",
                    IsAppPayroll = "",
                    Ref1 = "",
                    Ref2 = "",
                    Ref3 = "",
                    Ref4 = "",
                    Ref5 = "",
                },
            };
            // Copied after construction because the initializer cannot read requestObj's own
            // properties.
            requestObj.CreateApp.IDNo = requestObj.CitizenID;
            // The CreateApp copies take the values after CifNo fell back to the settings profile
            // and after CitizenID was cleaned by FixReplaceDisplay.
            requestObj.CreateApp.CifNo = requestObj.CifNo;
            // PaymentType is "1" for paying by self and "2" otherwise. PayDueDateType is "1" only
            // when the trimmed deduction value equals the fixed month-end text. PayDueDateMonth
            // sends that same option value. RequestAmount is formatted "#0.00", so a parsed 15000
            // becomes "15000.00".
            var obj1 = new LoanObjectTemp()
            {
                PaymentType = model.Page0.IsPayBySelf ? "1" : "2",
                PayDueDateType = (model.Page0.DayDeductedOption != null && "ทุกสิ้นเดือน".Equals(Helper.Trim(model.Page0.DayDeductedOption.Value), StringComparison.OrdinalIgnoreCase)) ? "1" : "2", // 1=>ทุกสิ้นเดือน, 2=>ทุกวันที่
                PayDueDateMonth = (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page0.DayDeductedOption)) ? Helper.Trim(model.Page0.DayDeductedOption.Value) : "",
                RequestAmount = Helper.StrToDecimal(model.Page4.AmountMin).ToString("#0.00"),
                RequestLoanTerm = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page4.DurationOption) ? model.Page4.DurationOption.Value : "",
            };
            // Only one loan entry is ever added.
            requestObj.CreateApp.Loan.Add(obj1);
            // One variable is reused for the home and then the office address objects. Each is
            // added to the applicant before the variable is reassigned.
            AddressObjectTemp addrObj = null;
            // The Thai title is resolved in order: the LOV id mapped from the profile prefix, then
            // the Page1 choice when set, then the raw prefix if still empty.
            var objPersonTitle = Helper.GetLovMapping(model.ResponseDataLovList, "TITLE_NAME", model.CustomerProfile.CustInfoBus.PrefixTH);
            string personTitleTH = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(objPersonTitle) ? objPersonTitle.DglLovId : model.CustomerProfile.CustInfoBus.PrefixTH;
            // For example, with no LOV match and no Page1 choice, prefix "P" stays "P". With a LOV
            // hit, its id is used unless Page1 has a title chosen, and the Page1 value then wins.
            if (model.Page1.TitleNameOption != null && !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page1.TitleNameOption))
            {
                personTitleTH = model.Page1.TitleNameOption.Value;
            }
            personTitleTH = Helper.IsNoValue(personTitleTH) ? model.CustomerProfile.CustInfoBus.PrefixTH : personTitleTH;
            // The English title is derived from whichever Thai title won above.
            var titleEng = Helper.GetMappingTitleThaiToEng(personTitleTH);
            // Total assets are real estate plus movable property. Unparsable text is converted by
            // StrToDecimal.
            decimal totalAsset = Helper.StrToDecimal(model.Page3.ValueOfRealEstate) + Helper.StrToDecimal(model.Page3.ValueOfMovableProperty);
            // Applicant entry. Missing values default to "01" for IDType, "001" for Nationality,
            // "1" for Married and "001" for JobType. OccupationType reads Current.Page0, not
            // model.Page0. Amounts use "#0.00" and counts "#0", so real estate 1000000 plus
            // movable property 250000 gives TotalAsset "1250000.00". BirthDate and NCBConsentDate
            // call .Value and throw when unset.
            var obj2 = new PersonalObjectTemp()
            {
                Address = new List<AddressObjectTemp>(),
                PersonalType = "A",
                IDType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CustomerProfile.Extra_IdType) ? model.CustomerProfile.Extra_IdType.DglLovId : "01",
                IDNo = requestObj.CitizenID,
                TitleCodeTH = personTitleTH,
                FirstNameTH = Helper.Trim(model.CustomerProfile.CustInfoBus.FirstNameTH),
                LastNameTH = Helper.Trim(model.CustomerProfile.CustInfoBus.LastNameTH),
                MidNameTH = "",
                TitleCodeEN = titleEng,
                FirstNameEN = Helper.Trim(model.CustomerProfile.CustInfoBus.FirstNameEN),
                LastNameEN = Helper.Trim(model.CustomerProfile.CustInfoBus.LastNameEN),
                MidNameEN = "",
                Gender = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CustomerProfile.Extra_Gender) ? model.CustomerProfile.Extra_Gender.DglLovId : "",
                BirthDate = model.ConfirmProfileData.Extra_BirthDate.Value.ToString("dd/MM/yyyy", Helper.CultureInfoEng),
                Married = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page1.StatusOption) ? model.Page1.StatusOption.Value : "1",
                Nationality = (model.CustomerProfile.Extra_Nationality != null && !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CustomerProfile.Extra_Nationality.NationalityCode)) ? model.CustomerProfile.Extra_Nationality.NationalityCode : "001",
                TotalAsset = (totalAsset).ToString("#0.00"),
                OccupationType = Current.Page0.IsWorkStatusOfEmployee ? "3" : "4",
                JobType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page3.JobTypeOption) ? model.Page3.JobTypeOption.Value : "001",
                Position = Helper.Trim(model.Page3.PositionName),
                Department = Helper.Trim(model.Page3.DepartmentName),
                Income = (Helper.StrToDecimal(model.Page3.SalaryPerMonth)).ToString("#0.00"),
                OtherIncome = (Helper.StrToDecimal(model.Page3.OtherIncome)).ToString("#0.00"),
                SourceOtherIncome = Helper.Trim(model.Page3.OtherIncomeSource),
                WorkYear = (Helper.ObjToInt(model.Page3.DurationWorkOfYear)).ToString("#0"),
                WorkMonth = (Helper.ObjToInt(model.Page3.DurationWorkOfMonth)).ToString("#0"),
                NumberChildren = (Helper.ObjToInt(model.Page1.ChildTotal)).ToString("#0"),
                NumberChildenStudying = "",
                IsAllowSendSms = "",
                Qualification = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page1.EducationDegreeOption) ? model.Page1.EducationDegreeOption.Value : "",
                ContactNo = "",
                RelationType = "",
                Country = "001",
                CountrySourceIncome = "",
                MobilePhone = SelectOptionModel.FixReplaceDisplay(model.Page1.PhoneNumber),
                PreviousCompany = Helper.Trim(model.Page3.CompanyNameOld),
                PreviousDepartment = Helper.Trim(model.Page3.DepartmentNameOld),
                PreviousPosition = Helper.Trim(model.Page3.PositionNameOld),
                PreviousIncome = (Helper.StrToDecimal(model.Page3.SalaryPerMonthOld)).ToString("#0.00"),
                PreviousWorkYear = (Helper.ObjToInt(model.Page3.DurationWorkOfYearOld)).ToString("#0"),
                PreviousWorkMonth = (Helper.ObjToInt(model.Page3.DurationWorkOfMonthOld)).ToString("#0"),
                SpouseIDType = "",
                SpouseIDNo = "",
                SpouseCifNo = "",
                SpouseTitleCodeTH = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page1.TitleNameOfSpouseOption) ? model.Page1.TitleNameOfSpouseOption.Value : "",
                SpouseFirstNameTH = Helper.Trim(model.Page1.FirstNameOfSpouse),
                SpouseLastNameTH = Helper.Trim(model.Page1.LastNameOfSpouse),
                SpouseMidNameTH = "",
                SpouseTitleCodeEN = "",
                SpouseFirstNameEN = "",
                SpouseLastNameEN = "",
                SpouseMidNameEN = "",
                NCBConsentStatus = "",
                NCBConsentDate = model.NCBRefDateTime.Value.ToDateTimeStringFormat(true, false, thaiOnly: false), 
                NCBConsentModel = model.IsNCBConsentModel ? "Y" : "N",
                NCBEconsentReference = requestObj.NCBEconsentRef,
                MailingAddress = (model.Page3.IsMailingAddressAtCurrentAddress) ? "01" : "02",
                ROS_SpouseMobileNo = SelectOptionModel.FixReplaceDisplay(model.Page1.PhoneNumberSpouse),
                ROS_PreviousWorkBusinessType = Helper.Trim(model.Page3.JobNameOld),
                ROS_PreviousWorkPhoneNo = SelectOptionModel.FixReplaceDisplay(model.Page3.CompanyPhoneNumberOld),
                ROS_PreviousWorkPhoneExt = Helper.Trim(model.Page3.CompanyPhoneNumberExtOld),
                ROS_RelationWithBank = (model.Page5.IsRelativeDalviroOfYes) ? "true" : "false",
                TC_Flag = model.IsLoanAcceptTermOfTcFlg ? "Y" : "N",
                Scoring_Flag = model.IsLoanAcceptTermOfConsentCreditScoringFlg ? "Y" : "N",
                CrossSell_Flag = model.IsLoanAcceptTermOfConsentCrossSellFlg ? "Y" : "N",
                NCB_Flag = model.IsLoanAcceptTermOfEConsentFlg ? "Y" : "N"
            };
            // With KYC, the Thai names come from KYC, and the English names come from Page1 only
            // when the user entered a first name. Gender becomes "M", "F" or null from the Page1
            // choice, replacing the LOV id.
            if (model.CustomerProfile.KycCustomer != null)
            {
                if (!string.IsNullOrEmpty(model.Page1.FirstNameEn))
                {
                    obj2.FirstNameEN = model.Page1.FirstNameEn;
                    obj2.LastNameEN = model.Page1.LastNameEn;
                }
                // KYC Thai names are sent untrimmed, unlike the trimmed CustInfoBus names they
                // replace.
                obj2.FirstNameTH = model.CustomerProfile.KycCustomer.FirstNameTH;
                obj2.LastNameTH = model.CustomerProfile.KycCustomer.LastNameTH;
                // Male is tested first, so when both flags are set the gender is "M". With neither
                // flag set, Gender becomes null.
                if (model.Page1.Male)
                {
                    obj2.Gender = "M";
                }
                else if (model.Page1.Female)
                {
                    obj2.Gender = "F";
                }
                else
                {
                    obj2.Gender = null;
                }
            }
            requestObj.CreateApp.Personal.Add(obj2);
            // Address : Personal
            string addressHome = "";
            // Builds the same two-part text as GetFullAddressPLoan, sent in the Soi and Road
            // fields.
            if (!Helper.IsNoValue(model.Page2.AddressNumber))
                addressHome += Helper.Trim(model.Page2.AddressNumber);
            if (!Helper.IsNoValue(model.Page2.AddressVillage))
                addressHome += " " + Helper.Trim(model.Page2.AddressVillage);
            if (!Helper.IsNoValue(model.Page2.AddressFloor))
                addressHome += " " + DigitalLendingResources.register_detail_address_floor_title + " " + Helper.Trim(model.Page2.AddressFloor);
            if (!Helper.IsNoValue(model.Page2.AddressSoi))
                addressHome += " " + DigitalLendingResources.register_detail_address_alley_title + " " + Helper.Trim(model.Page2.AddressSoi);
            string roadHome = "";
            if (!Helper.IsNoValue(model.Page2.AddressGroup))
                roadHome += " " + DigitalLendingResources.register_detail_address_group_title + " " + Helper.Trim(model.Page2.AddressGroup);
            if (!Helper.IsNoValue(model.Page2.AddressRoad))
                roadHome += " " + DigitalLendingResources.register_detail_address_road_title + " " + Helper.Trim(model.Page2.AddressRoad);
            // Home address type "01". Soi carries the number, village, floor and soi text, and
            // Road carries the moo and road text, each limited to 100 by GetTextMaxLength.
            // Province, district and subdistrict send the option Value, but the zip code sends its
            // Key. RentAmount always carries the monthly payment, while InstallmentAmount is
            // "0.00" for a burden-free home.
            addrObj = new AddressObjectTemp()
            {
                AddressType = "01",
                Soi = Helper.GetTextMaxLength(Helper.Trim(addressHome), 100),
                Road = Helper.GetTextMaxLength(Helper.Trim(roadHome), 100),
                Province = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page2.ProvinceOption) ? model.Page2.ProvinceOption.Value : "",
                District = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page2.DistrictOption) ? model.Page2.DistrictOption.Value : "",
                SubDistrict = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page2.SubDistrictOption) ? model.Page2.SubDistrictOption.Value : "",
                Zipcode = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page2.ZipCodeOption) ? model.Page2.ZipCodeOption.Key : "",
                Phone1 = SelectOptionModel.FixReplaceDisplay(model.Page2.AddressPhoneNumber),
                Phone1To = "",
                Phone1Ext = Helper.Trim(model.Page2.AddressPhoneNumberExt),
                Phone2 = "",
                Phone2To = "",
                Phone2Ext = "",
                Email = Helper.Trim(model.Page1.Email),
                ResideYear = (Helper.ObjToInt(model.Page2.DurationStayOfYear)).ToString("#0"),
                ResideMonth = (Helper.ObjToInt(model.Page2.DurationStayOfMonth)).ToString("#0"),
                AddressStatus = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page2.AddressStatusOption) ? model.Page2.AddressStatusOption.Value : "1",
                RentAmount = (Helper.StrToDecimal(model.Page2.PayPerMonth)).ToString("#0.00"),
                HomePersonalStatus = (model.Page2.IsAddressStatusOfFree) ? "BURDEN_FREE" : "BETWEEN_INSTALLMENT",
                BurdenFreeAmount = "",
                InstallmentBank = "",
                InstallmentOSAmount = "",
                InstallmentAmount = (model.Page2.IsAddressStatusOfFree) ? "0.00" : (Helper.StrToDecimal(model.Page2.PayPerMonth)).ToString("#0.00"),
                LoanBank = "",
                LoanLimit = "",
                LoanType = "EH",
                OfficeTitle = "",
                OfficeTitleExt = "",
                OfficeName = "",
            };
            obj2.Address.Add(addrObj);
            // Address : Company
            string addressOffice = "";
            if (!Helper.IsNoValue(model.Page3.AddressNumber))
                addressOffice += Helper.Trim(model.Page3.AddressNumber);
            if (!Helper.IsNoValue(model.Page3.AddressVillage))
                addressOffice += " " + Helper.Trim(model.Page3.AddressVillage);
            if (!Helper.IsNoValue(model.Page3.AddressFloor))
                addressOffice += " " + DigitalLendingResources.register_detail_address_floor_title + " " + Helper.Trim(model.Page3.AddressFloor);
            if (!Helper.IsNoValue(model.Page3.AddressSoi))
                addressOffice += " " + DigitalLendingResources.register_detail_address_alley_title + " " + Helper.Trim(model.Page3.AddressSoi);
            string roadOffice = "";
            if (!Helper.IsNoValue(model.Page3.AddressGroup))
                roadOffice += " " + DigitalLendingResources.register_detail_address_group_title + " " + Helper.Trim(model.Page3.AddressGroup);
            if (!Helper.IsNoValue(model.Page3.AddressRoad))
                roadOffice += " " + DigitalLendingResources.register_detail_address_road_title + " " + Helper.Trim(model.Page3.AddressRoad);
            // Office address type "02". It reuses the work duration as the residence duration and
            // sends no email. OfficeTitleExt carries BusinessOther only when the business type
            // value, trimmed, is "OTH" in any case.
            addrObj = new AddressObjectTemp()
            {
                AddressType = "02",
                Soi = Helper.GetTextMaxLength(Helper.Trim(addressOffice), 100),
                Road = Helper.GetTextMaxLength(Helper.Trim(roadOffice), 100),
                Province = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page3.ProvinceOption) ? model.Page3.ProvinceOption.Value : "",
                District = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page3.DistrictOption) ? model.Page3.DistrictOption.Value : "",
                SubDistrict = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page3.SubDistrictOption) ? model.Page3.SubDistrictOption.Value : "",
                Zipcode = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page3.ZipCodeOption) ? model.Page3.ZipCodeOption.Key : "",
                Phone1 = SelectOptionModel.FixReplaceDisplay(model.Page3.AddressPhoneNumber),
                Phone1To = "",
                Phone1Ext = Helper.Trim(model.Page3.AddressPhoneNumberExt),
                Phone2 = "",
                Phone2To = "",
                Phone2Ext = "",
                Email = "",
                ResideYear = (Helper.ObjToInt(model.Page3.DurationWorkOfYear)).ToString("#0"),
                ResideMonth = (Helper.ObjToInt(model.Page3.DurationWorkOfMonth)).ToString("#0"),
                AddressStatus = "",
                RentAmount = "",
                HomePersonalStatus = "",
                BurdenFreeAmount = "",
                InstallmentBank = "",
                InstallmentOSAmount = "",
                InstallmentAmount = "",
                LoanBank = "",
                LoanLimit = "",
                LoanType = "",
                OfficeTitle = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page3.BusinessTypeOption) ? model.Page3.BusinessTypeOption.Value : "",
                OfficeTitleExt = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page3.BusinessTypeOption) && Helper.Trim(model.Page3.BusinessTypeOption.Value).Equals("OTH", StringComparison.OrdinalIgnoreCase) ? Helper.Trim(model.Page3.BusinessOther) : "",
                OfficeName = Helper.Trim(model.Page3.CompanyName),
            };
            obj2.Address.Add(addrObj);
            var titleRefOfObj = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.TitleNameOptionOfRef) ? Helper.Trim(model.Page5.TitleNameOptionOfRef.Value) : "";
            // Only that exact title maps to the first gender code. Every other title, including
            // none, maps to the second.
            var genRefOfObj = (titleRefOfObj.Equals("นาย", StringComparison.OrdinalIgnoreCase)) ? "ช" : "ญ";
            // Referee entry with a single placeholder address that has only type "01" set.
            // Married, Nationality and Country use fixed values, and no ID or English names are
            // sent.
            var obj3 = new PersonalObjectTemp()
            {
                Address = new List<AddressObjectTemp>() { new AddressObjectTemp() { AddressType = "01" }, },
                PersonalType = "R",
                TitleCodeTH = titleRefOfObj,
                FirstNameTH = Helper.Trim(model.Page5.FirstNameOfRef),
                LastNameTH = Helper.Trim(model.Page5.LastNameOfRef),
                Gender = genRefOfObj,
                Married = "1",
                Nationality = "001",
                RelationType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.RelativeOptionOfRef) ? Helper.Trim(model.Page5.RelativeOptionOfRef.Value) : "",
                Country = "001",
                ContactNo = SelectOptionModel.FixReplaceDisplay(model.Page5.PhoneNumberOfRef),
            };
            requestObj.CreateApp.Personal.Add(obj3);
            var titleDebObj = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.TitleNameOptionOfDebt) ? Helper.Trim(model.Page5.TitleNameOptionOfDebt.Value) : "";
            // Same title-to-gender rule as for the referee. No chosen title gives "", which maps
            // to the second code.
            var genDebObj = (titleDebObj.Equals("นาย", StringComparison.OrdinalIgnoreCase)) ? "ช" : "ญ";
            // The debtor's address list starts empty and gets exactly one entry in the branch
            // below.
            var obj4 = new PersonalObjectTemp()
            {
                Address = new List<AddressObjectTemp>(),
                PersonalType = "T",
                TitleCodeTH = titleDebObj,
                FirstNameTH = Helper.Trim(model.Page5.FirstNameOfDebt),
                LastNameTH = Helper.Trim(model.Page5.LastNameOfDebt),
                Gender = genDebObj,
                Married = "1",
                Nationality = "001",
                RelationType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.RelativeOptionOfDebt) ? Helper.Trim(model.Page5.RelativeOptionOfDebt.Value) : "",
                Country = "001",
                ContactNo = SelectOptionModel.FixReplaceDisplay(model.Page5.PhoneNumberOfDebt),
            };
            requestObj.CreateApp.Personal.Add(obj4);
            // When the debtor's address matches the owner's, the applicant's home address object
            // of type 01 is attached.
            if (model.Page5.IsAddressOfOwner)
            {
                // The applicant's home object itself is added, not a copy, because the address
                // type is a class. The debtor and applicant then share one instance in the
                // request.
                obj4.Address.Add(obj2.Address[0]);
            }
            else
            {
                // Address : Debtor
                string addressDebtor = "";
                if (!Helper.IsNoValue(model.Page5.AddressNumber))
                    addressDebtor += Helper.Trim(model.Page5.AddressNumber);
                if (!Helper.IsNoValue(model.Page5.AddressVillage))
                    addressDebtor += " " + Helper.Trim(model.Page5.AddressVillage);
                if (!Helper.IsNoValue(model.Page5.AddressFloor))
                    addressDebtor += " " + DigitalLendingResources.register_detail_address_floor_title + " " + Helper.Trim(model.Page5.AddressFloor);
                if (!Helper.IsNoValue(model.Page5.AddressSoi))
                    addressDebtor += " " + DigitalLendingResources.register_detail_address_alley_title + " " + Helper.Trim(model.Page5.AddressSoi);
                string roadDebtor = "";
                if (!Helper.IsNoValue(model.Page5.AddressGroup))
                    roadDebtor += " " + DigitalLendingResources.register_detail_address_group_title + " " + Helper.Trim(model.Page5.AddressGroup);
                if (!Helper.IsNoValue(model.Page5.AddressRoad))
                    roadDebtor += " " + DigitalLendingResources.register_detail_address_road_title + " " + Helper.Trim(model.Page5.AddressRoad);
                // The debtor's own address sends the debtor's phone and a fixed BURDEN_FREE
                // status. Other fields keep the address type's defaults.
                obj4.Address.Add(new AddressObjectTemp()
                {
                    AddressType = "01",
                    Soi = Helper.GetTextMaxLength(Helper.Trim(addressDebtor), 100),
                    Road = Helper.GetTextMaxLength(Helper.Trim(roadDebtor), 100),
                    Province = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.ProvinceOption) ? model.Page5.ProvinceOption.Value : "",
                    District = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.DistrictOption) ? model.Page5.DistrictOption.Value : "",
                    SubDistrict = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.SubDistrictOption) ? model.Page5.SubDistrictOption.Value : "",
                    Zipcode = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.Page5.ZipCodeOption) ? model.Page5.ZipCodeOption.Key : "",
                    Phone1 = SelectOptionModel.FixReplaceDisplay(model.Page5.PhoneNumberOfDebt),
                    HomePersonalStatus = "BURDEN_FREE",
                });

            }
            // All SP slots and DocReqID go out empty. Only the trimmed draft id carries a value.
            requestObj.FileImages = new DGLRequestLoan_DocFileTempList()
            {
                SP1 = "",
                SP2 = "",
                SP3 = "",
                SP4 = "",
                SP5 = "",
                SP6 = "",
                SP7 = "",
                SP8 = "",
                SP9 = "",
                SP10 = "",
                DocReqID = "",
                DraftReferenceID = Helper.Trim(model.DraftId), // Draft ReferenceID
            };

            return requestObj;
        }

        /// <summary>
        /// Builds the credit-card submission. NCBRefDateTime must be set, and Product and
        /// CustomerProfile must not be null. Nothing here catches a missing value.
        /// </summary>
        public static DGLRequestCreditCardTempEntity GetDGLRequestCreditCardTempEntity(RegisterDetailModel model)
        {
            // The CIF lookup tolerates a missing profile, but CitizenID below dereferences
            // model.CustomerProfile directly and throws if it is null.
            string cifNo = Helper.Trim(model.CustomerProfile?.CustInfoBus?.CIFID);
            cifNo = Helper.IsNoValue(cifNo) ? Helper.Trim(PrinoMex.Current.CustomerProfile.CIFID) : cifNo;
            var requestObj = new DGLRequestCreditCardTempEntity()
            {
                CifNo = cifNo,
                TranCode = "",
                CitizenID = SelectOptionModel.FixReplaceDisplay(model.CustomerProfile.Extra_IdNo),
                NCBEconsentRef = model.NCBRefNo,
                NCBEconsentDate = model.NCBRefDateTime.Value.ToDateTimeStringFormat(true, false, thaiOnly: false),
                DGLProductID = model.Product.ProductId.ToString("#0"),
                DGLProductName = model.Product.NameDisplay,
                DGLCompanyCode = model.Product.CompanyCode,
                DraftSendFileID = model.DraftId,
                UpdatedDate = model.OTPDateTime,
            };

            // The requested limit is used both as the finance amount and as the base for the
            // promotion figures.
            decimal limitEntered = Helper.StrToDecimal(model.CreditCardPage4.LimitNeed);

            // LoanType is CashRe when MinimumPay is set and CashIns otherwise. The promotion codes
            // are "" without a promotion, and the rates default to "0.00". Term1 is sent only for
            // monthly pay with a chosen period. BankCode uses BankIName. CreditLimitPercent is the
            // integer value of LimitCreditCard.
            requestObj.SubmitApp = new DGLRequestCC_SubmitAppTempEntity()
            {
                CCApplication = new ApplicationObjectTemp()
                {
                    DGLInfo = new DigitalLendingInfoObjectTemp()
                    {
                        MobileKycAccount = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage1.MobliePhoneNumber),
                        MobileNcbEconsent = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage1.MobliePhoneNumber),
                    },
                    SaleTransaction = new SaleTransactionObjectTemp()
                    {
                        LoanType = (model.CreditCardPage4.MinimumPay) ? "CashRe" : "CashIns",
                        MktCode = model.CreditCardPage4.PromotionEntity != null ? model.CreditCardPage4.PromotionEntity.MarketingCode : "",
                        DealerCode = model.CreditCardPage4.PromotionEntity != null ? model.CreditCardPage4.PromotionEntity.DealerCode : "",
                        ProductCode = model.CreditCardPage4.PromotionEntity != null ? model.CreditCardPage4.PromotionEntity.ProductCode : "",
                        FinanceAmount = limitEntered.ToString("#0.00"),
                        IntRate1 = (model.CreditCardPage4.PromotionEntity != null && model.CreditCardPage4.PromotionEntity.InterestRate.HasValue) ? model.CreditCardPage4.PromotionEntity.InterestRate.Value.ToString("#0.00") : "0.00",
                        CucRate1 = (model.CreditCardPage4.PromotionEntity != null && model.CreditCardPage4.PromotionEntity.CalulateRate.HasValue) ? model.CreditCardPage4.PromotionEntity.CalulateRate.Value.ToString("#0.00") : "0.00",
                        Term1 = (model.CreditCardPage4.MonthyPay && !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage4.InstallmentPeriodNumber)) ? Helper.Trim(model.CreditCardPage4.InstallmentPeriodNumber.Value) : "",
                        BankCode = model.CreditCardPage4.BankReceive != null ? Helper.Trim(model.CreditCardPage4.BankReceive.BankIName) : "",
                        BankAccount = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage4.AccountNo),
                        SchemeCode = model.CreditCardPage4.PromotionEntity != null ? model.CreditCardPage4.PromotionEntity.SchemeCode : "",
                    },
                    CardFace = Helper.Trim(model.Product.CardFaceId),
                    BillingCycle = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage4.InstallmentPayDay) ? Helper.Trim(model.CreditCardPage4.InstallmentPayDay.Key) : "",
                    ApplicantType = model.CreditCardRequestDocumentPage.Employee ? "Employee" : "Self-Employed",
                    FormType = "F",
                    CreditLimitPercent = Helper.StrToInt(model.CreditCardPage4.LimitCreditCard).ToString("#0"),
                    EBillingFlag = model.CreditCardPage1.NeedInvoiceFromEmail ? "Y" : "N",
                    SelfDeclareIssurer = "",
                    SelfDeclareIssurers = new selfDeclareIssurersObject()
                    {
                        bankCode = "",
                        creditLimit = "",
                    },
                    SupCardSpendingPercent = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage5.CreditCardLimit) ? Helper.Trim(model.CreditCardPage5.CreditCardLimit.Value) : "",
                },
            };
            string selfBankCode = "";
            string selfBankAmount = "";
            int ttBank = 0;
            if (Current.CreditCardPage4_1.Products?.Count > 0)
            {
                foreach (var item in Current.CreditCardPage4_1.Products)
                {
                    // Entries without a chosen bank take no slot and are not counted.
                    if (item.SelectedBank != null)
                    {
                        ttBank++;
                        // For example, banks "A" with 5000 and "B" with 8000 give "A|B|" and
                        // "5000.00|8000.00|" here. The padding below then adds one more pipe to
                        // each before the last one is cut.
                        selfBankCode += Helper.Trim(item.SelectedBank.BankIName) + "|";
                        selfBankAmount += Helper.StrToDecimal(item.ApprovalLimit).ToString("#0.00") + "|";
                    }
                    // At most three declared banks are sent. Products after the third selected
                    // bank are ignored.
                    if (ttBank >= 3) break;
                }
            }
            // Pads to exactly three pipe-terminated slots so the back end always gets three
            // positions. For example, one bank "A" with 5000 gives "A|||" and "5000.00|||" before
            // the trailing pipe is cut. No bank gives "|||".
            while (ttBank < 3)
            {
                ttBank++;
                selfBankCode += "|";
                selfBankAmount += "|";
            }
            // There is always at least one pipe here, so LastIndexOf never returns -1. Cutting the
            // last pipe leaves three fields, e.g. "A||" and "5000.00||", or "||" when no bank is
            // given.
            requestObj.SubmitApp.CCApplication.SelfDeclareIssurer = selfBankCode.Substring(0, selfBankCode.LastIndexOf("|", StringComparison.OrdinalIgnoreCase));
            // The same trimmed string fills both the single SelfDeclareIssurer field and the
            // nested bankCode. Two banks end up as "A|B|" and limits "5000.00|8000.00|".
            requestObj.SubmitApp.CCApplication.SelfDeclareIssurers.bankCode = selfBankCode.Substring(0, selfBankCode.LastIndexOf("|", StringComparison.OrdinalIgnoreCase));
            requestObj.SubmitApp.CCApplication.SelfDeclareIssurers.creditLimit = selfBankAmount.Substring(0, selfBankAmount.LastIndexOf("|", StringComparison.OrdinalIgnoreCase));
            // CalculatePromotion never returns null. A missing promotion yields a model of zeros,
            // so the null checks below always take the first branch.
            var promotion = CalculatePromotion(model.CreditCardPage4.PromotionEntity, limitEntered);
            // The instalment, interest and fee totals use the requested limit as the amount, with
            // the same rounding and zero floor as in CalculatePromotion.
            requestObj.SubmitApp.CCApplication.SaleTransaction.Installment1Amount = promotion != null ? promotion.Installment1Amount.ToString("#0.00") : "0.00";
            requestObj.SubmitApp.CCApplication.SaleTransaction.Interest1Amount = promotion != null ? promotion.Interest1Amount.ToString("#0.00") : "0.00";
            requestObj.SubmitApp.CCApplication.SaleTransaction.Cuc1Amount = promotion != null ? promotion.Cuc1Amount.ToString("#0.00") : "0.00";
            // The cash-out account mirrors the sale transaction's bank and account.
            requestObj.SubmitApp.CCApplication.BankAccountCash = new BankAccountCashObjectTemp()
            {
                BypassFlag = "Y",
                BankCode = requestObj.SubmitApp.CCApplication.SaleTransaction.BankCode,
                BankAccount = requestObj.SubmitApp.CCApplication.SaleTransaction.BankAccount,
            };
            // Other income is sent only when an income source is chosen; otherwise it is "0.00".
            var kbankIndustry = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.WorkOtherSource) ? Helper.Trim(model.CreditCardPage3.WorkOtherSource.NameDisplay) : "";
            // When KYC is present, English names and gender are not checked at validation. They
            // are taken from credit-card page 1 instead.
            bool hasKycCustomer = model.CustomerProfile.KycCustomer != null;
            string engTitle = "";
            string engFirstName = "";
            string engLastName = "";
            string engSex = "";
            // With KYC, English name and gender come from form page 1 with no title. Without KYC,
            // they come from the confirm-profile data, with gender defaulting to "1".
            if (hasKycCustomer)
            {
                // Page 1's gender value is sent as it is, with no default when it is empty.
                engSex = model.CreditCardPage1.Gender;
                engTitle = "";
                engFirstName = model.CreditCardPage1.FnameENG;
                engLastName = model.CreditCardPage1.LnameENG;
            }
            else
            {
                engTitle = model.ConfirmProfileData != null ? model.ConfirmProfileData.Extra_PrefixEn : "";
                engFirstName = model.ConfirmProfileData != null ? model.ConfirmProfileData.Extra_FirstNameEn : "";
                engLastName = model.ConfirmProfileData != null ? model.ConfirmProfileData.Extra_LastNameEn : "";
                engSex = model.ConfirmProfileData != null && model.ConfirmProfileData.Extra_Gender != null ? model.ConfirmProfileData.Extra_Gender.DglLovId : "1";
            }
            // Main holder entry. IDType defaults to "1" and Nationality to "001". BirthDate uses
            // dd/MM/yyyy in the English culture, so 5 March gives "05/03/" followed by the year.
            // MaritalStatus is "1" for single and "2" otherwise. MailingAddress is "C" or "O", and
            // TotalIncome is the parsed salary.
            var personalInfoObj = new PersonalInfoObjectTemp()
            {
                Address = new List<AddressCCObjectTemp>(),
                ContactInfo = new List<ContactInfoObjectTemp>(),
                jobHistorys = new List<JobHistoryObjectTemp>(),
                OtherIncome = new OtherIncomeObjectTemp()
                {
                    SourceOtherIncome = kbankIndustry,
                    Income = (Helper.IsNoValue(kbankIndustry) == false ? Helper.StrToDecimal(model.CreditCardPage3.WorkOtherIncome) : 0).ToString("#0.00"),
                },
                PersonalType = "B",
                IDType = model.ConfirmProfileData != null && model.ConfirmProfileData.Extra_IdType != null ? model.ConfirmProfileData.Extra_IdType.DglLovId : "1",
                CitizenId = requestObj.CitizenID,
                ThaiTitle = model.ConfirmProfileData != null ? model.ConfirmProfileData.Extra_PrefixTh : "",
                ThaiFirstName = model.ConfirmProfileData != null ? model.ConfirmProfileData.Extra_FirstNameTh : "",
                ThaiLastName = model.ConfirmProfileData != null ? model.ConfirmProfileData.Extra_LastNameTh : "",
                EngTitle = engTitle,
                EngFirstName = engFirstName,
                EngLastName = engLastName,
                BirthDate = (model.ConfirmProfileData != null && model.ConfirmProfileData.Extra_BirthDate.HasValue) ? model.ConfirmProfileData.Extra_BirthDate.Value.ToString("dd/MM/yyyy", Helper.CultureInfoEng) : "",
                Gender = engSex,
                MaritalStatus = model.CreditCardPage1.StatusSingle ? "1" : "2",
                Nationality = model.ConfirmProfileData != null && model.ConfirmProfileData.Extra_Nationality != null ? model.ConfirmProfileData.Extra_Nationality.NationalityCode : "001",
                EmailAddress = Helper.Trim(model.CreditCardPage1.Email),
                TotalIncome = (Helper.StrToDecimal(model.CreditCardPage3.WorkSalary)).ToString("#0.00"),
                TcFlg = (model.IsCreditCardAcceptTermOfTcFlg) ? "Y" : "N",
                ConsentCreditScoringFlg = (model.IsCreditCardAcceptTermOfConsentCreditScoringFlg ? "Y" : "N"),
                EConsentFlg = (model.IsCreditCardAcceptTermOfEConsentFlg ? "Y" : "N"),
                ConsentCrossSellFlg = (model.Product.IsGaltatiaFlag) ? ((model.IsCreditCardAcceptTermOfConsentCrossSellFlg ? "Y" : "N")) : null,
                ConsentCRCFlg = model.IsCreditCardAcceptTermOfConsentCRCFlg ? "Y" : "N",
                MailingAddress = (model.CreditCardPage3.IsMailingAddressAtCurrentAddress) ? "C" : "O",
            };
            requestObj.SubmitApp.CCApplication.PersonalInfo = personalInfoObj;
            // A chosen province marks the address as edited. Then EditFlag is "Y" and the
            // structured fields are filled. Otherwise only the KYC lines and the KYC zip code are
            // sent.
            bool ckChg = SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.ProvinceOption) == false;
            var addrPrsnCurObj = GetKYCAddress(model, "C");
            // A missing KYC address becomes an empty entity, so the line fields are sent as null
            // rather than throwing.
            if (addrPrsnCurObj == null) addrPrsnCurObj = new DGLKYCAddressEntity();
            // Current address type "C". AddressLine1 to AddressLine3 always come from KYC, even
            // when EditFlag is "Y". Zipcode takes the option text when edited and the KYC zip
            // otherwise. AccomodationType defaults to "1", and the durations and rent are parsed.
            var addrPersonalCurObj = new AddressCCObjectTemp()
            {
                AddressType = "C",
                EditFlag = ckChg ? "Y" : "N",
                AddressLine1 = addrPrsnCurObj.AddressLine1,
                AddressLine2 = addrPrsnCurObj.AddressLine2,
                AddressLine3 = addrPrsnCurObj.AddressLine3,
                Village = ckChg ? Helper.Trim(model.CreditCardPage2.AddressVillage) : "",
                AddressNo = ckChg ? Helper.Trim(model.CreditCardPage2.AddressNumber) : "",
                Moo = ckChg ? Helper.Trim(model.CreditCardPage2.AddressGroup) : "",
                Soi = ckChg ? Helper.Trim(model.CreditCardPage2.AddressSoi) : "",
                Road = ckChg ? Helper.Trim(model.CreditCardPage2.AddressRoad) : "",
                SubDistrict = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.SubDistrictOption) ? model.CreditCardPage2.SubDistrictOption.NameDisplay : "") : "",
                District = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.DistrictOption) ? model.CreditCardPage2.DistrictOption.NameDisplay : "") : "",
                Province = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.ProvinceOption) ? model.CreditCardPage2.ProvinceOption.NameDisplay : "") : "",
                Zipcode = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.ZipCodeOption) ? model.CreditCardPage2.ZipCodeOption.NameDisplay : "") : addrPrsnCurObj.ZipCode,
                Country = "TH",
                AccomodationType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.AddressStatus) ? model.CreditCardPage2.AddressStatus.Value : "1",
                AccomodationYear = Helper.StrToInt(model.CreditCardPage2.CurrentAddressDurationOfYear).ToString("#0"),
                AccomodationMonth = Helper.StrToInt(model.CreditCardPage2.CurrentAddressDurationOfMonth).ToString("#0"),
                RentCost = Helper.StrToDecimal(model.CreditCardPage2.PayMonthy).ToString("#0.00"),
            };
            personalInfoObj.Address.Add(addrPersonalCurObj);
            // The same flag is reused for the office page. Its office province alone decides
            // whether the office entry is marked edited.
            ckChg = SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.ProvinceOption) == false;
            var addrPrsnOffsObj = GetKYCAddress(model, "O");
            if (addrPrsnOffsObj == null) addrPrsnOffsObj = new DGLKYCAddressEntity();
            // The office entry follows the current-address layout but has no accommodation fields
            // and adds CompanyName.
            var addrPersonalOffsObj = new AddressCCObjectTemp()
            {
                AddressType = "O",
                EditFlag = ckChg ? "Y" : "N",
                AddressLine1 = addrPrsnOffsObj.AddressLine1,
                AddressLine2 = addrPrsnOffsObj.AddressLine2,
                AddressLine3 = addrPrsnOffsObj.AddressLine3,
                Village = ckChg ? Helper.Trim(model.CreditCardPage3.AddressVillage) : "",
                AddressNo = ckChg ? Helper.Trim(model.CreditCardPage3.AddressNumber) : "",
                Moo = ckChg ? Helper.Trim(model.CreditCardPage3.AddressGroup) : "",
                Soi = ckChg ? Helper.Trim(model.CreditCardPage3.AddressSoi) : "",
                Road = ckChg ? Helper.Trim(model.CreditCardPage3.AddressRoad) : "",
                SubDistrict = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.SubDistrictOption) ? model.CreditCardPage3.SubDistrictOption.NameDisplay : "") : "",
                District = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.DistrictOption) ? model.CreditCardPage3.DistrictOption.NameDisplay : "") : "",
                Province = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.ProvinceOption) ? model.CreditCardPage3.ProvinceOption.NameDisplay : "") : "",
                Zipcode = ckChg ? (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.ZipCodeOption) ? model.CreditCardPage3.ZipCodeOption.NameDisplay : "") : addrPrsnOffsObj.ZipCode,
                Country = "TH",
                CompanyName = Helper.Trim(model.CreditCardPage3.NameWork)
            };
            personalInfoObj.Address.Add(addrPersonalOffsObj);
            if (model.CreditCardPage2.AccordingHouseRegistration)
            {
                // Cloned so that changing the type to "H" leaves the current-address entry as "C".
                var addrHomsRecord = addrPersonalCurObj.Clone();
                addrHomsRecord.AddressType = "H";
                personalInfoObj.Address.Add(addrHomsRecord);
            }
            else
            {
                // A separately entered house-registration address is always sent as edited, with
                // empty KYC lines and its own Hr fields.
                var addrHomeObj = new AddressCCObjectTemp()
                {
                    AddressType = "H",
                    EditFlag = "Y",
                    AddressLine1 = "",
                    AddressLine2 = "",
                    AddressLine3 = "",
                    Village = Helper.Trim(model.CreditCardPage2.AddressVillageHr),
                    AddressNo = Helper.Trim(model.CreditCardPage2.AddressNumberHr),
                    Moo = Helper.Trim(model.CreditCardPage2.AddressGroupHr),
                    Soi = Helper.Trim(model.CreditCardPage2.AddressSoiHr),
                    Road = Helper.Trim(model.CreditCardPage2.AddressRoadHr),
                    SubDistrict = (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.SubDistrictOptionHr) ? model.CreditCardPage2.SubDistrictOptionHr.NameDisplay : ""),
                    District = (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.DistrictOptionHr) ? model.CreditCardPage2.DistrictOptionHr.NameDisplay : ""),
                    Province = (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.ProvinceOptionHr) ? model.CreditCardPage2.ProvinceOptionHr.NameDisplay : ""),
                    Zipcode = (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage2.ZipCodeOptionHr) ? model.CreditCardPage2.ZipCodeOptionHr.NameDisplay : ""),
                    Country = "TH",
                };
                personalInfoObj.Address.Add(addrHomeObj);
            }
            // Four contacts are added, in order: current normal, mobile, office normal with
            // available hours, and home normal. The mobile entry has no extension.
            personalInfoObj.ContactInfo.Add(new ContactInfoObjectTemp()
            {
                ContactType = "Normal",
                AddressType = "C",
                TelNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage2.CurrentAddressPhoneNumber),
                TelExtNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage2.CurrentAddressPhoneNumberExt),
            });
            personalInfoObj.ContactInfo.Add(new ContactInfoObjectTemp()
            {
                ContactType = "Mobile",
                AddressType = "C",
                TelNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage1.MobliePhoneNumber),
            });
            personalInfoObj.ContactInfo.Add(new ContactInfoObjectTemp()
            {
                ContactType = "Normal",
                AddressType = "O",
                TelNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage3.WorkPhoneNumber),
                TelExtNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage3.WorkPhoneNumberExt),
                AvaiableTimeFrom = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.Since) ? model.CreditCardPage3.Since.Value : "",
                AvaiableTimeTo = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.To) ? model.CreditCardPage3.To.Value : ""
            });
            // The home contact reuses the current-address phone and extension.
            personalInfoObj.ContactInfo.Add(new ContactInfoObjectTemp()
            {
                ContactType = "Normal",
                AddressType = "H",
                TelNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage2.CurrentAddressPhoneNumber),
                TelExtNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage2.CurrentAddressPhoneNumberExt),
            });

            // Exactly one job-history entry is sent, with sequence "1", all from credit-card page
            // 3.
            personalInfoObj.jobHistorys.Add(new JobHistoryObjectTemp()
            {
                JobSeq = "1",
                CompanyName = Helper.Trim(model.CreditCardPage3.NameWork),
                Position = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.WorkPosition) ? model.CreditCardPage3.WorkPosition.Value : "",
                BusinessType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.BuisnessType) ? model.CreditCardPage3.BuisnessType.Value : "",
                JobType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage3.WorkType) ? model.CreditCardPage3.WorkType.Value : "",
                Department = Helper.Trim(model.CreditCardPage3.Department),
                JobLongevityYear = Helper.StrToInt(model.CreditCardPage3.WorkDurationYear).ToString("#0"),
                JobLongevityMonth = Helper.StrToInt(model.CreditCardPage3.WorkDurationMonth).ToString("#0"),
            });

            // The supplementary holder is always built. IDType is fixed at "1". Gender is "1" only
            // when Male is set, so an unset choice sends "2". The entry is dropped further down
            // when no additional card is requested.
            var PersonalInfoSupObj = new PersonalInfoObjectTemp()
            {
                Address = new List<AddressCCObjectTemp>(),
                ContactInfo = new List<ContactInfoObjectTemp>(),
                jobHistorys = new List<JobHistoryObjectTemp>(),
                OtherIncome = new OtherIncomeObjectTemp(),
                PersonalType = "S",
                IDType = "1",
                CitizenId = Helper.Trim(model.CreditCardPage5.CitizenId),
                ThaiTitle = "",
                ThaiFirstName = Helper.Trim(model.CreditCardPage5.NameTh),
                ThaiLastName = Helper.Trim(model.CreditCardPage5.SurnameTh),
                EngTitle = "",
                EngFirstName = Helper.Trim(model.CreditCardPage5.NameEn),
                EngLastName = Helper.Trim(model.CreditCardPage5.SurnameEn),
                BirthDate = model.CreditCardPage5.Dob.HasValue ? model.CreditCardPage5.Dob.Value.ToString("dd/MM/yyyy", Helper.CultureInfoEng) : "",
                Gender = (model.CreditCardPage5.Male) ? "1" : "2",
                CopyAddressFromPrimaryFlg = (model.CreditCardPage5.FromMaincard ? "Y" : "N"),
                RelationType = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage5.Relation) ? Helper.Trim(model.CreditCardPage5.Relation.Value) : "",
            };
            requestObj.SubmitApp.CCApplication.PersonalInfoSup = PersonalInfoSupObj;
            // A supplementary holder gets an address only when it is not copied from the main
            // card.
            if (model.CreditCardPage5.FromMaincard == false)
            {
                PersonalInfoSupObj.Address.Add(
                new AddressCCObjectTemp()
                {
                    AddressType = "C",
                    EditFlag = "Y",
                    AddressLine1 = "",
                    AddressLine2 = "",
                    AddressLine3 = "",
                    Village = Helper.Trim(model.CreditCardPage5.AddressVillage),
                    AddressNo = Helper.Trim(model.CreditCardPage5.AddressNumber),
                    Moo = Helper.Trim(model.CreditCardPage5.AddressGroup),
                    Soi = Helper.Trim(model.CreditCardPage5.AddressSoi),
                    Road = Helper.Trim(model.CreditCardPage5.AddressRoad),
                    SubDistrict = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage5.SubDistrictOption) ? model.CreditCardPage5.SubDistrictOption.NameDisplay : "",
                    District = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage5.DistrictOption) ? model.CreditCardPage5.DistrictOption.NameDisplay : "",
                    Province = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage5.ProvinceOption) ? model.CreditCardPage5.ProvinceOption.NameDisplay : "",
                    Zipcode = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(model.CreditCardPage5.ZipCodeOption) ? model.CreditCardPage5.ZipCodeOption.NameDisplay : "",
                    Country = "TH",
                }
                );
            }
            // The mobile contact is added whether or not the address is copied from the main card.
            PersonalInfoSupObj.ContactInfo.Add(new ContactInfoObjectTemp() { ContactType = "Mobile", AddressType = "C", TelNo = SelectOptionModel.FixReplaceDisplay(model.CreditCardPage5.MobilePhoneNumber) });
            // Applied after the sale transaction is built, so hiding the loan section wins over
            // the earlier LoanType and Term1 values.
            if (model.CreditCardPage4.IsLoanInfoSetVisble == false)
            {
                requestObj.SubmitApp.CCApplication.SaleTransaction.LoanType = "";
                requestObj.SubmitApp.CCApplication.SaleTransaction.Term1 = "";
            }
            // Without a KCC account, RefAccountNo is not assigned and keeps the request type's
            // default.
            if (model.CustomerProfile != null && model.CustomerProfile.KccAccount != null)
                requestObj.SubmitApp.CCApplication.RefAccountNo = model.CustomerProfile.KccAccount.AccountNo;
            // Without a supplementary card, both its spending percent and its personal info are
            // removed.
            if (model.CreditCardRequestDocumentPage.NeedAdditionalCard == false)
            {
                requestObj.SubmitApp.CCApplication.SupCardSpendingPercent = "";
                requestObj.SubmitApp.CCApplication.PersonalInfoSup = null;
            }
            // An unset limit slider sends an empty percent instead of the parsed value.
            if (model.CreditCardPage4.IsSliderSet == false)
            {
                requestObj.SubmitApp.CCApplication.CreditLimitPercent = "";
            }
            // The returned request reflects the later overrides for hidden loan info, no
            // supplementary card and an unset slider, and these win over the values set while
            // building.
            return requestObj;
        }
    }
}
