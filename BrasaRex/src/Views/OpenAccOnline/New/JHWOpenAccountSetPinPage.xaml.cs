/*
 * Page for the PIN step of opening an account: building it records a page view, loads the XAML
 * layout and hides the navigation bar. The Next button pushes an OTP confirmation page for the
 * new-PIN flow.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWOpenAccountSetPinPage : ContentPage
    {
        public JHWOpenAccountSetPinPage()
        {
            PrinoMex.Current.PostPageViewJadhai("JHInputPin", "JHApplyAccount_NewCust");
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void NextButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Pushes only while this page is on top of the navigation stack, so a tap after the
            // OTP page is on top does nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWOpenAccountSetPinPage)
            {
                ConfirmOTPNewPage confirmOTPNewPage = new ConfirmOTPNewPage(RegisterResources.Back, StringResources.OTPPage_header_page, "", new JHWRegisterPinCallback(), SyrorelOTPBox.OTPFlow.New_PIN);

                await Navigation.PushAsync(confirmOTPNewPage);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it cannot leave this
            // page.
            return true;
        }
    }
}
