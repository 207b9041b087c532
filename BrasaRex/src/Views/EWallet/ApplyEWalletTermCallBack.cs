/*
 * Handles the buttons of a terms-and-conditions page for applying for an e-wallet. Agreeing shows
 * a full-screen waiting sign and calls PreApplyEWallet on a background task. Back on the main
 * thread, it shows an error dialog or pushes a confirmation page that carries the returned account
 * entity. Disagreeing or closing just pops the page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using BrasaRex.Controllers;
using BrasaRex.CustomControls;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Timetable.ChangeTimetable;
namespace BrasaRex.Views.EWallet
{
    class ApplyEWalletTermCallBack : TermandConditionsPageCallBack
    {
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            FullWaitingSign.ShowWaitingSign(page);

            // The request runs off the UI thread, so every later UI change is marshalled back
            // through Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                AccountBankEntity accBank = new AccountBankEntity();
                accBank = await connection.PreApplyEWallet(null, null);

                // The sign is removed before branching, so it is gone on both the error and the
                // success path.
                FullWaitingSign.RemoveWaitingSign(page);

                if (accBank.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, accBank);
                    });
                    return;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new ConfirmApplyEWalletPage(accBank));
                    });
                }
            }).ContinueWith(t =>
            {
                // This runs only when the task faulted, such as an exception from PreApplyEWallet.
                // The sign is removed again because the earlier removal may have been skipped.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    await ErrorUtils.ShowErrorDialog(page, t.Exception.GetBaseException());
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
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
