/*
 * Shows a page without a navigation bar whose header and body layouts are filled from the two
 * constructor strings through PDPAHelper, each with its own font and margins.
 */
using BrasaRex.Lang.PDPA;
using BrasaRex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.PDPA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsentRemarkPage : ContentPage
    {
        public ConsentRemarkPage(string header, string body)
        {
            // Must run first, because it creates headerLayout and bodyLayout, which the helper
            // calls below write into.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            PDPAHelper.AddContentWithCustomTag(headerLayout, header, PDPAHelper.SpanFontType.Dalviro, new Thickness(20, 9, 20, 15), "lblHeader");
            PDPAHelper.AddContentWithCustomTag(bodyLayout, body, PDPAHelper.SpanFontType.ThongTerm, new Thickness(20, 0, 20, 15), "lblBody");
        }
    }
}
