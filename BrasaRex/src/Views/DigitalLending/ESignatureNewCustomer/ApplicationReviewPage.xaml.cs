/*
 * Supplies the data-binding side of a review page that shows a loan applicant's saved answers
 * before they continue. Each list property reads the shared IFinSaveDraftModel.Instance draft at
 * the moment it is read and turns its raw fields into label/value rows of DglAppReview.DataModel.
 * Labels come from IFinResources and values are formatted for display. The boolean and title
 * properties wrap private fields and raise OnPropertyChanged so bound controls re-render when they
 * change. No list is cached, so the draft must be filled before the page binds, and later changes
 * to the draft appear only when a binding reads the property again.
 */
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using static BrasaRex.Views.DigitalLending.Helper;
using BrasaRex.SQLites;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Resources;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationReviewPage : ContentPage
    {
        #region Fields
        /// <summary>
        /// Fields that have a matching public property below should be written through that
        /// property so change notification fires; assigning the field directly skips
        /// OnPropertyChanged, and a bound view keeps showing the old value.
        /// </summary>
        bool isEndScrolled = false;
        bool isNextButtonEnabled = false;
        bool isLoaded = false;
        bool isAUCustomer = false;
        bool isShowOpenAccountInfo = false;
        bool isShowPart1 = false;
        bool isShowPart2 = false;
        bool isShowPart3 = false;
        string titleText;
        bool isShowFatcaInfo = false;
        bool saveToPhotoAlbum1 = false;
        #endregion

        #region Properties
        /// <summary>
        /// Each setter raises OnPropertyChanged with the property name supplied by the base class's
        /// caller-member-name parameter. It does so on every assignment, even when the new value
        /// equals the old one, so repeated sets cause repeated binding refreshes.
        /// </summary>
        public bool IsShowFatcaInfo { get => isShowFatcaInfo; set { isShowFatcaInfo = value; OnPropertyChanged(); } }
        public string TitleText { get => titleText; set { titleText = value; OnPropertyChanged(); } }
        public bool IsShowPart3 { get => isShowPart3; set { isShowPart3 = value; OnPropertyChanged(); } }
        public bool IsShowPart2 { get => isShowPart2; set { isShowPart2 = value; OnPropertyChanged(); } }
        public bool IsShowPart1 { get => isShowPart1; set { isShowPart1 = value; OnPropertyChanged(); } }
        public bool IsShowOpenAccountInfo { get => isShowOpenAccountInfo; set { isShowOpenAccountInfo = value; OnPropertyChanged(); } }
        public bool IsAUCustomer { get => isAUCustomer; set { isAUCustomer = value; OnPropertyChanged(); } }
        public bool IsNextButtonEnabled { get => isNextButtonEnabled; set { isNextButtonEnabled = value; OnPropertyChanged(); } }
        /// <summary>
        /// Applicant summary whose income-source row uses the esig_new_salary resource.
        /// CustomerInfo2 and CustomerInfo3 build the same rows in the same order and differ only in
        /// that row and, for CustomerInfo3, in the nationality fallback.
        /// </summary>
        public List<DglAppReview.DataModel> CustomerInfo1
        {
            // A new list is built on every get, so two reads return different instances, each
            // reflecting the draft at that time. Gender shows "ชาย" only for the exact code "M";
            // any other value, including null or lowercase "m", shows "หญิง". Income uses the
            // pattern "#,#" with the invariant culture, so 25000 becomes "25,000 บาท" on any
            // device locale, while a zero income gives an empty number and leaves just " บาท".
            // String concatenation turns null name parts into empty text, so a missing first and
            // last name shows as a single space.
            get => new List<DglAppReview.DataModel>()
            {
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirmncb_full_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name + " " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_fullnameen, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name + " " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_idcardnumber, Detail = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No) },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirmncb_date_of_birth, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE() },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_availablephone, Detail = Helper.FormatMobile(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone) },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_email, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_gender, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender == "M" ? "ชาย" : "หญิง" },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH" ? "ไทย" : "ไทย"},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinfullfill1_status, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinfullfill1_higheducation, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage3_occupation_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_revenue, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " บาท" },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_incomesource, Detail = IFinResources.esig_new_salary },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_countryofincome, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des }
            };
        }
        /// <summary>
        /// Same rows as CustomerInfo1 except the income-source row, which reads the esig_new_owner
        /// resource.
        /// </summary>
        public List<DglAppReview.DataModel> CustomerInfo2
        {
            // The rows are repeated here rather than shared with CustomerInfo1, so any change to a
            // row's formatting has to be made in all three applicant lists to keep them
            // consistent.
            get => new List<DglAppReview.DataModel>()
            {
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirmncb_full_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name + " " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_fullnameen, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name + " " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_idcardnumber, Detail = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No) },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirmncb_date_of_birth, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE() },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_availablephone, Detail = Helper.FormatMobile(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone) },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_email, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_gender, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender == "M" ? "ชาย" : "หญิง" },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH" ? "ไทย" : "ไทย"},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinfullfill1_status, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinfullfill1_higheducation, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage3_occupation_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_revenue, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " บาท" },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_incomesource, Detail = IFinResources.esig_new_owner },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_countryofincome, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des }
            };
        }
        /// <summary>
        /// Variant whose income-source row is the literal Thai text "เงินเดือน" instead of a
        /// resource entry, so that row does not change with resource localization.
        /// </summary>
        public List<DglAppReview.DataModel> CustomerInfo3
        {
            // Unlike the other two applicant lists, the nationality row here is empty for any code
            // other than "TH", including null.
            get => new List<DglAppReview.DataModel>()
            {
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirmncb_full_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name + " " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_fullnameen, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name + " " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_idcardnumber, Detail = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No) },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirmncb_date_of_birth, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE() },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_availablephone, Detail = Helper.FormatMobile(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone) },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_email, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_gender, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender == "M" ? "ชาย" : "หญิง" },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH" ? "ไทย" : string.Empty},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinfullfill1_status, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married },
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinfullfill1_higheducation, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinpersonalinfopage3_occupation_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_revenue, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " บาท" },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_incomesource, Detail = "เงินเดือน" },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_countryofincome, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome_Des }
            };
        }
        /// <summary>
        /// Reference person's name and phone. The phone goes through IFinHelper.GetFormatTelephone,
        /// a different formatter from the Helper.FormatMobile used for the applicant's own number.
        /// </summary>
        public List<DglAppReview.DataModel> RefCustomerInfo
        {
            // Two rows are rebuilt on each read. As with the applicant name, null first or last
            // name parts become empty text, so a draft with no reference name shows a single
            // space.
            get => new List<DglAppReview.DataModel>()
            {
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirmncb_full_name, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_First_Name + " " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Last_Name },
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_availablephone, Detail = IFinHelper.GetFormatTelephone(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Phone) }
            };
        }
        /// <summary>
        /// The three address rows take prebuilt full-address strings from
        /// IFinSaveDraftModel.Instance itself rather than from the ESignSaveAllDataModel fields.
        /// The order is ID-card address, then current address, then office address.
        /// </summary>
        public List<DglAppReview.DataModel> AddressInfo
        {
            // Only the subject's line break mode is set here, to NoWrap, so each address label
            // stays on one line. The Detail values are passed through unchanged.
            get => new List<DglAppReview.DataModel>()
            {
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_idcardaddress, Detail = IFinSaveDraftModel.Instance.IFinESignatureIDCardAddressFull, SubjectLineBreakMode = LineBreakMode.NoWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_currentaddress, Detail = IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull, SubjectLineBreakMode = LineBreakMode.NoWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_officeaddress, Detail = IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull, SubjectLineBreakMode = LineBreakMode.NoWrap}
            };
        }
        /// <summary>
        /// Loan terms and repayment set-up. Every row sets the subject to CharacterWrap, which lets
        /// a long label break between any two characters instead of at word boundaries.
        /// </summary>
        public List<DglAppReview.DataModel> LoanInfoAutoPayment
        {
            // Amount and installment use "#,#" with the invariant culture, so 150000 shows as
            // "150,000 บาท" and a zero amount shows only the unit text. Term and interest use
            // plain ToString, so their number text follows the current culture; an interest of 3.5
            // may appear with a comma separator on such a locale. The repayment method shows
            // "หักผ่านบัญชี" only when Payment_Type_Des is exactly "AUTO", and otherwise shows the
            // bymyself resource text. A due-date value already equal to "ทุกสิ้นเดือน" is shown
            // unchanged; any other value, say "15", becomes "วันที่ 15 ของทุกเดือน". The
            // deduct-bank row is a fixed resource, not draft data.
            get => new List<DglAppReview.DataModel>()
            {
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirminformation_limit, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " บาท", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirminformation_repayment_period, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term.ToString() + " เดือน", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirminformation_interest, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest.ToString() + "% ต่อปี", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_installmentpermonth, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " บาทต่อเดือน", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_banktoreceivemoney, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Bank_Des, SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_accounttoreceivemoney, Detail = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number), SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.ifinconfirminformation_replayment_method, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type_Des == "AUTO" ? "หักผ่านบัญชี" : IFinResources.ifinpersonalinfopage5_bankaccount_bymyself_radio, SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_deductbank, Detail = IFinResources.esig_fenlarex_fullname, SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_deductaccount, Detail = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No), SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_paymentduedate, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month == "ทุกสิ้นเดือน" ? "ทุกสิ้นเดือน" : "วันที่ " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month + " ของทุกเดือน", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                new DglAppReview.DataModel(){ Subject = IFinResources.esig_mailingaddress, Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des, SubjectLineBreakMode = LineBreakMode.CharacterWrap},
            };
        }
        #endregion
    }
}
