// Stand-in for the Android host (Mono.Android): android.os.Parcel and Parcelable.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.OS
{
	public sealed partial class Parcel : Java.Lang.Object
	{
		internal Parcel (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial interface IParcelable : IJavaObject, Java.Interop.IJavaPeerable
	{
	}

	public partial interface IParcelableCreator : IJavaObject, Java.Interop.IJavaPeerable
	{
	}

	[Flags]
	public enum ParcelableWriteFlags
	{
		None = 0,
		ReturnValue = 1,
	}
}
