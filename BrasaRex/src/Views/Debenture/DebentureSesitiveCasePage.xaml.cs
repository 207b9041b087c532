/*
 * Lets the user accept or decline a sensitive-case acknowledgement during debenture registration.
 * Each button sends the choice to the server through AcceptSensitive as text, with a full-screen
 * waiting sign shown during the call. Declining asks for confirmation first, then returns to the
 * overview page. Accepting opens a result page chosen by whether the reply is an error.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureSesitiveCasePage : ContentPage
    {
        private readonly RiskProfileEntity saveSuitResult;
        public DebentureSesitiveCasePage(RiskProfileEntity saveSuitResult)
        {
            this.saveSuitResult = saveSuitResult;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            bool isConfirmCancel = await DisplayAlert(RegisterResources.ErrorAlertMessage, DebentureResources.cancel_sensitive, StringResources.button_Yes_I_m_sure, RegisterResources.CANCEL);
            if (isConfirmCancel)
            {
                FullWaitingSign.ShowWaitingSign(this);
                // false.ToString() sends "False"; the reply is not inspected, so the overview page
                // opens whatever the server answers.
                await PrinoMex.Current.Connection.AcceptSensitive(false.ToString());
                FullWaitingSign.RemoveWaitingSign(this);
                NavigationUtils.GoToOverviewPage();
            }
        }

        private async void btnComfirm_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // true.ToString() sends "True", and the reply decides which result page is shown.
            var result = await PrinoMex.Current.Connection.AcceptSensitive(true.ToString());
            FullWaitingSign.RemoveWaitingSign(this);

            // An error reply passes the failure title, detail, image and a false flag; any other
            // reply passes the success versions with true.
            if (result.IsError())
            {
                //display_BigFialed.png
                String titleUnsuccessful = DebentureResources.title_unsuccessful_registration;
                String detailUngvien = DebentureResources.detail_unsuccessful_registration;
                ImageSource imgState = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                await NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureRegisterResultPage(titleUnsuccessful, detailUngvien, imgState, false), 1);
            }
            else
            {
                //display_BigCheck.png
                String titleUngvien = DebentureResources.title_successful_registration;
                String detailUngvien = DebentureResources.detail_successful_registration;
                ImageSource imgState = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");
                await NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureRegisterResultPage(titleUngvien, detailUngvien, imgState, true), 1);
            }
        }
    }
}
