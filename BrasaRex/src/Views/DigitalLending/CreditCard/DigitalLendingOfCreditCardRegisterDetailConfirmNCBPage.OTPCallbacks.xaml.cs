/*
 * Supplies two OTP confirmation callbacks for the credit card register confirm page;
 * ConfirmOTPNewPage calls them through ConfirmOTPCallbackNew. Both write the entered OTP reference
 * and password into the shared RegisterDetailModel.Current, build a request from that model and
 * send it with DigitalLending_ApplyZENVAROConfirmOTP while a waiting sign covers the page. A
 * response error either replaces the navigation stack with an error result page or shows a dialog
 * and clears the OTP for another try, and an exception always ends on the error result page. On
 * success the first callback records the returned timestamps and opens the waiting page, while the
 * disagree callback shows a result page whose done button leads on to a rejection page.
 */
using BrasaRex.Properties;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.DigitalLendingOfRegisterResultPage;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
	public partial class DigitalLendingOfCreditCardRegisterDetailConfirmNCBPage : ContentPage
	{
        /// <summary>
        /// Callback for the accepting path: a successful confirm ends on
        /// DigitalLendingOfCreditCardWaitingPage.
        /// </summary>
        public class MyOTPCallback : ConfirmOTPCallbackNew
        {
            /// <summary>
            /// The PopAsync task is not awaited, so this returns as soon as the pop is started.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns true on every path, including after an exception, so the result never
            /// signals failure to the caller. All navigation is queued with
            /// Device.BeginInvokeOnMainThread, which does not wait for the queued work, so the
            /// method can return before the next page is shown.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    // The OTP values are stored on the shared model before the request entity is
                    // built from that same model, and are also sent as separate arguments.
                    RegisterDetailModel.Current.OTPRefNo = otpReferenceNo;
                    RegisterDetailModel.Current.OTPPassword = otpPasword;

                    var req = RegisterDetailModel.GetDGLRequestCreditCardTempEntity(RegisterDetailModel.Current);
                    var responseApply = await PrinoMex.Current.Connection.DigitalLending_ApplyZENVAROConfirmOTP
                    (
                        (int)RegisterDetailModel.Current.ApplyType,
                        RegisterDetailModel.Current.OTPPassword,
                        RegisterDetailModel.Current.OTPRefNo,
                        req,
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg
                    );
                    if (responseApply.IsError())
                    {
                        // IsUnsuccessPage is nullable, and only an explicit true leads to the
                        // error result page; null or false takes the dialog branch.
                        if (responseApply.IsUnsuccessPage.HasValue && responseApply.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, responseApply.ErrorMessage));
                            });
                        }
                        else
                        {
                            // The waiting sign is removed before the dialog so the user can read
                            // it, and the OTP is cleared afterwards so the same page can take a
                            // new code.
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
                            // The response's CreatedDate and UpdatedDate are copied into the
                            // shared model before leaving, so later pages can read them from
                            // RegisterDetailModel.Current.
                            RegisterDetailModel.Current.NCBRefDateTime = responseApply.CreatedDate;
                            RegisterDetailModel.Current.OTPDateTime = responseApply.UpdatedDate;

                            await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfCreditCardWaitingPage());
                            page.ClearOTP();
                        });
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    // The error result page is pushed first and the waiting sign is removed
                    // afterwards, inside the same main-thread callback.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, ex.Message));
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }

                return true;
            }

            /// <summary>
            /// Attempts to delete the current draft and then always shows a result page built from
            /// the given image and texts, because the navigation sits in the finally block.
            /// </summary>
            private async Task GotoPage(ConfirmOTPNewPage page, ImageSource image, String txtTitle, String txtMessage, String txtMessage2, String txtMessage3, String txtMessage4, String txtBtnBack)
            {
                try
                {
                    // The inner try swallows any error from deleting the draft after logging it,
                    // so a failed delete never stops the navigation below.
                    try
                    {
                        // Nothing is deleted when the model has no DraftId, or when
                        // Helper.IsFixTestMyDeviceGUID is set.
                        if (!Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                        {
                            if (!Helper.IsFixTestMyDeviceGUID)
                            {
                                var certificationResult = await PrinoMex.Current.Connection.DigitalLending_DeleteDraft(RegisterDetailModel.Current.DraftId);
                                Helper.PrintDebugJSON(" -> Delete Draft : On Server : ResponseData", certificationResult);

                                // The draft is looked up in the cached list by DraftId, ignoring
                                // case. If it is not found, the list is reloaded from
                                // RegisterDraftHelper.GetDraftList into the model and searched
                                // once more.
                                var deleteItem = RegisterDetailModel.Current.ResponseDraftDataList.DataList.FirstOrDefault(o => RegisterDetailModel.Current.DraftId.Equals(o.DraftId, StringComparison.OrdinalIgnoreCase));
                                if (deleteItem == null)
                                {
                                    RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                                    deleteItem = RegisterDetailModel.Current.ResponseDraftDataList.DataList.FirstOrDefault(o => RegisterDetailModel.Current.DraftId.Equals(o.DraftId, StringComparison.OrdinalIgnoreCase));
                                }
                                Helper.PrintDebugJSON(" -> Delete Draft : On Mobile : ResponseData", certificationResult);
                                // The local copy is deleted only when a matching draft was found.
                                // If neither list holds it, only the server-side delete has
                                // happened.
                                if (deleteItem != null)
                                {
                                    RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, deleteItem);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                }
                finally
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(image, txtTitle, txtMessage, txtMessage2, txtMessage3, txtMessage4, txtBtnBack));
                }
            }

        }

        /// <summary>
        /// Callback for the disagreeing path: a successful confirm shows a success result page with
        /// the disagree message, then a rejection page once its done button is pressed.
        /// </summary>
        public class MyOTPDisagreeCallback : ConfirmOTPCallbackNew
        {
            /// <summary>
            /// Chooses the _thaionly variant of every resource string this callback shows, on both
            /// result pages.
            /// </summary>
            bool thaiOnly;

            public MyOTPDisagreeCallback(bool thaiOnly)
            {
                this.thaiOnly = thaiOnly;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// The flow matches MyOTPCallback.OnConfirmOTP up to a successful response: same model
            /// updates, same request, the same two error branches, and true returned on every path.
            /// Unlike that method, nothing from the response is stored on success.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    RegisterDetailModel.Current.OTPRefNo = otpReferenceNo;
                    RegisterDetailModel.Current.OTPPassword = otpPasword;

                    var req = RegisterDetailModel.GetDGLRequestCreditCardTempEntity(RegisterDetailModel.Current);
                    var responseApply = await PrinoMex.Current.Connection.DigitalLending_ApplyZENVAROConfirmOTP
                    (
                        (int)RegisterDetailModel.Current.ApplyType,
                        RegisterDetailModel.Current.OTPPassword,
                        RegisterDetailModel.Current.OTPRefNo,
                        req,
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg
                    );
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
                            // Shows the display_big_check_green image with a success title, the
                            // disagree message and a back-to-main-page button text. The three
                            // optional message slots are passed as null.
                            var resultPage = new DigitalLendingOfRegisterResultPage
                                (
                                    Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png"),
                                    thaiOnly ? DigitalLendingCreditCardResources.register_result_success_title_thaionly : DigitalLendingCreditCardResources.register_result_success_title,
                                    thaiOnly ? DigitalLendingCreditCardResources.register_result_disagree_message_thaionly : DigitalLendingCreditCardResources.register_result_disagree_message,
                                    null, null, null,
                                    thaiOnly ? DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly : DigitalLendingCreditCardResources.register_result_back_to_main_page,
                                    false
                                );
                            // Handler for the result page's done button. On a pool thread it shows
                            // a waiting sign on that result page for 2 * 1000 = 2000 ms, removes
                            // it, then queues navigation on the main thread.
                            DoneButtonClickedDelegate doneButtonGlobalCallback = (p) =>
                            {
                                Task.Run(async () =>
                                {
                                    FullWaitingSign.ShowWaitingSign(p);
                                    await Task.Delay(2 * 1000);
                                    FullWaitingSign.RemoveWaitingSign(p);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Navigation starts from the OTP page captured by the
                                        // outer lambda, not from the result page p. It pushes a
                                        // rejection page with the group4 image and the two
                                        // rejection messages in the first and third message slots.
                                        await NavigationUtils.PushAndRemoveNavigationStack(page,
                                        new DigitalLendingOfRegisterResultPage
                                            (
                                                Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                                                thaiOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title,
                                                thaiOnly ? DigitalLendingCreditCardResources.final_apply_rejected_msg1_thaionly : DigitalLendingCreditCardResources.final_apply_rejected_msg1,
                                                null,
                                                thaiOnly ? DigitalLendingCreditCardResources.final_apply_rejected_msg2_thaionly : DigitalLendingCreditCardResources.final_apply_rejected_msg2,
                                                null,
                                                thaiOnly ? DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly : DigitalLendingCreditCardResources.register_result_back_to_main_page,
                                                false
                                            )
                                        , 1);
                                    });
                                });
                            };
                            // The handler is attached before the page is pushed, so it is already
                            // in place when the page first appears.
                            resultPage.DoneButtonClicked += doneButtonGlobalCallback;

                            await NavigationUtils.PushAndRemoveNavigationStack(page, resultPage);
                            // The OTP is cleared only after the push has finished.
                            page.ClearOTP();
                        });
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Same fallback as the first callback: log the exception, open the error
                        // result page with its message, then remove the waiting sign.
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, ex.Message));
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }

                return true;
            }
        }
    }
}
