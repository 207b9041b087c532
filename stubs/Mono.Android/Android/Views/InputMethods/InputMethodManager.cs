// Stand-in for the Android host (Mono.Android): android.view.inputmethod.InputMethodManager on a host
// with no soft keyboard.
using System.Collections.Generic;

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2,
	}

	public class InputMethodManager : Java.Lang.Object
	{
		internal InputMethodManager ()
		{
		}

		/// <summary>There is no soft keyboard to hide.</summary>
		public bool HideSoftInputFromWindow (Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
	}
}
