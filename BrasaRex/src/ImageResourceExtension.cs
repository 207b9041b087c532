using System;
using System.Resources;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;


namespace BrasaRex
{
    /// <summary>
    /// Source must be the full embedded-resource name, for example
    /// "BrasaRex.Images.Common.bg_vertical.jpg".
    /// </summary>
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }
            return ImageSource.FromResource(Source);
        }
    }
}
