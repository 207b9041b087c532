/*
 * Starts the DirectPay flow each time its page appears. It first resets the shared
 * DirectPayEntity. A device with a stored customer hash gets the PIN page with the DirectPay PIN
 * callback, and closing that page closes the app. Otherwise it goes to the new-device DirectPay
 * login. Exceptions are swallowed.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Helper;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.DirectPay
{
    public class DirectPayWaitingViewModel : ViewModelBase
    {
        public DirectPayWaitingViewModel() : base(null)
        {
        }

        public override async void AppearingExecute()
        {
            base.AppearingExecute();
            // Runs on every appearance, so coming back to this page restarts the flow.
            await DirectPayProcess();
        }

        private async Task DirectPayProcess()
        {
            try
            {
                IsBusy = true;
                PrinoMex.Current.DirectPayEntity = new TransMakeAPayEntity();
                // A non-empty CustIdMd5 means a known customer, who logs in with a PIN; the return
                // skips the new-device login.
                if (!SyrorelIdentity.Current.CustIdMd5.IsNullOrEmpty())
                {
                    var param = new PINViewParam
                    {
                        PINFlow = SyrorelOTPBox.OTPFlow.LoginPIN
                    };

                    param.ClosePage += delegate
                    {
                        PrinoMex.Current.CloseApp();
                    };

                    await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(param, callback: DirectPayViewModelCallbackHelper.DirectPayLoginPINCallback);
                    return;
                }
                await LoginHelper.GotoLoginDirectPayNewDevice();
            }
            catch (Exception)
            {
            }
        }
    }
}
