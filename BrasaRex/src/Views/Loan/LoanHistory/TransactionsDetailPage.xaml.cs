/*
 * Shows the details of one transaction-history entry. The constructor builds the XAML, then sets
 * flags from the entry's status and recurring type and binds the page to itself, so the XAML reads
 * these properties. The setters raise no change notification, so the flags must be set before the
 * binding context is assigned.
 */
using BrasaRex.DTO;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsDetailPage : ContentPage
    {
        public double InsufficientHeight { get; set; }
        public bool IsVisibleInsufficient { get; set; }

        public bool IsPaidDetailVisible { get; set; }
        public bool IsScheduleVisible { get; set; }

        public TransactionHistoryEntity TransactionHistory { get; set; }

        public TransactionsDetailPage(TransactionHistoryEntity transactionHistory)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            TransactionHistory = transactionHistory;

            // A null status counts as 0, so it takes the else branch and shows the 32-high
            // insufficient row.
            if (TransactionHistory.TranStatus.GetValueOrDefault(0) == 4)
            {
                InsufficientHeight = 0;
                IsVisibleInsufficient = false;
                IsPaidDetailVisible = true;
            }
            else
            {
                InsufficientHeight = 32;
                IsVisibleInsufficient = true;
                IsPaidDetailVisible = false;
            }

            // A recurring type of 0 or 1 hides the schedule, and 2 or higher shows it.
            if ((int)transactionHistory.RecurringType <= 1)
            {
                IsScheduleVisible = false;
            }
            else
            {
                IsScheduleVisible = true;
            }

            this.BindingContext = this;
        }
    }
}
