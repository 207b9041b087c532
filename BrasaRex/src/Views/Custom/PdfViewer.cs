/*
 * WebView-based viewer whose PdfUrl setter, on iOS only, turns the string into a Uri and loads it
 * as Source before storing it in the bindable property.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class PdfViewer : CustomWebView
    {
        public static BindableProperty PdfUrlProperty = BindableProperty.Create(propertyName: "Uri", returnType: typeof(string), declaringType: typeof(PdfViewer), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string PdfUrl
        {
            get 
            {
                return (string)GetValue(PdfUrlProperty);
            }
            set
            {
              

                if (Device.RuntimePlatform == "iOS")
                {
                    // A binding writes the property directly and skips this setter. A relative or
                    // malformed string makes new Uri throw, and then the value is never stored.
                    var uri = new Uri(value);
                    Source = uri;
                }    
               
                SetValue(PdfUrlProperty, value);
            }
        }

    }
}
