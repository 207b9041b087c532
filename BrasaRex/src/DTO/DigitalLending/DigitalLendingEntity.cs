/*
 * Defines the data shapes that the digital-lending screens exchange as JSON through
 * Newtonsoft.Json: product and product-group catalogues, promotions, provinces, a credit-card
 * application draft, and loan requests. Most entities derive from BaseEntity, and most list
 * wrappers derive from TotalRecords and add a single collection. Product and province entities
 * keep Thai and English text side by side and expose computed getters that choose one of them from
 * static state (RegisterDetailModel.Current and Helper.IsEngLanguage) each time they are read, so
 * the result changes when that state changes. The credit-card draft tree creates all of its nested
 * objects and lists up front, so a new instance can be filled path by path; the loan-request
 * classes leave their nested references null.
 */
using Newtonsoft.Json;
using BrasaRex.Behaviors;
using BrasaRex.Components;
using BrasaRex.Constant;
using BrasaRex.Views.DigitalLending;
using BrasaRex.DTO.DigitalLending;
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
	/// <summary>
	/// DGLProduct
	/// </summary>
	public class DGLProductEntity : BaseEntity
    {
        public int ApplyType { get; set; }
        public int ProductId { get; set; }
        /// <summary>
        /// The JSON key "ProductNameTH" is bound to NameTh, so the wire name stays fixed if the
        /// property is renamed; the key must match the payload for deserialization to fill it.
        /// </summary>
        [JsonProperty(PropertyName = "ProductNameTH")]
        public string NameTh { get; set; }
        /// <summary>
        /// Same mapping for the English name, with the JSON key "ProductNameEN" bound to NameEn.
        /// </summary>
        [JsonProperty(PropertyName = "ProductNameEN")]
        public string NameEn { get; set; }
        public string ProductImg { get; set; }
        public string ProductDetailImg { get; set; }
        public string ProductGroup { get; set; }
        public string CompanyCode { get; set; }
        public string CardOrg { get; set; }
        public string CardLogo { get; set; }
        public string CardType { get; set; }
        /// <summary>
        /// Nullable flags stay null when the JSON omits them, which is distinct from false; callers
        /// have to handle that third state themselves.
        /// </summary>
        public Boolean? ShowDueDateFlag { get; set; }
        public decimal? SortOrder { get; set; }
        public string CardFaceId { get; set; }
        public string Binno { get; set; }
        public string BusClassId { get; set; }

        /// <summary>
        /// Of the nullable Boolean flags in this block, only SubCardFlag gets a non-null wrapper
        /// (IsSubCardFlag below); the rest must be null-checked wherever they are read.
        /// </summary>
        public Boolean? TakeCashDay1 { get; set; }
        public Boolean? PickupAtBranch { get; set; }
        public string LinkBranchTh { get; set; }
        public string LinkBranchEn { get; set; }
        public string ProductCat { get; set; }
        public string URLHeaderReview { get; set; }
        /// <summary>
        /// The consent texts come in Th/En pairs, and each pair has a Display getter and a
        /// DisplayThEn getter further down.
        /// </summary>
        public string ApplicationConsentTh { get; set; }
        public string ApplicationConsentEn { get; set; }
        public string CreditScoringConsentTh { get; set; }
        public string CreditScoringConsentEn { get; set; }
        public string NCBEconsentTh { get; set; }
        public string NCBEconsentEn { get; set; }
        public string CrossSellConsentTh { get; set; }
        public string CrossSellConsentEn { get; set; }
        public string CRCConsentTh { get; set; }
        public string CRCConsentEn { get; set; }
        public string ManuConsentTh { get; set; }
        public string ManuConsentEn { get; set; }
        public Boolean? SubCardFlag { get; set; } 
        public Boolean? GetBankDay1 { get; set; }
        public Boolean? ThreeIn1Flag { get; set; }
        public Boolean? CRCConsentFlag { get; set; }
        public Boolean? ManuConsentFlag { get; set; }
        public string Lang { get; set; }
        /// <summary>
        /// Null means allowed: returns CanApply.Value when it is set, otherwise true. Because
        /// CanApply starts as true, it is null only when explicitly set to null, for example by a
        /// JSON null.
        /// </summary>
        public Boolean IsCanApply
        {
            get {
                if (CanApply.HasValue)
                {
                    return CanApply.Value;
                }
                return true;
            }
        }
        /// <summary>
        /// Null means not a sub card: this returns false when SubCardFlag is unset, the opposite
        /// default from IsCanApply.
        /// </summary>
        public bool IsSubCardFlag
        {
            get
            {
                if (SubCardFlag.HasValue)
                {
                    return SubCardFlag.Value;
                }
                return false;
            }
        }
        // เพิ่มเติม สำหรับแสดง
        public string CompanyNameTh { get; set; }
        public string CompanyNameEn { get; set; }
        /// <summary>
        /// Chooses only by Helper.IsEngLanguage and has no Thai-only override, so an English UI
        /// gets CompanyNameEn even during a Thai-only registration.
        /// </summary>
        public string CompanyNameThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return CompanyNameTh;
                }
                else
                {
                    return CompanyNameEn;
                }
            }
        }
        /// <summary>
        /// Starts as true, so a new entity, or JSON that omits the key, keeps true. An explicit
        /// JSON null overwrites it with null, which IsCanApply still reads as true.
        /// </summary>
        public Boolean? CanApply { get; set; } = true;
        /// <summary>
        /// Chooses in two stages. If a current registration exists and is Thai-only, the result is
        /// NameTh whatever the UI language; otherwise it follows Helper.IsEngLanguage. Example:
        /// English UI with a Thai-only registration gives NameTh, and English UI with no current
        /// registration gives NameEn.
        /// </summary>
        public string NameDisplay
        {
            get
            {
                // The short-circuit && keeps IsThaiOnly from being read when Current is null, so
                // the check falls through to the language test.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return NameTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return NameTh;
                }
                else
                {
                    return NameEn;
                }
            }
        }
        /// <summary>
        /// Skips the Thai-only check and follows only the UI language, so during a Thai-only
        /// registration it can differ from NameDisplay.
        /// </summary>
        public string NameDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return NameTh;
                }
                else
                {
                    return NameEn;
                }
            }
        }
        /// <summary>
        /// Same two-stage rule as NameDisplay, applied to the branch link fields.
        /// </summary>
        public string LinkBranchDisplay
        {
            get
            {
                // A Thai-only registration wins over the UI language, so LinkBranchTh is returned
                // even when the UI is English.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return LinkBranchTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return LinkBranchTh;
                }
                else
                {
                    return LinkBranchEn;
                }
            }
        }
        /// <summary>
        /// Language-only variant of LinkBranchDisplay; there is no Thai-only override.
        /// </summary>
        public string LinkBranchDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return LinkBranchTh;
                }
                else
                {
                    return LinkBranchEn;
                }
            }
        }
        /// <summary>
        /// Same two-stage rule as NameDisplay. There is no fallback between languages, so an empty
        /// ApplicationConsentEn yields empty text in an English UI rather than the Thai text.
        /// </summary>
        public string ApplicationConsentDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return ApplicationConsentTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return ApplicationConsentTh;
                }
                else
                {
                    return ApplicationConsentEn;
                }
            }
        }
        /// <summary>
        /// Language-only variant of ApplicationConsentDisplay, with the Thai-only override left
        /// out.
        /// </summary>
        public string ApplicationConsentDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return ApplicationConsentTh;
                }
                else
                {
                    return ApplicationConsentEn;
                }
            }
        }
        /// <summary>
        /// Thai-only registration first, then UI language, applied to the credit-scoring consent
        /// pair.
        /// </summary>
        public string CreditScoringConsentDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return CreditScoringConsentTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return CreditScoringConsentTh;
                }
                else
                {
                    return CreditScoringConsentEn;
                }
            }
        }
        /// <summary>
        /// Follows Helper.IsEngLanguage alone for the credit-scoring consent pair.
        /// </summary>
        public string CreditScoringConsentDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return CreditScoringConsentTh;
                }
                else
                {
                    return CreditScoringConsentEn;
                }
            }
        }

        /// <summary>
        /// Thai-only registration first, then UI language, applied to the NCBEconsent pair.
        /// </summary>
        public string NCBEconsentDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return NCBEconsentTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return NCBEconsentTh;
                }
                else
                {
                    return NCBEconsentEn;
                }
            }
        }
        /// <summary>
        /// Language-only choice for the NCBEconsent pair.
        /// </summary>
        public string NCBEconsentDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return NCBEconsentTh;
                }
                else
                {
                    return NCBEconsentEn;
                }
            }
        }
        /// <summary>
        /// Thai-only registration first, then UI language, applied to the cross-sell consent pair.
        /// </summary>
        public string CrossSellConsentDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return CrossSellConsentTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return CrossSellConsentTh;
                }
                else
                {
                    return CrossSellConsentEn;
                }
            }
        }
        /// <summary>
        /// Language-only choice for the cross-sell consent pair.
        /// </summary>
        public string CrossSellConsentDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return CrossSellConsentTh;
                }
                else
                {
                    return CrossSellConsentEn;
                }
            }
        }

        /// <summary>
        /// Thai-only registration first, then UI language, applied to the CRC consent pair. This
        /// getter does not consult CRCConsentFlag.
        /// </summary>
        public string CRCConsentDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return CRCConsentTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return CRCConsentTh;
                }
                else
                {
                    return CRCConsentEn;
                }
            }
        }
        /// <summary>
        /// Language-only choice for the CRC consent pair.
        /// </summary>
        public string CRCConsentDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return CRCConsentTh;
                }
                else
                {
                    return CRCConsentEn;
                }
            }
        }
        /// <summary>
        /// Thai-only registration first, then UI language, applied to the ManuConsent pair.
        /// ManuConsentFlag is not consulted here.
        /// </summary>
        public string ManuConsentDisplay
        {
            get
            {
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return ManuConsentTh;
                }
                if (!Helper.IsEngLanguage)
                {
                    return ManuConsentTh;
                }
                else
                {
                    return ManuConsentEn;
                }
            }
        }
        /// <summary>
        /// Language-only choice for the ManuConsent pair.
        /// </summary>
        public string ManuConsentDisplayThEn
        {
            get
            {
                if (!Helper.IsEngLanguage)
                {
                    return ManuConsentTh;
                }
                else
                {
                    return ManuConsentEn;
                }
            }
        }

        /// <summary>
        /// True only when a current registration exists and CompanyCode is exactly "TCS", compared
        /// case-sensitively with string ==. Examples: "tcs" gives false, and "TCS" before
        /// RegisterDetailModel.Current is set also gives false.
        /// </summary>
        public bool IsGaltatiaFlag
        {
            get
            {
                // Because it depends on static registration state, the same product can report
                // false before registration starts and true afterwards.
                if (RegisterDetailModel.Current != null && !CompanyCode.IsNullOrEmpty() && CompanyCode == "TCS")
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Set for the Tesco co-branded card products.
        /// </summary>
        public bool IsTescoFlag { get; set; }
    }

    /// <summary>
    /// List of DGLProduct
    /// </summary>
    public class DGLProductList : TotalRecords
	{
		/// <summary>
		/// Not initialized, so Product is null until it is assigned or deserialized; code that
		/// iterates it must check for null.
		/// </summary>
		public List<DGLProductEntity> Product { get; set; }
		public DGLProductList()
		{
		}
	}

	/// <summary>
	/// DGLProductGroup
	/// </summary>
	public class DGLProductGroupEntity : BaseEntity
	{
		/// <summary>
		/// Lower-camel names become the JSON keys on serialization. Newtonsoft matches keys
		/// case-insensitively when deserializing by default.
		/// </summary>
		public string dglCompanyCode { get; set; }
		public string displayNameTH { get; set; }
		public string displayNameEN { get; set; }
		public string companyImage { get; set; }
		/// <summary>
		/// Held as a string here, while DGLProductEntity.ApplyType is an int, so comparing the two
		/// needs a conversion.
		/// </summary>
		public string applyType { get; set; }
		public int menuID { get; set; }
	}

	/// <summary>
	/// List of DGLProductGroup
	/// </summary>
	public class DGLProductGroupList : TotalRecords
	{
		/// <summary>
		/// The constructor creates an empty list, so ProductGroup is never null on a new instance;
		/// the setter can still replace it with null, for example from a JSON null.
		/// </summary>
		private List<DGLProductGroupEntity> _productGroupList;
		public DGLProductGroupList()
		{
			_productGroupList = new List<DGLProductGroupEntity>();
		}

		public List<DGLProductGroupEntity> ProductGroup
		{
			get { return _productGroupList; }
			set { _productGroupList = value; }
		}
	}

	/// <summary>
	/// DGLPromotionZENVARO
	/// </summary>
	public class DGLPromotionZENVAROEntity : BaseEntity
	{
		/// <summary>
		/// The nullable rates, amounts and dates stay null when absent; no range or date-window
		/// check happens in this class.
		/// </summary>
		public int PromotionID { get; set; }
		public string CardFace { get; set; }
		public string MarketingCode { get; set; }
		public string ProductCode { get; set; }
		public string DealerCode { get; set; }
		public string LoanType { get; set; }
		public string SchemeCode { get; set; }
		public decimal? InterestRate { get; set; }
		public decimal? CalulateRate { get; set; }
		public int? TotalTerm { get; set; }
		public decimal? MinAmount { get; set; }
		public decimal? MaxAmount { get; set; }
		public decimal? MinInterestAmount { get; set; }
		/// <summary>
		/// A null StartDate or EndDate carries no bound; nothing here decides whether a promotion
		/// is currently valid.
		/// </summary>
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }
	}

	/// <summary>
	/// List of DGLPromotionZENVARO
	/// </summary>
	public class DGLPromotionZENVAROList : TotalRecords
	{
		public List<DGLPromotionZENVAROEntity> Promotions { get; set; }
		public DGLPromotionZENVAROList()
		{
		}
	}

	/// <summary>
	/// DGLProvince
	/// </summary>
	public class DGLProvinceEntity : BaseEntity
	{
		public string ProvinceIDTB31 { get; set; }
		public string ProvinceId { get; set; }
		/// <summary>
		/// The JSON keys ProvinceDescTh and ProvinceDescEn are bound to NameTh and NameEn.
		/// </summary>
		[JsonProperty(PropertyName = "ProvinceDescTh")]
		public string NameTh { get; set; }
		[JsonProperty(PropertyName = "ProvinceDescEn")]
		public string NameEn { get; set; }
		public string BkkUpc { get; set; }
		public int? ActiveStatus { get; set; }

		/// <summary>
		/// Uses the same Thai-only-then-language rule as the product NameDisplay. Provinces have no
		/// language-only variant.
		/// </summary>
		public string NameDisplay
		{
			get
			{
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
					return NameTh;
				}
				if (!Helper.IsEngLanguage)
				{
					return NameTh;
				}
				else
				{
					return NameEn;
				}
			}
		}
		/// <summary>
		/// Null until assigned, so the districts of a province are only present if the payload or a
		/// caller supplies them.
		/// </summary>
		public DGLDistrictList District { get; set; }
	}

	/// <summary>
	/// List of DGLProvince
	/// </summary>
	public class DGLProvinceList : TotalRecords
	{
		/// <summary>
		/// Null until assigned; the empty constructor does not create the list.
		/// </summary>
		public List<DGLProvinceEntity> Provinces { get; set; }
		public DGLProvinceList()
		{
		}
	}

	/// <summary>
	/// DGLRequestCreditCardTemp
	/// </summary>
	public class DGLRequestCreditCardTempEntity : BaseEntity
	{
		public string CifNo { get; set; }
		public string TranCode { get; set; }
		public string CitizenID { get; set; }
		public string NCBEconsentRef { get; set; }
		/// <summary>
		/// The consent date is kept as text and is not parsed or validated here.
		/// </summary>
		public string NCBEconsentDate { get; set; }
		public string DGLProductID { get; set; }
		public string DGLProductName { get; set; }
		public string DGLCompanyCode { get; set; }
		public string DraftSendFileID { get; set; }
		/// <summary>
		/// Created eagerly so the chain request.SubmitApp.CCApplication is reachable on a new
		/// instance. With Newtonsoft's default object-creation handling, deserialization fills this
		/// existing object.
		/// </summary>
		public DGLRequestCC_SubmitAppTempEntity SubmitApp { get; set; } = new DGLRequestCC_SubmitAppTempEntity();
	}

	/// <summary>
	/// List of DGLRequestCreditCardTemp
	/// </summary>
	public class DGLRequestCCTempList : TotalRecords
	{
		/// <summary>
		/// Starts as an empty list, so adding drafts needs no null check.
		/// </summary>
		public List<DGLRequestCreditCardTempEntity> Requests { get; set; } = new List<DGLRequestCreditCardTempEntity>();
	}

	/// <summary>
	/// DGLRequestCC_SubmitAppTemp
	/// </summary>
	public class DGLRequestCC_SubmitAppTempEntity : BaseEntity
	{
		/// <summary>
		/// Eagerly created, continuing the null-free chain from the request down to the application
		/// fields.
		/// </summary>
		public ApplicationObjectTemp CCApplication { get; set; } = new ApplicationObjectTemp();
	}

	/// <summary>
	/// List of DGLRequestCC_SubmitAppTemp
	/// </summary>
	public class DGLRequestCC_SubmitAppTempList : TotalRecords
	{
		public List<DGLRequestCC_SubmitAppTempEntity> Requests { get; set; } = new List<DGLRequestCC_SubmitAppTempEntity>();
	}

	/// <summary>
	/// Does not derive from BaseEntity. All of its scalar fields, including percents and flags, are
	/// carried as strings, so formatting is left to whoever fills them.
	/// </summary>
	public class ApplicationObjectTemp
	{
		public string RefAccountNo { get; set; }
		public string CardFace { get; set; }
		public string BillingCycle { get; set; }
		public string ApplicantType { get; set; }
		public string FormType { get; set; }
		public string CreditLimitPercent { get; set; }
		public string EBillingFlag { get; set; }
		public string SelfDeclareIssurer { get; set; }
		public string SupCardSpendingPercent { get; set; }
		/// <summary>
		/// Each nested object below is created with the parent, so paths such as
		/// CCApplication.PersonalInfo.Address can be filled directly.
		/// </summary>
		public DigitalLendingInfoObjectTemp DGLInfo { get; set; } = new DigitalLendingInfoObjectTemp();
		public PersonalInfoObjectTemp PersonalInfo { get; set; } = new PersonalInfoObjectTemp();
		/// <summary>
		/// A separate instance of the same type as PersonalInfo, so filling one leaves the other
		/// untouched.
		/// </summary>
		public PersonalInfoObjectTemp PersonalInfoSup { get; set; } = new PersonalInfoObjectTemp();
		public SaleTransactionObjectTemp SaleTransaction { get; set; } = new SaleTransactionObjectTemp();
		public BankAccountCashObjectTemp BankAccountCash { get; set; } = new BankAccountCashObjectTemp();
		public selfDeclareIssurersObject SelfDeclareIssurers { get; set; } = new selfDeclareIssurersObject();
	}

	/// <summary>
	/// Device and connection details for the application, all kept as strings.
	/// </summary>
	public class DigitalLendingInfoObjectTemp
	{
		public string MobileKycAccount { get; set; }
		public string MobileNcbEconsent { get; set; }

		public string OsType { get ; set; }
		public string OsVersion { get; set; }
		public string Model { get; set; }
		public string Product { get; set; }
		public string IPAddress { get; set; }
		public string MacAddress { get; set; }
		public string MethodConnection { get; set; }
		public string Rooted { get; set; }
		/// <summary>
		/// A string set independently; nothing here keeps it in step with FileInfos.Count.
		/// </summary>
		public string NoOfFile { get; set; }
		/// <summary>
		/// The property name, spelled as it stands, is the JSON key, so renaming it changes the
		/// wire format.
		/// </summary>
		public List<ActivityLogObjectTemp> ActivtyLogs { get; set; } = new List<ActivityLogObjectTemp>();
		public List<FileInfoObjectTemp> FileInfos { get; set; } = new List<FileInfoObjectTemp>();
	}
		
	public class ActivityLogObjectTemp
	{
		public string ActionCode { get; set; }
		public string ActionDesp { get; set; }
		/// <summary>
		/// Stored as text, not as System.DateTime, so no parsing or time-zone handling happens
		/// here.
		/// </summary>
		public string DateTime { get; set; }
	}

	public class FileInfoObjectTemp
	{
		public string FileNo { get; set; }
		public string DocType { get; set; }
		public string FileName { get; set; }
	}

	/// <summary>
	/// Shared shape for both the primary applicant and the supplementary applicant in
	/// ApplicationObjectTemp.
	/// </summary>
	public class PersonalInfoObjectTemp
	{
		public string PersonalType { get; set; }
		public string IDType { get; set; }
		public string CitizenId { get; set; }
		public string ThaiTitle { get; set; }
		public string ThaiFirstName { get; set; }
		public string ThaiLastName { get; set; }
		public string EngTitle { get; set; }
		public string EngFirstName { get; set; }
		public string EngLastName { get; set; }
		public string MailingAddress { get ; set; }
		public string BirthDate { get; set; }
		public string Gender { get; set; }
		public string MaritalStatus { get; set; }
		public string Nationality { get; set; }
		public string EmailAddress { get; set; }
		public string TotalIncome { get ; set; }
		public string RelationType { get; set; }
		public string TcFlg { get; set; }
		public string ConsentCreditScoringFlg { get; set; }
		public string EConsentFlg { get; set; }
		public string ConsentCrossSellFlg { get; set; }
		public string ConsentCRCFlg { get ; set; }
		/// <summary>
		/// A text flag only; nothing in this class copies addresses from the primary applicant.
		/// </summary>
		public string CopyAddressFromPrimaryFlg { get; set; }
		/// <summary>
		/// The three lists and OtherIncome are created with the object, so adding entries needs no
		/// null checks.
		/// </summary>
		public List<AddressCCObjectTemp> Address { get; set; } = new List<AddressCCObjectTemp>();
		public List<ContactInfoObjectTemp> ContactInfo { get; set; } = new List<ContactInfoObjectTemp>();
		public List<JobHistoryObjectTemp> jobHistorys { get; set; } = new List<JobHistoryObjectTemp>();
		public OtherIncomeObjectTemp OtherIncome { get; set; } = new OtherIncomeObjectTemp();
	}
		
	/// <summary>
	/// Holds the free address lines alongside the split parts (village, number, road and the rest),
	/// each as text.
	/// </summary>
	public class AddressCCObjectTemp
	{
		public string AddressType { get; set; }
		public string CompanyName { get; set; }
		public string AddressLine1 { get; set; }
		public string AddressLine2 { get; set; }
		public string AddressLine3 { get; set; }
		public string Zipcode { get; set; }
		public string EditFlag { get; set; }
		public string Village { get; set; }
		public string AddressNo { get; set; }
		public string Moo { get; set; }
		public string Soi { get; set; }
		public string Road { get; set; }
		public string SubDistrict { get; set; }
		public string District { get; set; }
		public string Province { get; set; }
		public string Country { get; set; }
		public string AccomodationType { get; set; }
		public string AccomodationYear { get; set; }
		public string AccomodationMonth { get; set; }
		public string RentCost { get; set; }
	}

	public class ContactInfoObjectTemp
	{
		public string ContactType { get; set; }
		public string AddressType { get; set; }
		public string TelNo { get; set; }
		public string TelExtNo { get; set; }
		public string AvaiableTimeFrom { get; set; }
		public string AvaiableTimeTo { get ; set; }
	}

	/// <summary>
	/// JobSeq is a string, so any ordering of job entries is by whatever the filler writes.
	/// </summary>
	public class JobHistoryObjectTemp
	{
		public string JobSeq { get; set; }
		public string CompanyName { get; set; }
		public string Position { get; set; }
		public string BusinessType { get; set; }
		public string JobType { get; set; }
		public string Department { get; set; }
		public string JobLongevityYear { get; set; }
		public string JobLongevityMonth { get; set; }
		public string TelNo { get; set; }
		public string TelExtNo { get; set; }
	}

	public class OtherIncomeObjectTemp
	{
		public string SourceOtherIncome { get; set; }
		public string Income { get; set; }
	}

	/// <summary>
	/// Amounts, rates and terms are strings, so numeric formatting and rounding are decided by
	/// whoever fills them.
	/// </summary>
	public class SaleTransactionObjectTemp
	{
		public string LoanType { get; set; }
		public string MktCode { get; set; }
		public string DealerCode { get; set; }
		public string ProductCode { get; set; }
		public string FinanceAmount { get; set; }
		public string SchemeCode { get; set; }
		public string IntRate1 { get; set; }
		public string CucRate1 { get; set; }
		public string Term1 { get; set; }
		public string BankCode { get; set; }
		public string BankAccount { get; set; }
		public string Installment1Amount { get; set; }
		public string Interest1Amount { get; set; }
		public string Cuc1Amount { get; set; }
	}

	public class BankAccountCashObjectTemp
	{
		public string BypassFlag { get; set; }
		public string BankCode { get; set; }
		public string BankAccount { get; set; }
	}

	/// <summary>
	/// The lower-case class and property names are kept as they stand, and the property names
	/// become the JSON keys.
	/// </summary>
	public class selfDeclareIssurersObject
	{
		public string bankCode { get; set; }
		public string creditLimit { get; set; }
	}

	/// <summary>
	/// DGLRequestLoan
	/// </summary>
	public class DGLRequestLoanEntity : BaseEntity
	{
		/// <summary>
		/// Unlike the credit-card draft, the nested ReferenceID, CreateApp and FileImages start
		/// null and must be assigned before use.
		/// </summary>
		public string CifNo { get; set; }
		public string TranCode { get; set; }
		public string CitizenID { get; set; }
		public string BranchNo { get; set; }
		public string AccountNo { get; set; }
		public string DebitAccountNo { get; set; }
		public string BankCode { get; set; }
		public DGLRequestLoan_GetReferenceEntity ReferenceID { get; set; }
		public DGLRequestLoan_CreateAppEntity CreateApp { get; set; }
		public DGLRequestLoan_DocFileList FileImages { get; set; }
	}

	/// <summary>
	/// List of DGLRequestLoan
	/// </summary>
	public class DGLRequestList : TotalRecords
	{
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public List<DGLRequestLoanEntity> Requests { get; set; }
	}
	
	/// <summary>
	/// DGLRequestLoan_GetReference
	/// </summary>
	public class DGLRequestLoan_GetReferenceEntity : BaseEntity
	{
		public String SP1 {get;set;}
		public String SP2 {get;set;}
		public String SP3 {get;set;}
		public String SP4 {get;set;}
		public String SP5 {get;set;}
		public String SP6 {get;set;}
		public String SP7 {get;set;}
		public String SP8 {get;set;}
		public String SP9 {get;set;}
		public String SP10 {get;set;}
	}

	/// <summary>
	/// List of DGLRequestLoan_GetReference
	/// </summary>
	public class DGLRequestLoan_GetReferenceList : TotalRecords
	{
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public List<DGLRequestLoan_GetReferenceEntity> Requests { get; set; }
	}

	/// <summary>
	/// DGLRequestLoan_CreateApp
	/// </summary>
	public class DGLRequestLoan_CreateAppEntity : BaseEntity
	{
		/// <summary>
		/// The reference fields of the loan application; ApplyDate is a non-nullable DateTime, so
		/// if it is never set it holds DateTime.MinValue.
		/// </summary>
		public String LeadDSA { get; set; }
		public String CloseDSA { get; set; }
		public String IDNo { get; set; }
		public String CifNo { get; set; }
		public String CouponNo { get; set; }
		public String CRMReferenceNo { get; set; }
		public DateTime ApplyDate { get; set; }
		public String EventCode { get; set; }
		/// <summary>
		/// A nullable flag, so an unknown payroll status stays null rather than false.
		/// </summary>
		public bool? IsAppPayroll { get; set; }
		public String Ref1 { get; set; }
		public String Ref2 { get; set; }
		public String Ref3 { get; set; }
		public String Ref4 { get; set; }
		public String Ref5 { get; set; }
		/// <summary>
		/// Personal and Loan start null and must be created before entries are added.
		/// </summary>
		public List<PersonalObject> Personal { get; set; }
		public List<LoanObject> Loan { get; set; }

	}

	/// <summary>
	/// List of DGLRequestLoan_CreateApp
	/// </summary>
	public class DGLRequestLoan_CreateAppList : TotalRecords
	{
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public List<DGLRequestLoan_CreateAppEntity> Requests { get; set; }
	}

	/// <summary>
	/// PersonalObject
	/// </summary>
	public class PersonalObject
	{
		/// <summary>
		/// An enum that Newtonsoft writes as its numeric value by default. If it is unset, it holds
		/// the enum's zero value.
		/// </summary>
		public PersonalType PersonalType { get; set; }
		public string IDType { get; set; }
		public string IDNo { get; set; }
		public string TitleCodeTH { get; set; }
		public string FirstNameTH { get; set; }
		public string LastNameTH { get; set; }
		public string MidNameTH { get; set; }
		public string TitleCodeEN { get; set; }
		public string FirstNameEN { get; set; }
		public string LastNameEN { get; set; }
		public string MidNameEN { get; set; }
		public string Gender { get; set; }
		/// <summary>
		/// Non-nullable, so an unset birth date is DateTime.MinValue rather than null.
		/// </summary>
		public DateTime BirthDate { get; set; }
		public string Married { get; set; }
		public string Nationality { get; set; }
		public decimal TotalAsset { get; set; }
		public string OccupationType { get; set; }
		public string JobType { get; set; }
		public string Position { get; set; }
		public string Department { get; set; }
		/// <summary>
		/// A non-nullable decimal, so a missing income reads as 0, whereas a missing OtherIncome
		/// stays null.
		/// </summary>
		public decimal Income { get; set; }
		public decimal? OtherIncome { get; set; }
		public string SourceOtherIncome { get; set; }
		/// <summary>
		/// WorkYear defaults to 0, while WorkMonth is nullable, so the two report an unset value
		/// differently.
		/// </summary>
		public int WorkYear { get; set; }
		public int? WorkMonth { get; set; }
		public int? NumberChildren { get; set; }
		public int? NumberChildenStudying { get; set; }
		public bool? IsAllowSendSms { get; set; }
		public string Qualification { get; set; }
		public int? ContactNo { get; set; }
		public string RelationType { get; set; }
		public string Country { get; set; }
		public string CountrySourceIncome { get; set; }
		public string MobilePhone { get; set; }
		public string PreviousCompany { get; set; }
		public string PreviousDepartment { get; set; }
		public string PreviousPosition { get; set; }
		public decimal? PreviousIncome { get; set; }
		public int? PreviousWorkYear { get; set; }
		public int? PreviousWorkMonth { get; set; }
		public string SpouseIDType { get; set; }
		public string SpouseIDNo { get; set; }
		public string SpouseCifNo { get; set; }
		public string SpouseTitleCodeTH { get; set; }
		public string SpouseFirstNameTH { get; set; }
		public string SpouseLastNameTH { get; set; }
		public string SpouseMidNameTH { get; set; }
		public string SpouseTitleCodeEN { get; set; }
		public string SpouseFirstNameEN { get; set; }
		public string SpouseLastNameEN { get; set; }
		public string SpouseMidNameEN { get; set; }
		/// <summary>
		/// The NCB consent fields are nullable, so a consent that was never recorded stays null
		/// rather than false.
		/// </summary>
		public bool? NCBConsentStatus { get; set; }
		public DateTime? NCBConsentDate { get; set; }
		public bool? NCBConsentModel { get; set; }
		public string MailingAddress { get; set; }
		/// <summary>
		/// Null until assigned, unlike the pre-created address list in PersonalInfoObjectTemp.
		/// </summary>
		public List<AddressObject> Address { get; set; }
	}

	/// <summary>
	/// LoanObject
	/// </summary>
	public class LoanObject
	{
		/// <summary>
		/// The enum properties here default to their zero value when they are not set.
		/// </summary>
		public PaymentType PaymentType { get; set; }
		public PaymentDueDateType PayDueDateType { get; set; }
		public int? PayDueDateMonth { get; set; }
		/// <summary>
		/// RequestAmount and RequestLoanTerm are non-nullable and default to 0 when not set.
		/// </summary>
		public decimal RequestAmount { get; set; }
		public int RequestLoanTerm { get; set; }
	}

	/// <summary>
	/// AddressObject
	/// </summary>
	public class AddressObject
	{
		/// <summary>
		/// Phones and residence periods are text, while AddressStatus and HomePersonalStatus are
		/// non-nullable enums holding their zero value by default.
		/// </summary>
		public string AddressType { get; set; }
		public string Soi { get; set; }
		public string Road { get; set; }
		public string SubDistrict { get; set; }
		public string District { get; set; }
		public string Province { get; set; }
		public string Zipcode { get; set; }
		public string Phone1 { get; set; }
		public string Phone1To { get; set; }
		public string Phone1Ext { get; set; }
		public string Phone2 { get; set; }
		public string Phone2To { get; set; }
		public string Phone2Ext { get; set; }
		public string Email { get; set; }
		public string ResideYear { get; set; }
		public string ResideMonth { get; set; }
		public AddressStatus AddressStatus { get; set; }
		/// <summary>
		/// The nullable amounts in this class stay null when they do not apply, which is distinct
		/// from 0.
		/// </summary>
		public decimal? RentAmount { get; set; }
		public HomePersonalStatus HomePersonalStatus { get; set; }
		public decimal? BurdenFreeAmount { get; set; }
		public string InstallmentBank { get; set; }
		public decimal? InstallmentOSAmount { get; set; }
		public decimal? InstallmentAmount { get; set; }
		public string LoanBank { get; set; }
		public decimal? LoanLimit { get; set; }
		public string LoanType { get; set; }
		public string OfficeTitle { get; set; }
		public string OfficeTitleExt { get; set; }
		public string OfficeName { get; set; }
	}

	/// <summary>
	/// DGLRequestLoan_DocFile
	/// </summary>
	public class DGLRequestLoan_DocFileEntity : BaseEntity
	{
		/// <summary>
		/// The name and the extension are stored separately, and nothing here joins them into one
		/// string.
		/// </summary>
		public String FileName { get; set; }
		public string FileExtension { get; set; }
	}
}
