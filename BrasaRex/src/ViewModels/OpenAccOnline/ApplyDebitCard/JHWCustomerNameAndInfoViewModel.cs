/*
 * Drives the debit card application screen: it offers up to three shortened forms of the
 * customer's English name and shows the customer's full address. The constructor wires the
 * commands, marks name case one as chosen, stores the customer entity and calls UpdateDisplay.
 * UpdateDisplay builds the name options through UpdateDisplayName and the address text through
 * GetFullAddress. One customer entity is shared by everything here: the DisplayName setter writes
 * into it, the edit address page writes address fields into the same instance, and a
 * MessagingCenter subscription redraws the address after that page saves. Agree sends the entity's
 * fields to the fee inquiry, copies the returned fees back into it, and pushes the summary page.
 */
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.Services;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using BrasaRex.Views.OpenAccOnline.New;
using Xamarin.Forms;
using BrasaRex.ViewModels.Base;
using static Xamarin.Forms.Application;

namespace BrasaRex.ViewModels.OpenAccOnline.ApplyDebitCard
{
    public class JHWCustomerNameAndInfoViewModel : ViewModelBase
    {
        private string _displayName;
        private string _caseOneName;
        private string _caseTwoName;
        private string _caseThreeName;
        private bool _isCaseOneVisible;
        private bool _isCaseTwoVisible;
        private bool _isCaseTreeVisible;
        private bool _agreeButton;
        private ImageSource _imageSource;
        /// <summary>
        /// The customer record for the whole flow; the same instance is passed to the edit address
        /// view model and the summary page, so changes made anywhere are seen everywhere.
        /// </summary>
        private JHWValidateCustomerInfoEntity _customerInformation;
        private string _fullAddress;
        private bool _isChooseCase1;
        private bool _isNoneChooseCase1;
        private bool _isChooseCase2;
        private bool _isNoneChooseCase2;
        private bool _isChooseCase3;
        private bool _isNoneChooseCase3;
        private bool _isSelectNameVisible;
        private bool _isNameWrongVisible;
        private bool _isApplyAddressVisible;
        private bool _isApplyEditVisible;
        private bool _isListViewVisible;
        private string _editAddress;

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                // The chosen name is written straight into the entity, because
                // OnAgreeButtonClicked sends CustomerName from the entity rather than from this
                // property; this needs _customerInformation to be non-null.
                _customerInformation.CustomerName = _displayName;
                OnPropertyChanged("DisplayName");
            }
        }

        public string CaseOneName
        {
            get { return _caseOneName; }
            set
            {
                _caseOneName = value;
                OnPropertyChanged("CaseOneName");
            }
        }
        public string CaseTwoName
        {
            get { return _caseTwoName; }
            set
            {
                _caseTwoName = value;
                OnPropertyChanged("CaseTwoName");
            }
        }
        public string CaseThreeName
        {
            get { return _caseThreeName; }
            set
            {
                _caseThreeName = value;
                OnPropertyChanged("CaseThreeName");
            }
        }
        public bool IsCaseOneVisible
        {
            get { return _isCaseOneVisible; }
            set
            {
                _isCaseOneVisible = value;
                OnPropertyChanged("IsCaseOneVisible");
            }
        }
        public bool IsCaseTwoVisible
        {
            get { return _isCaseTwoVisible; }
            set
            {
                _isCaseTwoVisible = value;
                OnPropertyChanged("IsCaseTwoVisible");
            }
        }
        public bool IsCaseTreeVisible
        {
            get { return _isCaseTreeVisible; }
            set
            {
                _isCaseTreeVisible = value;
                OnPropertyChanged("IsCaseTreeVisible");
            }
        }
        public bool AgreeButton
        {
            get { return _agreeButton; }
            set
            {
                _agreeButton = value;
                OnPropertyChanged("AgreeButton");
            }
        }
        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        public string FullAddress
        {
            get { return _fullAddress; }
            set
            {
                _fullAddress = value;
                OnPropertyChanged("FullAddress");
            }
        }

        public bool IsChooseCase1
        {
            get { return _isChooseCase1; }
            set
            {
                _isChooseCase1 = value;
                OnPropertyChanged("IsChooseCase1");
            }
        }

        public bool IsNoneChooseCase1
        {
            get { return _isNoneChooseCase1; }
            set
            {
                _isNoneChooseCase1 = value;
                OnPropertyChanged("IsNoneChooseCase1");
            }
        }

        public bool IsChooseCase2
        {
            get { return _isChooseCase2; }
            set
            {
                _isChooseCase2 = value;
                OnPropertyChanged("IsChooseCase2");
            }
        }

        public bool IsNoneChooseCase2
        {
            get { return _isNoneChooseCase2; }
            set
            {
                _isNoneChooseCase2 = value;
                OnPropertyChanged("IsNoneChooseCase2");
            }
        }

        public bool IsChooseCase3
        {
            get { return _isChooseCase3; }
            set
            {
                _isChooseCase3 = value;
                OnPropertyChanged("IsChooseCase3");
            }
        }

        public bool IsNoneChooseCase3
        {
            get { return _isNoneChooseCase3; }
            set
            {
                _isNoneChooseCase3 = value;
                OnPropertyChanged("IsNoneChooseCase3");
            }
        }

        public bool IsSelectNameVisible
        {
            get { return _isSelectNameVisible; }
            set
            {
                _isSelectNameVisible = value;
                OnPropertyChanged("IsSelectNameVisible");
            }
        }

        public bool IsNameWrongVisible
        {
            get { return _isNameWrongVisible; }
            set
            {
                _isNameWrongVisible = value;
                OnPropertyChanged("IsNameWrongVisible");
            }
        }

        public bool IsApplyAddressVisible
        {
            get { return _isApplyAddressVisible; }
            set
            {
                _isApplyAddressVisible = value;
                OnPropertyChanged("IsApplyAddressVisible");
            }
        }

        public bool IsApplyEditVisible
        {
            get { return _isApplyEditVisible; }
            set
            {
                _isApplyEditVisible = value;
                OnPropertyChanged("IsApplyEditVisible");
            }
        }

        public bool IsListViewVisible
        {
            get { return _isListViewVisible; }
            set
            {
                _isListViewVisible = value;
                OnPropertyChanged("IsListViewVisible");
            }
        }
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
        /// Marks case one as the only chosen name and copies its text into DisplayName, and through
        /// it into the entity's CustomerName; the other two tap handlers follow the same pattern
        /// for their own case.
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
        /// Sets the chosen and not-chosen flags to opposite values, so only one of the two
        /// indicators for this row is true at a time.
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
        /// Hides every name row, selection indicator and section; it is called before the alert
        /// when the customer data cannot be used.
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

        /// <summary>
        /// AgreeButton starts false in the constructor and is set true only here, which
        /// UpdateDisplay calls once a non-empty address has been built.
        /// </summary>
        public void EnableButton()
        {
            AgreeButton = true;
        }

        public ICommand BackButtonClicked { get; private set; }
        public ICommand AgreeButtonClicked { get; private set; }
        public ICommand EditAddrButtonClicked { get; private set; }
        public ICommand FirstItemSelected { get; private set; }
        public ICommand SecondItemSelected { get; private set; }
        public ICommand ThirdItemSelected { get; private set; }

        public object Navigation { get; private set; }

        /// <summary>
        /// The page is captured first so the waiting sign can be removed from that same page after
        /// navigating to the overview.
        /// </summary>
        private async void OnBackButtonClicked()
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            
            FullWaitingSign.ShowWaitingSign(currentPage);
            JHWUtils.ResetLanguage();
            NavigationUtils.GoToOverviewPage();
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        /// <summary>
        /// Builds the fee inquiry from the shared entity, so CustomerName is whichever name option
        /// was last chosen.
        /// </summary>
        private async void OnAgreeButtonClicked()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            JHWApplyCardInquiryRequestEntity request = new JHWApplyCardInquiryRequestEntity()
            {
                CustomerName = _customerInformation.CustomerName,
                DocId = _customerInformation.DocId,
                DocType = _customerInformation.DocType,
                BirthDate = _customerInformation.DateOfBirth,
                OldCardNumber = _customerInformation.OldCardNumber,
                CasaAccount = _customerInformation.CasaAccount,
            };
            JHWApplyCardInquiryResponseEntity response = await PrinoMex.Current.Connection.GetCostFeeJHW(request);

            // On success the four fees are stored on the entity before the summary page is pushed,
            // because that page receives the same entity; a null or error response goes to the
            // error dialog instead.
            if (response != null && !response.IsError())
            {
                _customerInformation.CardFee = response.CardFee;
                _customerInformation.DeliveryFee = response.DeliveryFee;
                _customerInformation.AnnualFee = response.AnnualFee;
                _customerInformation.TotalFee = response.TotalFee;
                await NavigationUtils.PushPageWithoutTabBar(
                    NavigationUtils.GetCurrentPage(), new ApplyDebitCardSummaryPage(_customerInformation));
            }
            else await ErrorUtils.ShowErrorDialog(currentPage, response);
            // The sign is removed from the page captured before the push, not from whatever page
            // is current afterwards.
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        /// <summary>
        /// Loads the province and address list into RegisterDetailModel.Current before the edit
        /// page opens, and hands that page the shared entity so its saved fields land on this view
        /// model's data.
        /// </summary>
        private async void OnEditAddrButtonClicked()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            RegisterDetailModel RegisterDatail = RegisterDetailModel.Current;
            DGLProvinceList addressData = await PrinoMex.Current.Connection.ListAddressValue();
            RegisterDatail.ResponseDataAddressList = addressData;
            JHWEditAddressPageViewModel viewModel = new JHWEditAddressPageViewModel(_customerInformation);
            await NavigationUtils.PushPageWithoutTabBar(
                NavigationUtils.GetCurrentPage(), new ApplyDebitCardEditAddressPage(viewModel));
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        /// <summary>
        /// The name-selection defaults (case one chosen, two and three not) and the visibility
        /// flags are set before UpdateDisplay runs, because UpdateDisplayName may override them
        /// when the full name is too long.
        /// </summary>
        public JHWCustomerNameAndInfoViewModel(JHWValidateCustomerInfoEntity validateCustomerInfoEntity) : base(null)
        {
            AgreeButtonClicked = new Command(OnAgreeButtonClicked);
            BackButtonClicked = new Command(OnBackButtonClicked);
            EditAddrButtonClicked = new Command(OnEditAddrButtonClicked);
            FirstItemSelected = new Command(Firstname_Tapped);
            SecondItemSelected = new Command(Secondname_Tapped);
            ThirdItemSelected = new Command(Thirdname_Tapped);
            ImageSource = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.DSaving_Card.png");

            IsChooseCase1 = true;
            IsChooseCase2 = false;
            IsChooseCase3 = false;

            IsNoneChooseCase1 = false;
            IsNoneChooseCase2 = true;
            IsNoneChooseCase3 = true;

            IsCaseOneVisible = true;
            IsCaseOneVisible = true;
            IsCaseTwoVisible = true;
            IsCaseTreeVisible = true;

            IsSelectNameVisible = true;
            IsNameWrongVisible = true;
            IsApplyAddressVisible = true;
            IsApplyEditVisible = true;
            IsListViewVisible = true;
            AgreeButton = false;
            // Must be assigned before UpdateDisplay, which reads the entity straight away.
            _customerInformation = validateCustomerInfoEntity;
            UpdateDisplay();
            // After the edit page saves, only the address is redrawn: passing true skips
            // UpdateDisplayName, so the name the user already chose is kept.
            MessagingCenter.Subscribe<JHWEditAddressPageViewModel, JHWValidateCustomerInfoEntity>(
                this, "save-address-apply-dsavingcard", (sender, obj) =>
                {
                    // The refresh reads _customerInformation, which the sender has already filled
                    // through MapAddressData because both hold the same instance; assigning obj
                    // changes only the lambda parameter.
                    obj = _customerInformation;
                    UpdateDisplay(true);
                });
        }

        /// <summary>
        /// This is async void, so the constructor does not wait for it; the code runs synchronously
        /// only up to the first await.
        /// </summary>
        private async void UpdateDisplay(bool fromEditPage = false)
        {
            try
            {
                // The English first and last names must be non-empty here because
                // UpdateDisplayName takes their first characters.
                if (_customerInformation != null && !_customerInformation.IsError() && !string.IsNullOrEmpty(_customerInformation.FirstNameEn) && !string.IsNullOrEmpty(_customerInformation.LastNameEn))
                {
                    if (!fromEditPage)
                    {
                        // Name options are built only on the first display, so returning from the
                        // edit page does not reset the user's choice.
                        UpdateDisplayName();
                    }
                    FullAddress = await GetFullAddress();
                    // GetFullAddress returns null when a required part is missing; in that case
                    // the address list stays hidden, the button reads as add address, and Agree is
                    // not enabled.
                    if (FullAddress.IsNullOrEmptyOrWhiteSpace() == true)
                    {
                        IsListViewVisible = false;
                        EditAddress = JHWResources.card_apply_add_address;
                    }
                    else
                    {
                        IsListViewVisible = true;
                        EditAddress = JHWResources.card_apply_edit;
                        EnableButton();
                    }
                }
                else
                {
                    // If the entity is null, is an error, or lacks either English name, everything
                    // is hidden, an alert is shown, and the user is sent to the overview page.
                    NoSelect();
                    await Current.MainPage.DisplayAlert(null, JHWResources.card_apply_system_fail, JHWResources.card_apply_edit_address_confirm);
                    NavigationUtils.GoToOverviewPage();
                }
            }
            catch (Exception ex)
            {
                Page currentPage = NavigationUtils.GetCurrentPage();
                if (currentPage != null)
                {
                    await ErrorUtils.ShowErrorDialog(currentPage, _customerInformation);
                }
            }
        }
        /// <summary>
        /// Each name option must stay under 20 characters. For example, first "Alexander" and last
        /// "Montgomery-Smith" give a full name of 9+1+16 = 26 characters, so case one is hidden.
        /// Case two becomes "Alexander M." (12 characters) and case three "A. Montgomery-Smith" (19
        /// characters).
        /// </summary>
        private async void UpdateDisplayName()
        {
            try
            {
                string firstName = _customerInformation.FirstNameEn;
                string lastName = _customerInformation.LastNameEn;
                string fullName = firstName + " " + lastName;
                // Substring(0, 1) cannot fail here because UpdateDisplay has already checked that
                // both names are non-empty.
                string firstChar = firstName.Substring(0, 1) + ".";
                string lastChar = lastName.Substring(0, 1) + ".";
                if (fullName.Length < 20)
                {
                    CaseOneName = fullName;
                }
                else
                {
                    // A full name of 20 or more characters is not offered at all; CaseOneName
                    // keeps its previous value.
                    IsCaseOneVisible = false;
                }
                string firstNameAndLastChar = firstName + " " + lastChar;
                if (firstNameAndLastChar.Length < 20)
                {
                    CaseTwoName = firstNameAndLastChar;
                }
                else
                {
                    // This branch is reached only when the first name has at least 17 characters,
                    // so taking 16 is in range. The result is 16 + 1 + 2 = 19 characters, for
                    // example a 20-letter first name becomes its first 16 letters, a space and the
                    // initial with a dot.
                    CaseTwoName = firstName.Substring(0, 16) + " " + lastChar;
                }
                string firstCharAndLastName = firstChar + " " + lastName;
                if (firstCharAndLastName.Length < 20)
                {
                    CaseThreeName = firstCharAndLastName;
                }
                else
                {
                    // This mirrors case two: the last name is at least 17 characters here, and the
                    // result is "X." + space + 16 characters = 19.
                    CaseThreeName = firstChar + " " + lastName.Substring(0, 16);
                }

                // IsCaseOneVisible is true from the constructor and becomes false only in the
                // branch above, so the fallback is case two, which is then marked as chosen.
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
            catch (Exception ex)
            {
                Page currentPage = NavigationUtils.GetCurrentPage();
                if (currentPage != null)
                {
                    await ErrorUtils.ShowErrorDialog(currentPage, _customerInformation);
                }
            }
        }

        /// <summary>
        /// Joins the address parts in this order: house number, group, building, soi, road,
        /// sub-district, district, province and zip code. The optional parts are skipped when they
        /// are empty, whitespace or "-". The house number and the last four parts are required, and
        /// the method returns null if any of them is missing.
        /// </summary>
        public async Task<string> GetFullAddress()
        {
            // The builder is seeded with the house number so the result starts with it; every
            // later part is appended with a leading space.
            StringBuilder fullAddress = new StringBuilder(_customerInformation.AddressNo);
            if (_customerInformation.AddressNo.IsNullOrEmptyOrWhiteSpace() == true)
            {
                return null;
            }
            try
            {
                if (!string.IsNullOrEmpty(_customerInformation.Group) && _customerInformation.Group.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.Group != "-")
                {
                    fullAddress.AppendFormat(" {0}{1}", JHWResources.card_apply_edit_address_group_short,
                        _customerInformation.Group);
                }

                if (!string.IsNullOrEmpty(_customerInformation.Building) && _customerInformation.Building.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.Building != "-")
                {
                    fullAddress.AppendFormat(" {0}", _customerInformation.Building);
                }

                if (!string.IsNullOrEmpty(_customerInformation.Soi) && _customerInformation.Soi.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.Soi != "-")
                {
                    // In English a space separates the alley label from its value; other languages
                    // join them directly.
                    string space = PrinoMex.Current.Language == "en" ? " " : "";
                    fullAddress.AppendFormat(" {0}{1}{2}", JHWResources.card_apply_edit_address_alley_short, space,
                        _customerInformation.Soi);
                }

                if (!string.IsNullOrEmpty(_customerInformation.Road) && _customerInformation.Road.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.Road != "-")
                {
                    // English puts the road name before the road label, and other languages put
                    // the label first. For example, with road "Main", English gives " Main
                    // <label>" and other languages give " <label>Main".
                    if (PrinoMex.Current.Language == "en")
                    {
                        fullAddress.AppendFormat(" {0} {1}", _customerInformation.Road,
                        JHWResources.card_apply_edit_address_road_short);
                    }
                    else
                    {
                        fullAddress.AppendFormat(" {0}{1}", JHWResources.card_apply_edit_address_road_short,
                        _customerInformation.Road);
                    }
                }

                // The entity's District field holds the sub-district and Amphur holds the
                // district, matching how MapAddressData fills them from the edit form.
                if (_customerInformation.District.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.District != "-")
                {
                    fullAddress.AppendFormat(" {0} {1}", JHWResources.card_apply_show_address_sub_district,
                    _customerInformation.District);
                }
                else
                {
                    return null;
                }
                if (_customerInformation.Amphur.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.Amphur != "-")
                {
                    fullAddress.AppendFormat(" {0} {1}", JHWResources.card_apply_show_address_district,
                    _customerInformation.Amphur);
                }
                else
                {
                    return null;
                }

                if (_customerInformation.ProvinceName.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.ProvinceName != "-")
                {
                    fullAddress.AppendFormat(" {0} {1}", JHWResources.card_apply_show_address_province,
                    _customerInformation.ProvinceName);
                }
                else
                {
                    return null;
                }

                if (_customerInformation.ZipCode.IsNullOrEmptyOrWhiteSpace() == false && _customerInformation.ZipCode != "-")
                {
                    fullAddress.AppendFormat(" {0}", _customerInformation.ZipCode);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // After the dialog, control falls through to the final return, so a partly built
                // address string is returned rather than null.
                Page currentPage = NavigationUtils.GetCurrentPage();
                if(currentPage != null)
                {
                    await ErrorUtils.ShowErrorDialog(currentPage, _customerInformation); 
                }
            }
            return fullAddress.ToString();
        }

    }
}
