/*
 * Shows a debenture holder's profile in an editable form, lets the user change the contact and
 * workplace addresses and the source and country of income, and sends the changed profile back
 * through the connection service. The constructor queues a profile fetch and styles the custom
 * fields. The first OnAppearing starts Loading, which runs MainLoadForm on the main thread to fill
 * the bindable properties and the two pickers, and to subscribe to messages carrying edited
 * addresses. The bindable properties and _infoEntity are the state every step shares:
 * NextButton_Clicked checks the properties, copies the address, company and income fields into
 * _infoEntity, calls UpdateDebentureProfile and, when the response has no error, moves on to
 * DebentureMenuPage.
 */
using BrasaRex.Controllers;
using BrasaRex.DTO;
using BrasaRex.DTO.DATALOVList;
using BrasaRex.DTO.Loan;
using BrasaRex.DTO.LoanRequest;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.Helper;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureEditSubscriptionFormPage : ContentPage
    {
        /// <summary>
        /// Each bindable property stores into its backing field and then raises OnPropertyChanged
        /// with its own name. Because BindingContext is the page itself, the XAML control bound to
        /// that property redraws whenever code or an address message assigns a new value.
        /// </summary>
        public new string txtFullname { get { return _txtFullname; } set { _txtFullname = value; OnPropertyChanged(); } }
        public new string txtFullnameEN { get { return _txtFullnameEN; } set { _txtFullnameEN = value; OnPropertyChanged(); } }
        public new string txtContactAddress { get { return _txtContactAddress; } set { _txtContactAddress = value; OnPropertyChanged(); } }
        public new string txtNumberMobile { get { return _txtNumberMobile; } set { _txtNumberMobile = value; OnPropertyChanged(); } }
        public new string txtCitizenNumber { get { return _txtCitizenNumber; } set { _txtCitizenNumber = value; OnPropertyChanged(); } }
        public new string txtDateOfBirth { get { return _txtDateOfBirth; } set { _txtDateOfBirth = value; OnPropertyChanged(); } }
        public new string txtGender { get { return _txtGender; } set { _txtGender = value; OnPropertyChanged(); } }
        public new string txtOccupation { get { return _txtOccupation; } set { _txtOccupation = value; OnPropertyChanged(); } }
        public new string txtCompanyName { get { return _txtCompanyName; } set { _txtCompanyName = value; OnPropertyChanged(); } }
        public new string txtWorkPlace { get { return _txtWorkPlace; } set { _txtWorkPlace = value; OnPropertyChanged(); } }
        public new string txtEmail { get { return _txtEmail; } set { _txtEmail = value; OnPropertyChanged(); } }
        public new string txtIncome { get { return _txtIncome; } set { _txtIncome = value; OnPropertyChanged(); } }
        public new string txtAssign { get { return _txtAssign; } set { _txtAssign = value; OnPropertyChanged(); } }
        public new bool IsShowAssign { get { return _IsShowAssign; } set { _IsShowAssign = value; OnPropertyChanged(); } }
        /// <summary>
        /// The txtAddress properties hold the parts of the contact address. They start from the
        /// profile's Contact_ fields, are replaced by messages with selector 1, and are written
        /// back to the same Contact_ fields on save. The province ID is kept apart from the
        /// province name: the ID goes to Contact_Province and the name to Contact_Province_Name.
        /// </summary>
        public new string txtAddressNo { get { return _txtAddressNo; } set { _txtAddressNo = value; OnPropertyChanged(); } }
        public new string txtAddressMoo { get { return _txtAddressMoo; } set { _txtAddressMoo = value; OnPropertyChanged(); } }
        public new string txtAddressBuilding { get { return _txtAddressBuilding; } set { _txtAddressBuilding = value; OnPropertyChanged(); } }
        public new string txtAddressAlley { get { return _txtAddressAlley; } set { _txtAddressAlley = value; OnPropertyChanged(); } }
        public new string txtAddressRoad { get { return _txtAddressRoad; } set { _txtAddressRoad = value; OnPropertyChanged(); } }
        public new string txtAddressAmphur { get { return _txtAddressAmphur; } set { _txtAddressAmphur = value; OnPropertyChanged(); } }
        public new string txtAddressProvince { get { return _txtAddressProvince; } set { _txtAddressProvince = value; OnPropertyChanged(); } }
        public new string txtAddressDistrict { get { return _txtAddressDistrict; } set { _txtAddressDistrict = value; OnPropertyChanged(); } }
        public new string txtAddressZipCode { get { return _txtAddressZipCode; } set { _txtAddressZipCode = value; OnPropertyChanged(); } }
        public new string txtAddressProvinceID { get { return _txtAddressProvinceID; } set { _txtAddressProvinceID = value; OnPropertyChanged(); } }

        /// <summary>
        /// The workplace address uses the same layout. These properties are filled from the
        /// Company_ fields, replaced by messages with selector 2, and written back to the same
        /// Company_ fields on save.
        /// </summary>
        public new string txtCompanyNo { get { return _txtCompanyNo; } set { _txtCompanyNo = value; OnPropertyChanged(); } }
        public new string txtCompanyMoo { get { return _txtCompanyMoo; } set { _txtCompanyMoo = value; OnPropertyChanged(); } }
        public new string txtCompanyBuilding { get { return _txtCompanyBuilding; } set { _txtCompanyBuilding = value; OnPropertyChanged(); } }
        public new string txtCompanyAlley { get { return _txtCompanyAlley; } set { _txtCompanyAlley = value; OnPropertyChanged(); } }
        public new string txtCompanyRoad { get { return _txtCompanyRoad; } set { _txtCompanyRoad = value; OnPropertyChanged(); } }
        public new string txtCompanyAmphur { get { return _txtCompanyAmphur; } set { _txtCompanyAmphur = value; OnPropertyChanged(); } }
        public new string txtCompanyProvince { get { return _txtCompanyProvince; } set { _txtCompanyProvince = value; OnPropertyChanged(); } }
        public new string txtCompanyDistrict { get { return _txtCompanyDistrict; } set { _txtCompanyDistrict = value; OnPropertyChanged(); } }
        public new string txtCompanyZipCode { get { return _txtCompanyZipCode; } set { _txtCompanyZipCode = value; OnPropertyChanged(); } }
        public new string txtCompanyProvinceID { get { return _txtCompanyProvinceID; } set { _txtCompanyProvinceID = value; OnPropertyChanged(); } }



        /// <summary>
        /// Set by OnAppearing once it has started Loading, so the form is not loaded again over the
        /// user's edits when the page reappears.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Set only when MainLoadForm runs to its end without an exception.
        /// </summary>
        private bool _loadedcom;
        private string _txtFullname;
        private string _txtFullnameEN;
        private string _txtContactAddress;

        private string _txtNumberMobile;
        private string _txtCitizenNumber;
        private string _txtDateOfBirth;
        private string _txtGender;
        private string _txtOccupation;
        private string _txtCompanyName;
        private string _txtWorkPlace;
        private string _txtEmail;
        private string _txtIncome;

        private string _txtAssign;
        private bool _IsShowAssign;

        private string _txtAddressNo;
        private string _txtAddressMoo;
        private string _txtAddressBuilding;
        private string _txtAddressAlley;
        private string _txtAddressRoad;
        private string _txtAddressAmphur;
        private string _txtAddressProvince;
        private string _txtAddressDistrict;
        private string _txtAddressZipCode;
        private string _txtAddressProvinceID;

        private string _txtCompanyNo;
        private string _txtCompanyMoo;
        private string _txtCompanyBuilding;
        private string _txtCompanyAlley;
        private string _txtCompanyRoad;
        private string _txtCompanyAmphur;
        private string _txtCompanyProvince;
        private string _txtCompanyDistrict;
        private string _txtCompanyZipCode;
        private string _txtCompanyProvinceID;

        /// <summary>
        /// Income entries are kept in the order they were added to AssignCountryPicker, so entry i
        /// sits at picker index i + 1, behind the placeholder.
        /// </summary>
        List<ListOfValueEntity> Income;

        /// <summary>
        /// The profile being edited. It is fetched in the constructor or in MainLoadForm and read
        /// to fill the form. NextButton_Clicked then overwrites it field by field and sends it
        /// whole to UpdateDebentureProfile, so fields the form does not copy keep their fetched
        /// values.
        /// </summary>
        FENLAREX.SYROREL.DTO.DebentureCustInfo.DebentureCustInfoEntity _infoEntity { get; set; }

        ListOfValueBusinessList LOVData { get; set; }

        bool isCheck = false;

        public DebentureEditSubscriptionFormPage()
        {
            // The fetch is only queued on the main thread and is not awaited, so the constructor
            // returns before _infoEntity is set. This is why MainLoadForm checks for null and
            // fetches again when needed.
            Device.BeginInvokeOnMainThread(async () => {
                _infoEntity = await SAL.PrinoMex.Current.Connection.GetDebentureProfile();
            
            });
            // InitializeComponent creates the named controls from the XAML, so it has to run
            // before Fullname and the other fields are touched below.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML read the txt properties declared above.
            BindingContext = this;
            // Each custom field gets a label style and an entry style as dynamic resources, so a
            // later change to those resources restyles it.
            Fullname.SetLabelStyle("Style-Label-MainBodyMedium");
            Fullname.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            MobileNumber.SetLabelStyle("Style-Label-MainBodyMedium");
            MobileNumber.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            CitizenNumber.SetLabelStyle("Style-Label-MainBodyMedium");
            CitizenNumber.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            DateOfBirth.SetLabelStyle("Style-Label-MainBodyMedium");
            DateOfBirth.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            Gender.SetLabelStyle("Style-Label-MainBodyMedium");
            Gender.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            Occupation.SetLabelStyle("Style-Label-MainBodyMedium");
            Occupation.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            CompanyName.SetLabelStyle("Style-Label-MainBodyMedium");
            CompanyName.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            Email.SetLabelStyle("Style-Label-MainBodyMedium");
            Email.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBodyMedium");
            // The text box and the label of each field share one automation id, so UI tests find
            // the field by the same id in either form.
            Fullname.txtBoxData.AutomationId = "txtCustname_debenture";
            Fullname.lblData.AutomationId = "txtCustname_debenture";
            MobileNumber.txtBoxData.AutomationId = "txtMobileno_debenture";
            MobileNumber.lblData.AutomationId = "txtMobileno_debenture";
            CitizenNumber.txtBoxData.AutomationId = "txtIdcard_debenture";
            CitizenNumber.lblData.AutomationId = "txtIdcard_debenture";
            DateOfBirth.txtBoxData.AutomationId = "txtDob_debenture";
            DateOfBirth.lblData.AutomationId = "txtDob_debenture";
            Gender.txtBoxData.AutomationId = "txtGender_debenture";
            Gender.lblData.AutomationId = "txtGender_debenture";
            Occupation.txtBoxData.AutomationId = "txtOccupation_debenture";
            Occupation.lblData.AutomationId = "txtOccupation_debenture";
            CompanyName.txtBoxData.AutomationId = "txtName_placeofwork_debenture";
            CompanyName.lblData.AutomationId = "txtName_placeofwork_debenture";
            Email.txtBoxData.AutomationId = "txtEmail_debenture";
            Email.lblData.AutomationId = "txtEmail_debenture";
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Loading runs only the first time the page appears. Task.Run starts it without
                // waiting, so OnAppearing returns at once.
                if (!_loaded)
                {
                    Task.Run(Loading);
                    _loaded = true;
                }
            }
            catch (Exception)
            {

            }
        }

        private async Task Loading()
        {
            try
            {
                // MainLoadForm sets control properties, so it is sent back to the main thread.
                // Because it is async void, its own try block must handle its errors; the catch
                // here only sees a failure to queue it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                });                
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Fills the form from _infoEntity and the income list of values, then listens for edited
        /// addresses. It reads _infoEntity throughout, so it fetches the profile itself when the
        /// fetch queued in the constructor has not finished yet. Any exception ends the load quietly, and the
        /// waiting sign is removed either way.
        /// </summary>
        private async void MainLoadForm()
        {
            try
            {
                // The waiting sign stays up across both network calls and is removed in the
                // finally block.
                FullWaitingSign.ShowWaitingSign(this);
                if (_infoEntity == null)
                    _infoEntity = await SAL.PrinoMex.Current.Connection.GetDebentureProfile();
                // Fetches the income list of values. Its entries fill AssignCountryPicker and
                // later decide which item starts selected.
                var resServices = await SAL.PrinoMex.Current.Connection.GetLOVIncome();
                List<string> list = new List<string>();

                // The placeholder at index 0 shifts every entry by one place. The matching loop
                // below allows for this by starting its counter at 1.
                list.Insert(0, DebentureResources.txtAddSelect);
                foreach (var item in resServices.ListOfValues)
                {
                    // Each entry shows its Description in either language.
                    if (BrasaRex.Views.DigitalLending.Helper.IsEngLanguage)
                    {
                        list.Add(item.Description);
                    }
                    else
                    {
                        list.Add(item.Description);
                    }

                }

                AssignCountryPicker.ItemsSource = list;

                Income = resServices.ListOfValues;

                // A single space is passed as the fallback value. If it is used,
                // string.IsNullOrWhiteSpace in NextButton_Clicked still treats the field as empty,
                // so saving is blocked until the field is filled.
                txtContactAddress = ExtentionStaticClass.GetValueOrDefault(_infoEntity.Full_Contact_Address, " ");

                txtEmail = ExtentionStaticClass.GetValueOrDefault(_infoEntity.Email, " ");
                // The mobile number and citizen ID are formatted for display by AccountUtils.
                // NextButton_Clicked only checks that they are non-blank and never writes them
                // back to _infoEntity.
                txtNumberMobile = ExtentionStaticClass.GetValueOrDefault(AccountUtils.GetDisplayMobileNo(_infoEntity.Mobile_No), " ");

                txtCitizenNumber = ExtentionStaticClass.GetValueOrDefault(AccountUtils.GetDisplayCitizenID(_infoEntity.Citizen_ID), " ");

               
                txtOccupation = ExtentionStaticClass.GetValueOrDefault( _infoEntity.Occupation_Name, " ");
                txtCompanyName = ExtentionStaticClass.GetValueOrDefault( _infoEntity.Company_Name, " ");
                txtWorkPlace = ExtentionStaticClass.GetValueOrDefault( _infoEntity.Full_Company_Address, " ");
                // The date of birth is shown in the full-month date format. Like gender, it is
                // checked on save but not written back.
                txtDateOfBirth = ExtentionStaticClass.ToDateString_FullMonthFormat(_infoEntity.Date_Of_Birth);

                var values = new string[] {
                                        DebentureResources.message_domestic,
                                        DebentureResources.message_foreign                
                                    };
                // IncomePicker offers two choices: domestic at index 0 and foreign at index 1. A
                // Source_Of_Income that upper-cases to "TH" selects 0; any other value, including
                // the single-space fallback, selects 1.
                IncomePicker.ctrPicker.ItemsSource = values;

                //source_of_income
                if (ExtentionStaticClass.GetValueOrDefault(_infoEntity.Source_Of_Income, " ").ToUpper() == "TH")
                {
                    IncomePicker.ctrPicker.SelectedIndex = 0;
                }
                else
                {
                    IncomePicker.ctrPicker.SelectedIndex = 1;
                }

                // The address parts are copied without a fallback, so they may be null.
                // NextButton_Clicked writes them back unchanged if no message has replaced them.
                txtAddressNo = _infoEntity.Contact_Address_NO;
                txtAddressMoo = _infoEntity.Contact_Group;
                txtAddressBuilding = _infoEntity.Contact_Building;
                txtAddressAlley = _infoEntity.Contact_Soi;
                txtAddressRoad = _infoEntity.Contact_Road;
                txtAddressAmphur = _infoEntity.Contact_District;
                txtAddressDistrict = _infoEntity.Contact_Sub_District;
                txtAddressProvince = _infoEntity.Contact_Province_Name;
                txtAddressZipCode = _infoEntity.Contact_Zipcode;
                txtAddressProvinceID = _infoEntity.Contact_Province;

                txtCompanyName = ExtentionStaticClass.GetValueOrDefault(_infoEntity.Company_Name, " "); ;
                txtCompanyNo = _infoEntity.Company_Address_No;
                txtCompanyMoo = _infoEntity.Company_Group;
                txtCompanyBuilding = _infoEntity.Company_Building;
                txtCompanyAlley = _infoEntity.Company_Soi;
                txtCompanyRoad = _infoEntity.Company_Road;
                txtCompanyAmphur = _infoEntity.Company_District;
                txtCompanyDistrict = _infoEntity.Company_Sub_District;
                txtCompanyProvince = _infoEntity.Company_Province_Name;
                txtCompanyZipCode = _infoEntity.Company_Zipcode;
                txtCompanyProvinceID = _infoEntity.Company_Province;



                // The matching loop runs only when the list of values has entries; otherwise
                // AssignCountryPicker keeps whatever selection it already had.
                if ((resServices != null) && (resServices.ListOfValues != null) && (resServices.ListOfValues.Count > 0))
                {
                    // count is the picker index of the current entry: Income entry 0 sits at
                    // picker index 1, entry 1 at index 2, and so on.
                    int count = 1 ;
                    
                    foreach (var content in Income)
                    {
                        
                       
                        
                        // Compares the entry's English value name with Source_Of_Income, both
                        // trimmed and upper-cased. Example: with names [TH, US, JP] and
                        // Source_Of_Income " us ", entry TH does not match and sets index 0, count
                        // becomes 2, then US matches and picker index 2 is selected.
                        if (ExtentionStaticClass.GetValueOrDefault(content.ValueNameEN, "").Trim().ToUpper().Equals(ExtentionStaticClass.GetValueOrDefault(_infoEntity.Source_Of_Income, "").Trim().ToUpper()))
                        {
                            // A matching TH entry selects index 0, the placeholder, instead of its
                            // own position. Any other match selects its own index. Either way the
                            // loop ends.
                            if (_infoEntity.Source_Of_Income.ToUpper() == "TH")
                            {
                                AssignCountryPicker.ctrPicker.SelectedIndex = 0;
                                break;
                            }
                            else {
                                AssignCountryPicker.ctrPicker.SelectedIndex = count;
                                break;
                                
                            }
                           
                        }
                        else
                        {
                            // Each non-matching entry resets the selection to 0, so when nothing
                            // matches the picker ends on the placeholder.
                            AssignCountryPicker.ctrPicker.SelectedIndex = 0;
                        }

                        count = count + 1;
                    }
                }

                txtFullname = ExtentionStaticClass.GetValueOrDefault(_infoEntity.Full_Name_TH, _infoEntity.Full_Name_TH);
                txtFullnameEN = ExtentionStaticClass.GetValueOrDefault(_infoEntity.Full_Name_EN, _infoEntity.Full_Name_EN);
                // The gender code becomes Thai words when the app language is "th" and English
                // words otherwise. Only "F" and "M" are mapped; any other code leaves the field
                // empty, which blocks saving because NextButton_Clicked requires txtGender.
                if (SAL.PrinoMex.Current.Language == "th")
                {
                    if(_infoEntity.Gender == "F")
                    {
                        txtGender = "หญิง";
                    }
                    else if(_infoEntity.Gender == "M")
                    {
                        txtGender = "ชาย";
                    }
                    else
                    {
                        txtGender = "";
                    }
                    
                }
                else
                {
                    if(_infoEntity.Gender == "F")
                    {
                        txtGender = "Female";
                    }
                    else if(_infoEntity.Gender == "M")
                    {
                        txtGender = "Male";
                    }
                    else
                    {
                        txtGender = "";
                    }
                }
                
                // Registered only when the load gets this far without an exception, so address
                // messages sent earlier are not handled. Each message carries an object array:
                // data[0] picks the target, data[1] holds the full address text, and data[2] to
                // data[11] hold the parts in this order: number, Moo, building, alley, road,
                // Amphur, district, province, zip code, province ID.
                MessagingCenter.Subscribe<object, object[]>(this, "address-edit-debenture", (page, data) =>
                {

                    // Selector 1 replaces the contact address and selector 2 (below) replaces the
                    // workplace address; any other selector leaves the form unchanged.
                    if (Convert.ToInt32(data[0]) == 1)
                    {
                        txtContactAddress =  Convert.ToString(data[1]);

                        txtAddressNo = Convert.ToString(data[2]);
                        txtAddressMoo = Convert.ToString(data[3]);
                        txtAddressBuilding = Convert.ToString(data[4]);
                        txtAddressAlley = Convert.ToString(data[5]);
                        txtAddressRoad = Convert.ToString(data[6]);
                        txtAddressAmphur = Convert.ToString(data[7]);
                        txtAddressDistrict = Convert.ToString(data[8]);
                        txtAddressProvince = Convert.ToString(data[9]);
                        txtAddressZipCode = Convert.ToString(data[10]);
                        txtAddressProvinceID = Convert.ToString(data[11]);
                    }
                    else if(Convert.ToInt32(data[0]) == 2)
                    {
                        // For the workplace, data[1] goes to txtWorkPlace. That is the full
                        // address text CheckWorkPlace tests, and it is saved as
                        // Full_Company_Address.
                        txtWorkPlace = Convert.ToString(data[1]);
                        txtCompanyNo = Convert.ToString(data[2]);
                        txtCompanyMoo = Convert.ToString(data[3]);
                        txtCompanyBuilding = Convert.ToString(data[4]);
                        txtCompanyAlley = Convert.ToString(data[5]);
                        txtCompanyRoad = Convert.ToString(data[6]);
                        txtCompanyAmphur = Convert.ToString(data[7]);
                        txtCompanyDistrict = Convert.ToString(data[8]);
                        txtCompanyProvince = Convert.ToString(data[9]);
                        txtCompanyZipCode = Convert.ToString(data[10]);
                        txtCompanyProvinceID = Convert.ToString(data[11]);
                    }
                });

                _loadedcom = true;

            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even when a call fails, so the waiting sign does not stay on screen after a
                // failed load.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Enables NextButton only when CheckBox is ticked and both txtIncome and txtAssign hold
        /// non-blank text; if any one of these is missing, the button is disabled.
        /// </summary>
        private void UpdateNextButton()
        {
            try
            {
                if (!CheckBox.IsChecked || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtIncome)||ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtAssign))
                {
                    NextButton.IsEnabled = false;
                    return;
                }
                else
                {
                    NextButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Leaves the page without saving. The edits exist only in the properties and are lost.
        /// </summary>
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {

            }
            
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // Saving requires every listed field to be non-blank and CheckWorkPlace to pass,
            // meaning the company name and workplace address are either both filled or both empty.
            if(!string.IsNullOrWhiteSpace(txtContactAddress) && !string.IsNullOrWhiteSpace(txtFullname)
                && !string.IsNullOrWhiteSpace(txtNumberMobile)
                && !string.IsNullOrWhiteSpace(txtCitizenNumber)
                && !string.IsNullOrWhiteSpace(txtDateOfBirth)
                && !string.IsNullOrWhiteSpace(txtGender)
                && !string.IsNullOrWhiteSpace(txtIncome)
                && !string.IsNullOrWhiteSpace(txtAssign)
                && !string.IsNullOrWhiteSpace(txtOccupation)
                && CheckWorkPlace())
            {
                // Only the contact address, workplace, company name and income fields are copied
                // into _infoEntity. Name, mobile, citizen ID, birth date, gender, occupation and
                // e-mail keep their fetched values.
                _infoEntity.Full_Contact_Address = txtContactAddress;
                _infoEntity.Contact_Address_NO= txtAddressNo;
                _infoEntity.Contact_Group= txtAddressMoo;
                _infoEntity.Contact_Building = txtAddressBuilding;
                _infoEntity.Contact_Soi = txtAddressAlley;
                _infoEntity.Contact_Road = txtAddressRoad;
                _infoEntity.Contact_District = txtAddressAmphur;
                _infoEntity.Contact_Sub_District = txtAddressDistrict;
                _infoEntity.Contact_Province_Name = txtAddressProvince;
                _infoEntity.Contact_Zipcode = txtAddressZipCode;
                _infoEntity.Contact_Province = txtAddressProvinceID;
                // Line breaks are removed from the company name before it is saved.
                _infoEntity.Company_Name =txtCompanyName.Replace("\n", "");
                _infoEntity.Full_Company_Address = txtWorkPlace;
                _infoEntity.Company_Address_No = txtCompanyNo;
                _infoEntity.Company_Group= txtCompanyMoo;
                _infoEntity.Company_Building = txtCompanyBuilding;
                _infoEntity.Company_Soi= txtCompanyAlley;
                _infoEntity.Company_Road = txtCompanyRoad;
                _infoEntity.Company_District = txtCompanyAmphur;
                _infoEntity.Company_Sub_District = txtCompanyDistrict;
                _infoEntity.Company_Province_Name = txtCompanyProvince;
                _infoEntity.Company_Zipcode = txtCompanyZipCode;
                _infoEntity.Company_Province = txtCompanyProvinceID;
                // txtAssign becomes Country_Of_Source_Of_Income and txtIncome becomes
                // Source_Of_Income.
                _infoEntity.Country_Of_Source_Of_Income = txtAssign;
                _infoEntity.Source_Of_Income = txtIncome;

                // The update is queued on the main thread, so the handler returns before the
                // server answers. The waiting sign covers only the update call.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    var res = await SAL.PrinoMex.Current.Connection.UpdateDebentureProfile(_infoEntity);
                    FullWaitingSign.RemoveWaitingSign(this);
                    // The response counts as a failure when IsError reports one or its ErrorCode
                    // is anything but "0000". In that case the dialog is shown and the user stays
                    // on the page with the edits intact.
                    if (res.IsError() || res.ErrorCode != "0000")
                    {
                        await ErrorUtils.ShowErrorDialog(this, res);
                        return;                        
                    }
                    else
                    {
                        // When the response has no error, it is still passed to ShowErrorDialog.
                        // After that, the page moves to DebentureMenuPage through
                        // PushAndRemoveNavigationStack with a count of 1.
                        await ErrorUtils.ShowErrorDialog(this, res);
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureMenuPage(), 1);
                    }
                });
            }
            else if(CheckWorkPlace() == true)
            {
                // Reached when the workplace pair is consistent, so some other required field is
                // blank and the generic required-field message is shown.
                await DisplayAlert(RegisterResources.ErrorAlertMessage, DebentureResources.error_message_required_field, RegisterResources.OK);
            }
            else if(ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtCompanyName))
            {
                // From here exactly one of company name and workplace address is filled, and an
                // empty company name is reported first. Example: a blank name with the address "12
                // Main Rd" gives the workplace message.
                await DisplayAlert(RegisterResources.ErrorAlertMessage, DebentureResources.error_message_workplace, RegisterResources.OK);
            }
            else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtWorkPlace))
            {
                // Otherwise the company name is filled and the address is empty, so the
                // workplace-address message is shown.
                await DisplayAlert(RegisterResources.ErrorAlertMessage, DebentureResources.error_message_workplaceaddress, RegisterResources.OK);
            }

        }

        private bool CheckWorkPlace()
        {
            try
            {
                bool isCheck = false;
                // Returns true when both are empty or both are filled, and false when exactly one
                // is filled. Example: company "ABC" with a blank workplace address returns false.
                if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtWorkPlace) && ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtCompanyName))
                {
                    isCheck = true;
                }
                else if(!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtWorkPlace) && !ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(txtCompanyName))
                {
                    isCheck = true;
                }

                return isCheck;
            }
            catch (Exception ex)
            {
                // Any exception during the checks counts as a mismatch and blocks saving.
                return false;
            }
        }
    }
}
