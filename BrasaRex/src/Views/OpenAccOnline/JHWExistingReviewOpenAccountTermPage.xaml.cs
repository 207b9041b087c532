/*
 * Shows a full-screen page that loads a web address into a web view and raises a busy flag while
 * it loads. Setting Uri starts loading and sets the flag, and WebView_Navigated clears it.
 * Addresses that begin with "~" are joined onto the current connection's server URL and service
 * path. The hardware back button is swallowed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingReviewOpenAccountTermPage : ContentPage
    {
        #region Var

        bool _isActivityIndicatorRunning;

        public bool IsActivityIndicatorRunning
        {
            get => _isActivityIndicatorRunning;
            set
            {
                _isActivityIndicatorRunning = value;
                // Raises the change notice so bound views follow the busy state.
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        #endregion
        public JHWExistingReviewOpenAccountTermPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page cannot be left this way.
            return true;
        }

        public string TitlePage
        {
            get => TitleName.Text.ToString();
            set
            {
                // Null or empty titles are ignored, keeping the previous text.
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
                if (value != null) {
                    // For "~/terms", only the tilde is dropped, giving ServerUrl + NDIDServicePath
                    // + "/terms".
                    if (value.StartsWith("~", StringComparison.OrdinalIgnoreCase)) {
                        value = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + value.Substring(1);
                    }
                    webView.Uri = value;
                    // Sizes the web view to the device's screen width.
                    webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                }
            }
        }

        private void WebView_Navigated(object sender, EventArgs eventArgs)
        {
            // Runs when a navigation ends and clears the busy flag set by Uri.
            IsActivityIndicatorRunning = false;
        }
    }
}
