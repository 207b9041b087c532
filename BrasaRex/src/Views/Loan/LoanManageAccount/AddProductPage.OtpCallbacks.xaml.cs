/*
 * Declares the button and account-verification state enums of the add-product page, plus two
 * one-time-password callbacks: one adds an account and the other adds a policy. Each callback
 * subscribes to a ResultPage message keyed by the add-account state when the OTP page loads. When
 * that message arrives, the callback removes the OTP page from the navigation stack and
 * unsubscribes. Going back also unsubscribes, then pops the page. Confirming passes the entered
 * OTP to TransactionUtil and clears the box when the call returns false.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using SYROREL.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Helpers;
using System.Runtime.CompilerServices;
using System.Net.Http;
using BrasaRex.Services.Loan;
using BrasaRex.Services.Payment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO.InsuranceCXL;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public partial class AddProductPage : ContentPage
    {
        enum BUTTONCLICK_STATE
        {
            ADD,
            CONFIRM,
            CONFIRMINSURANCE,
            CHECK
        }

        enum VERIFY_ACCOUNT_STATE
        {
            NONE_VERIFY,
            VERIFYING,
            VERIFIED,
        }
    }

    public class AddAccountConfirmOTPPageCallback : ConfirmOTPCallbackNew
    {
        AccountEntity entity;
        bool IsRobo;
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public AddAccountConfirmOTPPageCallback(AccountEntity _entity, bool isrobo)
        {
            entity = _entity;
            IsRobo = isrobo;
        }

        public override void OnLoadPage(ConfirmOTPNewPage page, Custom.SyrorelOTPBox otpBox, Custom.SyrorelBackNavigationBar NavBack)
        {
            // The subscriber is this callback instance, so only its own subscription is affected.
            // RemovePage takes the OTP page out of the stack rather than popping, so whatever page
            // sits on top stays shown.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
            {
                page.Navigation.RemovePage(page);
                // Unsubscribing inside the handler makes it run at most once per subscription.
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            });
        }
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Unsubscribing before popping stops a later ADD_ACCOUNT message from trying to remove
            // a page that has already left the stack.
            MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            page.Navigation.PopAsync();
        }
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            // A false result clears the typed OTP so it can be entered again. The same result is
            // returned to the OTP page.
            var result = await TransactionUtil.ExecuteAddAccount(page, otpReferenceNo, otpPassword, this.entity, IsRobo);

            if (result == false)
            {
                page.ClearOTP();
            }

            return result;
        }
    }

    public class AddPolicyConfirmOTPPageCallback : ConfirmOTPCallbackNew
    {
        ResultEntity result;
        SyrorelConnection connection = PrinoMex.Current.Connection;


        public AddPolicyConfirmOTPPageCallback(ResultEntity _result)
        {
            result = _result;
        }

        public override void OnLoadPage(ConfirmOTPNewPage page, Custom.SyrorelOTPBox otpBox, Custom.SyrorelBackNavigationBar NavBack)
        {
            // Uses the same ADD_ACCOUNT message key as the account callback, so a ResultPage send
            // with that key reaches both callbacks if both are subscribed.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
            {
                page.Navigation.RemovePage(page);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            });
        }
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            page.Navigation.PopAsync();
        }
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            // Only the password is passed here. The policy number and company code are read from
            // static members of AddProductPage, so they must be set before this confirm runs.
            var result = await TransactionUtil.ExecuteAddPolicy(page, otpPassword, AddProductPage.PolicyNo, AddProductPage.CompanyCode);

            if (result == false)
            {
                page.ClearOTP();
            }

            return result;
        }
    }
}
