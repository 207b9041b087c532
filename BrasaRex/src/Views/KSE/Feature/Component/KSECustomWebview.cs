/*
 * Adds settable Token and LoginUrl strings to a standard WebView, with no logic.
 */
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSECustomWebview : Xamarin.Forms.WebView
    {
        public string Token { get; set; }
        public string LoginUrl { get; set; }
    }
}
