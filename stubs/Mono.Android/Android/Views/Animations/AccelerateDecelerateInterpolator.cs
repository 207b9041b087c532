// Stand-in for the Android host (Mono.Android): android.view.animation.AccelerateDecelerateInterpolator.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views.Animations
{
	/// <summary>
	/// Empty here, unlike Android's class, which eases in and out.
	/// </summary>
	public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator
	{
	}

	public partial interface IInterpolator : Android.Animation.ITimeInterpolator
	{
	}
}
