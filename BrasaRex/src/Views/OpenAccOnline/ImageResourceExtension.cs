using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline
{
    /// <summary>
    /// The open-account pages' {zenderex_custom:ImageResource ...}: the app's ImageResourceExtension
    /// (BrasaRex.ImageResourceExtension) under the xmlns their XAML names.
    /// </summary>
    [ContentProperty("Source")]
    public class ImageResourceExtension : BrasaRex.ImageResourceExtension
    {
    }
}
