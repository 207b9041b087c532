using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
 
namespace BrasaRex.Views.Prime.Custom
{
    public class PrimePdfViewer : CustomWebView
    {
        /// <summary>
        /// The registered name "Uri" differs from the PdfUrl property name, so a binding has to
        /// target the field, not a "PdfUrl" string.
        /// </summary>
        public static BindableProperty PdfUrlProperty =
         BindableProperty.Create("Uri", typeof(string), typeof(PrimePdfViewer), string.Empty, BindingMode.OneWay,
             propertyChanged: (bindable, oldValue, newValue) =>
             {
                 if (Device.RuntimePlatform == Device.iOS)
                     ((PrimePdfViewer)bindable).Source = new Uri((string)newValue);
             });
 
        public string PdfUrl
        {
            set
            {
                // The change callback loads the address into Source, on iOS only; elsewhere only the
                // value is stored. A relative or malformed address makes the Uri constructor throw.
                SetValue(PdfUrlProperty, value);
            }
            get => (string)GetValue(PdfUrlProperty);
        }
 
        public PrimePdfViewer() { }
    }
}
