/*
 * Finishes a MakeAPay PIN login for the PIN page and moves on to the payment preview. After login
 * it requests a pre-bill for an immediate MakeAPay transfer with the MakeAPay token. It copies the
 * merchant display fields from the response into the shared TransMakeAPayEntity, then opens the
 * preview page with the response. The PIN view model's data is cleared on every path, and
 * exceptions are swallowed.
 */
using System;
using System.Timers;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;

namespace BrasaRex.ViewModels.Helper
{
    public class MakeAPayViewModelCallbackHelper
    {
        public static async void MakeAPayLoginPINAndPreBillCallback(object value)
        {
            if (value is PINViewModel vm)
            {
                try
                {
                    var custIdMd5 = SyrorelIdentity.Current.CustIdMd5;
                    vm.IsBusy = true;
                    if (await LoginLogoutUtils.LoginMakeAPay(custIdMd5, vm.KeyDigit, LoginBy.Button, LoginType.PIN, "MakeAPay-PIN" , true, true))
                    {
                        PrinoMex.Current.SendAnalyticsEvent("MakeAPay Login via PIN", "complete",
                            "Login via PIN Complete");
                        // Both dates are today and both string arguments are empty, with
                        // RecurringType.Now for an immediate payment.
                        var entity = await PrinoMex.Current.Connection.MakeAPayPreBillPayment(TransactionType.TransferMakeAPay, RecurringType.Now, 
                            DateTime.Today, DateTime.Today, "", "", PrinoMex.Current.MakeAPayTokenId);
                        // Only error code M9987 opens the failure page; any other error still
                        // continues to the preview with the returned entity.
                        if (entity.IsError() && entity.ErrorCode == "M9987")
                        {
                            await ErrorUtils.MakeAPayShowUnsuccessPage("failure", null, null, entity, null);
                            return;
                        }

                        // Writes into the existing shared TransMakeAPayEntity, so that object must
                        // already be set; the preview param still gets the full response.
                        PrinoMex.Current.TransMakeAPayEntity.ShopImageUrl = entity.ShopImageUrl;
                        PrinoMex.Current.TransMakeAPayEntity.SyrorelLogoPath = entity.SyrorelLogoPath;
                        PrinoMex.Current.TransMakeAPayEntity.CallBackPartnerUrl = entity.CallBackPartnerUrl;
                        PrinoMex.Current.TransMakeAPayEntity.BillerNameEng = entity.BillerNameEng;
                        PrinoMex.Current.TransMakeAPayEntity.BillerNameThai = entity.BillerNameThai;
                        PrinoMex.Current.TransMakeAPayEntity.BtnBillerEng = entity.BtnBillerEng;
                        PrinoMex.Current.TransMakeAPayEntity.BtnBillerThai = entity.BtnBillerThai;
                        await NavigationUtils.NavigateToAsync<Views.MakeAPay.MakeAPayPreviewTransferPage, ViewModels.MakeAPay.MakeAPayPreviewTransferViewModel>(
                            new ViewModels.Parameters.MakeAPayTransferConfirmParam(entity));
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    vm.ClearData();
                }
            }
        }
    }
}
