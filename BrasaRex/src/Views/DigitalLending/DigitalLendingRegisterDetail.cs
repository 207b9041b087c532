/*
 * Plain data classes hold what the user enters across a multi-page digital lending application and
 * a credit card application, with one class for each form page. Free-text inputs are strings and
 * picker inputs are SelectOptionModel values, while radio-style choices are pairs of booleans
 * whose property initialisers preset one side to true. The credit card address classes build their
 * display text on every read through RegisterDetailModel.GetFullAddressZENVARO_Edit, so it tracks
 * the current field values. ConfirmProfileDataModel picks which name to show by reading the shared
 * RegisterDetailModel.Current state and Helper.IsEngLanguage, so its output can change without any
 * of its own fields changing.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Http;
using BrasaRex.Management;
using BrasaRex.Services;
using BrasaRex.Themes.CustomAlert;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.CreditCard;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
    /// <summary>
    /// Pairs one required-document entity with the images gathered for it.
    /// </summary>
    public class RequestDocumentModel
    {
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add images or count them
        /// without a null check.
        /// </summary>
        public List<RequestDocumentModelOfImages> Images { get; set; } = new List<RequestDocumentModelOfImages>();
        public DGLRequireDocumentEntity RequireDocument { get; set; }
    }

    public class RequestDocumentModelOfImages
    {
        /// <summary>
        /// Nullable, so an image can exist before it has been given a position.
        /// </summary>
        public int? Sequence { get; set; }
        public string Filename { get; set; }
        public string ImageUrl { get; set; }
        public bool IsFromCamera { get; set; }

        /// <summary>
        /// Newtonsoft skips this property when serializing and deserializing, so the raw bytes
        /// never appear in the JSON. Only the file name, URL, sequence and camera flag travel.
        /// </summary>
        [JsonIgnore]
        public byte[] ImageData { get; set; }
    }

    /// <summary>
    /// Holds the document-upload page of the loan flow: work status, how the loan is paid out and
    /// repaid, and the documents requested.
    /// </summary>
    public class RequestDocumentModelPage
    {
        public bool IsWorkStatusOfSelfEmployed { get; set; }
        /// <summary>
        /// Work status is a pair of flags that starts on employee (true) with self-employed false.
        /// </summary>
        public bool IsWorkStatusOfEmployee { get; set; } = true;

        /// <summary>
        /// Paying by self starts true and deduction from account starts false. The deduction
        /// account and day options only have meaning under the second choice.
        /// </summary>
        public bool IsPayBySelf { get; set; } = true;
        public BankEntity BankReceive { get; set; }
        public SelectOptionModel AccountReceiveNumberOption { get; set; }

        public bool IsPayByDeductedFromAccount { get; set; }
        public SelectOptionModel AccountDeductedNumberOption { get; set; }
        public SelectOptionModel DayDeductedOption { get; set; }


        /// <summary>
        /// Both lists start empty, so an untouched page produces empty collections rather than
        /// nulls.
        /// </summary>
        public List<RequestDocumentModel> RequestDocumentList { get; set; } = new List<RequestDocumentModel>();
        public List<int> RequestDocumentMapIdList { get; set; } = new List<int>();
    }

    /// <summary>
    /// Personal details page. Gender is kept as two separate booleans, and the child count is kept
    /// as the raw entered string.
    /// </summary>
    public class RegisterDetailModelPage1
    {
        public SelectOptionModel TitleNameOption { get; set; }
        public SelectOptionModel EducationDegreeOption { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public SelectOptionModel StatusOption { get; set; }
        public string FirstNameEn { get; set; }
        public string LastNameEn { get; set; }
        public bool Male { get; set; }
        public bool Female { get; set; }
        public SelectOptionModel TitleNameOfSpouseOption { get; set; }
        public string FirstNameOfSpouse { get; set; }
        public string LastNameOfSpouse { get; set; }
        public string PhoneNumberSpouse { get; set; }
        public string ChildTotal { get; set; }
    }

    /// <summary>
    /// Current-address page. The address parts are strings and the location pickers are options.
    /// </summary>
    public class RegisterDetailModelPage2
    {
        public SelectOptionModel AddressStatusOption { get; set; }
        public string AddressNumber { get; set; }
        public string AddressFloor { get; set; }
        public string AddressGroup { get; set; }
        public string AddressVillage { get; set; }
        public string AddressSoi { get; set; }
        public string AddressRoad { get; set; }
        public SelectOptionModel ProvinceOption { get; set; }
        public SelectOptionModel DistrictOption { get; set; }
        public SelectOptionModel SubDistrictOption { get; set; }
        public SelectOptionModel ZipCodeOption { get; set; }

        /// <summary>
        /// Address status starts on the "free" flag. PayPerMonth is a raw string that belongs to
        /// the installments side of the pair.
        /// </summary>
        public bool IsAddressStatusOfFree { get; set; } = true;
        public bool IsAddressStatusOfInstallments { get; set; } = false;

        /// <summary>
        /// Durations and phone numbers stay as the strings the user typed. Any numeric parsing is
        /// left to whoever reads them.
        /// </summary>
        public string DurationStayOfYear { get; set; }
        public string DurationStayOfMonth { get; set; }
        public string AddressPhoneNumber { get; set; }
        public string AddressPhoneNumberExt { get; set; }

        public string PayPerMonth { get; set; }
    }

    /// <summary>
    /// Work and income page. It holds the current job, the workplace address, income, assets, the
    /// previous job and the mailing address choice.
    /// </summary>
    public class RegisterDetailModelPage3
    {
        public SelectOptionModel JobTypeOption { get; set; }
        public string PositionName { get; set; }
        public string DepartmentName { get; set; }
        public SelectOptionModel BusinessTypeOption { get; set; }
        public string BusinessOther { get; set; }
        public string CompanyName { get; set; }
        public string AddressNumber { get; set; }
        public string AddressFloor { get; set; }
        public string AddressGroup { get; set; }
        public string AddressVillage { get; set; }
        public string AddressSoi { get; set; }
        public string AddressRoad { get; set; }
        public SelectOptionModel ProvinceOption { get; set; }
        public SelectOptionModel DistrictOption { get; set; }
        public SelectOptionModel SubDistrictOption { get; set; }
        public SelectOptionModel ZipCodeOption { get; set; }
        public string AddressPhoneNumber { get; set; }
        public string AddressPhoneNumberExt { get; set; }


        public string SalaryPerMonth { get; set; }

        /// <summary>
        /// Starts on "no", with IsUsedServiceOfYes false.
        /// </summary>
        public bool IsUsedServiceOfYes { get; set; }
        public bool IsUsedServiceOfNo { get; set; } = true;
        public string OtherIncome { get; set; }
        public string OtherIncomeSource { get; set; }

        public string DurationWorkOfYear { get; set; }
        public string DurationWorkOfMonth { get; set; }

        public string ValueOfRealEstate { get; set; }
        public string ValueOfMovableProperty { get; set; }

        /// <summary>
        /// The "Old" fields describe a previous employer and mirror the current-job fields, all as
        /// raw strings.
        /// </summary>
        public string CompanyNameOld { get; set; }
        public string JobNameOld { get; set; }
        public string PositionNameOld { get; set; }
        public string DurationWorkOfYearOld { get; set; }
        public string DurationWorkOfMonthOld { get; set; }
        public string CompanyPhoneNumberOld { get; set; }
        public string CompanyPhoneNumberExtOld { get; set; }
        public string SalaryPerMonthOld { get; set; }

        /// <summary>
        /// Mailing address starts at the current address rather than the office.
        /// </summary>
        public bool IsMailingAddressAtOffice { get; set; }
        public bool IsMailingAddressAtCurrentAddress { get; set; } = true;

        public string DepartmentNameOld { get; set; }
    }
    /// <summary>
    /// Product selection page of the loan flow.
    /// </summary>
    public class RegisterDetailModelPage3_1
    {
        /// <summary>
        /// Defaults to an option whose key, value and both names are all "1", so a fresh page
        /// already shows one product selected.
        /// </summary>
        public SelectOptionModel NumberOfProductsOption { get; set; } = new SelectOptionModel() { Key = "1", Value = "1", NameTh = "1", NameEn = "1" };
        /// <summary>
        /// A public field rather than a property. Newtonsoft still serializes public fields by
        /// default, and the list starts empty.
        /// </summary>
        public List<DigitalLendingOfRegisterDetailPage3_1.DataModel> Products = new List<DigitalLendingOfRegisterDetailPage3_1.DataModel>();
    }

    /// <summary>
    /// Loan amount and contract-signing page.
    /// </summary>
    public class RegisterDetailModelPage4
    {
        public decimal MaxSalary { get; set; }
        public decimal ThresholdSalary { get; set; }
        /// <summary>
        /// The amount choice starts on the full amount. AmountMin is the user-entered string used
        /// by the other choice.
        /// </summary>
        public bool IsAmountFull { get; set; } = true;
        public bool IsAmountMin { get; set; } = false;
        public string AmountMin { get; set; }

        public SelectOptionModel DurationOption { get; set; }

        /// <summary>
        /// Signing starts at a bank branch. The province and branch options hold the branch choice.
        /// </summary>
        public bool IsSignAtBankBranch { get; set; } = true;
        public bool IsSignAtMessenger { get; set; } = false;

        public SelectOptionModel ProvinceOption { get; set; }
        public SelectOptionModel BankBranchOption { get; set; }
    }

    /// <summary>
    /// Reference person, debtor contact and address page. Each person has a title option, names, a
    /// phone and a relation option.
    /// </summary>
    public class RegisterDetailModelPage5
    {
        public SelectOptionModel TitleNameOptionOfRef { get; set; }
        public string FirstNameOfRef { get; set; }
        public string LastNameOfRef { get; set; }
        public string PhoneNumberOfRef { get; set; }
        public SelectOptionModel RelativeOptionOfRef { get; set; }

        public SelectOptionModel TitleNameOptionOfDebt { get; set; }
        public string FirstNameOfDebt { get; set; }
        public string LastNameOfDebt { get; set; }
        public string PhoneNumberOfDebt { get; set; }
        public SelectOptionModel RelativeOptionOfDebt { get; set; }

        /// <summary>
        /// The address starts on the owner flag. The address fields below fill the other choice.
        /// </summary>
        public bool IsAddressOfOwner { get; set; } = true;
        public bool IsAddressOfIdentify { get; set; } = false;
        public string AddressNumber { get; set; }
        public string AddressFloor { get; set; }
        public string AddressGroup { get; set; }
        public string AddressVillage { get; set; }
        public string AddressSoi { get; set; }
        public string AddressRoad { get; set; }
        public SelectOptionModel ProvinceOption { get; set; }
        public SelectOptionModel DistrictOption { get; set; }
        public SelectOptionModel SubDistrictOption { get; set; }
        public SelectOptionModel ZipCodeOption { get; set; }

        /// <summary>
        /// Starts on "no" for the relative question.
        /// </summary>
        public bool IsRelativeDalviroOfYes { get; set; }
        public bool IsRelativeDalviroOfNo { get; set; } = true;
    }

    /// <summary>
    /// First page of the credit card flow. It holds the product combination, work type, the
    /// extra-card choice and the requested documents.
    /// </summary>
    public class RegisterDetailModelCreditCardRequestDocumentPage
    {
        public bool OnlyCreditCard { get; set; }
        public bool CreditCardWithLoan { get; set; }
        public bool NeedLoanLater { get; set; }

        public bool Employee { get; set; } = true;
        /// <summary>
        /// The two extra-card flags start as "don't need" true and "need" false.
        /// </summary>
        public bool NeedAdditionalCard { get; set; } = false;

        public bool DontNeedAdditionalCard { get; set; } = true;
        public bool Owner { get; set; }

        /// <summary>
        /// Both lists start empty, matching RequestDocumentModelPage.
        /// </summary>
        public List<RequestDocumentModel> RequestDocumentList { get; set; } = new List<RequestDocumentModel>();
        public List<int> RequestDocumentMapIdList { get; set; } = new List<int>();

    }

    /// <summary>
    /// Credit card personal page. Marital status is two booleans and gender is a free string.
    /// </summary>
    public class RegisterDetailModelCreditCardPage1
    {
        public bool StatusSingle { get; set; }
        public bool StatusMarried { get; set; }
        public string FnameENG { get; set; }
        public string LnameENG { get; set; }
        public bool NeedInvoiceFromEmail { get; set; }
        public string Email { get; set; }
        public string MobliePhoneNumber { get; set; }
        public string Gender { get; set; }


    }

    /// <summary>
    /// Credit card address page, holding the current address plus a separate house-registration
    /// address in the "Hr" fields.
    /// </summary>
    public class RegisterDetailModelCreditCardPage2
    {
        public string AddressNumber { get; set; }
        public string AddressFloor { get; set; }
        public string AddressGroup { get; set; }
        public string AddressVillage { get; set; }
        public string AddressSoi { get; set; }
        public string AddressRoad { get; set; }
        public SelectOptionModel ProvinceOption { get; set; }
        public SelectOptionModel DistrictOption { get; set; }
        public SelectOptionModel SubDistrictOption { get; set; }
        public SelectOptionModel ZipCodeOption { get; set; }
        /// <summary>
        /// Computed on each read. The arguments pass floor after village, not in declaration order,
        /// so keep this order if the helper changes.
        /// </summary>
        public string FormatFullAddressEdit => RegisterDetailModel.GetFullAddressZENVARO_Edit(AddressNumber, AddressGroup, AddressVillage, AddressFloor, AddressSoi, AddressRoad, SubDistrictOption, DistrictOption, ProvinceOption, ZipCodeOption);

        public SelectOptionModel AddressStatus { get; set; }
        /// <summary>
        /// Starts true, meaning the current address follows the house registration. The Hr fields
        /// are the separate address otherwise entered.
        /// </summary>
        public bool AccordingHouseRegistration { get; set; } = true;
        /// <summary>
        /// Same formatting as FormatFullAddressEdit, fed entirely from the Hr-suffixed fields.
        /// </summary>
        public string FormatFullAddressEditHr => RegisterDetailModel.GetFullAddressZENVARO_Edit(AddressNumberHr, AddressGroupHr, AddressVillageHr, AddressFloorHr, AddressSoiHr, AddressRoadHr, SubDistrictOptionHr, DistrictOptionHr, ProvinceOptionHr, ZipCodeOptionHr);
        public string PayMonthy { get; set; }
        public string CurrentAddressDurationOfYear { get; set; }
        public string CurrentAddressDurationOfMonth { get; set; }
        public string CurrentAddressPhoneNumber { get; set; }
        public string CurrentAddressPhoneNumberExt { get; set; }

        public bool SelfIdentify { get; set; }
        public string AddressNumberHr { get; set; }
        public string AddressFloorHr { get; set; }
        public string AddressGroupHr { get; set; }
        public string AddressVillageHr { get; set; }
        public string AddressSoiHr { get; set; }
        public string AddressRoadHr { get; set; }
        public SelectOptionModel ProvinceOptionHr { get; set; }
        public SelectOptionModel DistrictOptionHr { get; set; }
        public SelectOptionModel SubDistrictOptionHr { get; set; }
        public SelectOptionModel ZipCodeOptionHr { get; set; }

    }

    /// <summary>
    /// Credit card work page, holding the workplace address and job and income details.
    /// </summary>
    public class RegisterDetailModelCreditCardPage3
    {

        public string AddressNumber { get; set; }
        public string AddressFloor { get; set; }
        public string AddressGroup { get; set; }
        public string AddressVillage { get; set; }
        public string AddressSoi { get; set; }
        public string AddressRoad { get; set; }
        public SelectOptionModel ProvinceOption { get; set; }
        public SelectOptionModel DistrictOption { get; set; }
        public SelectOptionModel SubDistrictOption { get; set; }
        public SelectOptionModel ZipCodeOption { get; set; }
        /// <summary>
        /// Uses the same argument order as the address page, with floor passed after village.
        /// </summary>
        public string FormatFullAddressEdit => RegisterDetailModel.GetFullAddressZENVARO_Edit(AddressNumber, AddressGroup, AddressVillage, AddressFloor, AddressSoi, AddressRoad, SubDistrictOption, DistrictOption, ProvinceOption, ZipCodeOption);

        /// <summary>
        /// A stored string, unlike FormatFullAddressEdit, so it does not follow later edits to the
        /// address fields.
        /// </summary>
        public string FullAddress { get; set; }
        public SelectOptionModel BuisnessType { get; set; }
        public SelectOptionModel WorkType { get; set; }
        public SelectOptionModel WorkPosition { get; set; }
        public string Department { get; set; }
        public string WorkPhoneNumber { get; set; }
        public string WorkPhoneNumberExt { get; set; }
        public SelectOptionModel Since { get; set; }
        public SelectOptionModel To { get; set; }
        public string NameWork { get; set; }
        public string WorkDurationYear { get; set; }
        public string WorkDurationMonth { get; set; }
        public string WorkSalary { get; set; }
        public string WorkOtherIncome { get; set; }
        public SelectOptionModel WorkOtherSource { get; set; }
        public bool IsMailingAddressAtOffice { get; set; }
        /// <summary>
        /// Mailing address starts at the current address.
        /// </summary>
        public bool IsMailingAddressAtCurrentAddress { get; set; } = true;
    }

    /// <summary>
    /// Credit card limit and repayment page. The two visibility flags start true, so the loan
    /// section and bank selection show by default.
    /// </summary>
    public class RegisterDetailModelCreditCardPage4
    {
        public bool IsLoanInfoSetVisble { get; set; } = true;
        /// <summary>
        /// The limits are raw strings. InstallmentPeriodNumber and InstallmentPayDay are picker
        /// options.
        /// </summary>
        public string LimitCreditCard { get; set; }
        public string LimitLoan { get; set; }
        public string LimitNeed { get; set; }
        public bool IsSelectBankSetVisible { get; set; } = true;
        public bool MinimumPay { get; set; }
        public bool MonthyPay { get; set; }
        public SelectOptionModel InstallmentPeriodNumber { get; set; }
        public SelectOptionModel InstallmentPayDay { get; set; }
        public bool IsDueDateFlag { get; set; } = true;
        public bool IsSliderSet { get; set; } = true;

        /// <summary>
        /// Receiving bank, account number and the promotion entity chosen for this application.
        /// </summary>
        public BankEntity BankReceive { get; set; }
        public string AccountNo { get; set; }
        public DGLPromotionZENVAROEntity PromotionEntity { get; set; }
    }

    /// <summary>
    /// Product selection page of the credit card flow.
    /// </summary>
    public class RegisterDetailModelCreditCardPage4_1
    {
        /// <summary>
        /// Defaults to an empty option, unlike the loan version, which presets "1".
        /// </summary>
        public SelectOptionModel NumberOfProductsOption { get; set; } = new SelectOptionModel();
        /// <summary>
        /// A public field rather than a property, like the loan version, and starts empty.
        /// </summary>
        public List<DigitalLendingOfCreditCardRegisterDetailPage4_1.DataModel> Products = new List<DigitalLendingOfCreditCardRegisterDetailPage4_1.DataModel>();
    }

    /// <summary>
    /// Supplementary card holder page. It holds the holder's names in both languages, birth date,
    /// citizen id, relation, limit and address.
    /// </summary>
    public class RegisterDetailModelCreditCardPage5
    {
        public string NameTh { get; set; }
        public string SurnameTh { get; set; }

        public string NameEn { get; set; }
        public string SurnameEn { get; set; }

        public bool Male { get; set; }
        public bool Female { get; set; }

        /// <summary>
        /// Nullable, so an unset birth date stays null instead of defaulting to DateTime.MinValue.
        /// </summary>
        public DateTime? Dob { get; set; }

        public string CitizenId { get; set; }

        public SelectOptionModel Relation { get; set; }

        public string MobilePhoneNumber { get; set; }

        public SelectOptionModel CreditCardLimit { get; set; }

        /// <summary>
        /// The address source starts as the main card's address. The fields below are used for a
        /// holder-entered address.
        /// </summary>
        public bool FromMaincard { get; set; } = true;
        public bool SelfIdentify { get; set; }

        public string AddressNumber { get; set; }
        public string AddressFloor { get; set; }
        public string AddressGroup { get; set; }
        public string AddressVillage { get; set; }
        public string AddressSoi { get; set; }
        public string AddressRoad { get; set; }
        public SelectOptionModel ProvinceOption { get; set; }
        public SelectOptionModel DistrictOption { get; set; }
        public SelectOptionModel SubDistrictOption { get; set; }
        public SelectOptionModel ZipCodeOption { get; set; }

        /// <summary>
        /// Builds a multi-line address: the street parts on the first line, then the sub-district
        /// on its own line, then district, province and zip on the last line. Each option is
        /// appended only when IsOptionOfNullOrPleaseSelect returns false for it.
        /// </summary>
        public string FullAddress()
        {
            try
            {
                var temp = "";
                // Null parts still get their separating spaces. With only AddressNumber "12" set,
                // this line becomes "12" followed by four spaces and a newline.
                temp += AddressNumber + " " + AddressGroup + " " + AddressVillage + " " + AddressSoi + " " + AddressRoad + "\n";
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(SubDistrictOption))
                {
                    temp += SubDistrictOption.NameDisplay + "\n";
                }
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(DistrictOption))
                {
                    // District and province each carry a trailing space, so the zip follows
                    // directly. If the zip is skipped, the text ends with a space.
                    temp += DistrictOption.NameDisplay + " ";
                }
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(ProvinceOption))
                {
                    temp += ProvinceOption.NameDisplay + " ";
                }
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(ZipCodeOption))
                {
                    temp += ZipCodeOption.NameDisplay;
                }
                return temp;
            }
            catch
            {
                // Any exception while building the text yields an empty string, so callers never
                // receive an exception from this method.
                return "";
            }
        }
    }

    /*Register Image */
    public class RegisterImageFileModel
    {
        /// <summary>
        /// Links an uploaded file name to a draft application id.
        /// </summary>
        public string DraftId { get; set; }
        public string FileName { get; set; }
    }

    public class RegisterStatusImageFileModel
    {
        /// <summary>
        /// Links a file name to an application reference. The numeric id is nullable, so the file
        /// can be recorded with only RefAppId.
        /// </summary>
        public string RefAppId { get; set; }
        public int? DGLAppId { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// Decimal promotion figures: the per-term amount, interest and fee percentages, and the first
    /// installment's amounts.
    /// </summary>
    public class PromotionZENVAROModel
    {
        public decimal AmountPerTerm { get; set; }
        public decimal PercentOfInterest { get; set; }
        public decimal PercentOfFee { get; set; }
        public decimal Installment1Amount { get; set; }
        public decimal Interest1Amount { get; set; }
        public decimal Cuc1Amount { get; set; }
    }

    /// <summary>
    /// Profile data shown for confirmation. It holds display strings in both languages plus typed
    /// "Extra_" values.
    /// </summary>
    public class ConfirmProfileDataModel
    {
        public string DataNameTh { get; set; }
        /// <summary>
        /// Checks run in order. A Thai-only application gets the Thai name whatever the language. A
        /// credit card application in English with a KYC customer gets the English names typed on
        /// CreditCardPage1. Any other non-English UI gets Thai. English otherwise.
        /// </summary>
        public string FullNameDisplay
        {
            get
            {
                // Computed before the branches, and false when Current, CustomerProfile or
                // KycCustomer is null.
                var isKycCust = RegisterDetailModel.Current?.CustomerProfile?.KycCustomer != null;
                // When Current is null, the first two branches are skipped, so only the UI
                // language decides.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return DataNameTh;
                }
                else if (RegisterDetailModel.Current != null
                    && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard
                    && Helper.IsEngLanguage
                    && isKycCust)
                {
                    // Needs both names non-empty. If CreditCardPage1 is null, the null-conditional
                    // gives null, the check fails, and control reaches the final return.
                    if (!string.IsNullOrEmpty(RegisterDetailModel.Current.CreditCardPage1?.FnameENG) && !string.IsNullOrEmpty(RegisterDetailModel.Current.CreditCardPage1?.LnameENG))
                        return $"{RegisterDetailModel.Current.CreditCardPage1?.FnameENG} {RegisterDetailModel.Current.CreditCardPage1?.LnameENG}";
                }
                else if (!Helper.IsEngLanguage)
                {
                    return DataNameTh;
                }
                else
                {
                    return DataNameEn;
                }

                // Reached only when the credit card branch matched but its typed English names
                // were incomplete.
                return DataNameEn;
            }
        }

        public string DataNameEn { get; set; }
        /// <summary>
        /// Prefers the Thai name. With DataNameTh null or empty it returns DataNameEn, which may
        /// itself be null.
        /// </summary>
        public string DataNameThOrEn
        {
            get
            {
                if (!string.IsNullOrEmpty(this.DataNameTh))
                {
                    return this.DataNameTh;
                }
                else
                {
                    return this.DataNameEn;
                }
            }
        }
        /// <summary>
        /// Display-ready strings. The typed counterparts for birth date, id, gender and nationality
        /// are the "Extra_" properties.
        /// </summary>
        public string DataBirthDate { get; set; }
        public string DataIdNumber { get; set; }
        public string DataGender { get; set; }
        public string DataNationality { get; set; }
        public string DataImgPath { get; set; }

        //Extra
        public DateTime? Extra_BirthDate { get; set; }
        public string Extra_IdNo { get; set; }
        /// <summary>
        /// The id type and gender are list-of-values entities, and nationality has its own entity
        /// type.
        /// </summary>
        public DGLLovEntity Extra_IdType { get; set; }
        public DGLLovEntity Extra_Gender { get; set; }
        public DGLNationalityEntity Extra_Nationality { get; set; }
        public string Extra_PrefixTh { get; set; }
        public string Extra_FirstNameTh { get; set; }
        public string Extra_LastNameTh { get; set; }

        public string Extra_PrefixEn { get; set; }
        public string Extra_FirstNameEn { get; set; }
        public string Extra_LastNameEn { get; set; }

        public string Extra_Email { get; set; }
        public string Extra_MobliePhoneNumber { get; set; }
        public string Extra_Home_Phone { get; set; }
        public string Extra_Home_Phone_Ex { get; set; }
        public string Extra_Office_Phone { get; set; }
        public string Extra_Office_Phone_Ex { get; set; }
        /// <summary>
        /// Starts as a new Age instance, so it is non-null unless something assigns null to it.
        /// </summary>
        public Age Extra_Age { get; set; } = new Age();
    }
}
