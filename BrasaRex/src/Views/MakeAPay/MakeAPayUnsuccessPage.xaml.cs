/*
 * Shows a payment-failure page without a navigation bar. It keeps only the one-button or the
 * two-button layout, as the bound view model's parameter asks, and hides the iOS status bar in
 * make-a-pay mode.
 */
using BrasaRex.Services;
using BrasaRex.ViewModels.MakeAPay;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MakeAPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MakeAPayUnsuccessPage : ContentPage
    {
        public MakeAPayUnsuccessPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Chosen here, not before, because Param is only reachable once a view model is bound.
            BindingContextChanged += delegate
            {
                if ((BindingContext as MakeAPayUnsuccessViewModel).Param.IsShowTwoButton)
                    layout.Children.Remove(oneButtonLayout);
                else
                    layout.Children.Remove(twoButtonLayout);
            };

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The status bar call is made only on iOS.
            if (Device.RuntimePlatform == Device.iOS && BrasaRex.SAL.PrinoMex.Current.IsMakeAPayMode)
            {
                DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }
        }
    }
}
