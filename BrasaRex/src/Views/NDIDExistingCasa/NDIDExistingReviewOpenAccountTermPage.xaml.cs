/*
 * Shows a web page full-screen, with no navigation bar, under a settable title, plus a bindable
 * busy flag. Setting Uri raises the flag, turns a leading "~" into a server path and loads the
 * address into the WebView. WebView_Navigated lowers the flag once loading ends. The hardware back
 * button is ignored.
 */
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingReviewOpenAccountTermPage : ContentPage
    {
        bool _isActivityIndicatorRunning;

        public bool IsActivityIndicatorRunning
        {
            get
            {
                return _isActivityIndicatorRunning;
            }
            set
            {
                _isActivityIndicatorRunning = value;
                // Raises the change so anything bound to this property, such as a loading
                // indicator, updates.
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public NDIDExistingReviewOpenAccountTermPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press.
            return true;
        }

        public string TitlePage
        {
            get
            {
                return TitleName.Text;
            }
            set
            {
                // A null or empty value keeps the current title.
                if (!string.IsNullOrEmpty(value))
                {
                    TitleName.Text = value;
                }
            }
        }

        public string Uri
        {
            set
            {
                IsActivityIndicatorRunning = true;
                if (value != null)
                {
                    if (value.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                    {
                        // For example "~terms" becomes ServerUrl + NDIDServicePath + "terms",
                        // since Substring(1) drops the tilde.
                        value = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + value.Substring(1);
                    }

                    webView.Uri = value;
                    // Matches the view's width to the device screen.
                    webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                }
            }
        }

        void WebView_Navigated(object sender, EventArgs eventArgs)
        {
            // Runs when navigation ends, clearing the flag raised by the Uri setter.
            IsActivityIndicatorRunning = false;
        }
    }
}
