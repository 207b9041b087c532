// Stand-in for the Android host (Mono.Android): android.app's ActivityManager and KeyguardManager on this
// headless host: its process list is the app's own process, and its lock screen is secured (a PIN is set), as
// a phone with an enrolled fingerprint's is.
using System.Collections.Generic;

namespace Android.App
{
	public class ActivityManager : Java.Lang.Object
	{
		internal ActivityManager ()
		{
		}

		public class RunningAppProcessInfo : Java.Lang.Object
		{
			public string ProcessName { get; internal set; }
			public int Pid { get; internal set; }
		}

		public class RunningTaskInfo : Java.Lang.Object
		{
			public Android.Content.ComponentName TopActivity { get; internal set; }
		}

		public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo> {
			new RunningAppProcessInfo { ProcessName = Application.Context.PackageName, Pid = Android.OS.Process.MyPid () }
		};

		/// <summary>The app's one task, topped by its resumed activity.</summary>
		public IList<RunningTaskInfo> GetRunningTasks (int maxNum)
		{
			var tasks = new List<RunningTaskInfo> ();
			var top = Activity.Resumed;
			if (top != null && maxNum > 0)
				tasks.Add (new RunningTaskInfo { TopActivity = new Android.Content.ComponentName (top.PackageName, top.GetType ().FullName) });
			return tasks;
		}
	}

	public class KeyguardManager : Java.Lang.Object
	{
		internal KeyguardManager ()
		{
		}

		public bool IsKeyguardSecure => true;
	}
}
