/*
 * Registered for every Forms Editor, this renderer loads the element's font from the app assets
 * and strips the native padding and background drawable.
 */
using Android.Content;
using Android.Graphics.Drawables;
using BrasaRex.Droid.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Editor = Xamarin.Forms.Editor;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Editor), typeof(EditorCustomRenderer))]

namespace BrasaRex.Droid.Views.Custom
{
    public class EditorCustomRenderer : EditorRenderer
    {
        public EditorCustomRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            #region Custom Font
            // The font is applied only when FontFamily is non-empty. If the asset is missing, the
            // exception is ignored and the editor keeps its default typeface.
            if (!string.IsNullOrEmpty(e.NewElement?.FontFamily))
            {
                try
                {
                    this.Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(Context.ApplicationContext.Assets, FontHelper.GetFontPath(e.NewElement.FontFamily));
                }
                catch (Exception)
                {
                }
            }
            #endregion

            // Padding is cleared and the background set to null after the font step, so both
            // happen whether or not a font was loaded.
            this.Control.SetPadding(0, 0, 0, 0);
            this.Control.SetBackground(null);
        }
    }
}
