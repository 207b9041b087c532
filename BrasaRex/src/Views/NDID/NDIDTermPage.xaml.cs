/*
 * Shows a terms-and-conditions page. On its first appearance it fetches the term content for the
 * given subtype and language, picks the Thai or English HTML path by the current app language, and
 * loads that path into the web view. The activity indicator is on while the request runs, and is
 * cleared when the reply arrives and again when the web view finishes navigating. The hardware
 * back button is swallowed, so the page can only be left through the Back button handler.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDTermPage : ContentPage
    {
        private bool _isActivityIndicatorRunning;
        /// <summary>
        /// Set only after a reply without error, so after an error the next appearance tries the
        /// fetch again.
        /// </summary>
        private bool _dataLoaded;
        private string _subtype;
        private string _termLang;

        /// <summary>
        /// Raises a change notification so bindings to the indicator refresh.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public NDIDTermPage(DTO.SubTypeTermandConditions subtype, string termLang)
        {
            _subtype = subtype.GetHashCode().ToString();
            _termLang = termLang;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (!_dataLoaded)
                {
                    // Runs the request off the UI thread; every UI update is sent back with
                    // BeginInvokeOnMainThread.
                    Task.Run(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = true);

                        var result = await SAL.PrinoMex.Current.Connection.GetContentTermAndCond(_subtype, _termLang);

                        Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = false);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsError())
                            {
                                await Services.ErrorUtils.ShowErrorDialog(this, result);
                            }
                            else
                            {
                                // Any app language other than "th" falls back to the English path.
                                var url = SAL.PrinoMex.Current.Language == "th"
                                    ? result.HTMLPathTH
                                    : result.HTMLPathEN;
                                // A null path leaves the web view unchanged but still marks the
                                // data as loaded.
                                if (url != null)
                                {
                                    // A leading "~" marks a server-relative path, e.g. "~/t.html"
                                    // becomes ServerUrl + NDIDServicePath + "/t.html".
                                    if (url.StartsWith("~", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        url = SAL.PrinoMex.Current.Connection.ServerUrl +
                                              SAL.PrinoMex.Current.Connection.NDIDServicePath +
                                              url.Substring(1);
                                    }

                                    MyWebView.Uri = url;
                                }

                                _dataLoaded = true;
                            }
                        });
                    });
                }
            }
            catch (Exception) { }
        }

        private async void Back_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void MyWebView_Navigated(object sender, EventArgs e)
        {
            // Hides the indicator once the web view has loaded the page.
            IsActivityIndicatorRunning = false;
        }
    }
}
