/*
 * Maps the shared Image's Aspect to an Android ImageView scale type and applies it whenever the
 * element is attached or its Aspect property changes. Both OnElementChanged and
 * OnElementPropertyChanged go through UpdateAspect, which converts the value with ToScaleType and
 * sets it on the native control.
 */
using Android.Content;
using BrasaRex.Droid.Views.Custom;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    /// <summary>
    /// Custom fill image renderer.
    /// </summary>
    public class CustomFillImageRenderer : ImageRenderer
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CustomFillImageRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public CustomFillImageRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        /// <Docs>A description of the event that caused the change.</Docs>
        /// <summary>
        /// Raises the element changed event.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            base.OnElementChanged(e);
            // Called after the base handler so that Element and Control are set before
            // UpdateAspect reads and writes them.
            UpdateAspect();
        }

        /// <Docs>The sender of the change</Docs>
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
            // Only a change to Aspect remaps the scale type; other property changes leave it as it
            // is.
            if (e.PropertyName == Xamarin.Forms.Image.AspectProperty.PropertyName)
            {
                UpdateAspect();
            }
        }

        /// <summary>
        /// Updates the aspect.
        /// </summary>
        void UpdateAspect()
        {
            var type = ToScaleType(Element.Aspect);
            Control.SetScaleType(type);
        }

        /// <summary>
        /// To the type of the scale.
        /// </summary>
        /// <returns>The scale type.</returns>
        /// <param name="aspect">Aspect.</param>
        static global::Android.Widget.ImageView.ScaleType ToScaleType(Aspect aspect)
        {
            // AspectFill keeps proportions and crops to fill (CenterCrop), Fill stretches each
            // axis on its own (FitXY), and AspectFit or any other value fits the whole image
            // centred (FitCenter). For example, a 200x100 image in a 100x100 view is cropped to
            // its middle 100x100 under AspectFill but shrunk to 100x50 under AspectFit.
            switch (aspect)
            {
                case Aspect.AspectFill:
                    return global::Android.Widget.ImageView.ScaleType.CenterCrop;
                case Aspect.Fill:
                    return global::Android.Widget.ImageView.ScaleType.FitXy;
                case Aspect.AspectFit:
                default:
                    return global::Android.Widget.ImageView.ScaleType.FitCenter;
            }
        }
    }
}
