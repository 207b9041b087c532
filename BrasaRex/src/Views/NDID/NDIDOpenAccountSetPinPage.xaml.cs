/*
 * Shows a PIN setup instruction screen without a navigation bar. When it appears, it posts a page
 * view whose names depend on the flow state in SAL.PrinoMex.Current. Tapping Next pushes an OTP
 * page set up for a new PIN, and the hardware back button is ignored.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDOpenAccountSetPinPage : ContentPage
    {
        public NDIDOpenAccountSetPinPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // With the alternate trust source flag off, the view name depends only on whether
            // CurrentFlowNameALTTS is 6; any other value takes the normal name.
            if (!SAL.PrinoMex.Current.NDIDAltTrustSource)
            {
                if (SAL.PrinoMex.Current.CurrentFlowNameALTTS == 6)
                {
                    SAL.PrinoMex.Current.PostPageView("ApplyNewUserWithExistingNDIDSetupUserInstruction", "ApplyNewUserWithExistingNDID");
                }
                else // NDID Normal
                {
                    SAL.PrinoMex.Current.PostPageView("ApplyNewUserSetupUserInstruction", "ApplyNewUser");
                }
            }
            else
            {
                // With the flag on, a view is posted only when CurrentFlowName is 2 and
                // CurrentFlowNameALTTS is 3, 4 or 5; every other combination posts nothing.
                if (SAL.PrinoMex.Current.CurrentFlowName == 2) // Confirm Pin Flow
                {
                    // AltTrustSource
                    if (SAL.PrinoMex.Current.CurrentFlowNameALTTS == 3) // ConfirmCard Flow
                    {
                        SAL.PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmSetupUserInstruction", "ApplyNewUserWithIConfirm");
                    }
                    else if (SAL.PrinoMex.Current.CurrentFlowNameALTTS == 4) // CardDopa Flow
                    {
                        SAL.PrinoMex.Current.PostPageView("ApplyNewUserWith711SetupUserInstruction", "ApplyNewUserWith711");
                    }
                    else if (SAL.PrinoMex.Current.CurrentFlowNameALTTS == 5) // CardDipChip Flow
                    {
                        SAL.PrinoMex.Current.PostPageView("ApplyNewUserWithExistingDipChipSetupUserInstruction", "ApplyNewUserWithExistingDipChip");
                    }
                }
            }
        }

        async void NextButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Pushing only while this page is on top keeps taps made after the OTP page is pushed
            // from stacking further copies.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDOpenAccountSetPinPage)
            {
                // Each accepted tap builds a fresh OTP page with its own new
                // NDIDRegisterPinCallback instance.
                var page = new Common.ConfirmOTPNewPage(BrasaRex.Resources.RegisterResources.Back, BrasaRex.Resources.StringResources.OTPPage_header_page, "", new NDIDRegisterPinCallback(), SyrorelOTPBox.OTPFlow.New_PIN);
                await Navigation.PushAsync(page);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so Android does not pop this page.
            return true;
        }
    }
}
