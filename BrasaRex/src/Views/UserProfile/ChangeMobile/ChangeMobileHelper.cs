/*
 * Drives the change-mobile flow. VerifyInfoForChangeMobile picks a server verification call by
 * flow. The two Handle…VerifyInfoResult methods turn the reply into navigation: an error dialog, a
 * ReviewPage, or a new EditMobilePage. Both handlers send error replies to HandleChangeMobileError
 * and return its boolean unchanged. BuildChangeMobileVerifyPageParam prepares
 * identity-verification parameters with a no-debit-card handler that reopens EditMobilePage as
 * CASAWOCard. HandleOtpLockedChangeMobile passes OTP-locked cases to LoginHelper for the two known
 * flows and shows a failed result page for any other. The class holds no state and every member is
 * static.
 */
using BrasaRex.Services;
using BrasaRex.Views.BelnerioAppForm;
using BrasaRex.Views.Loan.LoanManageAccount;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using DTO = BrasaRex.DTO;

namespace BrasaRex.Views.UserProfile.ChangeMobile
{
    public class ChangeMobileHelper
	{
        /// <summary>
        /// The private constructor stops instances from being made, so callers reach the helpers
        /// only through the class name.
        /// </summary>
        private ChangeMobileHelper()
        {
            
        }

        /// <summary>
        /// Maps the flow to a server call: NoExisitingMobile uses the NoAuthen verify call and
        /// Unauthen uses the other verify call. Any other flow gets an already completed task whose
        /// result carries error code "99999" and the unexpected-error message. Callers therefore
        /// always receive a ResultEntity to check with IsError.
        /// </summary>
        public static Task<DTO.ResultEntity> VerifyInfoForChangeMobile(DTO.RegisterInfoEntity regisInfo, EditMobilePage.ChangeMobileFlow flow)
        {
            if (flow == EditMobilePage.ChangeMobileFlow.NoExisitingMobile)
            {
                return SAL.PrinoMex.Current.Connection.VerifyInfoForChangeMobileNoAuthen(regisInfo);
            }
            else if (flow == EditMobilePage.ChangeMobileFlow.Unauthen)
            {
                return SAL.PrinoMex.Current.Connection.VerifyInfoForChangeMobileNo(regisInfo);
            }
            else
            {
                return Task.FromResult(new DTO.ResultEntity
                {
                    ErrorCode = "99999",
                    ErrorMessage = Resources.StringResources.error_message_unexpected
                });
            }
        }

        /// <summary>
        /// Handles the BELNERIO app-form path, so flow and register type are fixed to
        /// NoExisitingMobile and BELNERIO. It returns the error handler's boolean for error replies
        /// and true in every other case.
        /// </summary>
        public static async Task<bool> HandleChangeMobileVerifyInfoResultBELNERIOAppForm(DTO.ResultEntity verifyResult, Page currentPage)
        {
            if (verifyResult == null)
            {
                // A null reply is passed straight to the dialog helper, and the method still
                // returns true.
                ExtentionStaticClass.SafeShowErrorDialog(currentPage, verifyResult);
            }
            else if (verifyResult.IsError())
            {
                return await HandleChangeMobileError(verifyResult, currentPage, EditMobilePage.ChangeMobileFlow.NoExisitingMobile, DTO.RegisterType.BELNERIO, null);
            }
            else
            {
                // On success the reply's ResultValue becomes the review page parameter and
                // ResultID becomes its ticket reference.
                var pageParam = verifyResult.ResultValue;
                var ticketRefno = verifyResult.ResultID;

                var page = new ReviewPage(pageParam, ticketRefno, EditMobilePage.ChangeMobileFlow.NoExisitingMobile, DTO.RegisterType.BELNERIO);
                await ExtentionStaticClass.SafePushAsync(currentPage, page);
            }

            return true;
        }

        /// <summary>
        /// Same shape as the app-form handler, but it accepts any BaseEntity and passes the
        /// caller's flow, register type and messaging tag unchanged into the next EditMobilePage.
        /// It returns false only when HandleChangeMobileError does.
        /// </summary>
        public static async Task<bool> HandleChangeMobileVerifyInfoResult(DTO.BaseEntity verifyResult, Page currentPage, EditMobilePage.ChangeMobileFlow flow, DTO.RegisterType registerType, string changeMobileOnSubmitMessagingTag)
        {
            if (verifyResult == null)
            {
                ExtentionStaticClass.SafeShowErrorDialog(currentPage, verifyResult);
            }
            else if (verifyResult.IsError())
            {
                return await HandleChangeMobileError(verifyResult, currentPage, flow, registerType, changeMobileOnSubmitMessagingTag);
            }
            else
            {
                await ExtentionStaticClass.SafePushAsync(currentPage, new EditMobilePage(flow, registerType, changeMobileOnSubmitMessagingTag));
            }
            return true;
        }

