/*
 * Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOFirstPage : ContentPage
    {
        public MFAOFirstPage()
        {
            // Builds the XAML-declared controls before the page is shown.
            InitializeComponent();
        }
    }
}
