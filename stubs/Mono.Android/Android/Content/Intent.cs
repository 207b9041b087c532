// Stand-in for the Android host (Mono.Android): android.content.Intent and ServiceConnection.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Content
{
	public partial class Intent : Java.Lang.Object
	{
		public Intent ()
		{
		}

		protected Intent (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial interface IServiceConnection : IJavaObject, Java.Interop.IJavaPeerable
	{
	}
}
