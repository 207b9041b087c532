/*
 * Shows a reject screen without a navigation bar; its Done button leaves through NavigationUtils
 * to the overview or login page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPIdentificationRejectPage : ContentPage
    {
        public IDPIdentificationRejectPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        void Done_Clicked(object sender, EventArgs e)
        {
            // NavigationUtils decides which of the two pages opens; this handler passes nothing to
            // it.
            NavigationUtils.GoToOverviewPageOrLoginPage();
        }
    }
}
