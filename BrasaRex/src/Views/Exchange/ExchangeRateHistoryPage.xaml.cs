/*
 * Shows the buy and sell exchange rate history of one currency over a date range, by default the
 * last 30 days. The page is its own binding context, and its properties raise change notifications
 * so the XAML follows them. RefreshContents loads the data when the page first appears with an
 * empty list, on pull-to-refresh, and when a DateFilterPage, opened modally by FilterTapped, sends
 * a "Filter" message. Each successful load replaces the list, formats each row's date and rates,
 * and takes the flag and country name from the first row.
 */
using Newtonsoft.Json;
using BrasaRex.Additionals;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.Exchange
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExchangeRateHistoryPage : ContentPage
    {
        private string _imagePath;
        private string _countryName;
        private bool _isIndicatorRunning;
        /// <summary>
        /// Set true only when a load fails while the list is empty; OnAppearing then stops loading
        /// automatically.
        /// </summary>
        private bool _isFXRateHistoryNoData;
        /// <summary>
        /// Set true at the end of every RefreshContents run, whether the load succeeded or failed.
        /// </summary>
        private bool _isPullToRefresh;
        private string _xRateDateString;
        private string _showingDate;

        public string CurrencyCode { get; set; }
        public ObservableCollection<ExchangeRateEntity> Contents { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double CountryNameFontSize { get; set; }
        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        public string CountryName
        {
            get { return _countryName; }
            set
            {
                _countryName = value;
                OnPropertyChanged("CountryName");
            }
        }

        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        public bool IsFXRateHistoryNoData
        {
            get { return _isFXRateHistoryNoData; }
            set
            {
                _isFXRateHistoryNoData = value;
                OnPropertyChanged("IsFXRateHistoryNoData");
            }
        }

        public bool IsPullToRefresh
        {
            get { return _isPullToRefresh; }
            set
            {
                _isPullToRefresh = value;
                OnPropertyChanged("IsPullToRefresh");
            }
        }

        public string XRateDateString
        {
            get { return _xRateDateString; }
            set
            {
                _xRateDateString = value;
                OnPropertyChanged("XRateDateString");
            }
        }

        public string ShowingDate
        {
            get { return _showingDate; }
            set
            {
                _showingDate = value;
                OnPropertyChanged("ShowingDate");
            }
        }

        private DateFilterModel Filter { get; set; }

        /// <summary>
        /// Read once when the page is created, so every RefreshContents call uses this same
        /// connection.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        //Constructor
        public ExchangeRateHistoryPage(string currencyCode)
        {
            // Screens 320 units wide or narrower get size 20 instead of 28. This property raises
            // no change notification, so it is set before BindingContext is assigned.
            if (DeviceInfo.Current.ScreenWidth <= 320)
            {
                CountryNameFontSize = 20;
            }
            else
            {
                CountryNameFontSize = 28;
            }

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            Contents = new ObservableCollection<ExchangeRateEntity>();
            // Default range: 30 days back from now, ending now.
            StartDate = DateTime.Now.AddDays(-30);
            EndDate = DateTime.Now;
            CurrencyCode = currencyCode;
            CreateShowingDate();

            BindingContext = this;

            this.Filter = new DateFilterModel();
            // The lambda's Filter parameter is the message payload, not the Filter property. The
            // indicator only shows when the payload's IsFilter is set, but the list reloads either
            // way.
            MessagingCenter.Subscribe<DateFilterPage, DateFilterModel>(this, "Filter", (sender, Filter) =>
            {
                this.StartDate = Filter.startDate;
                this.EndDate = Filter.endDate;
                CreateShowingDate();
                if (Filter.IsFilter)
                {
                    IsIndicatorRunning = true;
                }

                RefreshContents();

                MessagingCenter.Unsubscribe<DateFilterPage>(this, "Filter");
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Returning from the modal filter page also triggers OnAppearing. Because the list is
            // already filled, it does not reload here; the filter message handler does.
            if (this.Contents.Count == 0 && !IsFXRateHistoryNoData)
            {
                IsIndicatorRunning = true;
                RefreshContents();
            }
        }

        private void OnRefreshing(object sender, EventArgs args)
        {
            // RefreshContents ends the pull-to-refresh spinner once the list has changed.
            this.RefreshContents();
        }

        private async void FilterTapped(object sender, EventArgs args)
        {
            this.AnimateButtonTap(this.FilterButton);
            await this.Navigation.PushModalAsync(new DateFilterPage(StartDate, EndDate));
        }

        //Refresh page datasource
        private async void RefreshContents()
        {
            ExchangeRateList ExchangeRateHistoryDataSource = await connection.ListExchangeRateHistory(StartDate, EndDate, CurrencyCode);

            // The list is cleared only on success, so a failed refresh keeps earlier rows on
            // screen.
            if (!ExchangeRateHistoryDataSource.IsError())
            {
                Contents.Clear();
                foreach (ExchangeRateEntity entity in ExchangeRateHistoryDataSource.ExchangeRate)
                {
                    entity.XrateDateCustom = entity.XrateDate.ToDateTimeStringFormat();
                    // A zero rate shows as "UNQ.". Any other rate is rounded to two decimals, so
                    // 3.456 becomes "3.46".
                    if (entity.XrateBuy != 0)
                    {
                        entity.XRateBuyCustom = entity.XrateBuy.ToString("0.00");
                    } else
                    {
                        entity.XRateBuyCustom = "UNQ.";
                    }

                    if (entity.XrateSell != 0)
                    {
                        entity.XRateSellCustom = entity.XrateSell.ToString("0.00");
                    } else
                    {
                        entity.XRateSellCustom = "UNQ.";
                    }
                    Contents.Add(entity);
                }

                // If the result is empty, the flag and country name keep their earlier values.
                if (Contents != null && Contents.Count != 0)
                {
                    this.ImagePath = Contents[0].FlagImagePath;
                    this.CountryName = Contents[0].CountryName;
                }

                IsFXRateHistoryNoData = false;
            } else
            {
                await ErrorUtils.ShowErrorDialog(this, ExchangeRateHistoryDataSource);

                // The no-data state is only set when nothing was shown before.
                if (this.Contents.Count == 0)
                {
                    IsFXRateHistoryNoData = true;
                }
            }

            // Reached after both success and failure, so the indicator and the pull-to-refresh
            // spinner always stop.
            IsIndicatorRunning = false;
            IsPullToRefresh = true;
            listView.EndRefresh();
        }

        //Animate button tap
        private async void AnimateButtonTap(View v)
        {
            if (v == null)
                return;

            // Fades to 60% opacity and back, 300 ms each way. FilterTapped does not await this, so
            // the modal page opens while the button is still fading.
            await v.FadeTo(0.6, 300, null);
            await v.FadeTo(1, 300, null);
        }

        public void Selected(object sender, SelectedItemChangedEventArgs selected)
        {
            // Clearing the selection keeps the row from staying highlighted and lets the same row
            // fire a change again.
            this.listView.SelectedItem = null;
        }

        void CreateShowingDate()
        {
            // Each date shows a two-digit day and an abbreviated month, with no year.
            this.ShowingDate = LandingResources.fxrate_showing + " " + this.StartDate.ToString("dd MMM") + " - " + this.EndDate.ToString("dd MMM");
        }
    }
}
