// Stand-in for the Android host (Mono.Android): the [BroadcastReceiver] attribute that declares an app's
// receiver (an entry of AndroidManifest.xml on a phone).
using System;
using Android.Content.PM;

namespace Android.Content
{
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
	}
}
