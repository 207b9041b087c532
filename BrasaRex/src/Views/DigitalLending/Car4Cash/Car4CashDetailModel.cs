/*
 * Keeps the Car4Cash application data in memory as one object graph reached through the static
 * CurrentDetail, with a nested object for each step or screen. Every nested object is created
 * along with its owner, so a fresh instance can be filled in through paths such as
 * CurrentDetail.Page1PersonalInfo without null checks. Clear swaps CurrentDetail for a new, empty
 * instance, while code that already holds the old instance keeps its data. Nothing here validates
 * or links values across sections; each section is set and read by the code that uses it.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO.Car4Cash;
using Newtonsoft.Json;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash.Models;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{

    public class Car4CashDetailModel
    {

        /// <summary>
        /// Process-wide current instance, created when the type is first used; any code may replace
        /// it, as the OTP callback does with the current draft.
        /// </summary>
        public static Car4CashDetailModel CurrentDetail { get; set; } = new Car4CashDetailModel();

        /// <summary>
        /// CalculateCarPrice has the same car fields as Page4CarInfo but is a separate object, so
        /// values entered in one are not seen in the other unless code copies them.
        /// </summary>
        public Car4CashDetailModelCalculateCarPrice CalculateCarPrice { get; set; } = new Car4CashDetailModelCalculateCarPrice();
        public Car4CashDetailModelCalculateCarPriceResult CalculateCarPriceResult { get; set; } = new Car4CashDetailModelCalculateCarPriceResult();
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

        /// <summary>
        /// Config values start at 0 or null on a new instance, so after Clear they stay that way
        /// until they are loaded again.
        /// </summary>
        public Car4CashSystemConfig C4CSystemConfig { get; set; } = new Car4CashSystemConfig();

        /// <summary>
        /// Defaults to 0 on every new instance, including the one Clear creates.
        /// </summary>
        public int LatestSavePoint { get; set; } = 0;

        /// <summary>
        /// DraftId, SaveDateTime, FileName and Code stay null until they are assigned.
        /// </summary>
        public String DraftId { get; set; }

        public DateTime? SaveDateTime { get; set; }

        public String FileName { get; set; }
        public String Code { get; set; }

        /// <summary>
        /// Replaces the static CurrentDetail, not this instance's fields. Calling it on any
        /// instance resets the shared current model and leaves the caller's own object unchanged,
        /// and references already taken to the old CurrentDetail keep their data.
        /// </summary>
        public void Clear()
        {
            CurrentDetail = new Car4CashDetailModel();
        }

    }






    public class Car4CashDetailModelCalculateCarPrice
    {
        public String CarBrandMakeCode { get; set; }
        public String CarBrand { get; set; }
        public String CarModel { get; set; }
        public String CarYear { get; set; }
        public String CarGear { get; set; }
        public String CarEngineSize { get; set; }
        public String CarSubModel { get; set; }
        /// <summary>
        /// Whole-number amounts that default to 0, so an unset value looks the same as an entered
        /// zero.
        /// </summary>
        public int CarInsurance { get; set; }
        public int CarDebt { get; set; }
    }
    /// <summary>
    /// The amounts here are numeric, whereas ConfirmInformation keeps the matching figures as
    /// strings; Term and CarDetail start null.
    /// </summary>
    public class Car4CashDetailModelCalculateCarPriceResult
    {
        public int CarPrice { get; set; }
        public int CarRequestAmount { get; set; }
        public String Term { get; set; }
        public Double InterestRate { get; set; }
        public int Installment { get; set; }

        public C4CCarDetail CarDetail { get; set; }

    }
    public class Car4CashDetailModelDropLead
    {
        public String SubChannel { get; set; }
        public String ContactFirstName { get; set; }
        public String ContactLastName { get; set; }
        public String ContactMobile { get; set; }
        public String ContactTelAdded { get; set; }
        public String ContactEmail { get; set; }

        public String ContactProvince { get; set; }
        public String ContactDistrict { get; set; }
        public String ContactSubDistrict { get; set; }
        public String ContactZipCode { get; set; }

    }

    /// <summary>
    /// Three independent flags, each false until set; nothing here requires all of them to be true.
    /// </summary>
    public class Car4CashDetailModelAcceptTermConPage
    {
        public bool IsAcceptSaleAgreement { get; set; }
        public bool IsAcceptLoanAgreement { get; set; }
        public bool IsAcceptLeasebackAgreement { get; set; }

    }
    public class Car4CashDetailModelPage1PersonalInfo
    {
        public String TitleName { get; set; }
        public String ThaiFirstName { get; set; }
        public String ThaiLastName { get; set; }
        public String Gender { get; set; }
        public String Nationality { get; set; }
        /// <summary>
        /// Age and DateOfBirth are stored separately, and nothing here keeps one in step with the
        /// other.
        /// </summary>
        public Int32? Age { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public String CitizenID { get; set; }
        public String MobileNo { get; set; }

    }
    public class Car4CashDetailModelPage2AddressInfo
    {
        public String RegisterAddressStatus { get; set; }
        public String RegisterAddress { get; set; }
        public String RegisterProvince { get; set; }
        public String RegisterDistrict { get; set; }
        public String RegisterSubDistrict { get; set; }
        public String RegisterZipCode { get; set; }
        /// <summary>
        /// A nullable bool stays null until assigned, so it can hold three states; the same holds
        /// for the other bool? fields in this model.
        /// </summary>
        public bool? IsUseRegisterAddress { get; set; }
        public String PhoneNo { get; set; }
        public String AddedPhoneNo { get; set; }

    }
    public class Car4CashDetailModelPage3IncomeInfo
    {
        public bool? HaveSlip { get; set; }
        public String Occupation { get; set; }
        public String CompanyName { get; set; }
        public String CompanyPhone { get; set; }
        public String CompanyPhoneSub { get; set; }
        public String AgeOfCurrentOccupation { get; set; }
        public String AgeOfCurrentOccupationExtra { get; set; }

        /// <summary>
        /// A Double here, but the matching ConfirmInformation field is a String.
        /// </summary>
        public Double TotalIncome { get; set; }

    }
    public class Car4CashDetailModelPage4CarInfo
    {
        public String CarBrandMakeCode { get; set; }
        public String CarBrand { get; set; }
        public String CarModel { get; set; }
        public String CarYear { get; set; }
        public String CarGear { get; set; }
        public String CarEngineSize { get; set; }
        public String CarSubModel { get; set; }
        public int CarInsurance { get; set; }
        public int CarDebt { get; set; }

        public String CarNumber { get; set; }
        public String CarProvince { get; set; }
    }
    public class Car4CashDetailModelPage5SelectAccount
    {
        /// <summary>
        /// BankReceive starts null and must be assigned before its members are read.
        /// </summary>
        public BankEntity BankReceive { get; set; }
        public String BankAccountNo { get; set; }
        public bool? PaymentMethod { get; set; }
    }

    public class Car4CashDetailModelTakePhotoDocList
    {
        /// <summary>
        /// Both lists start empty, never null, on a new instance; nothing here ties an entry in one
        /// list to an entry in the other.
        /// </summary>
        public List<RequestDocumentModel> RequestDocumentList { get; set; } = new List<RequestDocumentModel>();
        public List<Int32> RequestDocumentMapIdList { get; set; } = new List<int>();
    }


    public class Car4CashDetailModelConfirmInformation
    {
        public String TitleName { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public DateTime? DOB { get; set; }
        public String CitizenID { get; set; }
        public String FullAddress { get; set; }
        public String TotalIncome { get; set; }
        public String RequestAmount { get; set; }
        public String RepaymentDulation { get; set; }
        public String RepaymentAmountPerMonth { get; set; }
        public String InterestRate { get; set; }
        public BankEntity BankOfAccToReviece { get; set; }
        public String AccNoToRecieve { get; set; }
        public bool? IsAcceptTerm { get; set; }
    }
    public class Car4CashDetailModelConfirmNCB
    {
        public String TitleName { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public DateTime? DOB { get; set; }
        public String CitizenID { get; set; }
        public String PhoneNo { get; set; }
        public String NCBReferenceNumber { get; set; }
        /// <summary>
        /// The stamp and the grant flag are nullable and stay null until the NCB step fills them.
        /// </summary>
        public DateTime? NCBTimeStamp { get; set; }
        public bool? IsNCBGranted { get; set; }
        public bool? CrossSell { get; set; }
    }

    public class Car4CashSystemConfig
    {
        public String PathProductDetail { get; set; }
        public double C4CApplyMin { get; set; }
        public double CarInterestInsurance { get; set; }
        public double CarInterestDebt { get; set; }
        public double C4CMinIncome { get; set; }
    }
}
