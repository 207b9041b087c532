/*
 * Shows four pickers for occupation, income, source of deposit and account-opening objective,
 * backed by a view model built from the page parameters. The constructor seeds each picker from
 * the view model while isProcessing is raised, so the change handlers forward only later user
 * choices. The next button reuses that flag to ignore repeated taps, then validates, submits and
 * pushes a success or failure result page.
 */
using System;
using BrasaRex.DTO.KYCReview;
using BrasaRex.Resources;
using BrasaRex.ViewModels.KYCReview;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KYCReview
{
    public partial class KYCReviewOccupationInfoPage : ContentPage
    {
        /// <summary>
        /// Shared by the constructor, the four picker handlers and NextButton_Clicked; while it is
        /// true, picker changes are not forwarded and clicks are ignored.
        /// </summary>
        bool isProcessing;
        KYCReviewOccupationInfoPageViewModel vm;

        public KYCReviewOccupationInfoPage(KYCReviewOccupationInfoPageParameters parameters)
        {
            if (parameters == null || !parameters.IsCompleteParameter)
            {
                Navigation.PopAsync();
            }
            vm = new KYCReviewOccupationInfoPageViewModel(parameters);
            // Raised before the SelectedIndex assignments so the change events they fire do not
            // call the view model's Select methods.
            isProcessing = true;
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            PickerOccupation.SelectedIndex = vm.GetPickerIndex(KYCReviewPicker.Occupation);
            PickerIncome.SelectedIndex = vm.GetPickerIndex(KYCReviewPicker.Income);
            PickerSourceOfDeposit.SelectedIndex = vm.GetPickerIndex(KYCReviewPicker.SourceOfDeposit);
            PickerOpenObjective.SelectedIndex = vm.GetPickerIndex(KYCReviewPicker.OpenObjective);
            isProcessing = false;
        }

        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (MainScrollView.ScrollY <= 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
            }
            else
            {
                // d is the largest valid offset; with content 1500 high in a 600-high view it is
                // 900, so any ScrollY of 900 or more snaps back to 900.
                var d = MainScrollView.ContentSize.Height - MainScrollView.Height;
                if (d <= e.ScrollY)
                {
                    MainScrollView.ScrollToAsync(0, d, false);
                }
            }
        }
        
        private void PickerOccupation_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (isProcessing)
                return;
            vm.SelectOccupation(e.SelectedIndex);
        }
        private void PickerIncome_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (isProcessing)
                return;
            vm.SelectIncome(e.SelectedIndex);
        }
        private void PickerSourceOfDeposit_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (isProcessing)
                return;
            vm.SelectSourceOfDeposit(e.SelectedIndex);
        }
        private void PickerOpenObjective_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (isProcessing)
                return;
            vm.SelectOpenObjective(e.SelectedIndex);
        }

        public async void NextButton_Clicked(object sender, EventArgs args)
        {
            // Ignores taps while a previous submission is still running.
            if (isProcessing)
                return;

            try
            {
                isProcessing = true;
                FullWaitingSign.ShowWaitingSign(this);

                // When validation fails nothing is pushed, and the finally block still clears the
                // waiting sign and the flag.
                if (vm.ValidateData())
                {
                    if (await vm.UpdateKYCReview())
                    {
                        CardApplyErrorPageViewModel errVM = new CardApplyErrorPageViewModel(null, null,
                            KYCReviewResources.kyc_success_header,
                            KYCReviewResources.kyc_done,
                            TravelCardResources.card_apply_alert_success_image,
                            DTO.TravelCard.NextPageMode.ToOverview);
                        await Navigation.PushAsync(new CardApplyErrorPage(errVM));
                    }
                    else
                    {
                        // For error code X03 no result page is shown; returning here still runs
                        // the finally block.
                        if (vm?.Error?.ErrorCode == "X03")
                        {
                            return;
                        }

                        // Uses the view model's error message when there is one, otherwise the
                        // generic unexpected-error text with a fixed suffix.
                        CardApplyErrorPageViewModel errVM = new CardApplyErrorPageViewModel(string.IsNullOrEmpty(vm?.Error?.ErrorMessage) ? StringResources.error_message_unexpected+" (X12)" : vm.Error.ErrorMessage, null,
                            KYCReviewResources.kyc_fail_header,
                            KYCReviewResources.kyc_done,
                            TravelCardResources.card_apply_alert_failed_image,
                            DTO.TravelCard.NextPageMode.ToOverview);
                        await Navigation.PushAsync(new CardApplyErrorPage(errVM));
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every path, including the X03 return and a caught exception.
                FullWaitingSign.RemoveWaitingSign(this);
                isProcessing = false;
            }
            
        }
    }
}
