/*
 * Shows a debenture registration form prefilled from one customer entity and lets the user adjust
 * its addresses and income choices. It then sends the entity to server validation before moving to
 * the laser ID step. The constructor stores the entity and binds the page to itself. The first
 * OnAppearing starts Loading, which posts MainLoadForm to the main thread; MainLoadForm fetches
 * the income list, fills the pickers and bound properties from the entity, and subscribes to
 * address edits. NextButton_Clicked writes the bound values back into the entity, and
 * CheckWorkPlace is used both to validate the form and to pick the error message.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRegisterFormPage : ContentPage
    {
        /// <summary>
        /// Guards OnAppearing so the loading and the MessagingCenter subscription happen once per
        /// page instance, not again each time the page reappears.
        /// </summary>
        private bool _loaded = false;
        private bool _loadedcom = false;

        private string _txtFullname;
        /// <summary>
        /// Each bound property raises OnPropertyChanged with its own name, which refreshes the XAML
        /// bindings because BindingContext is the page itself.
        /// </summary>
        public string txtFullname { get { return _txtFullname; } set { _txtFullname = value; OnPropertyChanged("txtFullname"); } }
        private string _txtFullnameEN;
        public string txtFullnameEN { get { return _txtFullnameEN; } set { _txtFullnameEN = value; OnPropertyChanged("txtFullnameEN"); } }
        private string _txtContactAddress;
        public string txtContactAddress { get { return _txtContactAddress; } set { _txtContactAddress = value; OnPropertyChanged("txtContactAddress"); } }
        private string _txtNumberMobile;
        public string txtNumberMobile { get { return _txtNumberMobile; } set { _txtNumberMobile = value; OnPropertyChanged("txtNumberMobile"); } }
        private string _txtCitizenNumber;
        public string txtCitizenNumber { get { return _txtCitizenNumber; } set { _txtCitizenNumber = value; OnPropertyChanged("txtCitizenNumber"); } }
        private string _txtDateOfBirth;
        public string txtDateOfBirth { get { return _txtDateOfBirth; } set { _txtDateOfBirth = value; OnPropertyChanged("txtDateOfBirth"); } }
        private string _txtGender;
        public string txtGender { get { return _txtGender; } set { _txtGender = value; OnPropertyChanged("txtGender"); } }
        private string _txtOccupation;
        public string txtOccupation { get { return _txtOccupation; } set { _txtOccupation = value; OnPropertyChanged("txtOccupation"); } }
        private string _txtCompanyName;
        public string txtCompanyName { get { return _txtCompanyName; } set { _txtCompanyName = value; OnPropertyChanged("txtCompanyName"); } }
        private string _txtWorkPlace;
        public string txtWorkPlace { get { return _txtWorkPlace; } set { _txtWorkPlace = value; OnPropertyChanged("txtWorkPlace"); } }
        private string _txtEmail;
        public string txtEmail { get { return _txtEmail; } set { _txtEmail = value; OnPropertyChanged("txtEmail"); } }
        private string _txtIncome;
        public string txtIncome { get { return _txtIncome; } set { _txtIncome = value; OnPropertyChanged("txtIncome"); } }
        private string _txtAssign;
        public string txtAssign { get { return _txtAssign; } set { _txtAssign = value; OnPropertyChanged("txtAssign"); } }
        private bool _IsShowAssign;
        public bool IsShowAssign { get { return _IsShowAssign; } set { _IsShowAssign = value; OnPropertyChanged("IsShowAssign"); } }

        /// <summary>
        /// The Address properties hold the parts of the contact address. MainLoadForm fills them
        /// from the Contact_ fields, an address-edit message with code 1 replaces them, and
        /// NextButton_Clicked writes them back. Amphur pairs with Contact_District and District
        /// pairs with Contact_Sub_District.
        /// </summary>
        private string _txtAddressNo;
        public string txtAddressNo { get { return _txtAddressNo; } set { _txtAddressNo = value; OnPropertyChanged("txtAddressNo"); } }

        private string _txtAddressMoo;
        public string txtAddressMoo { get { return _txtAddressMoo; } set { _txtAddressMoo = value; OnPropertyChanged("txtAddressMoo"); } }

        private string _txtAddressBuilding;
        public string txtAddressBuilding { get { return _txtAddressBuilding; } set { _txtAddressBuilding = value; OnPropertyChanged("txtAddressBuilding"); } }

        private string _txtAddressAlley;
        public string txtAddressAlley { get { return _txtAddressAlley; } set { _txtAddressAlley = value; OnPropertyChanged("txtAddressAlley"); } }

        private string _txtAddressRoad;
        public string txtAddressRoad { get { return _txtAddressRoad; } set { _txtAddressRoad = value; OnPropertyChanged("txtAddressRoad"); } }

        private string _txtAddressAmphur;
        public string txtAddressAmphur { get { return _txtAddressAmphur; } set { _txtAddressAmphur = value; OnPropertyChanged("txtAddressAmphur"); } }

        private string _txtAddressProvince;
        public string txtAddressProvince { get { return _txtAddressProvince; } set { _txtAddressProvince = value; OnPropertyChanged("txtAddressProvince"); } }

        private string _txtAddressDistrict;
        public string txtAddressDistrict { get { return _txtAddressDistrict; } set { _txtAddressDistrict = value; OnPropertyChanged("txtAddressDistrict"); } }

        private string _txtAddressZipCode;
        public string txtAddressZipCode { get { return _txtAddressZipCode; } set { _txtAddressZipCode = value; OnPropertyChanged("txtAddressZipCode"); } }

        /// <summary>
        /// Holds the Contact_Province value, while txtAddressProvince holds Contact_Province_Name.
        /// </summary>
        private string _txtAddressProvinceID;
        public string txtAddressProvinceID { get { return _txtAddressProvinceID; } set { _txtAddressProvinceID = value; OnPropertyChanged("txtAddressProvinceID"); } }


        /// <summary>
        /// The Company properties mirror the Address set for the work place. They pair with the
        /// Company_ entity fields and with message code 2 in the address-edit subscription.
        /// </summary>
        private string _txtCompanyNo;
        public string txtCompanyNo { get { return _txtCompanyNo; } set { _txtCompanyNo = value; OnPropertyChanged("txtCompanyNo"); } }

        private string _txtCompanyMoo;
        public string txtCompanyMoo { get { return _txtCompanyMoo; } set { _txtCompanyMoo = value; OnPropertyChanged("txtCompanyMoo"); } }

        private string _txtCompanyBuilding;
        public string txtCompanyBuilding { get { return _txtCompanyBuilding; } set { _txtCompanyBuilding = value; OnPropertyChanged("txtCompanyBuilding"); } }

        private string _txtCompanyAlley;
        public string txtCompanyAlley { get { return _txtCompanyAlley; } set { _txtCompanyAlley = value; OnPropertyChanged("txtCompanyAlley"); } }

        private string _txtCompanyRoad;
        public string txtCompanyRoad { get { return _txtCompanyRoad; } set { _txtCompanyRoad = value; OnPropertyChanged("txtCompanyRoad"); } }

        private string _txtCompanyAmphur;
        public string txtCompanyAmphur { get { return _txtCompanyAmphur; } set { _txtCompanyAmphur = value; OnPropertyChanged("txtCompanyAmphur"); } }

        private string _txtCompanyProvince;
        public string txtCompanyProvince { get { return _txtCompanyProvince; } set { _txtCompanyProvince = value; OnPropertyChanged("txtCompanyProvince"); } }

        private string _txtCompanyDistrict;
        public string txtCompanyDistrict { get { return _txtCompanyDistrict; } set { _txtCompanyDistrict = value; OnPropertyChanged("txtCompanyDistrict"); } }

        private string _txtCompanyZipCode;
        public string txtCompanyZipCode { get { return _txtCompanyZipCode; } set { _txtCompanyZipCode = value; OnPropertyChanged("txtCompanyZipCode"); } }

        private string _txtCompanyProvinceID;
        public string txtCompanyProvinceID { get { return _txtCompanyProvinceID; } set { _txtCompanyProvinceID = value; OnPropertyChanged("txtCompanyProvinceID"); } }

        /// <summary>
        /// Entity passed in by the caller. It prefills the form, receives the edited values on
        /// Next, is sent to ValidateRegisterDebenture and is handed on to
        /// DebentureRegisterLaserIDPage.
        /// </summary>
        private FENLAREX.SYROREL.DTO.DebentureCustInfo.DebentureCustInfoEntity _infoEntity;


        public DebentureRegisterFormPage(FENLAREX.SYROREL.DTO.DebentureCustInfo.DebentureCustInfoEntity infoEntity)
        {
            this._infoEntity = infoEntity;

            // The named controls used below are created by InitializeComponent, so this call must
            // come before any of them are touched.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // With the page as BindingContext, the XAML bindings resolve against the txt
            // properties declared above.
            BindingContext = this;

            // Each field gets the same label and entry style. The entry style is set as a dynamic
            // resource, so it follows later changes to that resource.
            Fullname.SetLabelStyle("Style-Label-MainBodyMedium");
            Fullname.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            FullnameEN.SetLabelStyle("Style-Label-MainBodyMedium");
            FullnameEN.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            MobileNumber.SetLabelStyle("Style-Label-MainBodyMedium");
            MobileNumber.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            CitizenNumber.SetLabelStyle("Style-Label-MainBodyMedium");
            CitizenNumber.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            DateOfBirth.SetLabelStyle("Style-Label-MainBodyMedium");
            DateOfBirth.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            Gender.SetLabelStyle("Style-Label-MainBodyMedium");
            Gender.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            Occupation.SetLabelStyle("Style-Label-MainBodyMedium");
            Occupation.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            CompanyName.SetLabelStyle("Style-Label-MainBodyMedium");
            CompanyName.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            Email.SetLabelStyle("Style-Label-MainBodyMedium");
            Email.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");

            // Each field's label and entry share one AutomationId. FullnameEN is the only styled
            // field that gets none.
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

                if (!_loaded)
                {
                    // Task.Run is not awaited, so OnAppearing returns at once and _loaded is set
                    // before loading finishes. Any exception is swallowed by the empty catch.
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
                // MainLoadForm touches controls and bound properties, so it is posted to the main
                // thread. This catch only sees failures in posting; as an async void method,
                // MainLoadForm handles its own errors.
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
        /// Fills the pickers and bound fields from _infoEntity and the income list, then subscribes
        /// to address edits. Any exception is shown in an error dialog, and the waiting sign is
        /// always removed in finally.
        /// </summary>
        private async void MainLoadForm()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // The fetched list supplies both the picker texts and the Income field used by the
                // selection loop below.
                ListOfValueBusinessList listvalue = await PrinoMex.Current.Connection.GetLOVIncome();

                List<string> firstItem = new List<string>();

                // The placeholder takes index 0, so the entry at position k of the list appears at
                // picker index k + 1. The selection loop further down relies on this offset.
                firstItem.Insert(0, DebentureResources.txtAddSelect);
                foreach (var item in listvalue.ListOfValues)
                {
                    // Both branches add Description, so the picker text is the same in either
                    // language.
                    if (Helper.IsEngLanguage)
                    {
                        firstItem.Add(item.Description);
                    }
                    else
                    {
                        firstItem.Add(item.Description);
                    }

                }
                // AssignCountryPicker lists the income descriptions, while IncomePicker below gets
                // the two domestic and foreign texts.
                AssignCountryPicker.ItemsSource = firstItem;

                Income = listvalue.ListOfValues;

                // A single space is passed to GetValueOrDefault as the fallback for these display
                // fields.
                txtContactAddress = _infoEntity.Full_Contact_Address.GetValueOrDefault(" ");
                txtNumberMobile = _infoEntity.Mobile_No.GetDisplayMobileNo().GetValueOrDefault(" ");
                txtCitizenNumber = _infoEntity.Citizen_ID.GetDisplayCitizenID().GetValueOrDefault(" ");
                txtOccupation = _infoEntity.Occupation_Name.GetValueOrDefault(" ");
                txtCompanyName = _infoEntity.Company_Name.GetValueOrDefault(" ");
                txtWorkPlace = _infoEntity.Full_Company_Address.GetValueOrDefault(" ");
                // The date goes through ToDateString_FullMonthFormat and has no fallback value.
                txtDateOfBirth = _infoEntity.Date_Of_Birth.ToDateString_FullMonthFormat();
                txtEmail = _infoEntity.Email.GetValueOrDefault(" ");



                string[] assignSelected = { DebentureResources.message_domestic, DebentureResources.message_foreign };
                IncomePicker.ctrPicker.ItemsSource = assignSelected;


                // Only "TH", in any letter case, maps to the first income option; every other
                // code, including an empty or null one, selects the second.
                if (_infoEntity.Source_Of_Income?.ToUpper() == "TH")
                {
                    IncomePicker.ctrPicker.SelectedIndex = 0;
                }
                else
                {
                    IncomePicker.ctrPicker.SelectedIndex = 1;
                }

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

                // Company_Name is assigned again here without the space fallback, so this raw
                // value is the one the form keeps.
                txtCompanyName = _infoEntity.Company_Name;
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

                // Selects the AssignCountryPicker entry whose ValueNameEN equals Source_Of_Income
                // in upper case. It counts from 1 to skip the placeholder. For example, with
                // Income [A, B, C] and source "b": A misses and i becomes 2, then B matches and
                // index 2 is selected.
                if ((listvalue != null) && (listvalue.ListOfValues != null) && (listvalue.ListOfValues.Count > 0))
                {
                    int i = 1;
                    foreach (var item in Income)
                    {
                        if (item.ValueNameEN.Equals(_infoEntity.Source_Of_Income?.ToUpper()))
                        {
                            // A match on TH selects index 0, the placeholder, not TH's own
                            // position in the list.
                            if (_infoEntity.Source_Of_Income.ToUpper() == "TH")
                            {
                                AssignCountryPicker.ctrPicker.SelectedIndex = 0;
                            }
                            else
                            {
                                AssignCountryPicker.ctrPicker.SelectedIndex = i;
                            }
                            break;
                        }
                        else
                        {
                            // Each miss resets the selection to 0. With no match at all, including
                            // a null Source_Of_Income, the placeholder stays selected.
                            AssignCountryPicker.ctrPicker.SelectedIndex = 0;
                        }
                        i++;
                    }
                }

                // Each name falls back to its own value.
                txtFullname = _infoEntity.Full_Name_TH.GetValueOrDefault(_infoEntity.Full_Name_TH);
                txtFullnameEN = _infoEntity.Full_Name_EN.GetValueOrDefault(_infoEntity.Full_Name_EN);

                // The language check is an exact match on lowercase "th", and only uppercase F and
                // M are mapped. Any other gender leaves txtGender empty, which NextButton_Clicked
                // then rejects as a blank required field.
                if (PrinoMex.Current.Language == "th")
                {

                    if (_infoEntity.Gender == "F")
                    {
                        txtGender = "หญิง";
                    }
                    else if (_infoEntity.Gender == "M")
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

                    if (_infoEntity.Gender == "F")
                    {
                        txtGender = "Female";
                    }
                    else if (_infoEntity.Gender == "M")
                    {
                        txtGender = "Male";
                    }
                    else
                    {
                        txtGender = "";
                    }
                }




                // data[0] chooses the target: 1 for the contact address, 2 for the work place; any
                // other value is ignored. data[1] is the full address text. data[2] to data[11]
                // follow the fixed order No, Moo, Building, Alley, Road, Amphur, District,
                // Province, ZipCode, ProvinceID, so the sender must supply at least twelve
                // elements. Convert.ToString turns null into an empty string.
                MessagingCenter.Subscribe<object, object[]>(this, "address-edit-debenture", (page, data) =>
                {
                    if (Convert.ToInt32(data[0]) == 1)
                    {
                        txtContactAddress = Convert.ToString(data[1]);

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
                    else if (Convert.ToInt32(data[0]) == 2)
                    {
                        // For code 2 the full text goes to txtWorkPlace, one half of the pair that
                        // CheckWorkPlace compares.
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
            catch (Exception ex)
            {
                // The waiting sign is taken down before the dialog opens. The finally block
                // removes it again on every path.
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }


        }

        /// <summary>
        /// Enables NextButton only when CheckBox is ticked and both txtIncome and txtAssign are
        /// non-blank. An exception leaves the button state unchanged.
        /// </summary>
        private void UpdateNextButton()
        {
            try
            {
                if (CheckBox.IsChecked && !txtIncome.IsNullOrEmptyOrWhiteSpace() && !txtAssign.IsNullOrEmptyOrWhiteSpace())
                {
                    NextButton.IsEnabled = true;
                }
                else
                {
                    NextButton.IsEnabled = false;
                }
            }
            catch (Exception)
            {
            }

        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Leaves the form without saving anything to _infoEntity; exceptions are ignored.
                NavigationUtils.PopPage(this);
            }
            catch (Exception)
            {
            }
        }

        bool isCheck = false;

        private async void NextButton_Clicked(object sender, EventArgs e)
        {


            // Nine texts must be non-blank and the work place pair must be consistent. Email, the
            // English name and the company name are not required on their own; the company name
            // only has to match whether the work place is filled.
            if (!string.IsNullOrWhiteSpace(txtContactAddress) &&
            !string.IsNullOrWhiteSpace(txtFullname) &&
            !string.IsNullOrWhiteSpace(txtNumberMobile) &&
            !string.IsNullOrWhiteSpace(txtCitizenNumber) &&
            !string.IsNullOrWhiteSpace(txtDateOfBirth) &&
            !string.IsNullOrWhiteSpace(txtGender) &&
            !string.IsNullOrWhiteSpace(txtIncome) &&
            !string.IsNullOrWhiteSpace(txtAssign) &&
            !string.IsNullOrWhiteSpace(txtOccupation) &&
            CheckWorkPlace())
            {

                // The fields are written before the server call, so they remain on _infoEntity
                // even when validation fails.
                _infoEntity.Full_Contact_Address = txtContactAddress;

                _infoEntity.Contact_Address_NO = txtAddressNo;
                _infoEntity.Contact_Group = txtAddressMoo;
                _infoEntity.Contact_Building = txtAddressBuilding;
                _infoEntity.Contact_Soi = txtAddressAlley;
                _infoEntity.Contact_Road = txtAddressRoad;
                _infoEntity.Contact_District = txtAddressAmphur;
                _infoEntity.Contact_Sub_District = txtAddressDistrict;
                _infoEntity.Contact_Province_Name = txtAddressProvince;
                _infoEntity.Contact_Zipcode = txtAddressZipCode;
                _infoEntity.Contact_Province = txtAddressProvinceID;

                // Newlines are stripped from the company name only; a null name stays null through
                // the conditional access.
                _infoEntity.Company_Name = txtCompanyName?.Replace("\n", "");
                _infoEntity.Full_Company_Address = txtWorkPlace;
                _infoEntity.Company_Address_No = txtCompanyNo;
                _infoEntity.Company_Group = txtCompanyMoo;
                _infoEntity.Company_Building = txtCompanyBuilding;
                _infoEntity.Company_Soi = txtCompanyAlley;
                _infoEntity.Company_Road = txtCompanyRoad;
                _infoEntity.Company_District = txtCompanyAmphur;
                _infoEntity.Company_Sub_District = txtCompanyDistrict;
                _infoEntity.Company_Province_Name = txtCompanyProvince;
                _infoEntity.Company_Zipcode = txtCompanyZipCode;
                _infoEntity.Company_Province = txtCompanyProvinceID;
                // txtAssign is stored as Country_Of_Source_Of_Income and txtIncome as
                // Source_Of_Income.
                _infoEntity.Country_Of_Source_Of_Income = txtAssign;
                _infoEntity.Source_Of_Income = txtIncome;

                // The validation runs inside a lambda posted to the main thread, so
                // NextButton_Clicked returns before the result arrives.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    var result = await PrinoMex.Current.Connection.ValidateRegisterDebenture(_infoEntity);
                    FullWaitingSign.RemoveWaitingSign(this);
                    // ErrorCode "M0588" is shown as an error even when IsError does not flag the
                    // result.
                    if (result.IsError() || result.ErrorCode == "M0588")
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else
                    {
                        // The same entity, now holding the edited values, is passed to the next
                        // step.
                        await NavigationUtils.PushPageWithoutTabBar(this, new DebentureRegisterLaserIDPage(_infoEntity));
                    }
                });

            }
            else if (CheckWorkPlace())
            {
                // Reached when the work place pair is consistent, so some other required field
                // must be blank and the generic required-field message is shown.
                await DisplayAlert(RegisterResources.ErrorAlertMessage, DebentureResources.error_message_required_field, RegisterResources.OK);
            }
            else if (txtCompanyName.IsNullOrEmptyOrWhiteSpace())
            {
                // Here CheckWorkPlace is false, so exactly one of the pair is blank. If the
                // company name is the blank one, the work place message is shown. This message
                // takes priority over the generic one even when other fields are also blank.
                await DisplayAlert(RegisterResources.ErrorAlertMessage, DebentureResources.error_message_workplace, RegisterResources.OK);
            }
            else if (txtWorkPlace.IsNullOrEmptyOrWhiteSpace())
            {
                // For example, company name "Acme" with an empty work place reaches this branch
                // and shows the work place address message.
                await DisplayAlert(RegisterResources.ErrorAlertMessage, DebentureResources.error_message_workplaceaddress, RegisterResources.OK);
            }
        }


        /// <summary>
        /// Returns true when the work place text and company name are both blank or both filled,
        /// and false when only one is filled. For example, "" with "" and "X" with "Y" give true,
        /// while "X" with "" gives false. Any exception also gives false.
        /// </summary>
        private bool CheckWorkPlace()
        {
            try
            {
                bool isCheck = false;
                if (txtWorkPlace.IsNullOrEmptyOrWhiteSpace() && txtCompanyName.IsNullOrEmptyOrWhiteSpace())
                {
                    isCheck = true;
                }
                else if (!txtWorkPlace.IsNullOrEmptyOrWhiteSpace() && !txtCompanyName.IsNullOrEmptyOrWhiteSpace())
                {
                    isCheck = true;
                }
                return isCheck;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Income entries at index k correspond to AssignCountryPicker index k + 1, because the
        /// placeholder sits at index 0.
        /// </summary>
        private List<ListOfValueEntity> Income;
    }
}
