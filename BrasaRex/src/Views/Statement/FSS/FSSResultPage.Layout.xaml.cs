/*
 * Builds the FSS request result screen as one AbsoluteLayout whose children stack in the order
 * they are added: a receipt layout for the shared copy, a white cover, header images with shade
 * and gradients, a white card with the success text, the from/to account grid and a note, then the
 * success icon and the Done button. Text, icons, visibility and one column width come from
 * BindingContext property paths. The fields keep references that other members of the partial
 * class can reach.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Statement.FSS
{
    public partial class FSSResultPage : ContentPage
    {
        /// <summary>
        /// These fields are set together at the end of InitializeComponent and stay null until it
        /// finishes.
        /// </summary>
        AbsoluteLayout ReceiptView;
        StackLayout ReceiptMainContent;
        Label lblCopy;
        Image headerBackgroundImage;
        Image serverBackgroundImage;
        CustomFrame MainFrame;
        StackLayout MainContent;
        Image MainImageTransaction;
        Button DoneButton;

        public FSSResultPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Children added later draw on top, so the receipt layout added first stays hidden behind
        /// the white cover and header images. The success icon and button come last so they sit
        /// above the card.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Resource<Color>("WhiteBackgroundColor");

            var root = new AbsoluteLayout();

            // Receipt layout used for the shared copy
            var receiptView = new AbsoluteLayout { BackgroundColor = Color.White };
            AbsoluteLayout.SetLayoutBounds(receiptView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(receiptView, AbsoluteLayoutFlags.SizeProportional);

            var receiptBackground = new NativeImage { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(receiptBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(receiptBackground, AbsoluteLayoutFlags.SizeProportional);
            receiptBackground.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
            receiptView.Children.Add(receiptBackground);

            var receiptMainContent = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(receiptMainContent, new Rectangle(0, 0, 1, -1));
            AbsoluteLayout.SetLayoutFlags(receiptMainContent, AbsoluteLayoutFlags.WidthProportional);

            var receiptLogo = new NativeImage
            {
                WidthRequest = 80,
                HeightRequest = 125,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 0, 0, 10),
                Aspect = Aspect.Fill
            };
            receiptLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            receiptMainContent.Children.Add(receiptLogo);

            var headerLine1 = new Label { Margin = new Thickness(30, 0, 30, 0) };
            headerLine1.SetBinding(Label.TextProperty, "ReceiptHeaderLine1");
            headerLine1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headerLine1.TextColor = Resource<Color>("BlackTwoColor");
            receiptMainContent.Children.Add(headerLine1);

            var headerLine2 = new Label { Margin = new Thickness(30, -10, 30, 0) };
            headerLine2.SetBinding(Label.TextProperty, "ReceiptHeaderLine2");
            headerLine2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headerLine2.TextColor = Resource<Color>("BlackTwoColor");
            headerLine2.SetBinding(VisualElement.IsVisibleProperty, "IsHeaderLine2Visible");
            receiptMainContent.Children.Add(headerLine2);

            var transactionDate = new Label { Margin = new Thickness(30, 0, 30, 10) };
            transactionDate.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            transactionDate.SetBinding(Label.TextProperty, "ReceiptTransactionDate");
            receiptMainContent.Children.Add(transactionDate);

            receiptView.Children.Add(receiptMainContent);

            var copyLabel = new Label { Text = Translate("TransferResources", "receipt_header_transaction_copy") };
            AbsoluteLayout.SetLayoutBounds(copyLabel, new Rectangle(0.9, 0.1, 0.2, 0.2));
            copyLabel.IsVisible = false;
            AbsoluteLayout.SetLayoutFlags(copyLabel, AbsoluteLayoutFlags.All);
            copyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            copyLabel.TextColor = Resource<Color>("BlackTwoColor");
            receiptView.Children.Add(copyLabel);

            root.Children.Add(receiptView);

            // Screen background
            var whiteCover = new BoxView { Color = Color.White };
            AbsoluteLayout.SetLayoutBounds(whiteCover, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(whiteCover, AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(whiteCover);

            var headerImage = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(headerImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerImage, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerImage);

            var serverImage = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(serverImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(serverImage, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(serverImage);

            var headerShade = new BoxView { Color = Color.FromHex("#4C000000") };
            AbsoluteLayout.SetLayoutBounds(headerShade, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerShade, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerShade);

            var coverGradient = new Image
            {
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Overview.cover_gradient.png")
            };
            AbsoluteLayout.SetLayoutBounds(coverGradient, new Rectangle(0, 272, 1, 60));
            AbsoluteLayout.SetLayoutFlags(coverGradient, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(coverGradient);

            var transferGradient = new Image
            {
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_gradient.png")
            };
            AbsoluteLayout.SetLayoutBounds(transferGradient, new Rectangle(0, 332, 1, 60));
            AbsoluteLayout.SetLayoutFlags(transferGradient, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(transferGradient);

            var resultShadow = new Image();
            AbsoluteLayout.SetLayoutBounds(resultShadow, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(resultShadow, AbsoluteLayoutFlags.SizeProportional);
            resultShadow.Margin = new Thickness(0, 104, 0, 64);
            resultShadow.Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png");
            resultShadow.Aspect = Aspect.Fill;
            root.Children.Add(resultShadow);

            var resultFooter = new Image();
            AbsoluteLayout.SetLayoutBounds(resultFooter, new Rectangle(0, 1, 1, 67));
            AbsoluteLayout.SetLayoutFlags(resultFooter, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            resultFooter.Margin = new Thickness(12, 0, 12, 0);
            resultFooter.TranslationY = -84;
            resultFooter.Aspect = Aspect.Fill;
            resultFooter.Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png");
            root.Children.Add(resultFooter);

            // Result card
            var mainFrame = new CustomFrame();
            AbsoluteLayout.SetLayoutBounds(mainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainFrame, AbsoluteLayoutFlags.SizeProportional);
            mainFrame.BackgroundColor = Color.White;
            mainFrame.Padding = new Thickness(0);
            mainFrame.HasShadow = false;
            mainFrame.Margin = new Thickness(12, 104, 12, 104);
            mainFrame.CornerRadius = 4f;

            var scrollView = new ScrollView();
            var cardContent = new StackLayout { Orientation = StackOrientation.Vertical };

            var mainContent = new StackLayout { Spacing = 0 };

            var successLine1 = new Label { Margin = new Thickness(20, 50, 20, 0) };
            successLine1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            successLine1.FontSize = 22;
            successLine1.TextColor = Resource<Color>("BlackTwoColor");
            successLine1.Text = Translate("FSSResources", "request_successfully_line_1");
            successLine1.HorizontalTextAlignment = TextAlignment.Center;
            successLine1.HorizontalOptions = LayoutOptions.Center;
            mainContent.Children.Add(successLine1);

            var successLine2 = new Label { Margin = new Thickness(20, -10, 20, 0) };
            successLine2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            successLine2.FontSize = 22;
            successLine2.TextColor = Resource<Color>("BlackTwoColor");
            successLine2.Text = Translate("FSSResources", "request_successfully_line_2");
            successLine2.HorizontalTextAlignment = TextAlignment.Center;
            successLine2.HorizontalOptions = LayoutOptions.Center;
            successLine2.SetBinding(VisualElement.IsVisibleProperty, "IsHeaderLine2Visible");
            mainContent.Children.Add(successLine2);

            var transDate = new Label { Margin = new Thickness(0, -4, 0, 10) };
            transDate.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            transDate.SetBinding(Label.TextProperty, "TransDateDisplay");
            transDate.HorizontalTextAlignment = TextAlignment.Center;
            transDate.HorizontalOptions = LayoutOptions.Center;
            mainContent.Children.Add(transDate);

            var fromToGrid = new Grid();
            fromToGrid.SetBinding(VisualElement.IsVisibleProperty, "IsFromToGridVisible");
            fromToGrid.RowSpacing = 0;
            fromToGrid.ColumnSpacing = 0;
            fromToGrid.Margin = new Thickness(40, 10, 20, 0);

            var leftColumn = new ColumnDefinition();
            leftColumn.SetBinding(ColumnDefinition.WidthProperty, "LeftColumnWidth");
            fromToGrid.ColumnDefinitions.Add(leftColumn);
            fromToGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            fromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            fromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            fromToGrid.RowDefinitions.Add(new RowDefinition { Height = 15 });
            fromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            fromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var fromStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            Grid.SetRow(fromStack, 0);
            Grid.SetColumn(fromStack, 0);
            Grid.SetRowSpan(fromStack, 2);

            var fromLabel = new Label
            {
                Style = Resource<Style>("Style-Label-SubBodyMedium"),
                TextColor = Resource<Color>("WarmGrayColor")
            };
            fromLabel.SetBinding(Label.TextProperty, "From");
            fromLabel.HorizontalOptions = LayoutOptions.Start;
            fromLabel.HorizontalTextAlignment = TextAlignment.Start;
            fromStack.Children.Add(fromLabel);

            var accFeeIconFrame = CreateIconFrame();
            var accFeeIcon = new Image();
            accFeeIcon.SetBinding(Image.SourceProperty, "AccFeeImage");
            accFeeIcon.Aspect = Aspect.AspectFill;
            accFeeIcon.WidthRequest = 20;
            accFeeIcon.HeightRequest = 20;
            accFeeIconFrame.Content = accFeeIcon;
            fromStack.Children.Add(accFeeIconFrame);

            fromToGrid.Children.Add(fromStack);

            var toLabel = new Label();
            Grid.SetRow(toLabel, 3);
            Grid.SetColumn(toLabel, 0);
            toLabel.Style = Resource<Style>("Style-Label-SubBodyMedium");
            toLabel.TextColor = Resource<Color>("WarmGrayColor");
            toLabel.SetBinding(Label.TextProperty, "To");
            toLabel.HorizontalOptions = LayoutOptions.Start;
            toLabel.HorizontalTextAlignment = TextAlignment.Start;
            fromToGrid.Children.Add(toLabel);

            var fssIconFrame = CreateIconFrame();
            Grid.SetRow(fssIconFrame, 4);
            Grid.SetColumn(fssIconFrame, 0);
            var fssIcon = new Image();
            fssIcon.SetBinding(Image.SourceProperty, "FssIconImage");
            fssIcon.Aspect = Aspect.AspectFill;
            fssIcon.WidthRequest = 20;
            fssIcon.HeightRequest = 20;
            fssIconFrame.Content = fssIcon;
            fromToGrid.Children.Add(fssIconFrame);

            var accFeeName = new Label();
            Grid.SetRow(accFeeName, 0);
            Grid.SetColumn(accFeeName, 1);
            accFeeName.Style = Resource<Style>("Style-Label-RoboSubBodyMedium");
            accFeeName.SetBinding(Label.TextProperty, "AccFeeName");
            accFeeName.HorizontalOptions = LayoutOptions.Start;
            accFeeName.HorizontalTextAlignment = TextAlignment.Start;
            accFeeName.LineBreakMode = LineBreakMode.WordWrap;
            fromToGrid.Children.Add(accFeeName);

            var fssName = new Label();
            Grid.SetRow(fssName, 3);
            Grid.SetColumn(fssName, 1);
            Grid.SetRowSpan(fssName, 2);
            fssName.Style = Resource<Style>("Style-Label-RoboSubBodyMedium");
            fssName.SetBinding(Label.TextProperty, "FSSName");
            fssName.HorizontalOptions = LayoutOptions.Start;
            fssName.HorizontalTextAlignment = TextAlignment.Start;
            fssName.VerticalTextAlignment = TextAlignment.End;
            fssName.LineBreakMode = LineBreakMode.WordWrap;
            fromToGrid.Children.Add(fssName);

            var accFeeNo = new Label();
            Grid.SetRow(accFeeNo, 1);
            Grid.SetColumn(accFeeNo, 1);
            accFeeNo.Margin = new Thickness(0, 5, 0, 0);
            accFeeNo.Style = Resource<Style>("Style-Label-Small");
            accFeeNo.TextColor = Resource<Color>("BrownishGrayColor");
            accFeeNo.SetBinding(Label.TextProperty, "AccFeeNo");
            accFeeNo.HorizontalOptions = LayoutOptions.Start;
            accFeeNo.HorizontalTextAlignment = TextAlignment.Start;
            accFeeNo.LineBreakMode = LineBreakMode.WordWrap;
            fromToGrid.Children.Add(accFeeNo);

            mainContent.Children.Add(fromToGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Color = Resource<Color>("LineSeparatorColor"),
                Margin = new Thickness(0, 20, 0, 10)
            };
            mainContent.Children.Add(separator);

            cardContent.Children.Add(mainContent);

            var noteContent = new StackLayout();

            var noteSeparator = new BoxView
            {
                HeightRequest = 1,
                Color = Resource<Color>("LineSeparatorColor"),
                Margin = new Thickness(0, 16, 0, 0)
            };
            noteContent.Children.Add(noteSeparator);

            var requestNote = new Label();
            requestNote.SetBinding(Label.TextProperty, "RequestNote");
            requestNote.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
            requestNote.TextColor = Resource<Color>("WarmGrayColor");
            requestNote.HorizontalTextAlignment = TextAlignment.Start;
            requestNote.LineBreakMode = LineBreakMode.WordWrap;
            requestNote.Margin = new Thickness(40, 10, 20, 0);
            noteContent.Children.Add(requestNote);

            cardContent.Children.Add(noteContent);

            scrollView.Content = cardContent;
            mainFrame.Content = scrollView;
            root.Children.Add(mainFrame);

            // Success icon
            var iconBackground = new BoxView
            {
                Color = Color.White,
                CornerRadius = new CornerRadius(36.5)
            };
            AbsoluteLayout.SetLayoutBounds(iconBackground, new Rectangle(0.5, 80, 73, 73));
            AbsoluteLayout.SetLayoutFlags(iconBackground, AbsoluteLayoutFlags.XProportional);
            root.Children.Add(iconBackground);

            var mainImageTransaction = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(mainImageTransaction, new Rectangle(0.5, 87, 60, 60));
            AbsoluteLayout.SetLayoutFlags(mainImageTransaction, AbsoluteLayoutFlags.XProportional);
            mainImageTransaction.Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png");
            root.Children.Add(mainImageTransaction);

            var doneButton = new Button();
            AbsoluteLayout.SetLayoutBounds(doneButton, new Rectangle(0, 1, 1, 54));
            AbsoluteLayout.SetLayoutFlags(doneButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            doneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            doneButton.Text = Translate("FSSResources", "done");
            doneButton.Clicked += DoneButton_Clicked;
            root.Children.Add(doneButton);

            ReceiptView = receiptView;
            ReceiptMainContent = receiptMainContent;
            lblCopy = copyLabel;
            headerBackgroundImage = headerImage;
            serverBackgroundImage = serverImage;
            MainFrame = mainFrame;
            MainContent = mainContent;
            MainImageTransaction = mainImageTransaction;
            DoneButton = doneButton;

            Content = root;
        }

        /// <summary>
        /// A corner radius of 10 on a 20x20 frame, clipped to bounds, crops the icon to a circle.
        /// </summary>
        private static Frame CreateIconFrame()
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
                IsClippedToBounds = true
            };
        }

        private static T Resource<T>(string key)
        {
            // Throws if the key is missing or holds another type.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string className, string text)
        {
            var extension = new TranslateExtension { ClassName = className, Text = text };
            return (string)extension.ProvideValue(null);
        }

        /// <summary>
        /// Turns a dotted resource path into an ImageSource, passing a null service provider just
        /// as Translate does.
        /// </summary>
        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)extension.ProvideValue(null);
        }
    }
}
