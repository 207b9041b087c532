// Stand-in for the Android host (Mono.Android): android.webkit.WebView.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Webkit
{
	public partial class WebView : Android.Views.View
	{
		protected WebView (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
