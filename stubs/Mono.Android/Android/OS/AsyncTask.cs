// Stand-in for the Android host (Mono.Android): android.os.AsyncTask.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.OS
{
	public abstract partial class AsyncTask : Java.Lang.Object
	{
		public AsyncTask ()
		{
		}

		protected AsyncTask (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
