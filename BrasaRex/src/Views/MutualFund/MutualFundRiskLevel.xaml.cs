/*
 * Xamarin.Forms page whose content is defined entirely in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundRiskLevel : ContentPage
    {
        public MutualFundRiskLevel()
        {
            // Builds the controls declared in the XAML; fields for named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
