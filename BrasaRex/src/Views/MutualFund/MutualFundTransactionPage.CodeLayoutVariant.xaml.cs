/*
 * Builds the mutual fund transaction page in code and handles taps on it. The constructor builds
 * the controls, stores the account, token and preloaded lists, then binds a
 * MutualFundTransactionViewModel that supplies the list and search bindings. The four tabs change
 * which button row shows and which underline has height. The list views share two selection
 * handlers, which look the fund up in FundList, filter the asset managers, derive a Profilefund
 * and push a payment page. The control fields are assigned only in InitializeComponent, so it must
 * run before any handler or the label assignment.
 */
using BrasaRex.Data;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.MutualFund;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        private SyrorelBackNavigationBar CustomNavigationBar;
        private Label TabBuy;
        private Label TabSell;
        private Label TabSwitch;
        private Label TabRSP;
        /// <summary>
        /// A tab is marked active by giving its underline height 3 and the others height 0.
        /// </summary>
        private BoxView lineTabBuy;
        private BoxView lineTabSell;
        private BoxView lineTabSwitch;
        private BoxView lineTabRSP;
        private AbsoluteLayout ContentLayout;
        private StackLayout MainTab;
        private Frame SearchBox;
        private Entry SearchData;
        private StackLayout TransMainTab;
        private Button groupFund;
        private Button groupAssetManage;
        private Button groupFundType;
        private StackLayout RSPMainTab;
        private Button groupBuy;
        private Button groupSell;
        private Button groupSwitch;
        private StackLayout SubTab;
        private ListView listDataFund;
        private ListView listDataGroupAsset;
        private ListView listDataFundRSP;
        private ListView listDataFundRSPSwitch;
        private Label LblNoDataTabBuy;
        private Button btnAddRSP;

        public MutualFundTransactionViewModel MutualFundTransactionViewModel { get; set; }
        public Account Account { get; set; }
        public string Token { get; set; }
        public string MemberNo { get; set; }
        /// <summary>
        /// Both selection handlers look up funds here by ProjectId; a row with no match yields
        /// null.
        /// </summary>
        public List<SaleCondition> FundList { get; set; }
        /// <summary>
        /// Filtered by AMCProjectID in the selection handlers; OnSelected also passes its first
        /// element to MutualFundPaymentPage.
        /// </summary>
        public List<MFAssetManagement> AssetManageList { get; set; }
        /// <summary>
        /// Matched by MutualfundTypeParentDescTh against the selected fund's FundTypeName to build
        /// a Profilefund.
        /// </summary>
        public List<MFTypeParent> MFTypeParentList { get; set; }
        public List<AssetManageFundObject> AssetManageFund { get; set; }
        /// <summary>
        /// Passed whole to AddRSPPage by the Add RSP button.
        /// </summary>
        public List<RSPObject> RSPList { get; set; }
        public SaleCondition FundData { get; set; }
        public MutualFundTransactionPage(Account account, string token, Profilefund profilefund, List<SaleCondition> objFund, List<MFAssetManagement> objAssetManageFund, List<MFTypeParent> objMFTypeParent, List<AssetManageFundObject> objAssetManageFundData, List<RSPObject> objRSP, string memberNo)
        {
            // Builds every control in code, so it must run before the label assignment below. That
            // assignment replaces the "NullValue" text set during construction with
            // R.No_Data_Message.
            InitializeComponent();
            Account = account;
            Token = token;
            FundList = objFund;
            AssetManageList = objAssetManageFund;
            MFTypeParentList = objMFTypeParent;
            AssetManageFund = objAssetManageFundData;
            RSPList = objRSP;
            MemberNo = memberNo;
            // The list and search bindings ("mutualfundList", "group", "rspList", "SearchText")
            // resolve against this view model. The view model gets null for the profile fund, not
            // the constructor's profilefund argument.
            BindingContext = MutualFundTransactionViewModel = new MutualFundTransactionViewModel(account, token, null, objFund, objAssetManageFund, objMFTypeParent, objAssetManageFundData, objRSP, memberNo);
            // This is the same background colour that InitializeComponent already set.
            BackgroundColor = (Color)Application.Current.Resources["WhiteBackgroundColor"];

            LblNoDataTabBuy.Text = R.No_Data_Message;
        }

        /// <summary>
        /// Resolves a localized string from MutualFundResources by calling the markup extension
        /// directly with no service provider.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { ClassName = "MutualFundResources", Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The indexer and cast are unchecked, so a missing key or a value that is not a Color
        /// throws.
        /// </summary>
        private static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Grid rows: 0 nav bar, 1 header, 2 tabs, 3 search and group buttons, 4 lists (Star, takes
        /// the leftover height), 5 Add RSP button.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = ResourceColor("WhiteBackgroundColor");

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Navigation bar
            CustomNavigationBar = new SyrorelBackNavigationBar();
            CustomNavigationBar.Text = Translate("MutualFundText");
            Grid.SetRow(CustomNavigationBar, 0);
            Grid.SetColumn(CustomNavigationBar, 0);
            CustomNavigationBar.Clicked += BackButton_Clicked;
            mainGrid.Children.Add(CustomNavigationBar);

            // Header
            var headerLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 0, 5, 0),
                HeightRequest = 64,
                Padding = new Thickness(0)
            };
            Grid.SetRow(headerLayout, 1);
            Grid.SetColumn(headerLayout, 0);
            var headerLabel = new Label
            {
                Text = Translate("header_Fund_Transaction"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headerLayout.Children.Add(headerLabel);
            mainGrid.Children.Add(headerLayout);

            // Tabs
            var tabGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, -10),
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(tabGrid, 2);
            Grid.SetColumn(tabGrid, 0);
            tabGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(47) });
            tabGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tabGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tabGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            TabBuy = new Label();
            AddTabHeader(tabGrid, TabBuy, 0, "tabGroup_Fund_Transaction_Buy", "Style-Label-Action-16", TabBuy_Click);
            TabSell = new Label();
            AddTabHeader(tabGrid, TabSell, 1, "tabGroup_Fund_Transaction_Sell", "Style-Label-Action-16d", TabSell_Click);
            TabSwitch = new Label();
            AddTabHeader(tabGrid, TabSwitch, 2, "tabGroup_Fund_Transaction_Switch", "Style-Label-Action-16d", TabSwitch_Click);
            TabRSP = new Label();
            AddTabHeader(tabGrid, TabRSP, 3, "tabGroup_Fund_Transaction_RSP", "Style-Label-Action-16d", TabRSP_Click);

            lineTabBuy = new BoxView();
            AddTabLine(tabGrid, lineTabBuy, 0);
            lineTabSell = new BoxView();
            AddTabLine(tabGrid, lineTabSell, 1);
            lineTabSwitch = new BoxView();
            AddTabLine(tabGrid, lineTabSwitch, 2);
            lineTabRSP = new BoxView();
            AddTabLine(tabGrid, lineTabRSP, 3);

            var contentHolder = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(3, -12, 0, 0),
                BackgroundColor = Color.FromHex("#EEEEEE")
            };
            Grid.SetRow(contentHolder, 2);
            Grid.SetColumnSpan(contentHolder, 4);
            ContentLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(ContentLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ContentLayout, AbsoluteLayoutFlags.SizeProportional);
            contentHolder.Children.Add(ContentLayout);
            tabGrid.Children.Add(contentHolder);

            var tabDivider = new BoxView
            {
                HeightRequest = 2,
                BackgroundColor = Color.FromHex("#EEEEEE")
            };
            Grid.SetRow(tabDivider, 3);
            Grid.SetColumnSpan(tabDivider, 4);
            tabGrid.Children.Add(tabDivider);
            mainGrid.Children.Add(tabGrid);

            // Search and group buttons
            MainTab = new StackLayout
            {
                IsVisible = true,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(20, 22, 20, 0),
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(MainTab, 3);
            Grid.SetColumn(MainTab, 0);

            SearchBox = new Frame
            {
                BorderColor = Color.FromHex("#E6E6E6"),
                HasShadow = false,
                CornerRadius = 5,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 10, 0, 0),
                HeightRequest = 50,
                WidthRequest = 334
            };
            var searchContent = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(13, 0, 0, 0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(searchContent, 0);
            Grid.SetColumn(searchContent, 0);
            var searchIcon = new Image
            {
                Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.MutualFund.MF_utilitySearch.png" }).ProvideValue(null),
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.Start
            };
            searchContent.Children.Add(searchIcon);
            SearchData = new Entry
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(16, 0, 0, 0),
                Placeholder = Translate("PlaceholderText"),
                HeightRequest = 50,
                WidthRequest = 334
            };
            SearchData.SetBinding(Entry.TextProperty, "SearchText");
            SearchData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBody");
            SearchData.TextChanged += OnTextChanged;
            SearchData.Focused += OnFocused;
            SearchData.Unfocused += OnUnFocused;
            searchContent.Children.Add(SearchData);
            SearchBox.Content = searchContent;
            MainTab.Children.Add(SearchBox);

            TransMainTab = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 18, 0, 20)
            };
            groupFund = CreateGroupButton("btn_Group_Fund", 85, groupFund_Clicked);
            TransMainTab.Children.Add(groupFund);
            groupAssetManage = CreateGroupButton("btn_Group_Asset_Mange", 125, groupAssetMange_Clicked);
            groupAssetManage.Margin = new Thickness(5, 0, 0, 0);
            TransMainTab.Children.Add(groupAssetManage);
            groupFundType = CreateGroupButton("btn_Group_Fund_Type", 95, gropFundType_Clicked);
            groupFundType.Margin = new Thickness(5, 0, 0, 0);
            TransMainTab.Children.Add(groupFundType);
            MainTab.Children.Add(TransMainTab);

            RSPMainTab = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 5, 0, 16),
                IsVisible = false
            };
            groupBuy = CreateGroupButton("btn_Group_Buy", 100, groupBuy_Clicked);
            RSPMainTab.Children.Add(groupBuy);
            groupSell = CreateGroupButton("btn_Group_Sell", 100, groupSell_Clicked);
            groupSell.Margin = new Thickness(5, 0, 0, 0);
            RSPMainTab.Children.Add(groupSell);
            groupSwitch = CreateGroupButton("btn_Group_Switch", 100, groupSwitch_Clicked);
            groupSwitch.Margin = new Thickness(5, 0, 0, 0);
            RSPMainTab.Children.Add(groupSwitch);
            MainTab.Children.Add(RSPMainTab);
            mainGrid.Children.Add(MainTab);

            // Lists
            SubTab = new StackLayout
            {
                IsVisible = true,
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(SubTab, 4);
            Grid.SetColumn(SubTab, 0);

            listDataFund = new ListView
            {
                Margin = new Thickness(0, 10, 0, 0),
                HasUnevenRows = true,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None
            };
            listDataFund.SetBinding(ListView.ItemsSourceProperty, "mutualfundList");
            listDataFund.ItemSelected += OnSelected;
            listDataFund.ItemTemplate = new DataTemplate(LoadFundTemplate);
            SubTab.Children.Add(listDataFund);

            listDataGroupAsset = new ListView
            {
                Margin = new Thickness(0, 10, 0, 0),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                IsGroupingEnabled = true,
                IsVisible = false
            };
            listDataGroupAsset.SetBinding(ListView.ItemsSourceProperty, "group");
            listDataGroupAsset.ItemSelected += OnSelected;
            listDataGroupAsset.GroupHeaderTemplate = new DataTemplate(LoadAssetGroupHeaderTemplate);
            listDataGroupAsset.ItemTemplate = new DataTemplate(LoadAssetFundTemplate);
            SubTab.Children.Add(listDataGroupAsset);

            listDataFundRSP = new ListView
            {
                Margin = new Thickness(0, 10, 0, 0),
                HasUnevenRows = true,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                IsVisible = false
            };
            listDataFundRSP.SetBinding(ListView.ItemsSourceProperty, "rspList");
            listDataFundRSP.ItemSelected += OnSelectedRSP;
            listDataFundRSP.ItemTemplate = new DataTemplate(LoadRSPTemplate);
            SubTab.Children.Add(listDataFundRSP);

            listDataFundRSPSwitch = new ListView
            {
                Margin = new Thickness(0, 10, 0, 0),
                HasUnevenRows = true,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                IsVisible = false
            };
            listDataFundRSPSwitch.SetBinding(ListView.ItemsSourceProperty, "rspList");
            listDataFundRSPSwitch.ItemSelected += OnSelectedRSP;
            listDataFundRSPSwitch.ItemTemplate = new DataTemplate(LoadRSPSwitchTemplate);
            SubTab.Children.Add(listDataFundRSPSwitch);

            LblNoDataTabBuy = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 30, 0, 0),
                Text = Translate("NullValue")
            };
            LblNoDataTabBuy.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            SubTab.Children.Add(LblNoDataTabBuy);
            mainGrid.Children.Add(SubTab);

            // Add RSP button
            btnAddRSP = new Button
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20),
                Text = Translate("btn_Add_RSP"),
                IsVisible = false
            };
            Grid.SetRow(btnAddRSP, 5);
            Grid.SetColumn(btnAddRSP, 0);
            btnAddRSP.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            btnAddRSP.Clicked += btnAddRSP_Clicked;
            mainGrid.Children.Add(btnAddRSP);

            Content = mainGrid;
        }

        /// <summary>
        /// The tap recognizer sits on the holder rather than the label, so the whole tab column
        /// responds, not just the text.
        /// </summary>
        private static void AddTabHeader(Grid tabGrid, Label label, int column, string textKey, string styleKey, EventHandler tapped)
        {
            // The holder fills the whole tab column, so the tap target spans its full width while
            // the label stays centred.
            var holder = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(holder, 0);
            Grid.SetColumn(holder, column);
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            holder.GestureRecognizers.Add(tap);
            label.Text = Translate(textKey);
            label.Margin = new Thickness(10, 0, 10, 0);
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            label.HorizontalOptions = LayoutOptions.Center;
            holder.Children.Add(label);
            tabGrid.Children.Add(holder);
        }

        /// <summary>
        /// The 33 top margin inside the 47-high tab row puts the 3-high underline just below the
        /// tab label, in the same cell.
        /// </summary>
        private static void AddTabLine(Grid tabGrid, BoxView line, int column)
        {
            var holder = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 33, 0, 0),
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(holder, 0);
            Grid.SetColumn(holder, column);
            // All four underlines start at height 3; they differ only after a tab handler sets the
            // inactive ones to 0.
            line.HeightRequest = 3;
            line.BackgroundColor = ResourceColor("SunflowerYellowTwoColor");
            line.Margin = new Thickness(0);
            holder.Children.Add(line);
            tabGrid.Children.Add(holder);
        }

        /// <summary>
        /// CornerRadius 16 is half the 32 height, which gives the button rounded pill ends.
        /// TextColor and BackgroundColor are set locally, so they take precedence over the same
        /// properties in the dynamic style.
        /// </summary>
        private static Button CreateGroupButton(string textKey, double width, EventHandler clicked)
        {
            var button = new Button
            {
                Text = Translate(textKey),
                HeightRequest = 32,
                WidthRequest = width,
                TextColor = ResourceColor("BlackColor"),
                BackgroundColor = Color.LightGray,
                CornerRadius = 16
            };
            button.Clicked += clicked;
            // Applied as a dynamic resource, so later changes to this style reach the button.
            button.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyBold");
            return button;
        }

        /// <summary>
        /// PopAsync is posted to the main thread, and the handler returns before the pop completes.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PopAsync();
            });
        }

        /// <summary>
        /// The Buy tab is the only tab that shows the search box and the fund, asset manager and
        /// fund type group buttons.
        /// </summary>
        async void TabBuy_Click(object sender, EventArgs e)
        {
            // Tab handlers change only underline heights, button-row visibility and the group
            // buttons' ClassId; list visibility and btnAddRSP stay as they are.
            lineTabBuy.HeightRequest = 3;

            lineTabSell.HeightRequest = 0;
            lineTabSwitch.HeightRequest = 0;
            lineTabRSP.HeightRequest = 0;

            // Every tab handler keeps groupBuy and groupSell at height 32.
            groupBuy.HeightRequest = 32;
            MainTab.IsVisible = true;
            // The RSP button row stays hidden, so Buy shows only the search box and the fund group
            // buttons.
            RSPMainTab.IsVisible = false;

            lineTabSell.HeightRequest = 0;

            groupSell.HeightRequest = 32;

            // Every tab except Switch resets the group buttons' ClassId to "0".
            groupFund.ClassId = "0";
            groupAssetManage.ClassId = "0";
            groupFundType.ClassId = "0";

        }

        /// <summary>
        /// Sell hides both button rows and leaves only the lists visible.
        /// </summary>
        void TabSell_Click(object sender, EventArgs e)
        {
            // The Sell underline becomes active and the other three drop to height 0.
            lineTabSell.HeightRequest = 3;
            lineTabBuy.HeightRequest = 0;
            lineTabSwitch.HeightRequest = 0;
            lineTabRSP.HeightRequest = 0;

            groupBuy.HeightRequest = 32;
            MainTab.IsVisible = false;
            RSPMainTab.IsVisible = false;

            lineTabSell.HeightRequest = 3;

            groupSell.HeightRequest = 32;

            groupFund.ClassId = "0";
            groupAssetManage.ClassId = "0";
            groupFundType.ClassId = "0";
        }

        /// <summary>
        /// RSP hides the search row and shows the buy, sell and switch group buttons instead.
        /// </summary>
        async void TabRSP_Click(object sender, EventArgs e)
        {
            // lineTabSell is cleared further down, so after the handler only the RSP underline has
            // height 3.
            lineTabRSP.HeightRequest = 3;
            lineTabBuy.HeightRequest = 0;
            lineTabSwitch.HeightRequest = 0;

            groupBuy.HeightRequest = 32;
            MainTab.IsVisible = false;
            RSPMainTab.IsVisible = true;

            lineTabSell.HeightRequest = 0;

            groupSell.HeightRequest = 32;

            groupFund.ClassId = "0";
            groupAssetManage.ClassId = "0";
            groupFundType.ClassId = "0";
            // The loading popup is shown for a fixed 3000 ms and is not tied to any data load. The
            // click returns at once, and a second tap starts a second timer.
            Device.BeginInvokeOnMainThread(async () =>
            {
                LoadingPopup.Instance.ShowLoading();
                await Task.Delay(3000);
                LoadingPopup.Instance.HideLoading();
            });
        }

        /// <summary>
        /// Switch changes visibility and heights only, and leaves ClassId values as they were.
        /// </summary>
        async void TabSwitch_Click(object sender, EventArgs e)
        {
            // Only the Switch underline keeps height 3; the other three drop to 0.
            lineTabSwitch.HeightRequest = 3;
            lineTabBuy.HeightRequest = 0;
            lineTabSell.HeightRequest = 0;
            lineTabRSP.HeightRequest = 0;

            groupBuy.HeightRequest = 32;
            // Like Sell, Switch hides both button rows.
            MainTab.IsVisible = false;
            RSPMainTab.IsVisible = false;

            lineTabSwitch.HeightRequest = 3;

            groupSell.HeightRequest = 32;
        }

        /// <summary>
        /// Shared by the fund list and the grouped asset list, whose rows are both read as
        /// SaleCondition.
        /// </summary>
        private async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with null, and this
            // return absorbs that. Clearing the selection also lets the same row be tapped twice
            // in a row.
            if (e.SelectedItem == null)
                return;

            ((ListView)sender).SelectedItem = null;

            // The fund is looked up again in FundList by ProjectId instead of using the tapped row
            // itself.
            var FundResult = FundList.FirstOrDefault(x => x.ProjectId == ((SaleCondition)e.SelectedItem).ProjectId);

            // Starts empty, so when no asset manager matches, an empty list goes to the payment
            // page.
            List<MFAssetManagement> objFilterAsset = new List<MFAssetManagement>();

            // The empty-ProjectId check runs inside the loop, so when AssetManageList is empty no
            // alert is shown and navigation goes ahead. The alert is not awaited.
            foreach (var item in AssetManageList)
            {
                // Reading ProjectId needs FundResult to be non-null, meaning the tapped row's
                // ProjectId must exist in FundList.
                if (String.IsNullOrEmpty(FundResult.ProjectId))
                {
                    objFilterAsset = null;
                    DisplayAlert("กรุณาตรวจสอบ", "กรุณาเลือกรายการใหม่", "ตกลง");
                    return;
                }
                else
                {
                    // Keeps only the asset managers whose AMCProjectID matches the fund's
                    // AMCProjectId. The result can be empty.
                    if (item.AMCProjectID == FundResult.AMCProjectId)
                    {
                        objFilterAsset.Add(item);
                    }
                }
            }

            Profilefund profilefund = null;

            // Matches the parent type by its Thai description and stops at the first hit. If
            // nothing matches, profilefund stays null and is passed on as null.
            foreach (var item in MFTypeParentList)
            {
                if(item.MutualfundTypeParentDescTh == FundResult.FundTypeName)
                {
                    profilefund = new Profilefund();
                    profilefund.ClassAdCode = FundResult.ClassAdCode;
                    profilefund.MutualfundTypeParentCode = item.MutualfundTypeParentCode;
                    profilefund.MutualfundTypeParentDescTh = item.MutualfundTypeParentDescTh;
                    profilefund.MutualfundTypeParentDescEn = item.MutualfundTypeParentDescEn;
                    profilefund.MutualfundTypeCode = FundResult.FundTypeCode;
                    profilefund.MutualfundTypeDescTh = FundResult.FundTypeName;
                    // The English type description gets the same FundTypeName value as the Thai
                    // one.
                    profilefund.MutualfundTypeDescEn = FundResult.FundTypeName;
                    break;
                }
            }

            // AssetManageList[0] requires a non-empty asset manager list, otherwise this line
            // throws.
            await Navigation.PushAsync(new MutualFundPaymentPage(Account, Token, profilefund, FundResult, AssetManageList[0], FundResult.ProjectId, objFilterAsset, null, null));
        }
        /// <summary>
        /// Same flow as OnSelected, for the two RSP lists, whose rows are RSPObject. Only ProjectId
        /// is taken from the row.
        /// </summary>
        private async void OnSelectedRSP(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            ((ListView)sender).SelectedItem = null;

            // Unlike OnSelected, a fund missing from FundList is caught here, before any of its
            // fields are read.
            var FundResult = FundList.FirstOrDefault(x => x.ProjectId == ((RSPObject)e.SelectedItem).ProjectId);
            if (FundResult == null)
            {
                DisplayAlert("กรุณาตรวจสอบ", "กรุณาเลือกรายการใหม่", "ตกลง");
                return;
            }

            List<MFAssetManagement> objFilterAsset = new List<MFAssetManagement>();

            // This applies the same AMCProjectID filter as OnSelected, with the same
            // empty-ProjectId alert inside the loop.
            foreach (var item in AssetManageList)
            {
                if (String.IsNullOrEmpty(FundResult.ProjectId))
                {
                    objFilterAsset = null;
                    DisplayAlert("กรุณาตรวจสอบ", "กรุณาเลือกรายการใหม่", "ตกลง");
                    return;
                }
                else
                {
                    if (item.AMCProjectID == FundResult.AMCProjectId)
                        objFilterAsset.Add(item);
                }
            }

            Profilefund profilefund = null;

            // If no parent type description matches FundTypeName, profilefund stays null and is
            // passed on as null.
            foreach (var item in MFTypeParentList)
            {
                if (item.MutualfundTypeParentDescTh == FundResult.FundTypeName)
                {
                    profilefund = new Profilefund();
                    profilefund.ClassAdCode = FundResult.ClassAdCode;
                    profilefund.MutualfundTypeParentCode = item.MutualfundTypeParentCode;
                    profilefund.MutualfundTypeParentDescTh = item.MutualfundTypeParentDescTh;
                    profilefund.MutualfundTypeParentDescEn = item.MutualfundTypeParentDescEn;
                    profilefund.MutualfundTypeCode = FundResult.FundTypeCode;
                    profilefund.MutualfundTypeDescTh = FundResult.FundTypeName;
                    profilefund.MutualfundTypeDescEn = FundResult.FundTypeName;
                    break;
                }
            }

            // The filtered asset list is passed in two argument positions.
            await Navigation.PushAsync(new MutualFundPaymentRSPPage(Account, Token, profilefund, FundResult, objFilterAsset, FundResult.ProjectId, objFilterAsset));
        }
        /// <summary>
        /// Hands the whole RSPList to the add page and pushes it on the main thread.
        /// </summary>
        void btnAddRSP_Clicked(System.Object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Passes the list that the constructor received as objRSP and stored in RSPList.
                await Navigation.PushAsync(new AddRSPPage(Account, Token, RSPList));
            });
        }

    }
}
