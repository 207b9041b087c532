// Stand-in for the Android host (Mono.Android): android.view.View, ViewGroup, SurfaceView, SurfaceHolder and ContextThemeWrapper.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Views
{
	public partial class ContextThemeWrapper : Android.Content.ContextWrapper
	{
		public ContextThemeWrapper ()
		{
		}

		protected ContextThemeWrapper (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class View : Java.Lang.Object
	{
		protected View (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class SurfaceView : View
	{
		protected SurfaceView (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public abstract partial class ViewGroup : View
	{
		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial interface ISurfaceHolder : IJavaObject, Java.Interop.IJavaPeerable
	{
	}

	public partial interface ISurfaceHolderCallback : IJavaObject, Java.Interop.IJavaPeerable
	{
	}
}
