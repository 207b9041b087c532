/*
 * Handles the buttons of the terms page for a new-customer account application. Agreeing opens the
 * next terms page, while disagreeing or closing resets the language, clears deferred deep-link
 * data and pops the page.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Login;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.New
{
    public class JHWOpenAccountTermCallBack : TermandConditionsPageCallBack
    {
        public JHWOpenAccountTermCallBack()
        {
            // A page view is logged each time a callback is constructed.
            PrinoMex.Current.PostPageViewJadhai("JHPDPAAccept", "JHApplyAccount_NewCust");
        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            // Returns at once; the push is queued onto the main thread, where Xamarin.Forms
            // navigation must run.
            Task.Run(async () =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(new JHWOpenAccountTermPage());
                });
            });
        }

        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            // Same steps as CloseButtonClick.
            JHWUtils.ResetLanguage();
            DeferredDeeplink.ClearDeepLinkData();
            await NavigationUtils.PopPage(page);
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            JHWUtils.ResetLanguage();
            DeferredDeeplink.ClearDeepLinkData();
            await NavigationUtils.PopPage(page);
        }
    }
}
