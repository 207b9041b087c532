/*
 * Models a digital lending loan request as nested objects. DGLRequestLoanTempEntity ties together
 * a reference block, a create-application block and a document-file block. Three of the entities
 * have TotalRecords-derived wrappers, each holding a Requests list. The create-application block
 * holds lists of PersonalObjectTemp and LoanObjectTemp, and each person holds a list of
 * AddressObjectTemp. Every business value, including amounts, dates and flags, is a string, so
 * nothing here parses values or checks formats. Nested objects and lists start non-null, except
 * the Files list of DGLRequestLoan_DocFileList.
 */
using System.Collections.Generic;
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending
{
    /// <summary>
    /// Lists DGLRequestLoan_DocFileEntity files together with ten string slots, SP1 to SP10, and a
    /// DocReqID. Files has no initializer, so it is null until assigned.
    /// </summary>
    public class DGLRequestLoan_DocFileList : TotalRecords
    {
        public List<DGLRequestLoan_DocFileEntity> Files { get; set; }
        public string SP1 { get; set; }
        public string SP2 { get; set; }
        public string SP3 { get; set; }
        public string SP4 { get; set; }
        public string SP5 { get; set; }
        public string SP6 { get; set; }
        public string SP7 { get; set; }
        public string SP8 { get; set; }
        public string SP9 { get; set; }
        public string SP10 { get; set; }
        public string DocReqID { get; set; }
    }

    /// <summary>
    /// Root of a temp loan request. The three nested objects are created with the instance, so
    /// ReferenceID.SP1 or CreateApp.Personal can be read on a new instance without a null check.
    /// </summary>
    public class DGLRequestLoanTempEntity : BaseEntity
    {
        public string CifNo { get; set; }
        public string TranCode { get; set; }
        public string CitizenID { get; set; }
        public string BranchNo { get; set; }
        public string AccountNo { get; set; }
        public string DebitAccountNo { get; set; }
        public string BankCode { get; set; }
        public string NCBEconsentRef { get; set; }
        public string DGLProductID { get; set; }
        public string DGLProductName { get; set; }
        public DGLRequestLoan_GetReferenceTempEntity ReferenceID { get; set; } = new DGLRequestLoan_GetReferenceTempEntity();
        public DGLRequestLoan_CreateAppTempEntity CreateApp { get; set; } = new DGLRequestLoan_CreateAppTempEntity();
        /// <summary>
        /// FileImages carries the SP slots, DocReqID and DraftReferenceID of the document upload,
        /// not file entries.
        /// </summary>
        public DGLRequestLoan_DocFileTempList FileImages { get; set; } = new DGLRequestLoan_DocFileTempList();
    }

    /// <summary>
    /// Requests starts empty, so Count is 0 and enumeration works before any item is added.
    /// </summary>
    public class DGLRequestTempList : TotalRecords
    {
        public List<DGLRequestLoanTempEntity> Requests { get; set; } = new List<DGLRequestLoanTempEntity>();
    }


    /// <summary>
    /// Holds only the ten string slots SP1 to SP10. The class gives them no meaning or format.
    /// </summary>
    public class DGLRequestLoan_GetReferenceTempEntity : BaseEntity
    {
        public string SP1 { get; set; }
        public string SP2 { get; set; }
        public string SP3 { get; set; }
        public string SP4 { get; set; }
        public string SP5 { get; set; }
        public string SP6 { get; set; }
        public string SP7 { get; set; }
        public string SP8 { get; set; }
        public string SP9 { get; set; }
        public string SP10 { get; set; }
    }


    public class DGLRequestLoan_GetReferenceTempList : TotalRecords
    {
        public List<DGLRequestLoan_GetReferenceTempEntity> Requests { get; set; } = new List<DGLRequestLoan_GetReferenceTempEntity>();
    }


    /// <summary>
    /// Application header with identifiers, dates and references, plus person and loan lists that
    /// start empty.
    /// </summary>
    public class DGLRequestLoan_CreateAppTempEntity : BaseEntity
    {
        public string LeadDSA { get; set; }
        public string CloseDSA { get; set; }
        public string IDNo { get; set; }
        public string CifNo { get; set; }
        public string CouponNo { get; set; }
        public string CRMReferenceNo { get; set; }
        /// <summary>
        /// ApplyDate is a string, so its format is whatever the producer writes; nothing here
        /// converts it.
        /// </summary>
        public string ApplyDate { get; set; }
        public string EventCode { get; set; }
        public string IsAppPayroll { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        public string Ref4 { get; set; }
        public string Ref5 { get; set; }
        /// <summary>
        /// Personal and Loan can each hold several entries. Nothing here limits the count or links
        /// a loan to a person.
        /// </summary>
        public List<PersonalObjectTemp> Personal { get; set; } = new List<PersonalObjectTemp>();
        public List<LoanObjectTemp> Loan { get; set; } = new List<LoanObjectTemp>();
    }

    public class DGLRequestLoan_CreateAppTempList : TotalRecords
    {
        public List<DGLRequestLoan_CreateAppTempEntity> Requests { get; set; } = new List<DGLRequestLoan_CreateAppTempEntity>();
    }

    /// <summary>
    /// Describes one person in the application. It covers Thai and English names, work and income,
    /// previous job, spouse fields flattened into the same object, addresses and NCB consent data.
    /// </summary>
    public class PersonalObjectTemp
    {
        public string PersonalType { get; set; }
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
        /// BirthDate and the income, work-time and child-count fields are strings, so no parsing or
        /// range check happens here.
        /// </summary>
        public string BirthDate { get; set; }
        public string Married { get; set; }
        public string Nationality { get; set; }
        public string TotalAsset { get; set; }
        public string OccupationType { get; set; }
        public string JobType { get; set; }
        public string Position { get; set; }
        public string Department { get; set; }
        public string Income { get; set; }
        public string OtherIncome { get; set; }
        public string SourceOtherIncome { get; set; }
        public string WorkYear { get; set; }
        public string WorkMonth { get; set; }
        public string NumberChildren { get; set; }
        public string NumberChildenStudying { get; set; }
        public string IsAllowSendSms { get; set; }
        public string Qualification { get; set; }
        public string ContactNo { get; set; }
        public string RelationType { get; set; }
        public string Country { get; set; }
        public string CountrySourceIncome { get; set; }
        public string MobilePhone { get; set; }
        public string PreviousCompany { get; set; }
        public string PreviousDepartment { get; set; }
        public string PreviousPosition { get; set; }
        public string PreviousIncome { get; set; }
        public string PreviousWorkYear { get; set; }
        public string PreviousWorkMonth { get; set; }
        /// <summary>
        /// Spouse data lives on the same object under a Spouse prefix, so a person entry carries
        /// its spouse without a second entry.
        /// </summary>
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
        /// Starts empty. Each AddressObjectTemp carries its own AddressType string.
        /// </summary>
        public List<AddressObjectTemp> Address { get; set; } = new List<AddressObjectTemp>();
        public string NCBConsentStatus { get; set; }
        public string NCBConsentDate { get; set; }
        public string NCBConsentModel { get; set; }
        public string NCBEconsentReference { get; set; }

        //ROS Detail
        public string MailingAddress { get; set; }
        public string ROS_SpouseMobileNo { get; set; }
        public string ROS_PreviousWorkBusinessType { get; set; }
        public string ROS_PreviousWorkPhoneNo { get; set; }
        public string ROS_PreviousWorkPhoneExt { get; set; }
        public string ROS_RelationWithBank { get; set; }
        /// <summary>
        /// The four flags are strings, not bools, so the type does not fix their accepted values.
        /// </summary>
        public string TC_Flag { get; set; }
        public string Scoring_Flag { get; set; }
        public string CrossSell_Flag { get; set; }
        public string NCB_Flag { get; set; }
    }

    /// <summary>
    /// One loan request line; the amount, term and due-date fields are all strings.
    /// </summary>
    public class LoanObjectTemp
    {
        public string PaymentType { get; set; }
        public string PayDueDateType { get; set; }
        public string PayDueDateMonth { get; set; }
        public string RequestAmount { get; set; }
        public string RequestLoanTerm { get; set; }
    }
    /// <summary>
    /// One address of a person. It also carries contact phones, email, residence length, housing
    /// costs, existing loan figures and office name, all as strings.
    /// </summary>
    public class AddressObjectTemp
    {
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
        public string AddressStatus { get; set; }
        public string RentAmount { get; set; }
        public string HomePersonalStatus { get; set; }
        public string BurdenFreeAmount { get; set; }
        public string InstallmentBank { get; set; }
        public string InstallmentOSAmount { get; set; }
        public string InstallmentAmount { get; set; }
        public string LoanBank { get; set; }
        public string LoanLimit { get; set; }
        public string LoanType { get; set; }
        public string OfficeTitle { get; set; }
        public string OfficeTitleExt { get; set; }
        public string OfficeName { get; set; }
    }

    /// <summary>
    /// Describes one document file by name, extension and document type ID, all as strings.
    /// </summary>
    public class DGLRequestLoan_DocFileTempEntity : BaseEntity
    {
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public string DocumentTypeID { get; set; }
    }

    /// <summary>
    /// Derives from TotalRecords but holds no list. It carries only SP1 to SP10, DocReqID and
    /// DraftReferenceID.
    /// </summary>
    public class DGLRequestLoan_DocFileTempList : TotalRecords
    {
        public string SP1 { get; set; }
        public string SP2 { get; set; }
        public string SP3 { get; set; }
        public string SP4 { get; set; }
        public string SP5 { get; set; }
        public string SP6 { get; set; }
        public string SP7 { get; set; }
        public string SP8 { get; set; }
        public string SP9 { get; set; }
        public string SP10 { get; set; }
        public string DocReqID { get; set; }
        public string DraftReferenceID { get; set; }
    }
}
