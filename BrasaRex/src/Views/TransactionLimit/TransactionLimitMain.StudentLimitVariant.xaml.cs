/*
 * Code-behind for the student transaction-limit page. Construction loads the ticket history grid.
 * Pressing submit locks the controls and resets the input slider, then tries fingerprint
 * authentication. A successful fingerprint sends the request and saves the limit directly;
 * otherwise an OTP is requested and the user moves to ConfirmOTPNewPage, which replaces this page.
 * The swipe handlers step the shared index inputTimes through input.InputArrayOriginal.
 */
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Extensions.CorotineHelper;
using BrasaRex.Controls;
using BrasaRex.Services;
using BrasaRex.DTO;

namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        public TransactionLimitMain()
        {
            InitializeComponent();

            // The load is started without awaiting, so the constructor returns at once and the
            // grid fills in later.
            _ = LoadData();
        }

        async Task LoadData()
        {
            try
            {
                // Any exception here is swallowed, so a failed history load still leaves the page
                // usable.
                await ticketHistoryGrid.LoadFirstOrCurrentSemester();
            }
            catch
            {

            }
        }

        async void BtnSubmitClicked(object sender, EventArgs e)
        {
            // These controls stay disabled until every authentication and request step below
            // finishes, which blocks a second submit while one is in progress.
            btnSubmit.IsEnabled = false;
            timesStack.IsEnabled = false;
            btnRequestHistory.IsEnabled = false;

            // Setting inputTimes to 0 moves the slider back to its first entry before the label is
            // refreshed.
            inputTimes = 0;
            setLabelInput(labelInputSl);

            availableFingerprint = await CrossFingerprint.Current.IsAvailableAsync(
                authenticateIfAvailable: true);
            if (availableFingerprint)
            {
                // A failed or cancelled fingerprint does not abort; it falls back to the OTP flow.
                authenticatedFingerprint = await CrossFingerprint.Current.AuthenticateAsync(StringResources.confirmation,
                    StringResources.authenticate_cancel, StringResources.authenticate_fallback);
                if (authenticatedFingerprint.Authenticated)
                    await LoadOTPNew("fingerPrint");
                else
                    await LoadOTPNew("otp");
            }
            else
            {
                await LoadOTPNew("otp");
            }



            // This runs even after the OTP branch has pushed the confirmation page and removed
            // this one.
            btnSubmit.IsEnabled = true;
            timesStack.IsEnabled = true;
            btnRequestHistory.IsEnabled = true;
        }

        async Task LoadOTPNew(string nextAction)
        {
            ResultEntity otp = new ResultEntity();
            // Both branches call the same service and differ only in the nextAction passed to it
            // and in what happens on "Success".
            if (nextAction == "fingerPrint")
            {
                otp = await new RestTransactionLimitService().SendAdvanceTransactionStudentNew("", nextAction);

                if (otp.Status == "Success")
                {
                    await SubmitLimit();
                }
                else if (otp.Status == "Wrong")
                {
                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, otp);
                }
            }
            else
            {


                otp = await new RestTransactionLimitService().SendAdvanceTransactionStudentNew("", nextAction);

                if (otp.Status == "Success")
                {
                    var otpPage = new ConfirmOTPNewPage(this, nextAction);

                    // The new page is pushed before this one is removed, so the navigation stack
                    // is never left empty. Going back from the OTP page then skips this page.
                    await Navigation.PushAsync(otpPage);
                    Navigation.RemovePage(this);
                }
                else if (otp.Status == "Wrong")
                {
                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, otp);
                }
            }
        }

        async Task SubmitLimit()
        {
            btnSubmit.IsEnabled = false;
            // Participant and OTP are passed as null because the fingerprint check takes the place
            // of an OTP.
            ResultEntity data = await new RestTransactionLimitService().GetSaveTransactionLimitStudentNew(
                    participant_id: null,
                    opt: null,
                    nextAction: "fingerPrint");

            if (data.Status == "Success")
            {
                btnSubmit.IsEnabled = true;
            }
            else
            {
                // The server's error text is placed between two resource strings to form a single
                // message.
                await DisplayAlert("", StringResources.otp_submit_error_1 + data.ErrorMessage + StringResources.otp_submit_error_2, StringResources.button_ok);
                btnSubmit.IsEnabled = true;
            }
        }

        public async Task<string> GetOTP(string optSelect)
        {
            var data = await new RestApiService().GetOTPNew("");
            return data.OTP;
        }

        /// <summary>
        /// The request always uses "otp" as nextAction, whatever optSelect holds. The method is
        /// public, and this page instance is passed to ConfirmOTPNewPage.
        /// </summary>
        public async Task LoadOTPForResendPage(string optSelect)
        {
            ResultEntity data = new ResultEntity();


            data = await new RestTransactionLimitService().SendAdvanceTransactionStudentNew("", "otp");

            if (data.Status == "Success")
            {
                await DisplayAlert("", StringResources.otp_success, StringResources.button_ok);
            }
            else if (data.Status == "Wrong")
            {
                await DisplayAlert(null, data.ErrorMessage, StringResources.button_ok);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(this, data);
            }
        }

        async void SwitchLanguage(object sender, EventArgs e)
        {
            FindWrongUIElement.CheckErrorUI(btnRequestHistory);
        }

        async void BtnRequestHistoryClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TransactionLimitHistory());
        }

        void SliderSwipedLeft(object sender, EventArgs e)
        {
            // The bound keeps inputTimes within 0..Length-1. For example, with three options,
            // swiping left from index 2 does nothing.
            if (inputTimes < input.InputArrayOriginal.Length - 1)
            {
                inputTimes++;
                labelInputSl.Text = input.InputArrayOriginal[inputTimes];
                // InputArray is reset to the full original array after every step.
                input.InputArray = input.InputArrayOriginal;
            }
        }

        void SliderSwipedRight(object sender, EventArgs e)
        {
            // Stops at index 0, so swiping right on the first option has no effect.
            if (inputTimes > 0)
            {
                inputTimes--;
                labelInputSl.Text = input.InputArrayOriginal[inputTimes];
                input.InputArray = input.InputArrayOriginal;
            }
        }

        void SliderTapped(object sender, EventArgs e)
        {
            setLabelInput(labelInputSl);
        }
    }
}
