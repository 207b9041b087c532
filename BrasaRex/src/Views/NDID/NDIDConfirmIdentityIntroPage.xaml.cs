/*
 * Shows an intro page with no navigation bar that ignores the back button, and on Next pushes a
 * select page unless one is already on top of the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmIdentityIntroPage : ContentPage
    {
        public NDIDConfirmIdentityIntroPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void NextButton_Clicked(object sender, EventArgs eventArgs)
        {
            // The last entry of NavigationStack is the page currently on top.
            var stack = this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1];

            if ((stack as NDIDConfirmIdentitySelectPage) == null)
            {
                this.Navigation.PushAsync(new NDIDConfirmIdentitySelectPage(false));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so this page is not popped.
            return true;
        }
    }
}
