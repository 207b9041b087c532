// Stand-in for the Android host (Mono.Android): android.content.IntentFilter.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content
{
	public class IntentFilter : Java.Lang.Object
	{
	}
}
