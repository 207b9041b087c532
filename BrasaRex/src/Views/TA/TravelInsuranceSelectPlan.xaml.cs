/*
 * Shows the travel insurance plans handed in by the previous page as tappable tabs with their
 * price, draws the selected plan's coverage list beneath them, and on Next saves the chosen plan
 * before moving on to traveller details. Data arrives through the constructor. On first appearance
 * Loading copies Pack into TA, then on the main thread MainLoadForm draws plan 0 and PageLoad
 * builds the tabs and selects the earlier choice through select_plan, which draws that plan's
 * coverage again. The field selectPlan is the index into TA.Plans shared by the tabs, the coverage
 * view, OnAppearing and QuotationInfoToEntity. btnNext_Clicked writes the choice into TAInfo and
 * TADetailModel.Current, stores it with KeepInfoToTemp and opens either the traveller page or an
 * error page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;


namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceSelectPlan : ContentPage
    {
        /// <summary>
        /// Result of the last KeepInfoToTemp call from btnNext_Clicked; its Result and
        /// IsUnsuccessPage flags decide which page is pushed next.
        /// </summary>
        public ResultEntity statusTransactionState;


        /// <summary>
        /// Taken once from PrinoMex.Current when the page is built; used for both the temp save and
        /// the address list request.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Plan list the page actually draws from; Loading replaces it with Pack, so the empty list
        /// set here is only a placeholder until then.
        /// </summary>
        private PlanAlvavikList TA = new PlanAlvavikList();
        /// <summary>
        /// Plan list passed in by the caller; Loading checks it for plans and, if there are none,
        /// for an error message.
        /// </summary>
        private PlanAlvavikList Pack;
        /// <summary>
        /// Passed as the first argument of KeepInfoToTemp when the selection is saved.
        /// </summary>
        private int transactionID = 3;
        /// <summary>
        /// Quotation data shared with the previous and next pages; QuotationInfoToEntity writes the
        /// chosen plan and premiums into it, and its Plan value picks the tab that PageLoad
        /// preselects.
        /// </summary>
        private TAInfoEntity TAInfo = new TAInfoEntity();
        /// <summary>
        /// Not used on this page except to be handed to the traveller information page.
        /// </summary>
        private MasterDataList master = new MasterDataList();
        /// <summary>
        /// Guard against a double tap on Next; set when a submit starts and cleared again in
        /// OnAppearing or when the submit throws.
        /// </summary>
        private bool _isClicked = false;

        /// <summary>
        /// True until Loading has drawn the page once; later appearances only redraw the coverage
        /// for selectPlan.
        /// </summary>
        public bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Read once at construction; the detail rows and units compare it to "en" and "th", while
        /// the plan names and coverage headers use Helper.IsEngLanguage instead.
        /// </summary>
        string lang = PrinoMex.Current.Language;
        /// <summary>
        /// Zero-based index into TA.Plans of the highlighted tab; defaults to the first plan.
        /// </summary>
        private int selectPlan = 0;

        private Custom.CustomStatusBar Bar;

        /// <summary>
        /// InitializeComponent has to run before ChangeColorButton and StatusBar are touched, since
        /// btnNext and StatusBar are elements it creates from the XAML. Next stays disabled and the
        /// waiting sign stays up until MainLoadForm has drawn a coverage list, or until Loading's
        /// error path removes the sign.
        /// </summary>
        public TravelInsuranceSelectPlan(TAInfoEntity infoEntity, PlanAlvavikList pack, MasterDataList mas)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            ChangeColorButton();
            Bar = new CustomStatusBar(4, TADetailModel.Current.status, 1, false);
            StatusBar.Children.Add(Bar);
            TAInfo = infoEntity;
            Pack = pack;
            master = mas;
            FullWaitingSign.ShowWaitingSign(this);
        }

        /// <summary>
        /// On first appearance the plan list is prepared off the UI thread; when the user comes
        /// back from a later page, the coverage of the plan they last picked is drawn again and
        /// _isClicked is cleared so Next works again.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                _isClicked = false;
                if (IsFirstLoad)
                {
                    // The task is not awaited, so OnAppearing returns right away; Loading sends
                    // all its UI work to the main thread.
                    var task = Task.Run(Loading);
                }
                else
                {
                    MainLoadForm(TA, selectPlan);
                }
            }
            catch (Exception e)
            {

            }

        }

        /// <summary>
        /// Runs on a worker thread. With at least one plan it draws plan 0 first and then lets
        /// PageLoad build the tabs, which can move the view to the preselected plan. With no plans
        /// it removes the waiting sign and opens the error page. The &amp;&amp; check means
        /// TA.Plans is not read when TA is null.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                TA = Pack;
                if (TA != null && TA.Plans.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MainLoadForm(TA);
                        PageLoad();
                        IsFirstLoad = false;
                        // The page binds to itself, so XAML bindings resolve against its own
                        // public members such as IsFirstLoad.
                        this.BindingContext = this;
                    });
                }
                else
                {
                  
                    Device.BeginInvokeOnMainThread(async () => {
                        FullWaitingSign.RemoveWaitingSign(this);
                        // Shows the list's own ErrorMessage when there is one; a null list or an
                        // empty message falls back to the generic session-state error text.
                        if (TA == null || ExtentionStaticClass.IsNullOrEmpty(TA.ErrorMessage))
                            await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                        else
                            await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TA.ErrorMessage));
                    });


                }


            }
            catch (Exception e2)
            {
                // Only failures thrown before the main-thread calls are queued reach this dialog;
                // the queued work runs later on the UI thread.
                await ErrorUtils.ShowErrorDialog(this, e2);

            }

        }

        /// <summary>
        /// Builds one tab per plan in a grid, one column per plan, and then treats the tab at
        /// selectPlan as tapped so it is highlighted and its coverage drawn. Must run after TA
        /// holds the final plan list.
        /// </summary>
        void PageLoad()
        {

            try
            {
                // Finds the plan saved in TAInfo.Plan, for example from an earlier visit. If
                // several plans share that code the last one wins; if none match, selectPlan keeps
                // its current value.
                if (ExtentionStaticClass.IsNullOrEmpty(TAInfo.Plan) == false)
                {
                    int num = 0;
                    foreach (var item in TA.Plans)
                    {
                        if (item.PlanCode == TAInfo.Plan)
                        {
                            selectPlan = num;
                        }
                        num++;
                    }
                }

                var MainGrid = new Grid()
                {
                    RowDefinitions =
                            {
                                new RowDefinition{ Height=new GridLength(1,GridUnitType.Star)}
                            },
                    ColumnDefinitions =
                            {
                                new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star) }
                            },
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var Plan = MainGrid;

                var select = new Grid();
                // Each tab is a three-row grid: name on top, a one-unit-high coloured BoxView as
                // the selection underline, then the price.
                for (int i = 0; i < TA.Plans.Count; i++)
                {

                    var TabPlanGrid = new Grid()
                    {
                        RowDefinitions =
                            {
                                new RowDefinition{ Height=GridLength.Star},
                                new RowDefinition{ Height=1 },
                                new RowDefinition{ Height=GridLength.Star}
                            },
                        ColumnDefinitions =
                            {
                                new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star) },
                            },
                        Margin = new Thickness(0, 0, 0, 20),
                    };

                    // The underline that select_plan looks for; it finds it as the only BoxView
                    // inside a tab, so other BoxViews must not be added to the tab grid.
                    var Image = new BoxView()
                    {
                        Color = Color.FromRgb(144, 110, 107),
                        Margin = new Thickness(10, 0, 10, 0)
                    };

                    (Image as BoxView).IsVisible = false;

                    // The first tab starts underlined; select_plan below fixes the underline once
                    // the preselected tab is known.
                    if (i == 0)
                        (Image as BoxView).IsVisible = true;

                    // Falls back to PlanCode when the name for the current language is empty, so
                    // every tab shows some text.
                    var Name = new Label()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-Action"],
                        HorizontalOptions = LayoutOptions.Center,
                        Text = Helper.IsEngLanguage? ExtentionStaticClass.IsNullOrEmpty(TA.Plans[i].PlanNameEng)?TA.Plans[i].PlanCode:TA.Plans[i].PlanNameEng : ExtentionStaticClass.IsNullOrEmpty(TA.Plans[i].PlanName)? TA.Plans[i].PlanCode: TA.Plans[i].PlanName,
                    };

                    TabPlanGrid.Children.Add(Name);
                    Grid.SetRow(Name, 0);
                    Grid.SetColumn(Name, 0);

                    TabPlanGrid.Children.Add(Image);
                    Grid.SetRow(Image, 1);
                    Grid.SetColumn(Image, 0);

                    // The cast to int drops the fraction before formatting with a thousands
                    // separator; a Gross of 1234.56 shows as "1,234" followed by a space and the
                    // THB text.
                    var Price = new Label()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-Navigation"],
                        TextColor = Color.FromRgb(144, 110, 107),
                        HorizontalOptions = LayoutOptions.Center,
                        Text = ((int)TA.Plans[i].Gross).ToString("#,##0") + " " + TAResources.THB

                    };

                    TabPlanGrid.Children.Add(Price);
                    Grid.SetRow(Price, 2);
                    Grid.SetColumn(Price, 0);

                    var tabPlanTap = new TapGestureRecognizer();
                    // Every tab has the same handler; the tab grid itself arrives as sender, which
                    // is how select_plan tells the tabs apart.
                    tabPlanTap.Tapped += (s, e) => { select_plan(s, e); };

                    TabPlanGrid.GestureRecognizers.Add(tabPlanTap);

                    MainGrid.Children.Add(TabPlanGrid);
                    Grid.SetRow(TabPlanGrid, 0);
                    // Column i puts the tabs side by side in the order of TA.Plans, so a tab's
                    // position among MainGrid's children matches its plan index.
                    Grid.SetColumn(TabPlanGrid, i);

                    TabPlan.Children.Add(Plan);

                    // Keeps the tab that matches selectPlan so it can be selected programmatically
                    // after the loop.
                    if (i == selectPlan)
                        select = TabPlanGrid;

                }
                // Runs the tap logic by hand with the kept tab, which sets the underline and draws
                // that plan's coverage.
                select_plan(select, System.EventArgs.Empty);
                
            }
            catch (Exception e2)
            {
            }
        }

        /// <summary>
        /// Redraws PlanStack with the coverage of TA.Plans[Plan]; Plan defaults to the first plan.
        /// Work is queued on the main thread, so it can be called from a worker thread, and the
        /// actual drawing happens after this method returns.
        /// </summary>
        void MainLoadForm(PlanAlvavikList TA, int Plan = 0)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Clearing first lets repeated calls, one for each tab tap, replace the list
                    // instead of adding to it.
                    PlanStack.Children.Clear();

                    // Each coverage gets a yellow header row with an icon and its name, followed
                    // by one row per coverage detail.
                    for (int i = 0; i < TA.Plans[Plan].Coverages.Count; i++)
                    {
                        var TextStack = new StackLayout()
                        {
                            BackgroundColor = Color.FromHex("#f9cd00"),
                            Orientation = StackOrientation.Horizontal,
                            Margin = new Thickness(0, 0, 0, 0),
                            HeightRequest = 50
                        };

                        // Only the first four coverages get an icon, chosen by position; from the
                        // fifth on, the header keeps this empty Image.
                        var Icon = new Image();

                        if (i == 0)
                        {
                            Icon = new Image()
                            {
                                Source = ImageSource.FromResource("BrasaRex.Images.TA.Protect.png"),
                                Margin = new Thickness(20, 0, 0, 0),
                            };
                        }
                        else if (i == 1)
                        {
                            Icon = new Image()
                            {
                                Source = ImageSource.FromResource("BrasaRex.Images.TA.plane.png"),
                                Margin = new Thickness(20, 0, 0, 0),
                            };
                        }

                        else if (i == 2)
                        {
                            Icon = new Image()
                            {
                                Source = ImageSource.FromResource("BrasaRex.Images.TA.briefcase.png"),
                                Margin = new Thickness(20, 0, 0, 0),
                            };
                        }

                        else if (i == 3)
                        {
                            Icon = new Image()
                            {
                                Source = ImageSource.FromResource("BrasaRex.Images.TA.support.png"),
                                Margin = new Thickness(20, 0, 0, 0),
                            };
                        }


                        var HeadCoverageName = new Label()
                        {
                            
                            Text = Helper.IsEngLanguage ? TA.Plans[Plan].Coverages[i].CoverageNameEng : TA.Plans[Plan].Coverages[i].CoverageName,
                            Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };

                        TextStack.Children.Add(Icon);
                        TextStack.Children.Add(HeadCoverageName);
                        PlanStack.Children.Add(TextStack);


                        for (int ii = 0; ii < TA.Plans[Plan].Coverages[i].CoverageDetails.Count; ii++)
                        {
                            // Thin separator drawn under each detail row; it is added after the
                            // row itself.
                            var Lines2 = new BoxView()
                            {
                                HeightRequest = 1,
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                                Margin = new Thickness(20, 0, 0, 0)
                            };

                            // Three columns in a 1:6:3 ratio: item number, description with its
                            // remark under it, then a tick or the benefit amount on the right.
                            var SubCoverage = new Grid()
                            {
                                RowSpacing = 0,
                                ColumnSpacing = 0,
                                Padding = 0,
                                ColumnDefinitions = {
                                        new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star)},
                                        new ColumnDefinition{Width=new GridLength(6,GridUnitType.Star)},
                                        new ColumnDefinition{Width=new GridLength(3,GridUnitType.Star)}
                                    },
                                RowDefinitions = {
                                        new RowDefinition{ Height=GridLength.Auto },
                                        new RowDefinition{ Height=GridLength.Auto},
                                    }

                            };

                            // Odd-indexed rows (the 2nd, 4th and so on) get a light background,
                            // which striping the rows.
                            if (ii % 2 != 0)
                            {
                                SubCoverage.BackgroundColor = Color.FromHex("#FFF3CD");
                            }
                            var Unit = new Label()
                            {
                                Text = TA.Plans[Plan].Coverages[i].CoverageDetails[ii].No.ToString() + ".",
                                Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                Margin = new Thickness(20, 10, 0, 0)
                            };

                            SubCoverage.Children.Add(Unit);
                            Grid.SetRow(Unit, 0);
                            Grid.SetColumn(Unit, 0);

                            var Des = new Label()
                            {
                                Text = lang == "en" ? TA.Plans[Plan].Coverages[i].CoverageDetails[ii].DescriptionEng : TA.Plans[Plan].Coverages[i].CoverageDetails[ii].Description,
                                Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                Margin = new Thickness(0, 10, 0, 0)
                            };

                            SubCoverage.Children.Add(Des);
                            Grid.SetRow(Des, 0);
                            Grid.SetColumn(Des, 1);

                            var Rem = new Label()
                            {
                                Text = lang == "en" ? TA.Plans[Plan].Coverages[i].CoverageDetails[ii].RemarkEng : TA.Plans[Plan].Coverages[i].CoverageDetails[ii].Remark,
                                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                Margin = new Thickness(0, 0, 0, 10)
                            };

                            SubCoverage.Children.Add(Rem);
                            Grid.SetRow(Rem, 1);
                            Grid.SetColumn(Rem, 1);

                            //Status for price or check box status
                            if (TA.Plans[Plan].Coverages[i].CoverageDetails[ii].checkedFlag)
                            {
                                // A coverage marked by checkedFlag shows a tick in the right
                                // column instead of an amount.
                                Image img = new Image
                                {
                                    Source = ImageSource.FromResource("BrasaRex.Images.TA.utility_blacktick.png")
                                    ,
                                    WidthRequest = 18,
                                    HeightRequest = 18,
                                    HorizontalOptions = LayoutOptions.End,
                                    Margin = new Thickness(0, 10, 20, 0)
                                };

                                SubCoverage.Children.Add(img);
                                Grid.SetRow(img, 0);
                                Grid.SetRowSpan(img, 1);
                                Grid.SetColumn(img, 2);
                            }
                            else
                            {
                                // The unit suffix comes from the detail's Unit, compared in lower
                                // case, so "Bath" and "BATH" both give the THB text. "days" gives
                                // a word only for "en" or "th", and "text" or any unknown unit
                                // gives no suffix. For example Benefit "500" with Unit "Days"
                                // under "en" shows "500 Days".
                                var Unit2 = "";
                                var u = TA.Plans[Plan].Coverages[i].CoverageDetails[ii].Unit;
                                if (u.ToLower() == "bath")
                                {
                                    Unit2 = TAResources.THB;
                                }
                                else if (u.ToLower() == "days")
                                {
                                    if (lang == "en")
                                    {
                                        Unit2 = "Days";
                                    }
                                    else if (lang == "th")
                                    {
                                        Unit2 = "วัน";
                                    }
                                }
                                else if (u.ToLower() == "text")
                                {
                                    Unit2 = "";
                                }

                                var PriceCompare = new Label()
                                {
                                    HorizontalOptions = LayoutOptions.End,
                                    Text = TA.Plans[Plan].Coverages[i].CoverageDetails[ii].Benefit + " " + Unit2,
                                    Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                    Margin = new Thickness(0, 10, 20, 0),


                                };

                                SubCoverage.Children.Add(PriceCompare);
                                Grid.SetRow(PriceCompare, 0);
                                Grid.SetRowSpan(PriceCompare, 1);
                                Grid.SetColumn(PriceCompare, 2);
                            }

                            PlanStack.Children.Add(SubCoverage);

                            PlanStack.Children.Add(Lines2);
                        }

                    }
                    // The waiting sign shown by the constructor or by select_plan is removed only
                    // once a coverage list has been drawn, and Next is enabled at the same point.
                    FullWaitingSign.RemoveWaitingSign(this);
                    ChangeColorButton(true);

                });

            }
            catch (Exception e2)
            {
              
            }

        }


        /// <summary>
        /// Called by a tab tap or by PageLoad with a tab grid as sender. It walks each grid in
        /// TabPlan and each tab inside it, shows the underline of the tab that equals sender and
        /// hides every other underline.
        /// </summary>
        private void select_plan(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Advances once for every tab visited, so within the tab grid it equals the tab's
                // column position, which PageLoad set from the plan index.
                var count = 0;
                var SelectPlan = (Grid)sender;


                foreach (View view in TabPlan.Children)
                {
                    if (view is Grid)
                    {
                        var TabPlan = view as Grid;

                        foreach (View child in TabPlan.Children)
                        {
                            if (child == SelectPlan)
                            {
                                var Gchild = (child as Grid);
                                if (Gchild is Grid)
                                {
                                    foreach (View view2 in (Gchild as Grid).Children)
                                    {
                                        if (view2 is BoxView)
                                        {
                                            view2.IsVisible = true;
                                            // The match sets the shared selection and redraws the
                                            // coverage for that index; MainLoadForm then removes
                                            // the waiting sign shown above.
                                            selectPlan = count;
                                            MainLoadForm(TA, count);
                                        }
                                    }
                                }




                            }
                            else
                            {
                                var Gchild = (child as Grid);
                                if (Gchild is Grid)
                                {
                                    foreach (View view2 in (Gchild as Grid).Children)
                                    {
                                        if (view2 is BoxView)
                                        {
                                            view2.IsVisible = false;
                                        }


                                    }

                                }

                            }
                            count++;
                        }
                    }
                }
            }
            catch (Exception e2)
            {
            }
        }

        /// <summary>
        /// Goes back to the previous page; the data passed into this page is not changed by this.
        /// </summary>
        async void btnBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();

        }

        /// <summary>
        /// Ignored while a submit is running. The work runs on a worker thread: fill the entities,
        /// save them with KeepInfoToTemp, then on the main thread load the address list and open
        /// the traveller page, or open an error page.
        /// </summary>
        void btnNext_Clicked(object sender, EventArgs e)
        {
            if (_isClicked == false)
            {
                _isClicked = true;

                var task = Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    // Must come before the save, because KeepInfoToTemp sends TAInfo with the plan
                    // and premiums this step writes into it.
                    QuotationInfoToEntity();
                    try
                    {
                        statusTransactionState = await connection.KeepInfoToTemp(transactionID, TAInfo, "");
                        if (statusTransactionState.Result)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The address list is fetched only after a successful save and is
                                // handed to the traveller page; if the request fails, its error
                                // message is shown instead.
                                var LStandard = await connection.TAListAddressValue();

                                FullWaitingSign.RemoveWaitingSign(this);
                                if (LStandard.IsError())
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(LStandard.ErrorMessage));
                                    return;
                                }
                                await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceTravellerInformaiton1(TAInfo, master, LStandard));
                            });
                        }
                        else if (statusTransactionState.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(statusTransactionState.ErrorMessage));
                            });

                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                            });
                        }
                    }
                    catch (Exception e2)
                    {
                        // Only exceptions from the save are caught here; clearing _isClicked lets
                        // the user press Next again.
                        FullWaitingSign.RemoveWaitingSign(this);
                        _isClicked = false;
                    }
                    
                });
            }


        }

        /// <summary>
        /// Removes dashes from the phone number in the resources and, if anything remains, dials it
        /// through the platform's IPhoneCall service.
        /// </summary>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                string num = TAResources.telNo.Replace("-", string.Empty);
                if (!string.IsNullOrEmpty(num))
                {
                    DependencyService.Get<IPhoneCall>().MakeCall(num);
                    return;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Copies the plan at selectPlan into TAInfo and the shared TADetailModel.Current. Sale and
        /// the Insured list are replaced each time, so pressing Next again does not stack entries.
        /// TAInfo.Plan is also what PageLoad uses to preselect the tab later.
        /// </summary>
        private void QuotationInfoToEntity()
        {
            try
            {
                var PlanNow = TA.Plans[selectPlan];

                TAInfo.Plan = PlanNow.PlanCode;
                // The display name follows lang, but Sale keeps both language names.
                TADetailModel.Current.Planname = lang == "en" ? PlanNow.PlanNameEng : PlanNow.PlanName;
                TADetailModel.Current.alvavikEntity.Sale = new SaleAlvavikEntity();
                TADetailModel.Current.alvavikEntity.Sale.Productcode = PlanNow.PlanCode;
                TADetailModel.Current.alvavikEntity.Sale.ProductName = PlanNow.PlanName;
                TADetailModel.Current.alvavikEntity.Sale.ProductNameEng = PlanNow.PlanNameEng;
                TADetailModel.Current.alvavikEntity.Insured = new System.Collections.Generic.List<Insured>();
                
                TAInfo.Net = PlanNow.Net.ToString();
                TAInfo.Stamp = PlanNow.Stamp.ToString();
                TAInfo.Vat = PlanNow.Vat.ToString();
                TAInfo.Gross = PlanNow.Gross.ToString();
                TAInfo.PlanCode = PlanNow.PlanCode.ToString();

                // One Insured entry per traveller. NumOfTraveler must be a whole number in text
                // form, since int.Parse throws otherwise. Every entry gets the same premium
                // figures, a VAT rate of 7, empty address and payee objects, and a one-based
                // SeqNo; "3" travellers give SeqNo 1, 2 and 3.
                for (var i = 0; i < int.Parse(TAInfo.NumOfTraveler); i++)
				{
                    TADetailModel.Current.alvavikEntity.Insured.Add(new Insured()
                    {
                        NetPremium = PlanNow.Net.ToString(),
                        Tax = PlanNow.Vat.ToString(),
                        Stamp = PlanNow.Stamp.ToString(),
                        Total = PlanNow.Gross.ToString(),
                        VatRate = 7,
                        Address = new Address() { Tumbol = new Tumbol(), Province = new Province(), District = new District() },
                        Payee = new Payee() { Address = new Address() { Tumbol = new Tumbol(), Province = new Province(), District = new District() } },
                        SeqNo = (i + 1)
                    });
                }



            }
            catch (Exception e2)
            {

            }
        }


        /// <summary>
        /// Sets Next's IsEnabled to status, false by default. The constructor calls it with no
        /// argument to disable the button, and MainLoadForm passes true once the coverage list is
        /// drawn.
        /// </summary>
        private void ChangeColorButton(bool status = false)
        {

            if (status == true)
            {
                btnNext.IsEnabled = status;
            }
            else
            {
                btnNext.IsEnabled = status;
            }

        }



    }
}
