/*
 * Runs the second PIN entry while a new customer registers. The entered value must match the
 * page's FirstPin. If it does, it is sent with two stored transaction IDs to the connection's
 * register-PIN call. A good response must carry guid, token, customer id and MD5; these go to
 * SetUserOnDevice, which leads to a success page or back to login. The waiting sign is shown at
 * the start and cleared at the end on the main thread.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Views.Common;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.New
{
    public class JHWRegisterConfirmPinCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Logs the page view before the page is removed from the navigation stack.
            SAL.PrinoMex.Current.PostPageViewJadhai("JHConfirmPIN", "JHApplyAccount_NewCust");
            page.Navigation.RemovePage(page);
        }

        /// <summary>
        /// Returns true only when the PINs match, registration succeeds, all four response fields
        /// are present and SetUserOnDevice succeeds; every other path returns false.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            page.UpdateWaitingSign(true);
            var result = false;

            // For an empty entry, all work is skipped: result stays false and only the waiting
            // sign is cleared below.
            if (!string.IsNullOrEmpty(otpPasword))
            {
                if (otpPasword.Equals(page.FirstPin))
                {
                    var response = await SAL.PrinoMex.Current.Connection.NDIDRegisterPin(SAL.PrinoMex.Current.JHWTransactionID,
                        SAL.PrinoMex.Current.JHWGuidTransactionID, otpPasword);

                    // A response counts as failed when it is flagged as an error or when its
                    // Result is false.
                    if (response.IsError() || !response.Result)
                    {
                        // For this one error code, the server's message is shown and then the page
                        // is popped.
                        if (response.ErrorCode == "M0300")
                        {
                            await page.SafeDisplayAlert("", response.ErrorMessage, Resources.RegisterResources.OK);
                            await page.SafePopPage();
                        }
                        else
                        {
                            // If Result is false but the response has no error flag, the generic
                            // unexpected-error popup is shown.
                            if (response.IsError())
                            {
                                await page.SafeShowErrorDialog(response);
                            }
                            else
                            {
                                await Services.ErrorUtils.PopupUnexcpectedError(page, response);
                            }
                        }
                    }
                    else
                    {
                        var guid = response.Guid;
                        var token = response.Token;
                        var customerId = response.CustID;
                        var customerMd5 = response.CustMD5;

                        // If any of the four values is null or whitespace, the unsuccess page is
                        // shown and nothing is stored.
                        if (string.IsNullOrWhiteSpace(guid) || string.IsNullOrWhiteSpace(token) || string.IsNullOrWhiteSpace(customerId) || string.IsNullOrWhiteSpace(customerMd5))
                        {
                            await page.GoToUnsuccessPage("", Resources.StringResources.add_new_device_unsuccess);
                        }
                        else
                        {
                            // The customer id is set on the shared connection before the device
                            // setup call runs.
                            SAL.PrinoMex.Current.Connection.CustomerID = customerId;

                            // Only the tuple's first item, the success flag, is used. After
                            // ConfigureAwait(false), the code below may run off the UI thread, so
                            // later UI work goes through BeginInvokeOnMainThread.
                            var res = (await Services.TransactionUtil.SetUserOnDevice(customerId, customerMd5, guid, token).ConfigureAwait(false)).Item1;

                            if (!res)
                            {
                                // On failure, the stored registration data is cleared before the
                                // user is sent back to login.
                                SAL.PrinoMex.Current.ClearJHWData();

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Services.LoginLogoutUtils.BackToLoginPage();
                                });
                            }
                            else
                            {
                                result = true;

                                Device.BeginInvokeOnMainThread(async() =>
                                {
                                    // Gives the success page the register response and the first
                                    // PIN.
                                    await Services.NavigationUtils.PushAndRemoveNavigationStack(page, new JHWOpenAccountSuccessPage(response, page.FirstPin));
                                });
                            }
                        }
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert("", Resources.RegisterResources.Error_Confirm_PIN, Resources.RegisterResources.OK);
                    });

                    // On a mismatch, the alert is queued and the entry is cleared so the user can
                    // type again; result stays false.
                    page.ClearOTP();
                }
            }

            Device.BeginInvokeOnMainThread(() => page.UpdateWaitingSign(false));

            return result;
        }
    }
}
