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

        /// <summary>Starts the app as a new process would: the app's own singletons are not there yet, no popup of an
        /// earlier app is shown, and no page of an earlier app listens to the app's messages.</summary>
        public Phone Start(string deepLink = null)
        {
            Leave();
            foreach (var (type, field) in new[] { ("BrasaRex.SAL.PrinoMex", "_current"), ("BrasaRex.SAL.SyrorelIdentity", "current") })
                typeof(App).Assembly.GetType(type, true).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            BrasaRex.SAL.PushNotificationInfo.Current = null;
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => { if (Screen.OnThisAppsScreen(p)) Alerts.Add(a); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => { if (Screen.OnThisAppsScreen(p)) Alerts.Add(a); });
            Host = Host.Start(Data, deepLink);
            // An earlier app that stopped on a failure may have left its popups (e.g. the overview's coachmarks):
            // they go on the new main thread, before the new app's first work runs.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false);
            Host.RunUntilIdle();
            return this;
        }

        /// <summary>
        /// Signs a store customer in on this phone as a new device does, from the start: customer id and password,
        /// the new-device terms, an account and the citizen id, the OTP the bank's SMS sends, the customer's PIN;
        /// it ends on the overview (MainPage) with the device bound. Needs <see cref="WithBank"/>.
        /// </summary>
        public Phone SignIn(string customerId = "1000000001")
        {
            var customer = Bank.Bank.Customer(customerId);
            string account = (string)Bank.Bank.AccountsOf(customerId).First()["AccountNo"];
            int calls = Bank.Lines.Count;
            Start().Tap(Res("WalkthroughResources", "walkthrough_button_start"));
            Tap("LoginFrame");
            Type(Res("LoginResources", "login_entry_username_placeholder"), customerId);
            Type(Res("LoginResources", "login_entry_password_placeholder"), (string)customer["Password"]);
            Tap("btnLogin");
            Until(() => Top.GetType().Name == "TermandConditionsPage");
            Tap("AgreeButton");
            Until(() => Top.GetType().Name == "VerifyNewDevicePage");
            Type(Res("LoginResources", "account_no_card_no_placeholder"), account);
            Type(Res("RegisterResources", "PHD_Citizen_New"), (string)customer["CitizenID"]);
            int sms = Bank.Lines.Count;
            Tap("btnNext");
            Until(() => Bank.Lines.Skip(sms).Any(l => l.StartsWith("SMS to")));
            Until(() => OnScreen("NumpadNewOTP.Button1"));
            Keys("NumpadNewOTP.Button", Otp());
            Until(() => OnScreen("OTPBox1.numPad.Button1"));
            Keys("OTPBox1.numPad.Button", (string)customer["PIN"]);
            SkipFingerprintOffer();
            Until(() => Top.GetType().Name == "MainPage", 30000);
            CloseCoachmarks();
            // The overview asks a customer whose e-mail is not verified to verify it: "later".
            if (Bank.Bank.Find("profiles", "CustomerID", customerId)?["VerEmail"]?.ToObject<bool>() == false)
            {
                string verify = Res("EmailVerificationResources", "MSG_Please_Verify_Email");
                Host.RunUntil(() => OnScreen(verify), 5000);
                if (OnScreen(verify))
                    Tap(Res("StringResources", "button_Cancel"));
            }
            // Every call on the way to the overview is one the bank's servers' stand-in serves.
            lock (Bank.Lines)
                Assert.DoesNotContain(Bank.Lines.Skip(calls), l => l.Contains("not served by the stand-in"));
            return this;
        }

        /// <summary>A sign-in on a new device or with a new PIN: the app then offers fingerprint sign-in (the phone has a
        /// sensor): "skip".</summary>
        public void SkipFingerprintOffer()
        {
            Until(() => Top.GetType().Name == "LoginTouchSetupPage", 30000);
            Tap("btnSkip");
        }

        /// <summary>Opens the overview's accounts tab; the first time, with the insurer's terms not yet answered, the
        /// app shows those terms instead: they are closed and the tab chosen again.</summary>
        public void MyAccounts()
        {
            Until(() => BrasaRex.SAL.PrinoMex.Current.CheckTermInsuranceInfo != null);   // the overview's check of those terms is answered
            Tap("tabbar_my_accounts");
            if (Top.GetType().Name != "TermandConditionsNotShowAgainPage")
                return;
            Tap("CloseNavigationBar");
            Until(() => Top.GetType().Name == "MainPage");
            Tap("tabbar_my_accounts");
        }

        /// <summary>Closes the coach marks that the app shows over a page the first time (as a user taps them away).</summary>
        public void CloseCoachmarks()
        {
            Host.RunUntilIdle();
            while (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() is Page popup && popup.GetType().Name.Contains("Coachmarks"))
            {
                Tap(OnScreen("coach_button_close") ? "coach_button_close" : "button_ok");
                Host.RunUntilIdle();
            }
        }

        /// <summary>Taps a number pad's keys (named <paramref name="pad"/> and the digit) one after another, as a thumb does.</summary>
        public void Keys(string pad, string digits)
        {
            foreach (char digit in digits)
                Host.Tap(pad + digit);
            Host.RunUntilIdle();
        }

        /// <summary>True when the screen shows a view of that text or name.</summary>
        public bool OnScreen(string textOrName) => Host.Screen.Render().Contains(textOrName);

        /// <summary>The code of the last OTP the bank's SMS gateway sent.</summary>
        public string Otp() =>
            System.Text.RegularExpressions.Regex.Match(Bank.Lines.Last(l => l.StartsWith("SMS to")), "OTP (\\d+)").Groups[1].Value;

        /// <summary>Runs the app until <paramref name="done"/> holds; fails the test if it doesn't within the bound.</summary>
        public void Until(Func<bool> done, int boundMs = 20000)
        {
            Host.RunUntil(done, boundMs);
            Assert.True(done(), "the app did not get there; on top: " + Top.GetType().Name);
            Host.RunUntilIdle();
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

        /// <summary>The element and every element under it.</summary>
        public static IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));

        public void Tap(string textOrName)
        {
            try
            {
                Host.Tap(textOrName);
            }
            catch (NotOnScreenException e)
            {
                throw new NotOnScreenException(e.Message + "\n" + Host.Screen.Render());
            }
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
