/*
 * Drives a page that shows three addresses, from the ID card, the current home and the office,
 * each either as formatted text or as an add prompt, and lets the user pick a mailing address
 * before going on. All data is read from and written to the shared IFinSaveDraftModel.Instance and
 * its ESignSaveAllDataModel. The constructor draws a step bar and subscribes to three messages
 * sent by AddressFormPopupPage. Each handler updates the shown text, stores a combined string back
 * on the draft model and calls CheckEnableButton. The two Show…Full methods build address lines
 * from separate draft fields, and CheckEnableButton decides whether the next button may be
 * enabled.
 */
using System;
using System.Collections.Generic;
using BrasaRex;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json;
using ZXing.Mobile;
using System.Text.RegularExpressions;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressInfoPage : ContentPage
    {
        /// <summary>
        /// Read by SaveData to choose which mailing address code and description to store; false
        /// selects the office address.
        /// </summary>
        public bool MailingIsCurrentAddress { set; get; } = false;

        /// <summary>
        /// Backing field for IsNextButtonEnabled; CheckEnableButton is the only code here that sets
        /// it.
        /// </summary>
        private bool isNextButtonEnabled = false;
        /// <summary>
        /// Gate for CheckEnableButton: while false, that method refreshes only the add-prompt flags
        /// and never touches IsNextButtonEnabled.
        /// </summary>
        private bool isLoaded = false;
        private bool isAUCustomer = false;
        private bool isShowOccupationInfo = false;

        /// <summary>
        /// Backing fields for the three displayed address texts. They stay null until a Show…Full
        /// method or a popup message fills them, and CheckEnableButton treats null or empty as
        /// missing.
        /// </summary>
        private string idCardAddress = null;
        private string currentAddress = null;
        private string officeAddress = null;
        /// <summary>
        /// Show flags and add-prompt flags come in pairs, one pair per address; the IsShow… setters
        /// below keep each pair complementary.
        /// </summary>
        private bool isShowIdCardAddress = false;
        private bool isShowCurrentAddress = false;
        private bool isShowOfficeAddress = false;

        private bool isShowAddIdCardAddress = false;
        private bool isShowAddCurrentAddress = false;
        private bool isShowAddOfficeAddress = false;

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged, so bound
        /// views re-read it.
        /// </summary>
        public bool IsShowAddOfficeAddress
        {
            get { return isShowAddOfficeAddress; }
            set
            {
                isShowAddOfficeAddress = value;
                OnPropertyChanged("IsShowAddOfficeAddress");
            }
        }
        public bool IsShowAddCurrentAddress
        {
            get { return isShowAddCurrentAddress; }
            set
            {
                isShowAddCurrentAddress = value;
                OnPropertyChanged("IsShowAddCurrentAddress");
            }
        }
        public bool IsShowAddIdCardAddress
        {
            get { return isShowAddIdCardAddress; }
            set
            {
                isShowAddIdCardAddress = value;
                OnPropertyChanged("IsShowAddIdCardAddress");
            }
        }

        /// <summary>
        /// Setting this also sets IsShowAddOfficeAddress to the opposite value, so either the
        /// office address text or its add prompt is shown, never both; the current and ID card
        /// pairs below follow the same pattern.
        /// </summary>
        public bool IsShowOfficeAddress
        {
            get { return isShowOfficeAddress; }
            set
            {
                isShowOfficeAddress = value;
                IsShowAddOfficeAddress = !IsShowOfficeAddress;
                OnPropertyChanged("IsShowOfficeAddress");
            }
        }
        public bool IsShowCurrentAddress
        {
            get { return isShowCurrentAddress; }
            set
            {
                isShowCurrentAddress = value;
                IsShowAddCurrentAddress = !IsShowCurrentAddress;
                OnPropertyChanged("IsShowCurrentAddress");
            }
        }
        public bool IsShowIdCardAddress
        {
            get { return isShowIdCardAddress; }
            set
            {
                isShowIdCardAddress = value;
                IsShowAddIdCardAddress = !IsShowIdCardAddress;
                OnPropertyChanged("IsShowIdCardAddress");
            }
        }
        /// <summary>
        /// The address texts notify on every set, so bound labels update as soon as a handler or a
        /// Show…Full method assigns them.
        /// </summary>
        public string OfficeAddress
        {
            get { return officeAddress; }
            set
            {
                officeAddress = value;
                OnPropertyChanged("OfficeAddress");
            }
        }
        public string CurrentAddress
        {
            get { return currentAddress; }
            set
            {
                currentAddress = value;
                OnPropertyChanged("CurrentAddress");
            }
        }
        public string IdCardAddress
        {
            get { return idCardAddress; }
            set
            {
                idCardAddress = value;
                OnPropertyChanged("IdCardAddress");
            }
        }
        /// <summary>
        /// Set by CheckPayrollCustomer from Customer_Status.
        /// </summary>
        public bool IsShowOccupationInfo
        {
            get { return isShowOccupationInfo; }
            set
            {
                isShowOccupationInfo = value;
                OnPropertyChanged("IsShowOccupationInfo");
            }
        }
        /// <summary>
        /// Set by CheckAUCustomers. Because both checks compare the same Customer_Status, they
        /// cannot both set their flags to true.
        /// </summary>
        public bool IsAUCustomer
        {
            get => isAUCustomer;
            set
            {
                isAUCustomer = value;
                OnPropertyChanged("IsAUCustomer");
            }
        }
        public bool IsNextButtonEnabled
        {
            get { return isNextButtonEnabled; }
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }

        /// <summary>
        /// Plain auto-properties: setting them raises no change notification. They are filled by
        /// the current and office address handlers and by ShowCurrentAddressFull, and
        /// CheckEnableButton requires each one to be non-empty.
        /// </summary>
        public string HomeType { get; set; } = null;
        public string BusinessType { get; set; } = null;
        public string OfficeTelephone { get; set; } = null;

        /// <summary>
        /// Each of these read-only strings returns exactly its own property name.
        /// </summary>
        public string PageAddressInfoPage { get; } = "PageAddressInfoPage";
        public string BtnNavigationBack { get; } = "BtnNavigationBack";
        public string StkStatusBar { get; } = "StkStatusBar";
        public string ScrollPage { get; } = "ScrollPage";
        public string LblTitlePage { get; } = "LblTitlePage";
        public string LblSubTitlePage { get; } = "LblSubTitlePage";

        //IDCard
        public string LblIDCardAddress { get; } = "LblIDCardAddress";
        public string LblEditIDCardAddress { get; } = "LblEditIDCardAddress";
        public string BtnEditIDCardAddress { get; } = "BtnEditIDCardAddress";
        public string LblIDCardAddressFull { get; } = "LblIDCardAddressFull";
        public string ImgAddIDCardAddress { get; } = "ImgAddIDCardAddress";
        public string LblAddIDCardAddress { get; } = "LblAddIDCardAddress";
        public string BtnAddIDCardAddress { get; } = "BtnAddIDCardAddress";
        public string BoxViewSeparateLine1 { get; } = "BoxViewSeparateLine1";

        //CurrentAddress
        public string LblEditCurrentAddress { get; } = "LblEditCurrentAddress";
        public string BtnEditCurrentAddress { get; } = "BtnEditCurrentAddress";
        public string LblCurrentAddressFull { get; } = "LblCurrentAddressFull";
        public string LblCurrentAddressStatus { get; } = "LblCurrentAddressStatus";
        public string ImgAddCurrentAddress { get; } = "ImgAddCurrentAddress";
        public string LblAddCurrentAddress { get; } = "LblAddCurrentAddress";
        public string BtnAddCurrentAddress { get; } = "BtnAddCurrentAddress";
        public string BoxViewSeparateLine2 { get; } = "BoxViewSeparateLine2";

        //OfficeAddress
        public string LblEditOfficeAddress { get; } = "LblEditOfficeAddress";
        public string BtnEditOfficeAddress { get; } = "BtnEditOfficeAddress";
        public string LblBusinessType { get; } = "LblBusinessType";
        public string LblOfficeAddressFull { get; } = "LblOfficeAddressFull";
        public string LblOfficeTelephone { get; } = "LblOfficeTelephone";
        public string ImgAddOfficeAddress { get; } = "ImgAddOfficeAddress";
        public string LblAddOfficeAddress { get; } = "LblAddOfficeAddress";
        public string BtnAddOfficeAddress { get; } = "BtnAddOfficeAddress";
        public string BoxViewSeparateLine3 { get; } = "BoxViewSeparateLine3";


        // MailingAddress
        public string LblMailingAddress { get; } = "LblMailingAddress";
        public string RdoBtnMailingCurrentAddress { get; } = "RdoBtnMailingCurrentAddress";
        public string LblMailingCurrentAddress { get; } = "LblMailingCurrentAddress";
        public string RdoBtnMailingOfficeAddress { get; } = "RdoBtnMailingOfficeAddress";
        public string LblMailingOfficeAddress { get; } = "LblMailingOfficeAddress";

        public string BtnNextPage { get; } = "BtnNextPage";

        private int lastSavePoint = 5;

        /// <summary>
        /// Loads the XAML, hides the navigation bar, draws the step bar, then registers the three
        /// popup message handlers.
        /// </summary>
        public AddressInfoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Six steps with the second active: steps 1 and 2 get IsActive, and only step 2 gets
            // IsCurrentStep.
            Add_StepBarControl(6, 2, Custom.StepBarControl.StyleType.ActiveChecked);

            // Runs whenever an AddressFormPopupPage sends "save-idcard-address" with a KYC entity.
            // An empty IDCardAddressFull leaves the shown address as it was.
            MessagingCenter.Subscribe<AddressFormPopupPage, BrasaRex.DTO.NDID.OpenAccountKycEntity>(this, "save-idcard-address", (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(obj.IDCardAddressFull))
                {
                    IsShowIdCardAddress = true;
                    IsShowAddIdCardAddress = false;
                    IdCardAddress = obj.IDCardAddressFull;
                }

                // Written even when the payload was empty, using whatever IdCardAddress already
                // holds; string.Format turns a null IdCardAddress into an empty string.
                IFinSaveDraftModel.Instance.IFinESignatureIDCardAddressFull = string.Format(
                    "{0}",
                    IdCardAddress);
                CheckEnableButton();
            });
            // Handles "save-current-address". The payload supplies only the address text, while
            // HomeType is rebuilt from the draft model's Address_Status_Des and Home_Personal_Des.
            MessagingCenter.Subscribe<AddressFormPopupPage, BrasaRex.DTO.NDID.OpenAccountKycEntity>(this, "save-current-address", (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(obj.ContactAddressFull))
                {
                    IsShowCurrentAddress = true;
                    IsShowAddCurrentAddress = false;

                    string addressStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des ?? string.Empty;
                    string homePersonalIncludeStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des ?? string.Empty;

                    if (!string.IsNullOrEmpty(addressStatus))
                    {
                        bool isProcessed = true;

                        // When the status equals either of the two fixed values and the detail is
                        // non-empty, the label combines both: status S with detail D gives "S -
                        // D". Any other non-empty status is used alone, and an empty status leaves
                        // HomeType unchanged.
                        if (isProcessed && (addressStatus == "HOME_PERSONAL" || addressStatus == "บ้านตนเอง") && !string.IsNullOrEmpty(homePersonalIncludeStatus))
                        {
                            HomeType = string.Format("{0} - {1}", addressStatus, homePersonalIncludeStatus);
                            isProcessed = false;
                        }

                        if (isProcessed)
                        {
                            HomeType = addressStatus;
                        }
                    }

                    CurrentAddress = obj.ContactAddressFull;
                }

                // Stored as HomeType, a line break, then the address. With nothing set yet, only
                // the line break remains, because null arguments format as empty.
                IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull = string.Format(
                    "{0}{1}{2}",
                    HomeType,
                    Environment.NewLine,
                    CurrentAddress);
                CheckEnableButton();
            });
            // Handles "save-office-address". Business type, office name and both phone fields come
            // from the draft model; only the address text comes from the payload.
            MessagingCenter.Subscribe<AddressFormPopupPage, BrasaRex.DTO.NDID.OpenAccountKycEntity>(this, "save-office-address", (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(obj.OfficeAddressFull))
                {
                    IsShowOfficeAddress = true;
                    IsShowAddOfficeAddress = false;

                    // The business type always carries a fixed leading label. A null
                    // Office_Title_Des leaves just that label, so BusinessType is never empty once
                    // this branch runs.
                    BusinessType = string.Format(
                        "ประเภทกิจการ - {0}",
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des ?? string.Empty);
                    // A null Office_Name formats as empty, leaving a leading space before the
                    // address.
                    OfficeAddress = string.Format(
                        "{0} {1}",
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name,
                        obj.OfficeAddressFull);

                    // An extension, when present, is appended after the formatted number with a
                    // fixed separator word; otherwise the formatted number stands alone as
                    // OfficeTelephone.
                    var phone = IFinHelper.GetFormatTelephone(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 ?? string.Empty);
                    var phoneTo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To ?? string.Empty;

                    if (!string.IsNullOrEmpty(phoneTo))
                    {
                        OfficeTelephone = string.Format(
                            "{0} ต่อ {1}",
                            phone,
                            phoneTo);
                    }
                    else
                    {
                        OfficeTelephone = phone;
                    }
                }

                // Stored as three lines: business type, office address, telephone.
                IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull = string.Format(
                    "{0}{1}{2}{3}{4}",
                    BusinessType,
                    Environment.NewLine,
                    OfficeAddress,
                    Environment.NewLine,
                    OfficeTelephone);
                CheckEnableButton();
            });
        }

        /// <summary>
        /// Builds totalStep entries, marks every step up to iActive as active and iActive itself as
        /// current, and gives all of them the same title. It then appends the bar plus a 10-unit
        /// spacer to StackStatusBar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            List<Custom.StepBarControl.DataModel> _StepBarControl = new List<Custom.StepBarControl.DataModel>();

            string titleText = BrasaRex.Resources.IFinResources.esig_candidateinfo2_4;
            for (int loop = 1; loop <= totalStep; loop++)
            {
                // The "#" format prints the number without padding, so loop values 1 to 6 show as
                // "1" to "6".
                _StepBarControl.Add(new Custom.StepBarControl.DataModel
                {
                    IsActive = (loop <= iActive),
                    IsCurrentStep = (loop == iActive),
                    DisplayNumber = string.Format("{0:#}", loop),
                    DisplayTitle = titleText
                });
            }

            StackStatusBar.Children.Add(new Custom.StepBarControl(_StepBarControl, styleX));
            StackStatusBar.Children.Add(new BoxView
            {
                HeightRequest = 10
            });
        }

        /// <summary>
        /// Upper-casing makes the match case-insensitive, so "au" and "Au" both count. A null or
        /// empty status leaves the flag at its previous value.
        /// </summary>
        private void CheckAUCustomers()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsAUCustomer = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU" ? true : false;
            }
        }

        /// <summary>
        /// Same comparison rule as CheckAUCustomers, against "PAYROLL"; an empty status leaves
        /// IsShowOccupationInfo unchanged.
        /// </summary>
        private void CheckPayrollCustomer()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsShowOccupationInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "PAYROLL" ? true : false;
            }
        }

        /// <summary>
        /// Recomputes the add-prompt flags and, once the page is loaded, whether the next button
        /// may be enabled.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                // The add-prompt flags are resynced first, so this part runs even before the page
                // counts as loaded.
                IsShowAddIdCardAddress = !IsShowIdCardAddress;
                IsShowAddCurrentAddress = !IsShowCurrentAddress;
                IsShowAddOfficeAddress = !IsShowOfficeAddress;

                if (!isLoaded)
                {
                    return;
                }

                // Starts from disabled. Each check below can only turn isProcessed false, and the
                // button is enabled only when every check passes.
                IsNextButtonEnabled = false;
                bool isProcessed = true;

                if (isProcessed && string.IsNullOrEmpty(IdCardAddress))
                {
                    isProcessed = false;
                }

                // The current address counts only when both its home type and its text are
                // present.
                if (isProcessed && (string.IsNullOrEmpty(HomeType) || string.IsNullOrEmpty(CurrentAddress)))
                {
                    isProcessed = false;
                }

                // The office address needs its text, business type and telephone.
                if (isProcessed && (string.IsNullOrEmpty(OfficeAddress) || string.IsNullOrEmpty(BusinessType) || string.IsNullOrEmpty(OfficeTelephone)))
                {
                    isProcessed = false;
                }

                if (isProcessed)
                {
                    // Finally, at least one mailing radio button must be checked.
                    isProcessed = (RadioButtonCurrentAddress.Checked || RadioButtonOfficeAddress.Checked);
                }

                if (isProcessed)
                {
                    IsNextButtonEnabled = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stores the mailing choice on the draft model. When MailingIsCurrentAddress is true it
        /// writes code "01" with the current-address description; otherwise it writes "02" with the
        /// office-address description. It then checks the matching radio button and unchecks the
        /// other.
        /// </summary>
        private void SaveData()
        {
            if (MailingIsCurrentAddress)
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address = "01";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des = IFinResources.esig_currentaddress;
                this.RadioButtonCurrentAddress.Checked = true;
                this.RadioButtonOfficeAddress.Checked = false;
            }
            else
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address = "02";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des = IFinResources.esig_officeaddress;
                this.RadioButtonOfficeAddress.Checked = true;
                this.RadioButtonCurrentAddress.Checked = false;
            }
        }

        /// <summary>
        /// Builds the ID card address line from its separate draft fields, saves it as
        /// IDCard_AddressFull and shows it. If the house address, province, district, sub-district
        /// or zip is missing, the address is hidden, which brings up the add prompt instead.
        /// </summary>
        private void ShowIDCardAddressFull()
        {
            //idcard address
            if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des))
            {
                IsShowIdCardAddress = false;
                return;
            }

            // These default prefixes apply only when the province equals the one fixed value
            // checked below. Any other province switches the sub-district and district prefixes,
            // while the province prefix stays the same.
            string subDistrictText = "แขวง";
            string districtText = "เขต";
            string provinceText = "จังหวัด";

            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des != "กรุงเทพมหานคร")
            {
                subDistrictText = "ตำบล";
                districtText = "อำเภอ";
            }

            // Optional parts are trimmed and get their label only when non-empty, so an absent
            // part becomes an empty string rather than a bare label.
            var homeAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address?.Trim() ?? string.Empty;

            var mooNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(mooNo))
            {
                mooNo = "หมู่" + mooNo;
            }

            //อาคาร/หมู่บ้าน
            var building = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(building))
            {
                building = "อาคาร/หมู่บ้าน" + building;
            }

            var soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(soi))
            {
                soi = "ซอย" + soi;
            }

            var road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(road))
            {
                road = "ถนน" + road;
            }

            var provinceDes = provinceText + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des;
            var districtDes = districtText + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des;
            var subDistrictDes = subDistrictText + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des;

            var zipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des;

            // Joining nine parts with single spaces leaves runs of spaces wherever optional parts
            // are empty, and the regex collapses each whitespace run to one space. For example,
            // house "12" with no moo, building, soi or road gives "12" followed by five spaces
            // before the sub-district, which becomes "12" plus a single space.
            var fullAddress = Regex.Replace(
                string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", 
                    homeAddress, 
                    mooNo,
                    building,
                    soi,
                    road,
                    subDistrictDes,
                    districtDes,
                    provinceDes,
                    zipCode
                ), @"\s+", " "
            );

            // IdCardAddress shows the draft model's copy. IsShowIdCardAddress is set last, so the
            // add prompt is hidden only once text exists.
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull = fullAddress;
            IdCardAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull;
            IsShowIdCardAddress = true;
        }

        /// <summary>
        /// Builds the current address from the Current_ fields in the same way as the ID card
        /// address, and also derives HomeType.
        /// </summary>
        private void ShowCurrentAddressFull()
        {

            // When the status is one of the two fixed values, the detail Home_Personal_Des is
            // required as well; without it the address stays hidden.
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des == "HOME_PERSONAL" || IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des == "บ้านตนเอง")
            {
                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des))
                {
                    IsShowCurrentAddress = false;
                    return;
                }
            }

            //current address
            if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des))
            {
                IsShowCurrentAddress = false;
                return;
            }

            // Same prefix rule as for the ID card address, keyed on Current_Province_Des.
            string subDistrictText = "แขวง";
            string districtText = "เขต";
            string provinceText = "จังหวัด";

            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des != "กรุงเทพมหานคร")
            {
                subDistrictText = "ตำบล";
                districtText = "อำเภอ";
            }

            var homeAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address?.Trim() ?? string.Empty;

            var mooNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(mooNo))
            {
                mooNo = "หมู่" + mooNo;
            }

            //อาคาร/หมู่บ้าน
            var building = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(building))
            {
                building = "อาคาร/หมู่บ้าน" + building;
            }

            var soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(soi))
            {
                soi = "ซอย" + soi;
            }

            var road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road?.Trim() ?? string.Empty;
            if (!string.IsNullOrEmpty(road))
            {
                road = "ถนน" + road;
            }

            var provinceDes = provinceText + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des;
            var districtDes = districtText + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des;
            var subDistrictDes = subDistrictText + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des;

            var zipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des;

            var fullAddress = Regex.Replace(
                string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", 
                    homeAddress, 
                    mooNo,
                    building,
                    soi,
                    road,
                    subDistrictDes,
                    districtDes,
                    provinceDes,
                    zipCode
                ), @"\s+", " "
            );

            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_AddressFull = fullAddress;
            CurrentAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_AddressFull;

            #region home_personal
            // Same HomeType rule as the current-address message handler. The guard at the top
            // ensures that a status equal to one of the two fixed values always has a non-empty
            // detail here, so the combined label is used.
            string addressStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des ?? string.Empty;
            string homePersonalIncludeStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des ?? string.Empty;

            if (!string.IsNullOrEmpty(addressStatus))
            {
                bool isProcessed = true;

                if (isProcessed && (addressStatus == "HOME_PERSONAL" || addressStatus == "บ้านตนเอง") && !string.IsNullOrEmpty(homePersonalIncludeStatus))
                {
                    HomeType = string.Format("{0} - {1}", addressStatus, homePersonalIncludeStatus);
                    isProcessed = false;
                }

                if (isProcessed)
                {
                    HomeType = addressStatus;
                }
            }
            #endregion home_personal

            // Set last, after CurrentAddress and HomeType. Since the status was required to be
            // non-empty, showing the text implies both are filled.
            IsShowCurrentAddress = true;
        }
    }
}
