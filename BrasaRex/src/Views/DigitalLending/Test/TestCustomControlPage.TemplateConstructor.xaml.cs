/*
 * Test page whose constructor loads its XAML layout and then hides the navigation bar when it is
 * shown inside a NavigationPage.
 */
using BrasaRex.Common.Resources.Utilities;
using BrasaRex.Views.DigitalLending.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestCustomControlPage : ContentPage
    {
        private string title = "Test";

        public TestCustomControlPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }


    }
}
