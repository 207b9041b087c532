// Stand-in for the Android host (Mono.Android): android.view.animation.Interpolator.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Views.Animations
{
	public partial interface IInterpolator : IJavaObject, Java.Interop.IJavaPeerable
	{
	}
}
