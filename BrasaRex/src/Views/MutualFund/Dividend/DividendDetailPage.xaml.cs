/*
 * Shows the dividend payments of one fund for one year, fetched from the service for the account
 * and fund in the entity given to the constructor. The constructor fills the year picker with the
 * current year and the nine before it, using Buddhist-era years when the language is Thai. Picking
 * a year, or getting one back from the modal period page, sets Year and calls Loading. Loading
 * turns Year into a Gregorian year for Thai, requests the dividend list, and rebuilds MainLayout
 * in code: a header, then a date line and five label/value rows per payment. An empty list shows
 * ShowNull instead, and errors go to a dialog.
 */
using BrasaRex.Resources;
using BrasaRex.Model;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.MutualFund.Dividend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DividendDetailPage : ContentPage, IViewModelCallback
    {
        /// <summary>
        /// Last service response. Its items are rewritten while rendering (PaymentDate reformatted,
        /// BankAccount trimmed or set to "N/A"), so afterwards it holds display values, not raw
        /// ones.
        /// </summary>
        RSPDividendList _cachedResult;
        /// <summary>
        /// Supplies MFAccountNo and FundCode for every dividend request.
        /// </summary>
        RSPDividendEntity _entity;
        bool loaded;
        bool _isIndicatorRunning;
        string _year;

        /// <summary>
        /// Raises a change so bindings on the page update. It can hold a Buddhist-era year from the
        /// picker, and Loading overwrites it with the Gregorian year when the language is Thai.
        /// </summary>
        public string Year
        {
            get { return _year; }
            set
            {
                _year = value;
                OnPropertyChanged(nameof(Year));
            }
        }
        /// <summary>
        /// Only the PaymentDate parse uses this; the decimal.Parse calls below use the current
        /// culture.
        /// </summary>
        IFormatProvider theCultureInfo = CultureInfo.InvariantCulture;
        Color _colorbd;
        /// <summary>
        /// Bindable because the page is its own binding context.
        /// </summary>
        public Color colorbd { get => _colorbd; set { _colorbd = value; OnPropertyChanged(nameof(colorbd)); } }


        /// <summary>
        /// Last year chosen, parsed from the picker item or from the callback data.
        /// </summary>
        int _selectedYear;
        /// <summary>
        /// Passed to PeriodDateViewModel, and set to true before each push.
        /// </summary>
        private bool _dividend;
        /// <summary>
        /// InitializeComponent must run before PeriodYearData, which reaches the SelectPeriodYear
        /// control. The constructor loads no dividends; the first load happens when a year is
        /// chosen.
        /// </summary>
        public DividendDetailPage(RSPDividendEntity entity, string year)
        {
            _year = year;
            _entity = entity;
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            this.BindingContext = this;
            PeriodYearData();
            colorbd = Color.FromRgb(238, 238, 238);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// All the work is queued with BeginInvokeOnMainThread, so the returned task finishes as
        /// soon as it is queued, before the fetch and the rendering; awaiting it does not wait for
        /// the data.
        /// </summary>
        private async Task Loading()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                try
                {

                // With Thai, a Buddhist-era year becomes Gregorian, e.g. 2573 - 543 = 2030; other
                // languages pass Year unchanged. Because Year is overwritten, each caller sets
                // Year from the selection right before calling.
                Year = PrinoMex.Current.Language == "th" ? (Convert.ToInt32(Year) - 543).ToString() : Year;
                _cachedResult = await PrinoMex.Current.Connection.GetRSPDividendInfo(_entity.MFAccountNo, _entity.FundCode.Trim(), Year);
                // Cleared before adding so a repeated load replaces the previous content instead
                // of stacking on it.
                MainLayout.Children.Clear();
                // The non-empty check guarantees that the FirstOrDefault calls in the header
                // return an item.
                if (_cachedResult.RSPDividend.Count() != 0)
                {
                    var headerContainer = new StackLayout
                    {
                        BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"],
                        Margin = new Thickness(0, 0, 0, 0),
                        Padding = new Thickness(20, 10),
                        Spacing = 0
                    };
                    var textadd = new StackLayout
                    {
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.Fill,
                        Children =
                        {
                            new Label
                            {
                                // Only the first item's code and name appear in the header,
                                // whatever the other items hold.
                                Text = _cachedResult.RSPDividend.FirstOrDefault().FundCode,
                                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                            },
                        new Label
                        {
                            Text = _cachedResult.RSPDividend.FirstOrDefault().FundName,
                            Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                            LineBreakMode = LineBreakMode.WordWrap,
                        }
                        }

                    };
                    headerContainer.Children.Add(textadd);
                    MainLayout.Children.Add(headerContainer);

                    foreach (var item in _cachedResult.RSPDividend)
                    {
                        // Date line for one payment; its -12 bottom margin pulls the detail block
                        // 12 units up toward it.
                        AbsoluteLayout infReferenceNo = new AbsoluteLayout
                        {
                            HeightRequest = 40,
                            Margin = new Thickness(20, 12, 0, -12),
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };
                        FormattedString formattedString = new FormattedString();
                        formattedString.Spans.Add(new Span { Text = MutualFundResources.Dividend_PaymentDate + " : ", Style = (Style)Application.Current.Resources["Style-Label-SubBody"], FontAttributes = FontAttributes.Bold, TextColor = Color.FromRgb(153, 153, 153) });
                        DateTime dateTimePayment;
                        // theCultureInfo is the invariant culture, so the parse uses the Gregorian calendar.
                        // If PaymentDate is not in yyyyMMdd form it is shown as received. The item
                        // is rewritten in place, so the cached list holds the formatted date
                        // afterwards.
                        if (DateTime.TryParseExact(item.PaymentDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out dateTimePayment))
                        {
                            item.PaymentDate = dateTimePayment.ToDateStringFormat(0, false);
                        }

                        formattedString.Spans.Add(new Span { Text = item.PaymentDate, FontAttributes = FontAttributes.Bold, Style = (Style)Application.Current.Resources["Style-Label-SubBody"] });
                        infReferenceNo.Children.Add(new Label { FormattedText = formattedString });

                        // Rows sit at y 15, 40, 65, 90 and 115, 25 apart inside a height of 145.
                        // Each label is at x 0 and each value at proportional x 1 (the right
                        // edge); both are 60% wide, and height -1 lets them size themselves.
                        AbsoluteLayout absoluteLayout = new AbsoluteLayout { HeightRequest = 145 };
                        var cout = 15;
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = MutualFundResources.Dividend_Unit,
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-SubBody"],
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Margin = new Thickness(20, 0, 0, 0)
                        }, new Rectangle(0, cout, 0.6, -1), AbsoluteLayoutFlags.WidthProportional);
                        // N4 shows four decimals, e.g. "0.25" becomes "0.2500". If a value fails
                        // to parse, the exception goes to the catch and ends rendering, leaving
                        // whatever was already added to MainLayout.
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = String.Format("{0:N4}", decimal.Parse(item.DividendRate)),
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-FundDisplayName"],
                            TextColor = (Color)Application.Current.Resources["BlackColor"],
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Margin = new Thickness(0, 0, 20, 0)
                        }, new Rectangle(1, cout, 0.6, -1), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

                        cout = 40;
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = MutualFundResources.Amount_Before_Tax,
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-SubBody"],
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Margin = new Thickness(20, 0, 0, 0)
                        }, new Rectangle(0, cout, 0.6, -1), AbsoluteLayoutFlags.WidthProportional);
                        // N2 shows two decimals with group separators, e.g. "1234.5" becomes
                        // "1,234.50" in an English culture.
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = String.Format("{0:N2}", decimal.Parse(item.DividendAmount)),
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-FundDisplayName"],
                            TextColor = (Color)Application.Current.Resources["BlackColor"],
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Margin = new Thickness(0, 0, 20, 0)
                        }, new Rectangle(1, cout, 0.6, -1), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

                        cout = 65;
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = MutualFundResources.Tax,
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-SubBody"],
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Margin = new Thickness(20, 0, 0, 0)
                        }, new Rectangle(0, cout, 0.6, -1), AbsoluteLayoutFlags.WidthProportional);
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = String.Format("{0:N2}", decimal.Parse(item.WitholdingTax)),
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-FundDisplayName"],
                            TextColor = (Color)Application.Current.Resources["BlackColor"],
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Margin = new Thickness(0, 0, 20, 0)
                        }, new Rectangle(1, cout, 0.6, -1), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

                        cout = 90;
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = MutualFundResources.Net_Amount,
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-SubBody"],
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Margin = new Thickness(20, 0, 0, 0)
                        }, new Rectangle(0, cout, 0.6, -1), AbsoluteLayoutFlags.WidthProportional);
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = String.Format("{0:N2}", decimal.Parse(item.DividendAmountNet)),
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-FundDisplayName"],
                            TextColor = (Color)Application.Current.Resources["BlackColor"],
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Margin = new Thickness(0, 0, 20, 0)
                        }, new Rectangle(1, cout, 0.6, -1), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

                        cout = 115;
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = MutualFundResources.Trans_to,
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-SubBody"],
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Margin = new Thickness(20, 0, 0, 0)
                        }, new Rectangle(0, cout, 0.6, -1), AbsoluteLayoutFlags.WidthProportional);


                        // The account is shown only when PaymentType is "1", the trimmed BankCode
                        // is "025" and BankAccount is neither null nor empty; every other case
                        // shows "N/A".
                        if (item.PaymentType == "1" && item.BankCode.Trim() == "025" && item.BankAccount != null && item.BankAccount != "")
                        {
                            item.BankAccount = item.BankAccount.Trim();
                        }
                        else
                        {
                            item.BankAccount = "N/A";
                        }

                        // Masking applies to "N/A" as well as to a real account number.
                        absoluteLayout.Children.Add(new Label
                        {
                            Text = AccountUtils.GetTypeMaskAccount(item.BankAccount),
                            Style = (Style)Application.Current.Resources["Style-Label-Wealth-FundDisplayName"],
                            TextColor = (Color)Application.Current.Resources["BlackColor"],
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Margin = new Thickness(0, 0, 20, 0)
                        }, new Rectangle(1, cout, 0.6, -1), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

                        MainLayout.Children.Add(infReferenceNo);
                        MainLayout.Children.Add(absoluteLayout);
                        // Hides the empty-state view once at least one payment has been rendered.
                        ShowNull.IsVisible = false;

                    }
                }
                else
                {
                    // The code is already on the main thread here; this queues one more
                    // main-thread call that shows the empty-state view.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        ShowNull.IsVisible = true;
                    });

                }
                // loaded is set and the waiting sign removed on both the empty and non-empty
                // paths. An exception from the service call or parsing skips loaded; the catch
                // removes the waiting sign and shows the error.
                loaded = true;
                }
                catch (Exception ex)
                {
                    // The waiting sign is removed here, and the return skips the removal after the
                    // try block.
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    return;
                }
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        /// <summary>
        /// Opens the modal period page with the current _year as an int and this page as Callback,
        /// so the choice comes back through DestViewModelCallback. After a Thai load, _year holds
        /// the Gregorian value.
        /// </summary>
        async Task PeriodLabel_Tapped(object sender, EventArgs eventArgs)
        {
            _dividend = true;
            PeriodDateViewModel periodDateViewModel = new PeriodDateViewModel(Convert.ToInt32(_year), _dividend) { Callback = this };
            await Navigation.PushModalAsync(new PeriodDatePage { BindingContext = periodDateViewModel });
        }
        /// <summary>
        /// Receives the chosen year, or null, from the period view model. The modal is popped in
        /// both cases without awaiting it. Null leaves the page unchanged; otherwise Year is set on
        /// the main thread and Loading runs.
        /// </summary>
        public void DestViewModelCallback(object data)
        {
            Navigation.PopModalAsync();
            if (data != null)
            {
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        _selectedYear = Convert.ToInt32(data);
                        Year = _selectedYear.ToString();
                        await Loading();

                    });

                }).ConfigureAwait(false);

            }

        }

        /// <summary>
        /// Item 0 is the current year, since PeriodYearData lists years newest first, so it shows
        /// the "this year" text; later items show the year itself. Any exception here is discarded,
        /// leaving the page as it was.
        /// </summary>
        void SelectPeriodYear_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 && e.SelectedItem != null)
                {
                    subscribeCurrentDate.Text = e.SelectedItem.ToString();

                }
                else if (e.SelectedIndex == 0)
                {
                    subscribeCurrentDate.Text = MutualFundResources.LTF_RMF_this_year;
                }
                _selectedYear = Convert.ToInt32(e.SelectedItem);

                Year = _selectedYear.ToString();
                // Task.Run starts Loading on the thread pool, and Loading moves its UI work back
                // to the main thread itself.
                Task.Run(Loading);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Builds ten years newest first: if the current year is 2030, that is 2030 down to 2021,
        /// or 2573 down to 2564 in Thai. It contains no await, so it runs to completion inside the
        /// constructor, and any exception is discarded.
        /// </summary>
        private async void PeriodYearData()
        {
            try
            {
                int IntyearChosenValue = PrinoMex.Current.Language == "th" ? DateTime.Now.Year + 543 : DateTime.Now.Year;


                int yearBefore = IntyearChosenValue - 9;
                List<string> YearOption = new List<string>();
                for (int i = IntyearChosenValue; i >= yearBefore; i--)
                {
                    YearOption.Add(string.Format("{0}", i));
                }
                SelectPeriodYear.ItemsSource = YearOption;

                SelectPeriodYear.ctrPicker.TextColor = Color.Yellow; ;
                SelectPeriodYear.lblDisplayData.TextColor = Color.Yellow; ;

                // Automation ids that UI tests can use to find the picker and its done button.
                SelectPeriodYear.PickerAutomationId = "ddl_period_mutualfund";
                SelectPeriodYear.AutomationId = "btn_doneperiod_mutualfund";
            }
            catch (Exception)
            {
            }
        }

    }
}
