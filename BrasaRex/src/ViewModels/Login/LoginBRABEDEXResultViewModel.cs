/*
 * Closes the BRABEDEX login result page: Next, guarded by IsBusy, goes back to the login page on
 * the main thread and then clears the flag.
 */
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using System;

namespace BrasaRex.ViewModels.Login
{
    public class LoginBRABEDEXResultViewModel : ViewModelBase
    {
        public override void NextExecute()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Services.LoginLogoutUtils.BackToLoginPage();
                    IsBusy = false;
                });
            }
        }
    }
}
