/*
 * Builds two row views nested in SMAGraphRecommed. FundPercentCompare lays out one fund group as a
 * coloured dot and name, followed by two percentage columns, between optional top and fixed bottom
 * separator lines. RowFundDetail shows one fund's group icon, code and fund-level percentage, and
 * reacts to taps. The tap handler picks its destination by unitholder count: zero or one opens
 * MutualFundDetail in the Buy flow, and more opens an account selection page. Every branch shows
 * the waiting sign on the page passed in before navigating and removes it once the push has been
 * awaited.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public partial class SMAGraphRecommed : ContentPage
    {
        /// <summary>
        /// Grid row comparing two percentages for one fund group, built entirely in its
        /// constructor.
        /// </summary>
        public class FundPercentCompare : Grid
        {
            public FundPercentCompare(decimal invper, decimal customerper, string fundgroupname, string color, bool isShowUpperLine)
            {
                // These style keys must exist in the application resources before a row is
                // constructed.
                var styleMainBody = (Style)Application.Current.Resources["Style-Label-MainBody"];
                var styleSubBody = (Style)Application.Current.Resources["Style-Label-SubBody"];
                var style_Label_RobotHeader = (Style)Application.Current.Resources["Style-Label-AssetCompanyHeader"];

                this.RowSpacing = 0;
                this.ColumnSpacing = 0;
                this.Margin = new Thickness(0, 0, 0, 0);
                this.Padding = new Thickness(0, 0, 0, 0);

                this.VerticalOptions = LayoutOptions.Fill;
                this.HorizontalOptions = LayoutOptions.Fill;
                this.BackgroundColor = Color.FromHex("#fafafa");

                // Rows are an auto-height top separator, a fixed 50-unit content row and an
                // auto-height footer separator.
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                // The name column takes whatever width is left after the two fixed 100-unit
                // percentage columns.
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

                var upperLine = new BoxView
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                    IsVisible = isShowUpperLine
                };
                // The top line spans all three columns; when isShowUpperLine is false the
                // invisible line gives the auto row no height.
                this.Children.Add(upperLine, 0, 0);
                Grid.SetColumnSpan(upperLine, 3);

                /*invest percentage*/
                var invPer = new Label
                {
                    Margin = new Thickness(0, 10, 15, 10),
                    Style = styleMainBody,
                    Text = invper.ToString().Trim() + "%",
                    HorizontalOptions = LayoutOptions.End,
                };
                // invper goes in the rightmost column even though it is the first argument;
                // decimal.ToString keeps the scale, so 12.50m shows as "12.50%".
                this.Children.Add(invPer, 2, 1);

                /*left row*/
                var leftRow = new Grid
                {
                    Margin = new Thickness(20, 0, 0, 0),
                };
                // The 6-unit column matches the 6x6 dot below.
                leftRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });/*for dot graph*/
                leftRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // A corner radius larger than half of 6 turns the frame into a circle; 22 + 6 + 22
                // fills exactly the 50-unit content row, centring the dot.
                var fundGroupColor = new Frame()
                {
                    BackgroundColor = Color.FromHex(color),
                    CornerRadius = 30f,
                    HeightRequest = 6,
                    WidthRequest = 6,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    Margin = new Thickness(0, 22, 0, 22),
                };
                // A single tail-truncated line keeps a long group name inside the star column
                // instead of wrapping past the 50-unit row.
                var fundGroupName = new Label
                {
                    Margin = new Thickness(10, 10, 0, 10),
                    Style = style_Label_RobotHeader,
                    Text = fundgroupname,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };

                leftRow.Children.Add(fundGroupColor, 0, 0);
                leftRow.Children.Add(fundGroupName, 1, 0);

                this.Children.Add(leftRow, 0, 1);

                /*customer percentage*/
                var avgper = new Label
                {
                    Margin = new Thickness(15, 10, 0, 10),
                    Style = styleMainBody,
                    Text = customerper.ToString().Trim() + "%",
                    HorizontalOptions = LayoutOptions.End,
                };
                // The customer percentage sits in the middle column, left of the investment
                // percentage.
                this.Children.Add(avgper, 1, 1);

                /*footer line*/
                var line = new BoxView
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                };
                // The footer line is always visible and spans all three columns, separating
                // consecutive rows.
                this.Children.Add(line, 0, 2);
                Grid.SetColumnSpan(line, 3);
            }
        }

        /// <summary>
        /// Tappable grid row for one recommended fund that opens its detail or account selection on
        /// tap.
        /// </summary>
        public class RowFundDetail : Grid
        {
            /// <summary>
            /// Assigned in the shown constructor, so the waiting sign calls receive the page
            /// passed in.
            /// </summary>
            private ContentPage _Page;
            private RoboFundEntity _roboFund { get; set; } = new RoboFundEntity();
            /// <summary>
            /// This default is always replaced in the constructor by the name derived from
            /// AllocGroupID.
            /// </summary>
            private string imgSource = "BrasaRex.Images.Common.fill1.png";
            /// <summary>
            /// Only its count and first entry are read, to choose the navigation target on tap.
            /// </summary>
            private System.Collections.Generic.List<string> _UnitholderList = new System.Collections.Generic.List<string>();
            private RoboCustomerEntity _robo = new RoboCustomerEntity();
            public RowFundDetail(ContentPage page, RoboFundEntity roboFund, System.Collections.Generic.List<string> unitholderlist, RoboCustomerEntity robo)
            {
                _Page = page;
                _roboFund = roboFund;
                _UnitholderList = unitholderlist;
                _robo = robo;
                // For example, AllocGroupID "3" gives the embedded resource
                // "BrasaRex.Images.Common.fill3.png".
                imgSource = string.Format("BrasaRex.Images.Common.fill{0}.png", roboFund.AllocGroupID);
                var styleLabalNavigation = (Style)Application.Current.Resources["Style-Label-Navigation"];

                this.RowSpacing = 0;
                this.ColumnSpacing = 0;
                this.Margin = new Thickness(0, 0, 0, 0);
                this.Padding = new Thickness(0, 0, 0, 0);

                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // Columns are an auto icon column, two star columns shared by code and percentage,
                // and an auto arrow column.
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                // The recognizer is attached to the whole grid, so a tap anywhere in the row
                // navigates.
                var tap = new TapGestureRecognizer();
                tap.Tapped += fundCode_Clicked;
                this.GestureRecognizers.Add(tap);
                // For group "6" the icon is hidden and the fund code's left margin grows from 10
                // to 15 to make up for the empty icon column.
                var isview = roboFund.AllocGroupID != "6";
                var left = 10;
                if (!isview)
                {
                    left = 15;
                }
                Image image = new Image();
                image.HeightRequest = 10;
                image.VerticalOptions = LayoutOptions.Center;
                image.WidthRequest = 10;
                image.Margin = new Thickness(20, 5, 0, 0);
                image.Source = ImageSource.FromResource(imgSource);
                image.IsVisible = isview;

                this.Children.Add(image, 0, 0);

                var fundCode = new Label
                {
                    Margin = new Thickness(left, 10, 15, 5),
                    Style = styleLabalNavigation,
                    Text = roboFund.FundCode,
                    HorizontalOptions = LayoutOptions.Start,
                };
                this.Children.Add(fundCode, 1, 0);
                // The code spans both star columns; the percentage is placed in the second of
                // them, aligned End, so the two share that cell.
                Grid.SetColumnSpan(fundCode, 2);

                /* fund level percentage*/
                Label roboFundPercent = new Label
                {
                    Margin = new Thickness(20, 10, 0, 0),
                    Style = styleLabalNavigation,
                    Text = string.Format("{0}%", _roboFund.FundLevelPercentage),
                    HorizontalOptions = LayoutOptions.End,
                };
                this.Children.Add(roboFundPercent, 2, 0);
                Image imgIcon = new Image();
                imgIcon.HeightRequest = 10;
                imgIcon.VerticalOptions = LayoutOptions.Center;
                imgIcon.HorizontalOptions = LayoutOptions.End;
                imgIcon.WidthRequest = 10;
                imgIcon.Margin = new Thickness(8, 8, 15, 0);
                imgIcon.Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.nextArrow.png");
                this.Children.Add(imgIcon, 3, 0);
            }

            private async void fundCode_Clicked(object sender, EventArgs e)
            {
                // The module code is passed only to the account selection page, in the
                // multi-unitholder branch.
                ModuleCode mudule = ModuleCode.SMARTA_RECOMMEND_DASHBOARD;

                // With no unitholders the detail page gets an empty unitholder string.
                if (_UnitholderList.Count <= 0)
                {
                    FullWaitingSign.ShowWaitingSign(this._Page);
                    await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail(_roboFund.FundCode, "", MFFlowType.Buy));
                    FullWaitingSign.RemoveWaitingSign(this._Page);
                }
                else if (_UnitholderList.Count == 1)
                {
                    FullWaitingSign.ShowWaitingSign(this._Page);
                    // With exactly one unitholder, that trimmed entry is passed so the detail
                    // opens for that account.
                    await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail(_roboFund.FundCode, _UnitholderList[0].Trim(), MFFlowType.Buy));
                    FullWaitingSign.RemoveWaitingSign(this._Page);
                }
                else
                {
                    FullWaitingSign.ShowWaitingSign(this._Page);
                    {
                        // With several unitholders the user picks an account first; the 0.00m
                        // amount and the investor's IsTransaction flag are forwarded, so
                        // _robo.Investor must be set.
                        await this.PushPageWithoutTabBar(new RoboSelectAccountPage(_roboFund, false, 0.00m, _robo.Investor.IsTransaction, mudule));
                        FullWaitingSign.RemoveWaitingSign(this._Page);
                    }
                }
            }
        }
    }
}
