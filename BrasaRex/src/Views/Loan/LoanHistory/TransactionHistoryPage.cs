/*
 * Builds a full-screen page that lists three transaction categories, each pairing a numeric code
 * with a localized label, and binds the page to itself. Tapping the code 2 entry opens a loan
 * page, and every tap then clears the selection.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using BrasaRex.ViewModels.Modal;
using Xamarin.Forms;

namespace BrasaRex.Views.Loan.LoanHistory
{
    public partial class TransactionHistoryPage : ContentPage
    {
        public List<TransactionType> trantype { get; set; }

        public TransactionHistoryPage()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The list is filled before BindingContext is set, because List<T> raises no change
            // notifications, so items added later would not show.
            trantype = new List<TransactionType>();
            trantype.Add(new TransactionType
            {
                Type = 0,
                TypeString = BrasaRex.Resources.NewLoanResources.loan_fund_transfer,
            });
            trantype.Add(new TransactionType
            {
                Type = 1,
                TypeString = BrasaRex.Resources.NewLoanResources.loan_bill_payment,
            });
            trantype.Add(new TransactionType
            {
                Type = 2,
                TypeString = BrasaRex.Resources.NewLoanResources.loan_loans,
            });
            BindingContext = this;
        }
        /// <summary>
        /// Only code 2 navigates. Codes 0 and 1 just clear the selection. The cast assumes every
        /// tapped item is a TransactionType.
        /// </summary>
        private async void OnSelection(object sender, ItemTappedEventArgs e)
        {
            // Type 2 is the loans entry
            if (e.Item != null && ((TransactionType)e.Item).Type == 2)
            {
                await Navigation.PushAsync(new LoanPage());
            }
            // Clearing the selection removes the row highlight after each tap.
            listView.SelectedItem = null;
        }
    }
}
