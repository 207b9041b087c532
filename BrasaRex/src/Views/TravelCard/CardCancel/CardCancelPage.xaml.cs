/*
 * Lets the user confirm cancelling a travel card and submits the request. The constructor binds a
 * view model to the page and keeps two forms of the card number: the raw one for the request and a
 * masked one for the success text. The confirm handler sends the cancel request and routes the
 * outcome to a popup, an error result page or a success result page. Both async handlers show a
 * full-screen waiting sign on the current page while they work.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.DTO.TravelCard;
using BrasaRex.SAL;
using BrasaRex.ViewModels.TravelCard.CardCancel;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TravelCard.CardCancel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardCancelPage : ContentPage
    {
        CardCancelViewModel vm;
        private string cardNumber;
        private string cardNumberMask;

        public CardCancelPage(string cardNo)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            vm = new CardCancelViewModel(cardNo);
            cardNumber = cardNo;
            // The masked form is only used in the success message built in ConfirmButtonClicked.
            cardNumberMask = AccountUtils.GetTypeMaskAccount(cardNo);
            this.BindingContext = vm;
            // The binding context is assigned before the XAML loads, so bindings created during
            // loading already resolve against vm.
            InitializeComponent();
        }


        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from removing the page is swallowed, so closing never fails
                // visibly.
                this.Navigation.RemovePage(this);
            }
            catch (Exception) { }
        }

        private async void CancelButtonClicked(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                // This pops whichever page NavigationUtils reports as current, and any error is
                // shown as a dialog.
                await NavigationUtils.PopPage(currentPage);
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, ex);
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private async void ConfirmButtonClicked(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            string resultContent = string.Empty;
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                CardCancelEntity cardCancel = new CardCancelEntity
                {
                    CardNumber = cardNumber,
                };
                var result = await PrinoMex.Current.Connection.CancelCardRequest(cardCancel);
                // A null result counts as a failure; its message is error_message_unexpected with
                // " (X12)" appended.
                if (result == null || result.IsError())
                {
                    // Error code X03 ends the handler with no message and no navigation.
                    if (result?.ErrorCode == "X03") return;

                    resultContent = result == null ? StringResources.error_message_unexpected + " (X12)" : result.ErrorMessage;
                    // For M0544 the user sees an alert and is returned from the current page
                    // instead of seeing a result page.
                    if (result?.ErrorCode == "M0544")
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(TravelCardResources.card_cancel_popup_title, resultContent, TravelCardResources.card_cancel_confirm);
                        await NavigationUtils.PopPage(currentPage);
                    }
                    else
                    {
                        // Other failures open a result page offering retry that leads on to the
                        // main page.
                        CardApplyErrorPageViewModel vm = new CardApplyErrorPageViewModel(resultContent, null, TravelCardResources.card_cancel_error_title,
                           TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image,
                           NextPageMode.ToMainPage);
                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardApplyErrorPage(vm));
                    }
                }
                else
                {
                    resultContent = string.Format(TravelCardResources.card_cancel_success_detail, cardNumberMask);
                    CardApplyErrorPageViewModel vm1 = new CardApplyErrorPageViewModel(resultContent, null, TravelCardResources.card_cancel_success_title, 
                        TravelCardResources.card_apply_done, TravelCardResources.card_apply_alert_success_image, 
                        NextPageMode.ToMyAccount);
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardApplyErrorPage(vm1));
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the request or from navigation land here, and the waiting sign
                // is then removed.
                await ErrorUtils.ShowErrorDialog(currentPage, ex);
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
    }
}
