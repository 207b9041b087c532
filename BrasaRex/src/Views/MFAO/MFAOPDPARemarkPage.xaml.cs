/*
 * Builds a screen from a header and body string, passing each to
 * MFAOPDPAHelper.AddContentWithCustomTag to fill its XAML-declared layout.
 */
using BrasaRex.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOPDPARemarkPage : ContentPage
    {
        public MFAOPDPARemarkPage(string header, string body)
        {

            // InitializeComponent has to run first so that headerLayout and bodyLayout exist
            // before content is added to them.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            MFAOPDPAHelper.AddContentWithCustomTag(headerLayout,header, MFAOPDPAHelper.SpanFontType.Dalviro, new Thickness(20, 9, 20, 15), automationIdPrefix: "lblHeader");
            MFAOPDPAHelper.AddContentWithCustomTag(bodyLayout, body, MFAOPDPAHelper.SpanFontType.Dalviro, new Thickness(20, 0, 20, 15), automationIdPrefix: "lblBody");
        }
    }
}
