/*
 * Code-behind for a page that binds a fresh view model on construction and wires three handlers
 * that push the next page, pop back, or show a popup.
 */
using System;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.ViewModels.DigitalLending.IFin;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinPersonalInfoPreviewPage : ContentPage
    {
        public IFinPersonalInfoPreviewPage()
        {
            InitializeComponent();
            // Set after InitializeComponent, so each page instance gets its own model for its XAML
            // bindings.
            BindingContext = new IFinPersonalInfoPreviewModel();
        }

        #region Event

        /// <summary>
        /// Pushes a new page onto the stack, so going back returns here.
        /// </summary>
        async void NextButton_Clicked(System.Object sender, System.EventArgs e) =>
            await Navigation.PushAsync(new IFinEmailPage());

        async void BackButton_Clicked(System.Object sender, System.EventArgs e) => await Navigation.PopAsync();

        /// <summary>
        /// Opens on the popup stack, not the page stack, with three localized strings.
        /// </summary>
        async void ClickHereButton_Tapped(System.Object sender, System.EventArgs e) =>
            await PopupNavigation.Instance.PushAsync(new SyrorelPopUpPage(Language.ifin_warning_title,
                Language.ifinpersonalinfopage1_betterconfirmprofilemessage,
                Language.ifinpersonalinfopage1_betterconfirmprofilemessage_wearable));
        #endregion
    }
}
