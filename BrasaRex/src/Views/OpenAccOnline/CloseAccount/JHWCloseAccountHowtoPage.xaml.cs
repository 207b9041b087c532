/*
 * Shows a how-to web page for closing an account and, when the user taps Next, routes them to the
 * next step. The page language picks a Thai or an English HTML page, which is loaded into
 * MyWebView only once per page instance. Next checks the debit-card state on a background thread
 * and then hands all page work back to the main thread. A false result without an error leads to
 * cancelling the card or to the card detail page. Otherwise the result given to the constructor
 * chooses between an ID-card OCR scan and CheckAccount, which picks a one-tab or two-tab transfer
 * page or replaces this page with the unsuccess page.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID;
using BrasaRex.Views.OpenAccOnline.CancelCard;
using BrasaRex.Views.OpenAccOnline.DebitcardDetail;
using BrasaRex.Views.Transfer;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using DTO = BrasaRex.DTO;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    public partial class JHWCloseAccountHowtoPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Set once the web view URI has been assigned, so OnAppearing loads the page only on the
        /// first appearance and not again when pages pushed on top are popped.
        /// </summary>
        bool _dataLoaded;
        bool _isActivityIndicatorRunning;
        bool _isShowWaitingSign;
        bool _isShowWebview;
        /// <summary>
        /// Static, so every instance of this page shares it and the value outlives the page. It
        /// starts as null, and CheckAccount sets it to true or false only in the two one-tab
        /// transfer cases.
        /// </summary>
        public static bool? IsOnlyOwnAccount;

        /// <summary>
        /// Bindable flag whose setter raises PropertyChanged on every assignment, even when the
        /// value is unchanged. It is set true while the how-to page loads and false once the web
        /// view has navigated.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get => _isActivityIndicatorRunning;
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }

        public bool IsShowWebview
        {
            get => _isShowWebview;
            set
            {
                _isShowWebview = value;
                OnPropertyChanged(nameof(IsShowWebview));
            }
        }
        /// <summary>
        /// The constructor replaces these default instances with the caller's values. closeAccount
        /// becomes the source account of the transfer page, and closeAccountResult decides what
        /// Next does.
        /// </summary>
        DTO.AccountEntity closeAccount = new DTO.AccountEntity();
        DTO.ResultEntity closeAccountResult = new DTO.ResultEntity();
        public JHWCloseAccountHowtoPage(DTO.AccountEntity account, DTO.ResultEntity result)
        {
            closeAccountResult = result;
            closeAccount = account;
            // Hides the navigation bar, so the page offers its own back control through
            // Back_Clicked.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Example: on the first appearance the URI is set; after a pushed page pops,
            // OnAppearing runs again but this guard skips the reload.
            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Any language other than "th" gets the English page. The relative path is
                    // joined to the server URL and the close-account path by plain string
                    // concatenation, keeping its leading slash.
                    var url = SAL.PrinoMex.Current.Language == "th" ? "/resource/Images/CLACC_HowTo_TH.html" : "/resource/Images/CLACC_HowTo_EN.html";
                    if (url != null)
                    {
                        url = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.NDIDCloseAccountPath + url;
                        MyWebView.Uri = url;
                    }

                    _dataLoaded = true;
                });
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so the page can be left only through
        /// Back_Clicked or the Next flow.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// Runs when the web view finishes navigating and hides the loading indicator started in
        /// OnAppearing.
        /// </summary>
        void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            IsActivityIndicatorRunning = false;
        }

        private void Next_Clicked(object sender, EventArgs eventArgs)
        {
            // Acts only when this page is on top of the navigation stack, so a tap that arrives
            // after another page has been pushed does nothing.
            var TopController = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (TopController is JHWCloseAccountHowtoPage)
            {

                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    Page currentPage = NavigationUtils.GetCurrentPage();
                    var checkdebit = await SAL.PrinoMex.Current.Connection.CheckHaveDebitCard();
                    FullWaitingSign.RemoveWaitingSign(this);
                    // A false Result without an error leads to the card path: find a debit-card
                    // account, pop this page and ask whether to cancel the card. A true Result
                    // continues closing the account, and an error shows a dialog and then pops.
                    if (!checkdebit.Result && !checkdebit.IsError())
                    {

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            Page page = NavigationUtils.GetCurrentPage();
                            FullWaitingSign.ShowWaitingSign(page);
                            var accountresult = await SAL.PrinoMex.Current.Connection.ListAccountByCustIDNew();
                            DTO.OpenAccOnline.GetCardStatusResponse data = new DTO.OpenAccOnline.GetCardStatusResponse();
                            DTO.AccountEntity closeDebitAccount = null;
                            // The shared flag is set before the lookup, whatever the lookup
                            // returns.
                            SAL.PrinoMex.Current.isGotoCloseAccount = true;
                            if (accountresult != null && !accountresult.IsError())
                            {
                                // Picks the first debit-card savings account whose card is not
                                // marked replaced. data keeps the status of the last account
                                // queried, so if every card was replaced, data shows REPLACED_CARD
                                // and closeDebitAccount stays null; with no debit-card account,
                                // data is the default-constructed response.
                                foreach (var account in accountresult.Account)
                                {
                                    if (account.AccType == DTO.AccountType.DSavingDebitCard)
                                    {
                                        data = await SAL.PrinoMex.Current.Connection.GetCardStatusflag(account.AccID);
                                        if (data.CardStatus != DTO.OpenAccOnline.JHWCardStatus.REPLACED_CARD)
                                        {
                                            closeDebitAccount = account;
                                            break;
                                        }
                                    }
                                }
                            }
                            FullWaitingSign.RemoveWaitingSign(page);
                            // This page is popped before the confirmation appears, so cancelling
                            // the alert leaves the user on the previous page.
                            Navigation.PopAsync();
                            string str = JHWResources.close_account_alert_to_cancel_card;
                            if (!await DisplayAlert("", str, StringResources.Confirm_btn_popup, StringResources.button_Cancel)) { return; }

                            // Open, lost or hot cards go to the cancel-card page for
                            // closeDebitAccount. Any other status, including replaced, opens the
                            // card detail page instead.
                            if (data.CardStatus == DTO.OpenAccOnline.JHWCardStatus.OPEN_CARD ||
                                           data.CardStatus == DTO.OpenAccOnline.JHWCardStatus.LOST_CARD ||
                                           data.CardStatus == DTO.OpenAccOnline.JHWCardStatus.HOT_CARD)
                            {
                                Page currentpage = NavigationUtils.GetCurrentPage();

                                // Circuit-breaker settings are cached on the shared PrinoMex
                                // instance and fetched again only when they are absent or in
                                // error.
                                if (SAL.PrinoMex.Current.DCardCircuitBreakers == null || SAL.PrinoMex.Current.DCardCircuitBreakers.IsError())
                                    SAL.PrinoMex.Current.DCardCircuitBreakers = await SAL.PrinoMex.Current.Connection.GetDCardCircuitBreaker();

                                // The cancel page is pushed only when CheckCircuitBreakerDCard
                                // returns false for the card-cancel menu. The current page is
                                // passed along with the settings.
                                if (!SAL.PrinoMex.Current.Connection.CheckCircuitBreakerDCard(SAL.PrinoMex.Current.DCardCircuitBreakers, DTO.OpenAccOnline.JHWDebitcardMenu.Card_Cancel, currentpage))
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new CancelDebitCardPage(closeDebitAccount));
                                }

                            }
                            else
                            {
                                FullWaitingSign.ShowWaitingSign(page);
                                await NavigationUtils.PushPageWithoutTabBar(page, new DCardDetailPage(false));
                                FullWaitingSign.RemoveWaitingSign(page);
                            }
                        });
                    }
                    else
                    {
                        // Reaching this point with no error means Result was true, so the flow
                        // continues from the result handed to the constructor.
                        if (!checkdebit.IsError())
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (closeAccountResult != null && !closeAccountResult.IsError())
                                {
                                    // Result values "2" and "3" require an ID-card scan before the
                                    // transfer step; any other successful value goes straight to
                                    // CheckAccount.
                                    if (closeAccountResult.ResultValue == "2" || closeAccountResult.ResultValue == "3")
                                    {
                                        OCRIDCard();
                                    }
                                    else
                                    {
                                        CheckAccount();
                                    }
                                }
                                else
                                {
                                    if (closeAccountResult.IsUnsuccessPage == true)
                                    {
                                        // An unsuccessful result with IsUnsuccessPage set replaces
                                        // this page with the unsuccess page showing the error
                                        // message. Otherwise an error dialog appears and the user
                                        // stays on this page.
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWCloseAccountUnsuccessPage(closeAccountResult.ErrorMessage), 1);
                                    }
                                    else
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, closeAccountResult);
                                    }
                                }
                            });
                            // Runs as soon as the main-thread block is queued, not after OCRIDCard
                            // or CheckAccount finish. CheckAccount shows its own waiting sign.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, checkdebit);
                                // The pop is not awaited and starts only after the error dialog is
                                // dismissed.
                                Navigation.PopAsync();
                            });
                        }
                    }
                });
            }
        }

        private void Back_Clicked(object sender, EventArgs eventArgs)
        {
            // Uses the same top-of-stack guard as Next_Clicked, so a tap after this page has left
            // the top does nothing.
            var TopController = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (TopController is JHWCloseAccountHowtoPage)
            {
                Navigation.PopAsync();
            }

        }

        /// <summary>
        /// Fetches the accounts that can receive the closed account's balance, then chooses a
        /// transfer page on the main thread. Item1 holds the customer's own accounts and Item2
        /// holds PromptPay entries.
        /// </summary>
        private void CheckAccount()
        {
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                DTO.NDID.CloseAccountListDataEntity ListData = await SAL.PrinoMex.Current.Connection.GetListTransferAccount();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (ListData != null && !ListData.IsError())
                    {
                        // If none of the three cases match, such as both lists being empty, no page
                        // is pushed. (TransferPage has no parameterless constructor; the default
                        // page of the original code cannot be built.)
                        TransferPage page = null;
                        // Both parts of the list must be present and error-free; otherwise the
                        // unsuccess page replaces this one.
                        if (ListData.Item1 != null && ListData.Item2 != null && !ListData.Item1.IsError() && !ListData.Item2.IsError())
                        {
                            // Example: two own accounts with no PromptPay entries give the one-tab
                            // page with IsOnlyOwnAccount true. A null Account list with one
                            // PromptPay entry gives the one-tab page with false. Two accounts plus
                            // one PromptPay entry give the two-tab page. An empty but non-null
                            // Account list with PromptPay entries matches none of these cases.
                            if (ListData.Item1.Account != null && ListData.Item1.Account.Count > 0 && (ListData.Item2.PromptPays == null || ListData.Item2.PromptPays.Count == 0))
                            {
                                IsOnlyOwnAccount = true;
                                page = new TransferPage(TransferResources.tranfer_closeaccount_title, StringResources.button_back,
                                        closeAccount, null, null,
                                         new JHWCloseAccount1TabTransferPageCallBack(), TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount);
                            }
                            else if (ListData.Item1.Account == null && ListData.Item2.PromptPays != null && ListData.Item2.PromptPays.Count > 0)
                            {
                                IsOnlyOwnAccount = false;
                                page = new TransferPage(TransferResources.tranfer_closeaccount_title, StringResources.button_back,
                                        closeAccount, null, null,
                                         new JHWCloseAccount1TabTransferPageCallBack(), TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount);
                            }
                            else if (ListData.Item1.Account != null && ListData.Item1.Account.Count > 0 && ListData.Item2.PromptPays != null && ListData.Item2.PromptPays.Count > 0)
                            {
                                // The two-tab case leaves IsOnlyOwnAccount at whatever value it
                                // held before.
                                page = new TransferPage(TransferResources.tranfer_closeaccount_title, StringResources.button_back,
                                        closeAccount, null, null,
                                         new JHWCloseAccount2TabTransferPageCallBack(), TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount);
                            }
                            if (page != null)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, page);
                            }
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWCloseAccountUnsuccessPage(ListData.ErrorMessage), 1);
                        }
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWCloseAccountUnsuccessPage(ListData.ErrorMessage), 1);
                    }
                });
                // Runs once the main-thread block is queued, which can be before the transfer page
                // is pushed.
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        /// <summary>
        /// Declared async void, so callers go on without waiting for the permission prompts or the
        /// scan.
        /// </summary>
        private async void OCRIDCard()
        {
            PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                // Only the Camera entry of the returned map is read; if that entry is missing, the
                // earlier status stays.
                var permissions = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                if (permissions.ContainsKey(Permission.Camera))
                    cameraStatus = permissions[Permission.Camera];
            }

            if (cameraStatus != PermissionStatus.Granted)
            {
                // When permission is still not granted, confirming the alert opens the app
                // settings. Either way the scan is not started, and the user must tap Next again.
                if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }

                return;
            }

            // The OCR service reports the scanned images and card fields through
            // HandleIDCardOCRServiceDelegate, which runs the save in Task.Run and sends its UI
            // work to the main thread.
            DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(SAL.PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);
        }

        void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                try
                {
                    // Example: "A" and "B" give the customer name "A B".
                    string customerName = firstNameEN + " " + lastNameEN;

                    // Both images are sent as Base64 text. A null image array makes
                    // Convert.ToBase64String throw, and the general catch below handles that by
                    // removing the waiting sign.
                    DTO.ResultEntity result = await SAL.PrinoMex.Current.Connection.SaveRequestIDCardCloseAccount(citizenID, dateOfBirthEN, dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData), firstNameEN, lastNameEN, customerName);

                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Errors end as in Next_Clicked, with the unsuccess page or an error
                        // dialog. Success moves on to CheckAccount, the same step used when no
                        // scan is needed.
                        if (result.IsError())
                        {
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWCloseAccountUnsuccessPage(result.ErrorMessage), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                        else
                        {
                            CheckAccount();
                        }
                    });
                }
                catch (NullReferenceException)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
    }
}
