/*
 * Provides two linked amount entries for a travel card transfer. The user types either a foreign
 * currency amount or a THB amount, and the other side is computed from one rate. The Next button
 * is enabled only when both amounts are positive. The constructor stores the callback, the
 * currency and THB data and the flow type, sets the layout, and then fills the bound labels, rate
 * and flags. Setting CcyEntry or THBEntry parses the text, converts it through the rate and writes
 * the formatted result into the opposite property, whose setter may convert back; equality checks
 * and two lock flags decide when this back-and-forth stops.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionAmountView : ContentView
    {
        ImageSource _ccyFlag;
        ImageSource _thbFlag;
        string _ccyType;
        string _thbType;
        int _ccyDPS;
        bool _ccyIsTHBCheck;
        bool _thbIsTHBCheck;
        int _thbDPS;
        /// <summary>
        /// _ccyAmount and _thbAmount hold the last parsed or computed values; the conversions
        /// compare against them to decide whether the other entry must be rewritten.
        /// </summary>
        decimal _ccyAmount;
        string _ccyEntry;
        decimal _thbAmount;
        string _thbEntry;
        string _message;
        string _remark;
        /// <summary>
        /// Both locks start false; ClearValue sets both to true so that the next edit decides which
        /// side drives the conversion.
        /// </summary>
        bool _ccyLock;
        bool _thbLock;
        Thickness _rowOneMargin;
        bool _rowTwoBG;
        bool _isEnableEntryTwo;
        string _entryTwoPlaceHolder;
        /// <summary>
        /// Rate converts foreign currency to THB in both directions: THB = amount × rate, and
        /// foreign = THB ÷ rate.
        /// </summary>
        decimal _rate;

        AmountViewInterface _callback;
        BrasaRex.DTO.TravelCard.CurrencyEntity _currency;
        BrasaRex.DTO.TravelCard.FXRate _thb;
        /// <summary>
        /// Selects the bid or ask rate, the fixed 0.00 THB row and whether the second entry can be
        /// edited.
        /// </summary>
        bool _isSellFlow;

        public ImageSource CcyFlag
        {
            get
            {
                return _ccyFlag;
            }
            set
            {
                _ccyFlag = value;
                this.OnPropertyChanged("CcyFlag");
            }
        }

        public ImageSource THBFlag
        {
            get
            {
                return _thbFlag;
            }
            set
            {
                _thbFlag = value;
                this.OnPropertyChanged("THBFlag");
            }
        }

        public string CcyType
        {
            get
            {
                return _ccyType;
            }
            set
            {
                _ccyType = value;
                this.OnPropertyChanged("CcyType");
            }
        }

        public string THBType
        {
            get
            {
                return _thbType;
            }
            set
            {
                _thbType = value;
                this.OnPropertyChanged("THBType");
            }
        }

        public int CcyDPS
        {
            get
            {
                return _ccyDPS;
            }
            set
            {
                _ccyDPS = value;
                this.OnPropertyChanged("CcyDPS");
            }
        }

        public bool CcyIsTHBCheck
        {
            get
            {
                return _ccyIsTHBCheck;
            }
            set
            {
                _ccyIsTHBCheck = value;
                this.OnPropertyChanged("CcyIsTHBCheck");
            }
        }

        public bool THBIsTHBCheck
        {
            get
            {
                return _thbIsTHBCheck;
            }
            set
            {
                _thbIsTHBCheck = value;
                this.OnPropertyChanged("THBIsTHBCheck");
            }
        }

        public int THBDPS
        {
            get
            {
                return _thbDPS;
            }
            set
            {
                _thbDPS = value;
                this.OnPropertyChanged("THBDPS");
            }
        }

        public string CcyEntry
        {
            get => _ccyEntry;
            set
            {
                try
                {
                    _ccyEntry = value;
                    // When both sides are locked, as right after ClearValue, an edit here unlocks
                    // only THB. THB is then recomputed from this entry, while the THB setter still
                    // sees CcyLock set and does not convert back.
                    if (THBLock && CcyLock)
                    {
                        THBLock = false;
                    }
                    if (!THBLock)
                    {
                        ConvertToTHBAmount();
                        // Next is enabled only when both amounts are positive. For example, 100 at
                        // rate 35 gives 100 and 3,500 and enables it, while an empty entry gives 0
                        // and disables it.
                        if (_thbAmount > 0 && _ccyAmount > 0)
                        {
                            NextButton.IsEnabled = true;
                        }
                        else
                        {
                            NextButton.IsEnabled = false;
                        }
                    }
                    // If the conversion throws, the empty catch below takes over after the field
                    // is already stored, so this notification is skipped.
                    this.OnPropertyChanged("CcyEntry");
                }
                catch (Exception)
                {

                }
                
            }
        }

        public string THBEntry
        {
            get => _thbEntry;
            set
            {
                try
                {
                    _thbEntry = value;
                    // This mirrors CcyEntry: the first edit here after ClearValue unlocks the
                    // foreign side, so the foreign amount is derived from THB and its setter does
                    // not convert back while THBLock stays set.
                    if (THBLock && CcyLock)
                    {
                        CcyLock = false;
                    }
                    if (!CcyLock)
                    {
                        ConvertToCcyAmount();
                        if (_thbAmount > 0 && _ccyAmount > 0)
                        {
                            NextButton.IsEnabled = true;
                        }
                        else
                        {
                            NextButton.IsEnabled = false;
                        }
                    }
                    this.OnPropertyChanged("THBEntry");
                }
                catch (Exception)
                {

                }
                
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                this.OnPropertyChanged("Message");
            }
        }

        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
                this.OnPropertyChanged("Remark");
            }
        }

        public bool CcyLock
        {
            get
            {
                return _ccyLock;
            }
            set
            {
                _ccyLock = value;
                this.OnPropertyChanged("CcyLock");
            }
        }

        public bool THBLock
        {
            get
            {
                return _thbLock;
            }
            set
            {
                _thbLock = value;
                this.OnPropertyChanged("THBLock");
            }
        }

        public Thickness LineOneMargin
        {
            get
            {
                return _rowOneMargin;
            }
            set
            {
                _rowOneMargin = value;
                this.OnPropertyChanged("LineOneMargin");
            }
        }

        public bool RowTwoBG
        {
            get
            {
                return _rowTwoBG;
            }
            set
            {
                _rowTwoBG = value;
                this.OnPropertyChanged("RowTwoBG");
            }
        }

        public bool IsEnableEntryTwo
        {
            get
            {
                return _isEnableEntryTwo;
            }
            set
            {
                _isEnableEntryTwo = value;
                this.OnPropertyChanged("IsEnableEntryTwo");
            }
        }

        public string EntryTwoPlaceHolder
        {
            get
            {
                return _entryTwoPlaceHolder;
            }
            set
            {
                _entryTwoPlaceHolder = value;
                this.OnPropertyChanged("EntryTwoPlaceHolder");
            }
        }

        public decimal Rate
        {
            get
            {
                return _rate;
            }
            set
            {
                _rate = value;
                this.OnPropertyChanged("Rate");
            }
        }

        public SelectionAmountView(AmountViewInterface callback, BrasaRex.DTO.TravelCard.CurrencyEntity currencyEntity, BrasaRex.DTO.TravelCard.FXRate thb, bool isSellFlow = false)
        {
            InitializeComponent();
            // The view is its own binding source, so each setter's OnPropertyChanged updates the
            // XAML bindings directly.
            BindingContext = this;
            NextButton.IsEnabled = false;

            _callback = callback;
            _currency = currencyEntity;
            _thb = thb;
            _isSellFlow = isSellFlow;

            // The sell flow shows THB as a read-only 0.00 row with a background; the buy flow lets
            // the user type THB and shows a placeholder.
            if (isSellFlow)
            {
                LineOneMargin = new Thickness(0, 20, 0, 1);
                RowTwoBG = true;
                IsEnableEntryTwo = false;
                EntryTwoPlaceHolder = string.Empty;
                THBEntry = "0.00";
            }
            else
            {
                LineOneMargin = new Thickness(20, 20, 0, 1);
                RowTwoBG = false;
                IsEnableEntryTwo = true;
                EntryTwoPlaceHolder = BrasaRex.Resources.TravelCardResources.ccy_sell_transfer_placeholder;
            }
            // Runs after the layout properties are set, so Rate is known only from here on.
            SetBindingValue();
        }

        void SetBindingValue()
        {
            // The sell flow uses the bid rate and the buy flow uses the ask rate; Message below
            // shows whichever is chosen.
            Rate = _isSellFlow ? _currency.BidRate : _currency.AskRate;
            CcyIsTHBCheck = !_isSellFlow;
            THBIsTHBCheck = !_isSellFlow;

            // A flag is loaded only when its path is non-empty; otherwise the flag property stays
            // unset.
            if (!_currency.FlagTransferPath.IsNullOrEmpty())
            {
                CcyFlag = ImageSource.FromUri(new Uri(_currency.FlagTransferPath));
            }
            CcyType = _currency.Ccy;
            CcyDPS = _currency.AmountDPS;
            if (!_thb.FlagTransferPath.IsNullOrEmpty())
            {
                THBFlag = ImageSource.FromUri(new Uri(_thb.FlagTransferPath));
            }
            THBType = _thb.Ccy;
            // THB always shows two decimals, while the foreign side uses the currency's AmountDPS.
            THBDPS = 2;

            // Fills the {Currency} and {Rate} placeholders, with the rate formatted to RateDPS
            // digits. For example, 35.1234 shows as 35.12 when RateDPS is 2.
            Message = BrasaRex.Resources.TravelCardResources.ccy_transfer_message.Replace("{Currency}", _currency.Ccy).Replace("{Rate}", string.Format("{0:n" + _currency.RateDPS.ToString() + "}", _rate));
            // The extra remark appears only for JPY and KRW and is cleared for every other
            // currency.
            if (_currency.Ccy == "JPY" || _currency.Ccy == "KRW")
            {
                Remark = BrasaRex.Resources.TravelCardResources.ccy_buy_remark.Replace("{Currency}", _currency.Ccy);
            }
            else
            {
                Remark = string.Empty;
            }
        }

        void ConvertToTHBAmount()
        {
            // A failed parse of null, empty or non-numeric text leaves _ccyAmount at 0. The group
            // separators written by the "n" format are accepted by the default number style.
            decimal.TryParse(CcyEntry, out _ccyAmount);
            decimal thbAmount = _ccyAmount * _rate;
            // An empty entry clears THB. It becomes null when THB is editable, so the placeholder
            // shows, or "0.00" in the sell flow.
            if (CcyEntry.IsNullOrEmptyOrWhiteSpace())
            {
                _thbAmount = 0;
                if (IsEnableEntryTwo)
                {
                    THBEntry = null;
                }
                else
                {
                    THBEntry = "0.00";
                }
                return;
            }
            else if (_thbAmount != thbAmount)
            {
                // Rewriting only on change stops the round trip. For example, 100 at rate 35
                // writes "3,500.00"; its setter computes 3,500 ÷ 35 = 100, which equals
                // _ccyAmount, so nothing more is written.
                _thbAmount = thbAmount;
                THBEntry = string.Format("{0:n" + THBDPS.ToString() + "}", thbAmount);
            }
        }

        void ConvertToCcyAmount()
        {
            decimal.TryParse(THBEntry, out _thbAmount);
            decimal ccyAmount = _thbAmount / _rate;
            // An empty THB entry clears the foreign entry; the check below then compares 0 with 0
            // ÷ rate and writes nothing further.
            if (THBEntry.IsNullOrEmptyOrWhiteSpace())
            {
                _ccyAmount = 0;
                CcyEntry = null;
            }
            
            if (_ccyAmount != ccyAmount)
            {
                _ccyAmount = ccyAmount;
                // The foreign result is rounded for display to the currency's AmountDPS, while
                // _ccyAmount keeps the unrounded quotient.
                CcyEntry = string.Format("{0:n" + CcyDPS.ToString() + "}", ccyAmount);
            }
        }

        public void ClearValue()
        {
            // Locking both sides first means the CcyEntry assignment below unlocks only THB and
            // blanks it. The later THBEntry assignment then does not convert back, because CcyLock
            // is still set.
            CcyLock = true;
            THBLock = true;
            CcyEntry = string.Empty;
            _thbAmount = 0;
            _ccyAmount = 0;
            if (_isSellFlow)
            {
                THBEntry = "0.00";
            }
            else
            {
                THBEntry = string.Empty;
            }
            // Both sides are locked again because the CcyEntry setter above cleared THBLock; the
            // next user edit on either side then picks the driving side.
            CcyLock = true;
            THBLock = true;
        }

        public void NextButton_Clicked(object sender, EventArgs args)
        {
            // Passes both display texts and both parsed amounts; nothing is called when no
            // callback was given.
            _callback?.OnNextButtonClicked(THBEntry, CcyEntry, _thbAmount, _ccyAmount);
        }
    }
}
