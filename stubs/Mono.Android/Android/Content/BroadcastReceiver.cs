// Stand-in for the Android host (Mono.Android): android.content.BroadcastReceiver.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Content
{
	public abstract partial class BroadcastReceiver : Java.Lang.Object
	{
		public BroadcastReceiver ()
		{
		}

		protected BroadcastReceiver (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		public abstract void OnReceive (Context context, Intent intent);
	}
}
