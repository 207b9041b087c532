/*
 * Backs the card application summary page. It shows the applicant's name, a one-line delivery
 * address, and the card, delivery and total fees taken from a ValidateCustomerInfoEntity. The
 * constructor builds the address string once and copies the fees into bindable properties, so
 * later edits to the entity don't reach this page. The pay command pushes a transfer page that
 * carries the same entity through a CardApplyTransferPageCallback, and the cancel command returns
 * to the overview. Both commands wrap their navigation in the waiting sign and report exceptions
 * through an error dialog.
 */
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard
{
    public class CardApplySummaryPageViewModel : ViewModelBase    
    {
        public CardApplySummaryPageViewModel(ValidateCustomerInfoEntity validateCustomerInfoEntity)
            :base(null)
        {
            // _customerInfo must be set before GetFullAddress and UpdateFee run, since both read
            // it.
            _customerInfo = validateCustomerInfoEntity;
            _fullAddress = GetFullAddress();

            _displayName = validateCustomerInfoEntity.CustomerName;

            // The card artwork is a fixed embedded resource and doesn't come from the entity.
            CardImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png");

            _payButtonClicked = new Command(OnPayButtonClicked);
            _cancelButtonClicked = new Command(OnCancelButtonClicked);
            // ButtonEnable starts true, and neither command here changes it.
            _buttonEnable = true;

            UpdateFee();
        }

        // ================= Field ==================
        private ImageSource _cardImage;
        private decimal _cardFee;
        private decimal _deliveryFee;
        private decimal _totalFee;
        private bool _buttonEnable;
        private string _displayName;
        private ValidateCustomerInfoEntity _customerInfo;
        private string _fullAddress;

        // ================= Property ================
        public ImageSource CardImage
        {
            get
            {
                return _cardImage;
            }
            set
            {
                _cardImage = value;
                OnPropertyChanged(nameof(CardImage));
            }
        }

        public decimal CardFee
        {
            get
            {
                return _cardFee;
            }
            set
            {
                _cardFee = value;
                OnPropertyChanged(nameof(CardFee));
            }
        }

        public decimal DeliveryFee
        {
            get
            {
                return _deliveryFee;
            }
            set
            {
                _deliveryFee = value;
                OnPropertyChanged(nameof(DeliveryFee));
            }
        }

        public decimal TotalFee
        {
            get
            {
                return _totalFee;
            }
            set
            {
                _totalFee = value;
                OnPropertyChanged(nameof(TotalFee));
            }
        }

        public bool ButtonEnable
        {
            get
            {
                return _buttonEnable;
            }
            set
            {
                _buttonEnable = value;
                OnPropertyChanged(nameof(ButtonEnable));
            }
        }

        /// <summary>
        /// DisplayName and FullAddress have getters only and raise no change events, since both are
        /// fixed at construction.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        public string FullAddress
        {
            get
            {
                return _fullAddress;
            }
        }

        // ============== ICommand ================

        // Pay Button
        private ICommand _payButtonClicked;
        public ICommand PayButtonClicked { get => _payButtonClicked; }

        private async void OnPayButtonClicked()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            try
            {
                // The transfer page gets the pay and back resource strings, null for its third
                // argument, and a callback built from the same _customerInfo, so the address and
                // fee data carry on to the next step.
                CardApplyTransferPage nextPage = new CardApplyTransferPage(TravelCardResources.card_apply_pay,
                                                                StringResources.button_back,
                                                                null,
                                                                new CardApplyTransferPageCallback(_customerInfo)
                                                                );

                // The push goes through without the tab bar. A failure is shown in a dialog, and
                // the waiting sign is removed either way.
                await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, nextPage);
            }
            catch(System.Exception e)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, e);
            }

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        // Cancel ButtonClicked
        private ICommand _cancelButtonClicked;
        public ICommand CancelButtonClicked { get => _cancelButtonClicked; }

        private async void OnCancelButtonClicked()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            try
            {
                // GoToOverviewPage isn't awaited, so this try only catches exceptions it throws
                // synchronously.
                NavigationUtils.GoToOverviewPage();
            }
            catch(System.Exception e)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, e);
            }

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        // ================= Method =================
        private string GetFullAddress()
        {
            // Parts are appended in a fixed order: number, group, building, alley, road,
            // sub-district, district, province, zip code. Each part after the number is skipped
            // when it is blank or exactly "-". A null AddressNo gives an empty builder, so the
            // result can then begin with a space.
            StringBuilder address = new StringBuilder(_customerInfo.AddressNo);

            // Example: Group "5" appends " " + group abbreviation + "5" with no gap, while Group
            // "-" or "  " adds nothing.
            if(!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.Group) && _customerInfo.Group != "-")
            {
                address.AppendFormat(" {0}{1}", TravelCardResources.card_apply_edit_address_group_short, _customerInfo.Group);
            }

            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.Building) && _customerInfo.Building != "-")
            {
                address.AppendFormat(" {0}", _customerInfo.Building);
            }

            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.Soi) && _customerInfo.Soi != "-")
            {
                // English puts a space between the alley abbreviation and the name, while other
                // languages join them directly.
                string space = PrinoMex.Current.Language == "en" ? " " : "";
                address.AppendFormat(" {0}{1}{2}", TravelCardResources.card_apply_edit_address_alley_short, space, _customerInfo.Soi);
            }

            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.Road) && _customerInfo.Road != "-")
            {
                // The road order depends on language. With Road "Main", English appends " Main " +
                // abbreviation, while other languages append " " + abbreviation + "Main" with no
                // gap.
                if(PrinoMex.Current.Language == "en")
                {
                    address.AppendFormat(" {0} {1}", _customerInfo.Road, TravelCardResources.card_apply_edit_address_road_short);
                }
                else
                {
                    address.AppendFormat(" {0}{1}", TravelCardResources.card_apply_edit_address_road_short, _customerInfo.Road);
                }
            }

            // District is printed with the sub-district label and Amphur below with the district
            // label. This matches MapAddressData in EditAddressPageViewModel, which fills District
            // from SubDistrict and Amphur from District.
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.District) && _customerInfo.District != "-")
            {
                address.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_sub_district, _customerInfo.District);
            }

            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.Amphur) && _customerInfo.Amphur != "-")
            {
                address.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_district, _customerInfo.Amphur);
            }

            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.ProvinceName) && _customerInfo.ProvinceName != "-")
            {
                address.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_province, _customerInfo.ProvinceName);
            }

            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_customerInfo.ZipCode) && _customerInfo.ZipCode != "-")
            {
                address.AppendFormat(" {0}", _customerInfo.ZipCode);
            }

            return address.ToString();
        }

        /// <summary>
        /// The fees go through the property setters so that each one raises its own change event.
        /// TotalFee is taken as given, not summed from the other two.
        /// </summary>
        private void UpdateFee()
        {
            CardFee = _customerInfo.CardFee;
            DeliveryFee = _customerInfo.DeliveryFee;
            TotalFee = _customerInfo.TotalFee;
        }
    }
}
