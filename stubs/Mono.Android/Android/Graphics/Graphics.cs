// Stand-in for the Android host (Mono.Android): android.graphics's Bitmap, Paint, Point and Format.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Graphics
{
	public sealed partial class Bitmap : Java.Lang.Object
	{
		internal Bitmap (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class Paint : Java.Lang.Object
	{
		protected Paint (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class Point : Java.Lang.Object
	{
		protected Point (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public enum Format
	{
		Unknown = 0,
		Rgba8888 = 1,
		Rgbx8888 = 2,
		Rgb888 = 3,
		Rgb565 = 4,
		Nv16 = 16,
		Nv21 = 17,
		Yuy2 = 20,
		Jpeg = 256,
	}
}
