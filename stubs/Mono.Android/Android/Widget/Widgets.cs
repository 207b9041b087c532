// Stand-in for the Android host (Mono.Android): android.widget's ImageView, ProgressBar, RelativeLayout and Scroller.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Widget
{
	public partial class ImageView : Android.Views.View
	{
		protected ImageView (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class ProgressBar : Android.Views.View
	{
		protected ProgressBar (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class RelativeLayout : Android.Views.ViewGroup
	{
		protected RelativeLayout (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class Scroller : Java.Lang.Object
	{
		protected Scroller (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
