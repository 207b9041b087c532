/*
 * Builds the FX alert settings page in code: a back bar, a scrollable body and a cancel/OK button
 * row. In the body the user picks a currency, enters a rate threshold in THB, and can turn on an
 * auto-buy switch that reveals the amount and account fields. Values reach the view model through
 * bindings, and user actions go to the page's handler methods.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    public partial class FxAlertMainPage : DisableDarkModePage
    {
        /// <summary>
        /// Holds this page instance; it is assigned at the end of InitializeComponent.
        /// </summary>
        FxAlertMainPage _page;
        ListView lvCurrency;
        Switch swShowListDetailAutoBuy;
        SyrorelEntryCurrencyLineColor EntryBuyAmount;
        /// <summary>
        /// Refers to the account-selection stack inside the auto-buy section.
        /// </summary>
        StackLayout rootR2;
        BoxView AccountStartLine;
        /// <summary>
        /// Refers to the account list container whose visibility is bound to isShowListAcc, not the
        /// page root.
        /// </summary>
        AbsoluteLayout PageLayout;
        /// <summary>
        /// Starts hidden when the layout is built.
        /// </summary>
        BoxView AccountEndLine;

        private const string ResourceClassName = "TravelCardResources";
        private const string DropdownImage = "BrasaRex.Images.Common.utility_dropdown.png";
        private const string LineSeparatorColorKey = "LineSeparatorColor";

        /// <summary>
        /// Builds the page in code; the named fields are assigned only at the end, so they stay
        /// unset until the layout is built.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new AbsoluteLayout();

            var rootGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            AbsoluteLayout.SetLayoutBounds(rootGrid, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.All);
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var navigationBar = new SyrorelBackNavigationBar();
            Grid.SetRow(navigationBar, 0);
            Grid.SetColumn(navigationBar, 0);
            navigationBar.Text = Translate("card_apply_back");
            rootGrid.Children.Add(navigationBar);

            var bodyStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(bodyStack, 1);
            Grid.SetColumn(bodyStack, 0);

            var scrollHost = new StackLayout { Spacing = 0d };
            var scrollView = new ScrollView();
            var contentStack = new StackLayout { Spacing = 0d };

            var currencyStack = new StackLayout
            {
                Spacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(21d, 0d, 0d, 0d)
            };

            var headerLabel = new CustomLabel
            {
                Text = Translate("account_detail_coach_mark_header_4"),
                IsEllipsize = true,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(0d, 24d, 0d, 0d)
            };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            currencyStack.Children.Add(headerLabel);

            var currencyTitleLabel = new CustomLabel
            {
                Text = Translate("fx_alert_settings_currency"),
                IsEllipsize = true,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(0d, 16d, 0d, 16d)
            };
            currencyTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Medium-17-Label-58-52-51");
            currencyStack.Children.Add(currencyTitleLabel);

            var rateGrid = new Grid();
            rateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var currencyFrame = new Frame
            {
                CornerRadius = 4f,
                HasShadow = false,
                Padding = new Thickness(0d),
                HeightRequest = 50d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BorderColor = LineSeparatorColor
            };
            Grid.SetRow(currencyFrame, 0);
            Grid.SetColumn(currencyFrame, 0);
            var currencyTap = new TapGestureRecognizer();
            currencyTap.SetBinding(TapGestureRecognizer.CommandProperty, "showListCurrencyCommand");
            currencyFrame.GestureRecognizers.Add(currencyTap);

            var currencyGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            currencyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            currencyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            currencyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            currencyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var flagImage = new CircleImage
            {
                WidthRequest = 30d,
                HeightRequest = 30d,
                Margin = new Thickness(10d, 0d, 0d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(flagImage, 0);
            Grid.SetColumn(flagImage, 0);
            flagImage.SetBinding(Image.SourceProperty, "FlagSelected");
            currencyGrid.Children.Add(flagImage);

            var currencyLabel = new Label { Margin = new Thickness(0d) };
            currencyLabel.SetBinding(Label.TextProperty, "CcySelected");
            Grid.SetRow(currencyLabel, 0);
            Grid.SetColumn(currencyLabel, 1);
            currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
            currencyLabel.HorizontalTextAlignment = TextAlignment.Center;
            currencyLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            currencyLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            currencyGrid.Children.Add(currencyLabel);

            var currencyDropdown = new Image
            {
                Source = DropdownImageSource(),
                WidthRequest = 15d,
                Margin = new Thickness(0d, 0d, 14d, 0d),
                HeightRequest = 15d
            };
            Grid.SetRow(currencyDropdown, 0);
            Grid.SetColumn(currencyDropdown, 2);
            currencyGrid.Children.Add(currencyDropdown);

            currencyFrame.Content = currencyGrid;
            rateGrid.Children.Add(currencyFrame);

            var lessThanLabel = new Label
            {
                Text = Translate("fx_alert_less_than_equal"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lessThanLabel, 0);
            Grid.SetColumn(lessThanLabel, 1);
            lessThanLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            rateGrid.Children.Add(lessThanLabel);

            var rateFrame = new Frame
            {
                CornerRadius = 4f,
                HasShadow = false,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d, 0d, 20d, 0d),
                HeightRequest = 50d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BorderColor = LineSeparatorColor
            };
            Grid.SetColumn(rateFrame, 2);
            Grid.SetRow(rateFrame, 0);

            var rateEntryGrid = new Grid
            {
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnSpacing = 0d
            };
            rateEntryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rateEntryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rateEntryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var buyRateEntry = new SyrorelEntryCurrencyLineColor();
            buyRateEntry.SetValue(SyrorelEntryCurrencyLineColor.IsVisibleLineProperty, false);
            Grid.SetRow(buyRateEntry, 0);
            Grid.SetColumn(buyRateEntry, 0);
            buyRateEntry.SetValue(SyrorelEntryCurrencyLineColor.IsVisibleIconProperty, false);
            buyRateEntry.WidthRequest = 100d;
            buyRateEntry.SetValue(SyrorelEntryCurrencyLineColor.FontFamilyProperty, "DalviroCondensedMedium");
            buyRateEntry.TextChanged += HandleBuyRate_TextChanged;
            buyRateEntry.EntryKeyborad = Keyboard.Numeric;
            buyRateEntry.VerticalOptions = LayoutOptions.Center;
            buyRateEntry.HorizontalOptions = LayoutOptions.StartAndExpand;
            buyRateEntry.Margin = new Thickness(6d, 0d, 0d, 0d);
            buyRateEntry.SetBinding(SyrorelEntryCurrencyLineColor.MaxLengthProperty, "RateMaxLength");
            buyRateEntry.Unfocused += HandleCurrency_Unfocused;
            buyRateEntry.SetBinding(SyrorelEntryCurrencyLineColor.TextProperty, "BuyRate");
            buyRateEntry.SetValue(SyrorelEntryCurrencyLineColor.PlaceHolderProperty, "0.0000");
            rateEntryGrid.Children.Add(buyRateEntry);

            var bahtLabel = new Label
            {
                Text = "THB",
                Margin = new Thickness(0d, 0d, 6d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(bahtLabel, 0);
            Grid.SetColumn(bahtLabel, 1);
            bahtLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-17-Label-Gray");
            rateEntryGrid.Children.Add(bahtLabel);

            rateFrame.Content = rateEntryGrid;
            rateGrid.Children.Add(rateFrame);
            currencyStack.Children.Add(rateGrid);
            contentStack.Children.Add(currencyStack);

            var currencyList = new ListView
            {
                HeightRequest = 223d,
                BackgroundColor = Color.FromRgb(241, 241, 241),
                Margin = new Thickness(0d, 18d, 0d, 0d),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            currencyList.ItemTapped += Handle_ItemTapped;
            currencyList.SetBinding(ListView.ItemsSourceProperty, "Ccy");
            currencyList.SetBinding(VisualElement.IsVisibleProperty, "isShowListCurrency");
            // Each row is built by CreateCurrencyItemTemplate (FxAlertMainPage.TemplateAndCallbacks.xaml.cs).
            currencyList.ItemTemplate = CreateCurrencyItemTemplate();
            contentStack.Children.Add(currencyList);

            var autoBuyStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(21d, 34d, 21d, 0d)
            };

            var autoBuyLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            autoBuyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Medium-17-Label-66-69-58");
            autoBuyLabel.Text = Translate("fx_alert_turn_on_automatic");
            autoBuyStack.Children.Add(autoBuyLabel);

            var autoBuySwitch = new Switch { IsToggled = false };
            autoBuySwitch.Toggled += Handle_Toggled;
            autoBuySwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
            autoBuyStack.Children.Add(autoBuySwitch);
            contentStack.Children.Add(autoBuyStack);

            var autoBuyNoteLabel = new Label { Margin = new Thickness(21d, 14d, 21d, 0d) };
            autoBuyNoteLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-13-Label-153-153-153");
            autoBuyNoteLabel.Text = Translate("fx_alert_turn_on_automatic_2");
            contentStack.Children.Add(autoBuyNoteLabel);

            var autoBuyDetailStack = new StackLayout();
            autoBuyDetailStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsToggled", source: autoBuySwitch));

            var buyAmountStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(21d, 30d, 0d, 0d)
            };

            var buyAmountLabel = new Label { Text = Translate("fx_alert_buying_amount") };
            buyAmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Md-17-Label");
            buyAmountStack.Children.Add(buyAmountLabel);

            var buyAmountEntry = new SyrorelEntryCurrencyLineColor();
            buyAmountEntry.SetValue(SyrorelEntryCurrencyLineColor.IsVisibleIconProperty, false);
            buyAmountEntry.EntryKeyborad = Keyboard.Numeric;
            buyAmountEntry.VerticalOptions = LayoutOptions.FillAndExpand;
            buyAmountEntry.TextChanged += HandleBuyAmount_TextChanged;
            buyAmountEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            buyAmountEntry.SetValue(SyrorelEntryCurrencyLineColor.FontFamilyProperty, "DalviroCondensed");
            buyAmountEntry.Unfocused += HandleBuyAmount_Unfocused;
            buyAmountEntry.SetBinding(SyrorelEntryCurrencyLineColor.MaxLengthProperty, "AmountMaxLength");
            buyAmountEntry.SetBinding(SyrorelEntryCurrencyLineColor.TextProperty, "BuyAmount");
            buyAmountEntry.PlaceHolder = Translate("fx_alert_enter_amount");
            buyAmountStack.Children.Add(buyAmountEntry);
            autoBuyDetailStack.Children.Add(buyAmountStack);

            var accountStack = new StackLayout
            {
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var selectAccountTitleLabel = new Label { Text = Translate("fx_alert_select_acc_automatic_fx") };
            selectAccountTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Md-17-Label");
            selectAccountTitleLabel.Margin = new Thickness(21d, 26d, 0d, 0d);
            accountStack.Children.Add(selectAccountTitleLabel);

            var accountSelector = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0d)
            };
            var accountTap = new TapGestureRecognizer();
            accountTap.Tapped += Handle_ItemTappedShowAcc;
            accountSelector.GestureRecognizers.Add(accountTap);

            var selectAccountLabel = new Label { Text = Translate("fx_alert_select_account") };
            selectAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-17-Label-Black");
            selectAccountLabel.Margin = new Thickness(21d, 16d, 0d, 0d);
            selectAccountLabel.SetBinding(VisualElement.IsVisibleProperty, "IsShowLabelSelectedAccount");
            accountSelector.Children.Add(selectAccountLabel);

            var selectedAccountGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            selectedAccountGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSelectedAccount");
            selectedAccountGrid.Margin = new Thickness(21d, 16d, 0d, 0d);
            selectedAccountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            selectedAccountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            selectedAccountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            selectedAccountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var accountImage = new CircleImage
            {
                WidthRequest = 30d,
                HeightRequest = 30d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(accountImage, 0);
            Grid.SetColumn(accountImage, 0);
            accountImage.SetBinding(Image.SourceProperty, "AccountImageSource");
            selectedAccountGrid.Children.Add(accountImage);

            var accountTextGrid = new Grid
            {
                RowSpacing = 0d,
                Margin = new Thickness(5d, 0d, 0d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(accountTextGrid, 0);
            Grid.SetColumn(accountTextGrid, 1);
            accountTextGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            accountTextGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var accountNameLabel = new Label();
            accountNameLabel.SetBinding(Label.TextProperty, "AccNickName");
            accountNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Md-13-Label");
            Grid.SetRow(accountNameLabel, 0);
            accountNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            accountNameLabel.VerticalOptions = LayoutOptions.Center;
            accountNameLabel.Margin = new Thickness(0d, 0d, 0d, -2d);
            accountTextGrid.Children.Add(accountNameLabel);

            var accountNumberLabel = new Label();
            accountNumberLabel.SetBinding(Label.TextProperty, "AccNoMask");
            accountNumberLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-13-Label");
            Grid.SetRow(accountNumberLabel, 1);
            accountNumberLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            accountNumberLabel.VerticalOptions = LayoutOptions.Center;
            accountNumberLabel.Margin = new Thickness(0d, -2d, 0d, 0d);
            accountTextGrid.Children.Add(accountNumberLabel);

            selectedAccountGrid.Children.Add(accountTextGrid);
            accountSelector.Children.Add(selectedAccountGrid);

            var accountDropdown = new Image
            {
                Source = DropdownImageSource(),
                Margin = new Thickness(21d, 16d, 20d, 0d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 15d
            };
            Grid.SetRow(accountDropdown, 0);
            Grid.SetColumn(accountDropdown, 2);
            accountSelector.Children.Add(accountDropdown);
            accountStack.Children.Add(accountSelector);

            var accountStartLine = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d,
                HeightRequest = 1d,
                Margin = new Thickness(21d, 17d, 0d, 0d),
                Color = LineSeparatorColor
            };
            accountStack.Children.Add(accountStartLine);

            var accountListLayout = new AbsoluteLayout();
            accountListLayout.SetBinding(VisualElement.IsVisibleProperty, "isShowListAcc");
            accountListLayout.IsClippedToBounds = true;
            accountStack.Children.Add(accountListLayout);

            var accountEndLine = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d,
                HeightRequest = 1d,
                Margin = new Thickness(0d, -2d, 0d, 0d),
                IsVisible = false,
                Color = LineSeparatorColor
            };
            accountStack.Children.Add(accountEndLine);
            autoBuyDetailStack.Children.Add(accountStack);

            var specialRateLabel = new Label { Text = Translate("fx_alert_in_case_of_selecting_special") };
            specialRateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-13-Label");
            specialRateLabel.Margin = new Thickness(21d, 22d, 21d, 22d);
            autoBuyDetailStack.Children.Add(specialRateLabel);
            contentStack.Children.Add(autoBuyDetailStack);

            scrollView.Content = contentStack;
            scrollHost.Children.Add(scrollView);
            bodyStack.Children.Add(scrollHost);
            rootGrid.Children.Add(bodyStack);

            var buttonStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(buttonStack, 2);
            Grid.SetColumn(buttonStack, 0);

            var cancelButton = new Button
            {
                Text = Translate("card_apply_cancel"),
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            cancelButton.Clicked += CancelFx_Clicked;
            cancelButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Bold-17-Button-Nagative");
            buttonStack.Children.Add(cancelButton);

            var okButton = new Button
            {
                Text = Translate("account_detail_ok"),
                Padding = new Thickness(0d)
            };
            okButton.SetBinding(VisualElement.IsEnabledProperty, "IsEnableButtonOk");
            okButton.Margin = new Thickness(-8d, 0d, 0d, 0d);
            okButton.VerticalOptions = LayoutOptions.Center;
            okButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            okButton.Clicked += SetFx_Clicked;
            okButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            buttonStack.Children.Add(okButton);

            rootGrid.Children.Add(buttonStack);
            rootLayout.Children.Add(rootGrid);

            _page = this;
            lvCurrency = currencyList;
            swShowListDetailAutoBuy = autoBuySwitch;
            EntryBuyAmount = buyAmountEntry;
            rootR2 = accountStack;
            AccountStartLine = accountStartLine;
            PageLayout = accountListLayout;
            AccountEndLine = accountEndLine;

            BackgroundColor = Color.White;
            Content = rootLayout;
        }

        private static string Translate(string key)
        {
            // Resolves the key from the TravelCardResources class through the translation markup
            // extension.
            var extension = new TranslateExtension { ClassName = ResourceClassName, Text = key };
            // Called directly from code rather than from XAML, so no service provider is passed.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource DropdownImageSource()
        {
            var extension = new ImageResourceExtension { Source = DropdownImage };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Looked up on every access rather than cached; the resource dictionary indexer throws if
        /// the key is absent, so the application resources must be loaded before the page is built.
        /// </summary>
        private static Color LineSeparatorColor => (Color)Application.Current.Resources[LineSeparatorColorKey];
    }
}
