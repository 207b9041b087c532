using BrasaRex.SAL;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public static class NavigationUtilsExtension
    {
        /// <summary>
        /// Both flags are read once, when the class is first touched; later changes to the settings
        /// have no effect on navigation.
        /// </summary>
        private static bool userExtension = PrinoMex.IsUseExtension;
        private static bool multinavigation = PrinoMex.IsUseMultiNavigation;

        /// <summary>
        /// Behaves exactly like PushPageWithoutTabBar: with multi-navigation on, both delegate to
        /// NavigationUtils.PushPageWithoutTabBar, otherwise both push onto the current page's
        /// navigation stack.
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
    }
}
