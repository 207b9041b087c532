/*
 * Shows a list of exchange rates fetched over the page's connection and formats each row for
 * display. Each row opens either a calculator or a history page. Loading starts on a background
 * task, from OnAppearing or the pull-to-refresh handler. RefreshContents awaits the network call
 * there, hands all collection and flag updates to the UI thread, and signals completion back
 * through a TaskCompletionSource. The "UNQ." marker written during refresh is what OnSelection
 * checks before it opens the calculator.
 */
using BrasaRex.Constants;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Styles;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Exchange
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExchangeRatePage : ContentPage
    {

        #region -- Private Field --

        private bool _isIndicatorRunning;
        private bool _isFXRateNoData;
        private bool _isPullToRefresh;

        private DateTime _lastUpdatedDateTime;

        private string _lastUpdatedDatetimeString;
        #endregion

        #region -- Public Properties --

        /// <summary>
        /// RefreshContents replaces this collection instead of editing it, so that method raises
        /// the change notification itself.
        /// </summary>
        public ObservableCollection<ExchangeRateEntity> Contents { get; set; }

        /// <summary>
        /// The flag and timestamp setters raise a change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool IsIndicatorRunning
        {
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
            get
            {
                return _isIndicatorRunning;
            }
        }

        public bool IsFXRateNoData
        {
            get
            {
                return _isFXRateNoData;
            }
            set
            {
                _isFXRateNoData = value;
                OnPropertyChanged(nameof(IsFXRateNoData));
            }
        }

        public bool IsPullToRefresh
        {
            get
            {
                return _isPullToRefresh;
            }
            set
            {
                _isPullToRefresh = value;
                OnPropertyChanged(nameof(IsPullToRefresh));
            }
        }


        public DateTime LastUpdatedDateTime
        {
            get
            {
                return _lastUpdatedDateTime;
            }

            set
            {
                _lastUpdatedDateTime = value;
                OnPropertyChanged(nameof(LastUpdatedDateTime));
            }
        }

        public string LastUpdatedDatetimeString
        {
            get
            {
                return _lastUpdatedDatetimeString;
            }

            set
            {
                _lastUpdatedDatetimeString = value;
                OnPropertyChanged(nameof(LastUpdatedDatetimeString));
            }
        }

        #endregion

        #region -- Private attribute --

        /// <summary>
        /// Read once from PrinoMex.Current when the page is constructed, and every refresh uses
        /// this same connection.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        #endregion

        #region -- Constructor --

        public ExchangeRatePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Contents = new ObservableCollection<ExchangeRateEntity>();
            // Binding to the page itself lets the XAML reach Contents and the flags, and Contents
            // is created first so the list never binds to null.
            BindingContext = this;
        }

        #endregion

        #region -- Override helper --

        protected override void OnAppearing()
        {
            base.OnAppearing();
            listView.SelectedItem = null;
            // A load starts only when nothing is shown and the last load did not fail on an empty
            // list; after such a failure, reappearing does not retry and only a pull-to-refresh
            // reloads.
            if (Contents.Count == 0 && IsFXRateNoData == false)
            {
                LastUpdatedDatetimeString = "N/A";
                IsIndicatorRunning = true; // only on the first time
                // OnAppearing returns without waiting for the fetch.
                Task.Run(async () =>
                {
                    await RefreshContents();
                });
            }
            PrinoMex.Current.SendAnalyticsScreen("Exchange Rate");
            PrinoMex.Current.FirePageView("FxRateLanding", "FxRate", new[] { "FxRate" });
        }
        #endregion
        #region -- Private helper --

        async Task RefreshContents()
        {
            var response = await connection.ListExchangeRateLastChange();
            // Completed at the end of the UI-thread block, so callers awaiting this method resume
            // only after rows and flags are updated; without it OnRefreshing would end the spinner
            // before the list changed.
            var done = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Adds a fixed one-second pause before any result is shown, on success or failure.
                await Task.Delay(1000);
                if (!response.IsError())
                {
                    Contents.Clear();
                    IsPullToRefresh = false;
                    var screenWidth = DeviceInfo.Current.ScreenWidth;
                    foreach (ExchangeRateEntity item in response.ExchangeRate)
                    {
                        // A zero rate is shown as "UNQ." and any other rate is kept to two
                        // decimals, for example 36.4567 becomes "36.46".
                        if (item.XrateBuy != decimal.Zero)
                        {
                            item.XRateBuyCustom = item.XrateBuy.ToString("0.00");
                        }
                        else
                        {
                            item.XRateBuyCustom = "UNQ.";
                        }
                        if (item.XrateSell != decimal.Zero)
                        {
                            item.XRateSellCustom = item.XrateSell.ToString("0.00");
                        }
                        else
                        {
                            item.XRateSellCustom = "UNQ.";
                        }
                        // A width of 320 gives sizes 14 and 14, while 375 gives 17 for the
                        // currency detail and 16 for the numbers.
                        if (screenWidth <= 320)
                        {
                            item.CurrencyDetailFontSize = 14;
                            item.BuySellNumberFontSize = 14;
                        }
                        else
                        {
                            item.CurrencyDetailFontSize = 17;
                            item.BuySellNumberFontSize = 16;
                        }
                    }
                    // A new collection is assigned, so the view learns of it only through the
                    // notification below.
                    this.Contents = new ObservableCollection<ExchangeRateEntity>(response.ExchangeRate);
                    if (Contents != null && Contents.Count > 0)
                    {
                        // The timestamp comes from the last row in response order, not from the
                        // latest date across rows.
                        this.LastUpdatedDateTime = Contents.Last().XrateDate;
                        this.LastUpdatedDatetimeString = LastUpdatedDateTime.ToDateTimeStringFormat(false, false, 0, false);
                    }
                    OnPropertyChanged(nameof(Contents));
                    IsFXRateNoData = false;
                }
                else
                {
                    // On failure the rows already shown are kept, and the no-data state is set
                    // only when nothing was ever loaded.
                    await ErrorUtils.ShowErrorDialog(this, response);
                    if (Contents.Count == 0)
                    {
                        IsFXRateNoData = true;
                    }
                }
                // Runs after both outcomes, so the first-load indicator stops and IsPullToRefresh
                // becomes true even after an error.
                this.IsIndicatorRunning = false;
                IsPullToRefresh = true;
                done.SetResult(true);
            });
            await done.Task;
        }

        async void OnSelection(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                ExchangeRateEntity item = (ExchangeRateEntity)e.Item;
                // If either rate holds the zero marker, the calculator is not opened; the
                // selection is cleared and a message is shown instead.
                if (item.XRateBuyCustom == "UNQ." || item.XRateSellCustom == "UNQ.")
                {
                    listView.SelectedItem = null;
                    await DisplayAlert(null, BrasaRex.Resources.LandingResources.fx_rate_sorry_can_not_calculate, "OK");
                    return;
                }
                await Navigation.PushAsync(new ExchangeRateCalculatorPage(item));
            }
        }

        void OnRefreshing(object sender, EventArgs args)
        {
            // Reloads on a background task like the first load, but without setting
            // IsIndicatorRunning.
            Task.Run(async () =>
            {
                await RefreshContents();
                // RefreshContents returns once the rows are replaced; the spinner is ended on the
                // UI thread.
                Device.BeginInvokeOnMainThread(() => listView.EndRefresh());
            });
        }

        async void AnimateButtonTap(View v)
        {
            if (v == null)
            {
                return;
            }
            // Two 100 ms fades, to 60% opacity and back, take about 200 ms in all.
            await v.FadeTo(0.6, 100);
            await v.FadeTo(1.0, 100);
        }

        private async void infoIconTapped(object sender, EventArgs args)
        {
            // Depends on the XAML layout: the tapped StackLayout must sit in a Grid whose second
            // child is the currency Label, and that label's text goes to the history page.
            // Otherwise a cast yields null or the index is out of range, and the handler throws.
            var currencyDetail = ((sender as StackLayout).Parent as Grid).Children[1] as Label;
            await Navigation.PushAsync(new ExchangeRateHistoryPage(currencyDetail.Text));
        }
        #endregion
    }
}
