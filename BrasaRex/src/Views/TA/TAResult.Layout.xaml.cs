/*
 * Builds a transfer-result page entirely in code, with no XAML. InitializeComponent layers
 * children onto one AbsoluteLayout: a receipt view under a white cover, header images and shading,
 * a scrolling result card with from/to account rows, a centred result icon, an action row with
 * details, and a Done button. Small helpers read application resources and call translation and
 * image markup extensions directly. The tap gestures and the Done button's Clicked event are wired
 * to handlers of the same partial class.
 */
using System;
using System.Xml.Serialization;
using BrasaRex.Helpers;
using BrasaRex.Objects.Authen;
using BrasaRex.Objects.TA;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TAResult : ContentPage
    {
        /// <summary>
        /// All element fields stay null until InitializeComponent runs in the constructor, so code
        /// that reads them must run afterwards.
        /// </summary>
        AbsoluteLayout ReceiptView;
        CustomFrame MainFrame;
        AbsoluteLayout MainAction;
        Button DoneButton;

        StackLayout ReceiptMainContent;
        Label ReceiptHeaderLabel;
        Label ReceiptTransactionDateLabel;
        /// <summary>
        /// Added to ReceiptView with proportional bounds near the top-right corner, and hidden at
        /// start.
        /// </summary>
        Label lblCopy;
        Image headerBackgroundImage;
        Image serverBackgroundImage;
        StackLayout MainContent;
        Label HeaderLabel;
        Label TransactionDateLabel;
        /// <summary>
        /// Hidden at start. Rows 0–1 hold the sender, row 2 is a fixed 20-unit gap, and rows 3–4
        /// hold the recipient; column 1 is twice as wide as column 0.
        /// </summary>
        Grid FromToGrid;
        Label FromLabel;
        Label ToLabel;
        Image FromAccImage;
        Image ToAccImage;
        Label FromAccNameLabel;
        Label ToAccNameLabel;
        Label FromAccNoLabel;
        Label ToAccNoLabel;
        Image MainImageTransaction;
        AbsoluteLayout SaveAction;
        Image SaveActionImage;
        Label SaveActionLabel;
        AbsoluteLayout FavoriteAction;
        Image FavoriteActionImage;
        AbsoluteLayout ShareAction;
        Image ShareActionImage;
        StackLayout Detail;
        Label result_detail1;
        Label result_detail2;

        public TAResult()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the key is missing from application resources.
        /// </summary>
        private static object GetStaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static string Translate(string className, string text)
        {
            var extension = new TranslateExtension { ClassName = className, Text = text };
            // Invokes the markup extension directly with a null service provider, so the extension
            // must not need XAML context; the result is cast to string and any other type throws.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            // Same pattern as Translate: null service provider, and the result must be an
            // ImageSource or the cast throws.
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Children are added back to front: the receipt view goes in first and is covered by the
        /// full-page white box, and the Done button goes in last so it draws on top.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)GetStaticResource("WhiteBackgroundColor");

            var root = new AbsoluteLayout();

            // Receipt layout
            ReceiptView = new AbsoluteLayout { BackgroundColor = Color.White };
            AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.SizeProportional);

            var receiptBackground = new NativeImage();
            AbsoluteLayout.SetLayoutBounds(receiptBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(receiptBackground, AbsoluteLayoutFlags.SizeProportional);
            receiptBackground.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
            receiptBackground.SetValue(Image.AspectProperty, Aspect.AspectFill);
            ReceiptView.Children.Add(receiptBackground);

            ReceiptMainContent = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(ReceiptMainContent, new Rectangle(0, 0, 1, -1));
            AbsoluteLayout.SetLayoutFlags(ReceiptMainContent, AbsoluteLayoutFlags.WidthProportional);

            var receiptHeader = new StackLayout { Orientation = StackOrientation.Horizontal };

            var receiptLogo = new NativeImage
            {
                WidthRequest = 49,
                HeightRequest = 75,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 0, 0, 0)
            };
            receiptLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            receiptHeader.Children.Add(receiptLogo);

            var receiptTitle = new StackLayout();

            ReceiptHeaderLabel = new Label { Margin = new Thickness(42, 31, 0, 0) };
            ReceiptHeaderLabel.Text = Translate("TransferResources", "receipt_header_transaction_receipt");
            ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-receipt-title");
            ReceiptHeaderLabel.TextColor = (Color)GetStaticResource("BlackTwoColor");
            receiptTitle.Children.Add(ReceiptHeaderLabel);

            ReceiptTransactionDateLabel = new Label { Margin = new Thickness(42, -15, 0, 0) };
            ReceiptTransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            receiptTitle.Children.Add(ReceiptTransactionDateLabel);

            receiptHeader.Children.Add(receiptTitle);
            ReceiptMainContent.Children.Add(receiptHeader);

            var receiptLine = new BoxView { HeightRequest = 3 };
            receiptLine.Color = (Color)GetStaticResource("SunflowerYellowColor");
            receiptLine.Margin = new Thickness(12, 24, 12, 0);
            ReceiptMainContent.Children.Add(receiptLine);

            ReceiptView.Children.Add(ReceiptMainContent);

            lblCopy = new Label();
            lblCopy.Text = Translate("TransferResources", "receipt_header_transaction_copy");
            AbsoluteLayout.SetLayoutBounds(lblCopy, new Rectangle(0.9, 0.1, 0.2, 0.2));
            lblCopy.IsVisible = false;
            AbsoluteLayout.SetLayoutFlags(lblCopy, AbsoluteLayoutFlags.All);
            lblCopy.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblCopy.TextColor = (Color)GetStaticResource("BlackTwoColor");
            ReceiptView.Children.Add(lblCopy);

            root.Children.Add(ReceiptView);

            // Page background
            var whiteBackground = new BoxView { Color = Color.White };
            AbsoluteLayout.SetLayoutBounds(whiteBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(whiteBackground, AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(whiteBackground);

            headerBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(headerBackgroundImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerBackgroundImage, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerBackgroundImage);

            serverBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(serverBackgroundImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(serverBackgroundImage, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(serverBackgroundImage);

            var headerShade = new BoxView { Color = new Color(0, 0, 0, 0.2980392277240753) };
            AbsoluteLayout.SetLayoutBounds(headerShade, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerShade, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerShade);

            var coverGradient = new Image { Aspect = Aspect.Fill };
            coverGradient.Source = ImageResource("BrasaRex.Images.Overview.cover_gradient.png");
            AbsoluteLayout.SetLayoutBounds(coverGradient, new Rectangle(0, 272, 1, 60));
            AbsoluteLayout.SetLayoutFlags(coverGradient, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(coverGradient);

            var transferGradient = new Image { Aspect = Aspect.Fill };
            transferGradient.Source = ImageResource("BrasaRex.Images.Transfer.transfer_gradient.png");
            AbsoluteLayout.SetLayoutBounds(transferGradient, new Rectangle(0, 332, 1, 60));
            AbsoluteLayout.SetLayoutFlags(transferGradient, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(transferGradient);

            var resultShadow = new Image();
            AbsoluteLayout.SetLayoutBounds(resultShadow, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(resultShadow, AbsoluteLayoutFlags.SizeProportional);
            resultShadow.Margin = new Thickness(0, 104, 0, 144);
            resultShadow.Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png");
            resultShadow.Aspect = Aspect.Fill;
            root.Children.Add(resultShadow);

            var resultFooter = new Image();
            AbsoluteLayout.SetLayoutBounds(resultFooter, new Rectangle(0, 1, 1, 67));
            AbsoluteLayout.SetLayoutFlags(resultFooter, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            resultFooter.Margin = new Thickness(12, 0, 12, 0);
            resultFooter.TranslationY = -164;
            resultFooter.Aspect = Aspect.Fill;
            resultFooter.Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png");
            root.Children.Add(resultFooter);

            // Main result card
            MainFrame = new CustomFrame();
            AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);
            MainFrame.BackgroundColor = Color.White;
            MainFrame.Padding = new Thickness(0);
            MainFrame.HasShadow = false;
            MainFrame.Margin = new Thickness(12, 104, 12, 184);
            MainFrame.CornerRadius = 4f;

            var mainScroll = new ScrollView();

            MainContent = new StackLayout { Spacing = 0 };

            HeaderLabel = new Label();
            HeaderLabel.Text = Translate("TransferResources", "result_transfer_successful");
            HeaderLabel.Margin = new Thickness(0, 50, 0, 0);
            HeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            HeaderLabel.FontSize = 22;
            HeaderLabel.TextColor = (Color)GetStaticResource("BlackTwoColor");
            HeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
            HeaderLabel.HorizontalOptions = LayoutOptions.Center;
            MainContent.Children.Add(HeaderLabel);

            TransactionDateLabel = new Label { Margin = new Thickness(0, -4, 0, 10) };
            TransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            TransactionDateLabel.HorizontalTextAlignment = TextAlignment.Center;
            TransactionDateLabel.HorizontalOptions = LayoutOptions.Center;
            MainContent.Children.Add(TransactionDateLabel);

            FromToGrid = new Grid
            {
                IsVisible = false,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(40, 10, 20, 0)
            };
            FromToGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            FromToGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FromToGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            FromLabel = new Label();
            Grid.SetRow(FromLabel, 0);
            Grid.SetColumn(FromLabel, 0);
            FromLabel.Style = (Style)GetStaticResource("Style-Label-SubBodyMedium");
            FromLabel.TextColor = (Color)GetStaticResource("WarmGrayColor");
            FromLabel.Text = Translate("TransferResources", "result_label_from");
            FromLabel.HorizontalOptions = LayoutOptions.Start;
            FromLabel.HorizontalTextAlignment = TextAlignment.Start;
            FromToGrid.Children.Add(FromLabel);

            ToLabel = new Label();
            Grid.SetRow(ToLabel, 3);
            Grid.SetColumn(ToLabel, 0);
            ToLabel.Style = (Style)GetStaticResource("Style-Label-SubBodyMedium");
            ToLabel.TextColor = (Color)GetStaticResource("WarmGrayColor");
            ToLabel.Text = Translate("TransferResources", "result_label_to");
            ToLabel.HorizontalOptions = LayoutOptions.Start;
            ToLabel.HorizontalTextAlignment = TextAlignment.Start;
            FromToGrid.Children.Add(ToLabel);

            var fromAccFrame = new Frame
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                WidthRequest = 20,
                HeightRequest = 20,
                CornerRadius = 10f,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true
            };
            Grid.SetRow(fromAccFrame, 1);
            Grid.SetColumn(fromAccFrame, 0);
            FromAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
            fromAccFrame.Content = FromAccImage;
            FromToGrid.Children.Add(fromAccFrame);

            var toAccFrame = new Frame
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                WidthRequest = 20,
                HeightRequest = 20,
                CornerRadius = 10f,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true
            };
            Grid.SetRow(toAccFrame, 4);
            Grid.SetColumn(toAccFrame, 0);
            ToAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
            toAccFrame.Content = ToAccImage;
            FromToGrid.Children.Add(toAccFrame);

            FromAccNameLabel = new Label();
            Grid.SetRow(FromAccNameLabel, 0);
            Grid.SetColumn(FromAccNameLabel, 1);
            FromAccNameLabel.Style = (Style)GetStaticResource("Style-Label-RoboSubBodyMedium");
            FromAccNameLabel.Text = "Jane Sample";
            FromAccNameLabel.HorizontalOptions = LayoutOptions.Start;
            FromAccNameLabel.HorizontalTextAlignment = TextAlignment.Start;
            FromAccNameLabel.LineBreakMode = LineBreakMode.WordWrap;
            FromToGrid.Children.Add(FromAccNameLabel);

            ToAccNameLabel = new Label();
            Grid.SetRow(ToAccNameLabel, 3);
            Grid.SetColumn(ToAccNameLabel, 1);
            ToAccNameLabel.Style = (Style)GetStaticResource("Style-Label-RoboSubBodyMedium");
            ToAccNameLabel.Text = "JOHN SAMPLE";
            ToAccNameLabel.HorizontalOptions = LayoutOptions.Start;
            ToAccNameLabel.HorizontalTextAlignment = TextAlignment.Start;
            ToAccNameLabel.LineBreakMode = LineBreakMode.WordWrap;
            FromToGrid.Children.Add(ToAccNameLabel);

            FromAccNoLabel = new Label();
            Grid.SetRow(FromAccNoLabel, 1);
            Grid.SetColumn(FromAccNoLabel, 1);
            FromAccNoLabel.Style = (Style)GetStaticResource("Style-Label-Small");
            FromAccNoLabel.Text = "123-4-56789-0";
            FromAccNoLabel.TextColor = (Color)GetStaticResource("BrownishGrayColor");
            FromAccNoLabel.HorizontalOptions = LayoutOptions.Start;
            FromAccNoLabel.HorizontalTextAlignment = TextAlignment.Start;
            FromAccNoLabel.LineBreakMode = LineBreakMode.WordWrap;
            FromToGrid.Children.Add(FromAccNoLabel);

            ToAccNoLabel = new Label();
            Grid.SetRow(ToAccNoLabel, 4);
            Grid.SetColumn(ToAccNoLabel, 1);
            ToAccNoLabel.Style = (Style)GetStaticResource("Style-Label-Small");
            ToAccNoLabel.Text = "987-6-54321-0";
            ToAccNoLabel.TextColor = (Color)GetStaticResource("BrownishGrayColor");
            ToAccNoLabel.HorizontalOptions = LayoutOptions.Start;
            ToAccNoLabel.HorizontalTextAlignment = TextAlignment.Start;
            ToAccNoLabel.LineBreakMode = LineBreakMode.WordWrap;
            FromToGrid.Children.Add(ToAccNoLabel);

            MainContent.Children.Add(FromToGrid);

            var separator = new BoxView { HeightRequest = 1 };
            separator.Color = (Color)GetStaticResource("LineSeparatorColor");
            separator.Margin = new Thickness(0, 16, 0, 10);
            MainContent.Children.Add(separator);

            mainScroll.Content = MainContent;
            MainFrame.Content = mainScroll;
            root.Children.Add(MainFrame);

            // Result icon
            var iconBackground = new BoxView { Color = Color.White };
            AbsoluteLayout.SetLayoutBounds(iconBackground, new Rectangle(0.5, 80, 73, 73));
            AbsoluteLayout.SetLayoutFlags(iconBackground, AbsoluteLayoutFlags.XProportional);
            iconBackground.CornerRadius = new CornerRadius(36.5);
            root.Children.Add(iconBackground);

            MainImageTransaction = new Image();
            AbsoluteLayout.SetLayoutBounds(MainImageTransaction, new Rectangle(0.5, 87, 60, 60));
            AbsoluteLayout.SetLayoutFlags(MainImageTransaction, AbsoluteLayoutFlags.XProportional);
            MainImageTransaction.Aspect = Aspect.AspectFill;
            MainImageTransaction.Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png");
            root.Children.Add(MainImageTransaction);

            // Actions
            MainAction = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(MainAction, new Rectangle(0, 1, 1, 184));
            AbsoluteLayout.SetLayoutFlags(MainAction, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            var actionContent = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(actionContent, new Rectangle(0, 46, 1, 64));
            AbsoluteLayout.SetLayoutFlags(actionContent, AbsoluteLayoutFlags.WidthProportional);

            var actionRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            SaveAction = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 112, HeightRequest = 64 };

            SaveActionImage = new Image();
            AbsoluteLayout.SetLayoutBounds(SaveActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionImage, AbsoluteLayoutFlags.XProportional);
            SaveActionImage.Source = ImageResource("BrasaRex.Images.Transfer.result_save.png");
            var saveTap = new TapGestureRecognizer();
            saveTap.Tapped += SaveActionImage_Tapped;
            SaveActionImage.GestureRecognizers.Add(saveTap);
            SaveAction.Children.Add(SaveActionImage);

            SaveActionLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(SaveActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            SaveActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            SaveActionLabel.HorizontalTextAlignment = TextAlignment.Center;
            SaveActionLabel.Text = Translate("TransferResources", "result_action_save_receipt");
            SaveAction.Children.Add(SaveActionLabel);

            actionRow.Children.Add(SaveAction);

            FavoriteAction = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 112, HeightRequest = 64 };

            FavoriteActionImage = new Image();
            AbsoluteLayout.SetLayoutBounds(FavoriteActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(FavoriteActionImage, AbsoluteLayoutFlags.XProportional);
            FavoriteActionImage.Source = ImageResource("BrasaRex.Images.Transfer.result_favorite.png");
            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.Tapped += FavoriteActionImage_Tapped;
            FavoriteActionImage.GestureRecognizers.Add(favoriteTap);
            FavoriteAction.Children.Add(FavoriteActionImage);

            var favoriteActionLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(favoriteActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(favoriteActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            favoriteActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            favoriteActionLabel.HorizontalTextAlignment = TextAlignment.Center;
            favoriteActionLabel.Text = Translate("TransferResources", "result_action_add_to_favorite");
            FavoriteAction.Children.Add(favoriteActionLabel);

            actionRow.Children.Add(FavoriteAction);

            ShareAction = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 112, HeightRequest = 64 };

            ShareActionImage = new Image();
            AbsoluteLayout.SetLayoutBounds(ShareActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(ShareActionImage, AbsoluteLayoutFlags.XProportional);
            ShareActionImage.Source = ImageResource("BrasaRex.Images.Transfer.result_share.png");
            var shareTap = new TapGestureRecognizer();
            shareTap.Tapped += ShareActionImage_Tapped;
            ShareActionImage.GestureRecognizers.Add(shareTap);
            ShareAction.Children.Add(ShareActionImage);

            var shareActionLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(shareActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(shareActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            shareActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            shareActionLabel.HorizontalTextAlignment = TextAlignment.Center;
            shareActionLabel.Text = Translate("TransferResources", "result_action_share");
            ShareAction.Children.Add(shareActionLabel);

            actionRow.Children.Add(ShareAction);
            actionContent.Children.Add(actionRow);

            Detail = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Margin = new Thickness(20, 0, 20, 0)
            };

            result_detail1 = new Label();
            result_detail1.Text = Translate("TAResources", "result_detail1");
            result_detail1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Detail.Children.Add(result_detail1);

            result_detail2 = new Label();
            result_detail2.Text = Translate("TAResources", "result_detail2");
            result_detail2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Detail.Children.Add(result_detail2);

            actionContent.Children.Add(Detail);
            MainAction.Children.Add(actionContent);
            root.Children.Add(MainAction);

            // Done button
            DoneButton = new Button();
            AbsoluteLayout.SetLayoutBounds(DoneButton, new Rectangle(0, 1, 1, 54));
            AbsoluteLayout.SetLayoutFlags(DoneButton, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Text = Translate("TransferResources", "result_button_done");
            DoneButton.Clicked += DoneButton_Clicked;
            root.Children.Add(DoneButton);

            Content = root;
        }
    }
}
