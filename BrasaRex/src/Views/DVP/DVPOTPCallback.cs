/*
 * Verifies the PIN typed on the OTP confirmation page against the current DVP token and decides
 * where the DVP flow goes next. An error flagged with IsUnsuccessPage replaces the page with a
 * result page, other errors show a dialog and clear the entry, and success either sends the DVP
 * data or opens the selfie page. All UI work after the network call is queued with
 * Device.BeginInvokeOnMainThread.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.DVP
{
    public class DVPOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Set once at construction; the default false sends data right after a good PIN, while
        /// true continues to the selfie page instead.
        /// </summary>
        private bool haveNextPage;

        public DVPOTPCallback(bool haveNextPage = false)
        {
            this.haveNextPage = haveNextPage;
        }
        
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpRef, string pinPassword)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);

                var response = await PrinoMex.Current.Connection.DVPVerifyPIN(PrinoMex.Current.DVPToken, pinPassword);
                
                FullWaitingSign.RemoveWaitingSign(page);

                if (response.IsError())
                {
                    if (response.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new DVPResultPage(TxtMessage: response.ErrorMessage), 1);
                        });
                        
                        // Returns true even though verification failed, because the flow has
                        // already moved on to the result page.
                        return true;
                    }
                    
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                        // Runs only after the dialog task completes, so the OTP entry is cleared
                        // once the error has been shown.
                        page.ClearOTP();
                    });
                    
                    return false;
                }
                
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!haveNextPage)
                    {
                        DVPUtils.DVPCallSendData();
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithTabBar(page, new DVPSelfiePage());
                    }
                });
                return true;
            }
            catch (Exception e)
            {
                // Any exception removes the waiting sign, shows the error dialog and ends with false.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    await ErrorUtils.ShowErrorDialog(page, e);
                });
                return false;
            }
        }
    }
}
