/*
 * Lets the user choose how much to pay toward an account (full, minimum or a custom amount) and
 * then opens a transfer page to carry out the payment. The constructor stores the target and
 * optional source accounts, then builds the selectable amount rows and the transaction header:
 * three rows for a credit card, two otherwise. When the page appears, a background load fetches
 * the account list if no source account was given, and the biller for credit cards. It then picks
 * a default source account and sets a flag so the load runs once. Selecting a row clears the
 * others and enables submit, which picks an amount and a starting state and pushes the transfer
 * page, with UI work sent to the main thread.
 */
using BrasaRex.DTO;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard
{

    public partial class PaymentSelectAmountPage : ContentPage
    {
        /// <summary>
        /// Shared service connection taken from the current instance when the page is created, and
        /// used by the background load for the account and biller inquiries.
        /// </summary>
        SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        /// <summary>
        /// ToAccount is the account being paid and is required, because almost every method reads
        /// its AccType without a null check; FromAccount may be null until LoadFormData picks a
        /// default; biller is filled only for credit cards.
        /// </summary>
        private AccountEntity ToAccount;
        private AccountEntity FromAccount;
        private BillerEntity biller;

        /// <summary>
        /// Set only after a successful load so that OnAppearing does not fetch again when the page
        /// reappears, for example after returning from the pushed transfer page.
        /// </summary>
        private bool intialform = false;

        /// <summary>
        /// Bound through BindingContext = this; the setter raises PropertyChanged by name, so the
        /// string must match the property for the XAML binding to refresh.
        /// </summary>
        bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get { return this._isIndicatorRunning; }
            set
            {
                this._isIndicatorRunning = value;
                this.OnPropertyChanged("IsIndicatorRunning");
            }
        }

        /// <summary>
        /// Starts false in BeforeInitialForm and becomes true once any amount row raises
        /// SelectedChanged; nothing in this page sets it back to false.
        /// </summary>
        bool _isEnableButton;
        public bool IsEnableButton
        {
            get { return this._isEnableButton; }
            set
            {
                this._isEnableButton = value;
                this.OnPropertyChanged("IsEnableButton");
            }
        }

        /// <summary>
        /// fullAmount stays null for non-credit-card accounts, which is why the selection handlers
        /// null-check it while minimumAmount and enterAmount are always created.
        /// </summary>
        SelectionAmountRow fullAmount;
        SelectionAmountRow minimumAmount;
        SelectionAmountRow enterAmount;

        /// <summary>
        /// BeforeInitialForm must run before InitializeComponent so the indicator and button
        /// bindings already hold their starting values, and AfterInitialForm runs after it because
        /// it uses the XAML elements MainContentList and TxnHeader.
        /// </summary>
        public PaymentSelectAmountPage(AccountEntity _creditCard, AccountEntity _frAcc)
        {
            BeforeInitialForm(_creditCard, _frAcc);
            InitializeComponent();
            AfterInitialForm();
        }

        /// <summary>
        /// Pops the topmost modal page and returns the task that completes with the popped page.
        /// </summary>
        Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }

        /// <summary>
        /// Builds the amount rows and fills the header from ToAccount and FromAccount, and hides
        /// the navigation bar; any exception is swallowed, which can leave the page with no rows.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;

                // Non-credit-card targets offer only minimum and custom amounts, and use the
                // generic account image and display nickname for the header.
                if (ToAccount.AccType != AccountType.CreditCard)
                {
                    minimumAmount = new SelectionAmountRow(SelectionAmountRow.AmountType.Minimum_Amount, ToAccount.MinimumPayment);
                    minimumAmount.SelectedChanged += MinimumAmount_SelectedChanged;

                    enterAmount = new SelectionAmountRow(SelectionAmountRow.AmountType.Enter_Amount, null);
                    enterAmount.SelectedChanged += EnterAmount_SelectedChanged;

                    MainContentList.Children.Add(minimumAmount);
                    MainContentList.Children.Add(enterAmount);

                    TxnHeader.ToAccountImageSource = Services.AccountUtils.GetCircleAccountImage(ToAccount);
                    TxnHeader.ToAccountDetailText = Services.AccountUtils.GetTypeMaskAccount(ToAccount.AccNo);
                    TxnHeader.ToAccountText = Services.AccountUtils.GetDisplayAccountNickName(ToAccount);

                    // The source side always starts with a bank image chosen by a fixed code; the
                    // detail and name text are set here only when a source account was passed in,
                    // otherwise LoadFormData fills them later.
                    TxnHeader.FromAccountImageSource = Services.AccountUtils.GetCircleBankImageSource("025");
                    if (FromAccount != null)
                    {
                        TxnHeader.FromAccountDetailText = Services.AccountUtils.GetTypeMaskAccount(FromAccount.AccNo);
                        TxnHeader.FromAccountText = FromAccount.AccNickName.GetValueOrDefault(Services.AccountUtils.GetDisplayAccountType(FromAccount));
                    }
                }
                else
                {
                    // The full-amount row shows OutstandingBalance when present and falls back to
                    // AvailBal, so a card with no outstanding figure shows its available balance
                    // instead.
                    fullAmount = new SelectionAmountRow(SelectionAmountRow.AmountType.Full_Amount, ToAccount.OutstandingBalance != null ? ToAccount.OutstandingBalance : ToAccount.AvailBal);
                    fullAmount.SelectedChanged += FullAmount_SelectedChanged;

                    minimumAmount = new SelectionAmountRow(SelectionAmountRow.AmountType.Minimum_Amount, ToAccount.MinimumPayment);
                    minimumAmount.SelectedChanged += MinimumAmount_SelectedChanged;

                    enterAmount = new SelectionAmountRow(SelectionAmountRow.AmountType.Enter_Amount, null);
                    enterAmount.SelectedChanged += EnterAmount_SelectedChanged;

                    MainContentList.Children.Add(fullAmount);
                    MainContentList.Children.Add(minimumAmount);
                    MainContentList.Children.Add(enterAmount);

                    TxnHeader.ToAccountDefaultImageSource = Services.AccountUtils.GetCircleAccountCreditCardImage(ToAccount, isDefaultImage: true);
                    TxnHeader.ToAccountImageSource = Services.AccountUtils.GetCircleAccountCreditCardImage(ToAccount);
                    TxnHeader.ToAccountDetailText = Services.AccountUtils.GetTypeMaskAccount(ToAccount.AccNo);
                    // Display name falls back in order: nickname, then account name, then the raw
                    // account number.
                    TxnHeader.ToAccountText = ToAccount.AccNickName.GetValueOrDefault(ToAccount.AccName.GetValueOrDefault(ToAccount.AccNo));

                    TxnHeader.FromAccountImageSource = Services.AccountUtils.GetCircleBankImageSource("025");
                    if (FromAccount != null)
                    {
                        TxnHeader.FromAccountDetailText = Services.AccountUtils.GetTypeMaskAccount(FromAccount.AccNo);
                        TxnHeader.FromAccountText = FromAccount.AccNickName.GetValueOrDefault(Services.AccountUtils.GetDisplayAccountType(FromAccount));
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stores both accounts and sets the busy indicator on and the submit button off, so the
        /// spinner shows until the background load clears it.
        /// </summary>
        private void BeforeInitialForm(AccountEntity _account, AccountEntity _frAcc)
        {
            try
            {
                ToAccount = _account;
                FromAccount = _frAcc;

                this.IsIndicatorRunning = true;
                this.IsEnableButton = false;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The three selection handlers make the rows act as a single-choice group: each enables
        /// submit and clears the other rows, skipping fullAmount when it was never created.
        /// </summary>
        private void EnterAmount_SelectedChanged(object sender, EventArgs e)
        {
            this.IsEnableButton = true;

            if (fullAmount != null)
            {
                fullAmount.IsSelected = false;
            }

            minimumAmount.IsSelected = false;
        }

        private void MinimumAmount_SelectedChanged(object sender, EventArgs e)
        {
            this.IsEnableButton = true;

            if (fullAmount != null)
            {
                fullAmount.IsSelected = false;
            }

            enterAmount.IsSelected = false;
        }

        /// <summary>
        /// Reached only for credit cards, the only case where fullAmount exists, so minimumAmount
        /// and enterAmount are always non-null here.
        /// </summary>
        private void FullAmount_SelectedChanged(object sender, EventArgs e)
        {
            this.IsEnableButton = true;

            minimumAmount.IsSelected = false;
            enterAmount.IsSelected = false;
        }

        /// <summary>
        /// Runs off the UI thread from OnAppearing, so every change to bound or XAML state inside
        /// it is sent through Device.BeginInvokeOnMainThread. Exceptions only stop the spinner, and
        /// intialform stays false, so the load runs again on the next appearance.
        /// </summary>
        private async Task LoadFormData()
        {
            try
            {
                AccountList accounts = null;
                biller = null;

                var _tasks = new System.Collections.Generic.List<Task>();

                bool issuccess = true;

                if (FromAccount == null)
                {
                    // Awaiting StartNew waits only until the async lambda hands back its inner
                    // task, so the account inquiry and the biller inquiry can run at the same
                    // time; the list holds those inner tasks.
                    _tasks.Add(await Task.Factory.StartNew(async () =>
                    {
                        accounts = await connection.ListAccountInquiryByAccType(null);

                    }));
                }

                // this.biller was just set to null, so the second condition always holds and the
                // biller is fetched for every credit card.
                if (ToAccount.AccType == AccountType.CreditCard && this.biller == null)
                {
                    _tasks.Add(await Task.Factory.StartNew(async () =>
                    {
                        this.biller = await connection.GetBillerByBillerCode(ToAccount.BillerCode);
                    }));
                }

                // Blocks this background thread until both inner inquiry tasks finish, so accounts
                // and biller are assigned before the checks below read them.
                Task.WaitAll(_tasks.ToArray());

                // Fails when a source account was needed but the inquiry returned no list or an
                // empty one, or when a credit card has no biller; the first queued alert then
                // shows and pops the page.
                if ((FromAccount == null && (accounts == null || accounts.Account == null || accounts.Account.Count == 0)) || (biller == null && ToAccount.AccType == AccountType.CreditCard))
                {
                    issuccess = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(null, BrasaRex.Resources.TransferResources.transfer_error_no_account, BrasaRex.Resources.StringResources.button_ok);
                        await Navigation.PopAsync(true);
                    });

                    // A second, more specific alert is queued after the generic one: the
                    // missing-biller message takes priority when both conditions hold.
                    if (this.biller == null && ToAccount.AccType == AccountType.CreditCard)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(null, BrasaRex.Resources.CreditCardResources.creditcard_paybill_no_biller, BrasaRex.Resources.StringResources.button_ok);
                        });
                    } 
                    else if (FromAccount == null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(null, BrasaRex.Resources.TransferResources.transfer_error_no_account, BrasaRex.Resources.StringResources.button_ok);
                        });
                    }
                }
                else if (FromAccount != null && FromAccount.IsError())
                {
                    issuccess = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Services.ErrorUtils.ShowErrorDialog(this, FromAccount);
                    });
                }
                else if (this.biller != null && this.biller.IsError())
                {
                    issuccess = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Services.ErrorUtils.ShowErrorDialog(this, this.biller);
                    });
                }

                // Applies to any loaded biller, even on the failure paths above: Ref1 carries the
                // card number and the credit card image flag is set for the transfer page.
                if (this.biller != null)
                {
                    this.biller.Ref1 = ToAccount?.AccNo;
                    this.biller.UseImageCreditCard = true;
                }

                if (issuccess)
                {
                    // Marks the load as done so later appearances skip it; this is set only when
                    // none of the error branches above ran.
                    intialform = true;

                    if (FromAccount == null && accounts != null && accounts.Account != null && accounts.Account.Count > 0)
                    {
                        // Default source choice: the first account flagged primary; an unset
                        // PrimaryAcc counts as false.
                        FromAccount = accounts.Account.Find(item => { return item.PrimaryAcc.GetValueOrDefault(false); });

                        if (FromAccount == null)
                        {
                            // With no primary account, falls back to the first account whose type
                            // is one of the four listed deposit types, in list order.
                            FromAccount = accounts.Account.Find(item => { return item.AccType == AccountType.Saving
                                || item.AccType == AccountType.eSaving
                                || item.AccType == AccountType.Current
                                || item.AccType == AccountType.DSaving; });
                        }
                    }

                    if (FromAccount != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TxnHeader.FromAccountDetailText = Services.AccountUtils.GetTypeMaskAccount(FromAccount.AccNo);
                            TxnHeader.FromAccountText = FromAccount.AccNickName.GetValueOrDefault(Services.AccountUtils.GetDisplayAccountType(FromAccount));
                        });
                    }

                    // Copies the target's outstanding balance onto the source account;
                    // NextStateFlow later passes it to the bill payment callback.
                    FromAccount.OutstandingBalance = ToAccount.OutstandingBalance;

                    // Refreshes the target images with the credit card image helper, after the
                    // biller and accounts are in place; this runs for every successful load,
                    // whatever ToAccount's type.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TxnHeader.ToAccountDefaultImageSource = Services.AccountUtils.GetCircleAccountCreditCardImage(ToAccount, isDefaultImage: true);
                        TxnHeader.ToAccountImageSource = Services.AccountUtils.GetCircleAccountCreditCardImage(ToAccount);
                    });
                }

                // Stops the spinner whether or not the load succeeded; IsEnableButton is left
                // unchanged, so submit stays disabled until a row is picked.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsIndicatorRunning = false;
                });
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsIndicatorRunning = false;
                });
            }
        }

        /// <summary>
        /// Starts the load on a thread-pool thread so the page shows at once; the intialform check
        /// runs inside that task.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Task.Run(async () =>
            {
                if (!intialform)
                {
                    await LoadFormData();
                }
            });
        }

        /// <summary>
        /// Fire-and-forget: the click returns at once and NextStateFlow runs on a background
        /// thread, doing its own main-thread dispatch.
        /// </summary>
        protected void Submit_Clicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                await NextStateFlow();
            });
        }

        /// <summary>
        /// The returned task is not awaited, so the handler returns before the pop finishes.
        /// </summary>
        protected void Back_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync(true);
        }

        /// <summary>
        /// Opens the transfer page in source-account selection mode, so the user can change the
        /// paying account while the current amount is carried along.
        /// </summary>
        protected async void FromAccountImage_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (ToAccount.AccType != AccountType.CreditCard)
                {
                    var _amount = ToAccount.MinimumPayment;
                    Transfer.TransferPage.TransferPageState state = Transfer.TransferPage.TransferPageState.SelectFromAccount;
                    var pageTxn = new Transfer.TransferPage(BrasaRex.Resources.TransferResources.transfer_own_accounts, BrasaRex.Resources.StringResources.button_back
                        , FromAccount, ToAccount
                        , _amount.ToDisplayAmount()
                        , new Transfer.OwnAccountTransferPageCallback(true, true)
                        , state, state);

                    await Navigation.PushAsync(pageTxn);
                }
                else
                {
                    decimal? _amount = ToAccount.MinimumPayment;
                    Transfer.TransferPage.TransferPageState state = Transfer.TransferPage.TransferPageState.SelectFromAccount;
                    // Later checks override earlier ones when more than one row is selected; with
                    // none selected the amount stays MinimumPayment. Choosing the custom row also
                    // passes MinimumPayment here.
                    if (fullAmount.IsSelected)
                    {
                        _amount = ToAccount.CreditUse;
                    }
                    if (minimumAmount.IsSelected)
                    {
                        _amount = ToAccount.MinimumPayment;
                    }
                    if (enterAmount.IsSelected)
                    {
                        _amount = ToAccount.MinimumPayment;
                    }

                    var pageTxn = new Transfer.TransferPage(BrasaRex.Resources.TransferResources.transfer_pay_a_bill, BrasaRex.Resources.StringResources.button_back
                        , FromAccount, biller
                        , _amount.ToDisplayAmount()
                        , new Transfer.BillPaymentTransferPageCallback()
                        , state, state);

                    await Navigation.PushAsync(pageTxn);
                }
            }
            catch (Exception)
            {

            }
        }

        protected void ToAccountImage_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns a completed task; all work runs synchronously on the calling background thread,
        /// and UI changes and navigation are queued to the main thread.
        /// </summary>
        private Task NextStateFlow()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsIndicatorRunning = true;
                });

                // Without a biller, a credit card payment cannot go ahead, so only the alert is
                // shown and no page is pushed.
                if (this.biller == null && ToAccount.AccType == AccountType.CreditCard)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(null, BrasaRex.Resources.CreditCardResources.creditcard_paybill_no_biller, BrasaRex.Resources.StringResources.button_ok);
                    });
                }
                else if (ToAccount.AccType != AccountType.CreditCard)
                {
                    // Own-account transfer: the minimum row opens a Preview of MinimumPayment, and
                    // the custom row opens the EnterAmount state with no amount. With no row
                    // selected, it previews MinimumPayment.
                    decimal? _amount = ToAccount.MinimumPayment;
                    Transfer.TransferPage.TransferPageState state = Transfer.TransferPage.TransferPageState.Preview;
                    if (minimumAmount.IsSelected)
                    {
                        state = Transfer.TransferPage.TransferPageState.Preview;
                        _amount = ToAccount.MinimumPayment;
                    }
                    if (enterAmount.IsSelected)
                    {
                        state = Transfer.TransferPage.TransferPageState.EnterAmount;
                        _amount = null;
                    }

                    var pageTxn = new Transfer.TransferPage(BrasaRex.Resources.TransferResources.transfer_own_accounts, BrasaRex.Resources.StringResources.button_back
                        , FromAccount, ToAccount
                        , _amount.ToDisplayAmount()
                        , new Transfer.OwnAccountTransferPageCallback(true, true)
                        , state, state);
                    // Set on the transfer page so the source account can still be changed from its
                    // Preview or EnterAmount state.
                    pageTxn.ForceAllowChangeFromAccount = true;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushAsync(pageTxn);
                    });
                }
                else
                {
                    // Bill payment: the full row pays CreditUse, the minimum row pays
                    // MinimumPayment, and the custom row leaves the amount null for the user to
                    // type. Later checks win, as in FromAccountImage_Clicked.
                    decimal? _amount = ToAccount.MinimumPayment;
                    Transfer.TransferPage.TransferPageState state = Transfer.TransferPage.TransferPageState.Preview;
                    if (fullAmount.IsSelected)
                    {
                        state = Transfer.TransferPage.TransferPageState.Preview;
                        _amount = ToAccount.CreditUse;
                    }
                    if (minimumAmount.IsSelected)
                    {
                        state = Transfer.TransferPage.TransferPageState.Preview;
                        _amount = ToAccount.MinimumPayment;
                    }
                    if (enterAmount.IsSelected)
                    {
                        state = Transfer.TransferPage.TransferPageState.EnterAmount;
                        _amount = null;
                    }

                    // The callback gets the chosen amount and the outstanding balance copied onto
                    // FromAccount by LoadFormData, so FromAccount must be set by then.
                    var pageTxn = new Transfer.TransferPage(BrasaRex.Resources.TransferResources.transfer_pay_a_bill, BrasaRex.Resources.StringResources.button_back
                        , FromAccount, biller
                        , _amount.ToDisplayAmount()
                        , new Transfer.BillPaymentTransferPageCallback(true, _amount, FromAccount.OutstandingBalance)
                        , state, state);
                    pageTxn.ForceAllowChangeFromAccount = true;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushAsync(pageTxn);
                    });
                }

                // Queued after the push, so the spinner clears once navigation has been scheduled;
                // it does not wait for the new page to appear.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsIndicatorRunning = false;
                });
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsIndicatorRunning = false;
                });
            }

            // The boolean result is only there to create a finished Task; callers never read it.
            return Task.FromResult(true);
        }
    }
}
