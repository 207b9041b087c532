// Stand-in for the Android host (Mono.Android): android.os.Bundle.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.OS
{
	public sealed partial class Bundle : Java.Lang.Object
	{
		public Bundle ()
		{
		}

	}
}
