/*
 * Shows a full-screen page with no navigation bar and a hidden status bar, and offers two tap
 * actions: one runs menu entry "36" through MenuUtils, and the other opens LocateUsPage modally.
 */
using BrasaRex.Services;
using BrasaRex.Views.Locate;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Deeplink4Verify
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class D4VUnsuccessPage : ContentPage
    {
        public D4VUnsuccessPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
           
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the status bar is hidden again whenever this page
            // shows.
            DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
          
        }
        private void TapGesture_OpenAccoun_Tapped(object sender, EventArgs e)
        {
            // A new token source is made for each tap.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;
            MenuUtils.ExecuteMenu(this, "36", cancellationToken);
        }

        private void TapGesture_Location_Tapped(object sender, EventArgs e)
        {
            // Wrapping in a NavigationPage gives the modal its own navigation stack.
            var nav = new NavigationPage(new LocateUsPage());
            Navigation.PushModalAsync(nav);
        }
    }
}
