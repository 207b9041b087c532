// Stand-in for the Android host (Mono.Android): android.util.DisplayMetrics, the size and density of a
// display (see Display: the host's headless screen).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; }
		public int DensityDpi { get; set; }
		public float ScaledDensity { get; set; }
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
	}
}
