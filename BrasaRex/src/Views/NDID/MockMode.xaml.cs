/*
 * Lets the user pick between a normal flow and a mock flow. Each button sets the shared
 * NDIDUtils.IsMockTest flag and then pushes the next page on the main thread. The constructor's
 * flag decides which normal steps page opens and is passed on to MockOCR.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MockMode : ContentPage
    {
        /// <summary>
        /// Chosen once in the constructor and read by both button handlers.
        /// </summary>
        bool _isExisting;
        public MockMode(bool isExisting)
        {
            _isExisting = isExisting;
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        private void Normal_Clicked(object sender, EventArgs eventArgs) {
            Device.BeginInvokeOnMainThread(
               async () =>
               {
                   // Set before the push, so the steps page sees real mode.
                   NDIDUtils.IsMockTest = false;
                   if (!_isExisting) {
		                await Navigation.PushAsync(new NDIDStepsPage());

                   } else {
                       await Navigation.PushAsync(new BrasaRex.Views.NDIDExistingCasa.NDIDExistingStepsPage());
                   }
                   
               });
        }

        private void ByPass_Clicked(object sender, EventArgs eventArgs) {
            Device.BeginInvokeOnMainThread(
               async () =>
               {
                   // Set before MockOCR is created, so it sees mock mode.
                   NDIDUtils.IsMockTest = true;
                   await Navigation.PushAsync(new MockOCR(_isExisting));
               });
        }
    }
}