        /// <summary>
        /// Order matters here: fields are first mapped from the callback, then the no-debit-card
        /// handler is attached, and ConfigureParam runs last. That lets the callback adjust
        /// whatever the mapping and the handler set up.
        /// </summary>
        public static BrasaRex.ViewModels.Login.VerifyIdentityParam<DTO.ResultEntity> BuildChangeMobileVerifyPageParam(ViewModels.Login.Callback.ChangeMobile.BaseChangeMobileVerifyIdentityCallback callback, string changeMobileOnSubmitMessagingTag = null)
        {
            var verifyIdentityParam = new ViewModels.Login.VerifyIdentityParam<DTO.ResultEntity>();
            verifyIdentityParam.MappingParamByVeirfyCallback(callback);
            {
                // Using += adds this handler alongside any handler already attached to the event.
                verifyIdentityParam.NoDebitCardInfoExecute += (page, accountInfo) =>
                {
                    return ExecuteWhenNoDebitCardInfo(page);
                };
            }

            callback?.ConfigureParam(verifyIdentityParam);

            return verifyIdentityParam;

            // In Local function to refer callback & param.
            Task ExecuteWhenNoDebitCardInfo(Page page)
            {
                Services.TaskUtils.SafeMutipleClickAction(() =>
                {
                    return ExtentionStaticClass.SafePushAsync(page, new EditMobilePage(callback.Flow, DTO.RegisterType.CASAWOCard, changeMobileOnSubmitMessagingTag));
                });
                // The completed task is returned at once without waiting for the push, so whoever
                // invokes NoDebitCardInfoExecute does not wait for navigation.
                return Task.FromResult((object)null);
            }
        }

		/// <summary>
		/// Picks one of four LoginHelper handlers by flow and by whether the OTP page has been
		/// reached yet. Any other flow shows a failure ResultAppFromPage instead. The result
		/// argument is read only in that last branch, for its error message.
		/// </summary>
		public static async Task HandleOtpLockedChangeMobile(Page page, bool isBeforeEnterOtpPage, EditMobilePage.ChangeMobileFlow flow, DTO.RegisterType registerType, DTO.BaseEntity result, Views.Common.ConfirmOTPCallbackNew otpCallback, string ticketRefno)
		{
			if (flow == EditMobilePage.ChangeMobileFlow.Unauthen)
			{
                if (isBeforeEnterOtpPage)
                {
                    await Login.LoginHelper.HandleOtpLockedUnauthenBeforeEnterOtpPage(page, registerType, ticketRefno, otpCallback);
                }
                else
                {
                    await Login.LoginHelper.HandleOtpLockedUnauthenOtpPage(page, registerType, ticketRefno, otpCallback);
                }
			}
			// (EditMobilePage.ChangeMobileFlow has no CASADebitCardGenerateOTP member, so only
			// NoExisitingMobile is tested.)
			else if (flow == EditMobilePage.ChangeMobileFlow.NoExisitingMobile)
			{
				if (isBeforeEnterOtpPage)
				{
					await Login.LoginHelper.HandleOtpLockedBeforeEnterOtpPage(page, registerType, ticketRefno,otpCallback);
				}
				else
				{
                    await Login.LoginHelper.HandleOtpLockedOtpPage(page, registerType, ticketRefno, otpCallback);
				}
			}
			else
            {
                // The failure page uses the reset-failed title, the server's error message as
                // detail, the failed image and a ChangeMobileResultAppFromCallback.
                var title = Resources.UserProfileResources.ChangeMobile_label_reset_failed_online_titile;
                var detail = result.ErrorMessage;
                var image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                var callback = new ChangeMobileResultAppFromCallback();
                var completedPage = new ResultAppFromPage(result, title, detail, image, null, ticketRefno, callback); // (showTicket: the ticket number is passed as ticketNo)
                await ExtentionStaticClass.SafePushAsync(page, completedPage);
			}
		}

        /// <summary>
        /// Branches on the reply's error code. M0386 shows a dialog, then reopens EditMobilePage
        /// with the same flow, register type and tag. M0644 goes to the unsuccess page. M0495 shows
        /// a dialog and returns false. Any other code shows a dialog and returns true.
        /// </summary>
        private static async Task<bool> HandleChangeMobileError(DTO.BaseEntity verifyResult, Page currentPage, EditMobilePage.ChangeMobileFlow flow, DTO.RegisterType registerType, string changeMobileOnSubmitMessagingTag)
		{
            if (verifyResult.ErrorCode == "M0386")
			{
                // The dialog call is awaited, so the edit page is pushed only after the dialog
                // task completes.
                await ErrorUtils.ShowErrorDialogNoWaitingSign(currentPage, verifyResult, true);
                await ExtentionStaticClass.SafePushAsync(currentPage, new EditMobilePage(flow, registerType, changeMobileOnSubmitMessagingTag));
			}
			else if (verifyResult.ErrorCode == "M0644")
			{
				await ExtentionStaticClass.GoToUnsuccessPage(currentPage, Resources.UserProfileResources.ChangeMobile_unsuccess_page_title_belnerio_verify_info_failed_3_times, verifyResult.ErrorMessage, true, 1, null, false);
			}
            else if (verifyResult.ErrorCode == "M0495")
            {
				ExtentionStaticClass.SafeShowErrorDialog(currentPage, verifyResult);
                // This is the only false result produced by this helper, and both verify-result
                // handlers pass it on to their callers.
                return false;
            }
			else
			{
				ExtentionStaticClass.SafeShowErrorDialog(currentPage, verifyResult);
			}
            return true;
		}
    }
}
