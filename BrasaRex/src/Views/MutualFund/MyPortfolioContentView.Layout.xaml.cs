/*
 * Builds the mutual fund portfolio screen in code: a scroll view whose content stacks a pie-chart
 * card above an initially empty MainStackLayout. The card's grid puts a web view chart and an
 * as-of date at top left, a six-row legend at top right, and an amount and gain/loss summary
 * across an 81-unit bottom row. Changing values come from binding paths on the BindingContext,
 * while captions and colors are read once from application resources during construction.
 */
using System;
using BrasaRex.Views.Custom;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MyPortfolioContentView : ContentView, MutualFundNewMyPortfolio.OnTabBarItemAppearing
    {
        /// <summary>
        /// These fields stay null until InitializeComponent runs, so other members must not touch
        /// them before it.
        /// </summary>
        private ScrollView MainScrollView;
        private AbsoluteLayout ContentLayout;
        private AbsoluteLayout PieGraph;
        private CustomWebView WebView;
        private Label DataValue1;
        private Label TextDataValue1;
        private Label DataValue2;
        private Label TextDataValue2;
        private Label DataValue3;
        private Label TextDataValue3;
        private Label DataValue4;
        private Label TextDataValue4;
        private Label DataValue5;
        private Label TextDataValue5;
        private Label DataValue6;
        private Label TextDataValue6;
        private StackLayout GainLoss;
        private Button GainLossPer;
        private StackLayout MainStackLayout;

        /// <summary>
        /// Children are filled in before each container is attached, and Content is set last, so
        /// the tree appears only once it is complete.
        /// </summary>
        private void InitializeComponent()
        {
            var rootStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex("#EEEEEE")
            };

            MainScrollView = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(MainScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainScrollView, AbsoluteLayoutFlags.SizeProportional);

            var scrollStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            ContentLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(ContentLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ContentLayout, AbsoluteLayoutFlags.SizeProportional);
            scrollStack.Children.Add(ContentLayout);

            PieGraph = new AbsoluteLayout
            {
                BackgroundColor = StaticColor("WhiteBackgroundColor"),
                Padding = new Thickness(0),
                Margin = new Thickness(0, 1, 0, 1),
                HeightRequest = 285
            };

            var pieGrid = new Grid { BackgroundColor = Color.Transparent };
            pieGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pieGrid.RowDefinitions.Add(new RowDefinition { Height = 81 });
            pieGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pieGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var chartStack = new StackLayout { Margin = new Thickness(7, 25, 0, 0) };
            Grid.SetRow(chartStack, 0);
            Grid.SetColumn(chartStack, 0);

            WebView = new CustomWebView
            {
                HeightRequest = 154,
                WidthRequest = 154,
                AutomationId = "img_piechart_mutualfund"
            };
            WebView.SetValue(CustomWebView.IsEnableWebClientProperty, true);
            chartStack.Children.Add(WebView);

            var dateStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "lbl_piechartdate_mutualfund"
            };

            var asOfLabel = new Label { Text = Translate("Asof_NW") };
            asOfLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-newWealth-SMA");
            asOfLabel.HorizontalOptions = LayoutOptions.Start;
            asOfLabel.Margin = new Thickness(0, 0, 0, 5);
            dateStack.Children.Add(asOfLabel);

            var dateLabel = new Label();
            dateLabel.SetBinding(Label.TextProperty, "txtDateNow");
            dateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-newWealth-SMA");
            dateLabel.HorizontalOptions = LayoutOptions.Start;
            dateLabel.Margin = new Thickness(0, 0, 0, 5);
            dateStack.Children.Add(dateLabel);

            chartStack.Children.Add(dateStack);
            pieGrid.Children.Add(chartStack);

            var legendGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 15, 0, 0),
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            Grid.SetRow(legendGrid, 0);
            Grid.SetColumn(legendGrid, 1);
            for (int i = 0; i < 6; i++)
            {
                legendGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            legendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            legendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            legendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            legendGrid.Children.Add(CreateLegendImage(0, "isValue1", "BrasaRex.Images.Common.fill1.png", "img_piechartinfo1_mutualfund"));
            DataValue1 = CreateLegendValueLabel(0, "txtDataValue1", "isValue1", "lbl_percentpiechartinfo1_mutualfund");
            legendGrid.Children.Add(DataValue1);
            TextDataValue1 = CreateLegendTextLabel(0, "txtTextDataValue1", "isValue1", "lbl_piechartinfo1_mutualfund");
            legendGrid.Children.Add(TextDataValue1);

            legendGrid.Children.Add(CreateLegendImage(1, "isValue2", "BrasaRex.Images.Common.fill2.png", "img_piechartinfo2_mutualfund"));
            DataValue2 = CreateLegendValueLabel(1, "txtDataValue2", "isValue2", "lbl_percentpiechartinfo2_mutualfund");
            legendGrid.Children.Add(DataValue2);
            TextDataValue2 = CreateLegendTextLabel(1, "txtTextDataValue2", "isValue2", "lbl_piechartinfo2_mutualfund");
            legendGrid.Children.Add(TextDataValue2);

            legendGrid.Children.Add(CreateLegendImage(2, "isValue3", "BrasaRex.Images.Common.fill3.png", "img_piechartinfo3_mutualfund"));
            DataValue3 = CreateLegendValueLabel(2, "txtDataValue3", "isValue3", "lbl_percentpiechartinfo3_mutualfund");
            legendGrid.Children.Add(DataValue3);
            TextDataValue3 = CreateLegendTextLabel(2, "txtTextDataValue3", "isValue3", "lbl_piechartinfo3_mutualfund");
            legendGrid.Children.Add(TextDataValue3);

            legendGrid.Children.Add(CreateLegendImage(3, "isValue4", "BrasaRex.Images.Common.fill4.png", "img_piechartinfo4_mutualfund"));
            DataValue4 = CreateLegendValueLabel(3, "txtDataValue4", "isValue4", "lbl_percentpiechartinfo4_mutualfund");
            legendGrid.Children.Add(DataValue4);
            TextDataValue4 = CreateLegendTextLabel(3, "txtTextDataValue4", "isValue4", "lbl_piechartinfo4_mutualfund");
            legendGrid.Children.Add(TextDataValue4);

            legendGrid.Children.Add(CreateLegendImage(4, "isValue5", "BrasaRex.Images.Common.fill5.png", "img_piechartinfo5_mutualfund"));
            DataValue5 = CreateLegendValueLabel(4, "txtDataValue5", "isValue5", "lbl_percentpiechartinfo5_mutualfund");
            legendGrid.Children.Add(DataValue5);
            TextDataValue5 = CreateLegendTextLabel(4, "txtTextDataValue5", "isValue5", "lbl_piechartinfo5_mutualfund");
            legendGrid.Children.Add(TextDataValue5);

            legendGrid.Children.Add(CreateLegendImage(5, "isValue6", "BrasaRex.Images.Common.fill7.png", "img_piechartinfo6_mutualfund"));
            DataValue6 = CreateLegendValueLabel(5, "txtDataValue6", "isValue6", "lbl_percentpiechartinfo6_mutualfund");
            legendGrid.Children.Add(DataValue6);
            TextDataValue6 = CreateLegendTextLabel(5, "txtTextDataValue6", "isValue6", "lbl_piechartinfo6_mutualfund");
            legendGrid.Children.Add(TextDataValue6);

            pieGrid.Children.Add(legendGrid);

            var summaryFrame = new Frame
            {
                Margin = new Thickness(18, 0, 20, 20),
                HasShadow = false,
                CornerRadius = 8,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(summaryFrame, 1);
            Grid.SetColumnSpan(summaryFrame, 2);
            summaryFrame.SetBinding(Frame.BorderColorProperty, "colorbd");

            var summaryGrid = new Grid
            {
                Padding = new Thickness(0),
                HeightRequest = 81
            };
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var amountGrid = new Grid { Padding = new Thickness(0) };
            Grid.SetColumn(amountGrid, 0);
            amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var amountTitleLabel = new Label
            {
                Text = Translate("Amount_NW"),
                Margin = new Thickness(10, 0, 0, -10)
            };
            Grid.SetRow(amountTitleLabel, 0);
            amountTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            amountTitleLabel.TextColor = StaticColor("WarmGrayColor");
            amountTitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            amountTitleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            amountTitleLabel.AutomationId = "lbl_amttitle_mutualfund";
            amountGrid.Children.Add(amountTitleLabel);

            var amountLabel = new Label();
            amountLabel.SetBinding(Label.TextProperty, "txtAmount");
            Grid.SetRow(amountLabel, 1);
            amountLabel.Margin = new Thickness(10, -4, 0, 5);
            amountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Navigation-16");
            amountLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            amountLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            amountLabel.AutomationId = "lbl_amt_mutualfund";
            amountGrid.Children.Add(amountLabel);

            summaryGrid.Children.Add(amountGrid);

            var gainLossFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                HeightRequest = 71,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(gainLossFrame, 1);
            gainLossFrame.SetBinding(Frame.BorderColorProperty, "colorbd");

            var gainLossGrid = new Grid { Padding = new Thickness(0) };
            gainLossGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            gainLossGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var gainLossTitleLabel = new Label
            {
                Text = Translate("GainLoss_NW"),
                Margin = new Thickness(0, 0, 0, -10)
            };
            Grid.SetRow(gainLossTitleLabel, 0);
            gainLossTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            gainLossTitleLabel.TextColor = StaticColor("WarmGrayColor");
            gainLossTitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            gainLossTitleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            gainLossTitleLabel.AutomationId = "lbl_gainlosstitle_mutualfund";
            gainLossGrid.Children.Add(gainLossTitleLabel);

            GainLoss = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(10, -2, 10, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(GainLoss, 1);
            Grid.SetColumn(GainLoss, 0);

            var navValueLabel = new Label { Margin = new Thickness(0, -2, 0, 0) };
            navValueLabel.SetBinding(Label.TextProperty, "txtNAVValue");
            navValueLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Navigation-16");
            navValueLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            navValueLabel.AutomationId = "lbl_gainlossamt_mutualfund";
            GainLoss.Children.Add(navValueLabel);

            GainLossPer = new Button { Margin = new Thickness(4, 0, 0, 0) };
            GainLossPer.SetBinding(Button.TextProperty, "txtGainLoss");
            GainLossPer.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Action-10");
            GainLossPer.WidthRequest = 55;
            GainLossPer.HorizontalOptions = LayoutOptions.CenterAndExpand;
            GainLossPer.TextColor = StaticColor("WhiteBackgroundColor");
            GainLossPer.SetBinding(VisualElement.BackgroundColorProperty, "btnColor");
            GainLossPer.AutomationId = "lbl_gainlosspercent_mutualfund";
            GainLoss.Children.Add(GainLossPer);

            gainLossGrid.Children.Add(GainLoss);
            gainLossFrame.Content = gainLossGrid;
            summaryGrid.Children.Add(gainLossFrame);
            summaryFrame.Content = summaryGrid;
            pieGrid.Children.Add(summaryFrame);

            PieGraph.Children.Add(pieGrid);
            scrollStack.Children.Add(PieGraph);

            MainStackLayout = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = Color.FromHex("#FAFAFA")
            };
            scrollStack.Children.Add(MainStackLayout);

            MainScrollView.Content = scrollStack;
            rootStack.Children.Add(MainScrollView);
            Content = rootStack;
        }

        /// <summary>
        /// Each legend row uses three helpers: the image goes in column 0, the value in column 1
        /// and the text in column 2. All three bind IsVisible to the same path, so a row hides as a
        /// whole.
        /// </summary>
        private static Image CreateLegendImage(int row, string visibilityPath, string resource, string automationId)
        {
            var image = new Image
            {
                HeightRequest = 10,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 10
            };
            Grid.SetRow(image, row);
            Grid.SetColumn(image, 0);
            image.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            // The extension gets no service provider, so it must work from its Source alone.
            image.Source = (ImageSource)ProvideMarkup(new ImageResourceExtension { Source = resource });
            image.AutomationId = automationId;
            return image;
        }

        private static Label CreateLegendValueLabel(int row, string textPath, string visibilityPath, string automationId)
        {
            var label = new Label();
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            label.SetBinding(Label.TextProperty, textPath);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-newWealth-SMA");
            label.AutomationId = automationId;
            return label;
        }

        private static Label CreateLegendTextLabel(int row, string textPath, string visibilityPath, string automationId)
        {
            var label = new Label();
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 2);
            label.SetBinding(Label.TextProperty, textPath);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-header-sma-10");
            label.LineBreakMode = LineBreakMode.NoWrap;
            label.AutomationId = automationId;
            return label;
        }

        private static string Translate(string text)
        {
            // Every caption here is looked up in the MutualFundResources class.
            return (string)ProvideMarkup(new TranslateExtension { ClassName = "MutualFundResources", Text = text });
        }

        private static object ProvideMarkup(IMarkupExtension extension)
        {
            return extension.ProvideValue(null);
        }

        private static Color StaticColor(string key)
        {
            // The cast throws if the resource under this key is not a Color.
            return (Color)Application.Current.Resources[key];
        }
    }
}
