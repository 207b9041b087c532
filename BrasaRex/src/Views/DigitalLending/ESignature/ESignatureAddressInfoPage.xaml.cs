/*
 * Shows the three address sections of a sign-up step (ID card, current and office address) and the
 * choice of mailing address, using data from the shared
 * IFinSaveDraftModel.Instance.ESignSaveAllDataModel. On first appearance, OnAppearing restores the
 * mailing radio buttons, sets the customer-type flags and builds each full address string from its
 * parts. Each string is written back to the draft model and into a bound property. Later edits
 * arrive as MessagingCenter messages from ESignatureAddressFormPopupPage, and their handlers
 * refresh the matching properties and summary strings. After each of these, CheckEnableButton
 * decides whether the next button may be enabled, but it does so only once isLoaded has been set.
 */
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureAddressInfoPage : ContentPage
    {
        /// <summary>
        /// Backing fields for the bindable properties below. isLoaded is not bound; it gates the
        /// one-time loading in OnAppearing and the button evaluation in CheckEnableButton.
        /// </summary>
        private bool isNextButtonEnabled, isLoaded, isAUCustomer, isShowOccupationInfo;
        private string idCardAddress, currentAddress, officeAddress;
        /// <summary>
        /// Each IsShow*Address flag has an IsShowAdd*Address partner, and the IsShow setters below
        /// keep each pair opposite.
        /// </summary>
        private bool isShowIdCardAddress, isShowCurrentAddress, isShowOfficeAddress, isShowAddIdCardAddress, isShowAddCurrentAddress, isShowAddOfficeAddress;
        private string officeTelephone, businessType, homeType;
        private bool mailingIsCurrentAddress;
        /// <summary>
        /// Every property here raises OnPropertyChanged with its own name as a literal string so
        /// the XAML bindings refresh, so renaming a property means changing that string too.
        /// MailingIsCurrentAddress picks the "01" mailing code in SaveData and is set from the
        /// saved code in OnAppearing.
        /// </summary>
        public bool MailingIsCurrentAddress
        {
            get { return mailingIsCurrentAddress; }
            set
            {
                mailingIsCurrentAddress = value;
                OnPropertyChanged("MailingIsCurrentAddress");
            }
        }

        public string HomeType
        {
            get { return homeType; }
            set
            {
                homeType = value;
                OnPropertyChanged("HomeType");
            }
        }

        public string BusinessType
        {
            get { return businessType; }
            set
            {
                businessType = value;
                OnPropertyChanged("BusinessType");
            }
        }

        public string OfficeTelephone
        {
            get { return officeTelephone; }
            set
            {
                officeTelephone = value;
                OnPropertyChanged("OfficeTelephone");
            }
        }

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
        /// Setting this also sets IsShowAddOfficeAddress to the opposite value before raising its
        /// own change, so one assignment updates both bindings. The current-address and ID card
        /// flags below follow the same pattern.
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

        public bool IsShowOccupationInfo
        {
            get { return isShowOccupationInfo; }
            set
            {
                isShowOccupationInfo = value;
                OnPropertyChanged("IsShowOccupationInfo");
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

        int lastSavePoint = 5;

        /// <summary>
        /// Starts false and is set true only by CheckEnableButton, when every one of its checks
        /// passes.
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

        /// <summary>
        /// The constructor builds the step bar and registers three handlers, keyed by message name,
        /// for address data sent by ESignatureAddressFormPopupPage as OpenAccountKycEntity objects.
        /// </summary>
        public ESignatureAddressInfoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Six steps with the second one current: steps 1 and 2 are marked active and step 2 is
            // the current step.
            Add_StepBarControl(6, 2, StepBarControl.StyleType.ActiveChecked);
            MessagingCenter.Subscribe<ESignatureAddressFormPopupPage, DTO.NDID.OpenAccountKycEntity>(this, "save-idcard-address", (sender, obj) =>
            {
                // An empty IDCardAddressFull leaves the displayed ID card address unchanged, but
                // the button check still runs.
                if (!string.IsNullOrEmpty(obj.IDCardAddressFull))
                {
                    IsShowIdCardAddress = true; IsShowAddIdCardAddress = false;
                    IdCardAddress = obj.IDCardAddressFull;
                }

                CheckEnableButton();
            });

            MessagingCenter.Subscribe<ESignatureAddressFormPopupPage, DTO.NDID.OpenAccountKycEntity>(this, "save-current-address", (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(obj.ContactAddressFull))
                {
                    IsShowCurrentAddress = true; IsShowAddCurrentAddress = false;

                    // HomeType is rebuilt from the shared draft model rather than from obj, so it
                    // reflects whatever Address_Status_Des and Home_Personal_Des hold when the
                    // message arrives.
                    string tStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des ?? string.Empty,
                        tOther = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des ?? string.Empty;
                    if (!string.IsNullOrEmpty(tStatus))
                    {
                        bool needDefault = true;
                        if (needDefault)
                        {
                            // If the status is either of the two home-personal values and the
                            // detail is non-empty, HomeType becomes status, " - ", detail. For
                            // example, status "HOME_PERSONAL" with detail "X" gives "HOME_PERSONAL
                            // - X". Any other status, or an empty detail, leaves HomeType as the
                            // bare status.
                            if (tStatus.Equals("HOME_PERSONAL") || tStatus.Equals("บ้านตนเอง"))
                            {
                                if (!string.IsNullOrEmpty(tOther))
                                {
                                    HomeType = tStatus + " - " + tOther;
                                    needDefault = false;
                                }
                            }
                        }

                        if (needDefault)
                        {
                            HomeType = tStatus;
                        }
                    }
                    CurrentAddress = obj.ContactAddressFull;
                }
                // This is written even when obj carried no address, in which case it combines the
                // HomeType and CurrentAddress already shown. A null on either side adds nothing
                // before or after the newline.
                IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull = HomeType + Environment.NewLine + CurrentAddress;
                CheckEnableButton();
            });

            MessagingCenter.Subscribe<ESignatureAddressFormPopupPage, DTO.NDID.OpenAccountKycEntity>(this, "save-office-address", (sender, obj) =>
            {
                // An empty OfficeAddressFull leaves the office display unchanged, but the summary
                // below is still rewritten and the button check still runs.
                if (!string.IsNullOrEmpty(obj.OfficeAddressFull))
                {
                    IsShowOfficeAddress = true; IsShowAddOfficeAddress = false;

                    // Unlike ShowOfficeAddressFull, this joins the office name to the popup's full
                    // address with one space and does not collapse whitespace.
                    BusinessType = "ประเภทกิจการ - " + (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des ?? string.Empty);
                    OfficeAddress = (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name + " " + obj.OfficeAddressFull);
                    // GetFormatTelephone receives an empty string rather than null when Phone1 is
                    // missing. The extension is appended after the literal separator only when
                    // Phone1_To is non-empty; for example, formatted phone P and extension "12"
                    // give "P ต่อ 12".
                    string phone = IFinHelper.GetFormatTelephone(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 ?? string.Empty),
                        extension = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To ?? string.Empty;
                    if (string.IsNullOrEmpty(extension))
                    {
                        OfficeTelephone = phone;
                    }
                    else
                    {
                        OfficeTelephone = phone + " ต่อ " + extension;
                    }
                }
                // The office summary has three lines: business type, address and telephone. It is
                // written even when obj carried no office address, reusing the current property
                // values.
                IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull = BusinessType + Environment.NewLine + OfficeAddress + Environment.NewLine + OfficeTelephone;
                CheckEnableButton();
            });
        }


        /// <summary>
        /// Builds one DataModel per step, from 1 to totalStep inclusive. Steps up to iActive are
        /// active, and only step iActive is current. Every step gets the same title, and "{0:#}"
        /// renders each step number as plain digits, for example "3". A StepBarControl and a
        /// 10-unit spacer are added to StackStatusBar, so a second call would add a second bar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            var model = new List<StepBarControl.DataModel>();
            var candidateinfoTitle = IFinResources.esig_candidateinfo2_4;
            for (int I = 1; I <= totalStep; I++)
            {
                model.Add(new StepBarControl.DataModel()
                {
                    IsActive = I <= iActive ? true : false,
                    IsCurrentStep = I == iActive ? true : false,
                    DisplayNumber = string.Format("{0:#}", I),
                    DisplayTitle = candidateinfoTitle,
                });
            }

            StackStatusBar.Children.Add(new StepBarControl(model, styleX));
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }

        /// <summary>
        /// Compares Customer_Status with "AU" regardless of case, using ToUpper. A null or empty
        /// status leaves IsAUCustomer at its previous value, which is false on a new page.
        /// </summary>
        private void CheckAUCustomers()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsAUCustomer = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU";
            }
        }

        /// <summary>
        /// Same pattern as CheckAUCustomers, but tests for "PAYROLL" and sets IsShowOccupationInfo.
        /// </summary>
        void CheckPayrollCustomer()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsShowOccupationInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "PAYROLL";
            }
        }

        /// <summary>
        /// Runs after every address message and on every appearance. It first resyncs the current
        /// and office Add flags from their IsShow partners, even before loading. After loading, it
        /// resets the button to false and enables it again only when all checks pass. An ID card
        /// address that is shown but empty fails. HomeType and CurrentAddress must both be
        /// non-empty. OfficeAddress, BusinessType and OfficeTelephone must all be non-empty. One
        /// mailing radio button must be checked.
        /// </summary>
        private void CheckEnableButton()
        {
            // Any exception inside is caught and ignored. Past the load check the button has
            // already been set to false, so an exception there leaves it disabled.
            try
            {
                // default
                IsShowAddCurrentAddress = !IsShowCurrentAddress; IsShowAddOfficeAddress = !IsShowOfficeAddress;

                // Returning here leaves IsNextButtonEnabled untouched until OnAppearing has loaded
                // the addresses and set isLoaded.
                if (!isLoaded) { return; }

                // enable button
                IsNextButtonEnabled = false;

                bool needDefault = true;
                if (needDefault)
                {
                    // When the ID card section is hidden this check passes, so a missing ID card
                    // address does not block the button on its own.
                    if (IsShowIdCardAddress && string.IsNullOrEmpty(IdCardAddress)) { needDefault = false; }
                }
                if (needDefault)
                {
                    if (string.IsNullOrEmpty(HomeType) || string.IsNullOrEmpty(CurrentAddress)) { needDefault = false; }
                }
                if (needDefault)
                {
                    if (string.IsNullOrEmpty(OfficeAddress) || string.IsNullOrEmpty(BusinessType) || string.IsNullOrEmpty(OfficeTelephone)) { needDefault = false; }
                }
                if (needDefault)
                {
                    // Reads the radio controls directly, not MailingIsCurrentAddress, so the
                    // result follows what the controls show.
                    needDefault = RadioButtonCurrentAddress.Checked || RadioButtonOfficeAddress.Checked;
                }
                if (needDefault)
                {
                    IsNextButtonEnabled = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writes the mailing code and its localized description into the draft model based on
        /// MailingIsCurrentAddress. True gives "01" with the current-address text, and false gives
        /// "02" with the office-address text. It also checks the matching radio button and unchecks
        /// the other, keeping the two exclusive.
        /// </summary>
        private void SaveData()
        {
            if (MailingIsCurrentAddress)
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address = "01";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des = IFinResources.esig_currentaddress;
                RadioButtonCurrentAddress.Checked = true;
                RadioButtonOfficeAddress.Checked = false;
            }
            else
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address = "02";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des = IFinResources.esig_officeaddress;
                RadioButtonOfficeAddress.Checked = true;
                RadioButtonCurrentAddress.Checked = false;
            }
        }

        /// <summary>
        /// The required parts are the address and the province, district, sub-district and zipcode
        /// descriptions. If any is null or empty, the method returns without touching IdCardAddress
        /// or IsShowIdCardAddress. The current and office versions instead hide their section in
        /// that case.
        /// </summary>
        private void ShowIDCardAddressFull()
        {
            #region check first state ready(pass/fail)
            if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des))
            {
                return;
            }
            #endregion

            // The sub-district and district prefixes depend on the province. The first pair
            // applies only when the province equals the literal compared below, and any other
            // province uses the second pair. The province prefix is the same in both cases.
            string subDistrict = "แขวง",
                district = "เขต",
                province = "จังหวัด";
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des != "กรุงเทพมหานคร")
            {
                subDistrict = "ตำบล";
                district = "อำเภอ";
            }

            // IDCard_Address is trimmed without a null check because the guard above has already
            // rejected null or empty. The optional parts use ?. so that a null becomes an empty
            // string.
            string addr = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address.Trim() ?? string.Empty,
                moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo?.Trim() ?? string.Empty,
                village = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village?.Trim() ?? string.Empty,
                soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi?.Trim() ?? string.Empty,
                road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road?.Trim() ?? string.Empty,
                provinceWithText = province + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des,
                districtWithText = district + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des,
                subDistrictWithText = subDistrict + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des,
                zipcode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des;
            // A label is prepended only to a non-empty optional part, so a missing part leaves an
            // empty slot rather than a bare label.
            if (!string.IsNullOrEmpty(moo)) { moo = "หมู่" + moo; }
            if (!string.IsNullOrEmpty(village)) { village = "อาคาร/หมู่บ้าน" + village; }
            if (!string.IsNullOrEmpty(soi)) { soi = "ซอย" + soi; }
            if (!string.IsNullOrEmpty(road)) { road = "ถนน" + road; }

            // Empty slots leave runs of spaces in the template, and the regex collapses them to
            // single spaces. For example, addr "99/1", no moo or village, soi "5" and no road give
            // "99/1 ซอย5 " followed by the sub-district, district, province and zipcode.
            string fullAddress = Regex.Replace($"{addr} {moo} {village} {soi} {road} {subDistrictWithText} {districtWithText} {provinceWithText} {zipcode}", @"\s+", " ");
            // The result is stored in the draft model, then copied to the bound IdCardAddress, and
            // the section is marked shown.
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull = fullAddress;

            IdCardAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull;
            IsShowIdCardAddress = true;
        }

        /// <summary>
        /// Builds the current address the same way as ShowIDCardAddressFull, but sets
        /// IsShowCurrentAddress false (and so its Add partner true) when the data is incomplete. A
        /// home-personal status with an empty detail counts as incomplete, as does a missing status
        /// or any missing address part.
        /// </summary>
        private void ShowCurrentAddressFull()
        {
            // The two literals compared here are treated as the same home-personal status, both
            // here and when HomeType is composed below.
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des == "HOME_PERSONAL" || IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des == "บ้านตนเอง")
            {
                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des))
                {
                    IsShowCurrentAddress = false; return;
                }
            }
            if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des))
            {
                IsShowCurrentAddress = false; return;
            }

            string subDistrict = "แขวง",
                district = "เขต",
                province = "จังหวัด";
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des != "กรุงเทพมหานคร")
            {
                subDistrict = "ตำบล";
                district = "อำเภอ";
            }

            string addr = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address.Trim() ?? string.Empty,
                moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo?.Trim() ?? string.Empty,
                village = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village?.Trim() ?? string.Empty,
                soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi?.Trim() ?? string.Empty,
                road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road?.Trim() ?? string.Empty,
                provinceWithText = province + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des,
                districtWithText = district + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des,
                subDistrictWithText = subDistrict + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des,
                zipcode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des;
            if (!string.IsNullOrEmpty(moo)) { moo = "หมู่" + moo; }
            if (!string.IsNullOrEmpty(village)) { village = "อาคาร/หมู่บ้าน" + village; }
            if (!string.IsNullOrEmpty(soi)) { soi = "ซอย" + soi; }
            if (!string.IsNullOrEmpty(road)) { road = "ถนน" + road; }

            string fullAddress = Regex.Replace($"{addr} {moo} {village} {soi} {road} {subDistrictWithText} {districtWithText} {provinceWithText} {zipcode}", @"\s+", " ");
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_AddressFull = fullAddress;

            CurrentAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_AddressFull;
            // HomeType is derived with the same rule as the current-address message handler, so
            // both paths give the same text for the same draft data.
            // IFinESignatureCurrentAddressFull is not written here, only in that handler.
            string tStatus = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des ?? string.Empty,
                tOther = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des ?? string.Empty;
            if (!string.IsNullOrEmpty(tStatus))
            {
                bool needDefault = true;
                if (needDefault)
                {
                    if (tStatus.Equals("HOME_PERSONAL") || tStatus.Equals("บ้านตนเอง"))
                    {
                        if (!string.IsNullOrEmpty(tOther))
                        {
                            HomeType = tStatus + " - " + tOther;
                            needDefault = false;
                        }
                    }
                }

                if (needDefault)
                {
                    HomeType = tStatus;
                }
            }

            IsShowCurrentAddress = true;
        }

        /// <summary>
        /// Requires Phone1, the business type description, the office name and all address parts;
        /// if any is missing, the office section is hidden. Office_Building takes the slot that the
        /// other addresses fill from their village field, with the same label.
        /// </summary>
        private void ShowOfficeAddressFull()
        {
            if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des))
            {
                IsShowOfficeAddress = false; return;
            }

            string subDistrict = "แขวง",
                district = "เขต",
                province = "จังหวัด";
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des != "กรุงเทพมหานคร")
            {
                subDistrict = "ตำบล";
                district = "อำเภอ";
            }

            string addr = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address.Trim() ?? string.Empty,
                moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo?.Trim() ?? string.Empty,
                village = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building?.Trim() ?? string.Empty,
                soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi?.Trim() ?? string.Empty,
                road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road?.Trim() ?? string.Empty,
                provinceWithText = province + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des,
                districtWithText = district + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des,
                subDistrictWithText = subDistrict + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des,
                zipcode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des;
            if (!string.IsNullOrEmpty(moo)) { moo = "หมู่" + moo; }
            if (!string.IsNullOrEmpty(village)) { village = "อาคาร/หมู่บ้าน" + village; }
            if (!string.IsNullOrEmpty(soi)) { soi = "ซอย" + soi; }
            if (!string.IsNullOrEmpty(road)) { road = "ถนน" + road; }

            // The office name leads the template, so the stored Office_AddressFull starts with it.
            // Whitespace is collapsed as for the other addresses.
            string fullAddress = Regex.Replace($"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name} {addr} {moo} {village} {soi} {road} {subDistrictWithText} {districtWithText} {provinceWithText} {zipcode}", @"\s+", " ");
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_AddressFull = fullAddress;

            OfficeAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_AddressFull;

            // BusinessType and OfficeTelephone use the same literal prefix and extension rule as
            // the office message handler, so both paths give the same display text.
            BusinessType = "ประเภทกิจการ - " + (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des ?? string.Empty);
            string phone = IFinHelper.GetFormatTelephone(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 ?? string.Empty),
                extension = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To ?? string.Empty;
            if (string.IsNullOrEmpty(extension))
            {
                OfficeTelephone = phone;
            }
            else
            {
                OfficeTelephone = phone + " ต่อ " + extension;
            }

            IsShowOfficeAddress = true;
        }
        /// <summary>
        /// Sets the title and calls the page-view helper on every appearance, while the block
        /// guarded by isLoaded runs once per page instance. Exceptions anywhere here are caught and
        /// ignored. A failure before isLoaded is set leaves it false, so the load is tried again on
        /// the next appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Title = "AddressInfo";
                IFinHelper.TagPostPageView(this, null);
                if (!isLoaded)
                {
                    bool needDefault = true;
                    if (needDefault)
                    {
                        // The saved mailing code restores the radio buttons. "01" selects the
                        // current address, "02" the office address, and an empty code defaults to
                        // the current address. Any other non-empty code changes neither the flag
                        // nor the radios.
                        if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address == "01")
                        {
                            MailingIsCurrentAddress = true;
                            RadioButtonCurrentAddress.Checked = true;
                            RadioButtonOfficeAddress.Checked = false;
                            needDefault = false;
                        }
                    }
                    if (needDefault)
                    {
                        if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address == "02")
                        {
                            MailingIsCurrentAddress = false;
                            RadioButtonOfficeAddress.Checked = true;
                            RadioButtonCurrentAddress.Checked = false;
                            needDefault = false;
                        }
                    }
                    if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address))
                    {
                        MailingIsCurrentAddress = true;
                        RadioButtonCurrentAddress.Checked = true;
                        RadioButtonOfficeAddress.Checked = false;
                        needDefault = false;
                    }

                    // The customer flags and the three address sections are built before isLoaded
                    // is set. CheckEnableButton runs after isLoaded is true, so it evaluates the
                    // loaded values instead of returning early.
                    CheckAUCustomers();
                    CheckPayrollCustomer();
                    ShowIDCardAddressFull();
                    ShowCurrentAddressFull();
                    ShowOfficeAddressFull();

                    isLoaded = true;
                }
                // Runs on every appearance and re-evaluates the button against the current
                // properties and radio state.
                CheckEnableButton();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the platform does not pop
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
