/*
 * Loads web content into a web view the first time the page appears, marking itself loaded only
 * after a successful fetch, and blocks the hardware back button. A background task fetches content
 * for key "44" in the current language, toggles a busy flag that bindings observe, then on the
 * main thread either shows an error dialog or picks the Thai or English HTML path and sets it as
 * the web view source.
 */
using Rg.Plugins.Popup.Extensions;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Utils;
using BrasaRex.Models;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDOpenAccountPrivilegesPage
    {
        private bool _isActivityIndicatorRunning = false;
        public bool IsActivityIndicatorRunning
        {
            get
            {
                return this._isActivityIndicatorRunning;
            }
            set
            {
                this._isActivityIndicatorRunning = value;
                // Raising the change notification lets bound views, such as a busy indicator,
                // follow the flag.
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public NDIDOpenAccountPrivilegesPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        private bool _dataLoaded = false;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is set only on success, so an error makes the fetch run again on the next
            // appearance.
            if (_dataLoaded == false)
            {
                Task.Run(async () =>
                {
                    Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = true);
                    WebContentEntity result = await PrinoMex.Current.Connection.GetContentTermAndCond("44", PrinoMex.Current.Language);

                    Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = false);

                    // Dialogs and the web view source must be touched on the main thread, so the
                    // work is posted there.
                    Device.BeginInvokeOnMainThread(async () => {
                        if (result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else
                        {
                            string htmlPath = null;

                            // Only "th" selects the Thai path; any other language falls back to
                            // English.
                            if (PrinoMex.Current.Language == "th")
                            {
                                htmlPath = result.KMAHTMLPathTH;
                            }
                            else
                            {
                                htmlPath = result.KMAHTMLPathEN;
                            }

                            if (htmlPath != null)
                            {
                                // A leading "~" marks a relative path, so "~/a.html" becomes
                                // ServerUrl + NDIDServicePath + "/a.html".
                                if (htmlPath.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                                {
                                    htmlPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + htmlPath.Substring(1);
                                }

                                this.WebView.Source = htmlPath;
                            }

                            // A null path leaves the web view unchanged but still counts as
                            // loaded.
                            this._dataLoaded = true;
                        }
                    });
                });
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page cannot be left that way.
            return true;
        }
    }
}
