/*
 * Confirmation step of a travel card replacement: the page hides its navigation bar, binds a new
 * CardReplaceViewModel and keeps the old card number it was given. Confirm pushes a DetailPage for
 * that number without the tab bar, Cancel pops the current page, and Close removes this page from
 * the stack. Cancel and Confirm show a full waiting sign over the current page while they
 * navigate.
 */
using System;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard.CardReplace;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.CardReplace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardReplaceConfirmPage : ContentPage
    {
        private CardReplaceViewModel vm;
        private readonly string _cardNumber;
        private decimal balance;

        public CardReplaceConfirmPage(string oldCardNumber)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.vm = new CardReplaceViewModel();
            this.BindingContext = this.vm;
            // Stored so that ConfirmButtonClicked can pass it on to DetailPage.
            this._cardNumber = oldCardNumber;
            this.InitializeComponent();
        }
        
        public void CloseButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                this.Navigation.RemovePage(this);
            }
            catch (Exception)
            {
            }
        }

        private async void CancelButtonClicked(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                // An error while popping is shown in a dialog and not rethrown, so the waiting
                // sign below is still removed.
                await NavigationUtils.PopPage(currentPage);
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, ex);
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private async void ConfirmButtonClicked(object sender, EventArgs eventArgs)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            // Hands the old card number to the next page.
            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DetailPage(this._cardNumber));
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
    }
}
