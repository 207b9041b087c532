/*
 * Assembles the transfer result screen in code on one AbsoluteLayout, whose children draw in the
 * order they are added. From bottom to top it holds a receipt layer, a white cover, header images,
 * a white card with the status and from/to details, a circled status icon, then the remark and
 * action strip and the Done button. Static helpers handle placement, resource lookup, translation
 * and image loading.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferResultPage : ContentPage
    {
        StackLayout ReceiptMainContent;
        Label ReceiptHeaderLabel;
        Label ReceiptTransactionDateLabel;
        Label lblCopy;
        /// <summary>
        /// Both header images fill the same 332-unit band and get no source here;
        /// serverBackgroundImage is added later, so it draws over headerBackgroundImage.
        /// </summary>
        Image headerBackgroundImage;
        Image serverBackgroundImage;
        Image ShadowBox;
        /// <summary>
        /// With YProportional Y=1, its 67-unit height sits flush with the bottom; TranslationY -164
        /// then lifts it to span 164–231 units above the bottom edge.
        /// </summary>
        Image FooterZipZapImage;
        /// <summary>
        /// The top margin is 104 and the bottom margin 184, so the card ends exactly where the
        /// bottom-anchored, 184-tall MainAction strip begins.
        /// </summary>
        CustomFrame MainFrame;
        StackLayout MainContent;
        Label HeaderLabel;
        Label TransactionDateLabel;
        /// <summary>
        /// The grid starts hidden and splits its columns 1:2; the fixed 20-unit row 2 separates the
        /// From block (rows 0–1) from the To block (rows 3–4).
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
        /// <summary>
        /// At y 87 and 60 units square, the icon is centred in the 73-unit white circle at y 80,
        /// since 80 + (73 − 60) / 2 ≈ 87. Both straddle the card's top edge at 104.
        /// </summary>
        Image MainImageTransaction;
        AbsoluteLayout MainAction;
        Label RemarkLabel;
        Image SaveActionImage;
        Label SaveActionLabel;
        Image FavoriteActionImage;
        Image ShareActionImage;
        Button DoneButton;
        AbsoluteLayout ReceiptView;
        AbsoluteLayout SaveAction;
        AbsoluteLayout FavoriteAction;
        AbsoluteLayout ShareAction;

        /// <summary>
        /// Children added later draw on top, so the white cover added right after ReceiptView hides
        /// the receipt from the visible page while it stays laid out for rendering. Keep that
        /// order.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new AbsoluteLayout();

            // Receipt layout rendered for saving and sharing
            ReceiptView = new AbsoluteLayout { BackgroundColor = Color.White };
            Place(ReceiptView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var receiptBackground = new NativeImage { Aspect = Aspect.AspectFill };
            receiptBackground.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
            Place(receiptBackground, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            ReceiptView.Children.Add(receiptBackground);

            ReceiptMainContent = new StackLayout { Spacing = 0 };
            Place(ReceiptMainContent, new Rectangle(0, 0, 1, -1), AbsoluteLayoutFlags.WidthProportional);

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

            var receiptTitles = new StackLayout();

            ReceiptHeaderLabel = new Label
            {
                Margin = new Thickness(42, 31, 0, 0),
                Text = Translate("receipt_header_transaction_receipt"),
                TextColor = StaticResource<Color>("BlackTwoColor")
            };
            ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-receipt-title");
            receiptTitles.Children.Add(ReceiptHeaderLabel);

            ReceiptTransactionDateLabel = new Label { Margin = new Thickness(42, -15, 0, 0) };
            ReceiptTransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            receiptTitles.Children.Add(ReceiptTransactionDateLabel);

            receiptHeader.Children.Add(receiptTitles);
            ReceiptMainContent.Children.Add(receiptHeader);

            var receiptLine = new BoxView
            {
                HeightRequest = 3,
                Color = StaticResource<Color>("SunflowerYellowColor"),
                Margin = new Thickness(12, 24, 12, 0)
            };
            ReceiptMainContent.Children.Add(receiptLine);
            ReceiptView.Children.Add(ReceiptMainContent);

            lblCopy = new Label
            {
                Text = Translate("receipt_header_transaction_copy"),
                IsVisible = false,
                TextColor = StaticResource<Color>("BlackTwoColor")
            };
            Place(lblCopy, new Rectangle(0.9, 0.1, 0.2, 0.2), AbsoluteLayoutFlags.All);
            lblCopy.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            ReceiptView.Children.Add(lblCopy);

            root.Children.Add(ReceiptView);

            // Visible page
            var whiteCover = new BoxView { Color = Color.White };
            Place(whiteCover, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(whiteCover);

            headerBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            Place(headerBackgroundImage, new Rectangle(0, 0, 1, 332), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerBackgroundImage);

            serverBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            Place(serverBackgroundImage, new Rectangle(0, 0, 1, 332), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(serverBackgroundImage);

            var headerOverlay = new BoxView { Color = Color.FromHex("#4C000000") };
            Place(headerOverlay, new Rectangle(0, 0, 1, 332), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerOverlay);

            var coverGradient = new Image
            {
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Overview.cover_gradient.png")
            };
            Place(coverGradient, new Rectangle(0, 272, 1, 60), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(coverGradient);

            var transferGradient = new Image
            {
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_gradient.png")
            };
            Place(transferGradient, new Rectangle(0, 332, 1, 60), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(transferGradient);

            ShadowBox = new Image
            {
                Margin = new Thickness(0, 104, 0, 144),
                Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png"),
                Aspect = Aspect.Fill
            };
            Place(ShadowBox, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(ShadowBox);

            FooterZipZapImage = new Image
            {
                Margin = new Thickness(12, 0, 12, 0),
                TranslationY = -164,
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png")
            };
            Place(FooterZipZapImage, new Rectangle(0, 1, 1, 67), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            root.Children.Add(FooterZipZapImage);

            MainFrame = new CustomFrame
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HasShadow = false,
                Margin = new Thickness(12, 104, 12, 184),
                CornerRadius = 4f
            };
            Place(MainFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var mainScroll = new ScrollView();
            MainContent = new StackLayout { Spacing = 0 };

            HeaderLabel = new Label
            {
                Text = Translate("result_transfer_successful"),
                Margin = new Thickness(0, 50, 0, 0),
                FontSize = 22,
                TextColor = StaticResource<Color>("BlackTwoColor"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            HeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            MainContent.Children.Add(HeaderLabel);

            TransactionDateLabel = new Label
            {
                Margin = new Thickness(0, -4, 0, 10),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            TransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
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

            FromLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-SubBodyMedium"),
                TextColor = StaticResource<Color>("WarmGrayColor"),
                Text = Translate("result_label_from"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            FromToGrid.Children.Add(FromLabel, 0, 0);

            ToLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-SubBodyMedium"),
                TextColor = StaticResource<Color>("WarmGrayColor"),
                Text = Translate("result_label_to"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            FromToGrid.Children.Add(ToLabel, 0, 3);

            FromAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
            FromToGrid.Children.Add(AccountImageFrame(FromAccImage), 0, 1);

            ToAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
            FromToGrid.Children.Add(AccountImageFrame(ToAccImage), 0, 4);

            FromAccNameLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
                Text = "Jane Sample",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(FromAccNameLabel, 1, 0);

            ToAccNameLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
                Text = "JOHN SAMPLE",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(ToAccNameLabel, 1, 3);

            FromAccNoLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-Small"),
                Text = "123-4-56789-0",
                TextColor = StaticResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(FromAccNoLabel, 1, 1);

            ToAccNoLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-Small"),
                Text = "987-6-54321-0",
                TextColor = StaticResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(ToAccNoLabel, 1, 4);

            MainContent.Children.Add(FromToGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Color = StaticResource<Color>("LineSeparatorColor"),
                Margin = new Thickness(0, 16, 0, 10)
            };
            MainContent.Children.Add(separator);

            mainScroll.Content = MainContent;
            MainFrame.Content = mainScroll;
            root.Children.Add(MainFrame);

            var iconCircle = new BoxView { Color = Color.White, CornerRadius = new CornerRadius(36.5) };
            Place(iconCircle, new Rectangle(0.5, 80, 73, 73), AbsoluteLayoutFlags.XProportional);
            root.Children.Add(iconCircle);

            MainImageTransaction = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png")
            };
            Place(MainImageTransaction, new Rectangle(0.5, 87, 60, 60), AbsoluteLayoutFlags.XProportional);
            root.Children.Add(MainImageTransaction);

            MainAction = new AbsoluteLayout();
            Place(MainAction, new Rectangle(0, 1, 1, 184), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            var remarkPanel = new StackLayout { Spacing = 0 };
            Place(remarkPanel, new Rectangle(0, 7, 1, 32), AbsoluteLayoutFlags.WidthProportional);

            RemarkLabel = new Label
            {
                Margin = new Thickness(15, 0),
                Style = StaticResource<Style>("Style-Label-Small-Remark"),
                TextColor = StaticResource<Color>("WarmGrayColor"),
                Text = "",
                LineBreakMode = LineBreakMode.WordWrap
            };
            remarkPanel.Children.Add(RemarkLabel);
            MainAction.Children.Add(remarkPanel);

            var actionPanel = new StackLayout { Spacing = 0 };
            Place(actionPanel, new Rectangle(0, 46, 1, 64), AbsoluteLayoutFlags.WidthProportional);

            var actionRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            SaveActionImage = new Image();
            SaveActionLabel = new Label();
            SaveAction = ActionItem(SaveActionImage, "BrasaRex.Images.Transfer.result_save.png", SaveActionImage_Tapped,
                SaveActionLabel, "result_action_save_receipt");
            actionRow.Children.Add(SaveAction);

            FavoriteActionImage = new Image();
            FavoriteAction = ActionItem(FavoriteActionImage, "BrasaRex.Images.Transfer.result_favorite.png", FavoriteActionImage_Tapped,
                new Label(), "result_action_add_to_favorite");
            actionRow.Children.Add(FavoriteAction);

            ShareActionImage = new Image();
            ShareAction = ActionItem(ShareActionImage, "BrasaRex.Images.Transfer.result_share.png", ShareActionImage_Tapped,
                new Label(), "result_action_share");
            actionRow.Children.Add(ShareAction);

            actionPanel.Children.Add(actionRow);
            MainAction.Children.Add(actionPanel);
            root.Children.Add(MainAction);

            DoneButton = new Button { Text = Translate("result_button_done") };
            Place(DoneButton, new Rectangle(0, 1, 1, 54), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Clicked += DoneButton_Clicked;
            root.Children.Add(DoneButton);

            Content = root;
        }

        /// <summary>
        /// Returns a 112×64 cell. The image and label belong to the caller, so the Save fields
        /// point at live views, while Favorite and Share pass labels that are never stored.
        /// </summary>
        private static AbsoluteLayout ActionItem(Image image, string imageResource, System.EventHandler tapped, Label label, string textKey)
        {
            var action = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 112,
                HeightRequest = 64
            };

            // Proportional X 0.5 centres the 40x40 icon; Y, width and height are absolute units.
            Place(image, new Rectangle(0.5, 0, 40, 40), AbsoluteLayoutFlags.XProportional);
            image.Source = ImageResource(imageResource);
            var tap = new TapGestureRecognizer();
            // The tap is attached to the icon only, so the label does not respond to taps.
            tap.Tapped += tapped;
            image.GestureRecognizers.Add(tap);
            action.Children.Add(image);

            // Width 1.2 is proportional to the 112-wide item, so the label is about 134 wide and
            // overhangs each side by about 11, centred by X 0.5.
            Place(label, new Rectangle(0.5, 48, 1.2, 40), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.Text = Translate(textKey);
            action.Children.Add(label);

            return action;
        }

        /// <summary>
        /// A 20-unit frame with corner radius 10 and clipping crops the image to a circle 20 units
        /// across.
        /// </summary>
        private static Frame AccountImageFrame(Image image)
        {
            return new Frame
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
                IsClippedToBounds = true,
                Content = image
            };
        }

        /// <summary>
        /// Flags decide which bounds values are 0–1 fractions of the parent and which are absolute
        /// units.
        /// </summary>
        private static void Place(View view, Rectangle bounds, AbsoluteLayoutFlags flags)
        {
            AbsoluteLayout.SetLayoutBounds(view, bounds);
            AbsoluteLayout.SetLayoutFlags(view, flags);
        }

        /// <summary>
        /// The indexer throws if the key is missing, and the cast throws if the entry is not a T.
        /// Only application-level resources are searched.
        /// </summary>
        private static T StaticResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            var extension = new TranslateExtension { ClassName = "TransferResources", Text = key };
            // Called with no service provider.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
