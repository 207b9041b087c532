// The launcher's host: it does for the app what Android does on a phone, and no more. It prepares the
// main thread's Looper, creates the activity marked MainLauncher with the start Intent (a deep link goes
// into Intent.Data), runs its lifecycle in Android's order and then the main-thread loop, and stands in
// for the screen (see Screen): the pages shown get Appearing/Disappearing as their renderers would send,
// Xamarin.Forms alerts and Android dialogs are shown and answered, and touches reach the views.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Environment = System.Environment;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;
using BarcodeScannerView = BrasaRex.Views.UniversalQR.scanner.BarcodeScannerView;
using HybridWebView = BrasaRex.Views.Custom.HybridWebView;
using Activity = Android.App.Activity;
using Page = Xamarin.Forms.Page;

namespace BrasaRex.Launcher
{
    public sealed class Host
    {
        const int QuietMs = 300, StableMs = 1000, RenderEveryMs = 100;

        static readonly Stopwatch clock = Stopwatch.StartNew();
        static int httpOpen;
        static long httpAt = -QuietMs;   // when the app last sent a request or had its reply
        readonly Handler main;
        List<Page> shownChain = new List<Page>();
        readonly HashSet<Page> rendered = new HashSet<Page>();   // the pages that have a renderer of this activity
        long checkDue, busyAt, quietSince, stableSince, renderedAt = -RenderEveryMs;
        string lastRender;

        Host()
        {
            main = new Handler(Looper.MainLooper);
            Screen = new Screen();
        }

        /// <summary>The activity that Android started (the app's MainLauncher activity).</summary>
        public Activity Activity { get; private set; }

        public Screen Screen { get; }

        /// <summary>True once the activity has finished (the back button left the app).</summary>
        public bool Finished { get; private set; }

        /// <summary>Lines the host tells the user besides the screen (another app opened, ...).</summary>
        public event Action<string> Notice;

        /// <summary>
        /// Starts the app as Android does: the calling thread becomes the main thread; its lifecycle runs there
        /// at the first <see cref="RunUntilIdle"/>. The app keeps its data under <paramref name="dataDir"/>.
        /// </summary>
        public static Host Start(string dataDir, string deepLink)
        {
            dataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("BRASAREX_DATA_DIR", dataDir);
            Looper.MainLooper?.Quit();   // a second start in one process (the tests): the last app's loop ends
            Looper.PrepareMainLooper();
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(new Handler(Looper.MainLooper)));

            var host = current = new Host();
            Context.ActivityStarter = host.StartOtherActivity;
            var type = FindMainActivity();
            host.main.Post(() => host.Launch(type, deepLink));
            return host;
        }

        static Type FindMainActivity() => AppTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
            ?? throw new InvalidOperationException("BrasaRex.Droid has no activity marked MainLauncher = true.");

