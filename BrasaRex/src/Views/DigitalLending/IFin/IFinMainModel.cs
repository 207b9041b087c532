/*
 * Defines the data held for an IFin application. IFinDetailModel gathers one section object per
 * step: lead contact, terms, personal, address, income, car, account, documents, confirmation and
 * NCB. It also holds system config and draft bookkeeping (save point, draft ID, save time). All
 * section properties are created with the model, so a fresh model can have fields set without null
 * checks on the sections. The section classes are plain property bags with no logic, and their
 * nullable bools and dates let an unanswered field be told apart from false or a default value.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public class IFinDetailModel
    {
        public Car4CashDetailModelDropLead DropLead { get; set; } = new Car4CashDetailModelDropLead();
        public Car4CashDetailModelAcceptTermConPage AcceptTermConPage { get; set; } = new Car4CashDetailModelAcceptTermConPage();
        public Car4CashDetailModelPage1PersonalInfo Page1PersonalInfo { get; set; } = new Car4CashDetailModelPage1PersonalInfo();
        public Car4CashDetailModelPage2AddressInfo Page2AddressInfo { get; set; } = new Car4CashDetailModelPage2AddressInfo();
        public Car4CashDetailModelPage3IncomeInfo Page3IncomeInfo { get; set; } = new Car4CashDetailModelPage3IncomeInfo();
        public Car4CashDetailModelPage4CarInfo Page4CarInfo { get; set; } = new Car4CashDetailModelPage4CarInfo();
        public Car4CashDetailModelPage5SelectAccount Page5SelectAccount { get; set; } = new Car4CashDetailModelPage5SelectAccount();
        public Car4CashDetailModelTakePhotoDocList TakePhotoDocList { get; set; } = new Car4CashDetailModelTakePhotoDocList();
        public Car4CashDetailModelConfirmInformation ConfirmInformation { get; set; } = new Car4CashDetailModelConfirmInformation();
        public Car4CashDetailModelConfirmNCB ConfirmNCB { get; set; } = new Car4CashDetailModelConfirmNCB();
        public Car4CashSystemConfig C4CSystemConfig { get; set; } = new Car4CashSystemConfig();
        /// <summary>
        /// This static instance is separate from IFinDraftModel.Current and is not replaced by
        /// IFinDraftModel.Clear.
        /// </summary>
        public static IFinDetailModel CurrentDetail { get; set; } = new IFinDetailModel();


        /// <summary>
        /// The OTP confirmation sets this to 10 on the new-application route; it is 0 until set.
        /// </summary>
        public int LatestSavePoint { get; set; }
        private string draftId;

        /// <summary>
        /// The setter stores the value as given, null included, with no extra logic.
        /// </summary>
        public string DraftId
        {
            get { return draftId; }
            set
            {
                draftId = value;
            }
        }
        /// <summary>
        /// Null until a save sets it; the OTP confirmation assigns DateTime.Now, which is local
        /// time.
        /// </summary>
        public DateTime? SaveDateTime { get; set; }
        public string FileName { get; set; }
        public string Code { get; set; }
    }

    public class Car4CashDetailModelDropLead
    {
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

    public class Car4CashDetailModelAcceptTermConPage
    {
        /// <summary>
        /// The three agreement flags default to false, so an untouched page reads as not accepted.
        /// </summary>
        public bool IsAcceptSaleAgreement { get; set; }             
        public bool IsAcceptLoanAgreement { get; set; }              
        public bool IsAcceptLeasebackAgreement { get; set; }        
    }

    public class Car4CashDetailModelPage1PersonalInfo
    {
        public string ThaiFirstName { get; set; }
        public string ThaiLastName { get; set; }
        public string Gender { get; set; }
        public string Nationality { get; set; }
        /// <summary>
        /// Age and DateOfBirth are both nullable and are set separately; nothing here keeps them
        /// consistent.
        /// </summary>
        public Int32? Age { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string CitizenID { get; set; }
        public string MobileNo { get; set; }
    }

    public class Car4CashDetailModelPage2AddressInfo
    {
        //register
        public string RegisterAddressStatus { get; set; }
        public string RegisterAddress { get; set; }
        public string RegisterProvince { get; set; }
        public string RegisterDistrict { get; set; }
        public string RegisterSubDistrict { get; set; }
        public string RegisterZipCode { get; set; }

        //is use register address is current address
        public bool? IsUseRegisterAddress { get; set; }
        // phone
        public string PhoneNo { get; set; }
        public string AddedPhoneNo { get; set; }
    }

    public class Car4CashDetailModelPage3IncomeInfo
    {
        //have slip
        public bool? HaveSlip { get; set; }
        // occup income
        public string Occupation { get; set; }
        public string CompanyName { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyPhoneSub { get; set; }
        public string AgeOfCurrentOccupation { get; set; }
        public string AgeOfCurrentOccupationExtra { get; set; }
        /// <summary>
        /// A double here, while the confirmation section holds TotalIncome as a string, so the two
        /// fields are not interchangeable.
        /// </summary>
        public double TotalIncome { get; set; }
    }

    public class Car4CashDetailModelPage4CarInfo
    {
        public string CarBrandMakeCode { get; set; }
        public string CarBrand { get; set; }
        public string CarModel { get; set; }
        public string CarYear { get; set; }
        public string CarGear { get; set; }
        public string CarEngineSize { get; set; }
        public string CarSubModel { get; set; }
        public int CarInsurance { get; set; }
        public int CarDebt { get; set; }
        public string CarNumber { get; set; }
        public string CarProvince { get; set; }
    }

    public class Car4CashDetailModelPage5SelectAccount
    {
        /// <summary>
        /// BankReceive is not initialised and stays null until an account is chosen.
        /// </summary>
        public BankEntity BankReceive { get; set; }
        public string BankAccountNo { get; set; }

        public bool? PaymentMethod { get; set; }
    }

    public class Car4CashDetailModelTakePhotoDocList
    {
        /// <summary>
        /// Both lists start empty rather than null.
        /// </summary>
        public List<RequestDocumentModel> RequestDocumentList { get; set; } = new List<RequestDocumentModel>();
        public List<int> RequestDocumentMapIdList { get; set; } = new List<int>();
    }

    public class Car4CashDetailModelConfirmInformation
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? DOB { get; set; }
        public string CitizenID { get; set; }
        public string FullAddress { get; set; }
        public string TotalIncome { get; set; }
        /// <summary>
        /// Amounts, duration and rate are held as strings, so this section does no numeric checks.
        /// </summary>
        public string RequestAmount { get; set; }
        public string RepaymentDulation { get; set; }
        public string RepaymentAmountPerMonth { get; set; }
        public string InterestRate { get; set; }
        public BankEntity BankOfAccToReviece { get; set; }
        public string AccNoToRecieve { get; set; }

        public bool? IsAcceptTerm { get; set; }
    }

    public class Car4CashDetailModelConfirmNCB
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? DOB { get; set; }
        public string CitizenID { get; set; }
        public string PhoneNo { get; set; }
        public string NCBReferenceNumber { get; set; }
        public DateTime? NCBTimeStamp { get; set; }
        /// <summary>
        /// Both flags are nullable and stay null until set.
        /// </summary>
        public bool? IsNCBGranted { get; set; }
        public bool? CrossSell { get; set; }
    }

    public class Car4CashSystemConfig
    {
        public string PathProductDetail { get; set; }
        /// <summary>
        /// All numeric limits and rates default to 0 until assigned.
        /// </summary>
        public double C4CApplyMin { get; set; }
        public double CarInterestInsurance { get; set; }
        public double CarInterestDebt { get; set; }
        public double C4CMinIncome { get; set; }
    }
}
