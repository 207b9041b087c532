// Stand-in for the Android host (Mono.Android): android.animation's Animator, TimeInterpolator and
// StateListAnimator (nothing is animated on this headless host).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Animation
{
	public abstract class Animator : Java.Lang.Object
	{
		public abstract Animator SetDuration (long duration);
		public abstract void SetInterpolator (ITimeInterpolator value);
		public abstract void Start ();
	}

	public interface ITimeInterpolator : Android.Runtime.IJavaObject
	{
	}

	public class StateListAnimator : Java.Lang.Object
	{
	}
}
