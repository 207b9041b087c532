// Stand-in for the Android host (Mono.Android): android.app.Activity, the base of every screen.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.App
{
	public partial class Activity : Android.Views.ContextThemeWrapper
	{
		public Activity ()
		{
		}

		protected Activity (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
