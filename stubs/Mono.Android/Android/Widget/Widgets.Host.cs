// Stand-in for the Android host (Mono.Android): android.widget's layouts and text, button, image and list views,
// keeping what the app sets on them; nothing is drawn on this headless host (see View.Host.cs).
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;

namespace Android.Widget
{
	public class FrameLayout : Android.Views.ViewGroup
	{
		public FrameLayout (Context context)
			: base (context)
		{
		}
	}

	public class LinearLayout : Android.Views.ViewGroup
	{
		public LinearLayout (Context context)
			: base (context)
		{
		}
	}

	public class TextView : Android.Views.View
	{
		string text = "";

		public TextView (Context context)
			: base (context)
		{
		}

		public virtual string Text {
			get => text;
			set => text = value ?? "";
		}

		public Typeface Typeface { get; set; }

		public bool AllCaps { get; private set; }

		public int MaxLines { get; private set; } = int.MaxValue;

		public bool SingleLine { get; private set; }

		public float LineSpacingExtra { get; private set; }

		public float LineSpacingMultiplier { get; private set; } = 1;

		public float LetterSpacing { get; set; }

		public TextUtils.TruncateAt Ellipsize { get; set; }

		/// <summary>
		/// Android returns the view's TextPaint; this host has no font engine, so reading Paint
		/// always throws JavaNotPresentException.
		/// </summary>
		public TextPaint Paint => throw new JavaNotPresentException ("android.widget.TextView.getPaint (no font engine on this host)");

		public void SetAllCaps (bool allCaps) => AllCaps = allCaps;

		public void SetMaxLines (int maxLines) => MaxLines = maxLines;

		/// <summary>
		/// SetLines only sets MaxLines here, while Android's setLines fixes both the minimum and
		/// the maximum line count.
		/// </summary>
		public void SetLines (int lines) => MaxLines = lines;

		public void SetSingleLine (bool singleLine) => SingleLine = singleLine;

		public void SetLineSpacing (float add, float mult)
		{
			LineSpacingExtra = add;
			LineSpacingMultiplier = mult;
		}
	}

	public class EditText : TextView
	{
		public EditText (Context context)
			: base (context)
		{
		}

		public override string Text {
			get => base.Text;
			set {
				base.Text = value;
				SelectionStart = Math.Min (SelectionStart, base.Text.Length);
				AfterTextChanged?.Invoke (this, new AfterTextChangedEventArgs ());
			}
		}

		public int SelectionStart { get; private set; }

		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public void SetSelection (int index)
		{
			if (index < 0 || index > Text.Length)
				throw new IndexOutOfRangeException ("setSelection " + index + " out of range");
			SelectionStart = index;
		}
	}

	public class Button : TextView
	{
		public Button (Context context)
			: base (context)
		{
		}
	}

	public class CompoundButton : Button
	{
		public CompoundButton (Context context)
			: base (context)
		{
		}
	}

	public class ToggleButton : CompoundButton
	{
		public ToggleButton (Context context)
			: base (context)
		{
		}
	}

	public partial class ImageView
	{
		public ImageView (Context context)
			: base (context)
		{
		}

		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType (string name)
			{
				Name = name;
			}

			public string Name { get; }

			public static ScaleType CenterCrop { get; } = new ScaleType ("CENTER_CROP");
			public static ScaleType FitCenter { get; } = new ScaleType ("FIT_CENTER");
			/// <summary>
			/// Only three scale types exist here; Android also has Center, CenterInside, FitStart,
			/// FitEnd and Matrix.
			/// </summary>
			public static ScaleType FitXy { get; } = new ScaleType ("FIT_XY");
		}

		public ScaleType ImageScaleType { get; private set; } = ScaleType.FitCenter;

		public int ImageResource { get; private set; }

		public Bitmap ImageBitmap { get; private set; }

		public void SetScaleType (ScaleType scaleType) => ImageScaleType = scaleType;

		/// <summary>
		/// On Android a new resource replaces an image set earlier, but here ImageBitmap keeps the
		/// last bitmap.
		/// </summary>
		public void SetImageResource (int resId) => ImageResource = resId;

		public void SetImageBitmap (Bitmap bm) => ImageBitmap = bm;
	}

	public class ListView : Android.Views.ViewGroup
	{
		public ListView (Context context)
			: base (context)
		{
		}

		public Drawable Divider { get; set; }

		public int DividerHeight { get; set; }

		public bool HeaderDividersEnabled { get; private set; } = true;

		public void SetHeaderDividersEnabled (bool headerDividersEnabled) => HeaderDividersEnabled = headerDividersEnabled;
	}
}
