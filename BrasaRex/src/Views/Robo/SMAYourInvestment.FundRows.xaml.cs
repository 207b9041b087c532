/*
 * Builds code-only rows for an investment summary page as nested Grid types. FundPercentCompare
 * lays out one fund per row: a coloured dot with the fund group name, the amount, and a gain/loss
 * percentage badge, all framed by divider lines. Tapping a row finds the enclosing ContentPage to
 * host a waiting overlay. It then navigates according to how many unitholder accounts the customer
 * has: none or one goes straight to the fund detail page in buy mode, and more than one opens an
 * account selection page first. RowFundDetail only initialises its fields and builds no layout.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    public partial class SMAYourInvestment : ContentPage
    {
        public class FundPercentCompare : Grid
        {
            /// <summary>
            /// Resolved on each tap rather than in the constructor, because the row has no parent
            /// page until it is placed in the visual tree.
            /// </summary>
            private ContentPage _Page;

            private RoboFundEntity tempMFCsut { get; set; }


            /// <summary>
            /// Only FundCode is filled in, from the group name passed to the constructor; this
            /// entity is what the tap handler passes to the detail or account pages.
            /// </summary>
            private RoboFundEntity _roboFund { get; set; } = new RoboFundEntity();
            private List<string> _UnitholderList = new List<string>();
            private RoboCustomerEntity _robo = new RoboCustomerEntity();

            /// <summary>
            /// AllData and its Investor must be non-null because the unitholder list is read from
            /// them here, and fund must be non-null because its GainLoss is read for the badge.
            /// </summary>
            public FundPercentCompare(decimal? amount, decimal? customerper, string fundgroupname
               , string color, bool isShowUpperLine, RoboCustomerEntity AllData, RoboFundEntity fund)
            {

                var styleLabelCelsiusImage = (Style)App.Current.Resources["Style-Label-MainBody"];
                var styleLabelTemperatureValue = (Style)App.Current.Resources[$"Style-Label-SubBody"];
                var fundNameTextStyle = (Style)App.Current.Resources[$"Style-Label-AssetCompanyHeader"];
                var BodyStyle = (Style)App.Current.Resources[$"Style-Label-MainBody-14"];

                _roboFund.FundCode = fundgroupname;
                _UnitholderList = AllData.Investor.UnitHolderList;
                _robo = AllData;
                //Tapped
                TapGestureRecognizer FundCodeTapped = new TapGestureRecognizer();
                FundCodeTapped.Tapped += fundCode_Clicked;
                GestureRecognizers.Add(FundCodeTapped);
                tempMFCsut = fund;
                RowSpacing = 0;
                ColumnSpacing = 0;
                Margin = new Thickness(19, 0, 0, 0);
                Padding = 0;
                VerticalOptions = LayoutOptions.Fill;
                HorizontalOptions = LayoutOptions.Fill;
                BackgroundColor = Color.FromHex("#fafafa");
                // Three rows (top divider, a 50-unit content row, bottom divider) and three
                // columns (the name takes the remaining width, then 100 units for the amount and
                // 71 for the badge).
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = 50 });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });
                ColumnDefinitions.Add(new ColumnDefinition { Width = 71 });

                BoxView temperatureBoxView = new BoxView()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                    IsVisible = isShowUpperLine
                };
                // The top divider spans all three columns and shows only when isShowUpperLine is
                // true, whereas the lower divider is always drawn.
                Children.Add(temperatureBoxView, 0, 0);
                Grid.SetColumnSpan(temperatureBoxView, 3);

                // The amount gets group separators and at most two decimals, so 1234.5 shows as
                // 1,234.5 and 1000 as 1,000; a null amount formats as an empty string.
                Label temperatureValueLabel = new Label()
                {
                    Margin = new Thickness(0, 10, 8, 10),
                    Style = BodyStyle,
                    Text = string.Format("{0:#,0.##}", amount),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                Children.Add(temperatureValueLabel, 1, 1);

                Grid fundGroupNameGrid = new Grid()
                {
                    Margin = new Thickness(20, 0, 0, 0),
                };
                fundGroupNameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 6 });
                fundGroupNameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // A 6 by 6 frame whose corner radius exceeds its size draws as a round dot in the
                // fund's colour, and its margins of 22 + 6 + 22 fill the 50-unit row.
                var fundMark = new Frame()
                {
                    BackgroundColor = Color.FromHex(color),
                    CornerRadius = 30,
                    HeightRequest = 6,
                    WidthRequest = 6,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    Margin = new Thickness(0, 22, 0, 22)
                };
                var fundGroupName = new Label()
                {
                    Margin = new Thickness(0),
                    Style = fundNameTextStyle,
                    Text = fundgroupname,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                fundGroupNameGrid.Children.Add(fundMark, 0, 0);
                fundGroupNameGrid.Children.Add(fundGroupName, 1, 0);
                Children.Add(fundGroupNameGrid, 0, 1);

                Button ratio = new Button()
                {
                    Margin = new Thickness(0, 0, 21, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                ratio.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-NAV-NW");
                ratio.HeightRequest = 18;
                ratio.TextColor = Color.White;
                ratio.CornerRadius = 2;
                ratio.BackgroundColor = (Color)Application.Current.Resources["GreenbtnColor"];
                // GainLoss is rounded to two places with midpoints away from zero, so 1.005
                // becomes "1.01%" and -2.345 becomes "-2.35%"; a null value shows as "0.00%".
                ratio.Text = Math.Round(tempMFCsut.GainLoss.GetValueOrDefault(0.00m), 2, MidpointRounding.AwayFromZero).ToString("N2") + "%";
                // Green is the default and only a negative GainLoss turns the badge red; a null
                // GainLoss does not compare as less than zero, so it stays green.
                if (fund.GainLoss < 0)
                {
                    ratio.BackgroundColor = (Color)Application.Current.Resources["RedColorNW"];

                }
                Children.Add(ratio, 2, 1);

                BoxView lowerBoxView = new BoxView()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                };
                Children.Add(lowerBoxView, 0, 2);
                Grid.SetColumnSpan(lowerBoxView, 3);
            }
            /// <summary>
            /// Each branch shows the waiting sign on the found page, awaits the push, and only then
            /// removes the sign.
            /// </summary>
            private async void fundCode_Clicked(object sender, EventArgs e)
            {
                _Page = FindParentPage();
                // With no unitholder accounts the detail page gets an empty unitholder; with
                // exactly one it gets that entry with surrounding whitespace trimmed.
                if (_UnitholderList.Count <= 0)
                {
                    FullWaitingSign.ShowWaitingSign(_Page);
                    await NavigationUtils.PushPageWithoutTabBar(
                        this,
                        new MutualFundDetail(_roboFund.FundCode, "", MFFlowType.Buy)
                    );
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
                else if (_UnitholderList.Count == 1)
                {
                    FullWaitingSign.ShowWaitingSign(_Page);
                    await NavigationUtils.PushPageWithoutTabBar(
                        this,
                        new MutualFundDetail(_roboFund.FundCode, _UnitholderList.First().Trim(), MFFlowType.Buy)
                    );
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
                else
                {
                    // With several accounts the user picks one on the selection page, which
                    // receives the fund, a zero amount and the investor's IsTransaction flag.
                    FullWaitingSign.ShowWaitingSign(_Page);
                    await NavigationUtilsExtension.PushPageWithoutTabBar(
                        this,
                        new RoboSelectAccountPage(
                            _roboFund,
                            isInvestingSup: false,
                            (decimal)0.00,
                            _robo.Investor.IsTransaction,
                            ModuleCode.None
                        )
                    );
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
            }

            /// <summary>
            /// Walks up the Parent chain to the nearest ContentPage and returns null if the row is
            /// not inside one, for example before it has been added to a page.
            /// </summary>
            private ContentPage FindParentPage()
            {
                Element element = Parent;
                while (element != null && !(element is ContentPage))
                {
                    element = element.Parent;
                }
                return element as ContentPage;
            }
        }

        /// <summary>
        /// Declares the same kinds of fields as FundPercentCompare, but its constructor adds no
        /// rows, columns or children.
        /// </summary>
        public class RowFundDetail : Grid
        {
            private RoboFundEntity _roboFund { get; set; } = new RoboFundEntity();
            private List<string> _UnitholderList = new List<string>();
            private RoboCustomerEntity _robo = new RoboCustomerEntity();
            private string imgSource = "BrasaRex.Images.Common.fill1.png";
            private ContentPage _Page;


            public RowFundDetail()
            {

            }
        }
    }
}
