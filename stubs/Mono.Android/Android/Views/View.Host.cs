// Stand-in for the Android host (Mono.Android): android.view's View, ViewGroup, SurfaceView, Window,
// WindowManager, Display and LayoutInflater on a headless screen. A view keeps what the app sets on it
// (padding, background, layout, ...); nothing is drawn: there is no graphics stack here, and drawing
// or inflating a layout throws JavaNotPresentException.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
	public enum LayerType
	{
		None = 0,
		Software = 1,
		Hardware = 2,
	}

	public enum OverScrollMode
	{
		Always = 0,
		IfContentScrolls = 1,
		Never = 2,
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 0x80,
		Fullscreen = 0x400,
		Secure = 0x2000,
	}

	public class ViewOutlineProvider : Java.Lang.Object
	{
		public static ViewOutlineProvider Background { get; } = new ViewOutlineProvider ();
	}

	public partial class View
	{
		public View (Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public Android.Content.Res.Resources Resources => Context?.Resources;

		public int Id { get; set; }

		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }

		public Drawable Background { get; set; }

		public OverScrollMode OverScrollMode { get; set; }

		public bool ClipToOutline { get; set; }

		public ViewOutlineProvider OutlineProvider { get; set; }

		public Android.Animation.StateListAnimator StateListAnimator { get; set; }

		public bool NestedScrollingEnabled { get; set; }

		public LayerType LayerType { get; private set; }

		/// <summary>A view is attached to no window on a headless screen.</summary>
		public Android.OS.IBinder WindowToken => null;

		public event EventHandler Click;

		public void SetPadding (int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		public void SetBackground (Drawable background) => Background = background;

		public void SetBackgroundDrawable (Drawable background) => Background = background;

		public virtual void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);

		public void SetLayerType (LayerType layerType, Paint paint) => LayerType = layerType;

		public void Layout (int l, int t, int r, int b)
		{
			Left = l;
			Top = t;
			Width = r - l;
			Height = b - t;
		}

		public void GetLocationOnScreen (int [] outLocation)
		{
			outLocation [0] = Left;
			outLocation [1] = Top;
		}

		public void ClearFocus () { }

		public T FindViewById<T> (int id) where T : View => Id == id ? this as T : null;

		public void Draw (Canvas canvas) => throw new JavaNotPresentException ("android.view.View.draw (no graphics stack on this host)");
	}

	public abstract partial class ViewGroup
	{
		protected ViewGroup (Context context)
			: base (context)
		{
		}

		public class LayoutParams : Java.Lang.Object
		{
			public LayoutParams (int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		protected virtual void DispatchDraw (Canvas canvas) => throw new JavaNotPresentException ("android.view.ViewGroup.dispatchDraw (no graphics stack on this host)");

		protected virtual bool DrawChild (Canvas canvas, View child, long drawingTime) => throw new JavaNotPresentException ("android.view.ViewGroup.drawChild (no graphics stack on this host)");
	}

	public partial class SurfaceView
	{
		public SurfaceView (Context context)
			: base (context)
		{
		}

		/// <summary>A surface needs a display to exist; the holder keeps the callbacks, and none is ever created here.</summary>
		public ISurfaceHolder Holder { get; } = new SurfaceHolder ();

		sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
		{
			readonly List<ISurfaceHolderCallback> callbacks = new List<ISurfaceHolderCallback> ();

			public void AddCallback (ISurfaceHolderCallback callback) => callbacks.Add (callback);
		}
	}

	public partial interface ISurfaceHolder
	{
		void AddCallback (ISurfaceHolderCallback callback);
	}

	public partial interface ISurfaceHolderCallback
	{
		void SurfaceChanged (ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height);
		void SurfaceCreated (ISurfaceHolder holder);
		void SurfaceDestroyed (ISurfaceHolder holder);
	}

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams ()
			: base (-1, -1)
		{
		}

		/// <summary>-1 (BRIGHTNESS_OVERRIDE_NONE): the window follows the system's brightness.</summary>
		public float ScreenBrightness { get; set; } = -1;

		public WindowManagerFlags Flags { get; set; }

		public int CopyFrom (WindowManagerLayoutParams o)
		{
			ScreenBrightness = o.ScreenBrightness;
			Flags = o.Flags;
			Width = o.Width;
			Height = o.Height;
			return 0;
		}
	}

	public class Window : Java.Lang.Object
	{
		internal Window (Context context)
		{
			Context = context;
			DecorView = new View (context);
		}

		public Context Context { get; }

		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams ();

		public View DecorView { get; }

		public void SetFlags (WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		internal static readonly WindowManager Headless = new WindowManager ();

		public Display DefaultDisplay => Display.Headless;
	}

	/// <summary>The host's screen: a phone-sized portrait display, 1080 x 1920 pixels at 480 dpi (3 pixels a dp).</summary>
	public class Display : Java.Lang.Object
	{
		internal static readonly Display Headless = new Display ();

		Display ()
		{
		}

		public void GetMetrics (Android.Util.DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = 1080;
			outMetrics.HeightPixels = 1920;
			outMetrics.DensityDpi = 480;
			outMetrics.Density = outMetrics.ScaledDensity = 3f;
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		public static LayoutInflater From (Context context) => new LayoutInflater ();

		public View Inflate (int resource, ViewGroup root, bool attachToRoot) => throw new JavaNotPresentException ("android.view.LayoutInflater (layouts are inflated by the Android framework from aapt's compiled resources)");
	}

	public static class ViewAnimationUtils
	{
		public static Android.Animation.Animator CreateCircularReveal (View view, int centerX, int centerY, float startRadius, float endRadius)
			=> throw new JavaNotPresentException ("android.view.ViewAnimationUtils.createCircularReveal (no graphics stack on this host)");
	}
}
