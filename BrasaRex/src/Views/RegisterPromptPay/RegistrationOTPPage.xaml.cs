/*
 * Takes a one-time password, submits it through the shared connection's RegisterAnyID call and
 * routes on the result. The OTP control's completion handler runs only for a valid code and turns
 * the busy flag on while the call is awaited. The result then leads to one of three outcomes:
 * ResultPage with the constructor's three flags, an alert with the mobile error message, or a
 * general error dialog. Each outcome ends by clearing the OTP box.
 */
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationOTPPage : ContentPage
    {
        /// <summary>
        /// Bound flag for the waiting indicator; the setter raises change notification so the view
        /// updates.
        /// </summary>
        private bool _isFullWaitingSignRunning = false;

        private string _OTPRefNo;
        private bool _isOne;
        private bool _isMobileCheck;
        private bool _isCitizenCheck;

        public bool IsFullWaitingSignRunning
        {
            get { return _isFullWaitingSignRunning; }
            set
            {
                _isFullWaitingSignRunning = value;
                OnPropertyChanged("IsFullWaitingSignRunning");
            }
        }

        public string OTPRefNo
        {
            get { return _OTPRefNo; }
            set { _OTPRefNo = value; OnPropertyChanged("OTPRefNo"); }
        }

        /// <summary>
        /// Taken from the shared current instance when the page is created, not looked up on each
        /// call.
        /// </summary>
        private SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;


        public RegistrationOTPPage(string otpRefNo, bool isOne, bool isMobileCheck, bool isCitizenCheck)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Stored with a leading space, so "123456" is held as " 123456".
            OTPRefNo = " " + otpRefNo;
            _isOne = isOne;
            _isMobileCheck = isMobileCheck;
            _isCitizenCheck = isCitizenCheck;

            // The page is its own binding source, so bindings resolve to OTPRefNo and
            // IsFullWaitingSignRunning.
            BindingContext = this;  
        }

        private async Task OnOTPCompleted(object sender, OTPCompletedEventArgs e)
        {
            // For an invalid code nothing happens, and the box keeps what was typed.
            if (e.IsValid)
            {
                string pass = e.OTPPasswod;

                IsFullWaitingSignRunning = true;
                DTO.RegisterAnyIDResultEntity result = await connection.RegisterAnyID(pass);
                // Reset before the result is checked, so the indicator is off before any
                // navigation or dialog.
                IsFullWaitingSignRunning = false;

                try
                {
                    if (!result.IsError())
                    {
                        if (result.OTPResult)
                        {
                            // redirect to result page
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ResultPage(result, _isOne, _isMobileCheck, _isCitizenCheck), 1);

                            OTPBox.ClearOTP();

                        }
                        else
                        {
                            // If OTPResult is false but MobileResult is true, no alert is shown
                            // and the box is only cleared.
                            if (!result.MobileResult)
                            {
                                await DisplayAlert(null, result.ErrorMessageMobile, NewLoanResources.loan_ok);
                            }

                            OTPBox.ClearOTP();
                        }
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                      
                        OTPBox.ClearOTP();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
