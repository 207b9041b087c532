/*
 * Confirms a digital lending application with an OTP: two callbacks derived from
 * ConfirmOTPCallbackNew take the reference number and password entered on a ConfirmOTPNewPage,
 * store them on RegisterDetailModel.Current and send them to
 * PrinoMex.Current.Connection.DigitalLending_ApplyLoanConfirmOTP. Both callbacks read and write
 * the shared RegisterDetailModel.Current, so it must be filled in before the OTP page invokes
 * them. The response picks the next screen: some errors replace the navigation stack with a result
 * page, others show a dialog and clear the OTP for another try. On success MyOTPCallback goes to a
 * waiting page, while MyOTPDisagreeCallback shows a success page whose done button leads to a
 * rejection page. All UI work after the request is posted to the main thread.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRegisterDetailConfirmNCBPage : ContentPage
    {
        /// <summary>
        /// Callback for the path that ends on DigitalLendingOfWaitingPage after a successful
        /// confirmation.
        /// </summary>
        public class MyOTPCallback : ConfirmOTPCallbackNew
        {
            /// <summary>
            /// Pops the OTP page without awaiting, so this returns before the navigation finishes.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns true once the request has completed or failed; the screen change itself is
            /// queued on the main thread and may happen after this returns.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    // Stored on the shared model so the values sent below are the ones just
                    // entered.
                    RegisterDetailModel.Current.OTPRefNo = otpReferenceNo;
                    RegisterDetailModel.Current.OTPPassword = otpPasword;

                    DGLRequestLoanTempEntity loan;
                    // When the mode string equals "sim", no loan entity is built and null is
                    // passed to the request.
                    if (PrinoMex.Current.Mode == "sim")
                    {
                        loan = null;
                    }
                    else
                    {
                        loan = RegisterDetailModel.GetDGLRequestLoanTempEntity(RegisterDetailModel.Current);
                    }
                    // ApplyType is cast to int for the call; the NCB consent flag is sent along
                    // with the OTP values.
                    var responseApply = await PrinoMex.Current.Connection.DigitalLending_ApplyLoanConfirmOTP((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.OTPPassword, RegisterDetailModel.Current.OTPRefNo, loan, RegisterDetailModel.Current.IsNCBConsentModel);

                    if (responseApply.IsError())
                    {
                        // A null IsUnsuccessPage counts as false, so only an explicit true swaps
                        // the stack for an error result page.
                        if (responseApply.IsUnsuccessPage.HasValue && responseApply.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, responseApply.ErrorMessage));
                            });
                        }
                        else
                        {
                            // For recoverable errors the waiting sign is removed first so the
                            // dialog stays visible, and the OTP is cleared after the dialog closes
                            // so the user can enter it again.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                await ErrorUtils.ShowErrorDialog(page, responseApply);
                                page.ClearOTP();
                            });
                        }
                    }
                    else
                    {
                        // The server's CreatedDate is saved as the NCB reference time before the
                        // waiting page is shown.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            RegisterDetailModel.Current.NCBRefDateTime = responseApply.CreatedDate;
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfWaitingPage());
                            page.ClearOTP();
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from the request, is logged and turned into an
                    // error result page showing its message.
                    Helper.DebugError(this, ex);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, ex.Message));
                    });
                }
                finally
                {
                    // Runs before the queued main-thread work, so the sign is removed even when no
                    // navigation takes place.
                    FullWaitingSign.RemoveWaitingSign(page);
                }

                // Every path that reaches here reports true to the OTP page.
                return true;
            }
        }

        /// <summary>
        /// Callback for the disagree path: it uses the same request but different result screens.
        /// </summary>
        public class MyOTPDisagreeCallback : ConfirmOTPCallbackNew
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

                    DGLRequestLoanTempEntity loan;
                    // Unlike MyOTPCallback, the loan entity is always built here, whatever the
                    // mode.
                    loan = RegisterDetailModel.GetDGLRequestLoanTempEntity(RegisterDetailModel.Current);
                    var responseApply = await PrinoMex.Current.Connection.DigitalLending_ApplyLoanConfirmOTP((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.OTPPassword, RegisterDetailModel.Current.OTPRefNo, loan, RegisterDetailModel.Current.IsNCBConsentModel);

                    if (responseApply.IsError())
                    {
                        if (responseApply.IsUnsuccessPage.HasValue && responseApply.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, responseApply.ErrorMessage));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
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
                            // Success page with a green check, the disagree message and a
                            // back-to-main button; the three null arguments leave those parts of
                            // the page empty.
                            DigitalLendingOfRegisterResultPage page1 = new DigitalLendingOfRegisterResultPage(ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png"), DigitalLendingResources.register_result_success_title, DigitalLendingResources.register_result_disagree_message, null, null, null, DigitalLendingResources.register_result_back_to_main_page, false);
                            // The done button does not go straight back; it leads to a second,
                            // rejection-style result page.
                            page1.DoneButtonClicked += (p) =>
                            {
                                // Run off the UI thread so the two-second wait with the waiting
                                // sign on page p does not block input handling.
                                Task.Run(async () =>
                                {
                                    FullWaitingSign.ShowWaitingSign(p);
                                    await Task.Delay(2000);
                                    FullWaitingSign.RemoveWaitingSign(p);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Navigation is relative to the OTP page captured earlier,
                                        // not to p, and it replaces the stack with the rejection
                                        // result page.
                                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"), DigitalLendingResources.register_result_error_title, DigitalLendingResources.final_apply_rejected_msg1, null, DigitalLendingResources.final_apply_rejected_msg2, null, DigitalLendingResources.register_result_back_to_main_page, false));
                                    });
                                });
                            };

                            // The handler is attached before the push so the first tap on the done
                            // button is already handled.
                            await NavigationUtils.PushAndRemoveNavigationStack(page, page1);
                            page.ClearOTP();
                        });
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, ex.Message));
                    });
                }
                finally
                {
                    // Same cleanup as in MyOTPCallback, so the waiting sign is taken off the OTP
                    // page on both success and failure.
                    FullWaitingSign.RemoveWaitingSign(page);
                }

                return true;
            }
        }
    }
}
