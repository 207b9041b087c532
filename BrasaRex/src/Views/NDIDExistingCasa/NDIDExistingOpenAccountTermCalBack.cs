/*
 * Serves as the terms-and-conditions callback for this account-opening flow: creating it logs a
 * page view, agreeing pushes the next agreement page, and disagreeing or closing both reset the
 * language, clear deferred deep-link data and pop the page.
 */
using System;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;

namespace BrasaRex.Views.NDIDExistingCasa
{
    public class NDIDExistingOpenAccountTermCalBack : TermandConditionsPageCallBack
    {
        public NDIDExistingOpenAccountTermCalBack()
        {
            BrasaRex.SAL.PrinoMex.Current.PostPageView("ApplyPdPaTerm_Callback", "ApplyNewAccount");
        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            // Navigation is queued onto the main thread from a background task, so this returns
            // before the push happens.
            System.Threading.Tasks.Task.Run(() => Device.BeginInvokeOnMainThread(async () => await page.Navigation.PushAsync(new NDIDExistingOpenAccountTermAndAgreePage_new())));
        }

        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            // Runs before the pop, while the page is still on the stack.
            NDID.NDIDUtils.ResetLanguage(page);
            BrasaRex.Views.Login.DeferredDeeplink.ClearDeepLinkData();
            await Services.NavigationUtils.PopPage(page);
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            NDID.NDIDUtils.ResetLanguage(page);
            BrasaRex.Views.Login.DeferredDeeplink.ClearDeepLinkData();
            await Services.NavigationUtils.PopPage(page);
        }

    }

}