        static Type[] AppTypes()
        {
            var app = Assembly.Load("BrasaRex.Droid");
            try
            {
                return app.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        void Launch(Type type, string deepLink)
        {
            var intent = new Intent(Android.App.Application.Context, type);
            if (string.IsNullOrEmpty(deepLink))
                intent.SetAction(Intent.ActionMain);
            else
                intent.SetAction(Intent.ActionView).SetData(Android.Net.Uri.Parse(deepLink));
            Activity = (Activity)Activator.CreateInstance(type);
            Activity.Intent = intent;
            // ActivityThread's launch: onCreate, onStart, onPostCreate, onResume.
            Activity.PerformCreate(null);
            Activity.PerformStart();
            Activity.PerformPostCreate(null);
            Activity.PerformResume();
        }

        /// <summary>Another app's activity. The phone's camera app answers a request for a picture into a file
        /// (IMAGE_CAPTURE with an output file, or a content: URI that the app's FileProvider gave out) as an
        /// emulator's camera does: it writes a picture there (a blank white one, 640 x 480) and answers OK. No other
        /// app is installed here, so the user is told what would open; a request for a result comes back canceled,
        /// as when the user backs out of that app.</summary>
        bool StartOtherActivity(Context context, Intent intent, int requestCode)
        {
            if (intent.Action == Android.Provider.MediaStore.ActionImageCapture && requestCode >= 0 && context is Activity camera
                && intent.Extras?.Get(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output && (output.Scheme == "file" || output.Scheme == "content"))
            {
                var picture = Android.Graphics.Bitmap.CreateBitmap(640, 480, Android.Graphics.Bitmap.Config.Argb8888);
                new Android.Graphics.Canvas(picture).DrawColor(Android.Graphics.Color.White);
                using (var file = camera.ContentResolver.OpenOutputStream(output))
                    picture.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, file);
                Notice?.Invoke("(the camera took a picture: " + output.Path + ")");
                main.Post(() => camera.PerformActivityResult(requestCode, Result.Ok, null));
                return true;
            }
            Notice?.Invoke("(another app would open: " + intent + ")");
            if (requestCode >= 0 && context is Activity activity)
                main.Post(() => activity.PerformActivityResult(requestCode, Result.Canceled, null));
            return true;
        }

        sealed class StopLoop : Exception
        {
        }

        /// <summary>
        /// Runs the main loop on the calling (main) thread until <paramref name="done"/> holds or
        /// <paramref name="boundMs"/> passes. The screen is brought up to date every 20 ms. An exception that
        /// an action of the app throws ends the loop and comes out of here, as a crash ends the app on a phone.
        /// </summary>
        public void RunUntil(Func<bool> done, int boundMs = Timeout.Infinite)
        {
            long end = boundMs == Timeout.Infinite ? long.MaxValue : clock.ElapsedMilliseconds + boundMs;
            void Check()
            {
                if (clock.ElapsedMilliseconds > checkDue + 30)
                    busyAt = clock.ElapsedMilliseconds;   // a late check: the main thread ran the app's work meanwhile
                Refresh();
                if (done() || clock.ElapsedMilliseconds >= end)
                    throw new StopLoop();
                checkDue = clock.ElapsedMilliseconds + 20;
                main.PostDelayed(Check, 20);
            }
            checkDue = clock.ElapsedMilliseconds;
            main.Post(Check);
            while (true)
            {
                try
                {
                    Looper.Loop();
                    return;
                }
                catch (StopLoop)
                {
                    return;
                }
                catch (JavaNotPresentException e)
                {
                    // What the app called is absent from this host and its code did not catch that: the host
                    // says so (a binding's JNI call has been told already, see JavaCalled), and the app goes on
                    // from the step it reached.
                    if (!seen.TryGetValue(e, out _))
                        Tell("(the phone: " + e.Message + ")");
                }
            }
        }

        static Host current;

        /// <summary>The host of the app that runs now (the last start).</summary>
        internal static Host Current => current;
        readonly HashSet<string> told = new HashSet<string>();
        static readonly ConditionalWeakTable<Exception, object> seen = new ConditionalWeakTable<Exception, object>();

        static Host()
        {
            AppDomain.CurrentDomain.FirstChanceException += (s, e) => current?.JavaCalled(e.Exception);
            // The app's HTTP requests (HttpClient's diagnostics: a Request event when one is sent, a Response
            // event when its reply or failure is in), so that a step waits for the server's replies it started.
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        Interlocked.Add(ref httpOpen, e.Key == "System.Net.Http.Request" ? 1 : -1);
                        Interlocked.Exchange(ref httpAt, clock.ElapsedMilliseconds);
                    }), (name, a, b) => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }));
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;

            public Observer(Action<T> next)
            {
                this.next = next;
            }

            public void OnNext(T value) => next(value);

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }

        /// <summary>A binding part reached its Java SDK through JNI (the Java.Interop and Android.Runtime plumbing of Mono.Android),
        /// which this host has not: the host tells the user, naming the binding member that called, whether the app's
        /// code catches the exception or not (each such stop once a run).</summary>
        void JavaCalled(Exception e)
        {
            var thrower = e.TargetSite?.DeclaringType;
            if (!(e is JavaNotPresentException) || thrower == null || !(thrower.Namespace == "Java.Interop" || thrower.Namespace == "Android.Runtime")
                || !seen.TryAdd(e, null))
                return;
            var host = typeof(JNIEnv).Assembly;
            var caller = new StackTrace(1, false).GetFrames().Select(f => f.GetMethod())
                .FirstOrDefault(m => m?.DeclaringType != null && m.DeclaringType.Assembly != host && m.DeclaringType.Assembly != typeof(Host).Assembly
                    && m.DeclaringType.Assembly != typeof(object).Assembly);
            Tell("(the phone: " + e.Message + (caller == null ? "" : " Called from " + caller.DeclaringType.FullName + "." + caller.Name + ".") + ")");
        }

        void Tell(string text)
        {
            lock (told)
                if (!told.Add(text))
                    return;
            Notice?.Invoke(text);
        }

        /// <summary>Runs the main loop until the app has settled: for a short while nothing due or run on the
        /// main thread, no work queued for the thread pool and no request to the server open or answered (or,
        /// with no request open, the screen unchanged for 1 s), at most <paramref name="boundMs"/>. Timers that
        /// only wait (the app's own delays and polls, the test runner's) are not work.</summary>
        public void RunUntilIdle(int boundMs = 30000)
        {
            quietSince = stableSince = clock.ElapsedMilliseconds;
            RunUntil(Settled, boundMs);
        }

        bool Settled()
        {
            long now = clock.ElapsedMilliseconds;
            bool idle = Looper.MainLooper.Queue.IsIdle, open = Volatile.Read(ref httpOpen) > 0;
            if (!idle || ThreadPool.PendingWorkItemCount > 0 || open)
                quietSince = now;
            quietSince = Math.Max(quietSince, Math.Max(busyAt, Interlocked.Read(ref httpAt)));
            return idle && (now - quietSince >= QuietMs || !open && now - stableSince >= StableMs);
        }

        /// <summary>The renderers' part that the app waits on, while a page has them: a NavigationPage's renderer takes
        /// its pushes and pops (and pops to the root), each transition ending, as the renderer's does, on a later turn
        /// of the main loop, after the call that asked for it has returned (only then does the NavigationPage take a
        /// popped page off its stack); a DatePicker's renderer opens its date dialog when the picker is focused, hidden
        /// or not.</summary>
        void Renderers(Page page, bool rendering)
        {
            IEnumerable<Element> all(Element e) => new [] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(all));
            foreach (var picker in all(page).OfType<DatePicker>())
                DatePickerRenderer(picker, rendering);
            page.DescendantAdded -= ViewAdded;
            if (rendering)
                page.DescendantAdded += ViewAdded;
            if (page is NavigationPage navigation)
            {
                navigation.PushRequested -= Transition;
                navigation.PopRequested -= Transition;
                navigation.PopToRootRequested -= Transition;
                if (rendering)
                {
                    navigation.PushRequested += Transition;
                    navigation.PopRequested += Transition;
                    navigation.PopToRootRequested += Transition;
                }
            }
        }

        void ViewAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is DatePicker picker)
                DatePickerRenderer(picker, true);
        }

        void DatePickerRenderer(DatePicker picker, bool rendering)
        {
            picker.FocusChangeRequested -= DateFocusRequested;
            if (rendering)
                picker.FocusChangeRequested += DateFocusRequested;
        }

        /// <summary>As Android's DatePicker renderer does: a focus opens the picker's date dialog (the picker is focused
        /// while it is open), an unfocus closes it.</summary>
        void DateFocusRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            Screen.DateDialog((DatePicker)sender, e.Focus);
            e.Result = true;
        }

        void Transition(object sender, NavigationRequestedEventArgs e)
        {
            var done = new TaskCompletionSource<bool>();
            main.Post(() => done.SetResult(true));
            e.Task = done.Task;
        }

        /// <summary>True for a page that the running app's activity has shown and whose renderer is not yet gone.</summary>
        internal static bool HasRenderer(Page page)
        {
            var host = current;
            if (host == null)
                return false;
            lock (host.rendered)
                return host.rendered.Contains(page);
        }

        /// <summary>True when the screen's text differs from <paramref name="text"/> (checked every 100 ms).</summary>
        public bool ScreenDiffers(string text) => lastRender != null && lastRender != text;

        /// <summary>What the screen shows now: the pages shown get Appearing/Disappearing and are enabled for
        /// their platform (so pending alerts show), as their renderers would do on a phone.</summary>
        void Refresh()
        {
            var app = Xamarin.Forms.Application.Current;
            if (app?.MainPage == null)
                return;
            var chain = Screen.ShownChain(app);
            foreach (var page in shownChain.AsEnumerable().Reverse())
                if (!chain.Contains(page))
                {
                    page.SendDisappearing();
                    busyAt = clock.ElapsedMilliseconds;
                }
            // A page shown gets its renderer; a page taken off the stacks loses it once the step that took it off
            // has returned (Android disposes it when the pop has finished), and with it the platform.
            lock (rendered)
            {
                foreach (var page in rendered.Where(p => !Screen.OnTheStacks(p)).ToList())
                {
                    rendered.Remove(page);
                    page.IsPlatformEnabled = false;
                    Renderers(page, false);
                }
                foreach (var page in chain.Concat(Screen.Popups()))
                    if (rendered.Add(page))
                        Renderers(page, true);
            }
            foreach (var page in chain.Concat(Screen.Popups()))
                if (!page.IsPlatformEnabled)
                    page.IsPlatformEnabled = true;
            foreach (var page in chain)
                if (!shownChain.Contains(page))
                {
                    page.SendAppearing();
                    busyAt = clock.ElapsedMilliseconds;
                }
            shownChain = chain;
            LoadWebViews(chain.Concat(Screen.Popups()));

            long now = clock.ElapsedMilliseconds;
            if (now - renderedAt >= RenderEveryMs)
            {
                renderedAt = now;
                string text = Screen.Render();
                if (text != lastRender)
                {
                    lastRender = text;
                    stableSince = now;
                }
            }
        }

        static readonly System.Net.Http.HttpClient web = new System.Net.Http.HttpClient();
        readonly ConditionalWeakTable<View, string> webLoaded = new ConditionalWeakTable<View, string>();

        /// <summary>The web views on the shown pages load what each one is given, as their platform views do: the app's
        /// HybridWebView (which has no platform renderer here) and Xamarin.Forms' WebViews, and the app is told as
        /// their renderers tell it (see Load): HTML at once, an address once it is fetched.</summary>
        void LoadWebViews(IEnumerable<Page> pages)
        {
            IEnumerable<Element> all(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(all));
            foreach (var view in pages.SelectMany(all).OfType<View>().ToList())
            {
                var hybrid = view as HybridWebView;
                var source = (view as WebView)?.Source;
                string html = hybrid != null ? hybrid.Source?.Html ?? hybrid.HtmlSource : (source as HtmlWebViewSource)?.Html;
                string content = html ?? hybrid?.Uri ?? (source as UrlWebViewSource)?.Url;
                if (string.IsNullOrEmpty(content) || webLoaded.TryGetValue(view, out string shown) && shown == content)
                    continue;
                webLoaded.AddOrUpdate(view, content);
                if (view is BrasaRex.Views.Custom.CustomWebView custom && custom.EvaluateJavascript == null)
                    custom.EvaluateJavascript = RunScript;
                else if (view is BrasaRex.Views.Custom.NativeWebView native && native.EvaluateJavascript == null)
                    native.EvaluateJavascript = RunScript;
                // HTML is loaded at its base address: a WebView's at Android's asset address when it has none (of which
                // the Forms renderer tells nothing).
                Load(view, html == null ? content : hybrid != null ? hybrid.HtmlBaseUri : (source as HtmlWebViewSource)?.BaseUrl ?? AssetBaseUrl, html, false);
            }
        }

        const string AssetBaseUrl = "file:///android_asset/";

        /// <summary>The script runner that 007's renderers give the app's CustomWebView and NativeWebView (EvaluateJavascript).
        /// There is no script engine here: the document's height is the screen's (the least a page fills), any other
        /// script answers null, as Android's WebView does for a script with no value.</summary>
        static Task<string> RunScript(string script) => Task.FromResult(script.Contains("scrollHeight")
            ? Device.Info.ScaledScreenSize.Height.ToString(System.Globalization.CultureInfo.InvariantCulture) : "null");

        /// <summary>
        /// The web view loads this page (its HTML, or the address fetched with a GET) and tells the app as on a
        /// phone: Xamarin.Forms' WebView by Navigating (which may cancel it) and then Navigated (Success, or
        /// Failure when the address does not answer), as its Android renderer's web client does; a CustomWebView
        /// with its own web client (IsEnableWebClient) by OnStartLoad and OnLoadFinished (or OnLoadError), as 007's
        /// CustomWebViewRenderer's client does; the HybridWebView by LoadingFinish (or LoadingError), and after a
        /// link by its script's answer (EvaluateCallback with the page's address). The screen shows the page's links.
        /// </summary>
        void Load(View view, string url, string html, bool link)
        {
            var custom = view as BrasaRex.Views.Custom.CustomWebView;
            bool ownClient = custom?.IsEnableWebClient == true;
            if (ownClient)
                custom.OnWebViewStartLoad(url);
            else if (view is WebView && (link || url != AssetBaseUrl))
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                ((IWebViewController)view).SendNavigating(navigating);
                if (navigating.Cancel)
                    return;
            }
            bool http = Uri.TryCreate(url, UriKind.Absolute, out var address) && (address.Scheme == "http" || address.Scheme == "https");
            var get = html != null ? Task.FromResult((System.Net.Http.HttpResponseMessage)null)
                : http ? web.GetAsync(address) : Task.FromException<System.Net.Http.HttpResponseMessage>(new InvalidOperationException(url));
            get.ContinueWith(t => main.Post(() =>
            {
                bool answered = t.IsCompletedSuccessfully, ok = answered && (t.Result?.IsSuccessStatusCode ?? true);
                string page = html ?? (answered ? t.Result.Content.ReadAsStringAsync().Result : "");
                Screen.WebLinks.AddOrUpdate(view, Screen.Links(page, url));
                switch (view)
                {
                    case HybridWebView hybrid:
                        Screen.WebAddresses.AddOrUpdate(view, link ? url : null);
                        // With DynamicHeight its renderer sizes it to the loaded document (the screen's height, see RunScript).
                        if (ok && hybrid.DynamicHeight)
                            hybrid.HeightRequest = Device.Info.ScaledScreenSize.Height;
                        if (ok)
                            hybrid.OnLoadingFinish(hybrid, EventArgs.Empty);
                        else
                            hybrid.OnLoadingError(hybrid, EventArgs.Empty);
                        if (link)
                            hybrid.OnEvaluateCallback(hybrid, new BrasaRex.Views.Custom.EvaluateCallbackEventArgs(url));
                        break;
                    case WebView _ when ownClient:
                        if (ok)
                            custom.OnWebViewLoadFinished(url);
                        else
                            custom.OnWebViewLoadError();
                        break;
                    case WebView webView when link || url != AssetBaseUrl:
                        var source = new UrlWebViewSource { Url = url };
                        if (link)
                        {
                            webLoaded.AddOrUpdate(view, url);
                            ((IElementController)webView).SetValueFromRenderer(WebView.SourceProperty, source);
                        }
                        ((IWebViewController)webView).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url,
                            answered ? WebNavigationResult.Success : WebNavigationResult.Failure));
                        break;
                }
            }));
        }

        /// <summary>Taps the button, row, tappable view or dialog button with this text or x:Name.</summary>
        public void Tap(string textOrName) => WhenShown(() => Screen.Tap(textOrName));

        /// <summary>Types text into the entry (or editor, search bar, prompt) with this x:Name or placeholder.</summary>
        public void Type(string nameOrPlaceholder, string text) => WhenShown(() => Screen.Type(nameOrPlaceholder, text));

        /// <summary>Picks an item of the picker with this x:Name or title.</summary>
        public void Pick(string pickerName, string item) => WhenShown(() => Screen.Pick(pickerName, item));

        /// <summary>Does <paramref name="step"/> on the screen; while what it looks for is not shown yet (a page
        /// still drawing what it loads after a delay), the app runs on, as a user waits, at most 8 s.</summary>
        void WhenShown(Action step)
        {
            long end = clock.ElapsedMilliseconds + 8000;
            while (true)
            {
                try
                {
                    step();
                    return;
                }
                catch (NotOnScreenException) when (clock.ElapsedMilliseconds < end)
                {
                    RunUntil(() => false, 200);
                }
            }
        }

        /// <summary>
        /// The camera sees a code with this text: the scanner view on top of the screen gets it as its platform
        /// side hands on a decoded frame. ZXing's view raises OnScanResult on the camera's worker thread (as
        /// ZXing.Net.Mobile's renderer does); the app's BarcodeScannerView is told on the main thread
        /// (NotifyBarcode, as 007's CameraPreview does). A scanner that the page has stopped sees nothing.
        /// </summary>
        public void Scan(string text)
        {
            switch (Screen.Scanner())
            {
                case ZXingScannerView z when z.IsScanning && z.IsAnalyzing:
                    var formats = z.Options?.PossibleFormats;
                    var format = formats == null || formats.Count == 0 || formats.Contains(ZXing.BarcodeFormat.QR_CODE) ? ZXing.BarcodeFormat.QR_CODE : formats [0];
                    var result = new ZXing.Result(text, System.Text.Encoding.UTF8.GetBytes(text), new ZXing.ResultPoint [0], format);
                    ThreadPool.QueueUserWorkItem(_ => z.RaiseScanResult(result));
                    break;
                case BarcodeScannerView b when b.IsAnalyzing:
                    main.Post(() => b.NotifyBarcode(text));
                    break;
                case null:
                    throw new NotOnScreenException("No camera scanner on top of the screen.");
                default:
                    throw new NotOnScreenException("The scanner on the page is not scanning now.");
            }
        }

        /// <summary>
        /// The web page in the web view on top of the screen goes to this address (a link the user taps in it, or
        /// its script's own navigation), and the app hears of it as on a phone: the NativeWebView's page script
        /// calls window.syrorel.onUrlChange and 007's renderer hands the address on (SendOnUrlChanged); the other
        /// web views load it (see Load).
        /// </summary>
        public void Web(string url)
        {
            var view = Screen.WebPage(url) ?? throw new NotOnScreenException("No web view on top of the screen.");
            if (view is BrasaRex.Views.Custom.NativeWebView native)
                native.SendOnUrlChanged(url);
            else
                Load(view, url, null, true);
        }

        const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
        readonly HashSet<PendingIntent> usedOneShot = new HashSet<PendingIntent>();

        /// <summary>
        /// Firebase delivers a cloud message with this data: as on a phone, the app's service whose intent
        /// filter takes com.google.firebase.MESSAGING_EVENT is started with the message (its data as extras),
        /// and Firebase's side of the service hands it to OnMessageReceived.
        /// </summary>
        public void Push(IDictionary<string, string> data)
        {
            var type = AppTypes().FirstOrDefault(t => typeof(Service).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)))
                ?? throw new InvalidOperationException("BrasaRex.Droid has no service for " + MessagingEvent + ".");
            var context = Android.App.Application.Context;
            var intent = new Intent(context, type).SetAction(MessagingEvent);
            foreach (var item in data)
                intent.PutExtra(item.Key, item.Value);
            context.StartService(intent);
        }

        /// <summary>The notifications that the app has posted and not cancelled, newest first.</summary>
        public IList<KeyValuePair<int, Notification>> Notifications =>
            NotificationManager.FromContext(Android.App.Application.Context).Posted.OrderByDescending(p => p.Key).ToList();

        /// <summary>
        /// The user taps a notification in the notification shade: the newest one, or the one with this title;
        /// or one of its action buttons by its title. Its PendingIntent is sent as Android sends it: a broadcast
        /// goes to the app's receiver; an activity intent for the running activity with SINGLE_TOP pauses it,
        /// hands it the intent (OnNewIntent) and resumes it; any other activity intent is started. A tapped
        /// notification that cancels itself (auto-cancel) goes away.
        /// </summary>
        public void TapNotification(string titleOrAction = null)
        {
            var posted = Notifications;
            if (posted.Count == 0)
                throw new NotOnScreenException("No notification is showing.");
            string what = titleOrAction?.Trim() ?? "";
            var shown = posted.FirstOrDefault(p => what.Length > 0 && string.Equals(p.Value.Title?.Trim(), what, StringComparison.OrdinalIgnoreCase));
            PendingIntent pending;
            if (shown.Value != null || what.Length == 0)
            {
                if (shown.Value == null)
                    shown = posted [0];
                pending = shown.Value.ContentIntent;
                if (shown.Value.AutoCancel)
                    NotificationManager.FromContext(Android.App.Application.Context).Cancel(shown.Key);
            }
            else
            {
                var action = posted.SelectMany(p => p.Value.Actions).FirstOrDefault(a => string.Equals(a.Key?.Trim(), what, StringComparison.OrdinalIgnoreCase));
                pending = action.Value ?? throw new NotOnScreenException("No notification or notification button '" + what + "'.");
            }
            if (pending == null)
                return;   // a notification without a content intent: the tap only closes the shade
            if (pending.Flags.HasFlag(PendingIntentFlags.OneShot) && !usedOneShot.Add(pending))
                throw new NotOnScreenException("The notification's intent was sent already (one-shot).");
            var intent = pending.Intent;
            if (pending.IsBroadcast)
            {
                pending.Context.SendBroadcast(intent);
            }
            else if (!Finished && intent.ComponentType == Activity.GetType() && intent.Flags.HasFlag(ActivityFlags.SingleTop))
            {
                Activity.PerformPause();
                Activity.PerformNewIntent(intent);
                Activity.PerformResume();
            }
            else
            {
                pending.Context.StartActivity(intent);
            }
        }

        /// <summary>A finger on the phone's fingerprint sensor: its one enrolled finger, or another; the authentication
        /// that the app listens with gets the sensor's answer.</summary>
        public void Touch(bool enrolledFinger)
        {
            if (!AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat.Touch(enrolledFinger))
                throw new NotOnScreenException("Nothing listens for a fingerprint now.");
        }

        /// <summary>Scrolls the page's scroll view (or the one with this x:Name) to its end, as a swipe does.</summary>
        public void Scroll(string name = null) => Screen.Scroll(name);

        /// <summary>The user grants a permission group (Camera, Location, Storage, ...) in the phone's settings:
        /// it goes into the granted-permissions store that the permission stand-ins read.</summary>
        public void Grant(string permission)
        {
            string store = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "granted-permissions");
            File.AppendAllLines(store, new[] { permission });
        }

        /// <summary>A finger swipes the named carousel on top of the screen (or the only one): left to its next item, right to the one before.</summary>
        public void Swipe(string name, bool left) => WhenShown(() => Screen.Swipe(name, left));

        /// <summary>The phone is given a position, as an emulator is (its location provider's fix): it goes into the
        /// file that the Geolocation stand-in reads, "&lt;latitude&gt; &lt;longitude&gt;".</summary>
        public void Locate(double latitude, double longitude)
        {
            string fix = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "location");
            File.WriteAllText(fix, latitude.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + " " + longitude.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>The back button: an open dialog is canceled, else the activity's OnBackPressed runs; when
        /// the activity finishes, the app leaves the screen (OnPause, OnStop, OnDestroy).</summary>
        public void Back()
        {
            if (Screen.CancelDialog())
                return;
            Activity.OnBackPressed();
            if (Activity.IsFinishing)
            {
                Activity.PerformPause();
                Activity.PerformStop();
                Activity.PerformDestroy();
                Finished = true;
            }
        }

        /// <summary>The user leaves the app (home button): OnPause and OnStop run, so the app sleeps.</summary>
        public void Leave()
        {
            if (Finished || Activity == null)
                return;
            Activity.PerformPause();
            Activity.PerformStop();
            Finished = true;
        }

        /// <summary>The main thread's SynchronizationContext, as Android's runtime installs it: awaits on the
        /// main thread come back to it through the main Looper.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Handler handler;

            public MainThreadContext(Handler handler)
            {
                this.handler = handler;
            }

            public override void Post(SendOrPostCallback d, object state) => handler.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Looper.MyLooper() == Looper.MainLooper)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    handler.Post(() =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = e; }
                        finally { done.Set(); }
                    });
                    done.Wait();
                    if (error != null)
                        throw error;
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
