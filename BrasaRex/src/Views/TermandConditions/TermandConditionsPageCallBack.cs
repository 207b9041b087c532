/*
 * Provides overridable hooks for the terms and conditions page, covering button clicks, page load,
 * script results, scrolling and terms loading. Only two hooks do anything by default: one forwards
 * a call and one returns a fixed result. A subclass overrides just the hooks it needs.
 */
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Properties;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.TermandConditions
{
    public class TermandConditionsPageCallBack
    {
        public virtual void AgreeButtonClick(TermandConditionsPage page)
        {

        }        
        public virtual void DisagreeButtonClick(TermandConditionsPage page)
        {

        }        
        public virtual void CloseButtonClick(TermandConditionsPage page)
        {

        }
        public virtual void OnLoadPage(ContentPage page)
        {
            // Passes a null web view, so an override of the two-argument form also receives loads
            // that have no web view.
            OnLoadPage(page, null);
        }
        public virtual void OnLoadPage(ContentPage page, HybridWebView webView)
        {

        }
        public virtual void EvaluateCallback(TermandConditionsPage page, HybridWebView webView, object result)
        {

        }

        public virtual void ScrollToBottom (TermandConditionsPage page)
        {

        }

        public virtual Task<(bool IsLoading, bool IsLoadInUrl)> OnLoadingTerms (TermandConditionsPage page, string termsUrl)
        {
            // Both IsLoading and IsLoadInUrl come back true, without doing any work.
            return Task.FromResult((true, true));
        }

        public virtual void OnAfterLoadTerms (TermandConditionsPage page, SubTypeTermandConditions subTypeTerm)
        {

        }
    }
}
