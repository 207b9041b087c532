/*
 * Builds a page from header and body strings, each passed to
 * NDIDPDPAHelper.AddContentWithCustomTag with its own font type and margin.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDPDPARemarkPage : ContentPage
    {
        public NDIDPDPARemarkPage(string header, string body)
        {
            // Must run first: it creates ContentLayout from the XAML.
            InitializeComponent();
            // Hides the system bar; the SyrorelBackNavigationBar in row 0 provides back
            // navigation.
            NavigationPage.SetHasNavigationBar(this, false);

            NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, header, NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(20, 10, 20, 15));
            // Zero top margin; the header call supplies 15 bottom.
            NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, body, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(20, 0, 20, 20));
        }
    }
}
