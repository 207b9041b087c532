// Stand-in for the Android host (Mono.Android): java.net.URL.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Net
{
	public sealed partial class URL : Java.Lang.Object
	{
		internal URL (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
