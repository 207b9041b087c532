/*
 * Asks the user to confirm cancelling their account, sends a pre-cancel request, and then either
 * completes the cancellation directly or opens an OTP or PIN entry page. The confirm handler runs
 * off the UI thread and sends each dialog and navigation back to the main thread. The page removes
 * itself from the navigation stack when it receives a completion message: the success message it
 * subscribes to at construction, or the failure message it subscribes to once the user goes back.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.CancelUser
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmPage : ContentPage
    {
        /// <summary>
        /// Read once, when the page is constructed; the customer ID used in the request below is
        /// read from PrinoMex.Current again instead.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public ConfirmPage()
        {
            InitializeComponent();

            AfterInitialForms();
        }

        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        private void AfterInitialForms()
        {
            try
            {
                BindingContext = this;

                NavigationPage.SetHasNavigationBar(this, false);

                // The handler removes this page from the stack, so the page is not left behind
                // once a cancellation finishes; any exception while setting up is ignored.
                MessagingCenter.Subscribe<Object>(this, "cancel-user-completed", (obj) =>
                {
                    Navigation.RemovePage(this);
                });
            }
            catch (Exception)
            {

            }
        }

        private void AfterInitialBackForm()
        {
            try
            {
                // This subscription is made only after the hardware or on-screen back action, so
                // the failure message only closes the page once the user has left it.
                MessagingCenter.Subscribe<Object>(this, "cancel-user-fail-completed", (page) =>
                {
                    Navigation.RemovePage(this);
                });
            }
            catch (Exception)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            AfterInitialBackForm();

            return base.OnBackButtonPressed();
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            AfterInitialBackForm();

            await LogOutAndClose();
        }

        protected void Next_OnClicked(object sender, EventArgs e)
        {
            // The whole flow runs on a worker thread because it blocks on the dialog's answer
            // below; blocking the main thread that way would stop the alert from ever being shown.
            Task.Run(async () =>
            {
                try
                {
                    // Bridges the alert, which must run on the main thread, back to this worker
                    // thread; reading Result waits until the user taps yes or no.
                    TaskCompletionSource<bool> answer = new TaskCompletionSource<bool>();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        answer.SetResult(await DisplayAlert(UserProfileResources.CancelUser_confirm_dialog_title, UserProfileResources.CancelUser_confirm_dialog_message,
                            StringResources.button_yes, StringResources.button_no));
                    });

                    if (answer.Task.Result)
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        // Any failure here, including an empty OTP list at the index reads below,
                        // goes to the catch, which also clears the waiting sign.
                        var customer = await connection.PreCancelUser(ExtentionStaticClass.ToCustMD5(PrinoMex.Current.Connection.CustomerID));

                        if (customer.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, customer);
                            });
                        }
                        else
                        {
                            // ConfirmFlow -1 skips user input and completes with the first OTP
                            // entry, 1 asks for a PIN, and any other value such as 0 uses the
                            // normal OTP box.
                            if (customer.ConfirmFlow == -1)
                            {
                                await TransactionUtil.ExecuteCancelDalviroMobile(this, customer.OTP[0], "");
                            }
                            else
                            {
                                var callback = new CancelUserConfirmOTPCallback();
                                var action = StringResources.OTPPage_header_page;
                                SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.Normal;

                                if (customer.ConfirmFlow == 1)
                                {
                                    flow = SyrorelOTPBox.OTPFlow.PIN;
                                    action = StringResources.OTPBox_Pin;
                                }

                                var otpPage = new ConfirmOTPNewPage(UserProfileResources.Setting_page_setting, action, customer.OTP[0], callback, flow);

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(otpPage);
                                });
                            }
                        }

                        // Reached on both the error and the success paths; a "no" answer never
                        // shows the sign, so there is nothing to remove.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    this.SafeShowErrorDialog(ex);
                }
            });
        }
    }
}
