/*
 * Confirms a credit card application in which the applicant has not accepted e-consent, by
 * requesting an OTP and then submitting the application once that OTP is entered. The confirm
 * handler clears the consent flag in the shared RegisterDetailModel.Current, requests an OTP
 * reference, and opens a ConfirmOTPNewPage driven by the nested MyOTPCallback. When the user
 * confirms the OTP, the callback writes the reference and password into the same model, builds the
 * request from it, submits it, and replaces the navigation stack with a result page or shows an
 * error dialog. The edit button simply pops back.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailConfirmNCBDisagreePage : ContentPage
    {
        /// <summary>
        /// Computed once in the constructor and then copied into MyOTPCallback, so the OTP page and
        /// the result pages use the same language choice as this page.
        /// </summary>
        bool thaiOnly = false;

        public DigitalLendingOfCreditCardRegisterDetailConfirmNCBDisagreePage()
        {
            // Only a credit card application whose product company code is "ZENVARO" uses the
            // Thai-only texts. A null Product compares as null, so thaiOnly stays false.
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";

            // The named controls below are only assigned by InitializeComponent, so the Thai-only
            // texts must be set after this call. When thaiOnly is false, the texts defined in XAML
            // stay as they are.
            InitializeComponent();

            if (thaiOnly)
            {
                BackButton.Text                = DigitalLendingCreditCardResources.back_thaionly;
                MessageLabel.MessageTitle      = DigitalLendingCreditCardResources.register_detail_confirm_page_ncbdisagree_title_thaionly;
                MessageLabel.MessageDetail     = DigitalLendingCreditCardResources.register_detail_confirm_page_ncbdisagree_message1_thaionly;
                Message2Label.Text             = DigitalLendingCreditCardResources.register_detail_confirm_page_ncbdisagree_message2_thaionly;
                EditButton.Text                = DigitalLendingCreditCardResources.register_detail_confirm_page_ncbdisagree_edit_thaionly;
                ConfirmButton.Text             = DigitalLendingCreditCardResources.register_detail_confirm_page_ncbdisagree_confirm_thaionly;
            }

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Pops back to the previous page without changing anything in RegisterDetailModel.Current.
        /// The PopAsync task is not awaited.
        /// </summary>
        private void EditButton_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }

        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The finally block removes this sign on every path, including the early return
                // after a failed OTP request.
                FullWaitingSign.ShowWaitingSign(this);

                // The callback later passes this false flag to
                // DigitalLending_ApplyZENVAROConfirmOTP, so the submission carries the consent as
                // not accepted.
                RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg = false;

                //================ GET OTP ===============
                ResultEntity resultGetOTP = await PrinoMex.Current.Connection.DigitalLending_GetOTP((int)RegisterDetailModel.Current.ApplyType);
                // On failure the error dialog is shown and the OTP page is never opened. The
                // finally block still runs and removes the waiting sign.
                if (resultGetOTP.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, resultGetOTP);
                    return;
                }

                // ResultValue of a successful OTP request is kept as the reference shown on the
                // OTP page. The password is reset so that no earlier entry is still in the model.
                RegisterDetailModel.Current.OTPRefNo = resultGetOTP.ResultValue;
                RegisterDetailModel.Current.OTPPassword = "";

                //================ OPEN OTP AND SUBMIT APPLY ===============
                MyOTPCallback otpCallback = new MyOTPCallback(thaiOnly);

                var headerText = thaiOnly ? StringResources.OTPPage_header_page_thaionly : StringResources.OTPPage_header_page;

                SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.Normal;

                var otpPage = new ConfirmOTPNewPage(thaiOnly ? DigitalLendingCreditCardResources.back_thaionly : DigitalLendingCreditCardResources.back,
                    headerText,
                    RegisterDetailModel.Current.OTPRefNo,
                    otpCallback,
                    otpFlow,
                    null, null, thaiOnly,
                    false, false);
                // The push is queued on the main thread, so the finally block can remove the
                // waiting sign before the OTP page actually appears.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithTabBar(this, otpPage);
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Receives the back and confirm events of the ConfirmOTPNewPage opened above. It holds its
        /// own copy of thaiOnly for choosing texts.
        /// </summary>
        public class MyOTPCallback : ConfirmOTPCallbackNew
        {
            bool thaiOnly = false;
            public MyOTPCallback(bool thaiOnly)
            {
                this.thaiOnly = thaiOnly;
            }
            /// <summary>
            /// Going back from the OTP page only pops it, which returns to this disagree page.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns true on every path, including errors and exceptions. The outcome is shown to
            /// the user by navigation or dialogs rather than by the return value.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                // Used only by the Done button of the success result page. It shows a waiting sign
                // on the result page for 2000 ms on a background task, then switches to the main
                // thread and replaces the stack with a result page that has the group4 image and
                // the rejected-application texts.
                Action<ContentPage> BackToHomePageAction = (ContentPage p) =>
                {
                    // open waiting for 2 seconds
                    Task.Run(
                            async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(p);
                                await Task.Delay(2000);
                                FullWaitingSign.RemoveWaitingSign(p);

                                Device.BeginInvokeOnMainThread((Action)(async () =>
                                {
                                    //showpage

                                    await NavigationUtils.PushAndRemoveNavigationStack(page,
                                        new DigitalLendingOfRegisterResultPage(ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                                            thaiOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title ,
                                            thaiOnly ? DigitalLendingCreditCardResources.final_apply_rejected_msg1_thaionly : DigitalLendingCreditCardResources.final_apply_rejected_msg1,
                                            null,
                                            thaiOnly ? DigitalLendingCreditCardResources.final_apply_rejected_msg2_thaionly : DigitalLendingCreditCardResources.final_apply_rejected_msg2,
                                            null,
                                            thaiOnly ? DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly : DigitalLendingCreditCardResources.register_result_back_to_main_page, false), 1);
                                }));
                            });
                    
                };

                try
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    // The model is updated before GetDGLRequestCreditCardTempEntity reads it, so
                    // the request and the call both carry the OTP the user just confirmed.
                    RegisterDetailModel.Current.OTPRefNo = otpReferenceNo;
                    RegisterDetailModel.Current.OTPPassword = otpPasword;

                    var request = RegisterDetailModel.GetDGLRequestCreditCardTempEntity(RegisterDetailModel.Current);

                    ResultEntity responseApply = await PrinoMex.Current.Connection.DigitalLending_ApplyZENVAROConfirmOTP((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.OTPPassword, RegisterDetailModel.Current.OTPRefNo, request, RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg);

                    if (responseApply.IsError())
                    {
                        // A true IsUnsuccessPage replaces the stack with the generic error result
                        // page and ends the flow. A false or missing value falls through to the
                        // dialog below.
                        if (responseApply.IsUnsuccessPage.HasValue)
                        {
                            if (responseApply.IsUnsuccessPage.Value)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, responseApply.ErrorMessage), 1);
                                });
                                return true;
                            }
                        }

                        // In this case the user stays on the OTP page: the sign is removed, the
                        // error is shown, and the entered OTP is cleared so it can be typed again.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            await ErrorUtils.ShowErrorDialog(page, responseApply);
                            page.ClearOTP();
                        });

                        return true;
                    }
                    else
                    {
                        // On success the stack is replaced with a result page that has the green
                        // check image and the disagree message, with no second message.
                        Device.BeginInvokeOnMainThread((Action)(async () =>
                        {
                            var resultPage = new DigitalLendingOfRegisterResultPage(ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png"),
                                thaiOnly ? DigitalLendingCreditCardResources.register_result_success_title_thaionly : DigitalLendingCreditCardResources.register_result_success_title,
                                thaiOnly ? DigitalLendingCreditCardResources.register_result_disagree_message_thaionly : DigitalLendingCreditCardResources.register_result_disagree_message,
                                null,
                                null,
                                null,
                                thaiOnly ? DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly : DigitalLendingCreditCardResources.register_result_back_to_main_page,
                                false);
                            // Pressing Done on the result page starts the delayed navigation
                            // defined in BackToHomePageAction.
                            resultPage.DoneButtonClicked += (ContentPage p) =>
                            {
                                BackToHomePageAction(p);
                            };
                            // ClearOTP runs only after the navigation has completed.
                            await NavigationUtils.PushAndRemoveNavigationStack(page, resultPage, 1);
                            page.ClearOTP();
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from building the request or from the call replaces the stack
                    // with the error result page, using the exception message as its text. The
                    // waiting sign is removed after that navigation.
                    Helper.DebugError(this, ex);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, ex.Message), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }
                // Reached after the success path or after the catch. At that point the navigation
                // has only been queued and may not have run yet.
                return true;
            }
        }
    }
}
