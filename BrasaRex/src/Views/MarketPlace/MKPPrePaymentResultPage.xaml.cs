/*
 * Shows a marketplace payment before confirmation: the amount, the source account with its
 * balance, and a note, and lets the user switch the source account. OnAppearing binds the page to
 * itself, wires the back button, loads the accounts once, and subscribes to note updates. Tapping
 * the source account slides open a picker. Picking a different account renews the marketplace
 * token and requests a new pre-payment from the connection, using a credit-card call or a
 * bank-account call. The returned transaction then replaces the held one and the display is
 * refreshed. Next copies the note into the transaction's Memo and pushes the confirm page. The
 * picker's open state, the current transaction and the selected account number are shared by all
 * of these handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.ViewModels.Transfer;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MarketPlace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MKPPrePaymentResultPage : ContentPage
    {
        /// <summary>
        /// True while the account picker is showing. While it is true, the back button closes the
        /// picker instead of leaving the page, and FromAccount_Tapped does nothing.
        /// </summary>
        private bool _isOpenAccountList;
        /// <summary>
        /// The pre-payment shown on this page. Each successful account change replaces it with the
        /// server's result, and Next_Clicked fills its Memo just before navigating.
        /// </summary>
        private TransactionEntity _transaction;
        /// <summary>
        /// Lets LoadAccount fetch accounts only once per page instance, although OnAppearing runs
        /// again whenever the page reappears, for example after the note editor closes.
        /// </summary>
        private bool _isAcoountLoaded;
        private bool _isSendTagAnalytic;
        private ImageSource _blurImage;
        private AccountEntity _fromAccount;
        private string _amount;
        private string _availableBalance;
        private List<AccountEntity> _accounts;
        /// <summary>
        /// Starts empty, so the note row shows its add-note state until TransferNotePage sends text
        /// back.
        /// </summary>
        private string _note = string.Empty;
        private string _selectedAccNo = string.Empty;
        /// <summary>
        /// AccNo of the account currently used as the source. Account_Selected compares against it
        /// to detect a reselection, and it is handed to the confirm page.
        /// </summary>
        private string _selectedNoMaskAccNo = string.Empty;

        /// <summary>
        /// Each bindable property below raises a change notification, so bindings refresh when it
        /// is set; the page is its own BindingContext.
        /// </summary>
        public ImageSource BlurImage
        {
            get { return _blurImage; }
            set
            {
                _blurImage = value;
                OnPropertyChanged("BlurImage");
            }
        }

        public AccountEntity FromAccount
        {
            get { return _fromAccount; }
            set
            {
                _fromAccount = value;
                OnPropertyChanged("FromAccount");
            }
        }

        public string Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        public string AvailableBalance
        {
            get { return _availableBalance; }
            set
            {
                _availableBalance = value;
                OnPropertyChanged("AvailableBalance");
            }
        }

        public List<AccountEntity> Accounts
        {
            get { return _accounts; }
            set
            {
                _accounts = value;
                OnPropertyChanged(nameof(Accounts));
            }
        }

        /// <summary>
        /// LoadAccount expects this transaction's FrAccNo to equal the AccNo of one of the loaded
        /// active accounts.
        /// </summary>
        public MKPPrePaymentResultPage(TransactionEntity transaction)
        {
            _transaction = transaction;
            InitializeComponent();
        }

        /// <summary>
        /// This is an async void lifecycle override, so any exception is caught here and shown as
        /// an error dialog on the main thread.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                BindingContext = this;
                _iBlur.Source = CoverImageUtils.GetImageCoverTransaction();

                // Back closes an open picker first; it pops the page only when no picker is open.
                backButton.Command = new Command(async (obj) =>
                {
                    if (_isOpenAccountList)
                    {
                        ClostAccountList();
                        return;
                    }
                    await Navigation.PopAsync();
                });

                // If the load throws, the rest of the setup below is skipped and control passes to
                // the catch.
                await LoadAccount();

                // TransferNotePage publishes the edited text under "Note"; storing it and
                // refreshing the icon keeps the note row in step with the Memo sent on Next.
                MessagingCenter.Subscribe<TransferNotePage, string>(this, "Note", (sender, arg) =>
                {
                    _note = arg;
                    UpdateNoteDisplay();
                });

                // With PositionProportional, X and Y are read as proportions of the layout while
                // width and height stay absolute.
                AbsoluteLayout.SetLayoutBounds(Pointer, new Rectangle(-(DeviceInfo.Current.ScreenWidth / 4d), 175, 1, 11));
                AbsoluteLayout.SetLayoutFlags(Pointer, AbsoluteLayoutFlags.PositionProportional);


                if (!_isSendTagAnalytic)
                {
                    // The page-view name is "Payment" followed by the transaction's English
                    // destination name.
                    PrinoMex.Current.PostPageViewIFin("Payment" + _transaction.ToAccNameEN, "MarketPlacePAPlus");
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.ShowErrorDialog(ex);
                });
            }
        }

        /// <summary>
        /// Starts the pointer and the list 20 units above their rest position and fully
        /// transparent, then slides and fades them in over 250 ms. The animations are not awaited,
        /// so they run together, and the open flag is set at once.
        /// </summary>
        void FromAccount_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!_isOpenAccountList)
                {
                    Pointer.IsVisible = true;
                    Pointer.TranslationY = -20;
                    Pointer.Opacity = 0;
                    accountListContent.TranslationY = -20;
                    accountListContent.Opacity = 0;
                    accountListContent.IsVisible = true;

                    previewContent.FadeTo(0, 250);
                    Pointer.FadeTo(1, 250);
                    Pointer.TranslateTo(0, 0, 250);

                    accountListContent.FadeTo(1, 250);
                    accountListContent.TranslateTo(0, 0, 250);

                    previewContent.IsVisible = false;
                    _btnNext.IsVisible = false;
                    _btnNext.FadeTo(0, 250);

                    _isOpenAccountList = true;
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.ShowErrorDialog(ex);
                });
            }
        }

        /// <summary>
        /// Reverses the opening animation: the pointer and the list fade out and move back up 20
        /// units. The list is faded out rather than made invisible. Exceptions are rethrown to the
        /// calling handler's catch.
        /// </summary>
        private void ClostAccountList()
        {
            try
            {
                previewContent.IsVisible = true;
                previewContent.FadeTo(1, 250);
                Pointer.FadeTo(0, 250);
                Pointer.TranslateTo(0, -20, 250);

                accountListContent.FadeTo(0, 250);
                accountListContent.TranslateTo(0, -20, 250);

                _btnNext.IsVisible = true;
                _btnNext.FadeTo(1, 250);

                _isOpenAccountList = false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Passes the current transaction, the chosen account and its AccNo to
        /// MKPPaymentConfirmPage, after copying the note into Memo.
        /// </summary>
        void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("MarketPlacePAPlus", "ClickPaymentTransferNext", "Y");
                _transaction.Memo = _note;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushAsync(new MKPPaymentConfirmPage(_transaction, _fromAccount, _selectedNoMaskAccNo));
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.ShowErrorDialog(ex);
                });
            }
        }


        /// <summary>
        /// Opens the note editor modally with the current note; the result returns through the
        /// "Note" message subscribed in OnAppearing.
        /// </summary>
        void Note_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushModalAsync(new TransferNotePage(_note, 50));
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.ShowErrorDialog(ex);
                });
            }
        }

        /// <summary>
        /// Switches the icon and label between the add-note and edit-note states, depending on
        /// whether any note text exists.
        /// </summary>
        private void UpdateNoteDisplay()
        {
            try
            {
                if (string.IsNullOrEmpty(_note))
                {
                    NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                    NoteDetailLabel.Text = BrasaRex.Resources.TransferResources.transfer_label_add_note;
                }
                else
                {
                    NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                    NoteDetailLabel.Text = BrasaRex.Resources.TransferResources.transfer_label_edit_note;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Fetches the customer's accounts, keeps the active ones of five types, and finds the
        /// transaction's source account among them. It then fills the account image, amount and
        /// balance text.
        /// </summary>
        private async Task LoadAccount()
        {
            try
            {
                if (!_isAcoountLoaded)
                {
                    _asllLoading.IsVisible = true;
                    var result = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, 6, false);
                    AccountList accountList = result;

                    _asllLoading.IsVisible = false;
                    // An empty or missing list is checked before IsError, so a response without
                    // accounts gets the generic message even if it also carries an error.
                    if (accountList == null || accountList.Account == null || accountList.Account.Count <= 0)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                        });
                        return;
                    }
                    else if (accountList.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Xamarin.Forms.Application.Current.MainPage.ShowErrorDialog(accountList);
                        });
                        return;
                    }

                    // Only Active accounts of type Saving, Current, eSaving, DSaving or CreditCard
                    // are offered in the picker.
                    var activeAccounts = accountList.Account.Where(x => x.AccStatus == AccountStatus.Active && (x.AccType == AccountType.Saving 
                        || x.AccType == AccountType.Current
                        || x.AccType == AccountType.eSaving
                        || x.AccType == AccountType.DSaving
                        || x.AccType == AccountType.CreditCard));

                    Accounts = new List<AccountEntity>(activeAccounts);

                    // The source account is matched by exact AccNo equality with the transaction's
                    // FrAccNo.
                    var fromAccount = _accounts.FirstOrDefault(acc => acc.AccNo.Equals(_transaction.FrAccNo));


                    _selectedNoMaskAccNo = fromAccount.AccNo;
                    FromAccount = fromAccount;

                    _ciFromAccountImage.Source = AccountUtils.GetCircleAccountImage(_fromAccount);

                    // N2 uses the current culture. For example, 1234.5 becomes "1,234.50" under a
                    // culture with comma grouping.
                    Amount = string.Format("{0:N2}", _transaction.Amount);

                    // The pattern's {amount} and {currency} tokens are replaced. For example,
                    // LedgerBal 5000 with an empty CurrencyCode yields "5,000.00" and the
                    // transfer_thb text.
                    if (_fromAccount.LedgerBal.HasValue)
                    {
                        AvailableBalance = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", _fromAccount.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(_fromAccount.CurrencyCode) ? TransferResources.transfer_thb : _fromAccount.CurrencyCode);

                    }
                    else
                    {
                        AvailableBalance = string.Empty;
                    }

                    // Set only at the end of a successful load. The early returns above leave it
                    // false, so the next OnAppearing tries again.
                    _isAcoountLoaded = true;
                }


            }
            catch (Exception e)
            {
                // Hides the spinner before rethrowing to OnAppearing, which shows the error.
                _asllLoading.IsVisible = false;
                throw e;
            }


        }

        /// <summary>
        /// Handles a pick from the account list: it renews the token, requests a new pre-payment
        /// for the chosen account, and refreshes the display from the returned transaction.
        /// </summary>
        private async void Account_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            TransactionEntity result;
            String sourceOfFund = String.Empty;

            try
            {
                if (e.SelectedItem != null)
                {
                    var account = e.SelectedItem as AccountEntity;
                    // Picking the account already in use only closes the picker. Clearing
                    // SelectedItem lets the same row raise the event again later.
                    if (account.AccNo.Equals(_selectedNoMaskAccNo))
                    {
                        ClostAccountList();
                        ((ListView)sender).SelectedItem = null;
                        return;
                    }

                    _asllLoading.IsVisible = true;
                    // A fresh token is obtained before each pre-payment request, and its
                    // ResultValue is passed in place of the stored MKPTokenId.
                    var resultRenewToken = await PrinoMex.Current.Connection.RenewToken(_transaction.MKPTokenId);

                    _asllLoading.IsVisible = false;
                    if (resultRenewToken == null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                        });
                        return;
                    }
                    else if (resultRenewToken.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Xamarin.Forms.Application.Current.MainPage.ShowErrorDialog(resultRenewToken);
                        });
                        return;
                    }

                    // Credit cards use the card pre-payment call and the card image, and no
                    // available balance is shown for them.
                    if (account.AccType == AccountType.CreditCard)
                    {
                        sourceOfFund = AccountType.CreditCard.ToString();
                        _asllLoading.IsVisible = true;
                        result = await PrinoMex.Current.Connection.PreMarketPlacePaymentCRCard(resultRenewToken.ResultValue, account.AccNo, false);

                        _asllLoading.IsVisible = false;
                        if (result == null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                            });
                            return;
                        }
                        else if (result.IsError())
                        {
                            // A failed pre-payment opens TransferUnsuccessPage on the
                            // application's main navigation, leaving the picker open and the old
                            // transaction in place.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new TransferUnsuccessPage(result, true));
                            });
                            return;
                        }

                        // The source account is looked up again by the FrAccNo the server
                        // returned, not by the row that was tapped.
                        _transaction = result;

                        var fromAccount = _accounts.FirstOrDefault(acc => acc.AccNo.Equals(_transaction.FrAccNo));

                        _selectedNoMaskAccNo = fromAccount.AccNo;
                        FromAccount = fromAccount;

                        _ciFromAccountImage.Source = AccountUtils.GetCircleAccountCreditCardImage(_fromAccount, false, false);
                        Amount = string.Format("{0:N2}", _transaction.Amount);
                        AvailableBalance = string.Empty;
                    }
                    else
                    {
                        // Bank accounts follow the same display steps as LoadAccount, including
                        // the balance text.
                        sourceOfFund = "Bank Account";
                        _asllLoading.IsVisible = true;
                        result = await PrinoMex.Current.Connection.PreMarketPlacePayment(resultRenewToken.ResultValue, account.AccNo, false, false);

                        _asllLoading.IsVisible = false;
                        if (result == null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                            });
                            return;
                        }
                        else if (result.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new TransferUnsuccessPage(result, true));
                            });
                            return;
                        }

                        _transaction = result;

                        var fromAccount = _accounts.FirstOrDefault(acc => acc.AccNo.Equals(_transaction.FrAccNo));

                        _selectedNoMaskAccNo = fromAccount.AccNo;
                        FromAccount = fromAccount;

                        _ciFromAccountImage.Source = AccountUtils.GetCircleAccountImage(_fromAccount);

                        Amount = string.Format("{0:N2}", _transaction.Amount);

                        if (_fromAccount.LedgerBal.HasValue)
                        {
                            AvailableBalance = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", _fromAccount.LedgerBal))
                                .Replace("{currency}", string.IsNullOrEmpty(_fromAccount.CurrencyCode) ? TransferResources.transfer_thb : _fromAccount.CurrencyCode);

                        }
                        else
                        {
                            AvailableBalance = string.Empty;
                        }
                    }
                    // The event name ends with "CreditCard" or "Bank Account", depending on the
                    // path taken.
                    PrinoMex.Current.PostEvent("MarketPlacePAPlus", "ClickPayment" + sourceOfFund, "Y");

                    // The picker closes only after a successful update; the early returns above
                    // leave it open.
                    ClostAccountList();
                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                // Hides the spinner if either request throws, because an exception skips the lines
                // that would hide it.
                _asllLoading.IsVisible = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.ShowErrorDialog(ex);
                });
            }
        }

    }
}
