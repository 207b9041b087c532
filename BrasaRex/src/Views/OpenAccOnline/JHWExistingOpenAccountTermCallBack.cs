/*
 * Handles the buttons of the terms-and-conditions page for an existing customer's account
 * application. Creating it logs a page view. Agreeing opens the agreement page. Disagreeing or
 * closing resets the language, clears deferred deep-link data and pops the page.
 */
using BrasaRex.Services;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Views.TermandConditions;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.SAL;
using BrasaRex.Views.Login;

namespace BrasaRex.Views.OpenAccOnline
{
    public class JHWExistingOpenAccountTermCallBack : TermandConditionsPageCallBack
    {
        public JHWExistingOpenAccountTermCallBack()
        {
            PrinoMex.Current.PostPageViewJadhai("JHPDPAAccept", "JHApplyAccount_ExistCust");
        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            Task.Run((async () =>
            {
                // The push is posted to the main thread because navigation touches the UI, and the
                // click returns without waiting for it.
                Device.BeginInvokeOnMainThread((async () =>
                {
                    await page.Navigation.PushAsync(new JHWExistingOpenAccountTermAndConAgreePage_new());
                }));

            }));


        }

        public async override void DisagreeButtonClick(TermandConditionsPage page)
        {
            // Both resets run before the pop, the same steps as CloseButtonClick.
            JHWUtils.ResetLanguage();
            DeferredDeeplink.ClearDeepLinkData();
            await NavigationUtils.PopPage(page);
        }

        public async override void CloseButtonClick(TermandConditionsPage page)
        {
            JHWUtils.ResetLanguage();
            DeferredDeeplink.ClearDeepLinkData();
            await NavigationUtils.PopPage(page);
        }

    }
}
