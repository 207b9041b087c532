/*
 * Renders NativeImage views on Android in one of two ways. If FileName is set, it loads the
 * drawable resource with that name; otherwise it loads the element's Source into a bitmap through
 * ImageLoaderSourceHandler. The resource lookup drops the extension, so "logo.png" looks up the
 * drawable "logo".
 */
using System;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AView = Android.Views.View;
using Android.Widget;
using BrasaRex.Views.Custom;
using BrasaRex.Droid.Views.Custom;
using System.Drawing;
using Android.Content.Res;
using AndroidX.Core.Content;

[assembly: ExportRenderer(typeof(NativeImage), typeof(NativeImageRenderer))]
namespace BrasaRex.Droid.Views.Custom
{
    public class NativeImageRenderer : ImageRenderer
    {
        public NativeImageRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Declared async void so the bitmap load can be awaited. The framework's call returns
        /// before the image is set.
        /// </summary>
        protected override async void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement is NativeImage native)
            {
                if (!native.FileName.IsNullOrEmptyOrWhiteSpace())
                {
                    string fineNameImage = native.FileName;

                    // strip off the '.extension' from the RESOURCE_NAME
                    int index = fineNameImage.LastIndexOf('.');
                    if (index >= 0)
                        fineNameImage = fineNameImage.Substring(0, index);

                    if (fineNameImage != null)
                    {
                        // GetIdentifier returns 0 when the package has no drawable with that name.
                        int resId = this.Resources.GetIdentifier(fineNameImage, "drawable", this.Context.PackageName);
                        Control.SetImageResource(resId);
                    }
                }
                else
                {
                    var imageLoader = new ImageLoaderSourceHandler();
                    Control.SetImageBitmap(await imageLoader.LoadImageAsync(native.Source, Context));
                }
            }
        }
    }
}
