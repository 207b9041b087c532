// Stand-in for the Android host (Mono.Android): android.app.NotificationChannel and PendingIntent.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.App
{
	public partial class NotificationChannel : Java.Lang.Object
	{
		protected NotificationChannel (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public sealed partial class PendingIntent : Java.Lang.Object
	{
		internal PendingIntent (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
