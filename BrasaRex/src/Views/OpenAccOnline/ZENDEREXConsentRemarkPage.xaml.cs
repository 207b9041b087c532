/*
 * Shows a page without a navigation bar that places the header and body text into two XAML
 * layouts, each with its own font, margin and tag.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZENDEREXConsentRemarkPage : ContentPage
    {
        public ZENDEREXConsentRemarkPage(string header, string body)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // This must follow InitializeComponent, which creates headerLayout and bodyLayout from
            // the XAML.
            JHWPDPA.AddContentWithCustomTag(headerLayout, header, JHWPDPA.SpanFontType.Dalviro, new Thickness(20, 9, 20, 15), "lblHeader");
            JHWPDPA.AddContentWithCustomTag(bodyLayout, body, JHWPDPA.SpanFontType.ThongTerm, new Thickness(20, 0, 20, 15), "lblBody");
        }
    }
}
