/*
 * Overridable hooks for a file-viewing page: loading does nothing, and going back removes the
 * page.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Common
{
    public class IViewFileCallback
    {
        public virtual void OnLoadFile(ContentPage page, HybridWebView viewFile)
        {
        }

        public virtual void OnBackPage(ContentPage page)
        {
            page.Navigation.RemovePage(page);
        }
    }
}
