/*
 * Builds the page's view tree in code. The root absolute layout holds a hidden preview grid, an
 * amount panel bound to this page's Amount, Currency, LocalAmount and LocalCurrencyCode
 * properties, and a blurred, dimmed header with the account row. A white curtain, a Next button
 * and tap handlers complete it. Every field below stays null until InitializeComponent runs, since
 * it is the only place that assigns them.
 */
namespace BrasaRex.Views.TravelCard {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using BrasaRex.Views.Custom;
    using BrasaRex.Views.Transfer;
    
    
    public partial class CcyBuyTransferPage : global::Xamarin.Forms.ContentPage {
        /// <summary>
        /// Assigned the page itself at the end of InitializeComponent.
        /// </summary>
        CcyBuyTransferPage _page;
        AbsoluteLayout PageLayout;
        Grid PreviewPanel;
        AbsoluteLayout AmountPreviewPanel;
        BoxView LinePreview;
        Label NoteIconLabel;
        AbsoluteLayout NoteIconImageWrapper;
        Image NoteIconImage;
        Label NoteDetailLabel;
        ScrollView ConfirmPanel;
        StackLayout ConfirmLayout;
        AbsoluteLayout AmountPanel;
        Label AmountHeaderLabel;
        /// <summary>
        /// Shares its bounds with STCrossBorder; only this one starts visible.
        /// </summary>
        StackLayout STAmount;
        Label AmountLabel;
        /// <summary>
        /// Hidden at start. When shown, it puts Amount and LocalAmount side by side in two equal
        /// columns.
        /// </summary>
        StackLayout STCrossBorder;
        Label CBAmountLabel;
        Label CBCurrencyLabel;
        Label LocalAmountLabel;
        Label LocalCurrencyCodeLabel;
        Label AvailableLabel;
        AbsoluteLayout BackgroundView;
        AndroidBlurImage BackgroundImageView;
        SyrorelWhiteBackNavigationBar BackNavigationBar;
        CustomLabel PageTitleLabel;
        AbsoluteLayout AccountSelectionPanel;
        CircleImage FromAccountImage;
        CustomLabel FromAccountLabel;
        CustomLabel FromAccountSmallLabel;
        Image ArrowImage;
        Image Pointer;
        Image ToAccountImage;
        CustomLabel ToAccountLabel;
        CustomLabel ToAccountSmallLabel;
        BoxView CurtainView;
        Button NextButton;

        
        /// <summary>
        /// Children draw in insertion order, so the white curtain (below 240) covers the hidden
        /// preview panel and the next button sits on top of everything.
        /// </summary>
        private void InitializeComponent() {
            var transferAmountConverter = new TransferAmountConverter();
            var resources = new ResourceDictionary();
            resources.Add("TransferAmountConverter", transferAmountConverter);
            this.Resources = resources;

            var pageLayout = new AbsoluteLayout();
            pageLayout.BindingContext = this;
            pageLayout.IsClippedToBounds = true;

            // Preview panel
            var previewPanel = new Grid();
            AbsoluteLayout.SetLayoutBounds(previewPanel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(previewPanel, AbsoluteLayoutFlags.SizeProportional);
            previewPanel.Margin = new Thickness(0, 185, 0, 54);
            previewPanel.IsVisible = false;
            previewPanel.BackgroundColor = (Color)StaticResource("WhiteBackgroundColor");
            previewPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            previewPanel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            previewPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            previewPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            previewPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var amountPreviewPanel = new AbsoluteLayout();
            Grid.SetRow(amountPreviewPanel, 0);
            Grid.SetColumn(amountPreviewPanel, 0);
            previewPanel.Children.Add(amountPreviewPanel);

            var linePreview = new BoxView();
            Grid.SetRow(linePreview, 1);
            Grid.SetColumn(linePreview, 0);
            linePreview.Color = (Color)StaticResource("WhiteFourColor");
            previewPanel.Children.Add(linePreview);

            var notePanel = new AbsoluteLayout();
            Grid.SetRow(notePanel, 2);
            Grid.SetColumn(notePanel, 0);

            var noteIconLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(noteIconLabel, new Rectangle(0.5, 0.5, 0.6, 18));
            AbsoluteLayout.SetLayoutFlags(noteIconLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            noteIconLabel.HorizontalTextAlignment = TextAlignment.Center;
            noteIconLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            noteIconLabel.TextColor = (Color)StaticResource("WarmGrayColor");
            noteIconLabel.TranslationY = -38;
            noteIconLabel.Text = Translate("TransferResources", "transfer_label_note");
            notePanel.Children.Add(noteIconLabel);

            var noteIconImageWrapper = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(noteIconImageWrapper, new Rectangle(0.5, 0.5, 0.6, 50));
            AbsoluteLayout.SetLayoutFlags(noteIconImageWrapper, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            var noteIconImage = new Image();
            AbsoluteLayout.SetLayoutBounds(noteIconImage, new Rectangle(0.5, 0, 50, 50));
            AbsoluteLayout.SetLayoutFlags(noteIconImage, AbsoluteLayoutFlags.PositionProportional);
            noteIconImage.Aspect = Aspect.AspectFit;
            noteIconImage.Source = ImageResource("BrasaRex.Images.Transfer.transfer_note.png");
            var noteIconTap = new TapGestureRecognizer();
            noteIconTap.Tapped += Note_Tapped;
            noteIconImage.GestureRecognizers.Add(noteIconTap);
            noteIconImageWrapper.Children.Add(noteIconImage);
            notePanel.Children.Add(noteIconImageWrapper);

            var noteDetailLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(noteDetailLabel, new Rectangle(0.5, 0.5, 0.6, 19));
            AbsoluteLayout.SetLayoutFlags(noteDetailLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            noteDetailLabel.HorizontalTextAlignment = TextAlignment.Center;
            noteDetailLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            noteDetailLabel.TranslationY = 38;
            noteDetailLabel.Text = Translate("TransferResources", "transfer_label_add_note");
            var noteDetailTap = new TapGestureRecognizer();
            noteDetailTap.Tapped += Note_Tapped;
            noteDetailLabel.GestureRecognizers.Add(noteDetailTap);
            notePanel.Children.Add(noteDetailLabel);
            previewPanel.Children.Add(notePanel);

            var confirmPanel = new ScrollView();
            Grid.SetRow(confirmPanel, 0);
            Grid.SetColumn(confirmPanel, 0);
            Grid.SetRowSpan(confirmPanel, 3);
            confirmPanel.IsVisible = false;
            confirmPanel.Margin = new Thickness(0, 110, 0, 0);

            var confirmContent = new StackLayout();
            confirmContent.Spacing = 0;
            confirmContent.Margin = new Thickness(0, 0, 0, 0);

            var confirmLine = new BoxView();
            confirmLine.HeightRequest = 1;
            confirmLine.Margin = new Thickness(0, 10, 0, 0);
            confirmLine.Color = (Color)StaticResource("WhiteFourColor");
            confirmContent.Children.Add(confirmLine);

            var confirmLayout = new StackLayout();
            confirmLayout.Spacing = 0;
            confirmLayout.Margin = new Thickness(20, 0, 0, 0);
            confirmContent.Children.Add(confirmLayout);
            confirmPanel.Content = confirmContent;
            previewPanel.Children.Add(confirmPanel);
            pageLayout.Children.Add(previewPanel);

            // Amount panel
            var amountPanel = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(amountPanel, new Rectangle(0, 185, 1, 110));
            AbsoluteLayout.SetLayoutFlags(amountPanel, AbsoluteLayoutFlags.WidthProportional);

            var amountHeaderLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(amountHeaderLabel, new Rectangle(0, 20, 1, 20));
            AbsoluteLayout.SetLayoutFlags(amountHeaderLabel, AbsoluteLayoutFlags.WidthProportional);
            amountHeaderLabel.Text = Translate("TransferResources", "transfer_label_amount");
            amountHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            amountHeaderLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            amountHeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
            amountPanel.Children.Add(amountHeaderLabel);

            var stAmount = new StackLayout();
            stAmount.Orientation = StackOrientation.Vertical;
            AbsoluteLayout.SetLayoutBounds(stAmount, new Rectangle(0, 32, 1, 58));
            AbsoluteLayout.SetLayoutFlags(stAmount, AbsoluteLayoutFlags.WidthProportional);

            var amountRow = new StackLayout();
            amountRow.Orientation = StackOrientation.Horizontal;
            amountRow.HorizontalOptions = LayoutOptions.Center;

            var amountSpacerLabel = new Label();
            amountSpacerLabel.SetBinding(Label.TextProperty, "Currency");
            amountSpacerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            amountSpacerLabel.TextColor = Color.Transparent;
            amountRow.Children.Add(amountSpacerLabel);

            var amountLabel = new Label();
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: transferAmountConverter));
            amountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Input");
            amountLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            amountLabel.VerticalTextAlignment = TextAlignment.Start;
            var amountTap = new TapGestureRecognizer();
            amountTap.Tapped += AmountLabel_Clicked;
            amountLabel.GestureRecognizers.Add(amountTap);
            amountRow.Children.Add(amountLabel);

            var amountCurrencyLabel = new Label();
            amountCurrencyLabel.SetBinding(Label.TextProperty, "Currency");
            amountCurrencyLabel.Margin = new Thickness(0, 8, 0, 0);
            amountCurrencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            amountCurrencyLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            amountRow.Children.Add(amountCurrencyLabel);
            stAmount.Children.Add(amountRow);
            amountPanel.Children.Add(stAmount);

            var stCrossBorder = new StackLayout();
            stCrossBorder.Orientation = StackOrientation.Horizontal;
            stCrossBorder.HorizontalOptions = LayoutOptions.FillAndExpand;
            stCrossBorder.VerticalOptions = LayoutOptions.Center;
            AbsoluteLayout.SetLayoutBounds(stCrossBorder, new Rectangle(0, 32, 1, 58));
            AbsoluteLayout.SetLayoutFlags(stCrossBorder, AbsoluteLayoutFlags.WidthProportional);
            stCrossBorder.IsVisible = false;

            var crossBorderGrid = new Grid();
            crossBorderGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            crossBorderGrid.ColumnSpacing = 20;
            crossBorderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
            crossBorderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            crossBorderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var cbAmountLayout = new StackLayout();
            cbAmountLayout.Spacing = 0;
            Grid.SetColumn(cbAmountLayout, 0);
            cbAmountLayout.Orientation = StackOrientation.Horizontal;
            cbAmountLayout.HorizontalOptions = LayoutOptions.EndAndExpand;
            cbAmountLayout.VerticalOptions = LayoutOptions.Center;

            var cbAmountLabel = new Label();
            cbAmountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: transferAmountConverter));
            cbAmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-CrossBorderAmount");
            cbAmountLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            cbAmountLabel.VerticalTextAlignment = TextAlignment.Start;
            cbAmountLayout.Children.Add(cbAmountLabel);

            var cbCurrencyLabel = new Label();
            cbCurrencyLabel.SetBinding(Label.TextProperty, "Currency");
            cbCurrencyLabel.Margin = new Thickness(0, 8, 0, 0);
            cbCurrencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-CrossBorderCurrencyCode");
            cbCurrencyLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            cbAmountLayout.Children.Add(cbCurrencyLabel);
            crossBorderGrid.Children.Add(cbAmountLayout);

            var localAmountLayout = new StackLayout();
            localAmountLayout.Spacing = 0;
            Grid.SetColumn(localAmountLayout, 1);
            localAmountLayout.Orientation = StackOrientation.Horizontal;
            localAmountLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            localAmountLayout.VerticalOptions = LayoutOptions.Center;

            var localAmountLabel = new Label();
            localAmountLabel.SetBinding(Label.TextProperty, new Binding("LocalAmount", converter: transferAmountConverter));
            localAmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-CrossBorderAmount");
            localAmountLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            localAmountLabel.VerticalTextAlignment = TextAlignment.Start;
            localAmountLayout.Children.Add(localAmountLabel);

            var localCurrencyCodeLabel = new Label();
            localCurrencyCodeLabel.SetBinding(Label.TextProperty, "LocalCurrencyCode");
            localCurrencyCodeLabel.Margin = new Thickness(0, 8, 0, 0);
            localCurrencyCodeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-CrossBorderCurrencyCode");
            localCurrencyCodeLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            localAmountLayout.Children.Add(localCurrencyCodeLabel);
            crossBorderGrid.Children.Add(localAmountLayout);
            stCrossBorder.Children.Add(crossBorderGrid);
            amountPanel.Children.Add(stCrossBorder);

            var availableLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(availableLabel, new Rectangle(0, 84, 1, 20));
            AbsoluteLayout.SetLayoutFlags(availableLabel, AbsoluteLayoutFlags.WidthProportional);
            availableLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
            availableLabel.HorizontalTextAlignment = TextAlignment.Center;
            amountPanel.Children.Add(availableLabel);
            pageLayout.Children.Add(amountPanel);

            // Background
            var backgroundView = new AbsoluteLayout();
            backgroundView.IsClippedToBounds = true;
            backgroundView.BackgroundColor = Color.Black;
            AbsoluteLayout.SetLayoutBounds(backgroundView, new Rectangle(0, 0, 1, 240));
            AbsoluteLayout.SetLayoutFlags(backgroundView, AbsoluteLayoutFlags.WidthProportional);

            var backgroundImageView = new AndroidBlurImage();
            AbsoluteLayout.SetLayoutBounds(backgroundImageView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImageView, AbsoluteLayoutFlags.SizeProportional);
            backgroundImageView.Aspect = Aspect.AspectFill;
            backgroundView.Children.Add(backgroundImageView);

            var blurView = new BlurView();
            AbsoluteLayout.SetLayoutBounds(blurView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(blurView, AbsoluteLayoutFlags.SizeProportional);
            backgroundView.Children.Add(blurView);

            var dimView = new BoxView();
            dimView.Color = new Color(0, 0, 0, 0.30980393290519714);
            AbsoluteLayout.SetLayoutBounds(dimView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(dimView, AbsoluteLayoutFlags.SizeProportional);
            backgroundView.Children.Add(dimView);
            pageLayout.Children.Add(backgroundView);

            var backNavigationBar = new SyrorelWhiteBackNavigationBar();
            AbsoluteLayout.SetLayoutBounds(backNavigationBar, new Rectangle(0, 0, 1, 64));
            AbsoluteLayout.SetLayoutFlags(backNavigationBar, AbsoluteLayoutFlags.WidthProportional);
            backNavigationBar.Clicked += BackButtonTapped;
            pageLayout.Children.Add(backNavigationBar);

            var pageTitleLabel = new CustomLabel();
            pageTitleLabel.IsEllipsize = true;
            AbsoluteLayout.SetLayoutBounds(pageTitleLabel, new Rectangle(0, 64, 1, 64));
            AbsoluteLayout.SetLayoutFlags(pageTitleLabel, AbsoluteLayoutFlags.WidthProportional);
            pageTitleLabel.Margin = new Thickness(20, 0, 0, 0);
            pageTitleLabel.SetBinding(Label.TextProperty, "PageTitle");
            pageTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            pageTitleLabel.TextColor = Color.White;
            pageLayout.Children.Add(pageTitleLabel);

            // Account selection
            var accountSelectionPanel = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(accountSelectionPanel, new Rectangle(0, 120, 1, 140));
            AbsoluteLayout.SetLayoutFlags(accountSelectionPanel, AbsoluteLayoutFlags.WidthProportional);

            var fromAccountImageWrapper = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(fromAccountImageWrapper, new Rectangle(0, 12, 0.5, 50));
            AbsoluteLayout.SetLayoutFlags(fromAccountImageWrapper, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            var fromAccountImage = new CircleImage();
            AbsoluteLayout.SetLayoutBounds(fromAccountImage, new Rectangle(0.5, 0, 50, 50));
            AbsoluteLayout.SetLayoutFlags(fromAccountImage, AbsoluteLayoutFlags.PositionProportional);
            fromAccountImage.Aspect = Aspect.AspectFill;
            fromAccountImageWrapper.Children.Add(fromAccountImage);
            accountSelectionPanel.Children.Add(fromAccountImageWrapper);

            var fromAccountLabel = new CustomLabel();
            AbsoluteLayout.SetLayoutBounds(fromAccountLabel, new Rectangle(0, 62, 0.5, 30));
            AbsoluteLayout.SetLayoutFlags(fromAccountLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            fromAccountLabel.Text = "";
            fromAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            fromAccountLabel.TextColor = Color.White;
            fromAccountLabel.HorizontalTextAlignment = TextAlignment.Center;
            fromAccountLabel.IsEllipsize = true;
            accountSelectionPanel.Children.Add(fromAccountLabel);

            var fromAccountSmallLabel = new CustomLabel();
            AbsoluteLayout.SetLayoutBounds(fromAccountSmallLabel, new Rectangle(0, 86, 0.5, 20));
            AbsoluteLayout.SetLayoutFlags(fromAccountSmallLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            fromAccountSmallLabel.Text = "";
            fromAccountSmallLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            fromAccountSmallLabel.TextColor = Color.White;
            fromAccountSmallLabel.HorizontalTextAlignment = TextAlignment.Center;
            fromAccountSmallLabel.IsEllipsize = true;
            accountSelectionPanel.Children.Add(fromAccountSmallLabel);

            var arrowImage = new Image();
            AbsoluteLayout.SetLayoutBounds(arrowImage, new Rectangle(0.5, 30, 24, 16));
            AbsoluteLayout.SetLayoutFlags(arrowImage, AbsoluteLayoutFlags.XProportional);
            arrowImage.Source = ImageResource("BrasaRex.Images.Transfer.transfer_arrow.png");
            accountSelectionPanel.Children.Add(arrowImage);

            var pointer = new Image();
            AbsoluteLayout.SetLayoutBounds(pointer, new Rectangle(0.5, 109, 17, 11));
            AbsoluteLayout.SetLayoutFlags(pointer, AbsoluteLayoutFlags.XProportional);
            pointer.Aspect = Aspect.AspectFit;
            pointer.Source = ImageResource("BrasaRex.Images.Transfer.triangle.png");
            accountSelectionPanel.Children.Add(pointer);

            var toAccountImageWrapper = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(toAccountImageWrapper, new Rectangle(1, 12, 0.5, 50));
            AbsoluteLayout.SetLayoutFlags(toAccountImageWrapper, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            var toAccountImage = new Image();
            AbsoluteLayout.SetLayoutBounds(toAccountImage, new Rectangle(0.5, 0.5, 52, 34));
            AbsoluteLayout.SetLayoutFlags(toAccountImage, AbsoluteLayoutFlags.PositionProportional);
            toAccountImage.Aspect = Aspect.AspectFill;
            toAccountImageWrapper.Children.Add(toAccountImage);
            accountSelectionPanel.Children.Add(toAccountImageWrapper);

            var toAccountLabel = new CustomLabel();
            AbsoluteLayout.SetLayoutBounds(toAccountLabel, new Rectangle(1, 62, 0.5, 30));
            AbsoluteLayout.SetLayoutFlags(toAccountLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            toAccountLabel.Text = "";
            toAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            toAccountLabel.TextColor = Color.White;
            toAccountLabel.HorizontalTextAlignment = TextAlignment.Center;
            toAccountLabel.IsEllipsize = true;
            accountSelectionPanel.Children.Add(toAccountLabel);

            var toAccountSmallLabel = new CustomLabel();
            AbsoluteLayout.SetLayoutBounds(toAccountSmallLabel, new Rectangle(1, 86, 0.5, 20));
            AbsoluteLayout.SetLayoutFlags(toAccountSmallLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            toAccountSmallLabel.Text = "";
            toAccountSmallLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            toAccountSmallLabel.TextColor = Color.White;
            toAccountSmallLabel.HorizontalTextAlignment = TextAlignment.Center;
            toAccountSmallLabel.IsEllipsize = true;
            accountSelectionPanel.Children.Add(toAccountSmallLabel);
            pageLayout.Children.Add(accountSelectionPanel);

            var curtainView = new BoxView();
            curtainView.Color = Color.White;
            AbsoluteLayout.SetLayoutBounds(curtainView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(curtainView, AbsoluteLayoutFlags.SizeProportional);
            curtainView.Margin = new Thickness(0, 240, 0, 0);
            pageLayout.Children.Add(curtainView);

            var nextButton = new Button();
            AbsoluteLayout.SetLayoutBounds(nextButton, new Rectangle(0, 1, 1, 55));
            AbsoluteLayout.SetLayoutFlags(nextButton, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            nextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            nextButton.Text = Translate("TravelCardResources", "card_apply_next");
            nextButton.Clicked += NextButton_Clicked;
            pageLayout.Children.Add(nextButton);

            _page = this;
            PageLayout = pageLayout;
            PreviewPanel = previewPanel;
            AmountPreviewPanel = amountPreviewPanel;
            LinePreview = linePreview;
            NoteIconLabel = noteIconLabel;
            NoteIconImageWrapper = noteIconImageWrapper;
            NoteIconImage = noteIconImage;
            NoteDetailLabel = noteDetailLabel;
            ConfirmPanel = confirmPanel;
            ConfirmLayout = confirmLayout;
            AmountPanel = amountPanel;
            AmountHeaderLabel = amountHeaderLabel;
            STAmount = stAmount;
            AmountLabel = amountLabel;
            STCrossBorder = stCrossBorder;
            CBAmountLabel = cbAmountLabel;
            CBCurrencyLabel = cbCurrencyLabel;
            LocalAmountLabel = localAmountLabel;
            LocalCurrencyCodeLabel = localCurrencyCodeLabel;
            AvailableLabel = availableLabel;
            BackgroundView = backgroundView;
            BackgroundImageView = backgroundImageView;
            BackNavigationBar = backNavigationBar;
            PageTitleLabel = pageTitleLabel;
            AccountSelectionPanel = accountSelectionPanel;
            FromAccountImage = fromAccountImage;
            FromAccountLabel = fromAccountLabel;
            FromAccountSmallLabel = fromAccountSmallLabel;
            ArrowImage = arrowImage;
            Pointer = pointer;
            ToAccountImage = toAccountImage;
            ToAccountLabel = toAccountLabel;
            ToAccountSmallLabel = toAccountSmallLabel;
            CurtainView = curtainView;
            NextButton = nextButton;

            this.Content = pageLayout;
        }

        /// <summary>
        /// Reads only the application-wide dictionary, never this page's Resources.
        /// </summary>
        private static object StaticResource(string key) {
            // Callers cast the result to Color, so each key used must hold a Color.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// ProvideValue gets a null service provider, so the extension must not need one.
        /// </summary>
        private static string Translate(string className, string text) {
            var extension = new TranslateExtension();
            extension.ClassName = className;
            extension.Text = text;
            // The result is cast to string, so the extension must return text.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Resolves an embedded image path through the same provider-less call as Translate.
        /// </summary>
        private static ImageSource ImageResource(string source) {
            var extension = new ImageResourceExtension();
            extension.Source = source;
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
