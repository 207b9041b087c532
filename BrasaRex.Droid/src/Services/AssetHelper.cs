/*
 * Loads a TrueType font bundled in the Android assets under Fonts/ as a SkiaSharp typeface. For
 * example, family Foo maps to Fonts/Foo.ttf.
 */
using System.IO;
using BrasaRex.Services;
using SkiaSharp;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.AssetHelper))]
namespace BrasaRex.Droid.Services
{
    public class AssetHelper: IAssetHelper
    {
        public SKTypeface GetSkiaTypefaceFromAssetFont(string fontFamily)
        {
            string fontPath = $"Fonts/{fontFamily}.ttf";
            
            using (var fontStream = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Assets.Open(fontPath))
            {
                // The asset is copied into memory and rewound to position 0 so that Skia reads it
                // from the start. The copy outlives the using block that closes the asset stream.
                var memoryStream = new MemoryStream();
                fontStream.CopyTo(memoryStream);
                memoryStream.Flush();
                memoryStream.Position = 0;

                return SKTypeface.FromStream(memoryStream);
            }
        }
    }
}
