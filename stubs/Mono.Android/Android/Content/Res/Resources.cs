// Stand-in for the Android host (Mono.Android): android.content.res.Resources.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Content.Res
{
	public partial class Resources : Java.Lang.Object
	{
		protected Resources (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
