// Stand-in for Xamarin.AndroidX.Core (androidx.core.os.CancellationSignal): canceling tells the operation
// that listens to it (a fingerprint authentication).
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace AndroidX.Core.OS
{
	public sealed class CancellationSignal : Java.Lang.Object
	{
		public bool IsCanceled { get; private set; }

		/// <summary>The operation's side, as setOnCancelListener: told once, at the first Cancel.</summary>
		internal Action Canceled { get; set; }

		public void Cancel ()
		{
			if (IsCanceled)
				return;
			IsCanceled = true;
			Canceled?.Invoke ();
		}
	}
}
