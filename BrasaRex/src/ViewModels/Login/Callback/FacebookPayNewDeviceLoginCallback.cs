/*
 * Decides where a new-device login started for a TransferFacebookPay transaction leads.
 * OnLoginSuccess requests a pre-bill payment and keeps the page it picks in nextPage. GoToNextPage
 * later navigates to that stored page, whether called directly or through the callback inside
 * GetTouchIdNavigationParam, so OnLoginSuccess has to finish first or there is no page to show.
 * OnLoginError sends the user to the login PIN page instead.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.FacebookPay;
using BrasaRex.ViewModels.Helper;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.FacebookPay;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback
{
    public class FacebookPayNewDeviceLoginCallback : INewDeviceLoginCallback
    {
        private Page nextPage;
        public string LoginFrom => "Facebook-NewDevice";

        public async Task OnLoginSuccess()
        {
            if (PrinoMex.Current.TransFacebookPayEntity != null)
            {
                // Copies the OTP mobile number onto the pending transfer before the pre-bill call;
                // if CurrentProfile is missing, the null-conditional chain stores null.
                PrinoMex.Current.TransFacebookPayEntity.MobileNo = PrinoMex.Current?.CustomerProfile?.MobileNoOTP;
            }

            var result = await PrinoMex.Current.Connection.PreBillPayment(TransactionType.TransferFacebookPay, RecurringType.Now, System.DateTime.Today, System.DateTime.Today, "", "", PrinoMex.Current.FacebookTokenId, null);
            // Only an error with code M9987 leads to the failure page; any other result is wrapped
            // in TransferConfirmParam for the preview page.
            if (result.IsError() && result.ErrorCode == "M9987")
            {
                nextPage = ErrorUtils.FBGetUnsuccessPage("failure", null, null, result);
            }
            else
            {
                var param = new TransferConfirmParam(result);
                nextPage = NavigationUtils.InitializePage<FBPreviewTransferPage, FBPreviewTransferViewModel>(param);
            }
        }

        public NavigationParam GetTouchIdNavigationParam()
        {
            return new NavigationParam
            {
                GoToNextPageCallback = GoToNextPage
            };
        }

        public Task GoToNextPage(Page currentPage)
        {
            return TaskUtils.SafeInvoke(() => NavigationUtils.NavigateToAsync(nextPage, true));
        }

        public Task OnLoginError()
        {
            var pinParam = new PINViewParam { PINFlow = Views.Custom.SyrorelOTPBox.OTPFlow.LoginPIN };
            pinParam.ClosePage += (s, ev) =>
            {
                // User cancel by tapping back button, close app
                PrinoMex.Current.CloseApp();
            };
            // A successful PIN entry is handled by LoginPINAndPreBillCallback, which is passed as
            // the navigation callback.
            return TaskUtils.SafeInvoke(() => NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(pinParam, callback: ViewModelCallbackHelper.LoginPINAndPreBillCallback));
        }
    }
}
