/*
 * Registered for every Forms Entry, this renderer loads the element's font from the app assets,
 * removes horizontal padding and removes the native background drawable.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BrasaRex.Droid.Views.Custom;
using Entry = Xamarin.Forms.Entry;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Entry), typeof(EntryCustomRenderer))]

namespace BrasaRex.Droid.Views.Custom
{
    public class EntryCustomRenderer : EntryRenderer
    {
        public EntryCustomRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            #region Custom Font
            // A font path that cannot be loaded is ignored, and the entry keeps its default
            // typeface.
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

            #region Padding

            // Only the left and right padding is zeroed; the current top and bottom padding are
            // read back and kept.
            this.Control.SetPadding(0, this.Control.PaddingTop, 0, this.Control.PaddingBottom);

            #endregion

            this.Control.SetBackground(null);
        }
    }
}
