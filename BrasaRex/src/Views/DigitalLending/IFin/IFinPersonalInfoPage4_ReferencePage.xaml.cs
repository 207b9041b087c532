/*
 * Sets up a lending-flow page for reference details, with its navigation bar hidden and a
 * CustomStatusBar built in code and placed into the STStatusBar container from the XAML. The back
 * button removes the page through NavigationUtils.PopPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DataAccess;
using BrasaRex.Services;
using BrasaRex.Helpers;
using BrasaRex.Class;
using Newtonsoft.Json;
using BrasaRex.Popup.VALNETIX_PrivacyPolicy;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPersonalInfoPage4_ReferencePage : ContentPage
    {
        BrasaRex.Views.Custom.CustomStatusBar StatusBar;

        public IFinPersonalInfoPage4_ReferencePage()
        {
            string[] stepName = { "", "" };
            StatusBar = new BrasaRex.Views.Custom.CustomStatusBar(4, stepName, 1, false);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Bindings in the XAML resolve against this page's own members.
            BindingContext = this;
            // STStatusBar is created by InitializeComponent, so this add has to come after that
            // call.
            STStatusBar.Children.Add(StatusBar);
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {

        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            // The pop is awaited here, but no caller waits on this async void event handler.
            await NavigationUtils.PopPage(this);
        }

        void OnTitleNameIndexChanged(object sender, object e)
        {

        }

        void OnRelationIndexChanged(object sender, object e)
        {

        }

        void OnNameLastnamdUnfocus(object sender, TextChangedEventArgs e)
        {

        }

        void OnPhoneUnfocus(object sender, TextChangedEventArgs e)
        {

        }
    }
}
