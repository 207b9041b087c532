/*
 * Turns the saved e-signature application draft into lists of label/value rows for a review page
 * to show, and adds a few flags and a title string that raise change notifications. Each list
 * property reads the shared singleton IFinSaveDraftModel.Instance, mostly its
 * ESignSaveAllDataModel, and builds a new list of DglAppReview.DataModel rows on every get,
 * formatting amounts, IDs, phones, dates and fixed Thai labels as it goes. The flag and title
 * setters store a backing field and call OnPropertyChanged so bindings refresh. The list
 * properties raise no notification here, so their content reflects the draft as it stands when a
 * binding reads them. If the singleton or its data model is null at that moment, the list getters
 * throw.
 */
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Utilities;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureApplicationReviewPage : ContentPage
    {
        private bool isEndScrolled = false;
        /// <summary>
        /// Starts as false, so IsNextButtonEnabled reads false until something assigns it.
        /// </summary>
        private bool isNextButtonEnabled = false;
        private bool isLoaded = false;

        private bool isAUCustomer = false;
        /// <summary>
        /// These four flags have no initializer, so they start as false, the same value the
        /// explicitly initialized fields above are given.
        /// </summary>
        private bool isShowOpenAccountInfo;
        private bool isShowPart1;
        private bool isShowPart2;
        private bool isShowPart3;
        /// <summary>
        /// TitleText returns "1" until it is first assigned.
        /// </summary>
        private string titleText = "1";
        private bool saveToPhotoAlbum1 = false;

        /// <summary>
        /// The setter stores the value, then notifies with the property name written as a string
        /// literal. Renaming the property means updating the literal too, or bindings stop
        /// refreshing. Every setter below follows this pattern and notifies on each assignment,
        /// even when the new value equals the old one.
        /// </summary>
        public string TitleText
        {
            get { return titleText; }
            set
            {
                titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        /// <summary>
        /// IsShowPart1 to IsShowPart3 are independent flags. Nothing here makes them exclusive, so
        /// any combination of them can be true at once.
        /// </summary>
        public bool IsShowPart3
        {
            get { return isShowPart3; }
            set
            {
                isShowPart3 = value;
                OnPropertyChanged("IsShowPart3");
            }
        }

        public bool IsShowPart2
        {
            get { return isShowPart2; }
            set
            {
                isShowPart2 = value;
                OnPropertyChanged("IsShowPart2");
            }
        }

        public bool IsShowPart1
        {
            get { return isShowPart1; }
            set
            {
                isShowPart1 = value;
                OnPropertyChanged("IsShowPart1");
            }
        }

        public bool IsShowOpenAccountInfo
        {
            get { return isShowOpenAccountInfo; }
            set
            {
                isShowOpenAccountInfo = value;
                OnPropertyChanged("IsShowOpenAccountInfo");
            }
        }

        public bool IsAUCustomer
        {
            get { return isAUCustomer; }
            set
            {
                isAUCustomer = value;
                OnPropertyChanged("IsAUCustomer");
            }
        }

        /// <summary>
        /// A bound control picks up the new state only through this notification, so the field
        /// should be changed through the property and not set directly.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get { return isNextButtonEnabled; }
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }


        /**************** CustomerInfo ****************/
        public List<DglAppReview.DataModel> CustomerInfo1
        {
            // Builds twelve rows on every read. CustomerInfo2 and CustomerInfo3 repeat these same
            // twelve rows in the same order and then add two more, so a change to a shared row has
            // to be made in all three getters.
            get
            {
                // Thai and English names are each joined with one space, and a null part
                // interpolates as empty text. Gender shows the male label (ชาย) only for exactly
                // "M". Any other value, including null or empty, shows the female label (หญิง).
                // Nationality shows the Thai label only for exactly "TH" and is blank otherwise.
                // Marital status, education and occupation description are shown as stored. The
                // ID, phone and birth date pass through their helper formatters.
                return new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirmncb_full_name, Detail = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name}"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_fullnameen, Detail = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name}"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_idcardnumber, Detail = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No)},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirmncb_date_of_birth, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE()},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_availablephone, Detail = Helper.FormatMobile(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone)},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_email, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_gender, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender == "M" ? "ชาย" : "หญิง"},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH" ? "ไทย" : string.Empty},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinfullfill1_status, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinfullfill1_higheducation, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage3_occupation_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_revenue, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", CultureInfo.InvariantCulture) + " บาท"},
                };
            }
        }

        /// <summary>
        /// Adds an income-source row and a country-of-income row after the twelve rows shared with
        /// CustomerInfo1, giving fourteen rows.
        /// </summary>
        public List<DglAppReview.DataModel> CustomerInfo2
        {
            // The income row uses the custom format "#,#" with the invariant culture, so digits
            // are always grouped with commas whatever the device language: 1234567 becomes
            // "1,234,567 บาท". No decimal places are printed. A zero value formats to an empty
            // string, which leaves only the currency word.
            get
            {
                // The income source is always the fixed text for salary (เงินเดือน), whatever the
                // draft holds. The country row shows the stored CountryOfIncome_Des description as
                // is.
                return new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirmncb_full_name, Detail = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name}"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_fullnameen, Detail = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name}"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_idcardnumber, Detail = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No)},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirmncb_date_of_birth, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE()},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_availablephone, Detail = Helper.FormatMobile(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone)},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_email, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_gender, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender == "M" ? "ชาย" : "หญิง"},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH" ? "ไทย" : string.Empty},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinfullfill1_status, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinfullfill1_higheducation, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage3_occupation_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_revenue, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", CultureInfo.InvariantCulture) + " บาท"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_incomesource, Detail = "เงินเดือน"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_countryofincome, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des},
                };
            }
        }

        /// <summary>
        /// Produces the same fourteen rows as CustomerInfo2 but builds them separately, so the two
        /// lists never share row objects.
        /// </summary>
        public List<DglAppReview.DataModel> CustomerInfo3
        {
            get
            {
                // Each read creates new row instances, so a view bound here gets a snapshot rather
                // than a live view of the draft.
                return new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirmncb_full_name, Detail = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name}"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_fullnameen, Detail = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name}"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_idcardnumber, Detail = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No)},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirmncb_date_of_birth, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE()},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_availablephone, Detail = Helper.FormatMobile(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone)},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_email, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_gender, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender == "M" ? "ชาย" : "หญิง"},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH" ? "ไทย" : string.Empty},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinfullfill1_status, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinfullfill1_higheducation, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinpersonalinfopage3_occupation_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_revenue, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", CultureInfo.InvariantCulture) + " บาท"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_incomesource, Detail = "เงินเดือน"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_countryofincome, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des},
                };
            }
        }

        /// <summary>
        /// Returns two rows about the reference person, built from the Ref_ fields of the same data
        /// model.
        /// </summary>
        public List<DglAppReview.DataModel> RefCustomerInfo
        {
            get
            {
                // The reference phone goes through IFinHelper.GetFormatTelephone, while the
                // applicant's phone uses Helper.FormatMobile, so the two numbers pass through
                // different formatters.
                return new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirmncb_full_name, Detail = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Last_Name}"},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_availablephone, Detail = IFinHelper.GetFormatTelephone(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Phone)}
                };
            }
        }

        /// <summary>
        /// Both addresses come from full-address properties on IFinSaveDraftModel.Instance itself
        /// rather than on ESignSaveAllDataModel, so they are already composed strings when read
        /// here.
        /// </summary>
        public List<DglAppReview.DataModel> AddressInfo
        {
            get
            {
                // NoWrap on the subject keeps each address label on a single line, while the
                // detail row keeps the row model's default line breaking.
                return new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel {Subject = IFinResources.esig_currentaddress, Detail = IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull, SubjectLineBreakMode = LineBreakMode.NoWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_officeaddress, Detail = IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull, SubjectLineBreakMode = LineBreakMode.NoWrap}
                };
            }
        }

        /// <summary>
        /// Each of the eleven rows sets CharacterWrap on its subject, so long labels break between
        /// characters rather than only between words.
        /// </summary>
        public List<DglAppReview.DataModel> LoanInfoAutoPayment
        {
            // The repayment method shows the account-deduction text (หักผ่านบัญชี) only when
            // Payment_Type_Des is exactly "AUTO", and the resource text otherwise. The deduct-bank
            // row always shows the fixed resource name, and the deduct-account row is always
            // present, whatever the method. The due-date row passes the end-of-month text through
            // unchanged and otherwise wraps the stored value: "15" becomes "วันที่ 15
            // ของทุกเดือน".
            get
            {
                // The limit and the installment use "#,#" with the invariant culture, for example
                // 50000 becomes "50,000 บาท". The term and the interest are joined to their
                // suffixes through default string conversion, so they get no grouping: 24 becomes
                // "24 เดือน" and 25 becomes "25% ต่อปี". A fractional interest rate follows the
                // current culture's decimal separator. Both account numbers pass through
                // Helper.GetDisplayAccountNo.
                return new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirminformation_limit,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", CultureInfo.InvariantCulture) + " บาท", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirminformation_repayment_period,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term + " เดือน", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirminformation_interest,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest + "% ต่อปี", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_installmentpermonth,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", CultureInfo.InvariantCulture) + " บาทต่อเดือน", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_banktoreceivemoney,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Bank_Des, SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_accounttoreceivemoney,Detail = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number), SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.ifinconfirminformation_replayment_method,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type_Des == "AUTO" ? "หักผ่านบัญชี" : IFinResources.ifinpersonalinfopage5_bankaccount_bymyself_radio, SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_deductbank,Detail = IFinResources.esig_fenlarex_fullname, SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_deductaccount,Detail = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No), SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_paymentduedate,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month == "ทุกสิ้นเดือน" ? "ทุกสิ้นเดือน" : "วันที่ " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month + " ของทุกเดือน", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel {Subject = IFinResources.esig_mailingaddress,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des, SubjectLineBreakMode = LineBreakMode.CharacterWrap}
                };
            }
        }
    }
}
