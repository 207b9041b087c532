/*
 * Builds the smart advisor result page in code. A white grid puts a navigation bar over a
 * scrolling six-row content grid: title, two pie-chart web views with tappable captions, a fund
 * comparison table, a recommendation box, three icon actions, and a start-investment button.
 * Gestures and the button call handlers on the page. The gray investment label and arrow start
 * hidden beside their visible twins, and stPercentCompare and MainContent are left empty here.
 */
using System;
using System.Net.Http;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    public partial class SMAGraphRecommed : ContentPage
    {
        // Views created by the InitializeComponent below (this hand-written layout is the one
        // built; SMAGraphRecommed.xaml is a version whose tap handlers exist nowhere).
        Grid mainLayout;
        SyrorelWhiteBackNavigationBar CloseNavigationBar;
        /// <summary>
        /// Both frames bind BorderColor to "colorbd" on the BindingContext.
        /// </summary>
        Frame PieGraph;
        Frame PieGraph2;
        CustomWebView WebView;
        CustomWebView WebView2;
        Label lblYourInvestment;
        Label lblYourInvestmentGray;
        Image nextArrowMF;
        Image nextArrowMFGray;
        Label DateFund;
        Image nextRecommendation;
        /// <summary>
        /// It spans all three comparison columns, in the row under the headers.
        /// </summary>
        StackLayout stPercentCompare;
        CustomFrame MainFrame;
        StackLayout MainData;
        StackLayout MainContent;
        Image MainImageTransaction;
        Button btnNext;

        private void InitializeComponent()
        {
            mainLayout = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Margin = new Thickness(0)
            };
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            CloseNavigationBar = new SyrorelWhiteBackNavigationBar { Margin = new Thickness(10) };
            Grid.SetRow(CloseNavigationBar, 0);
            mainLayout.Children.Add(CloseNavigationBar);

            var contentGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(115) });

            // Title
            var titleLabel = new Label
            {
                AutomationId = "lbl_title_mutualfund",
                Margin = new Thickness(20, 0, 20, 23),
                Text = Translate("RoboResources", "Robo_Smart_Advisor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black
            };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            Grid.SetRow(titleLabel, 0);
            contentGrid.Children.Add(titleLabel);

            // Pie charts and their captions
            var summaryGrid = new Grid { Margin = new Thickness(20, 0, 20, 0), RowSpacing = 0 };
            summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            PieGraph = new Frame { HasShadow = false, Padding = new Thickness(0) };
            PieGraph.SetBinding(Frame.BorderColorProperty, "colorbd");
            var pieGrid = new Grid { BackgroundColor = Color.Transparent };
            pieGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pieGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pieGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pieGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            WebView = new CustomWebView
            {
                HeightRequest = 154,
                Margin = new Thickness(7, 30, 0, 0),
                AutomationId = "img_piechart_mutualfund"
            };
            Grid.SetRow(WebView, 0);
            Grid.SetColumn(WebView, 0);
            Grid.SetColumnSpan(WebView, 2);
            pieGrid.Children.Add(WebView);
            PieGraph.Content = pieGrid;
            Grid.SetRow(PieGraph, 0);
            Grid.SetColumn(PieGraph, 0);
            summaryGrid.Children.Add(PieGraph);

            PieGraph2 = new Frame { HasShadow = false, Padding = new Thickness(0) };
            PieGraph2.SetBinding(Frame.BorderColorProperty, "colorbd");
            var pieGrid2 = new Grid { BackgroundColor = Color.Transparent };
            pieGrid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pieGrid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pieGrid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pieGrid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            WebView2 = new CustomWebView
            {
                HeightRequest = 154,
                Margin = new Thickness(7, 30, 0, 0),
                AutomationId = "img_piechart_mutualfund"
            };
            Grid.SetRow(WebView2, 0);
            Grid.SetColumn(WebView2, 0);
            Grid.SetColumnSpan(WebView2, 2);
            pieGrid2.Children.Add(WebView2);
            PieGraph2.Content = pieGrid2;
            Grid.SetRow(PieGraph2, 0);
            Grid.SetColumn(PieGraph2, 1);
            summaryGrid.Children.Add(PieGraph2);

            var investmentStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(investmentStack, 0);
            Grid.SetRow(investmentStack, 1);

            var investmentFrame = new Frame
            {
                HasShadow = false,
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(0)
            };
            var investmentTap = new TapGestureRecognizer();
            investmentTap.Tapped += Your_Investment_Tapped;
            investmentFrame.GestureRecognizers.Add(investmentTap);

            var investmentGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill
            };
            investmentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            investmentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });

            lblYourInvestment = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("RoboResources", "Robo_Your_Investment")
            };
            lblYourInvestment.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-AssetCompanyHeader");
            lblYourInvestment.IsVisible = true;
            Grid.SetColumn(lblYourInvestment, 0);
            investmentGrid.Children.Add(lblYourInvestment);

            lblYourInvestmentGray = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("RoboResources", "Robo_Your_Investment")
            };
            lblYourInvestmentGray.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Investment");
            lblYourInvestmentGray.IsVisible = false;
            Grid.SetColumn(lblYourInvestmentGray, 0);
            investmentGrid.Children.Add(lblYourInvestmentGray);

            nextArrowMF = new Image
            {
                Source = ImageResource("BrasaRex.Images.MutualFund.nextArrow.png"),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                WidthRequest = 16,
                AutomationId = "btn_piechart_mutualfund",
                IsVisible = true
            };
            Grid.SetColumn(nextArrowMF, 1);
            investmentGrid.Children.Add(nextArrowMF);

            nextArrowMFGray = new Image
            {
                Source = ImageResource("BrasaRex.Images.MutualFund.nextArrowGray.png"),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                WidthRequest = 16,
                AutomationId = "btn_piechart_mutualfund",
                IsVisible = false
            };
            Grid.SetColumn(nextArrowMFGray, 1);
            investmentGrid.Children.Add(nextArrowMFGray);

            investmentFrame.Content = investmentGrid;
            investmentStack.Children.Add(investmentFrame);

            DateFund = new Label
            {
                Margin = new Thickness(0, -20, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            DateFund.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-newWealth-SMA");
            investmentStack.Children.Add(DateFund);
            summaryGrid.Children.Add(investmentStack);

            var recommendStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(recommendStack, 1);
            Grid.SetRow(recommendStack, 1);

            var recommendFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            var recommendTap = new TapGestureRecognizer();
            recommendTap.Tapped += recommendButton_Clicked;
            recommendFrame.GestureRecognizers.Add(recommendTap);

            var recommendGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill
            };
            recommendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            recommendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });

            var solutionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("RoboResources", "Robo_Solution_Haeder")
            };
            solutionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-AssetCompanyHeader");
            Grid.SetColumn(solutionLabel, 0);
            recommendGrid.Children.Add(solutionLabel);

            nextRecommendation = new Image
            {
                Source = ImageResource("BrasaRex.Images.MutualFund.nextArrow.png"),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                WidthRequest = 16,
                AutomationId = "btn_piechart_mutualfund"
            };
            Grid.SetColumn(nextRecommendation, 1);
            recommendGrid.Children.Add(nextRecommendation);

            recommendFrame.Content = recommendGrid;
            recommendStack.Children.Add(recommendFrame);
            summaryGrid.Children.Add(recommendStack);

            Grid.SetRow(summaryGrid, 1);
            contentGrid.Children.Add(summaryGrid);

            // Fund comparison table
            var compareFrame = new Frame
            {
                Margin = new Thickness(0, 17, 0, 0),
                HasShadow = false,
                Padding = new Thickness(0)
            };
            var compareGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            compareGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            compareGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            compareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            compareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            compareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

            var myFundsLabel = new Label
            {
                Text = Translate("OverviewResources", "label_my_funds_MF"),
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(20, 0, 0, 0)
            };
            myFundsLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-PendingWithdrawConSent");
            Grid.SetRow(myFundsLabel, 0);
            Grid.SetColumn(myFundsLabel, 0);
            compareGrid.Children.Add(myFundsLabel);

            var myPortLabel = new Label
            {
                Margin = new Thickness(0),
                Text = Translate("OverviewResources", "label_my_port_MF"),
                HorizontalOptions = LayoutOptions.End
            };
            myPortLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-PendingWithdrawConSent");
            Grid.SetRow(myPortLabel, 0);
            Grid.SetColumn(myPortLabel, 1);
            compareGrid.Children.Add(myPortLabel);

            var modelLabel = new Label
            {
                Text = Translate("OverviewResources", "label_Model_MF"),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 20, 0)
            };
            modelLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-PendingWithdrawConSent");
            Grid.SetRow(modelLabel, 0);
            Grid.SetColumn(modelLabel, 2);
            compareGrid.Children.Add(modelLabel);

            stPercentCompare = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(stPercentCompare, 1);
            Grid.SetColumn(stPercentCompare, 0);
            Grid.SetColumnSpan(stPercentCompare, 3);
            compareGrid.Children.Add(stPercentCompare);

            compareFrame.Content = compareGrid;
            Grid.SetRow(compareFrame, 2);
            contentGrid.Children.Add(compareFrame);

            // Recommendation box
            var recommendationLayout = new AbsoluteLayout { Padding = new Thickness(0) };
            Grid.SetRow(recommendationLayout, 3);

            MainFrame = new CustomFrame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                Margin = new Thickness(20, 40, 20, 30)
            };
            AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);
            MainFrame.OutlineWidth = 2;
            MainFrame.SetValue(CustomFrame.BorderRadiusProperty, (int?)0);
            MainFrame.OutlineColor = (Color)Application.Current.Resources["WhiteFourColor"];

            MainData = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(20, 20, 0, 20),
                Orientation = StackOrientation.Vertical
            };

            var recommendationTitle = new Label
            {
                Text = Translate("RoboResources", "Recommendation_title"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 15, 0, 0)
            };
            recommendationTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
            MainData.Children.Add(recommendationTitle);

            var investorRecLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 15, 20, 0),
                LineBreakMode = LineBreakMode.WordWrap
            };
            investorRecLabel.SetBinding(Label.TextProperty, "txtInvestorRec");
            investorRecLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-NW-SMA-14");
            MainData.Children.Add(investorRecLabel);

            var recommendFundsLabel = new Label
            {
                Text = Translate("RoboResources", "SMA_Recommend_funds"),
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 15, 0, 0)
            };
            recommendFundsLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-NW-SMA-14");
            MainData.Children.Add(recommendFundsLabel);

            MainContent = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 20)
            };
            MainData.Children.Add(MainContent);

            MainFrame.Content = MainData;
            recommendationLayout.Children.Add(MainFrame);

            MainImageTransaction = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50,
                Margin = new Thickness(0, 20, 0, 0),
                Source = ImageResource("BrasaRex.Images.MutualFund.ChangeGoalBase.png")
            };
            AbsoluteLayout.SetLayoutFlags(MainImageTransaction, AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(MainImageTransaction, new Rectangle(0, 0, 1, -1));
            recommendationLayout.Children.Add(MainImageTransaction);

            contentGrid.Children.Add(recommendationLayout);

            // Actions
            var actionsGrid = new Grid
            {
                Margin = new Thickness(13, 20, 0, 0),
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var adviceImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 16),
                HeightRequest = 40,
                WidthRequest = 40,
                Source = ImageResource("BrasaRex.Images.MutualFund.icongetnewadvice.png")
            };
            var adviceTap = new TapGestureRecognizer();
            adviceTap.Tapped += AdviceFund_Tapped;
            adviceImage.GestureRecognizers.Add(adviceTap);
            Grid.SetRow(adviceImage, 0);
            Grid.SetColumn(adviceImage, 0);
            actionsGrid.Children.Add(adviceImage);

            var contactImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 16),
                HeightRequest = 40,
                WidthRequest = 40,
                Source = ImageResource("BrasaRex.Images.MutualFund.iconcontactus.png")
            };
            var contactTap = new TapGestureRecognizer();
            contactTap.Tapped += ContactUsButton_Clicked;
            contactImage.GestureRecognizers.Add(contactTap);
            Grid.SetRow(contactImage, 0);
            Grid.SetColumn(contactImage, 1);
            actionsGrid.Children.Add(contactImage);

            var homeImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 16),
                HeightRequest = 40,
                WidthRequest = 40,
                Source = ImageResource("BrasaRex.Images.MutualFund.iconbacktohome.png")
            };
            var homeTap = new TapGestureRecognizer();
            homeTap.Tapped += CloseNavigationBar_Clicked;
            homeImage.GestureRecognizers.Add(homeTap);
            Grid.SetRow(homeImage, 0);
            Grid.SetColumn(homeImage, 2);
            actionsGrid.Children.Add(homeImage);

            var newQuestionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
                MaxLines = 1,
                Text = Translate("RoboResources", "Robo_Possibility_NewQuestion")
            };
            newQuestionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action-16db");
            Grid.SetRow(newQuestionLabel, 1);
            Grid.SetColumn(newQuestionLabel, 0);
            actionsGrid.Children.Add(newQuestionLabel);

            var contactLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Text = Translate("RoboResources", "Robo_ContactUs")
            };
            contactLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action-16db");
            Grid.SetRow(contactLabel, 1);
            Grid.SetColumn(contactLabel, 1);
            actionsGrid.Children.Add(contactLabel);

            var homeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Text = Translate("RoboResources", "Robo_ContactUs_Result_btn")
            };
            homeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action-16db");
            Grid.SetRow(homeLabel, 1);
            Grid.SetColumn(homeLabel, 2);
            actionsGrid.Children.Add(homeLabel);

            Grid.SetRow(actionsGrid, 4);
            contentGrid.Children.Add(actionsGrid);

            // Start investment
            var buttonGrid = new Grid();
            Grid.SetRow(buttonGrid, 5);

            btnNext = new Button
            {
                Text = Translate("RoboResources", "Robo_Start_Investment_BTN"),
                Margin = new Thickness(20, 41, 20, 20),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            btnNext.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            btnNext.Clicked += SubscribeButton_Clicked;
            buttonGrid.Children.Add(btnNext);
            contentGrid.Children.Add(buttonGrid);

            var scrollView = new ScrollView { Content = contentGrid };
            Grid.SetRow(scrollView, 1);
            mainLayout.Children.Add(scrollView);

            Content = mainLayout;
        }

        private static string Translate(string className, string key)
        {
            // Markup extensions are called directly so the code-built page gets the same localized
            // text the XAML would; ProvideValue receives null because neither extension needs a
            // service provider here.
            var extension = new TranslateExtension { ClassName = className, Text = key };
            // A non-string result from ProvideValue makes this cast throw InvalidCastException.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Loads an image embedded in the assembly, named by its full resource path.
        /// </summary>
        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }
    }

}
