/*
 * Shows a page where the user ticks one or more credit-card accounts, then submits them for
 * confirmation. After the check it routes to OTP entry, to a failure result page, or to an error
 * dialog. The constructor binds a single selectable group from the passed list. Each toggle event
 * adds or removes that account in selectaccList and then refreshes the button state. On click, the
 * chosen account numbers are joined, sent from a background task, and the outcome is handled back
 * on the main thread.
 */
using BrasaRex.Controller;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Register;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.SyrorelOTPBox;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCreditCardSelectPage : ContentPage
    {
        /// <summary>
        /// Holds the accounts currently ticked; it starts as an empty, non-null list so the Count
        /// checks work before any selection is made.
        /// </summary>
        AccountList selectaccList = new AccountList() { Account = new List<AccountEntity>() };
        public AddCreditCardSelectPage(AccountList allAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingData(allAccount);
        }

        private void BindingData(AccountList allAccount)
        {
            List<SelectAccountGroup> groupSelect = new List<SelectAccountGroup>();
            // All accounts go into one group with an empty title; subscribing before the group is
            // added means every toggle inside it reaches AccountSelected.
            SelectAccountGroup credit = new SelectAccountGroup("", allAccount.Account, true);
            credit.AccountSelected += AccountSelected;
            groupSelect.Add(credit);

            foreach (var item in groupSelect)
            {
                CreditCardList.Children.Add(item);
            }
        }

        /// <summary>
        /// Returns true only when at least one account is selected.
        /// </summary>
        private bool CheckValidate()
        {
            bool result = false;
            if (selectaccList != null && selectaccList.Account != null && selectaccList.Account.Count > 0)
            {
                result = true;
            }
            return result;
        }

        public void AccountSelected(object sender, EventArgs e)
        {
            AccountEntity account = (e as AccountEventArgs).Account;
            // Selection toggles: an account already in the list is removed, otherwise it is added,
            // so a second tap on the same account undoes the first. Contains relies on
            // AccountEntity equality.
            if (selectaccList != null && selectaccList.Account != null && account != null)
            {
                if (selectaccList.Account.Contains(account))
                {
                    if (selectaccList.Account.Count > 0)
                    {
                        selectaccList.Account.Remove(account);
                    }
                }
                else
                {
                    selectaccList.Account.Add(account);
                }
            }

            // The button is refreshed even when the event carried no account.
            UpdateButton();
        }

        private void UpdateButton()
        {
            // The button stays enabled exactly while one or more accounts are selected; for
            // example, ticking two and unticking one leaves Count at 1 and the button on.
            if (selectaccList.Account.Count > 0)
            {
                AddButton.IsEnabled = true;
            }
            else
            {
                AddButton.IsEnabled = false;
            }
        }

        private void OnButtonClicked(object sender, EventArgs args)
        {
            ConfirmOTPNewPage OTPPage;
            string accountSelected = "";
            AddCreditCardConfirmOTPCallBack callback = new AddCreditCardConfirmOTPCallBack();
            if (selectaccList != null && selectaccList.Account != null && selectaccList.Account.Count > 0)
            {
                // For selected accounts with AccNo "A" and "B" this yields "A|B"; with nothing
                // selected, the empty string is sent.
                accountSelected = (string.Join("|", selectaccList.Account
                         .Select(x => x.AccNo)
                         .ToArray()));
            }

            FullWaitingSign.ShowWaitingSign(this);
            // The network call runs off the UI thread, so navigation and dialogs must be
            // marshalled back through BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                AccountEntity accountConfirm = await PrinoMex.Current.Connection.ConFirmAccountZENVARO(accountSelected);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //sau khi confirm,show lên màn hình nhập OTP
                    if (!accountConfirm.IsError())
                    {
                        // The OTP reference from the confirmation is handed to the OTP page
                        // together with the callback created before the request.
                        OTPPage = new ConfirmOTPNewPage(NewLoanResources.loan_add_product, StringResources.OTPPage_header_page, accountConfirm.otpRefNo,
                           callback, OTPFlow.Normal, null,null,false, false,false);
                        await Navigation.PushAsync(OTPPage);
                    
                    }
                    //route đến trang đăng kí thất bại
                    else if (accountConfirm.IsUnsuccessPage == true)
                    {
                        // The account is marked as a credit card before it goes to the result
                        // page, alongside a failed ResultEntity that copies its error code and
                        // message.
                        accountConfirm.AccType = AccountType.CreditCard;
                        ResultEntity resultNeEntity = new ResultEntity();
                        resultNeEntity.Result = false;
                        resultNeEntity.ErrorCode = accountConfirm.ErrorCode;
                        resultNeEntity.ErrorMessage = accountConfirm.ErrorMessage;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ResultPage(resultNeEntity,accountConfirm, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, false), 1);
                    }
                    //show màn hình thông báo lỗi
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, accountConfirm);
                    }
                    // This runs after whichever branch completes, so the waiting sign clears only
                    // once the push, result page or dialog has been awaited.
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            });
        }
    }
}
