/*
 * Builds the robo investment result page in code: a back bar, a header and a scrolling body whose
 * texts, images and visibility come from bindings to property paths on the BindingContext.
 * InitializeComponent assembles the tree and calls CreateAllocationRow once per asset class to
 * build the chart legend. The two CustomWebView fields are created with no content set here.
 */
using BrasaRex.Controllers;
using BrasaRex.Helpers;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Pages.Topup;
using BrasaRex.Views.RoboForm;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    public partial class RoboInvestmentModelPage_New : ContentPage
    {
        private SyrorelBackNavigationBar CloseNavigationBar;
        private CustomWebView WebView;
        private StackLayout stFundGroup;
        private StackLayout stOption2;
        private StackLayout stOptionDetal;
        private Label Lbl_SolutionRecommendation;
        private Label Lbl_ChartHeader;
        private CustomWebView WebViewOption;

        public RoboInvestmentModelPage_New()

        {
            InitializeComponent();
        }

        private static Color GetColorResource(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Resolves a localized string from the RoboResources class by running the
        /// TranslateExtension directly, passing null as the service provider.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new TranslateExtension { ClassName = "RoboResources", Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource GetImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// The root grid has two auto rows for the bar and the header, then a star row so the
        /// scroll view takes the remaining height. In the content grid, the isTypeAll and isTypeE
        /// layouts share row 1, so their bound flags decide which of them is shown.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = GetColorResource("WhiteBackgroundColor");

            var body = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d)
            };
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            CloseNavigationBar = new SyrorelBackNavigationBar();
            CloseNavigationBar.Text = Translate("Robo_Back");
            Grid.SetRow(CloseNavigationBar, 0);
            Grid.SetColumn(CloseNavigationBar, 0);
            CloseNavigationBar.Clicked += CloseNavigationBar_Clicked;
            body.Children.Add(CloseNavigationBar);

            var headerLayout = new StackLayout
            {
                Spacing = 0d,
                Margin = new Thickness(20d, 10d, 0d, 0d),
                Padding = new Thickness(0d)
            };
            Grid.SetRow(headerLayout, 1);
            Grid.SetColumn(headerLayout, 0);
            var headerLabel = new Label { Text = Translate("Robo_Solution_Haeder") };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headerLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            headerLayout.Children.Add(headerLabel);
            body.Children.Add(headerLayout);

            var scrollView = new ScrollView { Padding = new Thickness(0d) };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var contentGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d)
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var solutionRecommendLabel = new Label();
            Grid.SetRow(solutionRecommendLabel, 0);
            Grid.SetColumn(solutionRecommendLabel, 0);
            Grid.SetColumnSpan(solutionRecommendLabel, 2);
            solutionRecommendLabel.SetBinding(Label.TextProperty, "SolutionRecommend");
            solutionRecommendLabel.HorizontalTextAlignment = TextAlignment.Center;
            solutionRecommendLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-LabelMainBodyRobo");
            solutionRecommendLabel.HorizontalOptions = LayoutOptions.Center;
            solutionRecommendLabel.Margin = new Thickness(0d, 30d, 0d, 0d);
            contentGrid.Children.Add(solutionRecommendLabel);

            var expectReturnAllLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(expectReturnAllLayout, 1);
            Grid.SetColumn(expectReturnAllLayout, 0);
            Grid.SetColumnSpan(expectReturnAllLayout, 2);
            expectReturnAllLayout.SetBinding(VisualElement.IsVisibleProperty, "isTypeAll");
            var expectReturnAllLabel = new Label();
            expectReturnAllLabel.SetBinding(Label.TextProperty, "ExpectReturnDesc");
            expectReturnAllLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-RoboSubBodyMedium");
            expectReturnAllLabel.Margin = new Thickness(0d, 10d, 1d, 0d);
            expectReturnAllLayout.Children.Add(expectReturnAllLabel);
            var informationImage = new Image
            {
                Source = GetImageResource("BrasaRex.Images.MutualFund.information.png"),
                HeightRequest = 17.5,
                WidthRequest = 17.5,
                Margin = new Thickness(0d, 10d, 0d, 0d)
            };
            var informationTap = new TapGestureRecognizer();
            informationTap.Tapped += TapGestureRecognizer_Tapped;
            informationImage.GestureRecognizers.Add(informationTap);
            expectReturnAllLayout.Children.Add(informationImage);
            contentGrid.Children.Add(expectReturnAllLayout);

            var expectReturnELayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(expectReturnELayout, 1);
            Grid.SetColumn(expectReturnELayout, 0);
            Grid.SetColumnSpan(expectReturnELayout, 2);
            expectReturnELayout.SetBinding(VisualElement.IsVisibleProperty, "isTypeE");
            var expectReturnELabel = new Label();
            expectReturnELabel.SetBinding(Label.TextProperty, "ExpectReturnDesc");
            expectReturnELabel.HorizontalOptions = LayoutOptions.Center;
            expectReturnELabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-RoboSubBodyMedium");
            expectReturnELabel.Margin = new Thickness(0d, 10d, 1d, 0d);
            expectReturnELayout.Children.Add(expectReturnELabel);
            contentGrid.Children.Add(expectReturnELayout);

            var chartGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d)
            };
            Grid.SetRow(chartGrid, 2);
            Grid.SetColumn(chartGrid, 0);
            Grid.SetColumnSpan(chartGrid, 2);
            chartGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(155) });
            chartGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            chartGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            WebView = new CustomWebView { Margin = new Thickness(20d, 5d, 0d, 0d) };
            Grid.SetRow(WebView, 0);
            Grid.SetColumn(WebView, 0);
            chartGrid.Children.Add(WebView);

            stFundGroup = new StackLayout
            {
                Spacing = 0d,
                Margin = new Thickness(20d, 30d, 0d, 0d),
                Padding = new Thickness(0d)
            };
            Grid.SetRow(stFundGroup, 0);
            Grid.SetColumn(stFundGroup, 1);
            stFundGroup.Children.Add(CreateAllocationRow("isFixedIncomeLocal", "BrasaRex.Images.Common.fill1.png", "txtFixedIncomeLocalPer", "txtFixedIncomeLocal"));
            stFundGroup.Children.Add(CreateAllocationRow("isFixedIncomeForeign", "BrasaRex.Images.Common.fill2.png", "txtFixedIncomeForeignPer", "txtFixedIncomeForeign"));
            stFundGroup.Children.Add(CreateAllocationRow("isEquityLocal", "BrasaRex.Images.Common.fill3.png", "txtEquityLocalPer", "txtEquityLocal"));
            stFundGroup.Children.Add(CreateAllocationRow("isEquityForeign", "BrasaRex.Images.Common.fill4.png", "txtEquityForeignPer", "txtEquityForeign"));
            stFundGroup.Children.Add(CreateAllocationRow("isAlternative", "BrasaRex.Images.Common.fill5.png", "txtAlternativePer", "txtAlternative"));
            chartGrid.Children.Add(stFundGroup);
            contentGrid.Children.Add(chartGrid);

            var dateFundLabel = new Label();
            Grid.SetRow(dateFundLabel, 3);
            Grid.SetColumn(dateFundLabel, 0);
            Grid.SetColumnSpan(dateFundLabel, 2);
            dateFundLabel.SetBinding(Label.TextProperty, "DateFund");
            dateFundLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            dateFundLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            dateFundLabel.Margin = new Thickness(20d, 5d, 0d, 30d);
            contentGrid.Children.Add(dateFundLabel);

            var solutionLayout = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d),
                BackgroundColor = GetColorResource("WhiteGrayColor")
            };
            Grid.SetRow(solutionLayout, 4);
            Grid.SetColumn(solutionLayout, 0);
            Grid.SetColumnSpan(solutionLayout, 2);

            var frameGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d)
            };
            Grid.SetRow(frameGrid, 2);
            Grid.SetColumn(frameGrid, 0);
            Grid.SetColumnSpan(frameGrid, 2);
            frameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var solutionFrame = new CustomFrame
            {
                Padding = new Thickness(0d),
                HasShadow = false,
                Margin = new Thickness(20d, 20d, 20d, 0d)
            };
            Grid.SetRow(solutionFrame, 0);
            Grid.SetColumn(solutionFrame, 0);
            solutionFrame.OutlineWidth = 2d;
            solutionFrame.SetValue(CustomFrame.BorderRadiusProperty, (int?)8);
            solutionFrame.BorderColor = GetColorResource("WhiteFourColor");
            solutionFrame.BackgroundColor = GetColorResource("WhiteBackgroundColor");

            var frameContent = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d)
            };

            var solutionGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d, 0d, 0d, 20d)
            };
            solutionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            solutionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            solutionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            solutionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var solutionImage = new Image
            {
                HeightRequest = 25d,
                WidthRequest = 25d,
                Margin = new Thickness(20d, 20d, 0d, 0d)
            };
            Grid.SetRow(solutionImage, 0);
            Grid.SetColumn(solutionImage, 0);
            solutionImage.SetBinding(Image.SourceProperty, "imgSolution");
            solutionImage.VerticalOptions = LayoutOptions.Center;
            solutionImage.HorizontalOptions = LayoutOptions.Center;
            solutionGrid.Children.Add(solutionImage);

            var solutionLabel = new Label();
            solutionLabel.SetBinding(Label.TextProperty, "txtSolution");
            Grid.SetRow(solutionLabel, 0);
            Grid.SetColumn(solutionLabel, 1);
            solutionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Option-Robo");
            solutionLabel.HorizontalOptions = LayoutOptions.Start;
            solutionLabel.Margin = new Thickness(15d, 20d, 0d, 0d);
            solutionGrid.Children.Add(solutionLabel);

            stOption2 = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            Grid.SetRow(stOption2, 1);
            Grid.SetColumn(stOption2, 0);
            Grid.SetColumnSpan(stOption2, 2);

            var optionSeparator = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = GetColorResource("YellowColor"),
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(15d, 20d, 15d, 0d)
            };
            stOption2.Children.Add(optionSeparator);

            var fundRecLabel = new Label();
            fundRecLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
            fundRecLabel.Text = Translate("Robo_Solution_Fund_Rec");
            fundRecLabel.Margin = new Thickness(15d, 10d, 0d, 0d);
            stOption2.Children.Add(fundRecLabel);

            stOptionDetal = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d)
            };
            stOption2.Children.Add(stOptionDetal);

            Lbl_SolutionRecommendation = new Label();
            Lbl_SolutionRecommendation.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyRobo");
            Lbl_SolutionRecommendation.SetBinding(Label.TextProperty, "SolutionRecommendation");
            Lbl_SolutionRecommendation.Margin = new Thickness(15d, 20d, 15d, 0d);
            stOption2.Children.Add(Lbl_SolutionRecommendation);

            Lbl_ChartHeader = new Label();
            Lbl_ChartHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
            Lbl_ChartHeader.SetBinding(Label.TextProperty, "txtSolutionFundDetail");
            Lbl_ChartHeader.Margin = new Thickness(15d, 20d, 15d, 0d);
            stOption2.Children.Add(Lbl_ChartHeader);

            WebViewOption = new CustomWebView
            {
                WidthRequest = 315d,
                HeightRequest = 200d,
                Margin = new Thickness(2d, 10d, 2d, 0d)
            };
            stOption2.Children.Add(WebViewOption);

            solutionGrid.Children.Add(stOption2);
            frameContent.Children.Add(solutionGrid);
            solutionFrame.Content = frameContent;
            frameGrid.Children.Add(solutionFrame);
            solutionLayout.Children.Add(frameGrid);

            var warningSeparator = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = GetColorResource("WhiteFourColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20d, 30d, 0d, 0d)
            };
            solutionLayout.Children.Add(warningSeparator);

            var warningLabel = new Label { Text = Translate("Robo_inv_detail_warning") };
            warningLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            warningLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            warningLabel.Margin = new Thickness(20d, 10d, 15d, 20d);
            solutionLayout.Children.Add(warningLabel);

            contentGrid.Children.Add(solutionLayout);
            scrollView.Content = contentGrid;
            body.Children.Add(scrollView);

            Content = body;
        }

        private StackLayout CreateAllocationRow(string visiblePath, string imageSource, string percentPath, string namePath)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0d),
                Spacing = 0d
            };
            // The whole legend row is hidden when the bound flag is false.
            row.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

            var colorImage = new Image
            {
                HeightRequest = 10d,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 10d,
                Margin = new Thickness(0d, 3d, 10d, 0d),
                Source = GetImageResource(imageSource)
            };
            row.Children.Add(colorImage);

            var percentLabel = new Label();
            percentLabel.SetBinding(Label.TextProperty, percentPath);
            percentLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            percentLabel.HorizontalOptions = LayoutOptions.Start;
            percentLabel.Margin = new Thickness(0d, 0d, 2d, 0d);
            // The fixed width keeps the name labels lined up across the legend rows.
            percentLabel.WidthRequest = 35d;
            row.Children.Add(percentLabel);

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, namePath);
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            nameLabel.HorizontalOptions = LayoutOptions.Start;
            nameLabel.Margin = new Thickness(0d, 0d, 10d, 0d);
            row.Children.Add(nameLabel);

            return row;
        }
    }
}
