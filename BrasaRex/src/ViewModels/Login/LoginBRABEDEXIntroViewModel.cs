/*
 * Drives the intro step of a QR login. Next confirms the scanned login with the server on a
 * background task. On success it opens a PIN entry page built with a new
 * LoginBRABEDEXConfirmPinCallback; on failure it shows an error dialog, an unsuccess page or an
 * unexpected-error popup. Back replaces the page with a new UniversalQRScanPage. Both commands
 * check and set the shared IsBusy flag, so a second tap is ignored while either one runs.
 */
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.Views;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login.Callback;
using BrasaRex.Views.Login;
using BrasaRex.Views.UniversalQR;
using System;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.Login
{
    public class LoginBRABEDEXIntroViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns as soon as the task is queued. Until the finally block clears IsBusy, only the
        /// flag holds off a second tap.
        /// </summary>
        public override void NextExecute()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // Runs off the UI thread, so the waiting sign is shown inside the task. The busy
                // flag is set before the task starts.
                Task.Run(async () =>
                {
                    try
                    {
                    FullWaitingSign.ShowWaitingSign(Page);

                    var result = await PrinoMex.Current.Connection.ConfirmScanQRLoginBRABEDEX();

                    if (result is null)
                    {
                        ExtentionStaticClass.SafeShowErrorDialog(Page, result);
                    }
                    else if (result.IsError())
                    {
                        // IsUnsuccessPage is compared with true, so any other value falls through
                        // to the plain error dialog.
                        if (result.IsUnsuccessPage == true)
                        {
                            await ExtentionStaticClass.GoToUnsuccessPage(Page, null, result.ErrorMessage);
                        }
                        else
                        {
                            ExtentionStaticClass.SafeShowErrorDialog(Page, result);
                        }
                    }
                    else if (result.Result == false)
                    {
                        ErrorUtils.PopupUnexcpectedError(Page, result);
                    }
                    else
                    {
                        // Only a result that is neither null, nor an error, nor has Result equal
                        // to false reaches this branch.
                        var callbackNew = new LoginBRABEDEXConfirmPinCallback();
                        var confirmOTPNewPage = new ConfirmOTPNewPage(
                            StringResources.button_back,
                            StringResources.OTPBox_Pin,
                            "",
                            callbackNew,
                            SyrorelOTPBox.OTPFlow.PIN);

                        await ExtentionStaticClass.SafePushAsync(Page, confirmOTPNewPage);
                    }

                    }
                    finally
                    {
                    // Reached on every path, including when the task throws.
                    FullWaitingSign.RemoveWaitingSign(Page);
                    IsBusy = false;
                    }
                });
            }
        }
        public override async Task BackToPreviousExecute()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // IsBusy is cleared at the end of this lambda, after the navigation has completed.
                await TaskUtils.SafeInvoke(async () =>
                {

                    await Services.NavigationUtils.PushAndRemoveNavigationStack(
                        Page,
                        new UniversalQRScanPage(),
                        1
                        );

                    IsBusy = false;
                });
            }
        }
    }
}
