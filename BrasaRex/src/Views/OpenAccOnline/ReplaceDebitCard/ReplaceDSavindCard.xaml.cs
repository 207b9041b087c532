/*
 * Page shown when replacing a debit card, with the old card number as input. Close removes this
 * page directly, Cancel pops the current page behind a waiting sign, and Confirm looks up the
 * customer's accounts, picks an account number from them, and opens the debit card application
 * page with that account and the old card number.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.ReplaceDebitCard
{
    public partial class ReplaceDSavindCard : ContentPage
    {
        private ViewModels.OpenAccOnline.ReplaceDsavingCard.ReplaceDSavingCardViewModel vm;
        int? _cardNumber;
        public ReplaceDSavindCard(int? oldCardNumber)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            vm = new ViewModels.OpenAccOnline.ReplaceDsavingCard.ReplaceDSavingCardViewModel();
            BindingContext = vm;
            // Kept unchanged so Confirm can forward it, including when null.
            _cardNumber = oldCardNumber;
            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any failure while removing the page is swallowed, so the close tap has no
                // further effect.
                Navigation.RemovePage(this);
            }
            catch (Exception) { }
        }

        private async void CancelButtonClicked(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                await NavigationUtils.PopPage(currentPage);
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, ex);
            }
            // Runs after both success and a shown error, so the sign is always cleared.
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private async void ConfirmButtonClicked(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            // The account lookup runs before the waiting sign appears.
            var Account = await SAL.PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1);
            var savingsaccount001 = CheckHaveAvailableAccountJHW.GetDSavingAccountNo(Account.Account);
            FullWaitingSign.ShowWaitingSign(currentPage);
            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new ApplyDebitCardPage(savingsaccount001, _cardNumber));
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
    }
}
