/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML, loaded in the
 * constructor.
 */
using BrasaRex.Helpers;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PeriodDatePage : ContentPage
    {
        public PeriodDatePage()
        {
            // Builds the controls declared in the XAML, so named elements stay null until it runs.
            InitializeComponent();
        }
    }
}
