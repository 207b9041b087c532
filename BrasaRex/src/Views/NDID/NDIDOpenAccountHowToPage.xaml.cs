/*
 * Shows a full-screen page without a navigation bar that fetches a web-content record once and
 * displays its HTML in the WebView. A background task picks the content identifier from the
 * NDIDAltTrustSource flag and calls the connection service. Spinner and UI updates are marshalled
 * back to the main thread. A failed fetch shows an error dialog and is retried on the next
 * appearance.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{

    public partial class NDIDOpenAccountHowToPage : ContentPage
    {

    private bool _isActivityIndicatorRunning;
    /// <summary>
    /// The setter raises a change notification so the bound activity indicator updates.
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

    /// <summary>
    /// Set only after a successful fetch, so an error leaves it false and the load repeats when the
    /// page reappears.
    /// </summary>
    private bool _dataLoaded;

    public NDIDOpenAccountHowToPage()
    {
        InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!_dataLoaded)
        {
            Task.Run(async () =>
            {
                // This runs on a pool thread. The property change that drives the spinner binding
                // is raised on the main thread.
                Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = true);

                var result = new WebContentEntity();
                // The flag only chooses which content identifier is requested; both branches use
                // the current language.
                if (PrinoMex.Current.NDIDAltTrustSource)
                {
                    result = await PrinoMex.Current.Connection.GetContentTermAndCond("52",PrinoMex.Current.Language);
                }
                else
                {
                    result = await PrinoMex.Current.Connection.GetContentTermAndCond("46",PrinoMex.Current.Language);
                }

                Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = false);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else
                    {
                        // Only "th" selects HTMLPathTH; any other language falls back to
                        // HTMLPathEN.
                        var path = PrinoMex.Current.Language == "th"
                                    ? result.HTMLPathTH
                                    : result.HTMLPathEN;

                        // A null path leaves the WebView unchanged, yet the load still counts as
                        // done.
                        if (path != null)
                        {
                            // A leading "~" marks a server-relative path, so "~/x.html" becomes
                            // ServerUrl + NDIDServicePath + "/x.html".
                            if (path.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                            {
                                path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + path.Substring(1);
                            }

                            WebView.Source = path;
                        }

                        _dataLoaded = true;
                    }
                });
            });
        }
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true consumes the hardware back press, so it never navigates away from this
        // page.
        return true;
    }
    }
}
