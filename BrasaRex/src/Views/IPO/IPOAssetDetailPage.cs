/*
 * Builds the IPO detail page in code: a back bar above a scrolling grid of labels bound to
 * view-model properties, with tappable factsheet and prospectus links.
 */
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.IPO
{
    public partial class IPOAssetDetailPage : ContentPage
    {
        private SyrorelBackNavigationBar btnBack;
        /// <summary>
        /// Empty 52-unit-high layout in body row 5, left for quick actions.
        /// </summary>
        private AbsoluteLayout QuickActionBarLayout;
        private Grid gridWhiteGray;

        /// <summary>
        /// Builds the page in code; rows shown and their fixed row indexes must stay in step with
        /// the row definitions.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string className, string text) =>
                (string)((IMarkupExtension)new TranslateExtension { ClassName = className, Text = text }).ProvideValue(null);
            Color ResourceColor(string key) => (Color)Application.Current.Resources[key];
            Style ResourceStyle(string key) => (Style)Application.Current.Resources[key];
            ImageSource ResourceImage(string source) =>
                (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);

            BackgroundColor = Color.White;

            var grid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d, Padding = new Thickness(0d) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backBar = new SyrorelBackNavigationBar();
            backBar.Text = Translate("StringResources", "button_back");
            backBar.Clicked += btnBack_Clicked;
            backBar.SetValue(SyrorelBackNavigationBar.ImageAutomationIdProperty, "btnBack_ipo");
            grid.Children.Add(backBar);
            btnBack = backBar;

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);
            Grid.SetColumn(scrollView, 0);

            var bodyGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d, Padding = new Thickness(0d) };
            for (int row = 0; row < 8; row++)
            {
                bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            var bodyLeftColumn = new ColumnDefinition();
            bodyLeftColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("LeftColumnWidth"));
            bodyGrid.ColumnDefinitions.Add(bodyLeftColumn);
            bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var setCode = new CustomLabel
            {
                Margin = new Thickness(20d, 0d, 20d, 0d),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsEllipsize = true,
                LineBreakMode = LineBreakMode.NoWrap,
                AutomationId = "lblSetCode_ipo"
            };
            Grid.SetColumnSpan(setCode, 2);
            setCode.SetBinding(Label.TextProperty, new Binding("SetCode"));
            setCode.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            bodyGrid.Children.Add(setCode);

            var setCodeDesc = new CustomLabel
            {
                Margin = new Thickness(20d, -2d, 20d, 0d),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                IsEllipsize = true,
                LineBreakMode = LineBreakMode.NoWrap,
                AutomationId = "lblSetCodeDesc_ipo"
            };
            Grid.SetRow(setCodeDesc, 1);
            Grid.SetColumnSpan(setCodeDesc, 2);
            setCodeDesc.SetBinding(Label.TextProperty, new Binding("SetCodeDescription"));
            setCodeDesc.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            bodyGrid.Children.Add(setCodeDesc);

            var datePeriodHeader = new Label
            {
                Margin = new Thickness(20d, 23d, 10d, 0d),
                Text = Translate("IPOResources", "Date_Period"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblDatePeriodHeader_ipo"
            };
            Grid.SetRow(datePeriodHeader, 2);
            Grid.SetColumnSpan(datePeriodHeader, 2);
            datePeriodHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            bodyGrid.Children.Add(datePeriodHeader);

            var datePeriod = new Label
            {
                Margin = new Thickness(20d, -2d, 10d, 0d),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BlackColor"),
                AutomationId = "lblDatePeriod_ipo"
            };
            Grid.SetRow(datePeriod, 3);
            Grid.SetColumnSpan(datePeriod, 2);
            datePeriod.SetBinding(Label.TextProperty, new Binding("DatePeriod"));
            datePeriod.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
            bodyGrid.Children.Add(datePeriod);

            var topLine = new BoxView
            {
                Margin = new Thickness(0d, 28d, 0d, 0d),
                Style = ResourceStyle("LineListView"),
                HeightRequest = 1d
            };
            Grid.SetRow(topLine, 4);
            Grid.SetColumnSpan(topLine, 2);
            bodyGrid.Children.Add(topLine);

            var quickActionBar = new AbsoluteLayout
            {
                Margin = new Thickness(0d, 0d, 0d, 0d),
                HeightRequest = 52d
            };
            Grid.SetRow(quickActionBar, 5);
            Grid.SetColumnSpan(quickActionBar, 2);
            bodyGrid.Children.Add(quickActionBar);
            QuickActionBarLayout = quickActionBar;

            var detailStack = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d, 0d, 0d, 0d),
                BackgroundColor = ResourceColor("WhiteGrayColor")
            };
            Grid.SetRow(detailStack, 6);
            Grid.SetColumn(detailStack, 0);
            Grid.SetColumnSpan(detailStack, 2);

            var detailGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d, Padding = new Thickness(0d) };
            for (int row = 0; row < 13; row++)
            {
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            var detailLeftColumn = new ColumnDefinition();
            detailLeftColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("LeftColumnWidth"));
            detailGrid.ColumnDefinitions.Add(detailLeftColumn);
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridWhiteGray = detailGrid;

            var assetDetailHeader = new Label
            {
                Margin = new Thickness(20d, 30d, 20d, 0d),
                Text = Translate("DebentureResources", "asset_detail"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblDetailHeader_ipo"
            };
            Grid.SetColumnSpan(assetDetailHeader, 2);
            assetDetailHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            detailGrid.Children.Add(assetDetailHeader);

            var assetAmountHeader = new Label
            {
                Margin = new Thickness(20d, 16d, 6d, 0d),
                Text = Translate("IPOResources", "Asset_Amount"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblIssueDateHeader_ipo"
            };
            Grid.SetRow(assetAmountHeader, 1);
            assetAmountHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            detailGrid.Children.Add(assetAmountHeader);

            var assetAmount = new Label
            {
                Margin = new Thickness(6d, 16d, 20d, 0d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblIssueDate_ipo"
            };
            Grid.SetRow(assetAmount, 1);
            Grid.SetColumn(assetAmount, 1);
            assetAmount.SetBinding(Label.TextProperty, new Binding("AssetAmount"));
            assetAmount.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            detailGrid.Children.Add(assetAmount);

            var bottomLine = new BoxView
            {
                Style = ResourceStyle("LineListView"),
                Margin = new Thickness(20d, 15d, 20d, 0d),
                HeightRequest = 1d
            };
            Grid.SetRow(bottomLine, 2);
            Grid.SetColumnSpan(bottomLine, 2);
            detailGrid.Children.Add(bottomLine);

            var assetUnitSetHeader = new Label
            {
                Margin = new Thickness(20d, 14d, 6d, 0d),
                Text = Translate("IPOResources", "Asset_UnitSet"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblMaturityDateHeader_ipo"
            };
            Grid.SetRow(assetUnitSetHeader, 3);
            assetUnitSetHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            detailGrid.Children.Add(assetUnitSetHeader);

            var assetUnitSet = new Label
            {
                Margin = new Thickness(6d, 14d, 20d, 0d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblMaturityDate_ipo"
            };
            Grid.SetRow(assetUnitSet, 3);
            Grid.SetColumn(assetUnitSet, 1);
            assetUnitSet.SetBinding(Label.TextProperty, new Binding("AssetUnitSet"));
            assetUnitSet.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            detailGrid.Children.Add(assetUnitSet);

            var bottomLine2 = new BoxView
            {
                Style = ResourceStyle("LineListView"),
                Margin = new Thickness(20d, 15d, 20d, 0d),
                HeightRequest = 1d
            };
            Grid.SetRow(bottomLine2, 4);
            Grid.SetColumnSpan(bottomLine2, 2);
            detailGrid.Children.Add(bottomLine2);

            var assetUnitHeader = new Label
            {
                Margin = new Thickness(20d, 14d, 6d, 0d),
                Text = Translate("IPOResources", "Asset_Unit"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblRiskLevelHeader_ipo"
            };
            Grid.SetRow(assetUnitHeader, 5);
            assetUnitHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            detailGrid.Children.Add(assetUnitHeader);

            var assetUnit = new Label
            {
                Margin = new Thickness(6d, 14d, 20d, 0d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblRiskLevel_ipo"
            };
            Grid.SetRow(assetUnit, 5);
            Grid.SetColumn(assetUnit, 1);
            assetUnit.SetBinding(Label.TextProperty, new Binding("AssetUnit"));
            assetUnit.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            detailGrid.Children.Add(assetUnit);

            var bottomLine3 = new BoxView
            {
                Style = ResourceStyle("LineListView"),
                Margin = new Thickness(20d, 15d, 20d, 0d),
                HeightRequest = 1d
            };
            Grid.SetRow(bottomLine3, 6);
            Grid.SetColumnSpan(bottomLine3, 2);
            detailGrid.Children.Add(bottomLine3);

            var downloadDocument = new Label
            {
                Margin = new Thickness(20d, 35d, 20d, 0d),
                Text = Translate("DebentureResources", "download_document"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblDownloadDocument_ipo"
            };
            Grid.SetRow(downloadDocument, 7);
            Grid.SetColumnSpan(downloadDocument, 2);
            downloadDocument.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            detailGrid.Children.Add(downloadDocument);

            var factsheetStack = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(20d, 17d, 0d, 0d),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(factsheetStack, 8);
            Grid.SetColumnSpan(factsheetStack, 2);

            var factsheetImage = new Image
            {
                Margin = new Thickness(0d, 0d, 0d, 0d),
                WidthRequest = 15d,
                HeightRequest = 10d,
                Source = ResourceImage("BrasaRex.Images.MutualFund.fundfactsheet_Icon.png"),
                AutomationId = "imgFactsheet_ipo"
            };
            factsheetStack.Children.Add(factsheetImage);

            var factsheetLabel = new Label
            {
                Margin = new Thickness(8d, 0d, 0d, 0d),
                Text = Translate("DebentureResources", "factsheet"),
                TextColor = ResourceColor("ReddishGrayColor"),
                AutomationId = "lblFactsheet_ipo"
            };
            factsheetLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            var factsheetTap = new TapGestureRecognizer();
            factsheetTap.Tapped += Factsheet_Tapped;
            factsheetLabel.GestureRecognizers.Add(factsheetTap);
            factsheetStack.Children.Add(factsheetLabel);
            detailGrid.Children.Add(factsheetStack);

            var bottomLine4 = new BoxView
            {
                Style = ResourceStyle("LineListView"),
                Margin = new Thickness(20d, 15d, 20d, 0d),
                HeightRequest = 1d
            };
            Grid.SetRow(bottomLine4, 9);
            Grid.SetColumnSpan(bottomLine4, 2);
            detailGrid.Children.Add(bottomLine4);

            var prospectusStack = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(20d, 15d, 0d, 0d),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(prospectusStack, 10);
            Grid.SetColumnSpan(prospectusStack, 2);

            var prospectusImage = new Image
            {
                Margin = new Thickness(0d, 0d, 0d, 0d),
                WidthRequest = 15d,
                HeightRequest = 10d,
                ScaleY = 1.3d,
                ScaleX = 1.35d,
                Source = ResourceImage("BrasaRex.Images.MutualFund.quickStatement.png"),
                AutomationId = "imgProspectus_debenture"
            };
            prospectusStack.Children.Add(prospectusImage);

            var prospectusLabel = new Label
            {
                Margin = new Thickness(7d, 0d, 0d, 0d),
                Text = Translate("DebentureResources", "prospectus"),
                TextColor = ResourceColor("ReddishGrayColor"),
                AutomationId = "lblProspectus_debenture"
            };
            prospectusLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            var prospectusTap = new TapGestureRecognizer();
            prospectusTap.Tapped += Prospectus_Tapped;
            prospectusLabel.GestureRecognizers.Add(prospectusTap);
            prospectusStack.Children.Add(prospectusLabel);
            detailGrid.Children.Add(prospectusStack);

            var bottomLine5 = new BoxView
            {
                Style = ResourceStyle("LineListView"),
                Margin = new Thickness(20d, 13d, 20d, 20d),
                HeightRequest = 1d
            };
            Grid.SetRow(bottomLine5, 11);
            Grid.SetColumnSpan(bottomLine5, 2);
            detailGrid.Children.Add(bottomLine5);

            var assetDetail = new Label
            {
                Margin = new Thickness(20d, 16d, 20d, 5d),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lblAssetDetail_ipo"
            };
            Grid.SetRow(assetDetail, 12);
            Grid.SetColumnSpan(assetDetail, 2);
            assetDetail.SetBinding(Label.TextProperty, new Binding("AssetDetailIPO"));
            assetDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            detailGrid.Children.Add(assetDetail);

            detailStack.Children.Add(detailGrid);
            bodyGrid.Children.Add(detailStack);
            scrollView.Content = bodyGrid;
            grid.Children.Add(scrollView);
            Content = grid;
        }
    }
}
