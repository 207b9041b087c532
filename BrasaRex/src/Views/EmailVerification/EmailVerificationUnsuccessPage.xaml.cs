/*
 * Shows the failed email-verification result with fixed localized title, message and button text,
 * and sends the user back to the login page when Done is tapped. The constructor fills the bound
 * properties and then makes the page its own binding context, so the XAML reads them from this
 * instance.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.EmailVerification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationUnsuccessPage : ContentPage
    {
        public string ResultTitle { get; set; }

        public string ResultMessage { get; set; }

        public string DoneBTT { get; set; }

        public DTO.ResultEntity DataInfo { get; set; }

        public EmailVerificationUnsuccessPage(DTO.ResultEntity dataInfo)
        {
            this.DataInfo = dataInfo;
            this.InitializeComponent();

            FullWaitingSign.ShowWaitingSign(this);

            ResultTitle = EmailVerificationResources.Fail_Count_OTP_1;
            ResultMessage = EmailVerificationResources.Fail_Count_OTP;
            DoneBTT = EmailVerificationResources.Email_btt_done;

            FlowCompleted.AutomationIdImageFlow = "img_iconResultVerifyEmail_VerEmail";
            FlowCompleted.AutomationIdTitle = "lbl_ResultVerifyEmail_VerEmail";
            FlowCompleted.AutomationIdDetail = "lbl_DescResultVerifyEmail_VerEmail";

            DoneButton.AutomationId = "btn_doneResultVerifyEmail_VerEmail";

            NavigationPage.SetHasNavigationBar(this, false);

            FullWaitingSign.RemoveWaitingSign(this);
            // Set last because these properties raise no change notification, so bindings only see
            // values assigned before this point.
            this.BindingContext = this;
        }

        protected async override void OnAppearing()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                base.OnAppearing();

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
            }
        }

        void Done_Clicked(object sender, EventArgs eventArgs)
        {
            // Runs on the main thread so the waiting sign and navigation touch the UI from the UI
            // thread; the sign stays up until the return to the login page completes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                await LoginLogoutUtils.BackToLoginPage();
                FullWaitingSign.RemoveWaitingSign(this);
            });

        }
    }
}
