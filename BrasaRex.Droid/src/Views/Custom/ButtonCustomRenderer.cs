/*
 * Replaces the default Android rendering of every Xamarin.Forms Button. When the button has a font
 * family, it drops the padding and all-caps styling and loads that font from the app assets. On
 * API 23 and above, it also swaps the background for a gray ripple over a rounded shape filled
 * with the button's colour. Both steps run after the base renderer has built Control.
 */
using BrasaRex.Droid.Views.Custom;
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AButton = Android.Widget.Button;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(Button), typeof(ButtonCustomRenderer))]
namespace BrasaRex.Droid.Views.Custom
{
    public class ButtonCustomRenderer : Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer
    {
        public ButtonCustomRenderer(Context context) : base(context) { }
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (!string.IsNullOrEmpty(e.NewElement?.FontFamily))
            {
                Control.SetPadding(0, 0, 0, 0);
                Control.SetAllCaps(false);
                try
                {
                    // If the path from FontHelper names an asset that cannot be loaded,
                    // CreateFromAsset throws, and the empty catch leaves the platform typeface
                    // unchanged.
                    Control.Typeface = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, FontHelper.GetFontPath(e.NewElement.FontFamily));
                }
                catch (Exception) { }
            }

            if ((int)Build.VERSION.SdkInt >= 23)
            {
                var element = Element;
                var nativeColor = element.BackgroundColor.ToAndroid();

                double cornerRadiusMultiplier = 4;
                PaintDrawable correctShapeCornerRadii =
                new PaintDrawable(nativeColor);
                // CornerRadius is multiplied by 4 to get the pixel radius, so a CornerRadius of 5
                // gives a 20-pixel radius.
                correctShapeCornerRadii.SetCornerRadius((float)(element.CornerRadius * cornerRadiusMultiplier));

                var rippleContent = new RippleDrawable(
                    Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Gray),
                    correctShapeCornerRadii,
                    null);

                this.Control.SetBackground(rippleContent);
                this.Control.StateListAnimator = null;
            }
        }
    }
}
