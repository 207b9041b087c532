/*
 * Builds one tappable row for a robo-investment fund list as a Grid nested in the page class. The
 * constructor stores the fund and lays out an optional coloured allocation-group header, the fund
 * code, its percentage share and a thin divider. A tap anywhere on the row opens that fund's
 * mutual fund detail page in the buy flow. Nothing is shared between rows except the two label
 * styles read from application resources.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using static BrasaRex.SAL.PrinoMex;
using System.Net.Http;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboInvestmentModelPage : ContentPage
    {
        public class FundDetail : Grid
        {
            /// <summary>
            /// Both styles are looked up when each row is created, so these resource keys must
            /// already exist in the application resources.
            /// </summary>
            Style Navigation = (Style)Application.Current.Resources["Style-Label-Navigation"];
            Style SubNavigationBold = (Style)Application.Current.Resources["Style-Label-SubNavigationBold"];
            private RoboFundEntity _fund { get; set; } = new RoboFundEntity();
            /// <summary>
            /// Hidden so that every row is built with a fund; otherwise _fund would stay an empty
            /// entity and a tap would navigate with no real code.
            /// </summary>
            private FundDetail() { }
            /// <summary>
            /// isAddHaeder shows the group header only on the first fund of a group, and
            /// colorHaeder must be a hex colour string that Color.FromHex accepts.
            /// </summary>
            public FundDetail(RoboFundEntity fund, bool isAddHaeder, string colorHaeder) {
                _fund = fund;
                RowSpacing = 0;
                ColumnSpacing = 0;
                Margin = new Thickness(0);
                Padding = new Thickness(0);
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The recogniser is attached to the whole grid rather than a label, so taps on the
                // header, share or divider also navigate.
                var fundCode_TapGestureRecognizer = new TapGestureRecognizer();
                fundCode_TapGestureRecognizer.Tapped += fundCode_Clicked;
                GestureRecognizers.Add(fundCode_TapGestureRecognizer);

                // The allocation name is English when the current language upper-cases to "EN" and
                // Thai for any other value.
                Label lbFundGroup = new Label()
                {
                    Style = SubNavigationBold,
                    Text = PrinoMex.Current.Language.ToUpper() == "EN" ? fund.AllocNameEN : fund.AllocNameTH,
                    Margin = new Thickness(20, 20, 0, 5),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    IsVisible = isAddHaeder,
                    TextColor = Color.FromHex(colorHaeder)
                };

                Label lbFundCode = new Label()
                {
                    Style = Navigation,
                    Text = fund.FundCode.GetValueOrDefault("").Trim(),
                    Margin = new Thickness(20, 10, 15, 10),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                };

                Label lbFundCShare = new Label()
                {
                    Style = Navigation,
                    Text = fund.FundLevelPercentage.GetValueOrDefault("").Trim()+"%",
                    Margin = new Thickness(20, 10, 15, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };

                BoxView bvLine = new BoxView()
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                    Margin = new Thickness(20, 0, 0, 0)
                };

                // Row 1 holds the code across both columns with the share in column 1 on top of
                // it, so the end-aligned share sits at the right of the code.
                Children.Add(lbFundGroup, 0, 0);
                Grid.SetColumnSpan(lbFundGroup, 2);
                Children.Add(lbFundCode, 0, 1);
                Grid.SetColumnSpan(lbFundCode, 2);
                Children.Add(lbFundCShare, 1, 1);
                Children.Add(bvLine, 0, 2);
                Grid.SetColumnSpan(bvLine, 2);
            }

            async void fundCode_Clicked(object sender, EventArgs e)
            {
                // Only the stored fund code is passed to the detail page, which opens without the
                // tab bar.
                await NavigationUtils.PushPageWithoutTabBar(this, new MutualFund.MutualFundDetail(_fund.FundCode, "", MFFlowType.Buy));
            }

        }
    }
}
