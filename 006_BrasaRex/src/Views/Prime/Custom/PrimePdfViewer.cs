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
         BindableProperty.Create("Uri", typeof(string), typeof(PrimePdfViewer), string.Empty, BindingMode.OneWay);
 
        public string PdfUrl
        {
            set
            {
                // Only iOS loads the address into Source here; elsewhere only the value is stored.
                // A relative or malformed address makes the Uri constructor throw.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Uri url = new Uri(@value);
                    this.Source = url;
                }
                SetValue(PdfUrlProperty, value);
            }
            get => (string)GetValue(PdfUrlProperty);
        }
 
        public PrimePdfViewer() { }
    }
}
