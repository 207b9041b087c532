/*
 * Xamarin.Forms page for the address step of a KYC review, bound to a view model built from the
 * personal info and a province list. The user picks one of three addresses as the contact address,
 * can open an edit page for the current or work address, and then presses Next. Next validates the
 * data, updates states, loads master data and pushes the occupation page with the loaded lists. A
 * failure shows an error dialog, except for two error codes, which open a full error page instead.
 */
using BrasaRex.DTO.DigitalLending;
using System;
using Xamarin.Forms;
using BrasaRex.DTO.KYCReview;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.KYCReview;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using BrasaRex.DTO.TravelCard;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.ViewModels;

namespace BrasaRex.Views.KYCReview
{
    public partial class KYCReviewAddressInfoPage : ContentPage
    {
        /// <summary>
        /// Set when Next starts and cleared in finally, so taps made while its awaits are pending
        /// return at once and only one submit chain runs.
        /// </summary>
        private bool isProcessing;

        private KYCReviewAddressInfoPageViewModel vm;

        public KYCReviewAddressInfoPage(KYCReviewPersonalInfo info, DGLProvinceList provinceList)
        {

            vm = new KYCReviewAddressInfoPageViewModel(info, provinceList);
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Set after InitializeComponent, so the bindings declared in the XAML resolve against
            // the view model.
            BindingContext = vm;

        }

        /// <summary>
        /// Keeps the scroll position between 0 and the maximum offset. For example, content 1200
        /// high in an 800-high view gives dif 400, so a ScrollY of 420 is snapped back to 400. The
        /// ScrollToAsync calls are not awaited.
        /// </summary>
        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            var top = 0;

            if (MainScrollView.ScrollY <= top)
            {
                MainScrollView.ScrollToAsync(top, 0, false);
                return;
            }

            var dif = MainScrollView.ContentSize.Height - MainScrollView.Height;
            if (dif <= e.ScrollY)
            {
                MainScrollView.ScrollToAsync(0, dif, false);
                return;
            }
        }

        public async void NextButton_Clicked(object sender, EventArgs args)
        {
            if (isProcessing)
                return;
            try
            {
                isProcessing = true;
                FullWaitingSign.ShowWaitingSign(this);


                // Validate data
                if (vm.ValidateData())
                {
                    // UpdateStates must succeed before master data is fetched. GetMasterData fills
                    // the Occupations, Incomes, SourceOfDeposits and OpenObjectives lists that go
                    // into the next page's parameters.
                    if (await vm.UpdateStates())
                    {
                        if (await vm.GetMasterData())
                        {
                            KYCReviewOccupationInfoPageParameters parameters = new KYCReviewOccupationInfoPageParameters()
                            {
                                Info = vm.Info,
                                Occupations = vm.Occupations,
                                Incomes = vm.Incomes,
                                SourceOfDeposits = vm.SourceOfDeposits,
                                OpenObjectives = vm.OpenObjectives
                            };

                            await Navigation.PushAsync(new KYCReviewOccupationInfoPage(parameters));
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, vm.Error);
                        }
                    }
                    else
                    {
                        // These two codes open an error page that leads to the overview, not a
                        // dialog. An empty message falls back to the generic text with the "(X12)"
                        // suffix.
                        if (vm.Error?.ErrorCode == "M0648" || vm.Error?.ErrorCode == "M0121")
                        {
                            CardApplyErrorPageViewModel card = new CardApplyErrorPageViewModel(string.IsNullOrEmpty(vm.Error.ErrorMessage) ? StringResources.error_message_unexpected + " (X12)" : vm.Error.ErrorMessage, 
                                null,
                                KYCReviewResources.kyc_fail_header, 
                                KYCReviewResources.kyc_done,
                                TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToOverview);

                            await Navigation.PushAsync(new CardApplyErrorPage(card));
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, vm.Error);
                        }
                    }

                }


            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
                isProcessing = false;
            }
        }

        public void OnContactAddressSelected(object sender, EventArgs e)
        {
            TappedEventArgs tappedEventArgs = e as TappedEventArgs;

            if (tappedEventArgs?.Parameter != null)
            {

                int Id;
                // If parsing fails, Id stays 0 and is still passed on to the view model.
                int.TryParse(tappedEventArgs.Parameter.ToString(), out Id);

                vm.ContactAddressSelected(Id);
            }
        }

        public async void CurrentAddress_ButtonClicked(object sender, EventArgs e)
        {
            // The view model's EditCurrentAddress method is handed to the edit page, which can use
            // it to pass its result back.
            await Navigation.PushAsync(new KYCReviewEditAddressPage(KYCReviewResources.kyc_address_info_current_address_header, vm.ProvinceList, vm.EditCurrentAddress));
        }

        public async void WorkAddress_ButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new KYCReviewEditAddressPage(KYCReviewResources.kyc_address_info_work_address_header, vm.ProvinceList, vm.EditWorkAddress));
        }

        /// <summary>
        /// The three fixed handlers select options 1, 2 and 3, matching the current-address and
        /// work-address handlers for 2 and 3.
        /// </summary>
        public void OnAddressSelected(object sender, EventArgs e)
        {
            vm.ContactAddressSelected(1);
        }

        public void OnCurrentAddressSelected(object sender, EventArgs e)
        {
            vm.ContactAddressSelected(2);
        }

        public void OnWorkAddressSelected(object sender, EventArgs e)
        {
            vm.ContactAddressSelected(3);
        }

    }
}
