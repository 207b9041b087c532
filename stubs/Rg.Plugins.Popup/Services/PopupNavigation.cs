// Stand-in for Rg.Plugins.Popup's PopupNavigation (Rg.Plugins.Popup.Services): keeps the real stack of
// popup pages shown above the app's pages. A pushed page gets the application as its parent (so its
// dynamic resources resolve) and receives Appearing; a removed page receives Disappearing and is detached.
// As on a device, the pages are shown and removed on the main thread (the host's main Looper).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly Lazy<IPopupNavigation> instance = new Lazy<IPopupNavigation>(() => new PopupNavigationImpl());

        public static IPopupNavigation Instance => instance.Value;

        public static IReadOnlyList<PopupPage> PopupStack => Instance.PopupStack;

        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);

        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);

        public static Task PopAllAsync(bool animate = true) => Instance.PopAllAsync(animate);

        public static Task RemovePageAsync(PopupPage page, bool animate = true) => Instance.RemovePageAsync(page, animate);
    }

    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();
        readonly object gate = new object();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (gate) return stack.ToList(); }
        }

        /// <summary>Runs work on the main thread: at once when called there (or before the host has a main
        /// Looper), else posted to the main Looper.</summary>
        static Task OnMainThread(Action work)
        {
            var main = Looper.MainLooper;
            // Unlike the plugin, the work runs inline when the host has no main Looper yet. A
            // failure then comes back as a faulted task, not as a throw from the call.
            if (main == null || Looper.MyLooper() == main)
            {
                try
                {
                    work();
                    return Task.CompletedTask;
                }
                catch (Exception ex)
                {
                    return Task.FromException(ex);
                }
            }
            var done = new TaskCompletionSource<object>();
            new Handler(main).Post(() =>
            {
                try
                {
                    work();
                    done.SetResult(null);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                lock (gate)
                {
                    if (stack.Contains(page))
                        throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                    stack.Add(page);
                }
                if (page.Parent == null)
                    page.Parent = Application.Current;
                page.SendAppearing();
                page.SendAppearingAnimationEnd();
            });
        }

        public Task PopAsync(bool animate = true)
        {
            return OnMainThread(() =>
            {
                PopupPage top;
                lock (gate)
                {
                    if (stack.Count == 0)
                        throw new IndexOutOfRangeException("No page in PopupStack");
                    top = stack[stack.Count - 1];
                }
                Remove(top);
            });
        }

        public Task PopAllAsync(bool animate = true)
        {
            return OnMainThread(() =>
            {
                List<PopupPage> pages;
                lock (gate)
                {
                    if (stack.Count == 0)
                        throw new IndexOutOfRangeException("No page in PopupStack");
                    pages = stack.ToList();
                }
                // Pages are removed from the top down, so each one gets Disappearing in reverse
                // push order.
                for (int i = pages.Count - 1; i >= 0; i--)
                    Remove(pages[i]);
            });
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            return OnMainThread(() =>
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                Remove(page);
            });
        }

        void Remove(PopupPage page)
        {
            lock (gate)
            {
                if (!stack.Remove(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            }
            page.SendDisappearing();
            if (page.Parent == Application.Current)
                page.Parent = null;
        }
    }
}
