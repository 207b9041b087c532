/*
 * Page that shows a direct-pay result with no navigation bar, keeping either the one-button or the
 * two-button layout depending on its view model's Param.IsShowTwoButton, and hiding the iOS status
 * bar while PrinoMex.Current.IsMakeAPayMode is set.
 */
using System.Collections.Generic;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.DirectPay;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DirectPay
{
    public partial class DirectPayResultPage : ContentPage
    {
        public DirectPayResultPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Runs each time a binding context is set; the unused layout is removed from layout's
            // children, not hidden.
            BindingContextChanged += (sender, e) =>
            {
                if (((sender as ContentPage).BindingContext as DirectPayResultViewModel).Param.IsShowTwoButton)
                {
                    layout.Children.Remove(oneButtonLayout);
                }
                else
                {
                    layout.Children.Remove(twoButtonLayout);
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only iOS in make-a-pay mode hides the status bar here, and this page never shows it
            // again.
            if (Device.RuntimePlatform == "iOS")
            {
                if (PrinoMex.Current.IsMakeAPayMode)
                {
                    DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
                }
            }
        }
    }
}
