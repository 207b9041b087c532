/*
 * Page that hides its navigation bar and, once its binding context becomes a
 * RequestAndLoginTempPasswordViewModel, briefly fades the button matching each menu value that
 * view model raises through MenuClicked. Menu values without a matching button are ignored.
 */
using BrasaRex.ViewModels.UserProfile.RequestTemp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.RequestTemp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestAndLoginTempPasswordPage : ContentPage
    {
        public RequestAndLoginTempPasswordPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Subscribing on context change rather than in the constructor body lets a view model
            // assigned after construction still drive the animations.
            BindingContextChanged += (sender, e) =>
            {
                if (BindingContext is RequestAndLoginTempPasswordViewModel viewModel)
                {
                    ConfigureMenuAnimationEvent(viewModel);
                }
            };
        }

        private void ConfigureMenuAnimationEvent(RequestAndLoginTempPasswordViewModel viewModel)
        {
            viewModel.MenuClicked += (sender, menuToAnimate) =>
            {
                switch (menuToAnimate)
                {
                    case RequestAndLoginTempPasswordViewModel.Menu.LoginTempPassword:
                        AnimateButtonTap(btnLoginTempPassword);
                        break;

                    case RequestAndLoginTempPasswordViewModel.Menu.RequestTempPassword:
                        AnimateButtonTap(btnRequestTempPassword);
                        break;

                    case RequestAndLoginTempPasswordViewModel.Menu.LoginTempPin:
                        AnimateButtonTap(btnLoginTempPin);
                        break;

                    default:
                        return;
                }
            };
        }

        /// <summary>
        /// Being async void, callers don't wait for it; the view dips to 0.6 opacity and returns to
        /// full over 200 milliseconds, so quick repeat taps restart from 0.6.
        /// </summary>
        private static async void AnimateButtonTap(View v)
        {
            if (v == null)
            {
                return;
            }

            v.Opacity = 0.6;
            await v.FadeTo(1, 200);
        }
    }
}
