// Stand-in for the Android host (Mono.Android): android.os.Looper, a thread's message loop.
// A real thread-safe queue of actions ordered by due time; Loop() runs it on the calling thread until Quit().
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
	public sealed partial class Looper : Java.Lang.Object
	{
		static readonly Stopwatch clock = Stopwatch.StartNew ();
		[ThreadStatic] static Looper current;
		static volatile Looper main;

		readonly object gate = new object ();
		readonly List<Entry> queue = new List<Entry> ();
		bool quitting;

		struct Entry
		{
			public long Due;
			public Action Action;
		}

		Looper ()
		{
		}

		// A host that starts the app again in one process plays a new process each time: the work of an earlier
		// start (its threads and awaits) keeps seeing that start's main Looper, which has quit.
		static readonly AsyncLocal<Looper> processMain = new AsyncLocal<Looper> ();

		public static Looper MainLooper => processMain.Value ?? main;

		public static Looper MyLooper () => current;

		public static void PrepareMainLooper ()
		{
			// A main Looper that has quit (a host started again in one process) may be replaced.
			if (main != null && !main.quitting)
				throw new InvalidOperationException ("The main Looper has already been prepared.");
			current = main = processMain.Value = new Looper ();
		}

		public static void Loop ()
		{
			var me = current ?? throw new InvalidOperationException ("No Looper; Looper.Prepare() wasn't called on this thread.");
			while (true) {
				Action next;
				lock (me.gate) {
					while (true) {
						if (me.quitting)
							return;
						long now = clock.ElapsedMilliseconds;
						if (me.queue.Count > 0 && me.queue [0].Due <= now) {
							next = me.queue [0].Action;
							me.queue.RemoveAt (0);
							break;
						}
						int wait = me.queue.Count == 0 ? Timeout.Infinite : (int) Math.Min (int.MaxValue, me.queue [0].Due - now);
						Monitor.Wait (me.gate, wait);
					}
				}
				next ();
			}
		}

		public void Quit ()
		{
			lock (gate) {
				quitting = true;
				queue.Clear ();
				Monitor.PulseAll (gate);
			}
		}

		internal bool Enqueue (Action action, long delayMillis)
		{
			if (action == null)
				throw new ArgumentNullException (nameof (action));
			lock (gate) {
				if (quitting)
					return false;
				var entry = new Entry { Due = clock.ElapsedMilliseconds + Math.Max (0, delayMillis), Action = action };
				int i = queue.Count;
				while (i > 0 && queue [i - 1].Due > entry.Due)
					i--;
				queue.Insert (i, entry);
				Monitor.PulseAll (gate);
				return true;
			}
		}
	}
}
