// Stand-in for the Android host (Mono.Android): android.text.method.KeyListener.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;

namespace Android.Text.Method
{
	public interface IKeyListener : IJavaObject
	{
	}
}
