/*
 * Shows a result page whose button layout and back-button behaviour come from the bound
 * UnsuccessViewModel's parameter. When the binding context is set, the page keeps one button
 * layout, drops the other and stores the back-button flag. On iOS it hides the status bar when the
 * PrinoMex mode flag is set.
 */
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnsuccessPage : ContentPage
    {
        private bool isDisableAndroidBackButton;

        public UnsuccessPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // The layout is chosen here because Param is only available once the binding context
            // is set.
            BindingContextChanged += delegate
            {
                var viewModel = BindingContext as UnsuccessViewModel;

                if (viewModel.Param.IsShowTwoButton)
                    layout.Children.Remove(oneButtonLayout);
                else
                    layout.Children.Remove(twoButtonLayout);

                isDisableAndroidBackButton = viewModel.Param.IsDisableAndroidBackButton;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == "iOS")
            {
                if (PrinoMex.Current.IsFacebookPayMode)
                    DependencyService.Get<Services.IStatusBarService>().SetStatusBarHidden(true);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled and keeps the page open; false lets the
            // default back navigation run.
            return isDisableAndroidBackButton;
        }
    }
}
