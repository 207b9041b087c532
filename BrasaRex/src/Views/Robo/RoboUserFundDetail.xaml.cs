/*
 * Builds a robo-advisor fund page for one account: a header whose bounds depend on platform and
 * account type, a web-view allocation chart, and a list of the customer's recommended funds
 * grouped by allocation group. The constructor sets the layout, loads the background images, fills
 * the bindable properties from the investor's allocation percentages, and only then sets the
 * binding context. Each fund row is a FundGroupDetail grid that opens a detail, unit-holder or
 * account-selection page depending on how many unit holders the customer has. Scrolling fades the
 * header and shows a sticky header past a threshold.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Setting;
using BrasaRex.Resources;
using BrasaRex.Views.Overview;
using BrasaRex.Services;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Services;

using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using BrasaRex.Views.MutualFund;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public partial class RoboUserFundDetail : ContentPage
    {
        /// <summary>
        /// One fund row as a grid with three equal columns and four auto-height rows; an optional
        /// group title goes in row 0. Tapping the grid or its button opens the fund.
        /// </summary>
        public class FundGroupDetail : Grid
        {
            /// <summary>
            /// The owning page, used to show and remove the waiting sign during navigation.
            /// </summary>
            private ContentPage _Page;
            private RoboFundEntity tempMFCsut { get; set; }
            Style Navigation = (Style)Application.Current.Resources["Style-Label-Navigation"];
            Style SubNavigationBold = (Style)Application.Current.Resources["Style-Label-SubNavigationBold"];
            List<string> _UnitholderList = new List<string>();
            RoboCustomerEntity _robo { get; set; } = new RoboCustomerEntity();
            string Language = PrinoMex.Current.Language.ToUpper();
            /// <summary>
            /// isAddHaeder is true only for the first fund of each group; it shows the coloured
            /// group title and moves the data row down one. colorHaeder must be a hex colour
            /// string.
            /// </summary>
            public FundGroupDetail(ContentPage page, RoboFundEntity fund, bool isAddHaeder, string colorHaeder, List<string> unitholderlist, RoboCustomerEntity robo)
            {
                _robo = robo;
                tempMFCsut = fund;
                _Page = page;
                _UnitholderList = unitholderlist;

                RowSpacing = 0;
                ColumnSpacing = 0;
                Margin = new Thickness(20, 0, 0, 0);
                Padding = new Thickness(0, 0, 0, 0);
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                // The tap handler is on the whole row, so tapping anywhere on it behaves like
                // pressing the gain/loss button.
                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += fundCode_Clicked;

                this.GestureRecognizers.Add(tap);

                Label lblFundGroup = new Label
                {
                    Margin = new Thickness(0, 20, 0, 0),
                    Style = SubNavigationBold,
                    Text = PrinoMex.Current.Language.ToUpper() == "EN" ? fund.AllocNameEN : fund.AllocNameTH,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    IsVisible = isAddHaeder,
                    TextColor = Color.FromHex(colorHaeder)
                };


                Label lblRowTitle = new Label
                {
                    Text = OverviewResources.redeem,
                    VerticalTextAlignment = TextAlignment.Start
                };
                lblRowTitle.SetDynamicResource(Label.StyleProperty, "Style-Label-SubNavigation");
                lblRowTitle.TextColor = (Color)Application.Current.Resources["GreenbtnColor"];
                lblRowTitle.Margin = new Thickness(0, 13, 0, 0);


                CustomLabel lblRowSubTitle = new CustomLabel
                {
                    Margin = new Thickness(0, 14, 0, 2)
                };
                lblRowSubTitle.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
                lblRowSubTitle.Text = tempMFCsut.FundCode;
                lblRowSubTitle.IsEllipsize = true;



                // Portfolio value, with null shown as zero, e.g. 1234.5 becomes "1,234.50". The
                // right margin of 94 leaves room for the 65-wide button and its 20 right margin in
                // the last column, since this label spans columns 1 and 2.
                Label lblNAV = new Label
                {
                    Margin = new Thickness(0, 14, 94, 2),
                    Text = tempMFCsut.PortfolioVal.GetValueOrDefault(0.00M).ToString("#,##0.00"),
                    HeightRequest = 20,
                    HorizontalTextAlignment = TextAlignment.End,
                };
                lblNAV.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
                


                Button BtnNAV = new Button
                {
                    Margin = new Thickness(0, 12, 20, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                };
                BtnNAV.SetDynamicResource(Button.StyleProperty, "Style-Button-NAV");
                BtnNAV.Clicked += fundCode_Clicked;
                BtnNAV.WidthRequest = 65;
                BtnNAV.TextColor = Color.White;
                if (!string.IsNullOrEmpty(fund.AssetCompany))
                {
                    // Only TORLEVEX funds, or funds with no asset company, show a gain or loss
                    // percentage. All others show a grey "N/A".
                    if (fund.AssetCompany != AssetCompanyType.TORLEVEX.ToString())
                    {
                        BtnNAV.BackgroundColor = (Color)Application.Current.Resources["PinkishGrayTwoColor"];
                        BtnNAV.Text = "N/A";
                    }
                    else
                    {
                        
                        BtnNAV.BackgroundColor = (Color)Application.Current.Resources["GreenbtnColor"];
                        // Rounds half away from zero to two places, e.g. 12.345 becomes "12.35%"
                        // and -3.2 becomes "-3.20%".
                        BtnNAV.Text = Math.Round(tempMFCsut.GainLoss.GetValueOrDefault(0.00M), 2, MidpointRounding.AwayFromZero).ToString("N2") + "%";
                        if (fund.GainLoss.GetValueOrDefault(0) < 0)
                        {
                            BtnNAV.BackgroundColor = (Color)Application.Current.Resources["RedColor"];
                        }
                    }

                }
                else
                {
                    // Funds with no asset company are treated like TORLEVEX funds: they show the
                    // rounded percentage, green or red by sign.
                    BtnNAV.BackgroundColor = (Color)Application.Current.Resources["GreenbtnColor"];
                    BtnNAV.Text = Math.Round(tempMFCsut.GainLoss.GetValueOrDefault(0.00M), 2, MidpointRounding.AwayFromZero).ToString("N2") + "%";
                    if (fund.GainLoss.GetValueOrDefault(0) < 0)
                    {
                        BtnNAV.BackgroundColor = (Color)Application.Current.Resources["RedColor"];
                    }
                }

                // Applied after both branches, so a negative gain turns the button red even when
                // it shows "N/A".
                if (tempMFCsut.GainLoss.GetValueOrDefault(0) < 0)
                {
                    BtnNAV.BackgroundColor = (Color)Application.Current.Resources["RedColor"];
                }


                BoxView boxLine2 = new BoxView
                {
                    Margin = new Thickness(0, 14, 0, 0),
                    Style = (Style)Application.Current.Resources["LineListView"]
                };

                // With a header the data sits in row 2 and row 1 stays empty; without one it sits
                // in row 1 and row 2 stays empty. Auto-height rows collapse when empty, and the
                // divider is always in row 3 across all columns.
                if (isAddHaeder)
                {
                    Children.Add(lblFundGroup, 0, 0);
                    Grid.SetColumnSpan(lblFundGroup, 3);
                    Children.Add(lblRowSubTitle, 0, 2);
                    Children.Add(lblNAV, 1, 2);
                    Children.Add(BtnNAV, 2, 2);
                    Grid.SetColumnSpan(lblNAV, 2);
                    Children.Add(boxLine2, 0, 3);
                    Grid.SetColumnSpan(boxLine2, 3);
                }
                else
                {
                    Children.Add(lblRowSubTitle, 0, 1);
                    Children.Add(lblNAV, 1, 1);
                    Children.Add(BtnNAV, 2, 1);
                    Grid.SetColumnSpan(lblNAV, 2);
                    Children.Add(boxLine2, 0, 3);
                    Grid.SetColumnSpan(boxLine2, 3);
                }

            }
            
            void BtnNAV_Clicked(object sender, EventArgs e)
            {

            }

            /// <summary>
            /// Picks the target page from the number of unit holders: none opens the
            /// add-unit-holder page with the tab bar, exactly one opens the fund detail for that
            /// holder, and more than one opens account selection. The waiting sign stays up until
            /// each push finishes.
            /// </summary>
            async void fundCode_Clicked(object sender, EventArgs e)
            {
                // The module code records whether the fund was recommended; it is passed to the
                // detail and selection pages but not to the add-unit-holder page.
                var Module = ModuleCode.SMARTA_NOREC_EXISTING;
                if (tempMFCsut.IsFundRecommend)
                {
                    Module = ModuleCode.SMARTA_RECOMMEND_EXISTING;
                }

                if (_UnitholderList.Count <= 0)
                {
                    FullWaitingSign.ShowWaitingSign(_Page);
                    await NavigationUtils.PushPageWithTabBar(this, new RoboAddUnitHolderPage(_robo, true));
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
                else
                {
                    if (_UnitholderList.Count == 1) 
                    {
                        FullWaitingSign.ShowWaitingSign(_Page);
                        // Fund code and unit holder are trimmed before use, so stray padding in
                        // either value does not reach the detail page.
                        await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail_New(tempMFCsut.FundCode.Trim(), _UnitholderList[0].Trim(), true, true, tempMFCsut.FUND_FACTSHEET_URL, false, 0.00M, _robo.Investor.IsTransaction, Module));
                        FullWaitingSign.RemoveWaitingSign(_Page);
                    }
                    else 
                    {
                        FullWaitingSign.ShowWaitingSign(_Page);
                        await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RoboSelectAccountPage(tempMFCsut, false, 0.00M, _robo.Investor.IsTransaction, Module));
                        FullWaitingSign.RemoveWaitingSign(_Page);
                    }

                }
            }
        }

        /// <summary>
        /// Each asset class has a visibility flag, a percentage text and a localized label.
        /// BindingData sets them before the binding context is assigned, so they need no change
        /// notification; classes with no allocation keep false and null.
        /// </summary>
        public bool isFixedIncomeLocal { get; set; }
        public string txtFixedIncomeLocalPer { get; set; }
        public string txtFixedIncomeLocal { get; set; }
        public bool isFixedIncomeForeign { get; set; }
        public string txtFixedIncomeForeignPer { get; set; }
        public string txtFixedIncomeForeign { get; set; }
        public bool isEquityLocal { get; set; }
        public string txtEquityLocalPer { get; set; }
        public string txtEquityLocal { get; set; }

        public bool isEquityForeign { get; set; }
        public string txtEquityForeignPer { get; set; }
        public string txtEquityForeign { get; set; }

        public bool isAlternative { get; set; }
        public string txtAlternativePer { get; set; }
        public string txtAlternative { get; set; }

        public AccountEntity Account { get; set; }
        public RoboEntity _robo { get; set; }

        public RoboCustomerEntity _roboCust { get; set; }
        private string _DateFund { get; set; }
        /// <summary>
        /// Unlike the allocation properties, this one raises PropertyChanged, so it can be changed
        /// after binding.
        /// </summary>
        public string DateFund { get => _DateFund; set { _DateFund = value; OnPropertyChanged("DateFund"); } }

        /// <summary>
        /// Makes PrepareBackgroundImage run once per page instance.
        /// </summary>
        private bool backgroundImagePrepared;
        /// <summary>
        /// Scroll offset at which the sticky header appears and the main header's top opacity
        /// reaches zero: 93 by default, 170 for loan and credit-card accounts.
        /// </summary>
        private double stickyHeaderScrollY = 93;

        /// <summary>
        /// acc must not be null, because its type picks the layout; roboCust must not be null,
        /// since its Investor is read at once. Layout bounds are set after InitializeComponent,
        /// because the named views exist only after it runs.
        /// </summary>
        public RoboUserFundDetail(RoboCustomerEntity roboCust, AccountEntity acc)
        {
            _roboCust = roboCust;
            _robo = roboCust.Investor;
            Account = acc;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);


            // Android offsets sit 20 higher than on other platforms (−20 against 0 for the
            // background, 44 against 64 for the detail header). Loan and credit-card accounts get
            // the same taller header in both branches.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Account.AccType == AccountType.HomeLoan || Account.AccType == AccountType.PersonalLoan)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 233));

                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));

                    HeaderLayout.HeightRequest = 276;

                    stickyHeaderScrollY = 170;
                }
                else if (Account.AccType == AccountType.CreditCard)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 233));

                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));

                    HeaderLayout.HeightRequest = 276;

                    stickyHeaderScrollY = 170;
                }
                else
                {
                    // Other account types on Android get a shorter header; sticky views, header
                    // height and the 93 threshold keep their XAML and field values.
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 220));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 156));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                }

            }
            else
            {
                // On non-Android platforms, account types other than loans and credit cards get no
                // branch and keep the XAML bounds and the 93 threshold.
                if (Account.AccType == AccountType.HomeLoan || Account.AccType == AccountType.PersonalLoan)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 64, 1, 233));

                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));

                    HeaderLayout.HeightRequest = 296;

                    stickyHeaderScrollY = 170;
                }
                else if (Account.AccType == AccountType.CreditCard)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 64, 1, 233));

                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));

                    HeaderLayout.HeightRequest = 296;

                    stickyHeaderScrollY = 170;
                }
            }
            // Images and data are prepared before BindingContext is set, so the first binding pass
            // reads completed values.
            PrepareBackgroundImage();
            BindingData();
            BindingContext = this;
        }

        public void PrepareBackgroundImage()
        {
            if (backgroundImagePrepared) return;
            backgroundImagePrepared = true;

            // Both the main and the sticky background get the same account image so the two
            // headers look the same.
            BackgroundImageView.Source = AccountUtils.GetBackgroundAccountImage(Account, true);
            StickyBackgroundImage.Source = AccountUtils.GetBackgroundAccountImage(Account, true);

        }
        /// <summary>
        /// Fills the allocation properties, the chart and the fund list from the investor. Any
        /// exception is caught and ignored, so everything added before the failure stays on screen
        /// and the rest is skipped.
        /// </summary>
        private void BindingData()
        {
            try
            {
                if (_robo != null)
                {
                    // Language "TH" in any case picks the Thai text; any other language picks
                    // English.
                    var fixedIncomeLocalTxt = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeLocalTH : _robo.FixedIncomeLocalEN;
                    var fixedIncomeForeignTxt = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeForeignTH : _robo.FixedIncomeForeignEN;
                    var equityLocalTxt = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityLocalTH : _robo.EquityLocalEN;
                    var equityForeignTxt = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityForeignTH : _robo.EquityForeignEN;
                    var alternativeTxt = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.AlternativeTH : _robo.AlternativeEN;

                    DateFund = string.Format(RoboResources.Robo_Date, DateTime.Now.ToDateShortYearStringFormat());


                    // Fixed order: fixed income local, fixed income foreign, equity local, equity
                    // foreign, alternative. BindingGraph and the chart query depend on this order;
                    // a class at zero or below stays 0 here.
                    decimal[] Data = new decimal[5];
                    if (_robo.Cust_FixedIncomeLocal > 0)
                    {
                        isFixedIncomeLocal = true;
                        // One decimal, half away from zero: 33.35 becomes "33.4%".
                        txtFixedIncomeLocalPer = Math.Round(_robo.Cust_FixedIncomeLocal, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtFixedIncomeLocal = fixedIncomeLocalTxt;
                                            
                        Data[0] = _robo.Cust_FixedIncomeLocal;
                    }
                    if (_robo.Cust_FixedIncomeForeign > 0)
                    {
                        isFixedIncomeForeign = true;
                        txtFixedIncomeForeignPer = Math.Round(_robo.Cust_FixedIncomeForeign, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtFixedIncomeForeign = fixedIncomeForeignTxt;

                        Data[1] = _robo.Cust_FixedIncomeForeign;
                    }
                    if (_robo.Cust_EquityLocal > 0)
                    {
                        isEquityLocal = true;
                        txtEquityLocalPer = Math.Round(_robo.Cust_EquityLocal, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtEquityLocal = equityLocalTxt;
                        Data[2] = _robo.Cust_EquityLocal;
                    }
                    if (_robo.Cust_EquityForeign > 0)
                    {
                        isEquityForeign = true;
                        txtEquityForeignPer = Math.Round(_robo.Cust_EquityForeign,1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtEquityForeign = equityForeignTxt;
                        Data[3] = _robo.Cust_EquityForeign;
                    }
                    if (_robo.Cust_Alternative > 0)
                    {
                        isAlternative = true;
                        txtAlternativePer = Math.Round(_robo.Cust_Alternative, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtAlternative = alternativeTxt;
                        Data[4] = _robo.Cust_Alternative;

                    }

                    BindingGraph(Data);
                    if (_robo.FundCustomerList != null)
                    {
                        #region List ลงทุน
                        if(_robo.FundCustomerList.RoboFundRecommends != null && _robo.FundCustomerList.RoboFundRecommends.Count > 0)
                        {
                            // Distinct group IDs, sorted as strings, so "10" sorts before "2".
                            // Within a group, FindAll keeps the original list order.
                            var s1 = _robo.FundCustomerList.RoboFundRecommends.GroupBy(p => p.AllocGroupID)
                                 .OrderBy(g => g.Key)
                                 .Select(g => g.Key);

                            // Indexed by group ID minus one: group "1" takes the first colour, "6"
                            // the last. A non-numeric ID or one outside 1 to 6 throws, and the
                            // catch ends building the list.
                            var listBackColor = new string[] { "#5491F6", "#1C3B7C", "#FEC500", "#FF9D25", "#D52121", "#3A3433" };

                            foreach (string group in s1.ToList())
                            {
                                // Reset for each group, so only the first non-null fund in each
                                // group carries the title.
                                bool isAddHaeder = true;
                                foreach (var fund in _robo.FundCustomerList.RoboFundRecommends.FindAll(x => x.AllocGroupID == group))
                                {
                                    if (fund != null)
                                    {
                                        if (isAddHaeder)
                                        {
                                            StackFundGroup.Children.Add(new FundGroupDetail(this, fund, isAddHaeder, listBackColor[int.Parse(group) - 1], _robo.UnitHolderList, _roboCust));
                                            isAddHaeder = false;
                                        }
                                        else
                                        {
                                            StackFundGroup.Children.Add(new FundGroupDetail(this, fund, isAddHaeder, listBackColor[int.Parse(group) - 1], _robo.UnitHolderList, _roboCust));
                                        }
                                    }
                                }
                            }
                        }
                       

                        #endregion

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region Graph

        /// <summary>
        /// Data must hold at least five values in BindingData's order. In "sim" mode the chart is
        /// hidden and no URL is built.
        /// </summary>
        public void BindingGraph(decimal[] Data)
        {


            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }

            // Android uses the pixel width and other platforms use ScreenWidth for the web view's
            // width request.
            var width = Device.RuntimePlatform == Device.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

            // The URL is server URL + service path + robo chart service + the query string built
            // from the five allocation values.
            string urlWS = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + BrasaRex.Resources.ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);
            WebView.Source = new Uri(urlWS);
            WebView.WidthRequest = width;
            WebView.IsVisible = true;
        }


        /// <summary>
        /// Joins the values with "|" after a "?token=" prefix, e.g. 30, 0, 50, 0, 20 becomes
        /// "?token=30|0|50|0|20". Decimals use the current culture's ToString format.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            var parameterList = parms.Select(o => o.ToString()).ToArray();
            string parameters = String.Join("|", parameterList);
            return "?token=" + parameters;
        }
        #endregion
        #region Scroll
        /// <summary>
        /// Scrolls only when the view is below the top; the scroll task is not awaited, so the call
        /// returns before scrolling ends.
        /// </summary>
        public void ScrollToTop(bool animate)
        {
            if (MainScrollView.ScrollY > 0)
            {
                MainScrollView.ScrollToAsync(0, 0, animate);
            }
        }
        /// <summary>
        /// With a 170 threshold, at y = 85 opacity is (170 − 85) / 170 = 0.5 and the sticky header
        /// is hidden. At y = 200 opacity would be negative, so it is held at 0 and the sticky
        /// header shows.
        /// </summary>
        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            double y = MainScrollView.ScrollY;
            bool show = (y > stickyHeaderScrollY);

            StickyHeader.IsVisible = show;

            double workingY = stickyHeaderScrollY - y;
            double opacity = workingY / stickyHeaderScrollY;
            if (opacity < 0)
            {
                opacity = 0;
            }

            AccountDetailHeader.SetTopOpacity(opacity);

            // The background moves up with the content. A negative ScrollY, as in an overscroll
            // bounce, would push it down, so positive offsets are held at 0.
            var parallaxY = -y;
            if (parallaxY > 0)
            {
                parallaxY = 0;
            }

            BackgroundView.TranslationY = parallaxY;

        }

        #endregion
        /// <summary>
        /// Closes this page through the app's navigation helper.
        /// </summary>
        void CloseNavigationBar_Clicked(object sender, System.EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }
    }



}
