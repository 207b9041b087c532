/*
 * Shows a language-specific HTML explanation page in a web view and leads on to a
 * terms-and-conditions page. On first appearance it builds the page address from the connection's
 * server URL, its service path and a relative path picked by the current language. The done button
 * queues navigation to the terms page, and the back button pops this page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BrasaRex.Models;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.NDID;
using BrasaRex.Views.TermandConditions;
using BrasaRex.DTO;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPSuggestionPage : ContentPage
    {
        /// <summary>
        /// Set only after the web view's address is assigned, so later appearances of the same page
        /// instance do not reload it.
        /// </summary>
        bool _dataLoaded = false;

        bool _isActivityIndicatorRunning = false;
        /// <summary>
        /// Raises a change notification only when the value actually changes, so repeated
        /// assignments do not refresh bindings.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            set
            {
                if (_isActivityIndicatorRunning != value)
                {
                    _isActivityIndicatorRunning = value;
                    OnPropertyChanged(nameof(IsActivityIndicatorRunning));
                }
            }
            get => _isActivityIndicatorRunning;
        }

        public IDPSuggestionPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                Device.BeginInvokeOnMainThread(async () => {
                    string url = "";
                    // Only the exact code "th" selects the Thai page, and every other language
                    // value gets the English one.
                    if (PrinoMex.Current.Language == "th")
                        url = "/resource/Images/DalviroID/WhatIsNDID_TH.html";
                    else
                        url = "/resource/Images/DalviroID/WhatIsNDID_EN.html";
                    // The three parts are joined directly, so the separators between them must
                    // come from the stored values.
                    url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + url;
                    MyWebView.Uri = url;
                    _dataLoaded = true;
                });
                IsActivityIndicatorRunning = false;
            }
        }
        void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            IsActivityIndicatorRunning = false;
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the page's own buttons are the way
        /// to leave it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        void DoneButton_Clicked(object sender, EventArgs eventArgs)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var retPage = new TermIDP();
                var nextPage = new TermandConditionsPage(SubTypeTermandConditions.ConsentIDCardTermAndCon,
                    retPage, true, NDIDResources.openaccountterm_title, null,
                    TermandConditionsPage.NavigationBarMode.Close, false, true);
                await NavigationUtils.PushAndRemoveCurrentPage(this, nextPage);
            });
        }

        async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await Navigation.PopAsync();
        }

    }
}
