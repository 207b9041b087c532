/*
 * Shows the result of an email verification step as a full-screen page with no navigation bar. The
 * page binds its title, message and button text to its own properties. The Done button then either
 * replaces this page with the edit-info page or opens the settings page, depending on the flag
 * given to the constructor.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.EmailVerification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationSuccessPage : ContentPage
    {
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string DoneBTT { get; set; }
        /// <summary>
        /// When true, Done opens EmailVerificationEditInfoPage; when false, it goes to settings.
        /// </summary>
        public bool PageVerCode { get; set; }
        public ResultEntity DataInfo { get; set; }
        public EmailVerificationSuccessPage(ResultEntity dataInfo,string resultTitle,string resultMessage, bool page)
        {
            DataInfo = dataInfo;
            PageVerCode = page;
            InitializeComponent();
            FullWaitingSign.ShowWaitingSign(this);
            ResultTitle = resultTitle;
            ResultMessage = resultMessage;
            DoneBTT = EmailVerificationResources.Email_btt_done;

            FlowCompleted.AutomationIdImageFlow = "img_iconResultVerifyEmail_VerEmail";
            FlowCompleted.AutomationIdTitle = "lbl_ResultVerifyEmail_VerEmail";
            FlowCompleted.AutomationIdDetail = "lbl_DescResultVerifyEmail_VerEmail";

            DoneButton.AutomationId = "btn_doneResultVerifyEmail_VerEmail";
            NavigationPage.SetHasNavigationBar(this, false);
            FullWaitingSign.RemoveWaitingSign(this);
            // This is set last because these are plain auto-properties with no change
            // notification, so bindings only see values assigned before this line.
            BindingContext = this;
        }
        protected override async void OnAppearing()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                base.OnAppearing();
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch
            {

            }
           
        }

        private async void DoneButton_Clicked(object sender, EventArgs e)
        {
            if (PageVerCode)
            {
                // Navigation runs on the main thread, and the waiting sign stays visible until the
                // push and stack removal finish.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new EmailVerificationEditInfoPage(true, true), 1);
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            else
            {
                NavigationUtils.GoToSettingPage();
            }

        }
    }
}
