/*
 * Alignment and stretch modes for bitmaps; AspectFit and AspectFill are aliases with the same
 * values as Uniform and UniformToFill.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Utility
{
    public enum BitmapAlignment { Start = 0, Center = 1, End = 2 };

#pragma warning disable CS1591

    public enum BitmapStretch {
        None = 0, Fill = 1, Uniform = 2, UniformToFill = 3,

        AspectFit = BitmapStretch.Uniform,

        AspectFill = BitmapStretch.UniformToFill
    }
}
