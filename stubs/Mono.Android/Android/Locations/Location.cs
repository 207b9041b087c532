// Stand-in for the Android host (Mono.Android): android.location.Location.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Locations
{
	public partial class Location : Java.Lang.Object
	{
		protected Location (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
