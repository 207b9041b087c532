/*
 * Handles the second, confirming PIN entry of NDID registration. A match with the page's FirstPin
 * registers the PIN on the server, using the NDID transaction IDs held on PrinoMex.Current. It
 * then binds the returned customer to this device through TransactionUtil.SetUserOnDevice. If the
 * bind succeeds, the navigation stack is replaced with the success page; if it fails, the user
 * goes back to login. The result is true only when both steps succeed.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    public class NDIDRegisterConfirmPinCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Takes the confirm page out of the navigation stack directly instead of popping it.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.RemovePage(page);
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            page.UpdateWaitingSign(true);

            var isSuccess = false;

            // An empty entry skips all work and returns false with the waiting sign cleared.
            if (!string.IsNullOrEmpty(otpPasword))
            {
                // A mismatch makes no server call; it shows an alert and clears the boxes for
                // another try.
                if (otpPasword.Equals(page.FirstPin))
                {
                    // 1. Register PIN
                    var response = await PrinoMex.Current.Connection.NDIDRegisterPin(
                        PrinoMex.Current.NDIDTransactionID,
                        PrinoMex.Current.NDIDGuidTransactionID,
                        otpPasword
                    );

                    // A response with no error but a false Result still counts as a failure.
                    if (response.IsError() || response.Result == false)
                    {
                        // M0300 คือ User ยังไม่ปิดหน้าเพิ่มอุปกรณ์บน DGA
                        if (response.ErrorCode == "M0300")
                        {
                            await page.SafeDisplayAlert("", response.ErrorMessage, RegisterResources.OK);
                            // The page is popped only after the alert is dismissed.
                            await page.SafePopPage();
                        }
                        else if (response.IsError())
                        {
                            await page.SafeShowErrorDialog(response);
                        }
                        else
                        {
                            await ErrorUtils.PopupUnexcpectedError(page, response);
                        }
                    }
                    else
                    {
                        var guid = response.Guid;
                        var token = response.Token;
                        var custId = response.CustID;
                        var custMd5 = response.CustMD5;

                        // All four values are passed to SetUserOnDevice; if any is blank, the flow
                        // ends on the unsuccess page and the result stays false.
                        if (guid.IsNullOrWhiteSpace() || token.IsNullOrWhiteSpace() || custId.IsNullOrWhiteSpace() ||
                            custMd5.IsNullOrWhiteSpace())
                        {
                            // ไม่ควรเป็น Case นี้
                            await page.GoToUnsuccessPage("", StringResources.add_new_device_unsuccess);
                        }
                        else
                        {
                            // 2. Set User For Device
                            PrinoMex.Current.Connection.CustomerID = custId;
                            // The NDID data is cleared before the bind, so it is gone whichever
                            // way the bind ends.
                            PrinoMex.Current.ClearNDIDData();

                            // ConfigureAwait(false) lets the rest of the method resume off the UI
                            // thread, which is why the navigation below is posted to the main
                            // thread.
                            var (isSetUserOnDeviceSuccess, _) = await TransactionUtil.SetUserOnDevice(custId, custMd5,
                                guid, token).ConfigureAwait(false);

                            if (!isSetUserOnDeviceSuccess)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                    await LoginLogoutUtils.BackToLoginPage());
                            }
                            else
                            {
                                // The flag is set before the posted navigation runs, so the caller
                                // gets true without waiting for the push.
                                isSuccess = true;
                                Device.BeginInvokeOnMainThread(async () =>
                                    await NavigationUtils.PushAndRemoveNavigationStack(page,
                                        new NDIDOpenAccountSuccessPage(response, page.FirstPin)));
                            }
                        }
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await
                        page.DisplayAlert("", RegisterResources.Error_Confirm_PIN, RegisterResources.OK));
                    page.ClearOTP();
                }
            }

            page.UpdateWaitingSign(false);

            return isSuccess;
        }
    }
}
