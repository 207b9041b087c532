/*
 * Shows the confirmation page after an online account is opened and saves its receipt view to the
 * photo album. Account fields are formatted once in the constructors. Each time the page appears
 * it sends analytics, reports the new account number when a deferred deep link is active, and
 * tries up to three timed receipt saves, keeping Done disabled until a save succeeds or the last
 * try ends. Done either routes straight to debit-card application or the main page, or first logs
 * in automatically with the PIN and then routes, with Touch ID setup as one more possible target.
 */
using System;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Login.DeferredDeeplink;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWOpenAccountSuccessPage : ContentPage
    {
        /// <summary>
        /// These four properties are set in the constructors before InitializeComponent and are
        /// otherwise plain holders.
        /// </summary>
        string _transactionDate;
        public string TransactionDate
        {
            get { return _transactionDate; }
            set { _transactionDate = value; }
        }

        string _accountName;
        public string AccountName
        {
            get { return _accountName; }
            set { _accountName = value; }
        }

        string _accountType;
        public string AccountType
        {
            get { return _accountType; }
            set { _accountType = value; }
        }

        string _accountNo;
        public string AccountNo
        {
            get { return _accountNo; }
            set { _accountNo = value; }
        }

        /// <summary>
        /// saving stops overlapping SaveReceipt calls, saved stays true once any save succeeds, and
        /// once manualSaved is set every later SaveReceipt call returns without saving.
        /// </summary>
        private bool saving = false;
        public bool saved = false;
        private bool manualSaved = false;
        private string savedPath = null;
        /// <summary>
        /// Set only by the PIN constructor and used as the password for the automatic login in
        /// DoneButton_Clicked.
        /// </summary>
        private readonly string pin;
        /// <summary>
        /// Set only by the first constructor; when true, Done skips the login step.
        /// </summary>
        private bool _skipGoToTouchID = false;

        public JHWOpenAccountSuccessPage(AccountEntity account, bool skipGoToTouchID)
        {
            TransactionDate = ExtentionStaticClass.ToDateTimeStringFormat(account.IssueDate, true, false);
            AccountName = account.AccName;
            AccountType = AccountUtils.GetDisplayAccountType(account);
            AccountNo =AccountUtils.GetDisplayAccountNo(account.AccNo);
            _skipGoToTouchID = skipGoToTouchID;

            InitializeComponent();

            // Done stays disabled until OnAppearing finds a saved receipt, a save succeeds, or the
            // final save attempt ends.
            DoneButton.IsEnabled = false;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public JHWOpenAccountSuccessPage(AccountEntity account, string pin)
        {
            TransactionDate = ExtentionStaticClass.ToDateTimeStringFormat(account.IssueDate, true, false);
            AccountName = account.AccName;
            AccountType = AccountUtils.GetDisplayAccountType(account);
            AccountNo = AccountUtils.GetDisplayAccountNo(account.AccNo);
            this.pin = pin;
            InitializeComponent();

            DoneButton.IsEnabled = false;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            // These events are sent on every appearance, not just the first.
            PrinoMex.Current.PostPageViewJadhai("JHNewAcctSuccess", "JHApplyAccount_NewCust");
            PrinoMex.Current.SendAnalyticsEvent("syrorel_apply_JadHaiD", "syrorel_apply_JadHaiD_success", "JadHaiD");
            PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_purchase", "syrorel_apply_JadHaiD_success", "JadHaiD");
            
            base.OnAppearing();
            // The deep link update runs on a thread-pool task and is not awaited, so the receipt
            // saving below starts without waiting for it.
            if (PrinoMex.Current.IsDeferredDeepLink)
            {
                Task.Run(() =>
                {
                    UpdateDeeplink();
                });
            }
            // Retry schedule: if nothing is saved yet, wait 1 s and save quietly, wait 1 s and
            // save quietly again, then wait 2 s and save with a failure alert, enabling Done
            // whatever the outcome. If an earlier appearance already saved, Done is enabled at
            // once and no save runs.
            Device.BeginInvokeOnMainThread(async () =>
            {
                DoneButton.IsEnabled = saved;
                if (!saved)
                {
                    await Task.Delay(1000);
                    await SaveReceipt(true, true);
                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await SaveReceipt(true, true);
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await SaveReceipt(false, true);
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });

        }

        /// <summary>
        /// The returned value is the saved field, so it is true if any earlier call succeeded, not
        /// only this one. A call made while another save is running, or after a manual save,
        /// returns that field without saving.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (!saving && !manualSaved)
            {
                saving = true;
                try
                {
                    // A null path counts as failure, as does an exception below; either one shows
                    // an alert only when quietMode is false.
                    string saved = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    if (saved == null)
                    {
                        if (!quietMode)
                            await DisplayAlert(null, JHWResources.openaccsuccess_cannot_save, StringResources.button_ok);
                    }
                    else
                    {
                        savedPath = saved;
                        this.saved = true;
                        // Only a save with autoSave false sets manualSaved, which blocks all later
                        // saves.
                        if (!autoSave)
                            manualSaved = true;
                        DoneButton.IsEnabled = true;
                        TopNotificationView.ShowTopNotification(this, JHWResources.openaccsuccess_saved
                            ).AutoHide();
                    }
                }
                catch (Exception e)
                {
                    if (!quietMode)
                        await DisplayAlert(null, JHWResources.openaccsuccess_cannot_save, StringResources.button_ok);
                }
                // Reset after both success and failure so the next retry can run.
                saving = false;
            }
            return saved;
        }

        private void DoneButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is the top of the stack, so a tap after another page has
            // been pushed does nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWOpenAccountSuccessPage)
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (_skipGoToTouchID)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The display form of the number has its hyphens removed before it is
                        // passed to the debit card page.
                        AccountNo = AccountNo.Replace("-", "");
                        // The circuit breaker is fetched when it is missing or in error and is
                        // stored on the shared PrinoMex.Current, so later checks reuse it.
                        if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
                        {
                            PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                        // When the check returns false, the debit card application page is pushed;
                        // otherwise the main page is pushed.
                        if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, JHWDebitcardMenu.Apply_Card, this))
                        {                            
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new OpenAccOnline.ApplyDebitCard.ApplyDebitCardPage(AccountNo), 1);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                        }
                    });
                    return;
                }

                // This shared flag is set before login starts.
                PrinoMex.Current.isFormNewAccFlow = true;
                // Login runs off the main thread, and everything that touches the page afterwards
                // is sent back with BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    var loginResult = await LoginLogoutUtils.LogIn(new LoginParam
                    {
                        CurrentPage = this,
                        CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
                        Password = pin,
                        LoginBy = LoginBy.Automatic,
                        LoginType = LoginType.PIN,
                        LoginForm = "NDID-PIN",
                        IsNextPage = false,
                        UseWaitingSign = false
                    });
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (loginResult == true)
                        {
                            // This branch passes AccountNo with its hyphens, while the other
                            // branch strips them first.
                            if (LoginLogoutUtils.IsTouchIDEnabled())
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new OpenAccOnline.New.JHWOpenAccountTouchIDPage(AccountNo), 1);
                            }
                            else
                            {
                                AccountNo = AccountNo.Replace("-", "");
                                if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
                                {
                                    PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
                                }
                                FullWaitingSign.RemoveWaitingSign(this);
                                if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, JHWDebitcardMenu.Apply_Card, this))
                                {                                
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new OpenAccOnline.ApplyDebitCard.ApplyDebitCardPage(AccountNo), 1);
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                                }
                            }
                        }
                        else
                        {
                            // On a failed login only the waiting sign is removed, so the user
                            // stays here and can tap Done again.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                });
            }
        }

        private void HowToActionImage_Tapped(object sender, EventArgs eventArgs)
        {
            // The same top-of-stack check keeps repeated taps from pushing the how-to page more
            // than once.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWOpenAccountSuccessPage)
            {
                Navigation.PushAsync(new JHWExistingOpenAccountHowToPage());
            }
        }

        protected override bool OnBackButtonPressed()
        { //Block back Android
            // Returning true consumes the hardware back press, so Done and the how-to image are
            // the only ways off this page.
            return true;
        }

        private async void UpdateDeeplink()
        {
            // AccountNo is read when this runs, so it is the hyphenated display form unless the
            // Done handler has already stripped it. The shared JHW data and GoToMenuAfterLogin are
            // cleared only after this call completes.
            await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, PrinoMex.Current.JHWTransactionID.ToString(),
                DeeplinkStatus.OpenAccount, null, AccountNo);
            PrinoMex.Current.ClearJHWData();            
            PrinoMex.Current.GoToMenuAfterLogin = null;
        }

    }
}
