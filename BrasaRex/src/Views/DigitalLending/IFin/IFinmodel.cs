/*
 * Holds one loan application in progress as a single shared object, created once and reached
 * through Instance, so every screen reads and writes the same state. It keeps draft identity
 * fields, contact data, the loan calculation, customer info, lookup lists, the chosen payout
 * account and system config. Members marked JsonIgnore are left out when Newtonsoft.Json
 * serializes the model. The nested classes hold per-page data, and IFinDraftDatabase is a
 * sqlite-net row that raises PropertyChanged on every set. Clear swaps several members for fresh
 * objects and resets the counters and reference numbers, while the members it leaves out keep
 * their values.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.SAL;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public sealed class IFinModel
    {
        /// <summary>
        /// Created once by the static initializer; with the private constructor below, this is the
        /// only instance there is.
        /// </summary>
        private static readonly IFinModel instance = new IFinModel();

        /////////// Start IfIn Loan pict detail ////////////
        public string DraftId { get; set; }
        /// <summary>
        /// Clear sets this back to 0 and DraftId back to an empty string; SaveDateTime and Code are
        /// not reset there.
        /// </summary>
        public int LatestSavePoint { get; set; }
        public DateTime? SaveDateTime { get; set; }
        public string FileName { get; set; }
        public string Code { get; set; }
        /////////// End IfIn Loan pict detail ////////////
        public IFinModelDropLead IFinDropLead { get; set; } = new IFinModelDropLead();
        /// <summary>
        /// Each starts as a new empty object so reads never see null. Clear assigns new objects
        /// rather than emptying these, so a reference taken earlier still shows the old data.
        /// </summary>
        public IFinCalculationEntity IFinLoanCal { get; set; } = new IFinCalculationEntity();
        public CustInfoBusEntity CustomerInfo { get; set; } = new CustInfoBusEntity();
        public ListOfValueList IFInLOV { get; set; } = new ListOfValueList();
        public DGLProvinceList IFinProvinceData { get; set; } = new DGLProvinceList();

        /// <summary>
        /// Newtonsoft.Json skips these four lookup lists and StatusBarText, so they are absent from
        /// serialized output. Clear does not reset them.
        /// </summary>
        [JsonIgnore]
        public DGLProvinceList ResponseDataAddressList { get; set; } = new DGLProvinceList();
        [JsonIgnore]
        public AccountList MyAccountList { get; set; } = new AccountList();
        [JsonIgnore]
        public BankList MyBankList { get; set; } = new BankList();
        [JsonIgnore]
        public DGLRequireDocumentList ReqDocList { get; set; } = new DGLRequireDocumentList();
        /// <summary>
        /// Serialized with the model and replaced with an empty instance by Clear, so BankReceive
        /// and PaymentMethod return to null.
        /// </summary>
        public IFinModelPage5SelectAccount Page5SelectAccount { get; set; } = new IFinModelPage5SelectAccount();
        /// <summary>
        /// Clear does not reset this list, so its values carry over into the next application.
        /// </summary>
        public SystemConfigList IFinSystemConfigList { get; set; } = new SystemConfigList();
        /////////// Data / value    ////////////////

        [JsonIgnore]
        public string[] StatusBarText = new string[] {
            Resources.IFinResources.ifinstatusbar_personalinfo_text,
            Resources.IFinResources.ifinstatusbar_takephoto_text,
            Resources.IFinResources.ifinstatusbar_checkncb_text,
            Resources.IFinResources.ifinstatusbar_waitforapprove_text
        };

        /// <summary>
        /// Default to 0, and Clear leaves all three values as they are.
        /// </summary>
        public int LoanMinIncomeSa { get; set; }
        public int LoanMinIncomeSe { get; set; }
        public double LoanIncomePeriodAmount { get; set; }
        /// <summary>
        /// Reset to 0 by Clear; nothing in this class increments it.
        /// </summary>
        public int countErrorDopa { get; set; }

        /// <summary>
        /// Get instance of this Singleton
        /// </summary>
        public static IFinModel Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Private so no other code can create a second copy and split the shared state.
        /// </summary>
        private IFinModel()
        {
        }

        /// <summary>
        /// Every field is a string that starts as null; Clear replaces the whole object, so all of
        /// them go back to null.
        /// </summary>
        public class IFinModelDropLead
        {
            public string MoreTelephoneNumber { get; set; }
            public string ContactFullNameTH { get; set; }
            public string ContactFullNameEN { get; set; }
            public string MobileNoOTP { get; set; }
            public string Email { get; set; }
            public string DropLeadType { get; set; }
            public string SubChannel { get; set; }
            public string ContactFirstName { get; set; }
            public string ContactLastName { get; set; }
            public string ContactMobile { get; set; }
            public string ContactTelAdded { get; set; }
            public string ContactEmail { get; set; }
            public string ContactProvince { get; set; }
            public string ContactDistrict { get; set; }
            public string ContactSubDistrict { get; set; }
            public string ContactZipCode { get; set; }

        }
        /// <summary>
        /// All three flags start false, so a flag that was never set reads the same as a declined
        /// one.
        /// </summary>
        public class IFinModelAcceptTermConPage
        {
            public bool IsAcceptSaleAgreement { get; set; }
            public bool IsAcceptLoanAgreement { get; set; }
            public bool IsAcceptLeasebackAgreement { get; set; }
        }
        /// <summary>
        /// The sqlite-net attributes let this class be stored as a table, with ID assigned on
        /// insert. Age is nullable so "not entered" can be told apart from 0.
        /// </summary>
        public class IFinModelPage1PersonalInfo
        {
            [PrimaryKey, AutoIncrement]
            public int ID { get; set; }
            public string ThaiFirstName { get; set; }
            public string ThaiLastName { get; set; }
            public string Gender { get; set; }
            public string Nationality { get; set; }
            public int? Age { get; set; }
            public DateTime? DateOfBirth { get; set; }
            public string CitizenID { get; set; }
            public string MobileNo { get; set; }
        }

        /// <summary>
        /// IsUseRegisterAddress is nullable, giving three states: unanswered, true and false.
        /// </summary>
        public class IFinModelPage2AddressInfo
        {
            public string RegisterAddressStatus { get; set; }
            public string RegisterAddress { get; set; }
            public string RegisterProvince { get; set; }
            public string RegisterDistrict { get; set; }
            public string RegisterSubDistrict { get; set; }
            public string RegisterZipCode { get; set; }
            public bool? IsUseRegisterAddress { get; set; }
            public string PhoneNo { get; set; }
            public string AddedPhoneNo { get; set; }
        }

        /// <summary>
        /// HaveSlip can be null until answered; TotalIncome is a double that starts at 0.
        /// </summary>
        public class IFinModelPage3IncomeInfo
        {
            public bool? HaveSlip { get; set; }
            public string Occupation { get; set; }
            public string CompanyName { get; set; }
            public string CompanyPhone { get; set; }
            public string CompanyPhoneSub { get; set; }
            public string AgeOfCurrentOccupation { get; set; }
            public string AgeOfCurrentOccupationExtra { get; set; }
            public Double TotalIncome { get; set; }
        }

        public class IFinModelPage5SelectAccount
        {
            public BankEntity BankReceive { get; set; }
            public string BankAccountNo { get; set; }
            public bool? PaymentMethod { get; set; }
        }

        /// <summary>
        /// Both lists start empty so callers can add to them without a null check.
        /// </summary>
        public class IFinModelTakePhotoDocList
        {
            public List<RequestDocumentModel> RequestDocumentList { get; set; } = new List<RequestDocumentModel>();
            public List<int> RequestDocumentMapIdList { get; set; } = new List<int>();
        }

        /// <summary>
        /// Amounts, duration and rate are held as strings, so this holds already formatted values
        /// rather than numbers to compute with.
        /// </summary>
        public class IFinModelConfirmInformation
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public DateTime? DOB { get; set; }
            public string CitizenID { get; set; }
            public string FullAddress { get; set; }
            public string TotalIncome { get; set; }

            ///////////
            /// Loan request
            ///
            public string RequestAmount { get; set; }
            public string RepaymentDulation { get; set; }
            public string RepaymentAmountPerMonth { get; set; }
            public string InterestRate { get; set; }

            ///////
            /// Bank
            ///
            public BankEntity BankOfAccToReviece { get; set; }
            public string AccNoToRecieve { get; set; }
            // accept term bool
            public bool? IsAcceptTerm { get; set; }
        }

        public class IFinModelConfirmNCB
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public DateTime? DOB { get; set; }
            public string CitizenID { get; set; }
            public string PhoneNo { get; set; }
            public string NCBReferenceNumber { get; set; }
            public DateTime? NCBTimeStamp { get; set; }
            public bool? IsNCBGranted { get; set; }
        }

        /// <summary>
        /// One draft row per saved record. SaveData holds the draft payload as a string, and
        /// LastSavePoint and Code are stored next to it.
        /// </summary>
        public class IFinDraftDatabase : INotifyPropertyChanged
        {

            private int id;
            private string draftID;
            private string saveData;
            private int lastSavePoint;
            private DateTime saveDraftDate;
            private string code;

            /// <summary>
            /// SQLite fills ID on insert; an ID of 0 means the row has not been inserted yet.
            /// </summary>
            [PrimaryKey, AutoIncrement]
            public int ID
            {
                get { return id; }
                set
                {
                    id = value;
                    OnPropertyChanged("ID");
                }
            }

            /// <summary>
            /// NotNull makes the column NOT NULL, so inserting a row whose DraftID is null fails.
            /// </summary>
            [NotNull]
            public string DraftID
            {
                get { return draftID; }
                set
                {
                    draftID = value;
                    OnPropertyChanged("DraftID");
                }
            }

            [NotNull]
            public string SaveData
            {
                get { return saveData; }
                set
                {
                    saveData = value;
                    OnPropertyChanged("SaveData");
                }
            }

            /// <summary>
            /// LastSavePoint and SaveDraftDate are value types and can never be null, so here
            /// NotNull only shapes the column definition.
            /// </summary>
            [NotNull]
            public int LastSavePoint
            {
                get { return lastSavePoint; }
                set
                {
                    lastSavePoint = value;
                    OnPropertyChanged("LastSavePoint");
                }
            }

            [NotNull]
            public DateTime SaveDraftDate
            {
                get { return saveDraftDate; }
                set
                {
                    saveDraftDate = value;
                    OnPropertyChanged("SaveDraftDate");
                }
            }

            [NotNull]
            public string Code
            {
                get { return code; }
                set
                {
                    code = value;
                    OnPropertyChanged("Code");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The null-conditional call means no error when nothing is subscribed. Each setter
            /// stores the field first and raises afterwards, so handlers read the new value; the
            /// event fires even when the value is unchanged.
            /// </summary>
            private void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Not stored: on each read it calls PrinoMex.Current.IsReturning(). A true result gives
        /// ExistingCustomer, and any other result, including null if the call can return it, gives
        /// NewCustomer.
        /// </summary>
        public ESignatureFlow EsigFlow
        {
            get
            {
                if(PrinoMex.Current.IsReturning() == true)
                {
                    //existing customer
                    return ESignatureFlow.ExistingCustomer;
                }
                else
                {
                    return ESignatureFlow.NewCustomer;
                }
            }
        }
        /// <summary>
        /// Clear does not reset EsigJobCategory; it resets only the two reference numbers below.
        /// </summary>
        public ESignatureJobCategory EsigJobCategory { get; set; }
        public string IFinESignatureRPReferenceNumber { get; set; }
        public string IFinESignatureFenlarexReferenceNumber { get; set; }

        /// <summary>
        /// Gets the model ready for a new application without creating a new instance, so Instance
        /// stays the same object.
        /// </summary>
        public void Clear()
        {
            this.IFinLoanCal = new IFinCalculationEntity()
            {

            };

            this.CustomerInfo = new CustInfoBusEntity()
            {

            };


            this.IFinDropLead = new IFinModelDropLead()
            {

            };

            this.IFInLOV = new ListOfValueList()
            {

            };

            this.IFinProvinceData = new DGLProvinceList()
            {

            };

            // A save point of 0 together with an empty DraftId leaves the model with no draft in
            // progress.
            this.LatestSavePoint = 0;

            this.DraftId = string.Empty;

            this.FileName = string.Empty;

            this.Page5SelectAccount = new IFinModelPage5SelectAccount()
            {

            };

            // Both reference numbers become empty strings rather than null, so later string checks
            // on them do not hit null.
            this.countErrorDopa = 0;
            this.IFinESignatureFenlarexReferenceNumber = string.Empty;
        this.IFinESignatureRPReferenceNumber = string.Empty;
}
    }
}
