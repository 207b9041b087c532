/*
 * Code-behind for a compiled XAML page that builds its markup, then hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskProfileAssessmentResult : ContentPage
    {
        public RiskProfileAssessmentResult()
        {
            InitializeComponent();
            // Hides the bar only when this page is hosted in a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
