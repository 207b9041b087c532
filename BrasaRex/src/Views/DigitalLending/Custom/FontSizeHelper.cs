using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    /// <summary>
    /// Font sizes for XAML bindings ({Binding Source={x:Static custom:FontSizeHelper.Instance}, Path=...}):
    /// each base size times the factor FontUtils last applied to the app's styles (enlarged font).
    /// </summary>
    public class FontSizeHelper
    {
        public static FontSizeHelper Instance { get; } = new FontSizeHelper();

        public double FontSizeBig18 => 18 * FontUtils.CurrentMultiplier;
    }
}
