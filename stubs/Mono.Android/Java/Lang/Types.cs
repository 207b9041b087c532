// Stand-in for the Android host (Mono.Android): java.lang's Integer, Long, Boolean, Class, Enum and the Object interface.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public partial interface IObject : IJavaObject, Java.Interop.IJavaPeerable
	{
	}

	public sealed partial class Integer : Java.Lang.Object
	{
		internal Integer (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public sealed partial class Long : Java.Lang.Object
	{
		internal Long (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public sealed partial class Boolean : Java.Lang.Object
	{
		internal Boolean (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public sealed partial class Class : Java.Lang.Object
	{
		internal Class (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public abstract partial class Enum : Java.Lang.Object
	{
		protected Enum (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
