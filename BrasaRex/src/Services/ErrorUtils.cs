/*
 * Turns failures from exceptions, service responses and the payment and verify flows into
 * user-facing alerts or full result pages. Dialog helpers pick a title and message from a
 * response's ErrorCode and return the shown text. The page builders fill a view parameter, wire
 * its button events to close the app, log in again by PIN or go back, and then build the page
 * through NavigationUtils. Most of them read shared state from PrinoMex.Current or
 * SyrorelIdentity.Current. The static FULL_ERROR flag decides whether technical detail is added to
 * the generic unexpected-error text.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.D4V;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Deeplink4Verify;
using BrasaRex.ViewModels.DirectPay;
using BrasaRex.ViewModels.MakeAPay;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.ViewModels.Helper;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Deeplink4Verify;
using BrasaRex.Views.DirectPay;
using BrasaRex.Views.MFAO.NewSuit;
using BrasaRex.Views.Login;
using BrasaRex.Views.MakeAPay;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using static BrasaRex.Views.Custom.SyrorelOTPBox;

namespace BrasaRex.Services
{
    public class ErrorUtils
    {
        /// <summary>
        /// Shared, mutable switch read at call time by ShowErrorDialog(Page, Exception),
        /// PopupUnexcpectedError and GetUnexpectedErrorMessage; when true, alerts carry the
        /// exception type and message or a JSON dump instead of only the generic text.
        /// </summary>
        public static bool FULL_ERROR = false;

        public static async Task ShowErrorDialog(Page page, Exception ex)
        {
            // Logging is started on a background task and not awaited, so the alert below appears
            // without waiting for the log call, and a failure inside that task does not reach this
            // method's caller.
            System.Threading.Tasks.Task.Run(() =>
            {
                PrinoMex.Current.Connection.MobileLogException(ex.GetType().Name + " : " + ex?.ToString());
            });

            // With FULL_ERROR on, the text becomes, for example, "<unexpected text> :
            // NullReferenceException : <message>"; otherwise only the generic text is shown,
            // whatever the exception.
            if (FULL_ERROR)
            {
                await page.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected + " : " + ex.GetType().Name + " : " + ex.Message, StringResources.error_button_ok);
            }
            else
            {
                await page.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
            }
        }

        public static async Task ShowErrorDialogOnMainPage(string errorMessage)
        {
            // Does nothing when there is no running application or main page yet, so it can be
            // called early without a null check by the caller.
            if (Application.Current != null && Application.Current.MainPage != null)
            {
                await Application.Current.MainPage.DisplayAlert("", errorMessage.GetValueOrDefault(""),StringResources.error_button_ok);
            }
        }

        /// <summary>
        /// Shows the response's error first and, only after that alert is dismissed, may continue
        /// into the risk assessment flow.
        /// </summary>
        public static async Task ShowFundErrorDialog(Page page, DTO.TransactionFundEntity response, MutualFundInfoEntity fundInfoEntity)
        {
            await ErrorUtils.ShowErrorDialog(page, response);
            // Both the error code and the fund error value must match; any other combination, or a
            // null response, stops after the alert.
            if (response != null && response.ErrorCode == "M0144" && response.ErrorMutualFunds == "93")
            {
                // Mutates the caller's fund info so the pushed risk assessment page starts in the
                // sell/buy mode.
                fundInfoEntity.WayChoose = NewSuitWayChooseType.SellBuy;
                await page.Navigation.PushAsync(new NewSuitRiskAssessment(fundInfoEntity));
            }
        }

        /// <summary>
        /// Default form: both cancel flags true, which routes to the platform page alert rather
        /// than the custom alert.
        /// </summary>
        public static Task<string> ShowErrorDialog(Page page, BaseEntity response)
        {
            return ShowErrorDialog(page, response, true, true);
        }

        public static async Task<string> ShowErrorDialog(Page page, BaseEntity response, bool canceledOnTouchOutsideForAndroid, bool canceledOnPressBackButton)
        {
            // A session timeout shows no dialog at all; the fixed return string lets callers
            // detect it, presumably to trigger their own re-login handling.
            if (response?.ErrorCode == "X03")
                return "session time out";

            // A null response is replaced by a generic X12 entity, so a dialog is still shown and
            // a message is still returned.
            if (response == null)
            {
                response = new BaseEntity
                {
                    ErrorCode = "X12",
                    ErrorMessage = StringResources.error_message_unexpected + " (X12)"
                };
            }

            string title = "";
            // Only codes beginning with X or x get the error title; for example "X12" is titled
            // while "M0144" shows an empty title.
            if (response.ErrorCode != null && response.ErrorCode.StartsWith("X", StringComparison.OrdinalIgnoreCase))
                title = StringResources.error_title;

            // The custom alert is used whenever either cancel flag is false, because it is the
            // path that receives those flags; when both are true the plain page alert is enough.
            if (!canceledOnTouchOutsideForAndroid || !canceledOnPressBackButton)
            {
                await CustomActionAlert.DisplayAlert(title, response.ErrorMessage, StringResources.error_button_ok, canceledOnTouchOutsideForAndroid,
                    canceledOnPressBackButton);
            }
            else
            {
                await page.DisplayAlert(title, response.ErrorMessage, StringResources.error_button_ok);
            }
                        
            // The returned text is the message actually shown, including the substituted X12 text
            // when the response was null.
            return response.ErrorMessage;
        }

        public static async Task ShowErrorDialogNoWaitingSign(Page page, BaseEntity response, bool continueWithWaitingSign = false)
        {
            // The waiting overlay is removed first so it does not cover the alert, and is shown
            // again only after the alert closes and only if asked.
            FullWaitingSign.RemoveWaitingSign(page);
            await ErrorUtils.ShowErrorDialog(page, response);
            if (continueWithWaitingSign)
            {
                FullWaitingSign.ShowWaitingSign(page);
            }
        }


        //--------------------------------------------Facebook helper------------------------------------------------------
        public static async Task FBShowUnsuccessPage(string paymentStatus, string resultTitle = null, string resultMessage = null, TransactionEntity response = null,
            Action backCommandCallback = null, bool isShowBackButton = true) {

            // Builds the page with the helper below and navigates to it, passing the inverse of
            // isShowBackButton as the navigation flag, matching the flag used when the page is
            // initialized.
            await NavigationUtils.NavigateToAsync(FBGetUnsuccessPage(paymentStatus, resultTitle, resultMessage, response, backCommandCallback, isShowBackButton), !isShowBackButton);
        }

        public static Page FBGetUnsuccessPage(string paymentStatus, string resultTitle = null, string resultMessage = null, TransactionEntity response = null,
            Action backCommandCallback = null, bool isShowBackButton = true)
        {

            // Two sources for the page content: a transaction response, or, when it is null, the
            // title and message given by the caller with a two-button layout.
            UnsuccessParam param = null;
            if (response != null)
            {
                // Tags the caller's response as a Facebook Pay transfer before the param is built
                // from it, so the page reflects that transaction type.
                response.TransactionType = TransactionType.TransferFacebookPay;
                param = new UnsuccessParam(response);
                param.IsShowBackButton = isShowBackButton;
            }
            else
                param = new UnsuccessParam()
                {
                    ButtonTitle = StringResources.button_back_messenger,
                    ButtonSecondTitle = StringResources.button_close_app,
                    BackButtonTitle = StringResources.button_back,
                    IsShowTwoButton = true,
                    IsShowBackButton = isShowBackButton,
                    ResultTitle = resultTitle,
                    ResultMessage = resultMessage
            };

            // Handlers are attached after either branch so both layouts share the same submit,
            // cancel and back behavior; submit passes paymentStatus back when closing.
            param.SubmitButtonClicked += (sender, e) =>
            {
                PrinoMex.Current.FBClearAndCloseApp(paymentStatus);
            };
            param.CancelButtonClicked += (sender, e) =>
            {
                PrinoMex.Current.CloseApp();
            };
            param.BackButtonClicked += async (sender, e) =>
            {
                // The X03 re-login path exists only when a response was given; without one, back
                // always goes to the callback or pops.
                if (response != null && response.ErrorCode == "X03")
                {
                    // With a known customer id the user re-enters the PIN, and closing that PIN
                    // page closes the app; without one, the flow ends with "user_cancel".
                    if (!PrinoMex.Current.TransFacebookPayEntity.CustID.IsNullOrEmpty())
                    {
                        var viewParam = new PINViewParam() { PINFlow = OTPFlow.LoginPIN };
                        viewParam.ClosePage += (s, ev) => PrinoMex.Current.CloseApp();
                        await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(viewParam, true, false, ViewModelCallbackHelper.LoginPINAndPreBillCallback);
                    }
                    else
                    {
                        PrinoMex.Current.FBClearAndCloseApp("user_cancel");
                    }
                }
                else if (backCommandCallback != null)
                {
                    backCommandCallback();
                }
                else
                {
                    // Fallback when no callback is supplied: leave the result page by popping the
                    // main page's navigation stack.
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            };



            // isShowBackButton false gives the page the opposite flag here, the same value used
            // when the Show variant navigates to it.
            return NavigationUtils.InitializePage<UnsuccessPage, UnsuccessViewModel>(param, !isShowBackButton);

        }

        //--------------------------------------------------------------------------------------------------
        //--------------------------------------------Make a pay helper------------------------------------------------------
        public static async Task MakeAPayShowUnsuccessPage(string paymentStatus, string resultTitle = null, string resultMessage = null, TransactionEntity response = null,
            Action backCommandCallback = null, bool isShowBackButton = true)
        {
            await NavigationUtils.NavigateToAsync(MakeAPayGetUnsuccessPage(paymentStatus, resultTitle, resultMessage, response, backCommandCallback, isShowBackButton), !isShowBackButton);
        }

        public static Page MakeAPayGetUnsuccessPage(string paymentStatus, string resultTitle = null, string resultMessage = null, TransactionEntity response = null,
            Action backCommandCallback = null, bool isShowBackButton = true)
        {

            // Same layout as the Facebook Pay builder, but the fallback param shows a single
            // button and uses the MakeAPay texts.
            MakeAPayUnsuccessParam param = null;

            if (response != null)
            {
                // Mutates the caller's response so the page is built as a Make a Pay transfer.
                response.TransactionType = TransactionType.TransferMakeAPay;
                param = new MakeAPayUnsuccessParam(response);
                param.IsShowBackButton = isShowBackButton;
            } else
                param = new MakeAPayUnsuccessParam()
                {
                    ButtonTitle = MakeAPayResources.button_back_merchant_no_biller_name,
                    ButtonSecondTitle = MakeAPayResources.button_close_app,
                    BackButtonTitle = MakeAPayResources.button_back,
                    IsShowTwoButton = false,
                    IsShowBackButton = isShowBackButton,
                    ResultTitle = resultTitle,
                    ResultMessage = resultMessage
                };
            
            // Submit closes the app with the given payment status; cancel closes it without one.
            param.SubmitButtonClicked += async (sender, e) =>
            {
                PrinoMex.Current.MakeAPayClearAndCloseApp(paymentStatus);
            };
            param.CancelButtonClicked += (sender, e) =>
            {
                PrinoMex.Current.MakeAPayCloseApp();
            };
            param.BackButtonClicked += async (sender, e) =>
            {
                if (response != null && response.ErrorCode == "X03")
                {
                    // The re-login check here uses the identity's hashed customer id rather than
                    // the Facebook Pay entity.
                    if (!SyrorelIdentity.Current.CustIdMd5.IsNullOrEmpty())
                    {
                        var viewParam = new PINViewParam() { PINFlow = OTPFlow.LoginPIN };
                        viewParam.ClosePage += (s, ev) => PrinoMex.Current.MakeAPayCloseApp();
                        // The PIN page uses the Make a Pay callback after login, and closing it
                        // ends the Make a Pay session.
                        await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(viewParam, true, false, MakeAPayViewModelCallbackHelper.MakeAPayLoginPINAndPreBillCallback);
                    }
                    else
                    {
                        PrinoMex.Current.MakeAPayClearAndCloseApp("user_cancel");
                    }
                }
                else if (backCommandCallback != null)
                {
                    backCommandCallback();
                }
                else {
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                    
            };



            return NavigationUtils.InitializePage<MakeAPayUnsuccessPage, MakeAPayUnsuccessViewModel>(param, !isShowBackButton);

        }

        //--------------------------------------------------------------------------------------------------

        //--------------------------------------------Direct Pay helper------------------------------------------------------
        public static async Task DirectPayShowUnsuccessPage(string status, string errorCode, string errorMessage, string resultTitle = null, bool isShowBackButton = true, bool IsShowTwoButton = true, bool removeNavigationStack = false)
        {
            // Captured before navigating, so that after the result page is pushed this is the page
            // that was showing before it.
            Page page = NavigationUtils.GetCurrentPage();
            
            await NavigationUtils.NavigateToAsync(DirectPayGetUnsuccessPage(status, errorCode, errorMessage, resultTitle, isShowBackButton, IsShowTwoButton), !isShowBackButton);

            if (removeNavigationStack)
            {
                // Removes that earlier page from the stack, so back from the result page cannot
                // return to it.
                page.Navigation.RemovePage(page);
            }
        }

        public static Page DirectPayGetUnsuccessPage(string status, string errorCode, string errorMessage, string resultTitle = null, bool isShowBackButton = true, bool IsShowTwoButton = true)
        {
            // Page content comes from the shared DirectPayEntity together with the caller's
            // message and button settings.
            var viewParam = new DirectPayResultParam(resultTitle, PrinoMex.Current.DirectPayEntity, errorMessage, isShowBackButton, IsShowTwoButton);
            viewParam.SubmitButtonClicked += async (sender, e) =>
            {
                // Closes the app using the partner's callback url and the given status.
                PrinoMex.Current.DirectPayClearAndCloseApp(PrinoMex.Current.DirectPayEntity.CallBackPartnerUrl, status);
            };
            viewParam.CancelButtonClicked += async (sender, e) =>
            {
                // Cancel moves on to account registration, replacing the current page through
                // PushAndRemoveNavigationStack with a count of 1.
                await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new DirectPayRegisterAccount(), 1);
            };
            viewParam.BackButtonClicked += async (sender, e) =>
            {
                // Only X03 triggers re-login: a PIN login when a hashed customer id is present,
                // otherwise the new-device login flow.
                if (errorCode != null && errorCode == "X03")
                {
                    if (!SyrorelIdentity.Current.CustIdMd5.IsNullOrEmpty())
                    {
                        var param = new PINViewParam { PINFlow = OTPFlow.LoginPIN };
                        param.ClosePage += (s, ev) => PrinoMex.Current.CloseApp();
                        await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(param, true, false, DirectPayViewModelCallbackHelper.DirectPayLoginPINCallback);
                    }
                    else
                    {
                        await LoginHelper.GotoLoginDirectPayNewDevice();
                    }
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            };
            return NavigationUtils.InitializePage<DirectPayResultPage, DirectPayResultViewModel>(viewParam, !isShowBackButton);
        }

        public static async Task DirectPayShowSuccessPage(string status, string resultTitle = null, bool isShowBackButton = false, bool IsShowTwoButton = false)
        {
            // Success layout: fixed registered message, no back button and a single button by
            // default.
            var viewParam = new DirectPayResultParam()
            {
                ResultTitle = resultTitle,
                ResultMessage = MakeAPayResources.DirectPay_Registered_message,
                IsShowBackButton = isShowBackButton,
                IsShowTwoButton = IsShowTwoButton
            };
            // Appends the biller display name to the back-to-merchant label when it is not blank;
            // otherwise the label without a biller name is used.
            viewParam.ButtonTitle = !PrinoMex.Current.DirectPayEntity.BtnBillerDisplay.IsNullOrEmptyOrWhiteSpace() ?
                    MakeAPayResources.button_back_merchant + PrinoMex.Current.DirectPayEntity.BtnBillerDisplay :
                    MakeAPayResources.button_back_merchant_no_biller_name;
            viewParam.ResultImage = "BrasaRex.Images.UserProfile.display_BigCheck.png";
            // Uses the partner logo path when one is given, otherwise the embedded shop image.
            viewParam.MerchantImagePath = !PrinoMex.Current.DirectPayEntity.SyrorelLogoPathDIsplay.IsNullOrEmptyOrWhiteSpace() ?
                PrinoMex.Current.DirectPayEntity.SyrorelLogoPathDIsplay :
                "BrasaRex.Images.Transfer.shop.png";
            // Only submit is wired, so the success page's single action closes the app and returns
            // to the partner with the given status.
            viewParam.SubmitButtonClicked += async (sender, e) =>
            {
                PrinoMex.Current.DirectPayClearAndCloseApp(PrinoMex.Current.DirectPayEntity.CallBackPartnerUrl, status);
            };
            await NavigationUtils.NavigateToAsync<DirectPayResultPage, DirectPayResultViewModel>(viewParam, !isShowBackButton);
        }

        public static Page GetUnsuccessPage(string title, string errorMessage, Func<Page, Task> buttonCallback = null, bool isOverhaulVersion = false)
        {
            UnsuccessParam viewParam = new UnsuccessParam()
            {
                ResultTitle = title,
                ResultMessage = errorMessage,
                IsShowBackButton = false
            };
            // isOverhaulVersion true builds UnsuccessPage; false builds UnsuccessPageOVH; both
            // share the same view model and param.
            var unsuccessPage = isOverhaulVersion 
                ? NavigationUtils.InitializePage<UnsuccessPage, UnsuccessViewModel>(viewParam, false)
                : NavigationUtils.InitializePage<Views.Common.UnsuccessPageOVH, UnsuccessViewModel>(viewParam, false);

            // The handler is attached after the page exists because it captures the page, which is
            // passed to the callback or popped.
            viewParam.SubmitButtonClicked += async (sender, e) =>
            {
                if (buttonCallback != null)
                {
                    await buttonCallback.Invoke(unsuccessPage);
                }
                else
                {
                    await unsuccessPage.PopPage();
                }
            };
            return unsuccessPage;
        }
        //--------------------------------------------------------------------------------------------------
        //--------------------------------------------DeepLink4Verify helper------------------------------------------------------
        public static Page D4VGetUnsuccessPage(string errorTitle, string errorMassage)
        {
            // Fixed single-button page: no action panel, default error button text.
            var viewParam = new D4VUnsuccessParam()
            {
                ResultTitle = errorTitle,
                ResultMessage = errorMassage,
                ActionPanelIsVisible = false,
                Text_Button = Deeplink4VerifyResources.D4V_Error_Button,
            };
            // Closing from this page always reports "pending" to the caller.
            viewParam.CancelButtonClicked += (sender, e) => {
                PrinoMex.Current.D4VCloseApp("pending");
            };
            return NavigationUtils.InitializePage<D4VUnsuccessPage, D4VUnsuccessViewModel>(viewParam, false);
        }

        public static async Task D4VShowUnsuccessPage(D4VEntity result, string _errorMessage)
        {
            // Defaults for a null result: generic button, hidden action panel, status "unsuccess",
            // and the caller's message unchanged.
            var isVisibleActionPanel = false;
            var text_Button = Deeplink4VerifyResources.D4V_Error_Button;
            var errorStatus = "unsuccess";
            if (result != null)
            {
                // With a result, the button names the partner by substituting the biller display
                // name for the {BtnPartner} placeholder.
                text_Button = Deeplink4VerifyResources.D4V_Error_Back_to_Partner_Button.Replace("{BtnPartner}", PrinoMex.Current.D4VData.BtnBillerDisplay);
                // M0638 is the only code that shows the action panel.
                if (result.ErrorCode == "M0638")
                {
                    isVisibleActionPanel = true;
                }
                // A session timeout replaces whatever message the caller passed with the timeout
                // text.
                if (result.ErrorCode == "X03")
                {
                    _errorMessage = Deeplink4VerifyResources.D4V_Error_Session_Timeout;
                }

            }

            var viewParam = new D4VUnsuccessParam()
            {
                ResultTitle = Deeplink4VerifyResources.D4V_Error_Title,
                ResultMessage = _errorMessage,
                ActionPanelIsVisible = isVisibleActionPanel,
                Text_Button = text_Button,
            };

            // A session timeout is reported to the partner as "pending" instead of "unsuccess";
            // for example, a result with X03 closes with "pending", while M0638 closes with
            // "unsuccess".
            if (result != null && result.ErrorCode == "X03")
            {
                errorStatus = "pending";
            }

            viewParam.CancelButtonClicked += (sender, e) => {
                PrinoMex.Current.D4VCloseApp(errorStatus);
            };

            // Navigates directly, unlike the variant below, which returns the page for the caller
            // to place.
            await NavigationUtils.NavigateToAsync<D4VUnsuccessPage, D4VUnsuccessViewModel>(viewParam, false);
        }

        /// <summary>
        /// Same decision rules as D4VShowUnsuccessPage, but builds and returns the page instead of
        /// navigating, so a new-device login flow can decide where to put it.
        /// </summary>
        public static Page D4VGetUnsuccessPageForNewDeviceLogin(D4VEntity result, string _errorMessage)
        {
            var isVisibleActionPanel = false;
            var text_Button = Deeplink4VerifyResources.D4V_Error_Button;
            var errorStatus = "unsuccess";

            if (result != null)
            {
                text_Button = Deeplink4VerifyResources.D4V_Error_Back_to_Partner_Button.Replace("{BtnPartner}", PrinoMex.Current.D4VData.BtnBillerDisplay);
                if (result.ErrorCode == "M0638")
                {
                    isVisibleActionPanel = true;
                }
                if (result.ErrorCode == "X03")
                {
                    _errorMessage = Deeplink4VerifyResources.D4V_Error_Session_Timeout;
                }

            }

            var viewParam = new D4VUnsuccessParam()
            {
                ResultTitle = Deeplink4VerifyResources.D4V_Error_Title,
                ResultMessage = _errorMessage,
                ActionPanelIsVisible = isVisibleActionPanel,
                Text_Button = text_Button,
            };
            // The X03 rule here must stay in step with the show variant, so both report the same
            // status for the same result.
            if (result != null && result.ErrorCode == "X03")
            {
                errorStatus = "pending";
            }
            viewParam.CancelButtonClicked += (sender, e) => {
                PrinoMex.Current.D4VCloseApp(errorStatus);
            };
            return NavigationUtils.InitializePage<D4VUnsuccessPage, D4VUnsuccessViewModel>(viewParam, false);

        }

        //--------------------------------------------------------------------------------------------------

        public static Exception LogExceptionToDebugConsole(Exception exception)
        {
            return exception;
        }

        public static Task PopupUnexcpectedError(Page page, BaseEntity entityToLogFullError)
        {
            // The entity is serialized to JSON only when FULL_ERROR is on; otherwise null is
            // passed, which yields the generic text.
            return PopupUnexcpectedError(page, FULL_ERROR ? JsonConvert.SerializeObject(entityToLogFullError) : null);
        }

        public static Task PopupUnexcpectedError(Page page, string logFullError = null)
        {
            // Delegates to SafeDisplayAlert with an empty title, so all unexpected-error popups
            // share the text rule below.
            return page.SafeDisplayAlert("", GetUnexpectedErrorMessage(logFullError), StringResources.error_button_ok);
        }

        public static string GetUnexpectedErrorMessage(string logFullError = null)
        {
            // The detail replaces the generic text only when FULL_ERROR is on and detail is given;
            // for example, with FULL_ERROR true and "{...}" the JSON is shown, and with FULL_ERROR
            // false the generic text is shown regardless.
            return !FULL_ERROR || logFullError == null
                ? StringResources.error_message_unexpected
                : logFullError;
        }
    }
}
