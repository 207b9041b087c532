/*
 * Builds the sign-in screen for a returning user and routes each button to a contact, help,
 * language, location, privileges, currency or PIN sign-in page. When the page appears it fills the
 * version label, the profile image (or a default avatar) and the background image, taken from the
 * saved preference or a bundled default. It then may open the help popup on its own, limited by a
 * counter kept in preferences. The private flag is shared between the help button and OnAppearing.
 * Each sign-in and contact button sets a header from "LoginResources" and copies the saved
 * background onto the server image before pushing a modal page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Login.PINCode;
using BrasaRex.Views.Login.TempPINCode;
using BrasaRex.Views.Main;
using BrasaRex.Helpers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Login.ChangePIN;
using Xamarin.Essentials;
using FormsControls.Base;
using BrasaRex.Views.Popups;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginReturningPage : ContentPage
    {
        public LoginReturningPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            VersionLabel.Text = VersionTracking.CurrentVersion;

            if (Device.RuntimePlatform == Device.iOS)
            {
                BackgroundImage = "cutFooter.png";
            }

            if (string.IsNullOrEmpty(Helpers.Environments.ProfileImage))
            {
                ProfileImage.Source = "PinProfileAvatar.png";
            }
            else
            {
                PageHelper.LoadProfileImages(ProfileImage, Helpers.Environments.ProfileImage, 80, 80);
            }

            if (Preferences.ContainsKey("LastLoginBackgroundImage"))
            {
                LocalBackgroundImage.Source = Preferences.Get("LastLoginBackgroundImage", null);
            }
            else
            {
                LocalBackgroundImage.Source = "bg_login.jpg";
            }

            base.OnAppearing();

            // The count is stored as a string, so it is read with a "0" default and converted;
            // with no key the count starts at 0.
            var loginPopupShowCount = Preferences.ContainsKey("LoginPopupShownCount") ? Convert.ToInt32(Preferences.Get("LoginPopupShownCount", "0")) : 0;

            // The popup is shown only while fewer than two automatic showings are recorded: a
            // count of 0 is stored as "1", 1 as "2", and from 2 on it never appears by itself. It
            // is also skipped while either error message is set.
            if (!_isShowHelp && loginPopupShowCount < 2 && string.IsNullOrEmpty(Constants.ErrorIncorrectPin) && string.IsNullOrEmpty(Constants.ErrorLoginFail))
            {
                Preferences.Set("LoginPopupShownCount", (loginPopupShowCount + 1).ToString());
                Navigation.PushPopupAsync(new LoginPopup());
            }

            // Clearing the flag here means a help-button press suppresses the automatic popup for
            // one appearance only.
            _isShowHelp = false;
        }

        bool _isShowHelp = false;

        void ContactButton_Clicked(object sender, EventArgs e)
        {
            BaseFormsControls.SetHeaderPage("Menu", "LoginResources");
            ServerBackgroundImage.Source = PageHelper.GetFullPathImage(Preferences.Get("LastLoginBackgroundImage", null));
            Helpers.Environments.IsSelectedFromMenu = true;
            var btnSender = sender as StackLayout;
            // ClassId is taken only when the sender is a StackLayout; otherwise null is stored.
            Helpers.Environments.CurrentButton = btnSender?.ClassId;
            Navigation.PushModalAsync(new ContactPage());
        }

        void HelpsButton_Clicked(object sender, EventArgs e)
        {
            // Marks that help was opened by hand, so the next OnAppearing does not open a second
            // popup.
            _isShowHelp = true;
            Navigation.PushPopupAsync(new LoginPopup());
        }

        void LanguageButton_Clicked(object sender, EventArgs e)
        {
            PageHelper.NavigateToLanguagePopup(Environments.CurrentButton);
        }

        void LocationButton_Clicked(object sender, EventArgs e)
        {
            PageHelper.NavigateToLocationPage();
        }

        void PrivilegesButton_Clicked(object sender, EventArgs e)
        {
            PageHelper.NavigateToPrivilegesPage();
        }

        void FxRatesButton_Clicked(object sender, EventArgs e)
        {
            PageHelper.NavigateToPdConvertCurrencyPage();
        }

        async void LoginByTempPINButton_Clicked(object sender, EventArgs e)
        {
            BaseFormsControls.SetHeaderPage("LoginByTempPINPage", "LoginResources");
            ServerBackgroundImage.Source = PageHelper.GetFullPathImage(Preferences.Get("LastLoginBackgroundImage", null));
            await Navigation.PushModalAsync(new ValidateTempPINPage());
        }

        async void LoginViaPINButton_Clicked(object sender, EventArgs e)
        {
            BaseFormsControls.SetHeaderPage("LoginViaPINPage", "LoginResources");
            ServerBackgroundImage.Source = PageHelper.GetFullPathImage(Preferences.Get("LastLoginBackgroundImage", null));
            await Navigation.PushModalAsync(new EnterPINCodePage());
        }
    }
}
