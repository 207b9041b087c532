/*
 * Lets the user set an FX rate alert for a travel card, or, with the auto-buy switch on, an
 * advance buy order funded from a chosen account. The constructor binds an FxAlertViewModel built
 * from the given currencies, or from a fixed sample list in "sim" mode. Rate and amount text
 * handlers undo edits that break the length, decimal-place or dot rules and reformat on unfocus;
 * these handlers, the switch and account selection all end in ValidateEnableButton, which sets
 * vm.IsEnableButtonOk. SetFx_Clicked checks the values again, then SendRequest asks for
 * confirmation, calls one of two connection methods and on success opens the OTP page.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard.FxAlert;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Threading.Tasks;
using BrasaRex.Views.Cards;
using BrasaRex.Views.TravelCard.CheckingProgress;
using BrasaRex.Views.TravelCard.ListFxRateAlert;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    public partial class FxAlertMainPage : DisableDarkModePage
    {
        View FromAccountSelectionView;
        GetBalanceAndStatusResponseEntity balanceAndStatusResponseEntity;
        public object FromAccount { get; set; }
        private FxAlertViewModel vm;
        /// <summary>
        /// Static, so it is read from PrinoMex.Current once, when the class is first used; it sets
        /// the upper bound of decimal places in the patterns below.
        /// </summary>
        static string rateDps = PrinoMex.Current.TravelCardRateDps.ToString();
        string PatternFirstDot = @"^\.\d{1,3}";
        /// <summary>
        /// Digits, a dot, then 2 to rateDps decimals; if rateDps were 4, "1.23" and "1.2345" match
        /// but "1.2" and "12" do not.
        /// </summary>
        string PatternDefault = @"^\d+\.\d{2," + rateDps + @"}$";
        /// <summary>
        /// Matches two or more dots in a row anywhere, as in "1..5".
        /// </summary>
        string PatternNoneDigit = @"(\.{2,})";
        /// <summary>
        /// Matches a second dot after fraction digits, as in "1.2." or "1.2.3".
        /// </summary>
        string PatternNoneFormatter = @"\d+\.\d+\.+";
        /// <summary>
        /// Matches rateDps or more decimals; it is tested only after PatternDefault has failed, so
        /// in practice it means more than rateDps decimals.
        /// </summary>
        string PatternLimitRange = @"^\d+\.\d{" + rateDps + @",}$";
        /// <summary>
        /// Static and shared by all instances; each constructor overwrites it.
        /// </summary>
        static ObservableCollection<CurrencyEntity> _Currency { get; set; }

        private string _cardNo;
        /// <summary>
        /// Set true in the constructor, so the check in PrepareFromAccountSelectionView always
        /// finds it already true.
        /// </summary>
        private bool _curtainRemoved = false;


        /// <summary>
        /// Parsed copies of vm.BuyRate and vm.BuyAmount, rewritten by ValidateEnableButton and
        /// SetFx_Clicked; a failed TryParse leaves them at 0.
        /// </summary>
        private decimal _buyRate = 0;
        private decimal _buyAmount = 0;


        public FxAlertMainPage(string cardNo, ObservableCollection<CurrencyEntity> Currency)
        {
            // In "sim" mode the Currency argument is ignored and three sample entries are used
            // instead.
            if (PrinoMex.Current.Mode == "sim")
            {
                var Currencys = new ObservableCollection<CurrencyEntity>();
                var cc1 = new CurrencyEntity
                {
                    Ccy = "JYP",
                    BidRate = 30,
                    FlagPath = "https://stroembikes.com/wp-content/uploads/flags/us-flag-250.png",
                    Balance = 0
                };
                var cc2 = new CurrencyEntity
                {
                    Ccy = "USD",
                    BidRate = 30,
                    FlagPath = "https://stroembikes.com/wp-content/uploads/flags/us-flag-250.png",
                    Balance = 0
                };
                var cc3 = new CurrencyEntity
                {
                    Ccy = "AUD",
                    BidRate = 30,
                    FlagPath = "https://stroembikes.com/wp-content/uploads/flags/us-flag-250.png",
                    Balance = 0
                };
                Currencys.Add(cc1);
                Currencys.Add(cc2);
                Currencys.Add(cc3);
                _Currency = Currencys;

                vm = new FxAlertViewModel(null, null, Currencys);
            }
            else
            {
                vm = new FxAlertViewModel(null, null, Currency);
                _Currency = Currency;
            }

            BindingContext = vm;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this._curtainRemoved = true;
            this._cardNo = cardNo;
          
            // lvCurrency exists only after InitializeComponent, so the list selection is synced to
            // the view model last.
            lvCurrency.SelectedItem = vm.CurrencySelected;
        }

        /// <summary>
        /// Rules are checked in order and the first one broken puts OldTextValue back into
        /// vm.BuyRate; text that passes or breaks none of them, such as "12" or "1." while typing,
        /// is kept.
        /// </summary>
        public void HandleBuyRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            try {
                var NewValues = e.NewTextValue.Split('.');
                

                decimal buyRate;
                decimal.TryParse(e.NewTextValue, out buyRate);
                // Compares the width of the value formatted with N4 (group separators, four
                // decimals) to vm.RateMaxLength; 12345.6 becomes "12,345.6000", 11 characters,
                // under comma grouping, and text that won't parse counts as "0.0000".
                if ((decimal)(string.Format("{0:N4}", buyRate)).Length > vm.RateMaxLength)
                {
                    vm.BuyRate = e.OldTextValue;
                }

                else if (NewValues != null && NewValues.Length == 2 && NewValues[1].Length > 4)
                {
                    // More than four fraction digits, e.g. "1.23456" splits into "1" and "23456".
                    vm.BuyRate = e.OldTextValue;
                }

               
                else if (!Regex.IsMatch(e.NewTextValue, PatternDefault, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                {
                    // Reached only when the text fails PatternDefault; "1..2" is undone here and
                    // "1.2.3" by the next check.
                    if (Regex.IsMatch(e.NewTextValue, PatternNoneDigit, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        vm.BuyRate = e.OldTextValue;
                    }
                    else if (Regex.IsMatch(e.NewTextValue, PatternNoneFormatter, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        vm.BuyRate = e.OldTextValue;
                    }
                    else if (Regex.IsMatch(e.NewTextValue, PatternLimitRange, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        vm.BuyRate = e.OldTextValue;
                    }
                }



                // Runs even when the edit was undone, so the button always reflects the current
                // value.
                ValidateEnableButton();

            }
            catch (Exception) {


            }
        }
        
        public void HandleCurrency_Unfocused(object sender, FocusEventArgs e)
        {
            decimal buyRate;
            if (decimal.TryParse(vm.BuyRate, out buyRate))
            {
                // Pads the rate to four decimals, e.g. "1.5" becomes "1.5000"; group separators
                // may be added, which decimal.TryParse with its default number style still accepts
                // later.
                string FormatterDps = string.Format("{0:N4}", buyRate);

                vm.BuyRate = FormatterDps;
            }

            ValidateEnableButton();


        }

        /// <summary>
        /// Same scheme as the rate handler, but with N2, vm.AmountMaxLength and at most two
        /// fraction digits; the dot checks use the same patterns.
        /// </summary>
        public void HandleBuyAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var NewValues = e.NewTextValue.Split('.');


                decimal buyAmount;
                decimal.TryParse(e.NewTextValue, out buyAmount);
                if ((decimal)(string.Format("{0:N2}", buyAmount)).Length > vm.AmountMaxLength)
                {
                    vm.BuyAmount = e.OldTextValue;
                }

                else if (NewValues != null && NewValues.Length == 2 && NewValues[1].Length > 2)
                {
                    // More than two fraction digits, e.g. "10.555".
                    vm.BuyAmount = e.OldTextValue;
                }


                else if (!Regex.IsMatch(e.NewTextValue, PatternDefault, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                {
                    if (Regex.IsMatch(e.NewTextValue, PatternNoneDigit, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        vm.BuyAmount = e.OldTextValue;
                    }
                    else if (Regex.IsMatch(e.NewTextValue, PatternNoneFormatter, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        vm.BuyAmount = e.OldTextValue;
                    }
                    else if (Regex.IsMatch(e.NewTextValue, PatternLimitRange, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        vm.BuyAmount = e.OldTextValue;
                    }
                }



                ValidateEnableButton();

            }
            catch (Exception)
            {


            }
        }
        public void HandleBuyAmount_Unfocused(object sender, FocusEventArgs e)
        {
            decimal buyAmount;
            if (decimal.TryParse(vm.BuyAmount, out buyAmount))
            {
                // Pads the amount to two decimals, e.g. "7" becomes "7.00".
                string FormatterDps = string.Format("{0:N2}", buyAmount);

                vm.BuyAmount = FormatterDps;
            }

            ValidateEnableButton();


        }

        /// <summary>
        /// Flipping the auto-buy switch either way clears the amount and returns the account area
        /// to its unselected state with the placeholder name.
        /// </summary>
        private void Handle_Toggled(object sender, ToggledEventArgs e)
        {

            

            vm.BuyAmount = string.Empty;
            vm.AccNickName = BrasaRex.Resources.TravelCardResources.fx_alert_select_account;
            vm.AccNo = null;
            vm.AccNoMask = null;
            vm.AccountImageSource = null;
            vm.IsSelectedAccount = false;
            vm.IsShowLabelSelectedAccount = true;

            // Same margin and hidden end line that OnFromAccountSelected uses for the closed
            // account list.
            AccountStartLine.Margin = new Thickness(21, 17, 0, 0);
            AccountEndLine.IsVisible = false;


            // Closes the account list if it is open, so it doesn't stay open over the reset
            // fields.
            if (vm.isShowListAcc)
            {
                vm.toggleShowListAccCommand();
            }

            ValidateEnableButton();


        }

        /// <summary>
        /// With auto-buy on, the button needs an amount above 0, a non-empty account number and a
        /// rate above 0; with it off, only a rate above 0. For example, auto-buy on with amount 100
        /// and rate 0 falls through to false.
        /// </summary>
        private void ValidateEnableButton()
        {
            decimal.TryParse(vm.BuyRate, out _buyRate);
            decimal.TryParse(vm.BuyAmount, out _buyAmount);

            if (swShowListDetailAutoBuy.IsToggled && _buyAmount > 0)
            {
                 if (!string.IsNullOrEmpty(vm?.AccNo) && _buyRate > 0)
                {
                    vm.IsEnableButtonOk = true;
                    return;
                } 
            }
            else
            {
                if (!swShowListDetailAutoBuy.IsToggled && _buyRate > 0)
                {
                    vm.IsEnableButtonOk = true;
                    return;

                }
            }
            

            vm.IsEnableButtonOk = false;
            return;


        }
        private void Handle_ItemTappedShowAcc(object sender, EventArgs e)
        {
            // Each tap flips the list between open and closed, moving the start line in by 21 when
            // closed.
            var vnext = !AccountEndLine.IsVisible;
            AccountEndLine.IsVisible = vnext;

            AccountStartLine.Margin = vnext ? new Thickness(0, 17, 0, 0) : new Thickness(21, 17, 0, 0);
            PrepareFromAccountSelectionView();
            vm.toggleShowListAccCommand();

        }
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selectedCurrency = e.Item as CurrencyEntity;

            vm.toggleListCurrencyCommand();

            vm.FlagSelected = selectedCurrency.FlagPath;

            // The "1 " prefix is part of the stored value: SendRequest takes the currency code
            // back with Split(' ')[1].
            vm.CcySelected = "1 " + selectedCurrency.Ccy;

           

        }

        private void Handle_AccItemTapped(object sender, ItemTappedEventArgs e)
        {
            try {
                var selectedAccount = e.Item as AccountEntity;

                vm.AccSelected = selectedAccount;

                vm.AccNickName = selectedAccount.AccNickName;

                vm.AccNo = selectedAccount.AccNo;
            }
            catch (Exception) {
                
                    }
        }

   
   

        /// <summary>
        /// Creates the account selection overlay once; later calls do nothing, so the same view and
        /// its loaded state are reused each time the list opens.
        /// </summary>
        void PrepareFromAccountSelectionView()
        {
            if (FromAccountSelectionView == null)
            {
                FromAccountSelectionView = new FxFromAccountSelectionView
                (
                    new FromAccountSelectionViewCallback(this), false, false, false, false, false, true

                );
                if (!_curtainRemoved)
                {
                    _curtainRemoved = true;
                }


                // Added over the whole page, sized proportionally to the full layout.
                PageLayout.Children.Add(FromAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                if (FromAccountSelectionView is IAccountSelectionView)
                {
                    ((IAccountSelectionView)FromAccountSelectionView).OnAccountSelectionLoading();
                }

            }
        }

        /// <summary>
        /// Parses the fields again instead of trusting the button state. With auto-buy on, an
        /// amount above vm.MaxBuyAmt only shows the limit alert, e.g. 6000 against a limit of 5000;
        /// with it off, a rate above 0 is enough.
        /// </summary>
        public async void SetFx_Clicked(object sender, EventArgs e)
        {
            decimal.TryParse(vm.BuyRate, out _buyRate);
            decimal.TryParse(vm.BuyAmount, out _buyAmount);

            if (swShowListDetailAutoBuy.IsToggled)
            {
                if (!string.IsNullOrEmpty(vm?.AccNo) && _buyAmount > 0 && _buyRate > 0)
                {
                    if (_buyAmount > vm.MaxBuyAmt)
                    {
                        await vm.AlertMaxBuyAmt();
                    }
                    else
                    {
                        SendRequest();
                    }
                    return;
                }
                return;
            }

            if (_buyRate > 0)
            {
                SendRequest();
            }
            
        }
        public async void SendRequest()
        {
            ResultEntity result;

            string fx_alert_turn_on_;
            string fx_alert_turn_on_automatic_;
            string Alertstr;

            fx_alert_turn_on_ = BrasaRex.Resources.TravelCardResources.fx_alert_turn_on_3;
            fx_alert_turn_on_automatic_ = BrasaRex.Resources.TravelCardResources.fx_alert_turn_on_automatic_2;
            // The confirmation text depends on whether auto-buy is on; declining it sends nothing.
            Alertstr = swShowListDetailAutoBuy.IsToggled ? fx_alert_turn_on_automatic_ : fx_alert_turn_on_;

            string card_apply_edit_address_confirm = BrasaRex.Resources.TravelCardResources.card_apply_edit_address_confirm;

            string card_apply_cancel = BrasaRex.Resources.TravelCardResources.card_apply_cancel;


            var answer = await Application.Current.MainPage.DisplayAlert("",
                  Alertstr, card_apply_edit_address_confirm, card_apply_cancel);

            if (answer)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    var CustId = PrinoMex.Current?.CustomerProfile?.CustomerID;

                    // An empty amount becomes 0, which is what a plain alert sends; decimal.Parse
                    // on the rate throws if it won't parse, and the catch below ends the request.
                    var BuyAmount = ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.BuyAmount) ? 0 : decimal.Parse(vm.BuyAmount);
                    var BuyRate = decimal.Parse(vm.BuyRate);

                    // Both entities are built but only one is sent: the plain alert has no account
                    // and IsAutoBuy false, the auto-buy one carries vm.AccNo.
                    var fxRateAdvanceBuySetAlert_Entity = new FXRateAdvanceBuyEntity
                    {
                         AdvanceFxId = 1,
                          CustId = CustId,
                          CardNumber = this._cardNo,
                          CasaAccount = null,
                          Ccy = vm.CcySelected.Split(' ')[1],
                          BuyAmount = BuyAmount,
                          BuyRate = BuyRate,
                          IsAutoBuy = false,
                          IsDel = false
                    };
                    
                    var fxRateAdvanceBuyAutoBuy_Entity = new FXRateAdvanceBuyEntity
                    {
                         AdvanceFxId = 1,
                          CustId = CustId,
                          CardNumber = this._cardNo,
                          CasaAccount = vm.AccNo,
                          Ccy = vm.CcySelected.Split(' ')[1],
                          BuyAmount = BuyAmount,
                          BuyRate = BuyRate,
                          IsAutoBuy = true,
                          IsDel = false
                    };


                    if (swShowListDetailAutoBuy.IsToggled)
                    {
                        result = await PrinoMex.Current.Connection.PreSetAdvanceBuy(fxRateAdvanceBuyAutoBuy_Entity, ActivityType.AdvanceBuyingOrder);
                    }
                    else
                    {
                        result = await PrinoMex.Current.Connection.PreSetAlertFxRate(fxRateAdvanceBuySetAlert_Entity, ActivityType.AdvanceBuyingOrder);

                    }
                    
                    // Success needs a non-null result with no error and Result true; ResultValue
                    // is then handed to the OTP page.
                    if (result != null && !result.IsError() && result.Result)
                    {

                        PrinoMex.Current.IsHistory = false;
                        if (result.Result)
                        {
                            var transaction = new TransactionEntity();
                            // The OTP callback gets the switch state and card number so the step
                            // after OTP knows which kind of request was confirmed.
                            var otpCallback = new MyOTPCallback(transaction, swShowListDetailAutoBuy.IsToggled, _cardNo);
                            var page = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPPage_header_page, result.ResultValue, otpCallback, SyrorelOTPBox.OTPFlow.Normal, null, null, false, false, false);

                            // Navigation is queued on the main thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithTabBar(this, page);
                                return;
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                                return;
                            });
                        }
                        return;

                    }
                    else
                    {
                        // Also reached when result is null, so ShowErrorDialog receives whatever
                        // result holds.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                            return;
                        });
                    }
                    return;
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs after every path that showed the waiting sign, including the returns
                    // and exceptions above.
                    FullWaitingSign.RemoveWaitingSign(this);

                }
            }
        }

        /// <summary>
        /// Fills the view model from the chosen account, masks its number, closes the list and
        /// restores the closed-list layout before checking the button again.
        /// </summary>
        public async Task OnFromAccountSelected(object account)
        {
            this.FromAccount = account;
            var result = account as AccountEntity;
            vm.AccNickName = AccountUtils.GetDisplayAccountNickName(account as AccountEntity);
            vm.AccNo = result.AccNo;
            vm.AccNoMask = AccountUtils.GetTypeMaskAccount(result.AccNo);
            vm.AccountImageSource = AccountUtils.GetCircleAccountImage(result);


            vm.IsSelectedAccount = true;
            // The placeholder label shows only while no account is selected.
            vm.IsShowLabelSelectedAccount = !vm.IsSelectedAccount;

            vm.toggleShowListAccCommand();

            AccountStartLine.Margin = new Thickness(21, 17, 0, 0);
            AccountEndLine.IsVisible = false;

            ValidateEnableButton();

        }

        public void CancelFx_Clicked(object sender, EventArgs e)
        {
            try {
                // Leaves the page by removing it from the navigation stack rather than popping it.
                this.Navigation.RemovePage(this);
            }
            catch (Exception) { }
        }
    }
}
