// Stand-in for the Android host (Mono.Android): android.util.AttributeSet.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Util
{
	public partial interface IAttributeSet : IJavaObject, Java.Interop.IJavaPeerable
	{
	}
}
