/*
 * Shows a choice between selling or transferring a whole balance or a specific part of it, then
 * reports the choice to a callback. The constructor binds the view to its own properties, stores
 * the currency, the callback and an optional THB balance, selects "all", and fills the display
 * strings. If no THB balance is given, the text and amounts come from the foreign-currency balance
 * and bid rate. If one is given, THB transfer-out wording is used instead. The two selection
 * handlers keep the checked flags exclusive, and the next button forwards the flag with the cached
 * amounts.
 */
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Tools;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoiceView :ContentView
    {
        private string _rateMessage;
        private string _ccyMessage;
        private string _thbMessage;
        private bool _sellAllChecked;
        private bool _sellSpecificChecked;
        private string _header;
        private string _all;
        private string _specific;
        private CurrencyEntity _currency;
        private CcyBalance _thbBalance;
        /// <summary>
        /// May be null; the next-button handler then does nothing.
        /// </summary>
        private ChoiceViewCallbackInteface _callback;
        private string _amountTxt;
        private string _ccyAmountTxt;
        private decimal _amount;
        private decimal _ccyAmount;

        public string RateMessage 
        {
            get { return _rateMessage; }
            set { _rateMessage = value; OnPropertyChanged(); }
        }
        public string CcyMessage 
        {
            get { return _ccyMessage; }
            set { _ccyMessage = value; OnPropertyChanged(); }
        }
        public string THBMessage
        {
            get { return _thbMessage; }
            set { _thbMessage = value; OnPropertyChanged(); }
        }
        public bool SellAllChecked
        {
            get { return _sellAllChecked; }
            set { _sellAllChecked = value; OnPropertyChanged(); }
        }
        public bool SellSpecificChecked 
        {
            get { return _sellSpecificChecked; }
            set { _sellSpecificChecked = value; OnPropertyChanged(); }
        }
        public string Header
        {
            get { return _header; }
            set { _header = value; OnPropertyChanged(); }
        }
        public string All
        {
            get { return _all; }
            set { _all = value; OnPropertyChanged(); }
        }
        public string Specific
        {
            get { return _specific; }
            set { _specific = value; OnPropertyChanged(); }
        }

        public ChoiceView(CurrencyEntity currency, ChoiceViewCallbackInteface callback, CcyBalance thbBalance=null)
        {
            InitializeComponent();
            // XAML bindings resolve against this view's own properties, whose setters raise
            // OnPropertyChanged so the UI refreshes.
            BindingContext = this;
            _currency = currency;
            _callback = callback;
            _thbBalance = thbBalance;
            // The "all" option starts selected, so pressing next without touching the options
            // reports a full sale.
            SellAllChecked = true;
            SetMessage();
        }

        private void SetMessage()
        {
            // A null THB balance selects foreign-currency sell mode.
            if(_thbBalance == null)
            {
                Header = TravelCardResources.ccy_sell_selection_title;
                All = TravelCardResources.ccy_sell_selection_all;
                Specific = TravelCardResources.ccy_sell_selection_specific;
                // The base amount is the foreign balance at the bid rate, e.g. Balance 100 ×
                // BidRate 1.05 = 105, shown as "105.00".
                _amount = _currency.Balance * _currency.BidRate;
                _ccyAmount = _currency.Balance;
                _amountTxt = string.Format("{0:n2}", _amount);
                // The format string is built at runtime so the decimal places follow AmountDPS,
                // e.g. 2 gives "{0:n2}".
                _ccyAmountTxt = string.Format("{0:n" + _currency.AmountDPS + "}", _ccyAmount);
                // Both placeholders in the resource text are replaced by literal string
                // substitution, and the rate uses RateDPS decimal places.
                RateMessage = TravelCardResources.ccy_transfer_message.Replace("{Currency}", _currency.Ccy).Replace("{Rate}", string.Format("{0:n" + _currency.RateDPS + "}", _currency.BidRate));
                CcyMessage = _ccyAmountTxt + " " + _currency.Ccy;
                THBMessage = string.Format(TravelCardResources.ccy_sell_thb_message, _amountTxt);
            }
            else
            {
                Header = TravelCardResources.transfer_out_thb_option;
                All = TravelCardResources.transfer_out_thb_all;
                Specific = TravelCardResources.ccy_sell_selection_specific;
                // In this mode _ccyAmountTxt stays null and _amount and _ccyAmount stay zero, so
                // those are the values the callback receives.
                _amountTxt = string.Format("{0:n2}", _thbBalance.Balance);
                CcyMessage = string.Format(TravelCardResources.ccy_sell_thb_message, _amountTxt);
            }
        }

        /// <summary>
        /// Both flags are set explicitly, so exactly one option is checked after either handler
        /// runs.
        /// </summary>
        public void SellAllSelected(object sender, EventArgs args)
        {
            SellAllChecked = true;
            SellSpecificChecked = false;
        }
        public void SellSpecificSelected(object sender, EventArgs args)
        {
            SellAllChecked = false;
            SellSpecificChecked = true;
        }
        public void NexButtonClicked(object sender, EventArgs args)
        {
            // The amounts passed here are the ones computed once at construction and are not
            // recalculated.
            _callback?.OnNextButtonClicked(this.SellAllChecked, _amountTxt, _ccyAmountTxt, _amount, _ccyAmount);
        }
    }
}
