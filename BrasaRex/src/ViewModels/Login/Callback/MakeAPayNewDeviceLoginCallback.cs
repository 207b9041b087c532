/*
 * Handles the outcome of a new-device login started for a TransferMakeAPay transaction.
 * OnLoginSuccess calls MakeAPayPreBillPayment, copies the biller and partner details it returns
 * onto the shared TransMakeAPayEntity, and keeps the chosen page in nextPage. GoToNextPage, also
 * reachable through GetTouchIdNavigationParam, navigates to that stored page, so it relies on
 * OnLoginSuccess having completed. OnLoginError reopens the login PIN page with the MakeAPay
 * variants of its close action and callback.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Helper;
using BrasaRex.ViewModels.MakeAPay;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.MakeAPay;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback
{
    public class MakeAPayNewDeviceLoginCallback : INewDeviceLoginCallback
    {
        private Page nextPage;
        public string LoginFrom => "MakeAPay-NewDevice";

        public async Task OnLoginSuccess()
        {
            // Asks for an immediate payment: RecurringType.Now, with today's date as both date
            // arguments, plus the MakeAPay token.
            var result = await PrinoMex.Current.Connection.MakeAPayPreBillPayment(TransactionType.TransferMakeAPay, RecurringType.Now, System.DateTime.Today, System.DateTime.Today, "", "", PrinoMex.Current.MakeAPayTokenId, null);
            // Error code M9987 alone selects the failure page; all other results continue to the
            // preview page.
            if (result.IsError() && result.ErrorCode == "M9987")
            {
                nextPage = ErrorUtils.MakeAPayGetUnsuccessPage("failure", null, null, result);
            }
            else
            {
                // Stores the seven display values from the pre-bill response on the shared entity
                // held by PrinoMex.Current before the preview page is built.
                PrinoMex.Current.TransMakeAPayEntity.ShopImageUrl = result.ShopImageUrl;
                PrinoMex.Current.TransMakeAPayEntity.SyrorelLogoPath = result.SyrorelLogoPath;
                PrinoMex.Current.TransMakeAPayEntity.CallBackPartnerUrl = result.CallBackPartnerUrl;
                PrinoMex.Current.TransMakeAPayEntity.BillerNameEng = result.BillerNameEng;
                PrinoMex.Current.TransMakeAPayEntity.BillerNameThai = result.BillerNameThai;
                PrinoMex.Current.TransMakeAPayEntity.BtnBillerEng = result.BtnBillerEng;
                PrinoMex.Current.TransMakeAPayEntity.BtnBillerThai = result.BtnBillerThai;

                var param = new MakeAPayTransferConfirmParam(result);
                nextPage = NavigationUtils.InitializePage<MakeAPayPreviewTransferPage, MakeAPayPreviewTransferViewModel>(param);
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
                PrinoMex.Current.MakeAPayCloseApp();
            };
            return TaskUtils.SafeInvoke(() => NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(pinParam, callback: MakeAPayViewModelCallbackHelper.MakeAPayLoginPINAndPreBillCallback));
        }
    }
}
