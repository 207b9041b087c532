// Stand-in for the Android host (Mono.Android): java.text.SimpleDateFormat.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Text
{
	public partial class SimpleDateFormat : Java.Lang.Object
	{
		protected SimpleDateFormat (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
