/*
 * Pops the top page on the main thread unless it is an FSSInformationPage, and ignores calls made
 * while a pop is still pending.
 */
using BrasaRex.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Statement.FSS
{
    public class FSSHelper
    {
        private static int usingPopFSSPage;

        public static void PopFSSPage(ContentPage page)
        {
            // Only the caller that swaps 0 to 1 goes on; concurrent callers return at once.
            if (Interlocked.Exchange(ref usingPopFSSPage, 1) == 0)
            {
                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (page.Navigation.NavigationStack.Any() && !(page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is FSSInformationPage))
                        {
                            await NavigationUtils.PopPage(page);
                        }
                        // Keeps the flag set for 200 ms after the pop, so repeated calls in that
                        // window are ignored.
                        await Task.Delay(200);
                        Interlocked.Exchange(ref usingPopFSSPage, 0);
                    });
                }
                catch (Exception)
                {
                    // Releases the flag if queuing the work onto the main thread throws.
                    Interlocked.Exchange(ref usingPopFSSPage, 0);
                }
            }
        }
    }
}
