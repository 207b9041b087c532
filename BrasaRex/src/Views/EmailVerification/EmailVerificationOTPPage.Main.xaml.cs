/*
 * A page for confirming an email address with a six-digit code typed on an on-screen number pad.
 * The typed digits are kept in DisplayText and shown as six checked indicators. At six digits the
 * code goes to ConfirmOTPEmail together with the reference label text and the notification flag.
 * The returned result code decides whether an alert is shown and the digits cleared, or the flow
 * moves on to a success or unsuccess page. OTPResent_Tapped requests a fresh code and writes its
 * reference into the label that later submissions read.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.ExtentionClass;
using System.Runtime.CompilerServices;
using BrasaRex.Services;

namespace BrasaRex.Views.EmailVerification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationOTPPage : ContentPage
    {
        /// <summary>
        /// Digits typed so far. NumPad_Clicked appends and trims it, and ClearOTP resets it to
        /// empty.
        /// </summary>
        string DisplayText = "";
        /// <summary>
        /// Set to false while a confirmation request is running. The finally block in
        /// OTPBox1_OTPCompleted sets it back on every exit path.
        /// </summary>
        bool isNotSubmitClick = true;
        bool isNotChangeMobileClick = true;
        bool isNotActionClick = true;
        /// <summary>
        /// Reference passed to the constructor and copied into OTPBox1 and lblOTPReferenceNo.
        /// Submissions read the label instead, which OTPResent_Tapped can overwrite.
        /// </summary>
        public string OTP_ReferenceNo = "";
        private string _isEmail = "";
        /// <summary>
        /// Passed unchanged as the last argument of ConfirmOTPEmail.
        /// </summary>
        private bool isNotiEmail = false;

        public EmailVerificationOTPPage(string otpReference, string email = null,bool isNoti = false)
        {
            

            OTP_ReferenceNo = otpReference;
            isNotiEmail = isNoti;

            // InitializeComponent must run before the named controls below are touched, because
            // they are only created when the XAML loads.
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            this.IsEmail = email;
            this.lblEmailOTP.Text = this.IsEmail;


            OTPBox1.OTPMode = SyrorelOTPBox.OTPFlow.None;
            OTPBox1.OTPReference = OTP_ReferenceNo;
            lblOTPReferenceNo.Text = OTP_ReferenceNo;
            SyrorelBackPage.Text = UserProfileResources.UserProfile_button_back;
            lblHeaderPage.Text = EmailVerificationResources.Verify_Email_Header_OTP;


            OTPBox1.IsVisible = false;
            NewOTPBox1.IsVisible = true;
            lblEmailOTP.Margin = new Thickness(0, 0, 0, -2);


            UpdateLoadPage();
            
        }
        /// <summary>
        /// Holds the email address, not a flag. It is shown in lblEmailOTP and sent when a new code
        /// is requested.
        /// </summary>
        public string IsEmail
        {
            get => _isEmail;
            set
            {
                _isEmail = value;
                OnPropertyChanged("lblEmailOTP");
            }
        }


        /// <summary>
        /// Dispatches the indicator update to the main thread, so it can be called from code that
        /// resumes after an await.
        /// </summary>
        private void InitialOTPBox(string otpPassword)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }

        private void InitialOTPBoxOrg(string otpPassword)
        {
            try
            {
                // For example, "123" has length 3, so imgOTP1 to imgOTP3 are checked and imgOTP4
                // to imgOTP6 are unchecked; an empty string unchecks all six.
                int otpData = otpPassword.Length;

                this.imgOTP1.Checked = otpData > 0;
                this.imgOTP2.Checked = otpData > 1;
                this.imgOTP3.Checked = otpData > 2;
                this.imgOTP4.Checked = otpData > 3;
                this.imgOTP5.Checked = otpData > 4;
                this.imgOTP6.Checked = otpData > 5;
                ForceLayout();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Closes the top modal page when a modal is open, otherwise pops the top page of the
        /// navigation stack.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {

            if (this.Navigation.ModalStack.Count > 0)
            {
                return this.Navigation.PopModalAsync();
            }
            return this.Navigation.PopAsync();
        }


        public void UpdateWaitingSign(bool isShow)
        {
            if (isShow)
            {
                FullWaitingSign.ShowWaitingSign(this);
            }
            else
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        public void ClearOTP()
        {
            DisplayText = "";
            InitialOTPBox("");

        }
        private void UpdateLoadPage()
        {
            
        }
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }

        private async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            try
            {
                int iDigitCount = 6;

                if (DisplayText.Length <= iDigitCount)
                {
                    // "<" removes the last digit. On empty text nothing is removed, but the
                    // indicators are still redrawn.
                    if (ne.KeyValue == "<")
                    {
                        if (DisplayText != "")
                        {
                            string NewText = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = NewText;
                        }
                    }
                    else if (ne.KeyValue == ".")
                    {
                        // The "." and "CM" keys leave the code and the indicators unchanged.
                        return;
                    }
                    else if (ne.KeyValue == "CM")
                    {
                        return;
                    }

                    else
                    {
                        // A seventh digit is ignored, so the text never grows past six characters.
                        if (DisplayText.Length >= iDigitCount)
                        {
                            return;
                        }
                        DisplayText += ne.KeyValue;
                    }


                    InitialOTPBox(DisplayText);


                    if (DisplayText.Length == iDigitCount)
                    {
                        // Waits 100 ms after the sixth indicator is drawn before submitting the
                        // code.
                        await Task.Delay(100);
                        var result = new OTPCompletedEventArgs(DisplayText);
                        OTPBox1_OTPCompleted(this, result);
                        if (!result.IsValid)
                        {
                            DisplayText = "";
                            InitialOTPBox(DisplayText);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

        }

        async Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
        {

            BrasaRex.DTO.ResultEntity result = new BrasaRex.DTO.ResultEntity();
            BrasaRex.DTO.EmailVerEntity data = new DTO.EmailVerEntity();

            var resultCode = 2;
            isNotSubmitClick = true;

            try
            {
                if (isNotSubmitClick)
                {


                    isNotSubmitClick = false;
                    FullWaitingSign.ShowWaitingSign(this);
                    // The reference is read from the label, so after OTPResent_Tapped the code is
                    // checked against the newly issued reference.
                    result = await BrasaRex.SAL.PrinoMex.Current.Connection.ConfirmOTPEmail(this.lblOTPReferenceNo.Text, e.OTPPasswod,this.isNotiEmail);
                    FullWaitingSign.RemoveWaitingSign(this);


                    if (result != null && !ExtentionStaticClass.IsNullOrEmpty(result.ResultID))
                    {
                        // Convert.ToInt32 throws on a non-numeric ResultID. That lands in the
                        // catch below, which removes the waiting sign, clears the digits and shows
                        // the error dialog.
                        resultCode = Convert.ToInt32(result.ResultID);

                        // With Result true, any non-zero code below 3 (1, 2 or negative) alerts
                        // and clears. Code 0 opens the success page. Any code of 3 or more opens
                        // the unsuccess page whatever Result is. Anything else, such as Result
                        // false with code 1, alerts and clears.
                        if (result.Result && resultCode != 0 && resultCode < 3)
                        {
                            this.ClearOTP();
                            await this.DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                        }
                        else if (result.Result && resultCode == 0)
                        {
                            var textHeaderSuccess = EmailVerificationResources.Verified_Successful;
                            var textMessageSuccess = EmailVerificationResources.Msg_Successful;

                            // The success page receives the server result plus the verified header
                            // and message texts, and NavigationUtils is given 1 as its last
                            // argument.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new EmailVerificationSuccessPage(result,textHeaderSuccess,textMessageSuccess,true), 1);
                        }
                        else if (resultCode >= 3)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new EmailVerificationUnsuccessPage(result), 1);
                        }
                        else
                        {
                            this.ClearOTP();
                            await this.DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                        }
                    }
                    else
                    {
                        //Failed
                        this.ClearOTP();
                        // Reached when the call returns a result with an empty ResultID. The
                        // server's error message is shown after the digits are cleared.
                        await this.DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                    }


                    isNotSubmitClick = true;
                }
            }
            catch (Exception ex)
            {
                // The waiting sign is removed here too, because the removal after the server call
                // is skipped when that call throws.
                FullWaitingSign.RemoveWaitingSign(this);
                this.ClearOTP();
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                isNotSubmitClick = true;

            }

        }

        private void OTPBox1_ActionClick(object sender, EventArgs e)
        {
            if (!isNotActionClick)
            {
                return;
            }
            isNotActionClick = false;


            isNotActionClick = true;
        }

        private void OTPBox1_ChangeMobileClick(object sender, EventArgs e)
        {
            if (!isNotChangeMobileClick)
            {
                return;
            }
            isNotChangeMobileClick = false;


            isNotChangeMobileClick = true;
        }


        /// <summary>
        /// Sends the hardware back button to the same pop as the on-screen back button. Returning
        /// true stops the platform's default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(this, null);



            return true;
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
        }



        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }



        /// <summary>
        /// Requests a new code for the stored address and clears the typed digits whatever the
        /// outcome. On success the new reference replaces the label text; otherwise the server's
        /// message is shown. An exception from the request is not caught here.
        /// </summary>
        private async void OTPResent_Tapped(object sender, EventArgs e)
        {
            var ResultEn = await BrasaRex.SAL.PrinoMex.Current.Connection.VerifyEmailRequestOTP(this.IsEmail);
            ClearOTP();
            if (ResultEn.Result)
            {
                this.lblOTPReferenceNo.Text = ResultEn.ResultValue;
            }
            else
            {
                await this.DisplayAlert("", ResultEn.ErrorMessage, StringResources.button_ok);
            }
        }
    }
}
