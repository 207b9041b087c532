/*
 * Builds the waiting page, hiding the navigation bar before its XAML layout is loaded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinWaitingPage : ContentPage
    {
        public IFinWaitingPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
