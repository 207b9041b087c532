/*
 * Shows how-to content for opening an account in a full-screen web view with no navigation bar.
 * The first time the page appears, it fetches the content entry for id "52" in the current
 * language on a background task, and a spinner stays on during the fetch. The path for the chosen
 * language is resolved to a full URL and loaded into the view. Failures show an error dialog, and
 * the hardware back button is swallowed.
 */
using BrasaRex.SAL;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingOpenAccountHowToPage : ContentPage
    {
        /// <summary>
        /// _dataLoaded becomes true only after a successful fetch, so an error lets the next
        /// appearance try again.
        /// </summary>
        private bool _isActivityIndicatorRunning, _dataLoaded;
        public bool IsActivityIndicatorRunning
        {
            get
            {
                return _isActivityIndicatorRunning;
            }
            set
            {
                _isActivityIndicatorRunning = value;
                // Raises the change notice so anything bound to this property, such as the
                // spinner, updates.
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }

        public NDIDExistingOpenAccountHowToPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(!_dataLoaded)
            {
                // The fetch runs off the UI thread, and each UI change is marshalled back with
                // BeginInvokeOnMainThread.
                Task.Run(async () => {
                    // Load data from web service
                    Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = true);

                    DTO.WebContentEntity result = await PrinoMex.Current.Connection.GetContentTermAndCond("52", PrinoMex.Current.Language);
                    Device.BeginInvokeOnMainThread(async () => {
                        IsActivityIndicatorRunning = false;
                        // On error the dialog is shown and _dataLoaded stays false.
                        if (result.IsError())
                        {
                            await Services.ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else
                        {
                            string htmlPath;
                            // Only "th" picks the Thai path, and every other language falls back
                            // to the English one.
                            if (PrinoMex.Current.Language == "th")
                                htmlPath = result.HTMLPathTH;
                            else
                                htmlPath = result.HTMLPathEN;
                            if (htmlPath != null)
                            {
                                // A leading "~" marks a server-relative path. For example,
                                // "~/howto.html" becomes ServerUrl + NDIDServicePath +
                                // "/howto.html".
                                if (htmlPath.StartsWith("~", StringComparison.InvariantCulture))
                                {
                                    htmlPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + htmlPath.Substring(1);
                                }
                                WebView.Source = htmlPath;
                            }
                            // Set even when htmlPath is null, so an empty result does not trigger
                            // another fetch.
                            _dataLoaded = true;
                        }
                    });
                    return;
                });

            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page is not popped by the
        /// hardware button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
