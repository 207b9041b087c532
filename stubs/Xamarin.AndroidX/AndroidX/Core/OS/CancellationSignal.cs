// Stand-in for Xamarin.AndroidX.Core (androidx.core.os.CancellationSignal).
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

		public void Cancel () => IsCanceled = true;
	}
}
