/*
 * Builds the result page entirely in code. InitializeComponent creates an AbsoluteLayout root and
 * adds, in drawing order, a receipt view, a white cover, header images and gradients, the
 * scrolling result card, the centered result icon, a detail area and the Done button. Place,
 * Resource, Translate and ImageResource are the shared helpers each step uses. Views that other
 * code may fill or show are kept in fields.
 */
using BrasaRex.Models;
using BrasaRex.Models.MKP;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OTP;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MarketPlace
{
    public partial class MKPNewConfirmMKPPaymentPage : ContentPage
    {
        /// <summary>
        /// Added to root before the opaque white cover, so it stays hidden under the page.
        /// </summary>
        private AbsoluteLayout ReceiptView;
        private StackLayout ReceiptMainContent;
        private Label ReceiptHeaderLabel;
        private Label ReceiptTransactionDateLabel;
        private Image headerBackgroundImage;
        /// <summary>
        /// Has the same bounds as headerBackgroundImage but is added after it, so it draws on top
        /// when both have a source.
        /// </summary>
        private Image serverBackgroundImage;
        /// <summary>
        /// Its bottom margin of 184 equals the height of MainAction, so the card ends where the
        /// bottom area begins.
        /// </summary>
        private CustomFrame MainFrame;
        private StackLayout MainContent;
        private Label HeaderLabel;
        private Label TransactionDateLabel;
        private Grid FromToGrid;
        private Label FromLabel;
        private Label ToLabel;
        private Image FromAccImage;
        private Image ToAccImage;
        private Label FromAccNameLabel;
        private Label ToAccNameLabel;
        private Label FromAccNoLabel;
        private Label ToAccNoLabel;
        /// <summary>
        /// Centered on the 73x73 white circle: the circle starts at y 80 and this 60x60 image at y
        /// 87, about (73 - 60) / 2 lower.
        /// </summary>
        private Image MainImageTransaction;
        private AbsoluteLayout MainAction;
        private StackLayout Detail;
        /// <summary>
        /// Starts with no text, and both detail labels use the SubBody style.
        /// </summary>
        private Label result_detail1;
        private Label result_detail2;
        private Button DoneButton;

        public MKPNewConfirmMKPPaymentPage()
        {
            // Calls the local InitializeComponent, which builds the page without XAML.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole page in code. Children of root are drawn in insertion order, so the
        /// receipt view added first sits under the white cover and the header images.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Resource<Color>("WhiteBackgroundColor");

            var root = new AbsoluteLayout();

            // Receipt layout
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

            var receiptTitle = new StackLayout();

            ReceiptHeaderLabel = new Label
            {
                Margin = new Thickness(42, 31, 0, 0),
                Text = Translate("receipt_header_transaction_receipt"),
                TextColor = Resource<Color>("BlackTwoColor")
            };
            ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-receipt-title");
            receiptTitle.Children.Add(ReceiptHeaderLabel);

            ReceiptTransactionDateLabel = new Label { Margin = new Thickness(42, -15, 0, 0) };
            ReceiptTransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            receiptTitle.Children.Add(ReceiptTransactionDateLabel);

            receiptHeader.Children.Add(receiptTitle);
            ReceiptMainContent.Children.Add(receiptHeader);

            ReceiptMainContent.Children.Add(new BoxView
            {
                HeightRequest = 3,
                Color = Resource<Color>("SunflowerYellowColor"),
                Margin = new Thickness(12, 24, 12, 0)
            });

            ReceiptView.Children.Add(ReceiptMainContent);
            root.Children.Add(ReceiptView);

            // Page background
            var whiteCover = new BoxView { Color = Color.White };
            Place(whiteCover, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(whiteCover);

            headerBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            Place(headerBackgroundImage, new Rectangle(0, 0, 1, 332), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerBackgroundImage);

            serverBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            Place(serverBackgroundImage, new Rectangle(0, 0, 1, 332), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(serverBackgroundImage);

            var headerShade = new BoxView { Color = Color.FromHex("#4C000000") };
            Place(headerShade, new Rectangle(0, 0, 1, 332), AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerShade);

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

            var resultShadow = new Image
            {
                Margin = new Thickness(0, 104, 0, 144),
                Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png"),
                Aspect = Aspect.Fill
            };
            Place(resultShadow, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(resultShadow);

            var resultFooter = new Image
            {
                Margin = new Thickness(12, 0, 12, 0),
                TranslationY = -164,
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png")
            };
            Place(resultFooter, new Rectangle(0, 1, 1, 67), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(resultFooter);

            // Result card
            MainFrame = new CustomFrame
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HasShadow = false,
                Margin = new Thickness(12, 104, 12, 184),
                CornerRadius = 4
            };
            Place(MainFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var scroll = new ScrollView();
            MainContent = new StackLayout { Spacing = 0 };

            HeaderLabel = new Label
            {
                Text = Translate("result_transfer_successful"),
                Margin = new Thickness(0, 50, 0, 0)
            };
            HeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            HeaderLabel.FontSize = 22;
            HeaderLabel.TextColor = Resource<Color>("BlackTwoColor");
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
                Style = Resource<Style>("Style-Label-SubBodyMedium"),
                TextColor = Resource<Color>("WarmGrayColor"),
                Text = Translate("result_label_from"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            FromToGrid.Children.Add(FromLabel, 0, 0);

            ToLabel = new Label
            {
                Style = Resource<Style>("Style-Label-SubBodyMedium"),
                TextColor = Resource<Color>("WarmGrayColor"),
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
                Style = Resource<Style>("Style-Label-RoboSubBodyMedium"),
                Text = "Alex Sample",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(FromAccNameLabel, 1, 0);

            ToAccNameLabel = new Label
            {
                Style = Resource<Style>("Style-Label-RoboSubBodyMedium"),
                Text = "JORDAN EXAMPLE",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(ToAccNameLabel, 1, 3);

            FromAccNoLabel = new Label
            {
                Style = Resource<Style>("Style-Label-Small"),
                Text = "111-1-11111-1",
                TextColor = Resource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(FromAccNoLabel, 1, 1);

            ToAccNoLabel = new Label
            {
                Style = Resource<Style>("Style-Label-Small"),
                Text = "222-2-22222-2",
                TextColor = Resource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromToGrid.Children.Add(ToAccNoLabel, 1, 4);

            MainContent.Children.Add(FromToGrid);

            MainContent.Children.Add(new BoxView
            {
                HeightRequest = 1,
                Color = Resource<Color>("LineSeparatorColor"),
                Margin = new Thickness(0, 16, 0, 10)
            });

            scroll.Content = MainContent;
            MainFrame.Content = scroll;
            root.Children.Add(MainFrame);

            // Result icon
            var iconBackground = new BoxView
            {
                Color = Color.White,
                CornerRadius = new CornerRadius(36.5)
            };
            Place(iconBackground, new Rectangle(0.5, 80, 73, 73), AbsoluteLayoutFlags.XProportional);
            root.Children.Add(iconBackground);

            MainImageTransaction = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png")
            };
            Place(MainImageTransaction, new Rectangle(0.5, 87, 60, 60), AbsoluteLayoutFlags.XProportional);
            root.Children.Add(MainImageTransaction);

            // Bottom details
            MainAction = new AbsoluteLayout();
            Place(MainAction, new Rectangle(0, 1, 1, 184), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            var detailContainer = new StackLayout { Spacing = 0 };
            Place(detailContainer, new Rectangle(0, 46, 1, 64), AbsoluteLayoutFlags.WidthProportional);

            Detail = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Margin = new Thickness(20, 0, 20, 0)
            };

            result_detail1 = new Label();
            result_detail1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Detail.Children.Add(result_detail1);

            result_detail2 = new Label();
            result_detail2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Detail.Children.Add(result_detail2);

            detailContainer.Children.Add(Detail);
            MainAction.Children.Add(detailContainer);
            root.Children.Add(MainAction);

            DoneButton = new Button();
            Place(DoneButton, new Rectangle(0, 1, 1, 54), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Text = Translate("result_button_done");
            DoneButton.Clicked += DoneButton_Clicked;
            root.Children.Add(DoneButton);

            Content = root;
        }

        /// <summary>
        /// Wraps an account picture in a 20x20 frame with corner radius 10, half the size, so the
        /// clipped picture shows as a circle.
        /// </summary>
        private static Frame AccountImageFrame(Image image)
        {
            return new Frame
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                WidthRequest = 20,
                HeightRequest = 20,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                Content = image
            };
        }

        /// <summary>
        /// Flags pick which bounds are proportional. For example, (0, 0, 1, 332) with
        /// WidthProportional means full width and 332 units high.
        /// </summary>
        private static void Place(View view, Rectangle bounds, AbsoluteLayoutFlags flags)
        {
            // Attached properties are stored on the view itself, so they can be set before the
            // view is added to its AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(view, bounds);
            AbsoluteLayout.SetLayoutFlags(view, flags);
        }

        private static T Resource<T>(string key)
        {
            // Throws if the key is missing from the application resources or holds another type.
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Every key is looked up in TransferResources, including the receipt header key.
        /// </summary>
        private static string Translate(string text)
        {
            var extension = new TranslateExtension { ClassName = "TransferResources", Text = text };
            // ProvideValue gets a null service provider, so the extension must not depend on one.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            // Source is an embedded resource name such as
            // BrasaRex.Images.Transfer.result_shadow.png.
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
