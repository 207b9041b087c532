/*
 * Builds the travel card account page in code. A scroll view holds a grid with the card header, a
 * menu grid, exchange-rate headers and list, and a baht account panel, and a tab bar is pinned to
 * the bottom. Values come from bindings. The scroll view's 52-unit bottom margin matches the tab
 * bar height, so the tab bar does not cover content.
 */
using BrasaRex.Models.TravelCard;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class AccountDetailPage : DisableDarkModePage
    {
        AbsoluteLayout BackgroundView;
        Grid MenuGrid;
        Grid TabBarGrid;

        ScrollView MainScrollView;
        RowDefinition MenuRow;
        Image BackgroundImageView;
        AbsoluteLayout CardDetailsLayout;
        Image CardImage;
        StackLayout CardStatusLayout;
        DisableSelectionListView listView;
        Button THBWithdrawButton;
        Button THBTopUpButton;
        ActivityIndicator Indicator;

        public AccountDetailPage()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Indicator shares row 1 with MenuGrid, so it sits over the menu while IsIndicatorRunning
        /// is true.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new AbsoluteLayout { BackgroundColor = Color.White };

            MainScrollView = new ScrollView
            {
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 52)
            };
            Grid.SetRow(MainScrollView, 0);
            AbsoluteLayout.SetLayoutBounds(MainScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainScrollView, AbsoluteLayoutFlags.SizeProportional);
            MainScrollView.Scrolled += MainScrollView_Scrolled;

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = StaticResource<Color>("WhiteBackgroundColor")
            };
            MenuRow = new RowDefinition { Height = GridLength.Auto };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(220) });
            contentGrid.RowDefinitions.Add(MenuRow);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Card header with background image
            BackgroundView = new AbsoluteLayout
            {
                IsClippedToBounds = true,
                BackgroundColor = Color.Black,
                HeightRequest = 220
            };
            Grid.SetRow(BackgroundView, 0);
            AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BackgroundView, AbsoluteLayoutFlags.WidthProportional);

            BackgroundImageView = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(BackgroundImageView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BackgroundImageView, AbsoluteLayoutFlags.SizeProportional);
            BackgroundImageView.SetBinding(Image.SourceProperty, "BackgroundImage");
            BackgroundView.Children.Add(BackgroundImageView);

            CardDetailsLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(CardDetailsLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(CardDetailsLayout, AbsoluteLayoutFlags.SizeProportional);

            CardImage = new Image();
            AbsoluteLayout.SetLayoutBounds(CardImage, new Rectangle(0.5, 0.5, 144, 94));
            AbsoluteLayout.SetLayoutFlags(CardImage, AbsoluteLayoutFlags.PositionProportional);
            CardImage.SetBinding(Image.SourceProperty, "CardImage");
            CardDetailsLayout.Children.Add(CardImage);

            var headerLabel = new CustomLabel
            {
                Text = Translate("card_apply_detail_header"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(headerLabel, new Rectangle(0.5, 0.9, 0.8, 0.2));
            AbsoluteLayout.SetLayoutFlags(headerLabel, AbsoluteLayoutFlags.All);
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            headerLabel.SetDynamicResource(Label.TextColorProperty, "WhiteBackgroundColor");
            CardDetailsLayout.Children.Add(headerLabel);

            var cardNumberLabel = new CustomLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(cardNumberLabel, new Rectangle(0.5, 1, 0.8, 0.2));
            AbsoluteLayout.SetLayoutFlags(cardNumberLabel, AbsoluteLayoutFlags.All);
            cardNumberLabel.SetBinding(Label.TextProperty, "CardNumber");
            cardNumberLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCardNumberVisible");
            cardNumberLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            cardNumberLabel.SetDynamicResource(Label.TextColorProperty, "WhiteBackgroundColor");
            CardDetailsLayout.Children.Add(cardNumberLabel);

            BackgroundView.Children.Add(CardDetailsLayout);
            contentGrid.Children.Add(BackgroundView);

            var backNavigationBar = new SyrorelNewBackNavigationBar();
            Grid.SetRow(backNavigationBar, 0);
            Grid.SetColumn(backNavigationBar, 0);
            backNavigationBar.Clicked += OnBackButtonClicked;
            contentGrid.Children.Add(backNavigationBar);

            CardStatusLayout = new StackLayout
            {
                HeightRequest = 110,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.FromHex("#DD000000"),
                IsVisible = false,
                Spacing = 0
            };
            Grid.SetRow(CardStatusLayout, 0);
            contentGrid.Children.Add(CardStatusLayout);

            // Menu
            MenuGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = StaticResource<Color>("WhiteBackgroundColor"),
                HeightRequest = 192
            };
            Grid.SetRow(MenuGrid, 1);
            MenuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            MenuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            MenuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            MenuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            MenuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(96) });
            MenuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(96) });
            contentGrid.Children.Add(MenuGrid);

            var separator = new BoxView
            {
                Style = StaticResource<Style>("LineListView"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(separator, 2);
            contentGrid.Children.Add(separator);

            // Exchange rates
            var exchangeRateLabel = new CustomLabel
            {
                Text = Translate("account_detail_exchange_rate"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20, 15, 0, 0)
            };
            Grid.SetRow(exchangeRateLabel, 3);
            exchangeRateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-13-Label");
            contentGrid.Children.Add(exchangeRateLabel);

            var updateTimeLabel = new CustomLabel
            {
                TextColor = StaticResource<Color>("GrayColor"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20, 32, 20, 0)
            };
            Grid.SetRow(updateTimeLabel, 3);
            updateTimeLabel.SetBinding(Label.TextProperty, "CurrencyUpdateTime");
            updateTimeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-12-Label-Gray");
            contentGrid.Children.Add(updateTimeLabel);

            var rateHeaderGrid = new Grid
            {
                Margin = new Thickness(20, 7, 0, 0),
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(rateHeaderGrid, 4);
            rateHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36) });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
            rateHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

            var currencyHeader = new CustomLabel
            {
                Text = Translate("account_detail_currency"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(currencyHeader, 0);
            currencyHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyBold");
            rateHeaderGrid.Children.Add(currencyHeader);

            var balanceHeader = new CustomLabel
            {
                Text = Translate("account_detail_balance"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(balanceHeader, 2);
            balanceHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyBold");
            rateHeaderGrid.Children.Add(balanceHeader);

            var sellHeader = new CustomLabel
            {
                Text = Translate("account_detail_sell"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(sellHeader, 4);
            sellHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyBold");
            rateHeaderGrid.Children.Add(sellHeader);

            var buyHeader = new CustomLabel
            {
                Text = Translate("account_detail_buy"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(buyHeader, 6);
            buyHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyBold");
            rateHeaderGrid.Children.Add(buyHeader);

            contentGrid.Children.Add(rateHeaderGrid);

            listView = new DisableSelectionListView
            {
                Margin = new Thickness(20, 0, 0, 0),
                RowHeight = 65,
                VerticalOptions = LayoutOptions.StartAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };
            Grid.SetRow(listView, 5);
            listView.SetBinding(VisualElement.HeightRequestProperty, "ListViewHeight");
            listView.SetBinding(ListView.ItemsSourceProperty, "Currency");
            // Each row is built by CreateCurrencyRateTemplate (AccountDetailPage.CurrencyRateTemplate).
            listView.ItemTemplate = CreateCurrencyRateTemplate();
            contentGrid.Children.Add(listView);

            // Baht account
            var thbGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#EEEEEE"),
                HeightRequest = 164,
                VerticalOptions = LayoutOptions.EndAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -1, 0, 0)
            };
            Grid.SetRow(thbGrid, 6);
            thbGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            thbGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            thbGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            thbGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            thbGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            thbGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var thbHeaderLabel = new CustomLabel
            {
                Text = Translate("account_detail_thb_header"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20, 16, 0, 0)
            };
            Grid.SetRow(thbHeaderLabel, 0);
            Grid.SetColumn(thbHeaderLabel, 0);
            Grid.SetColumnSpan(thbHeaderLabel, 2);
            thbHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Medium-11-Label");
            thbGrid.Children.Add(thbHeaderLabel);

            var thbMessageLabel = new CustomLabel
            {
                Text = Translate("account_detail_thb_message"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20, 3, 0, 0)
            };
            Grid.SetRow(thbMessageLabel, 1);
            Grid.SetColumn(thbMessageLabel, 0);
            Grid.SetColumnSpan(thbMessageLabel, 3);
            thbMessageLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-11-Label-Gray");
            thbGrid.Children.Add(thbMessageLabel);

            var thbFlagImage = new Image
            {
                HeightRequest = 25,
                Margin = new Thickness(20, 13, 0, 20),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(thbFlagImage, 2);
            Grid.SetColumn(thbFlagImage, 0);
            thbFlagImage.SetBinding(Image.SourceProperty, "THBFlag");
            thbGrid.Children.Add(thbFlagImage);

            var thbBalanceGrid = new Grid
            {
                Margin = new Thickness(12, 15, 0, 20),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(thbBalanceGrid, 2);
            Grid.SetColumn(thbBalanceGrid, 1);
            thbBalanceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            thbBalanceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            thbBalanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var thbBalanceTitle = new CustomLabel
            {
                Text = Translate("account_detail_thb_balance"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, -6)
            };
            Grid.SetRow(thbBalanceTitle, 0);
            thbBalanceTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-11-Label-Gray");
            thbBalanceGrid.Children.Add(thbBalanceTitle);

            var thbBalanceLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(thbBalanceLayout, 1);

            var thbBalanceLabel = new CustomLabel
            {
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                Margin = new Thickness(0, 0, -6, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            thbBalanceLabel.SetBinding(Label.TextProperty, "THBBalance");
            thbBalanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Bold-17-Label");
            thbBalanceLayout.Children.Add(thbBalanceLabel);

            var thbCurrencyLabel = new CustomLabel
            {
                Text = Translate("account_detail_thb"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 5, -8, 0)
            };
            thbCurrencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Bold-8-Label");
            thbBalanceLayout.Children.Add(thbCurrencyLabel);

            thbBalanceGrid.Children.Add(thbBalanceLayout);
            thbGrid.Children.Add(thbBalanceGrid);

            var thbButtonGrid = new Grid
            {
                Margin = new Thickness(0, 13, 20, 20),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(thbButtonGrid, 2);
            Grid.SetColumn(thbButtonGrid, 2);
            thbButtonGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            thbButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            thbButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            THBWithdrawButton = new Button
            {
                Text = Translate("account_detail_thb_withdraw"),
                WidthRequest = 65,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = 3,
                Margin = new Thickness(0, 0, 15, 0)
            };
            Grid.SetRow(THBWithdrawButton, 0);
            Grid.SetColumn(THBWithdrawButton, 0);
            THBWithdrawButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-FxRate");
            THBWithdrawButton.SetBinding(Button.CommandProperty, "WithdrawTHB");
            THBWithdrawButton.SetBinding(VisualElement.IsEnabledProperty, "IsWithdrawEnabled");
            thbButtonGrid.Children.Add(THBWithdrawButton);

            THBTopUpButton = new Button
            {
                Text = Translate("account_detail_thb_topup"),
                WidthRequest = 65,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = 3
            };
            Grid.SetRow(THBTopUpButton, 0);
            Grid.SetColumn(THBTopUpButton, 1);
            THBTopUpButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-FxRate");
            THBTopUpButton.SetBinding(Button.CommandProperty, "TopUpTHB");
            THBTopUpButton.SetBinding(VisualElement.IsEnabledProperty, "IsTopUpEnabled");
            thbButtonGrid.Children.Add(THBTopUpButton);

            thbGrid.Children.Add(thbButtonGrid);
            contentGrid.Children.Add(thbGrid);

            Indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = StaticResource<Color>("YellowColor")
            };
            Grid.SetRow(Indicator, 1);
            Grid.SetColumn(Indicator, 0);
            Indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsIndicatorRunning");
            contentGrid.Children.Add(Indicator);

            MainScrollView.Content = contentGrid;
            rootLayout.Children.Add(MainScrollView);

            // Tab bar
            TabBarGrid = new Grid { BackgroundColor = Color.FromHex("#F2F2F2") };
            AbsoluteLayout.SetLayoutBounds(TabBarGrid, new Rectangle(0, 1, 1, 52));
            AbsoluteLayout.SetLayoutFlags(TabBarGrid, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            TabBarGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootLayout.Children.Add(TabBarGrid);

            Content = rootLayout;
        }

        private static string Translate(string key)
        {
            var translation = new TranslateExtension { ClassName = "TravelCardResources", Text = key };
            // ProvideValue is called with a null service provider, so the translation cannot
            // depend on the target element.
            return (string)((IMarkupExtension)translation).ProvideValue(null);
        }

        /// <summary>
        /// Throws KeyNotFoundException if the key is absent from the application resources, and
        /// InvalidCastException if the stored value is not a T.
        /// </summary>
        private static T StaticResource<T>(string key)
        {
            // StaticResource runs during InitializeComponent, so a missing key makes the
            // constructor throw.
            return (T)Application.Current.Resources[key];
        }
    }
}
