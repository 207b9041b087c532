/*
 * Reports which of the three terms-page buttons was pressed (agree, disagree or close) to the
 * server through ConfirmEPay. Agree then branches on the reply. A true Result submits at once
 * without a PIN, clears the stored authentication type and QR reference, and returns to the main
 * page. A false Result opens a PIN page whose EPayConfirmPin callback does the submit later.
 * Failures lead to an unsuccess page or an error dialog. Each handler shows the waiting sign first
 * and removes it only after its navigation or dialog has run on the main thread.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Transfer;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.EPayment
{
    public class EPayTermAndCondition : TermandConditionsPageCallBack
    {
        public EPayTermAndCondition()
        {

        }
        /// <summary>
        /// Declared async void as an event override, so exceptions are handled here. The catch
        /// removes the waiting sign and shows the message.
        /// </summary>
        public async override void AgreeButtonClick(TermandConditionsPage page)
        {
            //display loading
            FullWaitingSign.ShowWaitingSign(page);
            var result = new DTO.ResultEntity();
            string actionType = "agree";
            try
            {
                // The flow and title are used only in the branch below that opens the PIN page.
                SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.PIN;
                string titleOTP = StringResources.OTPPage_header_page;
                titleOTP = StringResources.OTPBox_Pin;
                // ConfirmEPay records the agreement, and its Result flag decides whether a PIN
                // step follows.
                result = await PrinoMex.Current.Connection.ConfirmEPay(actionType);
                if (!result.IsError())
                {
                    if (result.Result)
                    {
                        // A true Result skips the PIN step, so the submit goes out with a null
                        // PIN.
                        var response = await PrinoMex.Current.Connection.SubmitEPay(null, actionType);
                        if (!response.IsError())
                        {
                            // The pending e-payment authentication type and QR reference are
                            // cleared only after the submit succeeds.
                            PrinoMex.Current.EPayAuthenType = null;
                            PrinoMex.Current.EPayQrRefKey = null;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // UI work is queued on the main thread, and the waiting sign is
                                // removed only once the push has completed.
                                await NavigationUtils.PushAndRemoveNavigationStack(page, NavigationUtils.CreateMainPage(), 1);
                                FullWaitingSign.RemoveWaitingSign(page);
                            });
                        }
                        else if (response.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response, true), 1);
                                FullWaitingSign.RemoveWaitingSign(page);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(page, response);
                                FullWaitingSign.RemoveWaitingSign(page);
                            });
                        }
                    }
                    else
                    {
                        // The callback carries the same action type, so the later PIN submit
                        // matches this agreement.
                        EPayConfirmPin callback = new EPayConfirmPin(actionType);
                        var otpPage = new ConfirmOTPNewPage(StringResources.button_back, titleOTP, null, callback, flow);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The terms page is kept on the stack here, so the PIN page's back
                            // handler, which pops, returns to it.
                            await NavigationUtils.PushPageWithTabBar(page, otpPage);
                            FullWaitingSign.RemoveWaitingSign(page);
                        });
                    }
                }
                else if (result.IsUnsuccessPage == true)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(result, true), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, result);
                        FullWaitingSign.RemoveWaitingSign(page);
                    });
                }
            }
            catch (Exception ex)
            {
                // Removing the waiting sign is queued on the main thread, while the exception
                // message is shown in an alert with an empty title.
                Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(page));
                await CustomActionAlert.DisplayAlert("", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Reports the refusal; the reply is not inspected, and the user returns to the main page
        /// whatever it holds.
        /// </summary>
        public async override void DisagreeButtonClick(TermandConditionsPage page)
        {
            FullWaitingSign.ShowWaitingSign(page);
            string actionType = "disagree";
            try
            {
                await PrinoMex.Current.Connection.ConfirmEPay(actionType);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, NavigationUtils.CreateMainPage(), 1);
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(page));
                await CustomActionAlert.DisplayAlert("", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Works like the disagree handler but reports the close action instead.
        /// </summary>
        public async override void CloseButtonClick(TermandConditionsPage page)
        {
            FullWaitingSign.ShowWaitingSign(page);
            string actionType = "close";
            try
            {
                await PrinoMex.Current.Connection.ConfirmEPay(actionType);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, NavigationUtils.CreateMainPage(), 1);
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(page));
                await CustomActionAlert.DisplayAlert("", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Returns true on every call and reads no state.
        /// </summary>
        protected bool OnBackButtonPressed()
        {
            return true;
        }


    }
}
