/*
 * Lets the user go back or confirm submitting a loan application without giving NCB consent, with
 * an OTP step in between. Confirming clears the consent flag on the shared
 * RegisterDetailModel.Current, asks the server for an OTP reference and pushes an OTP entry page
 * wired to MyOTPCallback. The callback then sends the stored form with the entered OTP and swaps
 * the OTP page for a result page. Both steps share state only through RegisterDetailModel.Current,
 * so ConfirmButton_Clicked must fill it before OnConfirmOTP reads ApplyType, the OTP fields and
 * the consent flag.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.DigitalLendingOfRegisterResultPage;

namespace BrasaRex.Views.DigitalLending
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailConfirmNCBDisagreePage : ContentPage
    {
        public DigitalLendingOfRegisterDetailConfirmNCBDisagreePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        void EditButton_Clicked(object sender, System.EventArgs e)
        {
            // Goes back to the previous page without changing anything on the shared model.
            Navigation.PopAsync();
        }

        async void ConfirmButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Set before the OTP request so that the apply call made later in OnConfirmOTP
                // sends consent as false.
                RegisterDetailModel.Current.IsNCBConsentModel = false;
                ResultEntity responseOTP = await PrinoMex.Current.Connection.DigitalLending_GetOTP((int)RegisterDetailModel.Current.ApplyType);
                if (responseOTP.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, responseOTP);
                    return;
                }

                // The server's reference number is kept on the model and also passed to the OTP
                // page for display.
                RegisterDetailModel.Current.OTPRefNo = responseOTP.ResultValue;
                // Clears any password left from an earlier attempt; OnConfirmOTP overwrites it
                // with the entered value.
                RegisterDetailModel.Current.OTPPassword = "";
                MyOTPCallback otpCallBack = new MyOTPCallback();

                var otpPage = new ConfirmOTPNewPage(StringResources.button_back,
                    StringResources.OTPPage_header_page,
                    RegisterDetailModel.Current.OTPRefNo, otpCallBack, SyrorelOTPBox.OTPFlow.Normal);

                // The push is posted to the main thread and not awaited, so the finally block can
                // remove the waiting sign before the OTP page appears.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithTabBar(this, otpPage);
                });
            }
            catch (Exception ex)
            {
                // A thrown exception is logged and shown in a dialog; the return still runs the
                // finally block.
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        public class MyOTPCallback : ConfirmOTPCallbackNew
        {
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    RegisterDetailModel.Current.OTPRefNo = otpReferenceNo;
                    RegisterDetailModel.Current.OTPPassword = otpPasword;
                    // Builds the request form from the model after the OTP fields are written, so
                    // it reflects the values just entered.
                    DTO.DigitalLending.DGLRequestLoanTempEntity formTemp = RegisterDetailModel.GetDGLRequestLoanTempEntity(RegisterDetailModel.Current);
                    ResultEntity responseApply = await PrinoMex.Current.Connection.DigitalLending_ApplyLoanConfirmOTP((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.OTPPassword, RegisterDetailModel.Current.OTPRefNo, formTemp, RegisterDetailModel.Current.IsNCBConsentModel);


                    if (responseApply.IsError())
                    {
                        // IsUnsuccessPage is nullable, and null counts as false. Only an explicit
                        // true replaces the OTP page with an error result page; any other error
                        // leaves the user on the OTP page with a dialog and a cleared OTP box, so
                        // they can retry.
                        if (responseApply.IsUnsuccessPage != null && (bool)responseApply.IsUnsuccessPage)
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page,
                                                    new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, responseApply.ErrorMessage), 1);
                            });
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Removed here as well as in finally because this block runs
                                // later, after the method may already have returned.
                                FullWaitingSign.RemoveWaitingSign(page);

                                await ErrorUtils.ShowErrorDialog(page, responseApply);
                                page.ClearOTP();
                            });

                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            DigitalLendingOfRegisterResultPage resultPage = new DigitalLendingOfRegisterResultPage(
                                ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png"),
                                DigitalLendingResources.register_result_success_title,
                                DigitalLendingResources.register_result_disagree_message,
                                null,
                                null,
                                null,
                                DigitalLendingResources.register_result_back_to_main_page);
                            // When Done is pressed, the result page shows a waiting sign for 2000
                            // ms, then is replaced by a page built from the rejection title and
                            // messages.
                            resultPage.DoneButtonClicked += (p) =>
                            {
                                Task.Run(async () =>
                                {
                                    FullWaitingSign.ShowWaitingSign(p);
                                    await Task.Delay(2000);
                                    FullWaitingSign.RemoveWaitingSign(p);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(page,
new DigitalLendingOfRegisterResultPage(
    ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
    DigitalLendingResources.register_result_error_title,
    DigitalLendingResources.final_apply_rejected_msg1,
    null,
    DigitalLendingResources.final_apply_rejected_msg2,
    null,
    DigitalLendingResources.register_result_back_to_main_page), 1);
                                    });
                                });
                                
                            };
                            await NavigationUtils.PushAndRemoveNavigationStack(page,
                                resultPage, 1);
                            // Runs after the result page has been pushed, so the entered OTP is
                            // cleared on the page being left.
                            page.ClearOTP();
                        });

                    }
                
                }
                catch (Exception ex)
                {
                    // Here this is the callback object, not a page.
                    Helper.DebugError(this, ex);
                    // An unexpected exception ends the flow on an error result page carrying the
                    // exception message.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page,
                                            new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, ex.Message), 1);
                    });
                    return true;
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }

                // The method returns true on every path, including server errors and exceptions.
                return true;
            }
        }
    }
}
