// Stand-in for the Android host (Mono.Android): android.graphics.drawable.Drawable.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
	public abstract partial class Drawable : Java.Lang.Object
	{
		public Drawable ()
		{
		}

		protected Drawable (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
