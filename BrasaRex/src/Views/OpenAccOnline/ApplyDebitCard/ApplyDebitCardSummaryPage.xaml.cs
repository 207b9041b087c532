/*
 * Shows a debit card application summary built from one validated customer record. The constructor
 * copies the customer name, builds a one-line address and loads the four fee values into bindable
 * properties, all before InitializeComponent runs. Next opens the transfer page with the same
 * customer record, and Back pops this page. A page-view event is posted unless the app-wide
 * replace-card flag is set.
 */
using System;
using System.Text;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    public partial class ApplyDebitCardSummaryPage : ContentPage
    {
        private decimal _cardFee;
        private decimal _annualFee;
        private decimal _deliveryFee;
        private decimal _totalFee;
        private bool _buttonEnable;
        private string _displayName;
        private JHWValidateCustomerInfoEntity _customerInfo;
        private string _fullAddress;

        /// <summary>
        /// Every set raises a property change notification, even when the value is unchanged, so
        /// bound views refresh. The other fee properties and ButtonEnable work the same way.
        /// </summary>
        public decimal CardFee
        {
            set
            {
                _cardFee = value;
                OnPropertyChanged(nameof(CardFee));
            }
            get => _cardFee;
        }
        
        public decimal AnnualFee
        {
            set
            {
                _annualFee = value;
                OnPropertyChanged(nameof(AnnualFee));
            }
            get => _annualFee;
        }
        
        public decimal DeliveryFee
        {
            set
            {
                _deliveryFee = value;
                OnPropertyChanged(nameof(DeliveryFee));
            }
            get => _deliveryFee;
        }
        
        public decimal TotalFee
        {
            set
            {
                _totalFee = value;
                OnPropertyChanged(nameof(TotalFee));
            }
            get => _totalFee;
        }
        
        public bool ButtonEnable
        {
            set
            {
                _buttonEnable = value;
                OnPropertyChanged(nameof(ButtonEnable));
            }
            get => _buttonEnable;
        }

        /// <summary>
        /// DisplayName and FullAddress are read-only and set once in the constructor, so they never
        /// raise change notifications.
        /// </summary>
        public string DisplayName => _displayName;
        
        public string FullAddress => _fullAddress;

        public ApplyDebitCardSummaryPage(JHWValidateCustomerInfoEntity validateCustomerInfoEntity)
        {
            // Track reads only app-wide state, so it can run before the customer record is stored.
            if (!PrinoMex.Current.IsReplaceDCardFlow) { Track(); }
            _customerInfo = validateCustomerInfoEntity;
            // GetFullAddress reads _customerInfo, so this call must come after the assignment
            // above.
            _fullAddress = GetFullAddress();
            _displayName = validateCustomerInfoEntity.CustomerName;
            // This writes the field directly and skips the notification; the fee values that
            // follow go through their setters instead.
            _buttonEnable = true;
            UpdateFee();
            
            NavigationPage.SetHasNavigationBar(this, false);
            
            InitializeComponent();
            
        }

        private void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// The waiting sign is removed after the try/catch, so it also goes away when the push
        /// throws and the error dialog has been shown.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                ApplyDebitCardTransferPageCallback callback =
                    new ApplyDebitCardTransferPageCallback(_customerInfo);
                ApplyDebitCardTransferPage summaryPage = new ApplyDebitCardTransferPage(JHWResources.card_apply_summary_pay, StringResources.button_back, null, callback);
                await currentPage.PushPageWithoutTabBar(summaryPage);
            }
            catch (Exception e)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, e);
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        /// <summary>
        /// Starts with AddressNo and appends each optional part with a leading space. A part is
        /// skipped when it is null, blank or the "-" placeholder. Example in English: AddressNo
        /// "12", Building "-", Road "Main" gives "12 Main " followed by the road abbreviation, then
        /// any district, province and zip parts.
        /// </summary>
        private string GetFullAddress()
        {
            StringBuilder sb = new StringBuilder(_customerInfo.AddressNo);
            if (!_customerInfo.Group.IsNullOrEmptyOrWhiteSpace() && _customerInfo.Group != "-")
            {
                sb.AppendFormat(" {0}{1}", TravelCardResources.card_apply_edit_address_group_short, _customerInfo.Group);
            }
            if (!_customerInfo.Building.IsNullOrEmptyOrWhiteSpace() && _customerInfo.Building != "-")
            {
                sb.AppendFormat(" {0}", _customerInfo.Building);
            }
            if (!_customerInfo.Soi.IsNullOrEmptyOrWhiteSpace() && _customerInfo.Soi != "-")
            {
                // Only English puts a space between the alley abbreviation and its value; other
                // languages join them directly.
                string space = PrinoMex.Current.Language == "en" ? " " : "";
                sb.AppendFormat(" {0}{1}{2}", TravelCardResources.card_apply_edit_address_alley_short, space, _customerInfo.Soi);
            }
            if (!_customerInfo.Road.IsNullOrEmptyOrWhiteSpace() && _customerInfo.Road != "-")
            {
                // English writes the road name before its abbreviation; other languages write the
                // abbreviation first.
                if (PrinoMex.Current.Language == "en")
                {
                    sb.AppendFormat(" {0} {1}", _customerInfo.Road, TravelCardResources.card_apply_edit_address_road_short);
                }
                else
                {
                    sb.AppendFormat(" {0}{1}", TravelCardResources.card_apply_edit_address_road_short, _customerInfo.Road);
                }
            }
            
            if (!_customerInfo.District.IsNullOrEmptyOrWhiteSpace() && _customerInfo.District != "-")
            {
                sb.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_sub_district, _customerInfo.District);
            }
            if (!_customerInfo.Amphur.IsNullOrEmptyOrWhiteSpace() && _customerInfo.Amphur != "-")
            {
                sb.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_district, _customerInfo.Amphur);
            }
            if (!_customerInfo.ProvinceName.IsNullOrEmptyOrWhiteSpace() && _customerInfo.ProvinceName != "-")
            {
                sb.AppendFormat(" {0} {1}", TravelCardResources.card_apply_show_address_province, _customerInfo.ProvinceName);
            }
            if (!_customerInfo.ZipCode.IsNullOrEmptyOrWhiteSpace() && _customerInfo.ZipCode != "-")
            {
                sb.AppendFormat(" {0}", _customerInfo.ZipCode);
            }
            return sb.ToString();

        }

        /// <summary>
        /// Flow 4 is tagged as an existing customer and flow 3 as a new customer. Any other flow
        /// value posts nothing.
        /// </summary>
        private void Track()
        {
            if (PrinoMex.Current.JHWFlow == 4)
                PrinoMex.Current.PostPageViewJadhai("JHDebitConfirm", "JHApplyDebit_ExistCust");
            else if (PrinoMex.Current.JHWFlow == 3)
                PrinoMex.Current.PostPageViewJadhai("JHDebitConfirm", "JHApplyDebit_NewCust");
        }

        /// <summary>
        /// TotalFee is copied from the record, not summed from the other three fees, and each
        /// assignment raises its own change notification.
        /// </summary>
        private void UpdateFee()
        {
            CardFee = _customerInfo.CardFee;
            AnnualFee = _customerInfo.AnnualFee;
            DeliveryFee = _customerInfo.DeliveryFee;
            TotalFee = _customerInfo.TotalFee;
        }
    }
}
