/*
 * Shows the outcome of an NDID identity-provider application and lets the user agree or disagree
 * with a consent term. Disagreeing either returns to the overview/login flow or pops this page,
 * depending on how the page was opened. Agreeing calls the enrollment term check on the shared
 * connection, then moves to self-enrollment, to uplift, or to an error. Each handler shows a
 * waiting sign and runs its navigation on the main thread.
 */
using System;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPConfirmApplyPage : ContentPage
    {
        /// <summary>
        /// Chooses the disagree path: true pops this page, false leaves for the overview or login
        /// page.
        /// </summary>
        private bool _isFromMenu;
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public IDPConfirmApplyPage(BaseEntity result, bool isFromMenu)
        {
            _isFromMenu = isFromMenu;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The error message of the entity passed in becomes the detail text of the
            // FlowCompleted view.
            FlowCompleted.MessageDetail = result.ErrorMessage;
        }

        private void DisagreeButton_Clicked(object sender,EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Device.BeginInvokeOnMainThread(async () => {
            if (!_isFromMenu)
            {
                // Only this branch removes the waiting sign itself; the menu branch pops the page
                // instead.
                NavigationUtils.GoToOverviewPageOrLoginPage();
                FullWaitingSign.RemoveWaitingSign(this);
            }
            else
            {
                await NavigationUtils.PopPage(this);
            }
            });
            
        }

        private void AgreeButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The consent subtype is sent as the string form of its hash code.
                ResultEntity resultEnrollment =  await PrinoMex.Current.Connection.EnrollmentCheckAcceptTerm(
                                                            SubTypeTermandConditions.ConsentIDCardTermAndCon.GetHashCode().ToString()
                                                            );

                if (!resultEnrollment.IsError())
                {
                    // A true result leads to self-enrollment; false leads to the uplift
                    // explanation.
                    if(resultEnrollment.Result)
                    {
                        // The LOV refresh and the flow and status values are set before the push,
                        // so they are already in place when the next page appears.
                        await IDPUtils.UpdateLOVData();
                        NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.IDP;
                        IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.SelfEnrollment;
                        await NavigationUtils.PushPageWithoutTabBar(this, new IDPSuggestionPage());
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else
                    {
                        await DisplayAlert(NDIDResources.idp_uplift_popup_title,NDIDResources.idp_uplift_popup_message,
                                                                            NDIDResources.button_ok);

                        // The uplift page replaces this one, so going back skips the consent page.
                        await NavigationUtils.PushAndRemoveCurrentPage(this, new IDPUpliftSuggestionPage());
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                else
                {
                    // IsUnsuccessPage is nullable; a null here is treated as false and shows the
                    // error alert.
                    if (resultEnrollment.IsUnsuccessPage != true)
                    {
                        await DisplayAlert("", resultEnrollment.ErrorMessage, NDIDResources.button_ok);
                    }
                    else if (resultEnrollment.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveCurrentPage(this, new IDPUnsuccessPage(resultEnrollment));
                    }
                    // Runs after either the alert or the page replacement.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
    }
}
