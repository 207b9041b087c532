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
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Environment = System.Environment;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Activity = Android.App.Activity;
using Page = Xamarin.Forms.Page;

namespace BrasaRex.Launcher
{
    public sealed class Host
    {
        const int QuietMs = 300, StableMs = 1000, RenderEveryMs = 100;

        readonly Handler main;
        readonly Stopwatch clock = Stopwatch.StartNew();
        List<Page> shownChain = new List<Page>();
        long lastCompleted, quietSince, stableSince, renderedAt = -RenderEveryMs;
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

            var host = new Host();
            Context.ActivityStarter = host.StartOtherActivity;
            var type = FindMainActivity();
            host.main.Post(() => host.Launch(type, deepLink));
            return host;
        }

        static Type FindMainActivity()
        {
            var app = Assembly.Load("BrasaRex.Droid");
            Type[] types;
            try
            {
                types = app.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("BrasaRex.Droid has no activity marked MainLauncher = true.");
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

        /// <summary>Another app's activity: none is installed here, so the user is told what would open; a
        /// request for a result comes back canceled, as when the user backs out of that app.</summary>
        bool StartOtherActivity(Context context, Intent intent, int requestCode)
        {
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
                Refresh();
                if (done() || clock.ElapsedMilliseconds >= end)
                    throw new StopLoop();
                main.PostDelayed(Check, 20);
            }
            main.Post(Check);
            try
            {
                Looper.Loop();
            }
            catch (StopLoop)
            {
            }
        }

        /// <summary>Runs the main loop until the app has settled: nothing due on the main thread and no
        /// background work for a short while (or the screen unchanged for 1 s), at most <paramref name="boundMs"/>.</summary>
        public void RunUntilIdle(int boundMs = 30000)
        {
            quietSince = stableSince = clock.ElapsedMilliseconds;
            RunUntil(Settled, boundMs);
        }

        bool Settled()
        {
            long now = clock.ElapsedMilliseconds, completed = ThreadPool.CompletedWorkItemCount;
            bool idle = Looper.MainLooper.Queue.IsIdle;
            if (!idle || ThreadPool.PendingWorkItemCount > 0 || completed != lastCompleted)
                quietSince = now;
            lastCompleted = completed;
            return idle && (now - quietSince >= QuietMs || now - stableSince >= StableMs);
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
                    page.SendDisappearing();
            foreach (var page in chain.Concat(Screen.Popups()))
                if (!page.IsPlatformEnabled)
                    page.IsPlatformEnabled = true;
            foreach (var page in chain)
                if (!shownChain.Contains(page))
                    page.SendAppearing();
            shownChain = chain;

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

        /// <summary>Taps the button, row, tappable view or dialog button with this text or x:Name.</summary>
        public void Tap(string textOrName) => Screen.Tap(textOrName);

        /// <summary>Types text into the entry (or editor, search bar, prompt) with this x:Name or placeholder.</summary>
        public void Type(string nameOrPlaceholder, string text) => Screen.Type(nameOrPlaceholder, text);

        /// <summary>Picks an item of the picker with this x:Name or title.</summary>
        public void Pick(string pickerName, string item) => Screen.Pick(pickerName, item);

        /// <summary>Scrolls the page's scroll view (or the one with this x:Name) to its end, as a swipe does.</summary>
        public void Scroll(string name = null) => Screen.Scroll(name);

        /// <summary>The user grants a permission group (Camera, Location, Storage, ...) in the phone's settings:
        /// it goes into the granted-permissions store that the permission stand-ins read.</summary>
        public void Grant(string permission)
        {
            string store = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "granted-permissions");
            File.AppendAllLines(store, new[] { permission });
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
