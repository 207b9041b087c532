/*
 * Handles the three buttons of the terms page for BScanC. Agree records the page's terms version
 * and the current language on a background task. It then goes back to the main thread, shows a
 * waiting sign, waits one second and pushes a universal QR scan page through
 * PushAndRemoveNavigationStack. Disagree and Close both just pop the page.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.UniversalQR;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.BScanC
{
    public class BScanCTermandConditionsPageCallBack : TermandConditionsPageCallBack
    {
        public BScanCTermandConditionsPageCallBack()
        {

        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            Task.Run(async () =>
            {
                try
                {
                    await SAL.PrinoMex.Current.Connection.AddAcceptTermBScanC(page.TCVersion, SAL.PrinoMex.Current.Language);
                }
                catch (System.Exception ex)
                {
                    // A failed acceptance shows the error on the main thread, and the return keeps
                    // the user on the terms page instead of moving on.
                    Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(page, ex));
                    return;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    await Task.Delay(1000);
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new UniversalQRScanPage(null, false, true), 1);
                    FullWaitingSign.RemoveWaitingSign(page);
                });

            });
        }

        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }
    }
}
