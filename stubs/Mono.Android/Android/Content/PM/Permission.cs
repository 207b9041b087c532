// Stand-in for the Android host (Mono.Android): android.content.pm.PackageManager's grant results.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}
}
