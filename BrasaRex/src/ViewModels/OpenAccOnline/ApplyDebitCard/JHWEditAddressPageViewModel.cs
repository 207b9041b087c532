/*
 * Backs the edit address form: it binds a blank address entity to the inputs, and the confirm
 * command checks the five required fields. Any empty required field gets a red line. When all are
 * filled, the form values are copied into the customer entity passed to the constructor, the
 * "save-address-apply-dsavingcard" message is sent with it, and the page is popped. The subscriber
 * in JHWCustomerNameAndInfoViewModel holds the same entity, so it redraws the new address from it.
 */
using System;
using System.Windows.Input;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.ViewModels.OpenAccOnline.ApplyDebitCard
{
    public class JHWEditAddressPageViewModel : ViewModelBase
    {
        private JHWAddressEntity _address;
        private string _displayName;
        private bool _isIndicatorRunning;
        private bool _isEnabled;
        private ColorLineEntry _numberLineColor;
        private ColorLineEntry _provinceLineColor;
        private ColorLineEntry _districtLineColor;
        private ColorLineEntry _subDistrictLineColor;
        private ColorLineEntry _zipCodeLineColor;

        private ICommand _confirmButtonClicked;

        /// <summary>
        /// The caller's own entity instance; MapAddressData changes it in place, and that is how
        /// the new address reaches the previous screen.
        /// </summary>
        private JHWValidateCustomerInfoEntity _customerInfo;
        
        public JHWAddressEntity Address
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public ColorLineEntry NumberLineColor
        {
            get { return _numberLineColor; }
            set
            {
                _numberLineColor = value;
                OnPropertyChanged("NumberLineColor");
            }
        }
        public ColorLineEntry ProvinceLineColor
        {
            get { return _provinceLineColor; }
            set
            {
                _provinceLineColor = value;
                OnPropertyChanged("ProvinceLineColor");
            }
        }
        public ColorLineEntry DistrictLineColor
        {
            get { return _districtLineColor; }
            set
            {
                _districtLineColor = value;
                OnPropertyChanged("DistrictLineColor");
            }
        }
        public ColorLineEntry SubDistrictLineColor
        {
            get { return _subDistrictLineColor; }
            set
            {
                _subDistrictLineColor = value;
                OnPropertyChanged("SubDistrictLineColor");
            }
        }
        public ColorLineEntry ZipCodeLineColor
        {
            get { return _zipCodeLineColor; }
            set
            {
                _zipCodeLineColor = value;
                OnPropertyChanged("ZipCodeLineColor");
            }
        }

        public ICommand ConfirmButtonClicked => _confirmButtonClicked;
        private async void OnConfirmButtonClicked()
        {
            try
            {
                // Group, village, alley and road are optional, and the other five parts are
                // required, matching the parts whose absence makes GetFullAddress return null.
                bool isNullOrEmpty = Address.Number.IsNullOrEmptyOrWhiteSpace() || Address.SubDistrict.IsNullOrEmptyOrWhiteSpace() || Address.District.IsNullOrEmptyOrWhiteSpace() || Address.Province.IsNullOrEmptyOrWhiteSpace() || Address.ZipCode.IsNullOrEmptyOrWhiteSpace();
                if (isNullOrEmpty)
                {
                    // Only the empty fields are marked red; nothing in this class sets a line
                    // colour back once it is red.
                    if (Address.Number.IsNullOrEmptyOrWhiteSpace()) NumberLineColor = ColorLineEntry.Red;
                    if (Address.Province.IsNullOrEmptyOrWhiteSpace()) ProvinceLineColor = ColorLineEntry.Red;
                    if (Address.District.IsNullOrEmptyOrWhiteSpace()) DistrictLineColor = ColorLineEntry.Red;
                    if (Address.SubDistrict.IsNullOrEmptyOrWhiteSpace()) SubDistrictLineColor = ColorLineEntry.Red;
                    if (Address.ZipCode.IsNullOrEmptyOrWhiteSpace()) ZipCodeLineColor = ColorLineEntry.Red;
                }
                else
                {
                    Page currentPage = NavigationUtils.GetCurrentPage();
                    // Mapping must come before Send, because the subscriber redraws from the
                    // entity as soon as it gets the message; the page is popped only after that.
                    MapAddressData();
                    MessagingCenter.Send(this, "save-address-apply-dsavingcard", _customerInfo);
                    await currentPage.Navigation.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }
        public JHWEditAddressPageViewModel(JHWValidateCustomerInfoEntity validateCustomerInfoEntity) : base(null)
        {
            _customerInfo = validateCustomerInfoEntity;
            _displayName = validateCustomerInfoEntity.CustomerName;
            // The form starts blank rather than prefilled from the entity, so every required field
            // must be entered again.
            Address = new JHWAddressEntity();
            _confirmButtonClicked = new Command(OnConfirmButtonClicked);
        }

        /// <summary>
        /// Maps the form fields onto the entity's names: Village goes to Building, Alley to Soi,
        /// District to Amphur and SubDistrict to District. Optional fields are copied even when
        /// empty, which replaces the previous values.
        /// </summary>
        void MapAddressData()
        {
            _customerInfo.AddressNo = _address.Number;
            _customerInfo.Group = _address.Group;
            _customerInfo.Building = _address.Village;
            _customerInfo.Soi = _address.Alley;
            _customerInfo.Road = _address.Road;
            _customerInfo.ProvinceName = _address.Province;
            _customerInfo.Amphur = _address.District;
            _customerInfo.District = _address.SubDistrict;
            _customerInfo.ZipCode = _address.ZipCode;
        }
    }
}
