/*
 * Handles the buttons of a terms page during NDID account opening: agreeing pushes the next terms
 * page, while disagreeing or closing resets the page's language, clears stored deep-link data and
 * pops the page.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.OTP;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    public class NDIDOpenAccountTermCallBack : TermandConditionsPageCallBack
    {
        public NDIDOpenAccountTermCallBack() : base()
        {
            // Posts a page view only for the apply-more-account and new-user flows; any other flow
            // posts nothing.
            if(PrinoMex.Current.CurrentFlowName == PrinoMex.CFName.ApplyMoreAcc)
                PrinoMex.Current.PostPageView("ApplyWithNdidPdPaTerm", "ApplyNewAccountWithNdid");
            else if(PrinoMex.Current.CurrentFlowName == PrinoMex.CFName.NewUser)
                PrinoMex.Current.PostPageView("ApplyNewUserPdPaTerm", "ApplyNewUser");
        }

        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            // The push is marshalled onto the main thread, where Xamarin.Forms navigation must
            // run; the handler returns without waiting for it.
            Task.Run(async () => Device.BeginInvokeOnMainThread(async () => await page.Navigation.PushAsync(new NDIDOpenAccountTermPage())));
        }

        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            NDIDUtils.ResetLanguage(page);
            Login.DeferredDeeplink.ClearDeepLinkData();
            await NavigationUtils.PopPage(page);
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            NDIDUtils.ResetLanguage(page);
            Login.DeferredDeeplink.ClearDeepLinkData();
            await NavigationUtils.PopPage(page);
        }
    }
}
