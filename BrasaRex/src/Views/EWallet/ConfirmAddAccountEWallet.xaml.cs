/*
 * Shows the caller's accounts as group cards and runs an add-account flow for e-wallet accounts.
 * The flow has three stages: a server confirm call, an OTP page, and a result or error screen. The
 * page builds its cards on appearing. The Next button calls the server on a background thread and
 * then moves UI work to the main thread. The nested callback sends the entered OTP with every
 * account number from the same list. The page and the OTP page each subscribe to the ADD_ACCOUNT
 * message from ResultPage, remove themselves from the navigation stack when it arrives, and then
 * unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.Register;
using Rg.Plugins.Popup.Services;
namespace BrasaRex.Views.EWallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmAddAccountEWallet : ContentPage
    {
        /// <summary>
        /// Supplied by the caller; it is drawn as cards and later handed to the OTP callback, whose
        /// account numbers are submitted.
        /// </summary>
        private AccountList _accountList;
        /// <summary>
        /// Exposed to XAML bindings because BindingContext is set to the page itself.
        /// </summary>
        public string navigationTxt { get; set; }
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// BindData sets this to true only after the cards are built, and OnAppearing checks it
        /// before binding.
        /// </summary>
        private bool _initialized;

        public ConfirmAddAccountEWallet(AccountList accountList, string navigation)
        {
            navigationTxt = navigation;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            _accountList = accountList;
            _initialized = false;
           
            // Any ResultPage sender matches because the source filter is null. Unsubscribing
            // inside the handler makes the removal happen once, so a later message does not act on
            // a page already removed.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
            {

                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            }, null);
        }

        protected override async void OnAppearing()
        {
            // The sign is shown before the await so that it covers BindData, and it is removed
            // once binding or the error dialog has finished.
            FullWaitingSign.ShowWaitingSign(this);
            base.OnAppearing();
            if (!_initialized)
            {
                await BindData();
                _initialized = false;
            }
            FullWaitingSign.RemoveWaitingSign(this);

        }
        /// <summary>
        /// Works in two passes. It first buckets accounts by group code, dropping any account whose
        /// code is null. It then walks the available codes in their given order, so cards follow
        /// that order and groups outside it are skipped. Example: accounts A(g1), B(g2), C(g1) and
        /// D(null) with available codes [g2, g1] give cards g2:[B] and g1:[A, C], and D is dropped.
        /// </summary>
        private List<SelectAccountGroup> CreateCards(List<AccountEntity> accounts)
        {
            List<SelectAccountGroup> result = new List<SelectAccountGroup>();

            // Group accounts by account group code
            var groups = new Dictionary<string, List<AccountEntity>>();
            foreach (AccountEntity account in accounts)
            {
                String groupCode = AccountUtils.GetAccountGroupCode(account);
                if (groupCode != null)
                {
                    List<AccountEntity> groupAccounts;
                    if (groups.ContainsKey(groupCode))
                    {
                        groupAccounts = groups[groupCode];
                    }
                    else
                    {
                        groupAccounts = new List<AccountEntity>();
                        groups[groupCode] = groupAccounts;
                    }
                    groupAccounts.Add(account);
                }
            }

            // Create cards based on groups
            foreach (String groupCode in AccountUtils.GetAvailableAccountGroupCodes())
            {
                if (groups.ContainsKey(groupCode))
                {
                    List<AccountEntity> groupAccounts = groups[groupCode];
                    SelectAccountGroup switchAc = new SelectAccountGroup(groupCode, groupAccounts, false);

                    // bind account selected
                    switchAc.AccountSelected += AccountSelected;

                    result.Add(switchAc);
                }
            }
            return result;
        }
        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
        }
        private async Task BindData()
        {
            // On error only the dialog is shown, and StackMain is left untouched.
            if (_accountList.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this,_accountList);
            }
            else
            {
                // Cleared first so that binding again does not append a second set of cards.
                StackMain.Children.Clear();
                
                foreach (var account in CreateCards(_accountList.Account))
                {
                    StackMain.Children.Add(account);
                }
                _initialized = true;
            }

        }
        public void AccountSelected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The server call runs inside Task.Run, so every navigation or dialog from that thread is
        /// posted through BeginInvokeOnMainThread. The finally block removes the waiting sign once
        /// the background task ends, which can be before the posted UI work has run.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await Task.Run(async () =>
                 {
                     ResultEntity result = await connection.ConfirmAddAccountEWallet();

                     if (result.IsError())
                     {
                         // An unsuccess-page error opens a full ResultPage built from a
                         // placeholder e-wallet account that carries the server's error code and
                         // message. Any other error shows only a dialog.
                         if(result.IsUnsuccessPage == true)
                         {
                             Device.BeginInvokeOnMainThread(async () =>
                             {        var accountOTP = new AccountEntity();
                                 accountOTP.AccType = AccountType.EWallet;
                                 accountOTP.ErrorCode = result.ErrorCode;
                                 accountOTP.ErrorMessage = result.ErrorMessage;
                                 await Navigation.PushAsync(new ResultPage(result, accountOTP, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, false));
                             });
                         } else
                         {
                             Device.BeginInvokeOnMainThread(async () =>
                             {

                                 await ErrorUtils.ShowErrorDialog(this, result);
                             });
                         }
                     }
                     else
                     {
                         // On success the callback receives the same account list, and
                         // result.ResultValue is passed to the OTP page along with the back label
                         // and header text.
                         var OTPPageCalled = new AddAccountConfirmOTPPageCallback(_accountList);
                         var otpPage = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPPage_header_page, result.ResultValue, OTPPageCalled, OTPFlow.Normal);
                         Device.BeginInvokeOnMainThread(async () =>
                         {
                             await NavigationUtils.PushPageWithTabBar(this, otpPage);
                         });

                     }
                 });

            }
            catch (Exception)
            {

            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Hooks supplied to ConfirmOTPNewPage for page load, back navigation and OTP submission in
        /// the add-account flow.
        /// </summary>
        public class AddAccountConfirmOTPPageCallback : ConfirmOTPCallbackNew
        {
            AccountList _accList;
            private SyrorelConnection connection = PrinoMex.Current.Connection;
            public AddAccountConfirmOTPPageCallback(AccountList accList)
            {
                _accList = accList;
            }
            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
            {
                // Mirrors the page's subscription: when ResultPage sends ADD_ACCOUNT, the OTP page
                // is removed and this handler unsubscribes.
                MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
                {
                    page.Navigation.RemovePage(page);
                    MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
                }, null);
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns true for an unsuccess-page error, false for any other error, and on success
            /// the server's Result value as it was before being forced.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                page.UpdateWaitingSign(true);
                var accNoConnect = "";
                // Account numbers are joined with "|". For example, "111" and "222" become
                // "111|222", while a null or empty list sends "".
                if (_accList != null && _accList.Account != null && _accList.Account.Count > 0)
                {
                    accNoConnect = string.Join("|", _accList.Account.Select(x => x.AccNo));
                }
              
                var res = await PrinoMex.Current.Connection.AddAccountEWallet(accNoConnect, otpPasword);
                page.UpdateWaitingSign(false);
                // Captured before the main-thread lambdas below overwrite res.Result, so the
                // return value reflects the server response.
                bool result = res.Result;

                if (res.IsError())
                {
                    if (res.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            AccountEntity account = new AccountEntity();
                            account.AccType = AccountType.EWallet;
                            account.ErrorCode = res.ErrorCode;
                            account.ErrorMessage = res.ErrorMessage;
                            // Forced to false so that ResultPage shows the failure outcome for
                            // this error.
                            res.Result = false;
                            await page.Navigation.PushAsync(new ResultPage(res, account, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, false));
                        });
                        return true;
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            await ErrorUtils.ShowErrorDialog(page, res);
                        });
                        return false;
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        AccountEntity account = new AccountEntity();
                        account.AccType = AccountType.EWallet;
                        account.ErrorCode = res.ErrorCode;
                        account.ErrorMessage = res.ErrorMessage;
                        // Forced to true before ResultPage is shown, while the method itself
                        // returns the value captured earlier.
                        res.Result = true;

                        await page.Navigation.PushAsync(new ResultPage(res, account, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, false));
                    });
                    return result;
                }
            }
        }
    }
}
