// The test's phone: starts BrasaRex from its real start (the launcher's Host: 007 MainActivity -> 006 App) on
// a data folder of its own, works its screen, and keeps the alerts and action sheets the app shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrasaRex.Launcher;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

// The app holds process-wide state (Application.Current, the main Looper, DependencyService): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrasaRex.Tests
{
    sealed class Phone : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "brasarex-test-" + Guid.NewGuid().ToString("N"));
        public readonly List<object> Alerts = new List<object>();   // AlertArguments, ActionSheetArguments
        public Host Host;
        public Gateway.Gateway Bank;   // the bank's servers' stand-in, when the test starts it

        /// <summary>Starts the bank's servers' stand-in (stubs/BrasaRex.Gateway) on a store of this phone's own.</summary>
        public Phone WithBank()
        {
            Bank = Gateway.Gateway.Start(Path.Combine(Data, "bank"));
            return this;
        }

        public Phone()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Alerts.Add(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Alerts.Add(a));
        }

        /// <summary>Starts the app as a new process would: the app's own singletons are not there yet.</summary>
        public Phone Start(string deepLink = null)
        {
            Leave();
            foreach (var (type, field) in new[] { ("BrasaRex.SAL.PrinoMex", "_current"), ("BrasaRex.SAL.SyrorelIdentity", "current") })
                typeof(App).Assembly.GetType(type, true).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Host = Host.Start(Data, deepLink);
            Host.RunUntilIdle();
            return this;
        }

        /// <summary>The page on top of the navigation and modal stacks.</summary>
        public Page Top
        {
            get
            {
                var page = Application.Current.MainPage;
                var modals = page.Navigation.ModalStack;
                if (modals.Count > 0)
                    page = modals[modals.Count - 1];
                return page is NavigationPage nav ? nav.CurrentPage : page;
            }
        }

        public void Tap(string textOrName)
        {
            Host.Tap(textOrName);
            Host.RunUntilIdle();
        }

        public void Type(string entry, string text)
        {
            Host.Type(entry, text);
            Host.RunUntilIdle();
        }

        public void Leave()
        {
            if (Host == null)
                return;
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false);
            Host.Leave();
            Host.RunUntilIdle(3000);
            Host = null;
        }

        public void Dispose()
        {
            Leave();
            Bank?.Dispose();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }

        /// <summary>A string resource read through the first commit's Designer class (BrasaRex.Resources.&lt;cls&gt;);
        /// null when the class has no such key.</summary>
        public static string Res(string cls, string key) =>
            (string)typeof(App).Assembly.GetType("BrasaRex.Resources." + cls, true)
                .GetProperty(key, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null);
    }
}
