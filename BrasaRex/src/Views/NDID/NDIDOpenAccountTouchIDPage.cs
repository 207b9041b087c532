using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    /// <summary>
    /// Shown after an NDID account opening when the device supports Touch ID: Skip or Enable, and
    /// either leads on to the walkthrough of the new account (NDIDWalkthroughPage), this page being
    /// taken off the stack. (Written for this build in the way of JHWOpenAccountTouchIDPage; the
    /// project had no source for this page.)
    /// </summary>
    public class NDIDOpenAccountTouchIDPage : ContentPage
    {
        private readonly string _accountNo;

        public NDIDOpenAccountTouchIDPage(string accountNo)
        {
            _accountNo = accountNo;
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var skipButton = new Button { Text = LoginResources.touch_button_skip, Style = (Style)Application.Current.Resources["Style-Button-Secondary"] };
            skipButton.Clicked += SkipButton_Clicked;
            var enableButton = new Button { Text = LoginResources.touch_button_enable, Style = (Style)Application.Current.Resources["Style-Button-Primary"] };
            enableButton.Clicked += EnableButton_Clicked;

            var buttons = new Grid { ColumnSpacing = 0 };
            buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttons.Children.Add(skipButton, 0, 0);
            buttons.Children.Add(enableButton, 1, 0);

            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Padding = new Thickness(20),
                        Children =
                        {
                            new Image { Source = ImageSource.FromResource("BrasaRex.Images.Login.touchid_disabled.png"), HeightRequest = 100 },
                            new Label { Text = LoginResources.touch_setup_title, HorizontalTextAlignment = TextAlignment.Center, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] },
                            new Label { Text = LoginResources.touch_setup_detail, HorizontalTextAlignment = TextAlignment.Center, Style = (Style)Application.Current.Resources["Style-Label-MainBody"] },
                        }
                    },
                    buttons,
                }
            };
        }

        private async void SkipButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.IsTouchID = false;
            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDWalkthroughPage(_accountNo), 1);
        }

        private async void EnableButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                var result = await TouchIDService.EnableTouchID();
                // A null or error result keeps the customer here, to retry or skip.
                if (result == null || result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDWalkthroughPage(_accountNo), 1);
                }
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The customer leaves only through Skip or Enable.
            return true;
        }
    }
}
