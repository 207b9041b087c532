/*
 * Shows a page of yearly past-performance figures for a robo portfolio, built from the list passed
 * to the constructor. The constructor stores that list, builds the XAML controls, and then calls
 * BindingData. BindingData averages the non-YTD yearly returns, picks the best and worst non-YTD
 * years, adds one Barchart row per entry and sets a YTD reference-date note. The nested Barchart
 * grid draws one row: a label, a red or green bar on either side of a centre axis, the value, and
 * a divider line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Robo;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboGraphPerformance : ContentPage
    {
        /// <summary>
        /// The setter raises OnPropertyChanged, so XAML bindings refresh whenever BindingData
        /// assigns this or ExpectReturnDesc.
        /// </summary>
        public string InvWarning { get { return _InvWarning; } set { _InvWarning = value; OnPropertyChanged("InvWarning"); } }
        string _InvWarning;
        public string ExpectReturnDesc { get { return _ExpectReturnDesc; } set { _ExpectReturnDesc = value; OnPropertyChanged("ExpectReturnDesc"); } }
        string _ExpectReturnDesc;

        /// <summary>
        /// The constructor replaces this default with its argument, which may be null; BindingData
        /// checks for that.
        /// </summary>
        public RoboPastPerformanceList _roboPast { get; set; } = new RoboPastPerformanceList();
        string red = "#d14b43";
        string green = "#15dcab";

        public RoboGraphPerformance(RoboPastPerformanceList pplist)
        {
            _roboPast = pplist;
            // This must run before BindingData, because BindingData writes to named controls such
            // as AverageYear and stGraphBar, which this call creates.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingData();
            // This is assigned after the values are set, so the bindings read the current
            // InvWarning and ExpectReturnDesc when they attach.
            BindingContext = this;
        }

        public void BindingData()
        {
            try
            {
                // With a null or empty list nothing is filled in, and the page keeps its XAML
                // defaults.
                if (_roboPast!=null && _roboPast.RoboPastPerformance!=null && _roboPast.RoboPastPerformance.Count>0)
                {
                    decimal averageYear = 0.00m;
                    // Thai text is used only when the language is "TH" in any letter case; every
                    // other language gets the English text.
                    ExpectReturnDesc = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboPast.ExpectReturnDescTH.GetValueOrDefault("") : _roboPast.ExpectReturnDescEN.GetValueOrDefault("");
                    // For example, entries 10, -4, 6 and a YTD entry of 3 give a sum of 12 over 3
                    // years, an average of 4, and the text "4%" in green.
                    averageYear = _roboPast.RoboPastPerformance.Where(x => x.YEARLY_INDEX_EN.GetValueOrDefault("").ToUpper() != "YTD").Sum(x => Convert.ToDecimal(x.YEARLY_RETURN));
                    // Sums every non-YTD year and divides by the number of those years.
                    int yearCount = _roboPast.RoboPastPerformance.Count(x => x.YEARLY_INDEX_EN.GetValueOrDefault("").ToUpper() != "YTD");
                    // If every entry is YTD, the divisor falls back to 1 and the average is 0.
                    // First on the next line then throws, and the catch below leaves the remaining
                    // controls unset.
                    averageYear /= yearCount > 0 ? yearCount : 1;
                    AverageYear.Text = $"{averageYear.ToString("0.##")}%";
                    // Only a strictly positive average is green, so an average of zero is shown in
                    // red.
                    AverageYear.TextColor = averageYear > 0 ? Color.FromHex(green) : Color.FromHex(red);

                    // Ranking uses YearlYReturnDec, while the displayed amount is parsed from the
                    // YEARLY_RETURN string. Because OrderBy is stable, ties go to the entry that
                    // comes first in the list.
                    RoboPastPerformanceEntity minDesc = _roboPast.RoboPastPerformance.Where(x => x.YEARLY_INDEX_EN.GetValueOrDefault("").ToUpper() != "YTD").OrderBy(x => x.YearlYReturnDec).First();
                    RoboPastPerformanceEntity maxDesc = _roboPast.RoboPastPerformance.Where(x => x.YEARLY_INDEX_EN.GetValueOrDefault("").ToUpper() != "YTD").OrderByDescending(x => x.YearlYReturnDec).First();
                    // Find returns null when there is no YTD entry, which is checked before the
                    // warning is built.
                    RoboPastPerformanceEntity ytd = _roboPast.RoboPastPerformance.Find(x => x.YEARLY_INDEX_EN.GetValueOrDefault("").ToUpper() == "YTD");

                    string maxDescText = PrinoMex.Current.Language.ToUpper() == "TH" ? maxDesc.YEARLY_INDEX_TH : maxDesc.YEARLY_INDEX_EN;
                    string minDescText = PrinoMex.Current.Language.ToUpper() == "TH" ? minDesc.YEARLY_INDEX_TH : minDesc.YEARLY_INDEX_EN;

                    MaxYearTitle.Text = string.Format(BrasaRex.Resources.RoboResources.Robo_Graph_Max_Year, maxDescText);
                    MaxYear.Text = $"{((decimal.Parse(maxDesc.YEARLY_RETURN)).ToDisplayAmount())}%";
                    MaxYear.TextColor = Convert.ToDecimal(maxDesc.YEARLY_RETURN) > 0 ? Color.FromHex(green) : Color.FromHex(red);

                    MinYearTitle.Text = string.Format(BrasaRex.Resources.RoboResources.Robo_Graph_Min_Year, minDescText);
                    MinYear.Text = $"{((decimal.Parse(minDesc.YEARLY_RETURN)).ToDisplayAmount())}%";
                    MinYear.TextColor = Convert.ToDecimal(minDesc.YEARLY_RETURN) > 0 ? Color.FromHex(green) : Color.FromHex(red);


                    // Every entry gets a bar in list order, including the YTD entry. Bars are only
                    // appended, so calling BindingData a second time would add duplicate rows.
                    foreach (var item in _roboPast.RoboPastPerformance)
                    {
                        if (item != null)
                        {
                            string title = PrinoMex.Current.Language.ToUpper() == "TH" ? item.YEARLY_INDEX_TH : item.YEARLY_INDEX_EN;
                            stGraphBar.Children.Add(new Barchart(title, Convert.ToDecimal(item.YEARLY_RETURN), item.YEARLY_GRAPH_VAL));
                        }
                    }

                    if (ytd != null)
                    {
                        if (ytd.REFERENCE_DATE != null)
                        {
                            // InvWarning is set only when a YTD entry has a reference date;
                            // otherwise it stays unset.
                            InvWarning = string.Format(BrasaRex.Resources.RoboResources.Robo_Past_YTD, (ytd.REFERENCE_DATE.Value).ToDateShortYearStringFormat());
                        }
                    }

                }
            }
            catch (Exception e)
            {

            }
        }

        void CloseNavigationBar_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Any exception raised while leaving the page is swallowed, so a failed pop leaves
                // the page open.
                NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Columns 1 and 2 share the width equally; the negative bar is right-aligned in column 1
        /// and the positive bar left-aligned in column 2, so both grow outward from the centre
        /// line.
        /// </summary>
        public class Barchart : Grid
        {
            public Barchart(string title, decimal value, decimal graphValue)
            {
                Style normalText = (Style)Application.Current.Resources["Style-Label-MainBody"];
                Style bold = (Style)Application.Current.Resources["Style-Label-SubBody"];
                Style sub = (Style)Application.Current.Resources["Style-Label-SubNavigationBold"];
                Style sub_GreyDark = (Style)Application.Current.Resources["Style-Label-Navigation"];
                string red = "#d14b43";
                string green = "#15dcab";
                RowSpacing = 0;
                ColumnSpacing = 0;
                Margin = new Thickness(0);
                Padding = new Thickness(0);
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                // The fixed 80-unit outer columns hold the title and the value; the two star
                // columns split the rest equally.
                ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

                var lb = new Label
                {
                    Margin = new Thickness(20, 15, 0, 10),
                    Style = normalText,
                    Text = title,
                    HorizontalOptions = LayoutOptions.Start
                };
                Children.Add(lb, 0, 0);

                var bgColor = value > 0 ? green : red;
                // graphValue is used directly as the bar width. This bar shows only for negative
                // values, so a value of exactly zero draws no bar at all.
                var left = new BoxView { Color = Color.FromHex(red), HeightRequest = 20, WidthRequest = Convert.ToDouble(graphValue), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End, IsVisible = value < 0 };
                Children.Add(left, 1, 0);

                var right = new BoxView { Color = Color.FromHex(green), HeightRequest = 20, WidthRequest = Convert.ToDouble(graphValue), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, IsVisible = value > 0 };
                Children.Add(right, 2, 0);

                var rp = new Label
                {
                    Margin = new Thickness(0, 15, 20, 10),
                    Style = normalText,
                    Text = $"{((Math.Round(value, 2, MidpointRounding.AwayFromZero)).ToDisplayAmount())}%",
                    HorizontalOptions = LayoutOptions.End,
                    TextColor = Color.FromHex(bgColor)
                };
                Children.Add(rp, 3, 0);
                Grid.SetColumnSpan(rp, 1);

                BoxView line = new BoxView { Margin = new Thickness(20, 0, 20, 0) };
                line.HeightRequest = 1;
                line.BackgroundColor = Color.FromHex("#E1E1E1");
                Children.Add(line, 0, 1);
                // The divider sits in row 1 and spans all four columns, with 20 units of side
                // margin.
                Grid.SetColumnSpan(line, 4);
            }
        }
    }
}
