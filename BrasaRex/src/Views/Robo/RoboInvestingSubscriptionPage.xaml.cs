/*
 * Shows a robo-investing subscription screen with three parts: a header sized by platform and
 * account type, a quick-action bar with one button, and recommended funds grouped by allocation
 * group. The constructor takes the account and fund list and picks a module code from the list's
 * investing choice. It then positions the header views, sets the background images once and calls
 * BindingData, which builds the quick-action bar and hands off to one of two row builders. Each
 * fund becomes a FundTableDetail grid. Tapping it opens a fund detail page or an account selection
 * page, depending on how many unitholders the list carries. The quick-action button clears the
 * recommended subscription on a background thread, then shows an error or opens the investing
 * selection page with the returned list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public partial class RoboInvestingSubscriptionPage : ContentPage
    {
        /// <summary>
        /// Replaced by the constructor argument. Every row built later reads its recommendations,
        /// unitholder list and investing choice from this object.
        /// </summary>
        private RoboFundList _fundList { set; get; } = new RoboFundList();
        /// <summary>
        /// Set once in the constructor from the investing choice. It is passed to every
        /// FundTableDetail, which forwards it to the account selection page.
        /// </summary>
        private ModuleCode _moduleCode;

        public AccountEntity Account { set; get; }

        /// <summary>
        /// Guards PrepareBackgroundImage so the image sources are assigned only on its first call.
        /// </summary>
        private bool backgroundImagePrepared;

        /// <summary>
        /// Stays 93 unless a constructor layout branch sets it to 170. The Android branch for
        /// account types other than loans and credit cards leaves it at 93.
        /// </summary>
        private double stickyHeaderScrollY = 93;


        /// <summary>
        /// Stores the account and fund list, then sets the layout, images and rows in a fixed
        /// order. Each step reads fields or XAML elements filled by the one before it.
        /// </summary>
        public RoboInvestingSubscriptionPage(AccountEntity acc, RoboFundList robofundlist)
        {
            Account = acc;
            _fundList = robofundlist;

            // Must run before any named XAML element below is touched, because it creates those
            // elements.
            InitializeComponent();

            // Case1 gets the investing module code. Every other value, not only Case2, falls to
            // the RMF code.
            if (_fundList.invesSelect == InvestingSelect.Case1)
            {
                _moduleCode = ModuleCode.NAVROBOINVSUBINV;
            }
            else
                _moduleCode = ModuleCode.NAVROBOINVSUBRMF;


            NavigationPage.SetHasNavigationBar(this, false);

            // On Android, views start at y -20 instead of 0. Home loan, personal loan and credit
            // card accounts get a 296-unit background, a 276-unit header and a 170 scroll
            // threshold. Other Android accounts set only three views and keep the sticky views,
            // header height and threshold as they were.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Account.AccType == AccountType.HomeLoan || Account.AccType == AccountType.PersonalLoan)
                {

                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 30, 1, 200));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));
                    HeaderLayout.HeightRequest = 276;
                    stickyHeaderScrollY = 170;
                }
                else if (Account.AccType == AccountType.CreditCard)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 30, 1, 200));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));
                    HeaderLayout.HeightRequest = 276;
                    stickyHeaderScrollY = 170;
                }
                else
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 220));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 40, 1, 200));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                }
            }
            else
            {
                // Non-Android platforms use one layout for every account type: a 250-unit
                // background, a 233-unit header and a 170 scroll threshold.
                AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 250));
                AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 80, 1, 200));
                AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 250));
                AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));
                HeaderLayout.HeightRequest = 233;
                stickyHeaderScrollY = 170;
            }

            // Images and rows are built before BindingContext is assigned, so the context is set
            // only on a fully populated page.
            PrepareBackgroundImage();
            BindingData();

            // The scroll view is made 300 units taller than the current main page; for example, a
            // 700-unit page gives 1000.
            MainScrollView.HeightRequest = Application.Current.MainPage.Height + 300;
            BindingContext = this;
        }

        /// <summary>
        /// Assigns the account background image to both the main and the sticky background. Later
        /// calls return at once because of the flag.
        /// </summary>
        public void PrepareBackgroundImage()
        {
            if (backgroundImagePrepared)
            {
                return;
            }

            backgroundImagePrepared = true;

            // Both views take the same image, fetched twice with identical arguments.
            BackgroundImageView.Source = AccountUtils.GetBackgroundAccountImage(Account, true);
            StickyBackgroundImage.Source = AccountUtils.GetBackgroundAccountImage(Account, true);
        }

        /// <summary>
        /// Leaves the subscription flow by handing this page to RoboUtil, which navigates to the
        /// smart advisor page.
        /// </summary>
        private async void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {

            await RoboUtil.GoToSmartAdvisorPage(this);
        }

        /// <summary>
        /// Builds the quick-action bar, then fills StackFundGroup through InvDataBinding or
        /// InvCase2DataBinding. Any exception is swallowed, so a failure leaves the page with
        /// whatever was added before it.
        /// </summary>
        private void BindingData()
        {
            try
            {
                var list = new List<QuickActionButton>();
                // Only one quick action is built, so list.Count is always 1 here and the branch
                // that hides the bar is not reached.
                QuickActionButton sub2 = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Common.resetIcon.png"), BrasaRex.Resources.RoboResources.Robo_Sub_New_Inv, 16, 16, "", "");
                list.Add(sub2);

                // Tapping the action's view runs SubscribeButton_Clicked, which clears the current
                // recommendation.
                TapGestureRecognizer subscribeButton = new TapGestureRecognizer();
                subscribeButton.Tapped += SubscribeButton_Clicked;
                sub2.GestureRecognizers.Add(subscribeButton);

                if (list.Count > 0)
                {
                    // Existing children are cleared first, so a repeated call replaces the bar
                    // instead of stacking a second one beside it.
                    if (QuickActionBarLayout.Children.Count > 0)
                    {
                        QuickActionBarLayout.Children.Clear();
                        QuickActionBarLayout.Children.Add(new QuickActionBarUpperLine(list), new Rectangle(0f, 0f, 1f, 1f), AbsoluteLayoutFlags.SizeProportional);
                    }
                    else
                    {
                        QuickActionBarLayout.Children.Add(new QuickActionBarUpperLine(list), new Rectangle(0f, 0f, 1f, 1f), AbsoluteLayoutFlags.SizeProportional);
                    }
                }
                else
                {
                    QuickActionBarLayout.IsVisible = false;
                }


                // Case1 uses the full rows with percentage, amount and minimum. Any other choice
                // uses the compact rows with a subscribe button.
                if (_fundList.invesSelect == InvestingSelect.Case1)
                {
                    InvDataBinding();
                }
                else
                {
                    InvCase2DataBinding();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Column-header grid placed once above the fund rows. The two flags decide which headers
        /// appear, so the header matches the row layout chosen by the caller.
        /// </summary>
        public class FundTableHaeder : Grid
        {
            public FundTableHaeder(string haeder, bool showFundGroup, bool ShowFundUnit)
            {
                Style LabelStyleHaeder = (Style)Application.Current.Resources["Style-Label-MainBody"];
                Style LabelSubHaeder = (Style)Application.Current.Resources["Style-Label-SubBody"];

                RowSpacing = 0;

                ColumnSpacing = 0;
                Margin = new Thickness(0);
                Padding = new Thickness(0);

                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                // The title row is created with IsVisible false, so the heading passed in never
                // shows. Only row 1 and the baht row can appear.
                Label headerNameEN = new Label
                {
                    Style = LabelStyleHaeder,
                    Margin = new Thickness(20, 20, 10, 10),
                    Text = haeder,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    IsVisible = false
                };
                Children.Add(headerNameEN, 0, 0);
                Grid.SetColumnSpan(headerNameEN, 3);

                Label headerFundName = new Label
                {
                    Style = LabelSubHaeder,
                    Margin = new Thickness(20, 10, 20, 10),
                    Text = BrasaRex.Resources.RoboResources.Robo_Fund_name,
                    HorizontalOptions = LayoutOptions.Start
                };
                Children.Add(headerFundName, 0, 1);
               

                // The percentage header needs showFundGroup; the amount header and baht unit need
                // ShowFundUnit. InvDataBinding passes true for both. InvCase2DataBinding passes
                // false for both, leaving only the fund name header.
                Label headerLevelPer = new Label
                {
                    Style = LabelSubHaeder,
                    Margin = new Thickness(20, 10, 20, 0),
                    Text = BrasaRex.Resources.RoboResources.Robo_Per_Allo,
                    HorizontalOptions = LayoutOptions.End,
                    IsVisible = showFundGroup
                };
                Children.Add(headerLevelPer, 1, 1);

                Label headerbaht = new Label
                {
                    Style = LabelSubHaeder,
                    Margin = new Thickness(0, 0, 20, 10),
                    Text = BrasaRex.Resources.RoboResources.Robo_baht,
                    HorizontalOptions = LayoutOptions.End,
                    IsVisible = ShowFundUnit
                };
                // The baht label sits on its own row under the column headers, spanning all three
                // columns and aligned to the right.
                Children.Add(headerbaht, 0, 2);
                Grid.SetColumnSpan(headerbaht, 3);

                Label headerRecMinSub = new Label
                {
                    Style = LabelSubHaeder,
                    Margin = new Thickness(20, 10, 20, 10),
                    Text = BrasaRex.Resources.RoboResources.Robo_Sub_Fund_Amount,
                    HorizontalOptions = LayoutOptions.End,
                    IsVisible = ShowFundUnit
                };
                // The amount header takes the third column, above the rounded amounts shown by the
                // full FundTableDetail rows.
                Children.Add(headerRecMinSub, 2, 1);
                Grid.SetColumnSpan(headerRecMinSub, 1);
            }
        }

        /// <summary>
        /// Adds the column header and then one row per fund, group by group. Each group's name
        /// appears only on its first row, colored by the group number.
        /// </summary>
        private void InvDataBinding()
        {
            try
            {
                if (_fundList != null && _fundList.RoboFundRecommends != null)
                {
                    if(_fundList.RoboFundRecommends.Count >0)
                    {
                        // Sort by AllocGroupID
                        IEnumerable<string> Allocs = _fundList.RoboFundRecommends
                                              .GroupBy(p => p.AllocGroupID)
                                              .OrderBy(g => g.Key)
                                              .Select(g => g.Key);
                        
                        // Colors are picked by group number: "1" takes index 0 and "6" takes index
                        // 5. AllocGroupID must parse as an integer from 1 to 6. Anything else
                        // throws, the catch below ends the loop, and rows added so far stay.
                        string[] haederHex = { "#5491F6", "#1C3B7C", "#FEC500", "#FF9D25", "#D52121", "#3A3433" };

                        // Distinct group IDs in string order. Each group's rows therefore appear
                        // together, under a single group heading.
                        List<string> allocList = Allocs.ToList();
                        StackFundGroup.Children.Add(new FundTableHaeder( BrasaRex.Resources.RoboResources.Robo_Recommended_Fund, true, true));
                        foreach (var group in allocList)
                        {
                            bool firstrow = true;
                            // FindAll keeps the list's order within a group. Null entries are
                            // skipped and do not use up the first-row slot.
                            foreach (var a in _fundList.RoboFundRecommends.FindAll(x => x.AllocGroupID == group))
                            {
                                if (a != null)
                                {
                                    if (firstrow)
                                    {
                                        // Subscription funds get the compact row with a visible
                                        // subscribe button. All others get the full row with
                                        // percentage, amount and minimum.
                                        if (a.IsSubscription)
                                        {
                                            StackFundGroup.Children.Add(new FundTableDetail(this, a, firstrow, haederHex[int.Parse(group) - 1], _fundList.UnitHolderList, true, _moduleCode));
                                            firstrow = false;
                                        }
                                        else
                                        {
                                            StackFundGroup.Children.Add(new FundTableDetail(this, a, firstrow, haederHex[int.Parse(group) - 1], false, _fundList.UnitHolderList, _moduleCode));
                                            firstrow = false;
                                        }
                                    }
                                    else
                                    {
                                        if (a.IsSubscription)
                                        {
                                            StackFundGroup.Children.Add(new FundTableDetail(this, a, firstrow, haederHex[int.Parse(group) - 1], _fundList.UnitHolderList, true, _moduleCode));
                                        }
                                        else
                                        {
                                            StackFundGroup.Children.Add(new FundTableDetail(this, a, firstrow, haederHex[int.Parse(group) - 1], false, _fundList.UnitHolderList, _moduleCode));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same grouping, ordering and color rule as InvDataBinding, with the reduced header. Every
        /// fund is shown as a compact row.
        /// </summary>
        private void InvCase2DataBinding()
        {
            try
            {
                if (_fundList != null && _fundList.RoboFundRecommends != null)
                {
                    if (_fundList.RoboFundRecommends.Count > 0)
                    {
                        // Sort by AllocGroupID
                        IEnumerable<string> Allocs = _fundList.RoboFundRecommends
                                              .GroupBy(p => p.AllocGroupID)
                                              .OrderBy(g => g.Key)
                                              .Select(g => g.Key);

                        string[] haederHex = { "#5491F6", "#1C3B7C", "#FEC500", "#FF9D25", "#D52121", "#3A3433" };

                        List<string> allocList = Allocs.ToList();
                        StackFundGroup.Children.Add(new FundTableHaeder( BrasaRex.Resources.RoboResources.Robo_Recommended_Fund, false, false));
                        foreach (var group in allocList)
                        {
                            bool firstrow = true;
                            foreach (var a in _fundList.RoboFundRecommends.FindAll(x => x.AllocGroupID == group))
                            {
                                if (a != null)
                                {
                                    if (firstrow)
                                    {
                                        // IsSubscription only decides whether the row's subscribe
                                        // button is visible; the row tap works either way.
                                        StackFundGroup.Children.Add(new FundTableDetail(this, a, firstrow, haederHex[int.Parse(group) - 1], _fundList.UnitHolderList, a.IsSubscription, _moduleCode));
                                        firstrow = false;
                                    }
                                    else
                                    {
                                        StackFundGroup.Children.Add(new FundTableDetail(this, a, firstrow, haederHex[int.Parse(group) - 1], _fundList.UnitHolderList, a.IsSubscription, _moduleCode));
                                    }
                                }
                            }
                        }
                    }
                      
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// One fund row in either a full or a compact layout. Both layouts send taps to
        /// fundCode_Clicked, which needs the page, fund, unitholder list and module code kept in
        /// these fields.
        /// </summary>
        public class FundTableDetail : Grid
        {
            private ContentPage _Page;
            private RoboFundEntity _fund = new RoboFundEntity();
            private List<string> _UnitholderList = new List<string>();
            private ModuleCode _moduleCode;
            /// <summary>
            /// Full layout: group heading, then fund code, percentage and rounded amount on one
            /// row, then the minimum subscription and a divider.
            /// </summary>
            public FundTableDetail(ContentPage page, RoboFundEntity fund, bool isAddHaeder, string colorHaeder, bool isCustomer, List<string> unitholderlist, ModuleCode moduleCode)
            {
                _fund = fund;
                _UnitholderList = unitholderlist;
                _Page = page;
                _moduleCode = moduleCode;
                Style LabelStyleHaeder = (Style)Application.Current.Resources["Style-Label-MainBody"];
                Style LabelSubHaeder = (Style)Application.Current.Resources["Style-Label-SubBody"];
                Style LabelStyle = (Style)Application.Current.Resources["Style-Label-SubNavigationBold"];
                Style LabelSubStyle = (Style)Application.Current.Resources["Style-Label-Navigation"];

                Style LabelSubBody = (Style)Application.Current.Resources["Style-Label-SubBodyRobo"];

                RowSpacing = 0;
                ColumnSpacing = 0;
                Margin = new Thickness(0);
                Padding = new Thickness(0);

                
                // The whole row is tappable, so a tap anywhere runs the same navigation as the
                // compact layout's button.
                TapGestureRecognizer detailFund = new TapGestureRecognizer();
                detailFund.Tapped += fundCode_Clicked;
                GestureRecognizers.Add(detailFund);

                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The middle column is sized to the percentage text, while the outer two share the
                // rest equally.
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Bottom margin of the fund code, percentage and amount labels; the minimum row
                // below supplies the spacing.
                int margin = 0;

                // Follows the app language: "EN" in any letter case picks the English name,
                // anything else the Thai name. Visible only on a group's first row.
                Label headerName = new Label
                {
                    Style = LabelStyle,
                    Margin = new Thickness(20, 10, 10, 0),
                    Text = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "EN" ? fund.AllocNameEN : fund.AllocNameTH,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    IsVisible = isAddHaeder,

                    TextColor = Color.FromHex(colorHaeder)
                };
                Children.Add(headerName, 0, 0);
                Grid.SetColumnSpan(headerName, 3);

                Label fundCode = new Label
                {
                    Style = LabelSubStyle,
                    Margin = new Thickness(20, 5, 0, margin),
                    Text = (fund.FundCode).GetValueOrDefault("").Trim(),
                    HorizontalOptions = LayoutOptions.Start
                };
                Children.Add(fundCode, 0, 1);

                Label fundPercent = new Label
                {
                    Style = LabelSubStyle,
                    Margin = new Thickness(20, 5, 0, margin),
                    Text =  (fund.FundLevelPercentage).GetValueOrDefault("").Trim()+"%",
                    HorizontalOptions = LayoutOptions.End
                };
                Children.Add(fundPercent, 1, 1);

                Label fundAmount = new Label
                {
                    Style = LabelSubStyle,

                    Margin = new Thickness(20, 5, 20, margin),
                    Text = Math.Round((fund.RecMinSub).GetValueOrDefault(0), 2, MidpointRounding.AwayFromZero).ToDisplayAmount(),
                    HorizontalOptions = LayoutOptions.End
                };
                Children.Add(fundAmount, 2, 1);

                Label fundNum = new Label
                {
                    Style = LabelSubBody,

                    Margin = new Thickness(20, 0, 20, 20),
                    Text = string.Format(BrasaRex.Resources.RoboResources.Robo_Sub_Min, Math.Round((_fund.MinSub), 0, MidpointRounding.AwayFromZero).ToString("N0")),
                    HorizontalOptions = LayoutOptions.End
                };
                Children.Add(fundNum, 0, 2);
                Grid.SetColumnSpan(fundNum, 3);

                // One-unit grey divider closing each row.
                BoxView fundLine = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                    Margin = new Thickness(0, 0, 0, 15),
                };
                Children.Add(fundLine, 0, 3);
                Grid.SetColumnSpan(fundLine, 3);
            }

            /// <summary>
            /// Compact layout: the fund code plus a subscribe button. The button's click runs the
            /// same handler as the row-wide gesture.
            /// </summary>
            public FundTableDetail(ContentPage page,RoboFundEntity fund, bool isAddHaeder, string colorHaeder, List<string> unitholderlist, bool IsSubscription, ModuleCode moduleCode)
            {
                _fund = fund;
                _UnitholderList = unitholderlist;
                _Page = page;
                _moduleCode = moduleCode;
                Style LabelStyleHaeder = (Style)Application.Current.Resources["Style-Label-MainBody"];
                Style LabelSubHaeder = (Style)Application.Current.Resources["Style-Label-SubBody"];
                Style LabelStyle = (Style)Application.Current.Resources["Style-Label-SubNavigationBold"];
                Style LabelSubStyle = (Style)Application.Current.Resources["Style-Label-Navigation"];

                RowSpacing = 0;

                ColumnSpacing = 0;
                Margin = new Thickness(0);
                Padding = new Thickness(0);


                TapGestureRecognizer detailFund = new TapGestureRecognizer();

                detailFund.Tapped += fundCode_Clicked;
                GestureRecognizers.Add(detailFund);

                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                // Two equal columns: the fund code spans both, and the button sits right-aligned
                // in the second column on the same row.
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                Label headerName = new Label
                {
                    Style = LabelStyle,
                    Margin = new Thickness(20, 10, 10, 0),
                    Text = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "EN" ? fund.AllocNameEN : fund.AllocNameTH,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    IsVisible = isAddHaeder,

                    TextColor = Color.FromHex(colorHaeder),
                };
                Children.Add(headerName, 0, 0);
                Grid.SetColumnSpan(headerName, 2);

                Label fundCode = new Label
                {
                    Style = LabelSubStyle,
                    Margin = new Thickness(20, 5, 0, 20),
                    Text = (fund.FundCode).GetValueOrDefault("").Trim(),
                    HorizontalOptions = LayoutOptions.Start
                };
                Children.Add(fundCode, 0, 1);
                Grid.SetColumnSpan(fundCode, 2);

                Button subgrid = new Button
                {
                    Margin = new Thickness(0, 0, 20, 20),

                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start
                };
                // The style comes from a dynamic resource, but the width, text color and
                // background set locally here take precedence over matching style setters.
                subgrid.SetDynamicResource(StyleProperty, "Style-Button-NAV");
                subgrid.WidthRequest = 100;
                subgrid.TextColor = Color.White;
                // Hidden for non-subscription funds, which leaves the row tap as the only way to
                // open the fund.
                subgrid.IsVisible = IsSubscription;
                subgrid.Clicked += fundCode_Clicked;
                subgrid.BackgroundColor = (Color)Application.Current.Resources["GreenbtnColor"];
                subgrid.Text = BrasaRex.Resources.RoboResources.Robo_Sub_Detail;
                Children.Add(subgrid, 1, 1);

                BoxView fundLine = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E1E1E1"),
                    Margin = new Thickness(0, 0, 0, 15),
                };
                Children.Add(fundLine, 0, 2);
                Grid.SetColumnSpan(fundLine, 2);
            }


            /// <summary>
            /// Chooses the next page from the unitholder count and shows the waiting sign on the
            /// owning page while the push is awaited.
            /// </summary>
            private async void fundCode_Clicked(object sender, EventArgs e)
            {

                // Exactly one unitholder goes straight to the buy flow with that trimmed
                // unitholder. Zero or several go through account selection instead.
                if (_UnitholderList.Count == 1)
                {
                    FullWaitingSign.ShowWaitingSign(_Page);
                    // The waiting sign is removed only after the push completes.
                    await NavigationUtils.PushPageWithoutTabBar(this, new Views.MutualFund.MutualFundDetail(_fund, _UnitholderList[0].Trim(), MFFlowType.Buy));
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
                else
                {
                    FullWaitingSign.ShowWaitingSign(_Page);
                    // RecMinSub defaults to 0 when absent and is passed unrounded, along with the
                    // module code from the parent page.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RoboSelectAccountPage(_fund, true, _fund.RecMinSub.GetValueOrDefault(0), true, _moduleCode));
                    FullWaitingSign.RemoveWaitingSign(_Page);
                }
            }
        }


        /// <summary>
        /// Runs the reset on a thread-pool task, so the tap handler returns at once. Results come
        /// back to the main thread before any dialog or navigation.
        /// </summary>
        private void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    // Holds the server result; it is handed to the next page or to the error
                    // dialog.
                    RoboFundList _fundListNew = new RoboFundList();

                    FullWaitingSign.ShowWaitingSign(this);
                    // Clears the current recommendation on the server and returns a fresh fund
                    // list for the selection page.
                    var get = await PrinoMex.Current.Connection.ClearRecommendSubscription();
                    _fundListNew = get;
                    // BeginInvokeOnMainThread only queues this work. The waiting sign below is
                    // therefore removed without waiting for the dialog or the navigation to
                    // finish.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (_fundListNew.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, _fundListNew);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new RoboInvestingSelectPage(_fundListNew));
                        }
                    });

                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    // Any exception only removes the waiting sign; no message is shown.
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            });
        }

        
    }
}
