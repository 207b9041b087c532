/*
 * Handles the buttons of the debenture consent page. Agreeing records the server-side acceptance
 * of the page's terms version. On success, it replaces the consent page with the debenture
 * terms-and-conditions page. Disagreeing or closing pops the consent page. The remaining virtual
 * methods are empty hooks that subclasses can override.
 */
using System.Threading.Tasks;
using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;
using static BrasaRex.Views.TermandConditions.TermandConditionsPage;

namespace BrasaRex.Views.Debenture
{
    public class DebentureConsentCallBack
    {
        public virtual void AgreeButtonClick(DebentureConsentPage page)
        {
            PrinoMex.Current.PostEvent("ApplyDebenture", "ClickApplyDebentureConsentAccept", "Y");
            // The whole accept flow runs on a background task, so AgreeButtonClick returns
            // immediately; navigation and dialogs inside it are queued to the main thread.
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                // Sends the page's TCVersion, so the server records which consent text was
                // accepted.
                DebentureCustInfoEntity result = await PrinoMex.Current.Connection.AccpetConsentDebenture(page.TCVersion);
                FullWaitingSign.RemoveWaitingSign(page);
                if (!result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        DebentureTermCallBack termCloseCallBack = new DebentureTermCallBack();
                        string title = DebentureResources.title_term_condition_debenture;
                        await page.PushPageWithoutTabBar(new TermandConditionsPage(SubTypeTermandConditions.Debenture,
                            termCloseCallBack, false, title, null, NavigationBarMode.Close, true));
                        // The consent page is removed only after the terms page has been pushed,
                        // so going back from the terms page skips it; removal happens only when
                        // the app's main page is a NavigationPage.
                        if (Application.Current.MainPage is NavigationPage navigation)
                        {
                            navigation.Navigation.RemovePage(page);
                        }
                        
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, result);
                    });
                }
            });
        }

        public virtual async void DisagreeButtonClick(DebentureConsentPage page)
        {
            PrinoMex.Current.PostEvent("ApplyDebenture", "ClickApplyDebentureConsentReject", "Y");
            await NavigationUtils.PopPage(page);
        }

        /// <summary>
        /// Unlike DisagreeButtonClick, closing posts no analytics event.
        /// </summary>
        public virtual async void CloseButtonClick(DebentureConsentPage page)
        {
            await NavigationUtils.PopPage(page);
        }

        public virtual void OnLoadPage(ContentPage page)
        {
            // The single-argument overload forwards to the two-argument hook, passing no web view.
            OnLoadPage(page, null);
        }

        public virtual void OnLoadPage(ContentPage page, HybridWebView webView)
        {
            
        }

        public virtual void EvaluateCallback(DebentureConsentPage page, HybridWebView webView, object result)
        {
            
        }

        public virtual void ScrollToBottom(DebentureConsentPage page)
        {
            
        }

        public virtual void OnAfterLoadTerms(DebentureConsentPage page, SubTypeTermandConditions subTypeTerm)
        {
            
        }

    }
}
