/*
 * Lists the accounts that can be registered for DirectPay and starts an OTP-confirmed registration
 * when the user taps one. On its first successful appearance, the page fetches the accounts for
 * the current DirectPay token and adds one tappable row per account. Rows for accounts that are
 * already registered are disabled. Tapping a row requests an OTP reference and then pushes an OTP
 * page. The nested callback on that page performs the registration with the code the user enters.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DirectPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectPayRegisterAccount : ContentPage
    {
        public event EventHandler AccountSelected;

        public ObservableCollection<AccountEntity> AnyIDAccountList { get; set; }

        /// <summary>
        /// Captured once when the page is created; the tap handler uses this field, while Loading
        /// reads the shared connection again at call time.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        private bool _isRunFullWaitingSign;
        public bool IsRunFullWaitingSign
        {
            get { return _isRunFullWaitingSign; }
            set
            {
                _isRunFullWaitingSign = value;
                OnPropertyChanged("IsRunFullWaitingSign");
            }
        }

        /// <summary>
        /// Set only after a successful fetch, so a failed load is retried on the next appearance
        /// and returning from the OTP page does not add the rows a second time.
        /// </summary>
        private bool _isLoaded;
        private bool _isButtonEnable;
        public bool IsButtonEnable
        {
            get { return _isButtonEnable; }
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged("IsButtonEnable");
            }
        }
        public DirectPayRegisterAccount()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Binding to the page itself lets the XAML react to the property setters above, each
            // of which raises OnPropertyChanged.
            this.BindingContext = this;
        }

        private async Task Loading()
        {
            if (!_isLoaded)
            {
                // The busy flag is cleared right after the call returns, before the result is
                // checked, so it is reset on both the success and the error path.
                IsRunFullWaitingSign = true;

                AccountList handle = await PrinoMex.Current.Connection.ListAccountRegisterDirectPay(PrinoMex.Current.DirectPayTokenId);

                IsRunFullWaitingSign = false;

                if (handle != null && !handle.IsError())
                {
                    foreach (var item in handle.Account)
                    {
                        var directPayAccountSelectionRow = new DirectPayAccountSelectionRow
                        {
                            Account = item
                        };

                        TapGestureRecognizer clickArea = new TapGestureRecognizer();
                        clickArea.Tapped += TapGestureRecognizer_Tapped;
                        directPayAccountSelectionRow.GestureRecognizers.Add(clickArea);

                        // Registered accounts stay listed but cannot be selected.
                        if (item.IsRegistered == true)
                        {
                            directPayAccountSelectionRow.IsEnabled = false;
                        }

                        mainStackLayout.Children.Add(directPayAccountSelectionRow);
                    }

                    _isLoaded = true;
                }
                else
                {
                    // The null-conditional access lets a missing response still reach the error
                    // page, with a null code and message.
                    await ErrorUtils.DirectPayShowUnsuccessPage("failure", handle?.ErrorCode, handle?.ErrorMessage,
                        MakeAPayResources.directpay_error_title, false, false, false);
                }
            }
        }

        /// <summary>
        /// Runs on every appearance, but Loading returns at once after a successful load.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Loading();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            // The waiting sign goes on whatever page navigation reports as current, and the same
            // page is used to remove it.
            Custom.FullWaitingSign.ShowWaitingSign(currentPage);

            // The sender is the row whose recognizer fired; its account is handed to the callback
            // that will register it.
            var account = (sender as DirectPayAccountSelectionRow).Account;
            var callback = new MyOTPCallback(PrinoMex.Current.DirectPayTokenId, account);
            var re = await connection.GetMAPOTPRefByUsername(ActivityType.MakeAPay);

            // Removed before the branch so the error path also clears the waiting sign.
            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);

            if (re.Result)
            {
                var otpPage = new ConfirmOTPNewPage(
                StringResources.button_back,
                StringResources.OTPPage_header_page,
                re.ResultValue,
                callback,
                SyrorelOTPBox.OTPFlow.Normal,
                mobileNo: PrinoMex.Current.MobileNo);

                // The push is queued on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithTabBar(this, otpPage);
                });

                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
            }
            else
            {
                await ErrorUtils.DirectPayShowUnsuccessPage("failure", re.ErrorCode, re.ErrorMessage,
                   MakeAPayResources.directpay_error_title, false, false, false);
            }
        }

        /// <summary>
        /// Closes the whole app through the shared application object rather than popping this
        /// page.
        /// </summary>
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.CloseApp();
        }

        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private string _directpayTokenId;
            private AccountEntity _account;

            public MyOTPCallback(string directpayTokenId, AccountEntity account)
            {
                _directpayTokenId = directpayTokenId;
                _account = account;
            }

            /// <summary>
            /// Going back only pops the OTP page and returns to this account list.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                var hasOTPConfirm = await TransactionUtil.ExecuteDirectPayRegister(page, otpReferenceNo, otpPasword, _directpayTokenId, _account);

                // A failed registration clears the entered code so the user can type it again on
                // the same page.
                if (!hasOTPConfirm)
                {
                    page.ClearOTP();
                }

                return hasOTPConfirm;
            }
        }
    }
}
