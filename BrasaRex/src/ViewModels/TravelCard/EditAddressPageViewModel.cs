/*
 * Backs the edit-address step of a card application. The page binds to an AddressEntity, and the
 * confirm command checks it. If any required field is missing, those fields' entry lines turn red
 * and nothing else happens. With all five present, the address is copied into the given
 * ValidateCustomerInfoEntity, the fees are fetched with GetCostFee and stored on that same entity,
 * and a CardApplySummaryPage is pushed with a view model built from it. A failed fee response
 * shows an error dialog and leaves the user on this page.
 */
using BrasaRex.DTO.TravelCard;
using BrasaRex.Repository;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using BrasaRex.SAL;
using BrasaRex.Views.TravelCard;

namespace BrasaRex.ViewModels.TravelCard
{
    public class EditAddressPageViewModel : ViewModelBase
    {
        public EditAddressPageViewModel(ValidateCustomerInfoEntity validateCustomerInfoEntity)
            :base(null)
        {
            this._customerInfo = validateCustomerInfoEntity;
            this._displayName = validateCustomerInfoEntity.CustomerName;
            // The form starts from an empty AddressEntity, so no field is prefilled from
            // _customerInfo.
            this.Address = new AddressEntity();

            _confirmButtonClicked = new Command(OnConfirmButtonClicked);
        }

        // ========== Field ==========
        private AddressEntity _address;
        private string _displayName;
        private bool _isIndicatorRunning;
        private bool _isEnabled;
        /// <summary>
        /// Each required entry has its own line colour. The confirm command sets a colour to Red
        /// when its field is blank, and it never sets a colour back.
        /// </summary>
        private ColorLineEntry _numberLineColor;
        private ColorLineEntry _provinceLineColor;
        private ColorLineEntry _districtLineColor;
        private ColorLineEntry _subDistrictLineColor;
        private ColorLineEntry _zipCodeLineColor;

        // ========== Property ==========
        public AddressEntity Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public ColorLineEntry NumberLineColor
        {
            get
            {
                return _numberLineColor;
            }
            set
            {
                _numberLineColor = value;
                OnPropertyChanged(nameof(NumberLineColor));
            }
        }

        public ColorLineEntry ProvinceLineColor
        {
            get
            {
                return _provinceLineColor;
            }
            set
            {
                _provinceLineColor = value;
                OnPropertyChanged(nameof(ProvinceLineColor));
            }
        }

        public ColorLineEntry DistrictLineColor
        {
            get
            {
                return _districtLineColor;
            }
            set
            {
                _districtLineColor = value;
                OnPropertyChanged(nameof(DistrictLineColor));
            }
        }

        public ColorLineEntry SubDistrictLineColor
        {
            get
            {
                return _subDistrictLineColor;
            }
            set
            {
                _subDistrictLineColor = value;
                OnPropertyChanged(nameof(SubDistrictLineColor));
            }
        }

        public ColorLineEntry ZipCodeLineColor
        {
            get
            {
                return _zipCodeLineColor;
            }
            set
            {
                _zipCodeLineColor = value;
                OnPropertyChanged(nameof(ZipCodeLineColor));
            }
        }

        private ICommand _confirmButtonClicked;
        public ICommand ConfirmButtonClicked { get => _confirmButtonClicked; }

        private ValidateCustomerInfoEntity _customerInfo;

        // ========== Method ==========
        private async void OnConfirmButtonClicked()
        {
            try
            {
                // Number, SubDistrict, District, Province and ZipCode are required, while Group,
                // Village, Alley and Road may be blank. Every blank required field is marked, not
                // just the first; for example, a blank Number and ZipCode both turn red in one
                // press.
                if (
                    ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.Number)
                    || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.SubDistrict)
                    || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.District)
                    || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.Province)
                    || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.ZipCode)
                    )
                {
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.Number))
                    {
                        NumberLineColor = ColorLineEntry.Red;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.Province))
                    {
                        ProvinceLineColor = ColorLineEntry.Red;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.District))
                    {
                        DistrictLineColor = ColorLineEntry.Red;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.SubDistrict))
                    {
                        SubDistrictLineColor = ColorLineEntry.Red;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Address.ZipCode))
                    {
                        ZipCodeLineColor = ColorLineEntry.Red;
                    }
                }
                else
                {
                    var currentPage = NavigationUtils.GetCurrentPage();
                    // The waiting sign appears only on the valid path, after the checks have
                    // passed.
                    FullWaitingSign.ShowWaitingSign(currentPage);

                    // This must run before the summary view model is built, because that view
                    // model reads the copied address back out of _customerInfo.
                    MapAddressData();

                    // The fee inquiry carries identity and account fields only, none of the
                    // address fields mapped just above.
                    var inquiryRequest = new ApplyCardInquiryRequestEntity
                    {
                        CustomerName = _customerInfo.CustomerName,
                        DocId = _customerInfo.DocId,
                        DocType = _customerInfo.DocType,
                        BirthDate = _customerInfo.DateOfBirth,
                        OldCardNumber = _customerInfo.OldCardNumber,
                        CasaAccount = _customerInfo.CasaAccount
                    };

                    var data = await PrinoMex.Current.Connection.GetCostFee(inquiryRequest);
                    // A null response skips the fee copy and is handed to ShowErrorDialog as it
                    // is.
                    if(data != null && !data.IsError())
                    {
                        // The fees are written to _customerInfo before the view model is created,
                        // because CardApplySummaryPageViewModel reads them from it in its
                        // constructor via UpdateFee.
                        _customerInfo.CardFee = data.CardFee;
                        _customerInfo.DeliveryFee = data.DeliveryFee;
                        _customerInfo.TotalFee = data.TotalFee;

                        CardApplySummaryPageViewModel viewModel = new CardApplySummaryPageViewModel(_customerInfo);
                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardApplySummaryPage(viewModel));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, data);
                    }

                    // An exception thrown before this point goes to the catch, which removes the
                    // waiting sign and shows an error dialog.
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                }
            }
            catch(Exception ex)
            {
                // currentPage is declared inside the else block, so the catch looks the page up
                // afresh, and this also covers exceptions from the validation branch.
                var errorPage = NavigationUtils.GetCurrentPage();
                FullWaitingSign.RemoveWaitingSign(errorPage);
                await ErrorUtils.ShowErrorDialog(errorPage, ex);
            }
        }

        private void MapAddressData()
        {
            // The field names differ between the two types: Village goes to Building, Alley to
            // Soi, District to Amphur and SubDistrict to District. GetFullAddress in the summary
            // view model prints each with the label that matches its source field here.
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
