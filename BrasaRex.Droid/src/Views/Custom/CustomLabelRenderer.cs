/*
 * Applies CustomLabel settings to the native TextView once, when the element changes: the asset
 * font, zero padding, a line spacing multiplier derived from LineHeight, letter spacing on API 21
 * and above, and single-line end ellipsis.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;

namespace BrasaRex.Droid.Views.Custom
{
    public class CustomLabelRenderer : LabelRenderer
    {
        public CustomLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // The cast throws if the element is not a CustomLabel. A null element or control, as
            // on detach, returns before anything is touched.
            var customElement = (CustomLabel)this.Element;
            if (customElement == null || this.Control == null) return;
            if (!string.IsNullOrEmpty(e.NewElement?.FontFamily))
            {
                try
                {
                    // A font missing from the assets is ignored, and the label keeps its default
                    // typeface.
                    Control.Typeface = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, FontHelper.GetFontPath(e.NewElement.FontFamily));
                }
                catch (Exception)
                {

                }
            }

            this.Control.SetPadding(0, 0, 0, 0);

            #region Line Heigth

            if (customElement.LineHeight > 0 && customElement.LineHeight > 0)
            {
                var fontMetrics = this.Control.Paint.GetFontMetrics();
                // Ascent is negative, so the sum is the glyph height with the sign removed,
                // converted from pixels to dp by dividing by Density. Example: ascent -30, descent
                // 8, leading 0 gives |-22| = 22, and at density 2 that is 11.
                var fontSize = Math.Abs(fontMetrics.Ascent + fontMetrics.Descent + fontMetrics.Leading) / Context.Resources.DisplayMetrics.Density;
                // Continuing the example, a LineHeight of 22 gives 22 / 11 / 2.6 ≈ 0.77 as the
                // spacing multiplier, with no extra spacing added.
                var lineSpacingMultiplier = customElement.LineHeight / fontSize / 2.6f;
                this.Control.SetLineSpacing(0, lineSpacingMultiplier);
            }

            #endregion

            #region Letter spacing

            // TextView letter spacing exists only from API 21. The value is in ems, so a
            // LetterSpacing of 2 becomes 0.2 em.
            if (customElement.LetterSpacing > 0 && (int)Build.VERSION.SdkInt >= 21)
            {
                this.Control.LetterSpacing = (customElement.LetterSpacing * 0.1f);
            }
            #endregion

            #region Ellipsize

            // Ellipsizing needs a single line, so max lines, single-line mode and end truncation
            // are set together. Otherwise single-line mode is turned off explicitly.
            if (customElement.IsEllipsize)
            {
                Control.SetMaxLines(1);
                Control.SetSingleLine(true);
                Control.Ellipsize = TextUtils.TruncateAt.End;
            }
            else Control.SetSingleLine(false);

            #endregion
        }
    }
}
