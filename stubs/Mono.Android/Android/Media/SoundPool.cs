// Stand-in for the Android host (Mono.Android): android.media.SoundPool.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Android.Media
{
	public partial class SoundPool : Java.Lang.Object
	{
		protected SoundPool (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
