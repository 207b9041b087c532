/*
 * Maps a font family name to a SkiaSharp SKTypeface taken from the asset fonts.
 */
using SkiaSharp;

namespace BrasaRex.Services
{
    public interface IAssetHelper
    {
		SKTypeface GetSkiaTypefaceFromAssetFont(string fontFamily);
    }
}
