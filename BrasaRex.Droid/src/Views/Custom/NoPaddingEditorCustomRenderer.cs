/*
 * Strips padding and the underline background from the native Android editor behind an Editor so
 * its text sits flush with its bounds, and loads the element's custom font from app assets.
 * Element change and every property change both reapply the transparent background and zero
 * padding.
 */
using Android.Content;
using Android.Graphics;
using BrasaRex.Droid.Views.Custom;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    /// <summary>
    /// No padding editor custom renderer.
    /// </summary>
    public class NoPaddingEditorCustomRenderer : EditorRenderer
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="NoPaddingEditorCustomRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public NoPaddingEditorCustomRenderer(Context context) : base(context)
        {

        }

        /// <Docs>A description of the event that caused the change.</Docs>
        /// <summary>
        /// Raises the element changed event.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            // FontHelper.GetFontPath maps the family name to an asset path; if the font cannot be
            // loaded, the exception is swallowed and the default typeface stays.
            if (!string.IsNullOrEmpty(e.NewElement?.FontFamily))
                try
                {
                    Control.Typeface = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, FontHelper.GetFontPath(e.NewElement.FontFamily));
                }
                catch (Exception) { }

            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            // Replacing the background drawable, not just its colour, also removes the default
            // underline.
            Control.Background = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
            Control.SetPadding(0, 0, 0, 0);
        }

        /// <Docs>The sender of the event</Docs>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <summary>
        /// Raises the element property changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event args.</param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Runs after every property change, whatever the property, so the transparent
            // background and zero padding are restored after the base handler has run.
            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            Control.Background = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
            Control.SetPadding(0, 0, 0, 0);
        }
    }
}
