/*
 * Builds a tappable grid row for one fund on the robo investment model page, and holds the page's
 * handler for opening the past-performance graph. The row's constructor stores the page, fund,
 * unitholder list and customer, then lays out a marker image, the fund code, the allocation
 * percentage and an arrow. Its tap handler reads those stored fields and picks the next screen by
 * unitholder count. The past-performance handler copies the investor's expected-return texts and
 * performance list into a new object and pushes a graph page with it.
 */
using BrasaRex.Core.Cache;
using BrasaRex.Core.Utils;
using BrasaRex.Custom.Loading;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    public partial class RoboInvestmentModelPage_New : ContentPage
    {
        public class RowFundDetail : Grid
        {
            /// <summary>
            /// Host page; the waiting sign is drawn on it, not on the row, while navigation runs.
            /// </summary>
            private ContentPage _Page;
            private RoboFundEntity _roboFund { get; set; } = new RoboFundEntity();
            /// <summary>
            /// Its count decides where a tap leads, and with exactly one entry that entry is
            /// trimmed and passed on.
            /// </summary>
            private List<string> _UnitholderList = new List<string>();
            private RoboCustomerEntity _robo = new RoboCustomerEntity();


            /// <summary>
            /// Placeholder only; the constructor always replaces it with the fund's group image.
            /// </summary>
            private string imgSource = "BrasaRex.Images.Common.fill1.png";


            public RowFundDetail(ContentPage page,RoboFundEntity roboFund, List<string> unitholderlist, RoboCustomerEntity robo)
            {
                _Page = page;
                _roboFund = roboFund;
                _UnitholderList = unitholderlist;
                _robo = robo;


                // The marker image comes from the fund's allocation group, so group "3" loads
                // "BrasaRex.Images.Common.fill3.png".
                imgSource = string.Format("BrasaRex.Images.Common.fill{0}.png", roboFund.AllocGroupID);

                // One application-wide style, shared by both text labels.
                Style style_label_ = (Style)Application.Current.Resources["Style-Label-Navigation"];

                RowSpacing = 0;
                ColumnSpacing = 0;
                Margin = new Thickness(0);
                Padding = new Thickness(0);

                // A single auto-height row and four columns: auto for the marker, two equal star
                // columns for the texts, and auto for the arrow.
                RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto),
                });

                ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                });
                ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
                ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
                ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                });

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += fundCode_Clicked;
                GestureRecognizers.Add(tapGesture);

                // Group "6" hides the marker, and the fund code label's left margin then grows
                // from 10 to 15.
                var isVisible = roboFund.AllocGroupID != "6";
                double spacingImg = 10;
                if (!isVisible)
                {
                    spacingImg = 15;
                }

                // Added first, so it is Children[0] and the fund code label below becomes
                // Children[1].
                Children.Add(new Image
                {
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 10,
                    Margin = new Thickness(20, 5, 0, 0),
                    Source = ImageSource.FromResource(imgSource),
                    IsVisible = isVisible
                }, 0, 0);

                Children.Add(new Label
                {
                    Margin = new Thickness(spacingImg, 10, 15, 5),
                    Style = style_label_,
                    Text = roboFund.FundCode,
                    HorizontalOptions = LayoutOptions.Start,
                }, 1, 0);

                // Spanning columns 1 and 2 lets a long fund code run under the percentage, which
                // sits end-aligned in column 2 over the same area.
                Grid.SetColumnSpan(Children[1], 2);

                // A FundLevelPercentage of 25 shows as "25%".
                Children.Add(new Label
                {
                    Margin = new Thickness(20, 10, 0, 0),
                    Style = style_label_,
                    Text = string.Format("{0}%", _roboFund.FundLevelPercentage),
                    HorizontalOptions = LayoutOptions.End,
                }, 2, 0);


                Children.Add(new Image
                {
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    WidthRequest = 10,
                    Margin = new Thickness(8, 8, 15, 0),
                    Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.nextArrow.png")
                }, 3, 0);
            }



            /// <summary>
            /// With no unitholders it opens the fund detail for buying with an empty unitholder.
            /// With one, it passes that entry. With two or more, it opens account selection with
            /// the fund and the customer's IsTransaction flag.
            /// </summary>
            async void fundCode_Clicked(object sender, EventArgs e)
            {
                #region Tracking Page Open

                // Only the account selection branch below passes this module code on.
                ModuleCode Current_MasterModule = ModuleCode.SMARTA_RECOMMEND_DASHBOARD;



                #endregion
                if (_UnitholderList.Count <= 0)
                {
                    // The sign stays up until the awaited push returns.
                    FullWaitingSign.ShowWaitingSign(_Page);
                    await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail(_roboFund.FundCode, "", MFFlowType.Buy));
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
                else if (_UnitholderList.Count == 1)
                {
                    FullWaitingSign.ShowWaitingSign(_Page);
                    await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail(_roboFund.FundCode, _UnitholderList[0].Trim(), MFFlowType.Buy));
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
                else
                {
                    FullWaitingSign.ShowWaitingSign(_Page);
                    // Unlike the other two branches, this push goes through
                    // NavigationUtilsExtension.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RoboSelectAccountPage(_roboFund, false, 0.00M, _robo.Investor.IsTransaction, Current_MasterModule));
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
            }
        }

        async Task ButtonPastPerformance_Clicked(object sender, EventArgs e)
        {
            try {
                // Collects the investor's expected-return descriptions in both languages with the
                // performance entries, as the graph page's single input.
                RoboPastPerformanceList roboPastPerformanceList = new RoboPastPerformanceList();
                roboPastPerformanceList.ExpectReturnDescTH = _roboCustomer.Investor.ExpectReturnDescTH;
                roboPastPerformanceList.ExpectReturnDescEN = _roboCustomer.Investor.ExpectReturnDescEN;
                roboPastPerformanceList.RoboPastPerformance = _roboCustomer.Investor.PastPerformanceList.RoboPastPerformance;


                FullWaitingSign.ShowWaitingSign(this);
                // The push is queued on the main thread and not awaited, so the next line runs
                // without waiting for it to finish.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithTabBar(this, new RoboGraphPerformance(roboPastPerformanceList));
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception) {
                
            }
        }
    }
}
