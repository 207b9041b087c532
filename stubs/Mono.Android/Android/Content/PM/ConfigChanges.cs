// Stand-in for the Android host (Mono.Android): android.content.pm's screen orientation and
// configuration-change values of an activity's declaration.
using System;
using Android.Content.PM;

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenLayout = 256,
		ScreenSize = 1024,
	}
}
