/*
 * Shows an uplift suggestion web page full screen, with no navigation bar, and loads it once on
 * first appearance. The URL joins the connection's server URL, its NDID service path and a Thai or
 * English resource path chosen by the current language. The hardware back button is swallowed, so
 * the Done button is the way out.
 */
using BrasaRex.Services;
using BrasaRex.Views.NDID.IDP.RequestId;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class IDPUpliftSuggestionPage : ContentPage
    {
        /// <summary>
        /// Set inside the queued callback, so the web view URL is assigned only on the first
        /// appearance, not each time the page reappears.
        /// </summary>
        private bool _dataLoaded = false;
        private bool _isActivityIndicatorRunning;
        private double _setHeightRequest;

        public bool IsActivityIndicatorRunning
        {
            get => _isActivityIndicatorRunning;
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public double SetHeightRequest
        {
            get => _setHeightRequest;
            set
            {
                _setHeightRequest = value;
                OnPropertyChanged(nameof(SetHeightRequest));
            }
        }

        public IDPUpliftSuggestionPage()
        {
            // Writes the field directly, raising no change notification, because this runs before
            // InitializeComponent; iOS gets 30, other platforms 0.
            _setHeightRequest = Device.RuntimePlatform == "iOS" ? 30 : 0;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    string link = "";
                    // Any language other than "th" falls back to the English page.
                    if (SAL.PrinoMex.Current.Language == "th")
                    {
                        link = "/resource/Images/DalviroID/Uplift_TH.html";
                    }
                    else
                    {
                        link = "/resource/Images/DalviroID/Uplift_EN.html";
                    }

                    // Plain string concatenation adds no separators, so the service path must join
                    // cleanly with the leading "/" of the resource path.
                    link = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.NDIDServicePath + link;
                    MyWebView.Uri = link;
                    _dataLoaded = true;
                });
                IsActivityIndicatorRunning = false;
            }
        }

        private void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            IsActivityIndicatorRunning = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so it does not pop this page.
            return true;
        }

        void DoneButton_Clicked(object sender, EventArgs eventArgs)
        {
            NDIDUtils.ResetLanguage(this);
            IDPUtils.ClearIDPData();
            NavigationUtils.GoToOverviewPage();
        }
    }
}
