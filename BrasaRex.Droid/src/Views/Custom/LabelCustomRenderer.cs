/*
 * Registered for every Forms Label, this renderer loads the element's font family from the app
 * assets. It clears the native padding only when a font family is set.
 */
using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BrasaRex.Droid.Views.Custom;
using Label = Xamarin.Forms.Label;

[assembly: ExportRenderer(typeof(Label), typeof(LabelCustomRenderer))]

namespace BrasaRex.Droid.Views.Custom
{
    public class LabelCustomRenderer : LabelRenderer
    {
        public LabelCustomRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            #region Custom Font
            if (!string.IsNullOrEmpty(e.NewElement?.FontFamily))
            {
                // Padding is zeroed only inside this branch, so labels without a FontFamily keep
                // the native padding.
                this.Control.SetPadding(0, 0, 0, 0);
                try
                {
                    // If the font asset cannot be loaded, the exception is ignored and the label
                    // keeps its default typeface. The padding has already been cleared by then.
                    this.Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(Context.ApplicationContext.Assets, FontHelper.GetFontPath(e.NewElement.FontFamily));
                }
                catch (Exception)
                {
                }
            }
            #endregion
        }
    }
}
