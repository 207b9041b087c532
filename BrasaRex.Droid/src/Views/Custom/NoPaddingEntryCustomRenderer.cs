/*
 * Makes the native text field behind a NoPaddingEntry single-line, borderless and unpadded, and
 * loads its custom font from assets. On element change it also stores the renderer's SetSelection
 * in the element's SetSelection delegate, so shared code can move the cursor in the native
 * EditText.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Method;
using BrasaRex.Droid.Views.Custom;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    /// <summary>
    /// No padding entry custom renderer.
    /// </summary>
    public class NoPaddingEntryCustomRenderer : EntryRenderer
    {
        /// <summary>
        /// The key listener.
        /// </summary>
        IKeyListener keyListener;
 
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="NoPaddingEntryCustomRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public NoPaddingEntryCustomRenderer(Context context) : base(context)
        {

        }

        /// <Docs>The now current new element</Docs>
        /// <summary>
        /// Raises the element changed event.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // The cast requires the element to be a NoPaddingEntry.
            var nopadingView = (NoPaddingEntry)Element;
            // A font that cannot be loaded is ignored and the default typeface stays.
            if (!string.IsNullOrEmpty(e.NewElement?.FontFamily))
                try
                {
                    Control.Typeface = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, FontHelper.GetFontPath(e.NewElement.FontFamily));
                }
                catch (Exception) { }
            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
            Control.SetPadding(0, 0, 0, 0);
            // Shared code places the cursor through this delegate, which calls straight into the
            // native control.
            nopadingView.SetSelection = SetSelection;
            // Together these keep the field to one line: text scrolls sideways instead of
            // wrapping, and Enter does not insert a newline.
            Control.SetMaxLines(1);
            Control.SetLines(1);
            Control.SetSingleLine(true);
        }

        /// <Docs>The sender of the change event</Docs>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <summary>
        /// Raises the element property changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event args.</param>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Reapplied after every property change so the base handler's updates do not bring
            // back the background or padding.
            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            Control.Background = new  ColorDrawable(Android.Graphics.Color.Transparent);
            Control.SetPadding(0, 0, 0, 0);
        }

        /// <summary>
        /// Position is a character index from 0 to the text length: for "abc", 0 puts the cursor
        /// before a and 3 after c, and a value outside that range makes Android throw.
        /// </summary>
        public void SetSelection(int position)
        {
            Control.SetSelection(position);
        }
    }
}
