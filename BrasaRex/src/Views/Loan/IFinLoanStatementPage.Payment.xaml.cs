/*
 * Handles the payment button on the loan statement page by handing this page and its account to
 * the shared loan-payment routine.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources.Strings;
using BrasaRex.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Models;
using BrasaRex.Services.Message;


namespace BrasaRex.Views.Loan
{
    public partial class IFinLoanStatementPage : ContentPage
    {
        /*For payment*/
        private void PaymentButton_Clicked(object sender, EventArgs e)
        {
            // The payment flow runs on a thread-pool task, so the click handler returns at once
            // without waiting for it.
            Task.Run(async () =>
            {
                // Passes the page itself together with the account field held by this partial
                // class.
                await TransactionUtil.ExecutePopulatePaymentLoan(this, account);
            });
        }
    }
}
