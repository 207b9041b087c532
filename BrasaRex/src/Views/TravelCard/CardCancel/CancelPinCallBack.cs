/*
 * Handles the confirmation step of a travel card cancellation. When the OTP page confirms, it
 * sends a cancel request for the card number given at construction. It then queues a result page
 * on the main thread, either a success page or an error page, and both lead on to the account
 * screen. Back navigation only pops the OTP page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.CardCancel
{
    public class CancelPinCallBack : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Set once in the constructor and sent unchanged in every cancel request from this
        /// callback.
        /// </summary>
        private readonly string _cardNo;
        private object connection;

        public CancelPinCallBack(string cardNumber)
        {
            _cardNo = cardNumber;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page,
            string otpReferenceNo,
            string otpPasword)
        {
            NavigationUtils.GetCurrentPage();
            var message = string.Empty;
            var request = new CardCancelEntity()
            {
                CardNumber = _cardNo
            };
            var result = await PrinoMex.Current.Connection.CancelCardRequest(request);
            if ((result != null) && (!result.IsError()))
            {
                message = "message : Success";
                var mv = new CardApplyErrorPageViewModel(message, null, TravelCardResources.card_cancel_success_title,
                    TravelCardResources.card_apply_done,
                    TravelCardResources.card_apply_alert_success_image, NextPageMode.ToMyAccount, null);
                // The push is only queued here, so the method returns true before the result page
                // appears.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithoutTabBar(page, new CardApplyErrorPage(mv));
                });
            }
            else
            {
                // Error code X03 returns false and pushes no page. Every other path queues a
                // result page and returns true.
                if ((result != null) && (result.ErrorCode == "X03"))
                {
                    return false;
                }
                // If the result is null or its error message is empty, the generic
                // unexpected-error text tagged (X12) is shown instead.
                message = !string.IsNullOrEmpty(result?.ErrorMessage) ? result?.ErrorMessage : $"{StringResources.error_message_unexpected} (X12)";
                var mv = new CardApplyErrorPageViewModel
                (message, null, TravelCardResources.card_cancel_error_title, TravelCardResources.card_apply_retry,
                    TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMyAccount, null);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithoutTabBar(page, new CardApplyErrorPage(mv));
                });
            }

            return true;
        }

    }
}
