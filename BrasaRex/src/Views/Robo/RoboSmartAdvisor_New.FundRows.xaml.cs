/*
 * Builds two kinds of row views as Grid subclasses nested in the robo advisor page.
 * FundPercentCompare shows a comparison row: one percentage, a coloured group name and a second
 * percentage, set between thin grey divider lines. RowFundDetail shows one fund as an
 * allocation-group dot, the fund code, its percentage and an arrow. Tapping the row opens a fund
 * detail page or an account selection page, depending on how many unitholder entries it was given.
 * Both constructors read label styles from the application resources, so those keys must exist
 * before any row is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using ZXing;
using ZXing.QrCode;
using SkiaSharp;
using ZXing.Common;
using BrasaRex.Views.Main;
using SkiaSharp.Views.Forms;
using BrasaRex.Resources;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using BrasaRex.Views.MutualFund;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace BrasaRex.Views.Robo
{
    public partial class RoboSmartAdvisor_New : ContentPage
    {
        /// <summary>
        /// A three-row, three-equal-column grid: an optional divider in row 0, the two percentages
        /// with the group name between them in row 1, and a divider that is always shown in row 2.
        /// </summary>
        public class FundPercentCompare : Grid
        {
            /// <summary>
            /// The percentages are printed with decimal.ToString, so their scale is kept, e.g.
            /// 12.50m shows as "12.50%". color must be a hex string that Color.FromHex accepts.
            /// </summary>
            public FundPercentCompare(decimal invper, decimal customerper, string fundgroupname, string color, bool isShowUpperLine)
            {
                // The indexer needs each key to be present in the application resources, and the
                // cast needs the stored value to be a Style.
                Style labelStep1Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
                Style labelbodyStyle = (Style)Application.Current.Resources["Style-Label-SubBody"];
                Style nameStyle = (Style)Application.Current.Resources["Style-Label-SubNavigationBold"];

                this.RowSpacing = 0;
                this.ColumnSpacing = 0;
                this.Margin = new Thickness(0);
                this.Padding = new Thickness(0);

                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Passing isShowUpperLine as false hides only this top line. The bottom line is
                // still drawn, so rows stacked in a column get a single divider between each pair.
                BoxView bvline2 = new BoxView
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                    IsVisible = isShowUpperLine
                };
                this.Children.Add(bvline2, 0, 0);
                // The divider is placed in column 0 and then spans all three columns, giving one
                // line across the row.
                Grid.SetColumnSpan(bvline2, 3);

                // Right-aligned in the left column so the first percentage sits close to the
                // centred group name.
                Label lblInvPer = new Label
                {
                    Style = labelStep1Style,
                    Text = invper.ToString().Trim() + "%",
                    Margin = new Thickness(0, 10, 15, 10),
                    HorizontalOptions = LayoutOptions.End
                };
                this.Children.Add(lblInvPer, 0, 1);

                Label lblFundGroupName = new Label
                {
                    Style = nameStyle,
                    Text = fundgroupname,
                    TextColor = Color.FromHex(color),
                    Margin = new Thickness(0, 10, 0, 10),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                this.Children.Add(lblFundGroupName, 1, 1);

                // Left-aligned in the right column, which mirrors the first percentage around the
                // group name.
                Label lblCustomerper = new Label
                {
                    Style = labelStep1Style,
                    Text = customerper.ToString().Trim() + "%",
                    Margin = new Thickness(15, 10, 0, 10),
                    HorizontalOptions = LayoutOptions.Start
                };
                this.Children.Add(lblCustomerper, 2, 1);

                var bvline = new BoxView
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1")
                };
                this.Children.Add(bvline, 0, 2);
                Grid.SetColumnSpan(bvline, 3);
            }
        }

        /// <summary>
        /// A one-row grid with four columns: an Auto column for the dot, two Star columns shared by
        /// the fund code and the percentage, and an Auto column for the arrow. The whole row is
        /// tappable.
        /// </summary>
        public class RowFundDetail : Grid
        {
            /// <summary>
            /// The page that hosts the waiting sign while navigation is in progress.
            /// </summary>
            private ContentPage _Page;
            /// <summary>
            /// These default values are replaced in the constructor, so the click handler works
            /// only with what the caller passed in.
            /// </summary>
            private RoboFundEntity _roboFund { get; set; } = new RoboFundEntity();
            private string imgSource = "BrasaRex.Images.Common.fill1.png";
            private List<string> _UnitholderList = new List<string>();
            private RoboCustomerEntity _robo = new RoboCustomerEntity();

            /// <summary>
            /// roboFund supplies the code, percentage, allocation group and factsheet URL. The
            /// number of entries in unitholderlist decides which page a tap opens. robo.Investor is
            /// read only when that list is not empty.
            /// </summary>
            public RowFundDetail(ContentPage page, RoboFundEntity roboFund, List<string> unitholderlist, RoboCustomerEntity robo)
            {
                _Page = page;
                _roboFund = roboFund;
                _UnitholderList = unitholderlist;
                _robo = robo;

                // The dot image is picked by allocation group, e.g. AllocGroupID "3" loads
                // "BrasaRex.Images.Common.fill3.png". A group with no matching embedded image
                // gives an image with no picture.
                imgSource = string.Format("BrasaRex.Images.Common.fill{0}.png", roboFund.AllocGroupID);

                Style titleStyle = (Style)Application.Current.Resources["Style-Label-Navigation"];

                this.RowSpacing = 0;
                this.ColumnSpacing = 0;
                this.Margin = new Thickness(0);
                this.Padding = new Thickness(0);
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                // The recognizer is attached to the grid itself, so a tap on any child view, not
                // only the fund code, calls fundCode_Clicked.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += fundCode_Clicked;
                this.GestureRecognizers.Add(tapGestureRecognizer);

                // The check is an exact string comparison. Only AllocGroupID "6" hides the dot;
                // any other value, including null, shows it.
                bool isPayFromKTBMMF = (roboFund.AllocGroupID != "6");

                double leftMargin = 10;
                // When the dot is hidden, the fund code's left margin grows from 10 to 15.
                if (isPayFromKTBMMF == false)
                {
                    leftMargin = 15; //ถ้า ไม่ใช่  KTBMMF ไม่แสดง รูป จุด  ด้วนย replace ด้วยขาว
                }

                Image imgfill1 = new Image
                {
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 10,
                    Margin = new Thickness(20, 5, 0, 0),
                    Source = ImageSource.FromResource(imgSource),
                    IsVisible = isPayFromKTBMMF

                };
                this.Children.Add(imgfill1, 0, 0);

                Label lblFundCode = new Label
                {
                    Style = titleStyle,
                    Text = roboFund.FundCode,
                    Margin = new Thickness(leftMargin, 10, 15, 5),
                    HorizontalOptions = LayoutOptions.Start
                };
                // The fund code spans columns 1 and 2, so it shares column 2 with the
                // right-aligned percentage.
                this.Children.Add(lblFundCode, 1, 0);
                Grid.SetColumnSpan(lblFundCode, 2);

                // The text comes from the same object as roboFund, because the constructor
                // assigned it to _roboFund above, e.g. a FundLevelPercentage of 30 shows as "30%".
                Label lblPercentage = new Label
                {
                    Style = titleStyle,
                    Text = string.Format("{0}%", _roboFund.FundLevelPercentage),
                    Margin = new Thickness(20, 10, 0, 0),
                    HorizontalOptions = LayoutOptions.End
                };
                this.Children.Add(lblPercentage, 2, 0);

                Image imgArrow = new Image
                {
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    WidthRequest = 10,
                    Margin = new Thickness(8, 8, 15, 0),
                    Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.nextArrow.png")
                };

                this.Children.Add(imgArrow, 3, 0);
            }
            /// <summary>
            /// Picks the destination by unitholder count. Each branch shows the waiting sign,
            /// awaits the push, and removes the sign only after that await completes.
            /// </summary>
            async void fundCode_Clicked(object sender, EventArgs e)
            {
                var moduleCode = ModuleCode.SMARTA_RECOMMEND_DASHBOARD;
                // With no unitholder, the detail page opens with an empty unitholder string, the
                // untrimmed fund code, false in the argument slot where the other branch passes
                // Investor.IsTransaction, and ModuleCode.None instead of the dashboard module
                // code.
                if (_UnitholderList.Count <= 0)
                {
                    FullWaitingSign.ShowWaitingSign(_Page); //Open waiting Sign
                    await this.PushPageWithoutTabBar(new MutualFundDetail_New(_roboFund.FundCode
                                                                             , ""
                                                                             , false
                                                                             , true
                                                                             , _roboFund.FUND_FACTSHEET_URL
                                                                             , false
                                                                             , 0.00m
                                                                             , false
                                                                             , ModuleCode.None));

                    FullWaitingSign.RemoveWaitingSign(_Page);//Close waiting Sign
                }
                else if (_UnitholderList.Count == 1)
                {
                    FullWaitingSign.ShowWaitingSign(_Page); //Open waiting Sign
                    await this.PushPageWithoutTabBar(new MutualFundDetail_New(_roboFund.FundCode.Trim()
                                                                              , _UnitholderList[0].Trim()
                                                                              , true
                                                                              , true
                                                                              , _roboFund.FUND_FACTSHEET_URL
                                                                              , false
                                                                              , 0.00m
                                                                              , _robo.Investor.IsTransaction
                                                                              , moduleCode));

                    FullWaitingSign.RemoveWaitingSign(_Page);//Close waiting Sign
                }
                else
                {
                    FullWaitingSign.ShowWaitingSign(_Page); //Open waiting Sign
                    await this.PushPageWithoutTabBar(new RoboSelectAccountPage(_roboFund,
                                                                               false,
                                                                               0.00m,
                                                                               _robo.Investor.IsTransaction,
                                                                               moduleCode));

                    FullWaitingSign.RemoveWaitingSign(_Page);//Close waiting Sign
                }
            }
        }
    }
}
