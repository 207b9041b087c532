/*
 * Constructs the locate-us page, whose interface comes from XAML compiled at build time.
 */
using BrasaRex.Services.Location;
using BrasaRex.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.Locate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocateUsPage : ContentPage
    {
        public LocateUsPage()
        {
            // Builds the XAML-declared controls; fields named in markup stay null until this runs.
            InitializeComponent();
        }
    }
}
