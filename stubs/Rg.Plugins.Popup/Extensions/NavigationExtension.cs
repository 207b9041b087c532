// Stand-in for Rg.Plugins.Popup's INavigation extensions (Rg.Plugins.Popup.Extensions): they hand on to
// PopupNavigation.Instance.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
            => PopupNavigation.Instance.PopAsync(animate);

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
            => PopupNavigation.Instance.PopAllAsync(animate);
    }
}
