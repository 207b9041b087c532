/*
 * Loads a help page into a web view for identity confirmation, picking one of four HTML documents
 * by the ALTTS flag and the current language, then prefixing the connection's server URL and
 * service path. Loading happens only on the first appearance, and a busy indicator, bound through
 * the page acting as its own binding context, stays on until the web view's navigated handler
 * clears it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmIdentityHelpPage : ContentPage
    {
        /// <summary>
        /// Chooses the ALTTS help documents over the NDID ones; set only in the constructor.
        /// </summary>
        private bool _isALTTS;
        /// <summary>
        /// Keeps later appearances, such as returning to this page, from reloading the web view.
        /// </summary>
        private bool _dataLoaded = false;
        private string thaiVans = "ThaiVans";
        private string counterService = "7-11";
        private bool _isActivityIndicatorRunning = false;
        public bool IsActivityIndicatorRunning
        {
            get { return this._isActivityIndicatorRunning; }
            set
            {
                this._isActivityIndicatorRunning = value;
                // Notifies bindings so the indicator in the page's views shows or hides.
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }
        public NDIDConfirmIdentityHelpPage(bool isALTTS = false)
        {
            _isALTTS = isALTTS;
            InitializeComponent();
            // The page binds to itself so its XAML can reach IsActivityIndicatorRunning.
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                string source = "";

                if (!_isALTTS)
                {
                    // Any language other than "th" falls back to the English document.
                    source = PrinoMex.Current.Language == "th" ? "/resource/Images/Help/Help_NDID_TH.html" : "/resource/Images/Help/Help_NDID_EN.html";
                }
                else
                {
                    source = PrinoMex.Current.Language == "th" ? "/resource/Images/Help/Help_ALTTS_TH.html" : "/resource/Images/Help/Help_ALTTS_EN.html";
                }
                source = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + source;

                MyWebView.Uri = source;
                _dataLoaded = true;
            }
        }

        /// <summary>
        /// Turns off the busy indicator set in OnAppearing once the web view reports navigation.
        /// </summary>
        private void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            IsActivityIndicatorRunning = false;
        }
    }
}
