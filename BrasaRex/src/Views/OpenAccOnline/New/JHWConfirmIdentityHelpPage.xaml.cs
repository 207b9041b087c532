/*
 * Shows a help page in a web view, loading it once when the page first appears and keeping an
 * activity indicator on until the web view reports navigation. The constructor flag chooses
 * between two help sets, and the current language chooses Thai or English within that set.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using BrasaRex.SAL;


namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JHWConfirmIdentityHelpPage : ContentPage
    {

        /// <summary>
        /// Raises change notification so a bound indicator follows it; set true before loading and
        /// false after navigation.
        /// </summary>
        public bool IsActivityIndicatorRunning 
        { 
            get { return _isActivityIndicatorRunning; } 
            set 
            { 
                _isActivityIndicatorRunning = value; 
                OnPropertyChanged("IsActivityIndicatorRunning"); 
            } 
        }

        private bool _isALTTS = false;
        private string thaiVans = "ThaiVans";
        private string counterService = "7-11";


        public JHWConfirmIdentityHelpPage(bool isALTTS = false)
        {
            _isALTTS = isALTTS;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Guarded so that coming back to this page does not reload the help.
            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                var helpPath = "";
                if (!_isALTTS)
                {
                    // Any language other than "th" gets the English file.
                    helpPath = PrinoMex.Current.Language == "th" ? "/resource/Images/Help/Help_NDID_TH.html" : "/resource/Images/Help/Help_NDID_EN.html";
                }
                else
                {
                    helpPath = PrinoMex.Current.Language == "th" ? "/resource/Images/Help/Help_ALTTS_TH.html" : "/resource/Images/Help/Help_ALTTS_EN.html";
                }
                // The help path begins with "/" and is appended directly after the service path.
                var serverUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + helpPath;
                MyWebView.Uri = serverUrl;
                _dataLoaded = true;
            }
        }


        private bool _dataLoaded;
        private bool _isActivityIndicatorRunning;


        /// <summary>
        /// Hides the indicator whenever navigation ends.
        /// </summary>
        private void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            IsActivityIndicatorRunning = false;
        }
    }
}
