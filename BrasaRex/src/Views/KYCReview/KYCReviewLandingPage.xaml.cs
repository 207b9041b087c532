/*
 * Landing page for the KYC review. Tapping OK asks the view model for personal info. On success it
 * opens the personal info page; on error code "X03" it stays put; on any other failure it opens an
 * error page. A busy flag and a full-screen waiting sign cover the whole call.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.KYCReview;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KYCReview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCReviewLandingPage : ContentPage
    {
        KYCReviewLandingPageViewModel vm;
        /// <summary>
        /// Set while a tap is being handled so that repeated taps are ignored.
        /// </summary>
        bool isProcessing;
        public KYCReviewLandingPage()
        {
            vm = new KYCReviewLandingPageViewModel();
            NavigationPage.SetHasNavigationBar(this, false);
            // The binding context is assigned before InitializeComponent, so XAML bindings resolve
            // against vm when they are created.
            BindingContext = vm;
            InitializeComponent();
        }

        public async void OnOKButtonClicked(object sender, EventArgs args)
        {
            if (isProcessing) return;
            try
            {
                isProcessing = true;
                FullWaitingSign.ShowWaitingSign(this);
                var infoResult = await vm.GetPersonalInfo();
                if (infoResult)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new KYCReviewPersonalInfoPage(vm.Info));
                }
                else if (vm?.Error?.ErrorCode == "X03")
                {
                    // Leaves without navigating, but the finally block still clears the waiting
                    // sign and the flag.
                    return;
                }
                else
                {
                    // With no message from the view model, it falls back to the generic
                    // unexpected-error text tagged "(X12)".
                    CardApplyErrorPageViewModel cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel(String.IsNullOrEmpty(vm?.Error?.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : vm.Error.ErrorMessage, null,
                          KYCReviewResources.kyc_fail_header, KYCReviewResources.kyc_done,TravelCardResources.card_apply_alert_failed_image, DTO.TravelCard.NextPageMode.ToOverview, null, 1);
                    await Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                    return;
                }
            }
            catch (Exception)
            {
                // Any exception ends the tap without navigation.
                return;
            }
            finally
            {
                // This runs on every exit path, including the early returns, so the page never
                // stays blocked.
                FullWaitingSign.RemoveWaitingSign(this);
                isProcessing = false;
            }
        }
    }
}
