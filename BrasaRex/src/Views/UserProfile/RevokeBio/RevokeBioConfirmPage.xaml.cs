/*
 * Lets the user confirm revoking biometric login, asks the server which step comes next, and then
 * either shows a result page or asks for the PIN. Done_Clicked asks for confirmation on the main
 * thread, then ConfirmRevoke makes the server call on a background task and goes back to the main
 * thread to navigate. When a PIN is needed, RevokePINCallback gets the entered PIN from
 * ConfirmOTPNewPage, verifies it with the server and opens the result page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Auth;
using BrasaRex.Views.Common;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Common.ConfirmOTPNewPage;
using static BrasaRex.Views.Custom.SyrorelOTPBox;

namespace BrasaRex.Views.UserProfile.RevokeBio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RevokeBioConfirmPage : ContentPage
    {
        public Xamarin.Forms.ImageSource Image { get; set; }
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public RevokeBioConfirmPage()
        {
            // These plain properties raise no change notification, so they are set before the page
            // becomes its own binding context and before the XAML bindings are built.
            Image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_revokeBio.png");
            ResultTitle = UserProfileResources.RevokeBioConfirmPage_title;
            ResultMessage = UserProfileResources.RevokeBioConfirmPage_message;
            BindingContext = this;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the back button in the layout is
            // the only way to leave this page.
            return true;
        }

        private void Done_Clicked(object sender, EventArgs eventArgs)
        {
            bool confirmResult = false;
            // DisplayAlert must run on the UI thread; the lambda awaits the user's choice, and
            // Done_Clicked returns before the user answers.
            Device.BeginInvokeOnMainThread(async () =>
            {
                string messageConfirm = UserProfileResources.RevokeBioConfirmPage_popup;
                confirmResult = await DisplayAlert("", messageConfirm, StringResources.button_ok, StringResources.button_Cancel);
                // Cancel returns false and leaves the page as it is, with no server call.
                if (!confirmResult)
                {
                    return;
                }
                ConfirmRevoke();
            });
        }

        private void btnBack_Clicked(object sender, EventArgs eventArgs)
        {
            Navigation.PopAsync();
        }
        private void ConfirmRevoke()
        {
            // The server call runs off the UI thread, and the navigation that depends on its
            // result is sent back to the main thread.
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                ResultEntity resultCheckFlow = await PrinoMex.Current.Connection.CheckConfirmFlowRevokeBiometric();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A ResultValue of "1" opens the result page, which replaces the navigation
                    // stack. A successful result with "0" means a PIN is needed. Any other outcome
                    // also goes to the result page.
                    if (resultCheckFlow.ResultValue == "1")
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new RevokeBioResultPage(resultCheckFlow));
                    }
                    else if (resultCheckFlow.Result && (resultCheckFlow.ResultValue == "0"))
                    {
                        RevokePINCallback lCallback = new RevokePINCallback();
                        var confirmOTPPae = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPBox_LoginPin, "", lCallback, SyrorelOTPBox.OTPFlow.PIN);
                        // The chained assignment sets both the PIN page and this page to white.
                        confirmOTPPae.BackgroundColor = BackgroundColor = Color.White;
                        await Navigation.PushAsync(confirmOTPPae);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new RevokeBioResultPage(resultCheckFlow));
                    }
                });
                // This runs once the navigation work is queued, without waiting for it to finish.
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }


        private class RevokePINCallback : ConfirmOTPCallbackNew
        {
            private ContentPage existingAppPage;
            private string mobileNo;

            public RevokePINCallback()
            {
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }
            
            /// <summary>
            /// Returning false keeps the PIN page open for another try. Returning true means
            /// verification succeeded and the result page replaces the stack.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pinPassword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                ResultEntity lEntity = await PrinoMex.Current.Connection.VerifyPINFlowRevokeBiometric(pinPassword);
                if (lEntity.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // An error marked as an unsuccess page ends the flow on the result page.
                        // Other errors show a dialog and leave the user on the PIN page.
                        if(lEntity.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new RevokeBioResultPage(lEntity));
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, lEntity);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                    });
                    // Clears the entered PIN right away, while the dialog or navigation still
                    // waits on the main thread.
                    page.ClearOTP();
                    return false;
                }
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new RevokeBioResultPage(lEntity));
                });
                return true;
            }

           
        }
        
    }
}
