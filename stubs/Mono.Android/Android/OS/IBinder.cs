// Stand-in for the Android host (Mono.Android): android.os's IBinder and Message.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.OS
{
	public interface IBinder
	{
	}

	public sealed class Message : Java.Lang.Object
	{
	}
}
