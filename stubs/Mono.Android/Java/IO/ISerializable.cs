// Stand-in for the Android host (Mono.Android): java.io.Serializable.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.IO
{
	public partial interface ISerializable : IJavaObject, Java.Interop.IJavaPeerable
	{
	}
}
