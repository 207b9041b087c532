/*
 * Holds the state of an FX alert form: a chosen currency, a chosen account, buy rate and buy
 * amount text, and flags that open or close three lists. The constructor stores the balance and
 * rate responses, sets the defaults (a 500000 buy limit, placeholder account text, the first
 * currency) and binds three commands to toggle methods. Refresh requests the customer's accounts
 * and appends them to AccountList, or shows a server error on the main thread instead.
 * AlertMaxBuyAmt shows the limit alert. The nested AsyncCommand adapts Task-returning delegates to
 * a Xamarin.Forms Command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard.FxAlert
{
    public class FxAlertViewModel : Base.ViewModelBase
    {
        /// <summary>
        /// Ccy is assigned the caller's collection reference in the constructor, so both share one
        /// collection.
        /// </summary>
        public ObservableCollection<CurrencyEntity> Ccy { get; set; }
        public ObservableCollection<AccountEntity> AccountList { get; set; }

        private GetBalanceAndStatusResponseEntity _balanceAndStatus;
        private GetAllRateResponseEntity _allRate;
        /// <summary>
        /// Length limits for rate input (10) and amount input (20), held as decimals and exposed
        /// through RateMaxLength and AmountMaxLength.
        /// </summary>
        private decimal _rateMaxLength = 10;
        private decimal _amountMaxLength = 20;

        private ImageSource _accountImageSource;

        public ImageSource AccountImageSource
        {
            get
            {
                return _accountImageSource;
            }
            set
            {
                _accountImageSource = value;
                OnPropertyChanged("AccountImageSource");
            }
        }

        private bool _isShowLabelSelectedAccount;

        public bool IsShowLabelSelectedAccount
        {
            get
            {
                return _isShowLabelSelectedAccount;
            }
            set
            {
                _isShowLabelSelectedAccount = value;
                OnPropertyChanged("IsShowLabelSelectedAccount");
            }
        }

        private bool _isEnableButtonOk;

        public bool IsEnableButtonOk
        {
            get
            {
                return _isEnableButtonOk;
            }
            set
            {
                _isEnableButtonOk = value;
                OnPropertyChanged("IsEnableButtonOk");
            }
        }

        private bool _isSelectedAccount;

        public bool IsSelectedAccount
        {
            get
            {
                return _isSelectedAccount;
            }
            set
            {
                _isSelectedAccount = value;
                OnPropertyChanged("IsSelectedAccount");
            }
        }

        private string _flagSelected;

        public string FlagSelected
        {
            get
            {
                return _flagSelected;
            }
            set
            {
                _flagSelected = value;
                OnPropertyChanged("FlagSelected");
            }
        }

        private CurrencyEntity _currencySelected;

        public CurrencyEntity CurrencySelected
        {
            get
            {
                return _currencySelected;
            }
            set
            {
                _currencySelected = value;
                OnPropertyChanged("CurrencySelected");
            }
        }

        private AccountEntity _accSelected;

        public AccountEntity AccSelected
        {
            get
            {
                return _accSelected;
            }
            set
            {
                _accSelected = value;
                OnPropertyChanged("AccSelected");
            }
        }

        private string _accNickName;

        public string AccNickName
        {
            get
            {
                return _accNickName;
            }
            set
            {
                _accNickName = value;
                OnPropertyChanged("AccNickName");
            }
        }

        private string _accNoMask;

        public string AccNoMask
        {
            get
            {
                return _accNoMask;
            }
            set
            {
                _accNoMask = value;
                OnPropertyChanged("AccNoMask");
            }
        }

        private string _accNo;

        public string AccNo
        {
            get
            {
                return _accNo;
            }
            set
            {
                _accNo = value;
                OnPropertyChanged("AccNo");
            }
        }

        private string _ccySelected;

        public string CcySelected
        {
            get
            {
                return _ccySelected;
            }
            set
            {
                _ccySelected = value;
                OnPropertyChanged("CcySelected");
            }
        }

        private string _buyRate;

        public string BuyRate
        {
            get
            {
                return _buyRate;
            }
            set
            {
                _buyRate = value;
                OnPropertyChanged("BuyRate");
            }
        }

        private string _buyAmount;

        public string BuyAmount
        {
            get
            {
                return _buyAmount;
            }
            set
            {
                _buyAmount = value;
                OnPropertyChanged("BuyAmount");
            }
        }

        private decimal _maxBuyAmt;

        public decimal MaxBuyAmt
        {
            get
            {
                return _maxBuyAmt;
            }
            set
            {
                _maxBuyAmt = value;
                OnPropertyChanged("MaxBuyAmt");
            }
        }

        public decimal RateMaxLength
        {
            get
            {
                return _rateMaxLength;
            }

            set
            {
                _rateMaxLength = value;
                OnPropertyChanged("RateMaxLength");
            }
        }

        public decimal AmountMaxLength

        {
            get
            {
                return _amountMaxLength;
            }
            set
            {
                _amountMaxLength = value;
                OnPropertyChanged("AmountMaxLength");
            }
        }

        /// <summary>
        /// These are plain auto-properties with no notification of their own; the toggle methods
        /// raise the notification by name after flipping them.
        /// </summary>
        public bool isShowListCurrency { get; set; }
        public bool isShowListDetailAutoBuy { get; set; }
        public bool isShowListAcc { get; set; }

        public ICommand showListCurrencyCommand { get; set; }
        public ICommand showListDetailAutoBuyCommand { get; set; }
        public ICommand showListAccCommand { get; set; }

        /// <summary>
        /// These four flags are private and set only here, so Refresh always takes the branches
        /// where they are false.
        /// </summary>
        bool _includingEWallet = false;
        bool _includingCreditCard = false;
        bool _includingMenuAddAccKCC = false;
        bool _groupTypeCardless = false;

        /// <summary>
        /// The whole body sits in a try whose catch ignores the exception. If Currency is null or
        /// empty, the default-currency lookup throws, so FlagSelected, CcySelected and
        /// CurrencySelected stay unset while the commands have already been created.
        /// </summary>
        public FxAlertViewModel(GetBalanceAndStatusResponseEntity getBalanceAndStatusResponseEntity, GetAllRateResponseEntity getAllRateResponseEntity, ObservableCollection<CurrencyEntity> Currency) : base(null)
        {
            try
            {
                this._balanceAndStatus = getBalanceAndStatusResponseEntity;
                this._allRate = getAllRateResponseEntity;
                // This cap is a fixed value; AlertMaxBuyAmt does not read it and only shows the
                // resource text.
                this.MaxBuyAmt = 500000;
                this.AccNickName = TravelCardResources.fx_alert_select_account;
                this.IsShowLabelSelectedAccount = true;
                this.isShowListCurrency = false;
                this.isShowListAcc = false;
                this.IsEnableButtonOk = false;
                this.Ccy = Currency;

                this.showListCurrencyCommand = new Command(toggleListCurrencyCommand);
                this.showListDetailAutoBuyCommand = new Command(toggleShowListDetailAutoBuyCommand);
                this.showListAccCommand = new Command(toggleShowListAccCommand);

                // Thiết lập giá trị mặc định cho Currency
                CurrencyEntity currencyDefault = Ccy.FirstOrDefault();
                this.FlagSelected = currencyDefault.FlagPath;
                // The label pairs one unit with the currency code, so the code "USD" gives "1
                // USD".
                this.CcySelected = "1 " + currencyDefault.Ccy;
                this.CurrencySelected = currencyDefault;
            }
            catch (Exception e)
            {

            }

        }


        /// <summary>
        /// Each toggle flips its flag and raises a change under the same name, because the flag's
        /// own setter does not.
        /// </summary>
        public void toggleShowListAccCommand()
        {
            this.isShowListAcc = !this.isShowListAcc;
            OnPropertyChanged("isShowListAcc");
        }

        public void toggleListCurrencyCommand()
        {
            this.isShowListCurrency = !this.isShowListCurrency;
            OnPropertyChanged("isShowListCurrency");
        }

        public void toggleShowListDetailAutoBuyCommand()
        {
            this.isShowListDetailAutoBuy = !this.isShowListDetailAutoBuy;
            OnPropertyChanged("isShowListDetailAutoBuy");
        }

        /// <summary>
        /// Loads the accounts once per call. AccountList must already hold a collection, because
        /// each returned account is added to it and nothing here creates one. Calling this twice
        /// appends the same accounts again.
        /// </summary>
        public async Task Refresh()
        {
            // A default CancellationToken can never be cancelled, so these IsCancellationRequested
            // checks never end the method early.
            System.Threading.CancellationToken token = default;
            if (token.IsCancellationRequested) return;

            // The third argument is chosen by flags: 5 when _includingEWallet is set, else 9 when
            // _groupTypeCardless is set, else 6. With the flags as initialized, it is 6.
            AccountList accountListResult = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, _includingEWallet ? 5 : _groupTypeCardless ? 9 : 6, false);
            if (token.IsCancellationRequested) return;


            // 1. Display an error message (if any)
            if (accountListResult != null && accountListResult.IsError())
            {
                // The dialog is queued on the UI thread and not awaited, so Refresh returns before
                // the dialog appears.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    // Stop when cancelled
                    if (token.IsCancellationRequested) return;

                    await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, accountListResult);

                });
                return;
            }

            // This check comes after the error branch, which already excludes null. A null result
            // ends the method quietly, with no dialog.
            if (accountListResult == null) return;

            // 2. Show the account (if any)
            var account = new List<AccountEntity>();

            var list_AcceptedTypes = new List<AccountType> { AccountType.Saving, AccountType.Current, AccountType.eSaving };
            if (_includingEWallet) list_AcceptedTypes.Add(AccountType.EWallet);
            if (_includingCreditCard) list_AcceptedTypes.Add(AccountType.CreditCard);

            // Every account in the response is added, whatever its type.
            foreach (AccountEntity accEntity in accountListResult.Account)
            {

                this.AccountList.Add(accEntity);
            }
            if (_includingMenuAddAccKCC) account.Add(new AccountEntity { AccType = AccountType.KeyinCC, AccGroup = AccountGroup.Owner });
        }

        /// <summary>
        /// Shows the limit alert over the app's main page, with no title and one button. Awaiting
        /// it waits until the user dismisses the alert.
        /// </summary>
        public async Task AlertMaxBuyAmt()
        {
            await Application.Current.MainPage.DisplayAlert(null, TravelCardResources.transfer_amount_limit_alert, TravelCardResources.card_apply_edit_address_confirm);
        }


        /// <summary>
        /// The task is started but not awaited, so Execute returns at the delegate's first await
        /// and the command does not observe exceptions from the task.
        /// </summary>
        public class AsyncCommand : Xamarin.Forms.Command
        {
            public AsyncCommand(Func<Task> execute)
                : base(() => { execute(); })
            { }
            public AsyncCommand(Func<object, Task> execute)
                : base((arg) => { execute(arg); })
            { }
        }
    }
}
