/*
 * Static helpers for the debenture views. They forward main-thread dispatch and the multiple-click
 * guard to TaskUtils, navigate to an error page or replace the current page, and expose a shared
 * en-US culture.
 */
using BrasaRex.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Debenture
{
    public class DebentureHelper
    {
        /// <summary>
        /// The private constructor blocks instances, so callers use the static members directly.
        /// </summary>
        private DebentureHelper()
        {

        }

        public static Task AwaitableBeginInvokeOnMainThread(Func<Task> task)
        {
            return TaskUtils.AwaitableBeginInvokeOnMainThread(task);
        }
        public static Task AwaitableBeginInvokeOnMainThread(Action action)
        {
            return TaskUtils.AwaitableBeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// The error page is built on the calling thread, and only the push runs on the main
        /// thread. The method returns before navigation finishes, so callers cannot await it.
        /// </summary>
        public static void GoToUnsuccessPage(Page page, string title, string message)
        {
            Page unsucessPage = ErrorUtils.GetUnsuccessPage(title, message);
            Device.BeginInvokeOnMainThread(async () =>
            {
                await NavigationUtils.PushAndRemoveNavigationStack(page, unsucessPage, 1);
            });
        }

        /// <summary>
        /// Inserting newPage under the top page and then popping leaves newPage on top. The old
        /// page is gone without a second push. This needs a non-empty navigation stack, or Count-1
        /// is out of range.
        /// </summary>
        public static Task PushAndRemoveCurrentPage(Page page, Page newPage)
        {
            var navStack = page.Navigation.NavigationStack;
            page.Navigation.InsertPageBefore(newPage, navStack[navStack.Count-1]);
            return page.PopPage();
        }

        public static void SafeMutipleClickAction(Action action)
        {
            TaskUtils.SafeMutipleClickAction(action);
        }

        /// <summary>
        /// A fixed en-US culture that does not depend on the device culture.
        /// </summary>
        public static CultureInfo EngCultureInfo = new CultureInfo("en-US");
    }
}
