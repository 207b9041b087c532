/*
 * Drives the card-application step where the customer picks a card name and confirms a mailing
 * address. The constructor wires commands, keeps the passed ValidateCustomerInfoEntity as shared
 * state, snapshots its address into an AddressEntity and starts UpdateDisplay. UpdateDisplay
 * builds up to three name forms under 20 characters plus a one-line address, and it enables the
 * agree action only when both exist. Choosing a name writes it straight into the entity's
 * CustomerName. Agreeing either sends the user to address editing, or requests card fees, copies
 * them and the snapshotted address into the entity, and opens the summary page with it.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.TravelCard;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard.TravelCardCustInfoandAddr
{

    public class CustomerNameAndInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// UpdateDisplay is async void and not awaited. On the valid path it still finishes before
        /// the constructor returns, because UpdateDisplayName and GetFullAddress await only inside
        /// their catch blocks. On the invalid path the constructor returns while the alert is still
        /// showing. The flag values below are set first so that UpdateDisplay can override them.
        /// </summary>
        public CustomerNameAndInfoViewModel(DTO.TravelCard.ValidateCustomerInfoEntity validateCustomerInfoEntity) : base(null)
        {
            BackButtonClicked = new Command(OnBackButtonClicked);
            EditAddrButtonClicked = new Command(OnEditAddrButtonClicked);
            FirstItemSelected = new Command(Firstname_Tapped);
            SecondItemSelected = new Command(Secondname_Tapped);
            ThirdItemSelected = new Command(Thirdname_Tapped);
            ImageSource = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card.png");
            EditAddress = TravelCardResources.card_apply_edit;

            // Start with the first name form selected. Each case has a Choose/NoneChoose pair that
            // SelectCase_N keeps opposite; NoSelect sets both members of every pair to false.
            IsChooseCase1 = true;
            IsChooseCase2 = false;
            IsChooseCase3 = false;
            IsNoneChooseCase1 = false;
            IsNoneChooseCase2 = true;
            IsNoneChooseCase3 = true;
            // All sections start visible; UpdateDisplayName hides case one for long names, and
            // UpdateDisplay or NoSelect hide the others.
            IsCaseOneVisible = true;
            IsCaseOneVisible = true;
            IsCaseTwoVisible = true;
            IsCaseTreeVisible = true;
            IsSelectNameVisible = true;
            IsNameWrongVisible = true;
            IsApplyAddressVisible = true;
            IsApplyEditVisible = true;
            IsListViewVisible = true;
            // Agree stays disabled until UpdateDisplay finds both a name and a complete address
            // and calls EnableButton.
            AgreeButton = false;
            _customerInformation = validateCustomerInfoEntity;
            // Snapshot of the address at construction. Building maps to Village, Soi to Alley,
            // Amphur to District and the entity's District to SubDistrict. MapAddressData copies
            // it back with the inverse mapping.
            _resAddress = new DTO.TravelCard.AddressEntity
            {
                Number = _customerInformation.AddressNo,
                Group = _customerInformation.Group,
                Village = _customerInformation.Building,
                Alley = _customerInformation.Soi,
                Road = _customerInformation.Road,
                Province = _customerInformation.ProvinceName,
                District = _customerInformation.Amphur,
                SubDistrict = _customerInformation.District,
                ZipCode = _customerInformation.ZipCode
            };
            UpdateDisplay();
        }

        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                // Writes through to the entity, so the chosen name is the CustomerName that the
                // GetCostFee request and CardApplySummaryPageViewModel receive.
                _customerInformation.CustomerName = _displayName;
                OnPropertyChanged("DisplayName");
            }
        }

        private string _caseOneName;
        public string CaseOneName
        {
            get { return _caseOneName; }
            set { 
                _caseOneName = value;
                OnPropertyChanged("CaseOneName");
            }
        }

        private string _caseTwoName;
        public string CaseTwoName
        {
            get { return _caseTwoName; }
            set
            {
                _caseTwoName = value;
                OnPropertyChanged("CaseTwoName");
            }
        }

        private string _caseThreeName;
        public string CaseThreeName
        {
            get { return _caseThreeName; }
            set { 
                _caseThreeName = value;
                OnPropertyChanged("CaseThreeName");
            }
        }

        private bool _isCaseOneVisible;
        public bool IsCaseOneVisible 
        {
            get { return _isCaseOneVisible; }
            set { 
                _isCaseOneVisible = value;
                OnPropertyChanged("IsCaseOneVisible");
            }  
        }
        private bool _isCaseTwoVisible;
        public bool IsCaseTwoVisible 
        {
            get { return _isCaseTwoVisible; } 
            set
            {
                _isCaseTwoVisible = value;
                OnPropertyChanged("IsCaseTwoVisible");
            }
        }
        private bool _isCaseTreeVisible;
        public bool IsCaseTreeVisible 
        {
            get { return _isCaseTreeVisible; }
            set
            {
                _isCaseTreeVisible = value;
                OnPropertyChanged("IsCaseTreeVisible");
            }
        }

        private bool _agreeButton;
        public bool AgreeButton
        {
            get { return _agreeButton; }
            set
            {
                _agreeButton = value;
                OnPropertyChanged("AgreeButton");
            }
        }
        private ImageSource _imageSource;
        public ImageSource ImageSource 
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                OnPropertyChanged("ImageSource");
            } 
        }

        /// <summary>
        /// Source of every name and address part. Before the summary page is opened it also
        /// receives the chosen name, the fees and the snapshotted address.
        /// </summary>
        private DTO.TravelCard.ValidateCustomerInfoEntity _customerInformation;
        private string _fullAddress;
        public string FullAddress 
        { 
            get { return _fullAddress; }
            set
            {
                _fullAddress = value;
                OnPropertyChanged("FullAddress");
            }
        }

        private DTO.TravelCard.AddressEntity _resAddress;


        private bool _isChooseCase1;
        public bool IsChooseCase1
        {
            get { return _isChooseCase1; }
            set
            {
                _isChooseCase1 = value;
                OnPropertyChanged("IsChooseCase1");
            }
        }
        private bool _isNoneChooseCase1;
        public bool IsNoneChooseCase1
        {
            get { return _isNoneChooseCase1; }
            set
            {
                _isNoneChooseCase1 = value;
                OnPropertyChanged("IsNoneChooseCase1");
            }
        }

        private bool _isChooseCase2;
        public bool IsChooseCase2
        {
            get { return _isChooseCase2; }
            set
            {
                _isChooseCase2 = value;
                OnPropertyChanged("IsChooseCase2");
            }
        }
        private bool _isNoneChooseCase2;
        public bool IsNoneChooseCase2
        {
            get { return _isNoneChooseCase2; }
            set
            {
                _isNoneChooseCase2 = value;
                OnPropertyChanged("IsNoneChooseCase2");
            }
        }

        private bool _isChooseCase3;
        public bool IsChooseCase3
        {
            get { return _isChooseCase3; }
            set
            {
                _isChooseCase3 = value;
                OnPropertyChanged("IsChooseCase3");
            }
        }
        private bool _isNoneChooseCase3;
        public bool IsNoneChooseCase3
        {
            get { return _isNoneChooseCase3; }
            set
            {
                _isNoneChooseCase3 = value;
                OnPropertyChanged("IsNoneChooseCase3");
            }
        }

        private bool _isSelectNameVisible;
        public bool IsSelectNameVisible 
        {
            get { return _isSelectNameVisible; }
            set
            {
                _isSelectNameVisible = value;
                OnPropertyChanged("IsSelectNameVisible");
            }
        }

        private bool _isNameWrongVisible;
        public bool IsNameWrongVisible 
        { 
            get { return _isNameWrongVisible; }
            set
            {
                _isNameWrongVisible = value;
                OnPropertyChanged("IsNameWrongVisible");
            }
        }

        private bool _isApplyAddressVisible;
        public bool IsApplyAddressVisible 
        {
            get { return _isApplyAddressVisible; }
            set
            {
                _isApplyAddressVisible = value;
                OnPropertyChanged("IsApplyAddressVisible");
            }
        }

        private bool _isApplyEditVisible;
        public bool IsApplyEditVisible 
        { 
            get { return _isApplyEditVisible; }
            set
            {
                _isApplyEditVisible = value;
                OnPropertyChanged("IsApplyEditVisible");
            }
        }

        private bool _isListViewVisible;
        public bool IsListViewVisible 
        {
            get { return _isListViewVisible; }
            set
            {
                _isListViewVisible = value;
                OnPropertyChanged("IsListViewVisible");
            }
        }

        private string _editAddress;
        public string EditAddress 
        {
            get { return _editAddress; }
            set
            {
                _editAddress = value;
                OnPropertyChanged("EditAddress");
            }
        }

        /// <summary>
        /// Each tap selects one case, clears the other two and copies that case's text to
        /// DisplayName. If case one was hidden for length, CaseOneName was never assigned and is
        /// null.
        /// </summary>
        private void Firstname_Tapped()
        {
            SelectCase_1(true);
            SelectCase_2(false);
            SelectCase_3(false);
            DisplayName = CaseOneName;
        }

        private void Secondname_Tapped()
        {
            SelectCase_1(false);
            SelectCase_2(true);
            SelectCase_3(false);
            DisplayName = CaseTwoName;
        }

        private void Thirdname_Tapped()
        {
            SelectCase_1(false);
            SelectCase_2(false);
            SelectCase_3(true);
            DisplayName = CaseThreeName;
        }
        /// <summary>
        /// Keeps IsChooseCase and IsNoneChooseCase of one case opposite to each other.
        /// </summary>
        public void SelectCase_1(bool select)
        {
            IsNoneChooseCase1 = !select;
            IsChooseCase1 = select;
        }
        public void SelectCase_2(bool select)
        {
            IsNoneChooseCase2 = !select;
            IsChooseCase2 = select;
        }
        public void SelectCase_3(bool select)
        {
            IsNoneChooseCase3 = !select;
            IsChooseCase3 = select;
        }

        /// <summary>
        /// Hides every name and address section and clears both flags of every case pair;
        /// UpdateDisplay calls it when the entity fails validation, before returning to the
        /// overview page.
        /// </summary>
        public void NoSelect()
        {
            IsCaseOneVisible = false;
            IsCaseTwoVisible = false;
            IsCaseTreeVisible = false;
            IsChooseCase1 = false;
            IsNoneChooseCase1 = false;
            IsChooseCase2 = false;
            IsNoneChooseCase2 = false;
            IsChooseCase3 = false;
            IsNoneChooseCase3 = false;
            IsSelectNameVisible = false;
            IsNameWrongVisible = false;
            IsApplyAddressVisible = false;
            IsApplyEditVisible = false;
            IsListViewVisible = false;
        }

        public void EnableButton()
        {
            AgreeButton = true;
        }

        public ICommand BackButtonClicked { get; private set; }
        /// <summary>
        /// Has a private setter and is assigned only in UpdateDisplay, once a complete address
        /// exists; until then it is null.
        /// </summary>
        public ICommand AgreeButtonClicked { get; private set; }
        public ICommand EditAddrButtonClicked { get; private set; }
        public ICommand FirstItemSelected { get; private set; }
        public ICommand SecondItemSelected { get; private set; }
        public ICommand ThirdItemSelected { get; private set; }
        public object Navigation { get; private set; }

        /// <summary>
        /// Shows the waiting sign around GoToOverviewPage; nothing is awaited, so the sign is
        /// removed as soon as that call returns.
        /// </summary>
        private async void OnBackButtonClicked()
        {
            var page = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(page);
            NavigationUtils.GoToOverviewPage();
            FullWaitingSign.RemoveWaitingSign(page);
        }
        private async void OnAgreeButtonClicked()
        {
            var page = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(page);   
            // A province name of "99" or a zip code of "00000" leads to an alert and the
            // edit-address page instead of a fee request. The address list is loaded into
            // RegisterDetailModel.Current first, in the same order as OnEditAddrButtonClicked.
            if (_customerInformation.ProvinceName == "99" || _customerInformation.ZipCode == "00000")
            {
                var model = RegisterDetailModel.Current;
                var response = await PrinoMex.Current.Connection.ListAddressValue();
                model.ResponseDataAddressList = response;
                await page.DisplayAlert(null, TravelCardResources.card_apply_foreign_address_pop_up, StringResources.button_ok);
                var editAddressPageViewModels = new EditAddressPageViewModel(_customerInformation);
                await NavigationUtils.PushPageWithoutTabBar(page, new EditAddressPage(editAddressPageViewModels));
            }
            else
            {
                // Built from identity and account fields, plus the CustomerName that the
                // DisplayName setter wrote.
                var requestEntity = new DTO.TravelCard.ApplyCardInquiryRequestEntity()
                {
                    CustomerName = _customerInformation.CustomerName,
                    DocId = _customerInformation.DocId,
                    DocType = _customerInformation.DocType,
                    BirthDate = _customerInformation.DateOfBirth,
                    OldCardNumber = _customerInformation.OldCardNumber,
                    CasaAccount = _customerInformation.CasaAccount
                };

                var res = await PrinoMex.Current.Connection.GetCostFee(requestEntity);
                // A null response, or one flagged by IsError, goes to ErrorUtils.ShowErrorDialog,
                // possibly as null, and the user stays on this page.
                if (res != null && !res.IsError())
                {
                    _customerInformation.CardFee = res.CardFee;
                    _customerInformation.DeliveryFee = res.DeliveryFee;
                    _customerInformation.TotalFee = res.TotalFee;
                    // Runs after the fees are copied and before the summary model is built. The
                    // entity then carries the address captured in the constructor, replacing any
                    // address values set on it since.
                    MapAddressData();
                    CardApplySummaryPageViewModel statusViewModel = new CardApplySummaryPageViewModel(_customerInformation);
                    await NavigationUtils.PushPageWithoutTabBar(page, new CardApplySummaryPage(statusViewModel));
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(page, res);
                }
            }
            // Reached on both branches once their awaited dialog or navigation finishes.
            FullWaitingSign.RemoveWaitingSign(page);

        }

        /// <summary>
        /// Loads the address list into RegisterDetailModel.Current before pushing EditAddressPage,
        /// whose view model is given _customerInformation.
        /// </summary>
        private async void OnEditAddrButtonClicked()
        {
            var page = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(page);
            var model = RegisterDetailModel.Current;
            var response = await PrinoMex.Current.Connection.ListAddressValue();
            model.ResponseDataAddressList = response;
            var editAddressPageViewModels = new EditAddressPageViewModel(_customerInformation);
            await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new EditAddressPage(editAddressPageViewModels));
            FullWaitingSign.RemoveWaitingSign(page);
        }

        private async void UpdateDisplay()
        {
            try {
                // Requires a non-error entity with non-empty English first and last names;
                // UpdateDisplayName depends on both for its Substring(0, 1) calls.
                if (_customerInformation != null && !_customerInformation.IsError() && !string.IsNullOrEmpty(_customerInformation.FirstNameEn) && !string.IsNullOrEmpty(_customerInformation.LastNameEn))
                {
                    // UpdateDisplayName has no await outside its catch, so it runs to completion
                    // here and the name cases are set before the address is built.
                    UpdateDisplayName();

                    FullAddress = await GetFullAddress();
                    // Without a complete address the agree command is never created and Agree
                    // stays disabled. The list is hidden and the edit label switches to the
                    // add-address text.
                    if (FullAddress.IsNullOrEmptyOrWhiteSpace())
                    {
                        IsListViewVisible = false;
                        EditAddress = TravelCardResources.card_apply_add_address;
                        return;
                    }
                    AgreeButtonClicked = new Command(OnAgreeButtonClicked);
                    EnableButton();
                }
                else
                {
                    // Invalid or incomplete data: hide everything, tell the user, then return to
                    // the overview page.
                    NoSelect();
                    await Application.Current.MainPage.DisplayAlert(null, TravelCardResources.card_apply_system_fail, TravelCardResources.card_apply_edit_address_confirm);
                    NavigationUtils.GoToOverviewPage();
                }
            } catch (Exception e) {
                // Any exception above is reported through ErrorUtils.ShowErrorDialog with the
                // entity, but only when a current page exists.
                var page = NavigationUtils.GetCurrentPage();
                if (page != null)
                {
                    await ErrorUtils.ShowErrorDialog(page, _customerInformation);
                }
            }
        }

        /// <summary>
        /// Builds three name forms kept under 20 characters: full first and last name, first name
        /// with last initial, and first initial with last name. For Alexander Smith these are
        /// "Alexander Smith", "Alexander S." and "A. Smith".
        /// </summary>
        private async void UpdateDisplayName()
        {
            try
            {
                string _firstname = _customerInformation.FirstNameEn;
                string _lastname = _customerInformation.LastNameEn;

                string _mix = _firstname + " " + _lastname;
                string _shortlastname = _lastname.Substring(0, 1) + ".";
                string _shortfirstname = _firstname.Substring(0, 1) + ".";

                // Case one is never truncated: at 20 characters or more it is hidden instead, and
                // CaseOneName stays unset.
                if (_mix.Length < 20)
                {
                    CaseOneName = _mix;
                }
                else
                {
                    IsCaseOneVisible = false;
                }

                string _mixTwo = _firstname + " " + _shortlastname;
                if (_mixTwo.Length < 20)
                {
                    CaseTwoName = _mixTwo;
                }
                else
                {
                    // Reached only when the first name has 17 or more characters, so Substring(0,
                    // 16) always has enough characters, and the result is 16 + 1 + 2 = 19
                    // characters. A 20-letter first name with last name Ng gives its first 16
                    // letters followed by " N.".
                    CaseTwoName = _firstname.Substring(0, 16) + " " + _shortlastname;
                }

                string _mixThree = _shortfirstname + " " + _lastname;
                if (_mixThree.Length < 20)
                {
                    CaseThreeName = _mixThree;
                }
                else
                {
                    // Same rule for the last name: reached only at 17 or more characters, giving 2
                    // + 1 + 16 = 19 characters.
                    CaseThreeName = _shortfirstname + " " + _lastname.Substring(0, 16);
                }

                // Defaults to case one when it fits; otherwise it uses case two and marks case two
                // as chosen.
                if (IsCaseOneVisible)
                {
                    DisplayName = CaseOneName;
                }
                else
                {
                    DisplayName = CaseTwoName;
                    IsChooseCase2 = true;
                    IsNoneChooseCase2 = false;
                }
            }
            catch (Exception e)
            {
                var page = NavigationUtils.GetCurrentPage();
                if (page != null)
                {
                    await ErrorUtils.ShowErrorDialog(page, _customerInformation);
                }
            }
        }
        /// <summary>
        /// Joins the address into one line, or returns null when the house number, sub-district,
        /// district, province or zip code is blank or "-". Group, building, soi and road are
        /// optional and are skipped under the same test. With AddressNo "12" and every optional
        /// part "-", the line is "12", then the sub-district label and value, the district label
        /// and value, the province label and value, and the zip code, joined by spaces.
        /// </summary>
        public async Task<string> GetFullAddress()
        {
            if (_customerInformation.AddressNo.IsNullOrEmptyOrWhiteSpace())
            {
                return null;
            }

            StringBuilder fullAddress = new StringBuilder(_customerInformation.AddressNo);

            try
            {
                if (!string.IsNullOrEmpty(_customerInformation.Group) && !_customerInformation.Group.IsNullOrEmptyOrWhiteSpace() && _customerInformation.Group != "-")
                {
                    fullAddress.AppendFormat(" {0}{1}", TravelCardResources.card_apply_edit_address_group_short, _customerInformation.Group);
                }
                if (!string.IsNullOrEmpty(_customerInformation.Building) && !_customerInformation.Building.IsNullOrEmptyOrWhiteSpace() && _customerInformation.Building != "-")
                {
                    fullAddress.AppendFormat(" {0}", _customerInformation.Building);
                }
                if (!string.IsNullOrEmpty(_customerInformation.Soi) && !_customerInformation.Soi.IsNullOrEmptyOrWhiteSpace() && _customerInformation.Soi != "-")
                {
                    // English puts a space between the soi prefix and its value; other languages
                    // join them directly.
                    string blank_char = PrinoMex.Current.Language == "en" ? " " : "";
                    fullAddress.AppendFormat(" {0}{1}{2}", TravelCardResources.card_apply_edit_address_alley_short, blank_char, _customerInformation.Soi);
                }
                if (!string.IsNullOrEmpty(_customerInformation.Road) && !_customerInformation.Road.IsNullOrEmptyOrWhiteSpace() && _customerInformation.Road != "-")
                {
                    // In English the road name comes before its short label; otherwise the label
                    // comes first, with no space before the name.
                    if (PrinoMex.Current.Language == "en")
                    {
                        fullAddress.AppendFormat(" {0} {1}", _customerInformation.Road, TravelCardResources.card_apply_edit_address_road_short);
                    }
                    else
                    {
                        fullAddress.AppendFormat(" {0}{1}", TravelCardResources.card_apply_edit_address_road_short, _customerInformation.Road);
                    }
                }

                // The entity's District field holds the sub-district and Amphur holds the
                // district, as the constructor's mapping shows.
                if (!_customerInformation.District.IsNullOrEmptyOrWhiteSpace() && _customerInformation.District != "-")
                {
                    fullAddress.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_sub_district, _customerInformation.District);
                }
                else
                {
                    return null;
                }

                if (!_customerInformation.Amphur.IsNullOrEmptyOrWhiteSpace() && _customerInformation.Amphur != "-")
                {
                    fullAddress.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_district, _customerInformation.Amphur);
                }
                else
                {
                    return null;
                }

                if (!_customerInformation.ProvinceName.IsNullOrEmptyOrWhiteSpace() && _customerInformation.ProvinceName != "-")
                {
                    fullAddress.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_province, _customerInformation.ProvinceName);
                }
                else
                {
                    return null;
                }

                if (!_customerInformation.ZipCode.IsNullOrEmptyOrWhiteSpace() && _customerInformation.ZipCode != "-")
                {
                    fullAddress.AppendFormat(" {0}", _customerInformation.ZipCode);
                }
                else
                {
                    return null;
                }

                return fullAddress.ToString();
            }
            catch (Exception e)
            {
                // After an exception the dialog is shown, and the method then returns whatever
                // part of the address was built so far.
                var page = NavigationUtils.GetCurrentPage();
                if (page != null)
                {
                    await ErrorUtils.ShowErrorDialog(page, _customerInformation);
                }
            }
            return fullAddress.ToString();
        }
        /// <summary>
        /// Copies the constructor's snapshot back into the entity with the inverse mapping: Village
        /// returns to Building, Alley to Soi, District to Amphur and SubDistrict to District.
        /// </summary>
        private void MapAddressData()
        {
            _customerInformation.AddressNo = _resAddress.Number;
            _customerInformation.Group = _resAddress.Group;
            _customerInformation.Building = _resAddress.Village;
            _customerInformation.Soi = _resAddress.Alley;
            _customerInformation.Road = _resAddress.Road;
            _customerInformation.ProvinceName = _resAddress.Province;
            _customerInformation.Amphur = _resAddress.District;
            _customerInformation.District = _resAddress.SubDistrict;
            _customerInformation.ZipCode = _resAddress.ZipCode;

        }

    }
}
