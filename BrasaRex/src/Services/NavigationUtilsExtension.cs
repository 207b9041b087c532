/*
 * Extension methods that let a page, or a navigation stack, call the shared navigation and error
 * helpers with itself as the first argument. Most of them forward to NavigationUtils or ErrorUtils
 * unchanged. The two push methods instead choose, from a flag read once, between NavigationUtils
 * and the page's own Navigation stack. DisplayWebPopUp is the only method that builds something
 * itself: it puts a PopupWebView on the global popup stack.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.OneConsent;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public static class NavigationUtilsExtension
    {
        /// <summary>
        /// Both flags are copied from PrinoMex once, when the class is first used. A later change
        /// to the PrinoMex values does not reach these fields.
        /// </summary>
        private static bool userExtension = PrinoMex.IsUseExtension;
        private static bool multinavigation = PrinoMex.IsUseMultiNavigation;

        /// <summary>
        /// With multinavigation set, this goes through NavigationUtils.PushPageWithoutTabBar.
        /// Otherwise it calls PushAsync on currentPage's own Navigation, so newPage joins whatever
        /// stack currentPage belongs to.
        /// </summary>
        public static Task PushPageWithTabBar(this VisualElement currentPage, Page newPage)
        {
            if (multinavigation)
            {
                return NavigationUtils.PushPageWithoutTabBar(currentPage, newPage);
            }
            else
            {
                return currentPage.Navigation.PushAsync(newPage);
            }
        }

        /// <summary>
        /// Takes the same two paths as PushPageWithTabBar above, chosen by the same flag.
        /// </summary>
        public static Task PushPageWithoutTabBar(this VisualElement currentPage, Page newPage)
        {
            if (multinavigation)
            {
                return NavigationUtils.PushPageWithoutTabBar(currentPage, newPage);
            }
            else
            {
                return currentPage.Navigation.PushAsync(newPage);
            }
        }

        /// <summary>
        /// Opens url in a PopupWebView over the page, titled with title. pageName names the page
        /// that opened it (its type name) and becomes the popup's ClassId.
        /// </summary>
        public static Task DisplayWebPopUp(this Page page, string title, string url, string pageName)
        {
            // The popup goes on the PopupNavigation.Instance stack, not on page.Navigation, so the
            // page's own navigation stack is left unchanged.
            return PopupNavigation.Instance.PushAsync(new PopupWebView(url) { Title = title, ClassId = pageName });
        }

        /// <summary>
        /// The page-first form of NavigationUtils.PushAndRemoveNavigationStack.
        /// </summary>
        public static Task PushAndRemoveNavigationStack(this Page currentPage, Page newPage, int fromIndex = 1)
        {
            // fromIndex defaults to 1 and is passed through untouched.
            return NavigationUtils.PushAndRemoveNavigationStack(currentPage, newPage, fromIndex);
        }

        /// <summary>
        /// The page-first form of ErrorUtils.ShowErrorDialog.
        /// </summary>
        public static Task<string> ShowErrorDialog(this Page page, BaseEntity response)
        {
            return ErrorUtils.ShowErrorDialog(page, response);
        }

        /// <summary>
        /// The page-first form of ErrorUtils.ShowErrorDialog for an exception.
        /// </summary>
        public static Task ShowErrorDialog(this Page page, System.Exception ex)
        {
            return ErrorUtils.ShowErrorDialog(page, ex);
        }

        /// <summary>
        /// The page-first forms of NavigationUtils.GoToTicketPage, GoToForceUpdateAppPage and
        /// PopToPage, and of ErrorUtils.PopupUnexcpectedError.
        /// </summary>
        public static Task GoToTicketPage(this Page page, string refNo, RefNoType? refNoType)
        {
            return NavigationUtils.GoToTicketPage(page, refNo, refNoType);
        }

        /// <summary>
        /// Same as the overload above, but takes the reference type as a plain nullable int and
        /// passes that int form on.
        /// </summary>
        public static Task GoToTicketPage(this Page page, string refNo, int? refNoType)
        {
            return NavigationUtils.GoToTicketPage(page, refNo, refNoType);
        }

        public static Task GoToForceUpdateAppPage(this Page page)
        {
            return NavigationUtils.GoToForceUpdateAppPage(page);
        }

        /// <summary>
        /// This one extends INavigation rather than Page, so it can be called on any navigation
        /// stack.
        /// </summary>
        public static Task<bool> PopToPage<T>(this INavigation navigation) where T : Page
        {
            return NavigationUtils.PopToPage<T>(navigation);
        }

        public static Task PopupUnexcpectedError(this Page page, BaseEntity entityToLogFullError)
        {
            return ErrorUtils.PopupUnexcpectedError(page, entityToLogFullError);
        }

        /// <summary>
        /// logFullError is optional and stays null when omitted.
        /// </summary>
        public static Task PopupUnexcpectedError(this Page page, string logFullError = null)
        {
            return ErrorUtils.PopupUnexcpectedError(page, logFullError);
        }
    }
}
