// Stand-in for Xamarin.GooglePlayServices.Basement (com.google.android.gms.common.images.Size).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Common.Images
{
	public sealed class Size : Java.Lang.Object
	{
		public Size (int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }
	}
}
