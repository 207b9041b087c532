// Stand-in for the Android host (Mono.Android): android.os's PowerManager and Process: this host never
// saves power, and its process is this .NET process.
using System.Collections.Generic;

namespace Android.OS
{
	public sealed class PowerManager : Java.Lang.Object
	{
		internal PowerManager ()
		{
		}

		public bool IsPowerSaveMode => false;
	}

	public sealed class Process
	{
		public static int MyPid () => System.Diagnostics.Process.GetCurrentProcess ().Id;

		public static void KillProcess (int pid) => System.Diagnostics.Process.GetProcessById (pid).Kill ();
	}
}
