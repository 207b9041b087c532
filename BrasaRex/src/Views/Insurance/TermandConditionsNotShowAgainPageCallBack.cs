/*
 * Supplies overridable hooks for a terms-and-conditions page's button clicks, loading, script
 * results, scrolling and its not-show-again checkbox; every hook here does nothing except the
 * one-argument OnLoadPage, which forwards to its two-argument overload.
 */
using BrasaRex.Helpers;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.Insurance
{
    public class TermandConditionsNotShowAgainPageCallBack
    {
        public virtual void AgreeButtonClick(TermandConditionsNotShowAgainPage page)
        {

        }

        public virtual void DisagreeButtonClick(TermandConditionsNotShowAgainPage page)
        {

        }
        public virtual void CloseButtonClick(TermandConditionsNotShowAgainPage page)
        {

        }

        public virtual void OnLoadPage(ContentPage page)
        {
            // Passes a null web view, so an override of the two-argument overload must cope with
            // webView being null.
            OnLoadPage(page, null);
        }

        public virtual void OnLoadPage(ContentPage page, HybridWebView webView)
        {
   
        }


        public virtual void EvaluateCallback(TermandConditionsNotShowAgainPage page, HybridWebView webView, object result)
        {

        }

        public virtual void ScrollToBottom(TermandConditionsNotShowAgainPage page)
        {

        }

        public virtual void OnCheckBoxNotShowAgainClicked(TermandConditionsNotShowAgainPage page)
        {

        }

    }
}
