// Stand-in for the Android host (Mono.Android): android.text's TextUtils.TruncateAt, TextPaint and the
// text-changed event of an EditText.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;

namespace Android.Text
{
	public class AfterTextChangedEventArgs : EventArgs
	{
	}

	public static class TextUtils
	{
		public enum TruncateAt
		{
			Start,
			Middle,
			End,
			Marquee,
		}
	}

	public class TextPaint : Paint
	{
	}
}
