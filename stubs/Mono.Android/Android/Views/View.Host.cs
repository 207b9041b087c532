// Stand-in for the Android host (Mono.Android): android.view's View, ViewGroup, SurfaceView, Window,
// WindowManager, Display and LayoutInflater on a headless screen. A view keeps what the app sets on it
// (padding, background, layout, children, ...); drawing one paints its background color on the canvas
// (there is no renderer of text or images here); LayoutInflater makes the views of the app's plain
// layouts (Resources/layout: layouts, texts and buttons with their ids and texts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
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

		/// <summary>
		/// This stub always sets a new ColorDrawable, while Android recolors the view's existing
		/// ColorDrawable in place when it has one, so a drawable the caller still holds changes
		/// there but not here.
		/// </summary>
		public virtual void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);

		public void SetLayerType (LayerType layerType, Paint paint) => LayerType = layerType;

		/// <summary>
		/// Sets only this view's bounds; Android's layout also calls onLayout, so a ViewGroup
		/// places its children there, while here each child keeps its own bounds.
		/// </summary>
		public void Layout (int l, int t, int r, int b)
		{
			Left = l;
			Top = t;
			Width = r - l;
			Height = b - t;
		}

		public void GetLocationOnScreen (int [] outLocation)
		{
			// Gives the view's own Left and Top. Android adds the offsets of every parent and of
			// the window, so on a device a nested view reports a different position.
			outLocation [0] = Left;
			outLocation [1] = Top;
		}

		public void ClearFocus () { }

		public T FindViewById<T> (int id) where T : View => Find (id) as T;

		internal virtual View Find (int id) => Id == id ? this : null;

		/// <summary>A touch on the view: its click listeners run.</summary>
		public bool PerformClick ()
		{
			Click?.Invoke (this, EventArgs.Empty);
			return Click != null;
		}

		/// <summary>Paints the view's background color over its bounds; nothing else of a view is drawn here.</summary>
		public void Draw (Canvas canvas)
		{
			if (Background is ColorDrawable color)
				canvas.FillRect (0, 0, Width, Height, color.Color);
		}
	}

	public abstract partial class ViewGroup
	{
		readonly List<View> children = new List<View> ();

		protected ViewGroup (Context context)
			: base (context)
		{
		}

		public int ChildCount => children.Count;

		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;

		/// <summary>
		/// There is no parent check, so a view already in another group is added again; Android
		/// throws IllegalStateException in that case.
		/// </summary>
		public void AddView (View child) => children.Add (child);

		internal override View Find (int id) => base.Find (id) ?? children.Select (c => c.Find (id)).FirstOrDefault (v => v != null);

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
			// Always 0 in this stub, while Android returns a mask of the fields that the copy
			// changed.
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
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<string, string> frameworkStrings = new Dictionary<string, string> { ["cancel"] = "Cancel" };
		readonly Context context;

		LayoutInflater (Context context)
		{
			this.context = context;
		}

		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		/// <summary>The views of the app's layout resource, as its XML names them.</summary>
		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			string name = HostPackage.NameOf ("Layout", resource);
			string path = name == null ? null : System.IO.Path.Combine (HostPackage.ResourcesDirectory, "layout", name + ".xml");
			if (path == null || !File.Exists (path))
				throw new Android.Content.Res.Resources.NotFoundException ("Resource ID #0x" + resource.ToString ("x"));
			var view = Make (XElement.Load (path));
			// Returns the inflated view even when it is attached, while Android's inflate returns
			// the root in that case.
			if (attachToRoot)
				root?.AddView (view);
			return view;
		}

		View Make (XElement e)
		{
			View view;
			switch (e.Name.LocalName) {
			case "LinearLayout": view = new Android.Widget.LinearLayout (context); break;
			case "FrameLayout": view = new Android.Widget.FrameLayout (context); break;
			case "TextView": view = new Android.Widget.TextView (context); break;
			case "Button": view = new Android.Widget.Button (context); break;
			default: throw new JavaNotPresentException ("android.view.LayoutInflater: the view <" + e.Name.LocalName + "> (no such widget on this host)");
			}
			string id = (string) e.Attribute (android + "id");
			if (id != null)
				view.Id = HostPackage.IdOf ("Id", id.Substring (id.IndexOf ('/') + 1));
			string text = (string) e.Attribute (android + "text");
			// Of the framework strings only cancel is known, so any other @android:string/ name
			// throws KeyNotFoundException here; Android resolves them all.
			if (view is Android.Widget.TextView textView && text != null)
				textView.Text = text.StartsWith ("@android:string/", StringComparison.Ordinal) ? frameworkStrings [text.Substring (16)]
					: text.StartsWith ("@string/", StringComparison.Ordinal) ? HostPackage.String (text.Substring (8)) : text;
			foreach (var child in e.Elements ())
				((ViewGroup) view).AddView (Make (child));
			return view;
		}
	}

	public static class ViewAnimationUtils
	{
		public static Android.Animation.Animator CreateCircularReveal (View view, int centerX, int centerY, float startRadius, float endRadius)
			=> throw new JavaNotPresentException ("android.view.ViewAnimationUtils.createCircularReveal (no graphics stack on this host)");
	}
}
