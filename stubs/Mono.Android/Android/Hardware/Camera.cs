// Stand-in for the Android host (Mono.Android): android.hardware.Camera (the old camera API).
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Hardware
{
	public partial class Camera : Java.Lang.Object
	{

		public partial interface IPreviewCallback : IJavaObject, Java.Interop.IJavaPeerable
		{
		}

		public partial class Size : Java.Lang.Object
		{
			protected Size (IntPtr javaReference, JniHandleOwnership transfer)
				: base (javaReference, transfer)
			{
			}
		}
	}
}
