// Stand-in for the Android host (Mono.Android): android.graphics.drawable's color, gradient, paint and
// ripple drawables, as plain data (nothing is drawn on this headless host).
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color)
		{
			Color = color;
		}

		public Color Color { get; }
	}

	public class GradientDrawable : Drawable
	{
		public float CornerRadius { get; private set; }
		public int StrokeWidth { get; private set; }
		public Color StrokeColor { get; private set; }
		public int Color { get; private set; }

		public void SetCornerRadius (float radius) => CornerRadius = radius;

		public void SetStroke (int width, Color color)
		{
			StrokeWidth = width;
			StrokeColor = color;
		}

		public void SetColor (int argb) => Color = argb;
	}

	public class PaintDrawable : Drawable
	{
		public PaintDrawable (Color color)
		{
			Color = color;
		}

		public Color Color { get; }

		public float CornerRadius { get; private set; }

		public void SetCornerRadius (float radius) => CornerRadius = radius;
	}

	public class RippleDrawable : Drawable
	{
		/// <summary>
		/// A null color is kept here, unlike Android, whose RippleDrawable constructor throws
		/// IllegalArgumentException for it.
		/// </summary>
		public RippleDrawable (Android.Content.Res.ColorStateList color, Drawable content, Drawable mask)
		{
			RippleColor = color;
			Content = content;
			Mask = mask;
		}

		public Android.Content.Res.ColorStateList RippleColor { get; }
		public Drawable Content { get; }
		public Drawable Mask { get; }
	}
}
