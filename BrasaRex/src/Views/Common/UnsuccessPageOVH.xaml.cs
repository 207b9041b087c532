/*
 * Shows a full-screen page with no navigation bar; whenever its binding context changes, it copies
 * a flag from the view model's Param and uses it to decide whether the back button is ignored.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels;

namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnsuccessPageOVH : ContentPage
    {
        bool isDisableAndroidBackButton;
        public UnsuccessPageOVH()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContextChanged += (sender, e) => {
                var viewModel = this.BindingContext as UnsuccessViewModel;
                isDisableAndroidBackButton = viewModel.Param.IsDisableAndroidBackButton;
            };
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open; false lets
            // the default navigation close it.
            return isDisableAndroidBackButton;
        }
    }
}
