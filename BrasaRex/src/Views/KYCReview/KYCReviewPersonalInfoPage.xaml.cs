/*
 * Collects the reviewed personal details of a KYC review and moves the user on to the address
 * step. The view model is built from the passed info and bound to the page. Tapping Next saves the
 * current state, then loads the province list and opens the address page with both. A failure at
 * either step shows an error dialog, except two failure codes that open a full error page. The
 * scroll handler stops the view from moving past its top or bottom edge.
 */
using BrasaRex.Resources;
using BrasaRex.DTO.KYCReview;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Services;
using BrasaRex.ViewModels;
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
    public partial class KYCReviewPersonalInfoPage : ContentPage
    {
        KYCReviewPersonalInfoPageViewModel vm;
        /// <summary>
        /// Guards NextButton_Clicked against a second tap while the first is still awaiting; it is
        /// cleared in the finally block.
        /// </summary>
        private bool isProcessing;
        public KYCReviewPersonalInfoPage(KYCReviewPersonalInfo info)
        {
            vm = new KYCReviewPersonalInfoPageViewModel(info);
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = vm;
            InitializeComponent();
        }
        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (MainScrollView.ScrollY <= 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
                return;
            }
            // For example, with 1200 of content in an 800-high view, maxScroll is 400, so a scroll
            // to 410 snaps back to 400.
            double maxScroll = MainScrollView.ContentSize.Height - MainScrollView.Height;
            if (maxScroll <= e.ScrollY)
            {
                MainScrollView.ScrollToAsync(0, maxScroll, false);
                return;
            }
        }
        public async void NextButton_Clicked(object sender, EventArgs args)
        {
            if (isProcessing) return;
            try
            {
                isProcessing = true;
                FullWaitingSign.ShowWaitingSign(this);
                if (await vm.UpdateStates())
                {
                    // Runs only after UpdateStates succeeds, because the address page needs the
                    // province list.
                    if (await vm.GetProvinceList())
                    {
                        await Navigation.PushAsync(new KYCReviewAddressInfoPage(vm.Info, vm.ProvinceList));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, vm.Error);
                    }
                }
                else
                {
                    // These two codes open a full error page instead of a dialog; an empty message
                    // falls back to the unexpected-error text with " (X12)" added.
                    if (vm.Error?.ErrorCode == "M0648" || vm.Error?.ErrorCode == "M0121")
                    {
                        var pageVM = new CardApplyErrorPageViewModel(
                            string.IsNullOrEmpty(vm.Error.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : vm.Error.ErrorMessage,
                            null,
                            KYCReviewResources.kyc_fail_header,
                            KYCReviewResources.kyc_done,
                            TravelCardResources.card_apply_alert_failed_image,
                            NextPageMode.ToOverview,
                            null,
                            1);
                        await Navigation.PushAsync(new CardApplyErrorPage(pageVM));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, vm.Error);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the handler with no dialog; the finally block still removes
                // the waiting sign and clears the guard.
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
                isProcessing = false;
            }
        }
    }
}
