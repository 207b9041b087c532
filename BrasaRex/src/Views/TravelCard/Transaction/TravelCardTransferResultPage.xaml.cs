/*
 * Shows the outcome of a travel-card transaction. The typed constructor picks a view model by
 * transaction type and sets it as the binding context, and the layout built in code binds its
 * labels, item lists and Done button to that view model. A receipt layout sits hidden under the
 * visible page and is captured to the photo album through the capture service. The captured path
 * is cached in a field, so the first save, whether on appearing or on a tap, writes the file and
 * later save or share taps reuse it.
 */
using BrasaRex.Model.Services.General;
using BrasaRex.ViewModels.TravelCard.Transaction;
using BrasaRex.Views.Custom;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.Transaction {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelCardTransferResultPage : ContentPage {
        /// <summary>
        /// Fields starting with Receipt, plus lblCopy, belong to the hidden capture layout; the
        /// rest belong to the visible result card, action bar and Done button.
        /// </summary>
        private AbsoluteLayout ReceiptView;
        private BindableStackLayout ReceiptMainContent;
        private Label ReceiptHeaderLabel;
        private Label ReceiptTransactionDateLabel;
        private Label lblCopy;
        private Image headerBackgroundImage;
        private Image serverBackgroundImage;
        private CustomFrame MainFrame;
        private BindableStackLayout MainContent;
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
        private Image MainImageTransaction;
        private AbsoluteLayout MainAction;
        private AbsoluteLayout SaveAction;
        private Image SaveActionImage;
        private Label SaveActionLabel;
        private AbsoluteLayout ShareAction;
        private Image ShareActionImage;
        private Button DoneButton;

        public TravelCardTransferResultPage() {
            // Builds the whole visual tree in code; the typed constructor chains here first, so
            // every control exists before BindingContext is assigned.
            InitializeComponent();
        }

        /// <summary>
        /// Result page of a travel-card transaction. The view model is chosen by the transaction
        /// type: Apply takes a TransactionEntity, Buy and TopUp a BuyInquiryResponse, Sell and
        /// TransferOut a SellInquiryResponse. (Constructor written for this build from its callers.)
        /// </summary>
        public TravelCardTransferResultPage(object response, DTO.TravelCard.TVCTransactionType type) : this() {
            NavigationPage.SetHasNavigationBar(this, false);
            // The response must match the type, or the cast throws InvalidCastException; a type
            // outside these five cases leaves BindingContext unset.
            switch (type) {
                case DTO.TravelCard.TVCTransactionType.Apply:
                    BindingContext = new ApplyTransferResultPageViewModel((DTO.TransactionEntity)response);
                    break;
                case DTO.TravelCard.TVCTransactionType.Buy:
                    BindingContext = new BuyTransferResultPageViewModel((DTO.TravelCard.BuyInquiryResponse)response);
                    break;
                case DTO.TravelCard.TVCTransactionType.TopUp:
                    BindingContext = new TopUpTransferResultPageViewModel((DTO.TravelCard.BuyInquiryResponse)response);
                    break;
                case DTO.TravelCard.TVCTransactionType.Sell:
                    BindingContext = new SellTransferResultPageViewModel((DTO.TravelCard.SellInquiryResponse)response);
                    break;
                case DTO.TravelCard.TVCTransactionType.TransferOut:
                    BindingContext = new TransferOutTransferResultPageViewModel((DTO.TravelCard.SellInquiryResponse)response);
                    break;
            }
        }

        /// <summary>
        /// Children are added to pageLayout in z-order, and ReceiptView goes in first, so the white
        /// page background covers it. It still gets laid out at full page size, so it can be
        /// captured for save and share without the user seeing it.
        /// </summary>
        private void InitializeComponent() {
            // Receipt drawn for capture behind the visible page
            ReceiptView = new AbsoluteLayout { BackgroundColor = Color.White };
            AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.SizeProportional);

            NativeImage receiptBackgroundImage = new NativeImage();
            AbsoluteLayout.SetLayoutBounds(receiptBackgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(receiptBackgroundImage, AbsoluteLayoutFlags.SizeProportional);
            receiptBackgroundImage.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
            receiptBackgroundImage.SetValue(Image.AspectProperty, Aspect.AspectFill);
            ReceiptView.Children.Add(receiptBackgroundImage);

            ReceiptMainContent = new BindableStackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(ReceiptMainContent, new Rectangle(0, 0, 1, -1));
            AbsoluteLayout.SetLayoutFlags(ReceiptMainContent, AbsoluteLayoutFlags.WidthProportional);
            ReceiptMainContent.SetBinding(BindableStackLayout.AddedItemsProperty, "ReceiptItems");

            StackLayout receiptHeaderLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            NativeImage receiptLogoImage = new NativeImage {
                WidthRequest = 49,
                HeightRequest = 75,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 0, 0, 0)
            };
            receiptLogoImage.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            receiptHeaderLayout.Children.Add(receiptLogoImage);

            StackLayout receiptTitleLayout = new StackLayout();

            ReceiptHeaderLabel = new Label { Margin = new Thickness(42, 31, 0, 0) };
            ReceiptHeaderLabel.SetBinding(Label.TextProperty, "ReceiptHeaderLabel");
            ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-receipt-title");
            ReceiptHeaderLabel.TextColor = GetResource<Color>("BlackTwoColor");
            receiptTitleLayout.Children.Add(ReceiptHeaderLabel);

            ReceiptTransactionDateLabel = new Label { Margin = new Thickness(42, -15, 0, 0) };
            ReceiptTransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            ReceiptTransactionDateLabel.SetBinding(Label.TextProperty, "ReceiptTransactionDateLabel");
            receiptTitleLayout.Children.Add(ReceiptTransactionDateLabel);

            receiptHeaderLayout.Children.Add(receiptTitleLayout);
            ReceiptMainContent.Children.Add(receiptHeaderLayout);

            BoxView receiptSeparator = new BoxView {
                HeightRequest = 3,
                Color = GetResource<Color>("SunflowerYellowColor"),
                Margin = new Thickness(12, 24, 12, 0)
            };
            ReceiptMainContent.Children.Add(receiptSeparator);
            ReceiptView.Children.Add(ReceiptMainContent);

            lblCopy = new Label {
                Text = Translate("receipt_header_transaction_copy"),
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(lblCopy, new Rectangle(0.9, 0.1, 0.2, 0.2));
            AbsoluteLayout.SetLayoutFlags(lblCopy, AbsoluteLayoutFlags.All);
            lblCopy.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblCopy.TextColor = GetResource<Color>("BlackTwoColor");
            ReceiptView.Children.Add(lblCopy);

            // Visible page background
            BoxView pageBackground = new BoxView { Color = Color.White };
            AbsoluteLayout.SetLayoutBounds(pageBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(pageBackground, AbsoluteLayoutFlags.SizeProportional);

            headerBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(headerBackgroundImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerBackgroundImage, AbsoluteLayoutFlags.WidthProportional);

            serverBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            AbsoluteLayout.SetLayoutBounds(serverBackgroundImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(serverBackgroundImage, AbsoluteLayoutFlags.WidthProportional);

            BoxView headerOverlay = new BoxView { Color = Color.FromHex("#4C000000") };
            AbsoluteLayout.SetLayoutBounds(headerOverlay, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerOverlay, AbsoluteLayoutFlags.WidthProportional);

            Image coverGradientImage = new Image {
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Overview.cover_gradient.png")
            };
            AbsoluteLayout.SetLayoutBounds(coverGradientImage, new Rectangle(0, 272, 1, 60));
            AbsoluteLayout.SetLayoutFlags(coverGradientImage, AbsoluteLayoutFlags.WidthProportional);

            Image transferGradientImage = new Image {
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_gradient.png")
            };
            AbsoluteLayout.SetLayoutBounds(transferGradientImage, new Rectangle(0, 332, 1, 60));
            AbsoluteLayout.SetLayoutFlags(transferGradientImage, AbsoluteLayoutFlags.WidthProportional);

            Image shadowImage = new Image {
                Margin = new Thickness(0, 104, 0, 144),
                Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png"),
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutBounds(shadowImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(shadowImage, AbsoluteLayoutFlags.SizeProportional);

            Image footerImage = new Image {
                Margin = new Thickness(12, 0, 12, 0),
                TranslationY = -164,
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png")
            };
            AbsoluteLayout.SetLayoutBounds(footerImage, new Rectangle(0, 1, 1, 67));
            AbsoluteLayout.SetLayoutFlags(footerImage, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            // Result card
            MainContent = new BindableStackLayout { Spacing = 0 };
            MainContent.SetBinding(BindableStackLayout.AddedItemsProperty, "ResultItems");

            HeaderLabel = new Label { Margin = new Thickness(0, 50, 0, 0) };
            HeaderLabel.SetBinding(Label.TextProperty, "HeaderLabel");
            HeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            HeaderLabel.FontSize = 22;
            HeaderLabel.TextColor = GetResource<Color>("BlackTwoColor");
            HeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
            HeaderLabel.HorizontalOptions = LayoutOptions.Center;
            MainContent.Children.Add(HeaderLabel);

            TransactionDateLabel = new Label { Margin = new Thickness(0, -4, 0, 10) };
            TransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            TransactionDateLabel.HorizontalTextAlignment = TextAlignment.Center;
            TransactionDateLabel.HorizontalOptions = LayoutOptions.Center;
            TransactionDateLabel.SetBinding(Label.TextProperty, "TransactionDateLabel");
            MainContent.Children.Add(TransactionDateLabel);

            FromToGrid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(40, 10, 20, 0),
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(20) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            FromToGrid.SetBinding(VisualElement.IsVisibleProperty, "FromToGridIsVisible");

            FromLabel = new Label {
                Style = GetResource<Style>("Style-Label-SubBodyMedium"),
                TextColor = GetResource<Color>("WarmGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            FromLabel.SetBinding(Label.TextProperty, "FromLabel");
            FromToGrid.Children.Add(FromLabel, 0, 0);

            ToLabel = new Label {
                Style = GetResource<Style>("Style-Label-SubBodyMedium"),
                TextColor = GetResource<Color>("WarmGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            ToLabel.SetBinding(Label.TextProperty, "ToLabel");
            FromToGrid.Children.Add(ToLabel, 0, 3);

            FromAccImage = new Image {
                Aspect = Aspect.AspectFill,
                WidthRequest = 20,
                HeightRequest = 20
            };
            FromAccImage.SetBinding(Image.SourceProperty, "FromAccImage");

            Frame fromAccImageFrame = new Frame {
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
                Content = FromAccImage
            };
            FromToGrid.Children.Add(fromAccImageFrame, 0, 1);

            ToAccImage = new Image {
                Aspect = Aspect.AspectFill,
                WidthRequest = 20,
                HeightRequest = 20
            };
            ToAccImage.SetBinding(Image.SourceProperty, "ToAccImage");

            Frame toAccImageFrame = new Frame {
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
                Content = ToAccImage
            };
            FromToGrid.Children.Add(toAccImageFrame, 0, 4);

            FromAccNameLabel = new Label {
                Style = GetResource<Style>("Style-Label-RoboSubBodyMedium"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromAccNameLabel.SetBinding(Label.TextProperty, "FromAccName");
            FromToGrid.Children.Add(FromAccNameLabel, 1, 0);

            ToAccNameLabel = new Label {
                Style = GetResource<Style>("Style-Label-RoboSubBodyMedium"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            ToAccNameLabel.SetBinding(Label.TextProperty, "ToAccName");
            FromToGrid.Children.Add(ToAccNameLabel, 1, 3);

            FromAccNoLabel = new Label {
                Style = GetResource<Style>("Style-Label-Small"),
                TextColor = GetResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromAccNoLabel.SetBinding(Label.TextProperty, "FromAccNo");
            FromToGrid.Children.Add(FromAccNoLabel, 1, 1);

            ToAccNoLabel = new Label {
                Style = GetResource<Style>("Style-Label-Small"),
                TextColor = GetResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            ToAccNoLabel.SetBinding(Label.TextProperty, "ToAccNo");
            FromToGrid.Children.Add(ToAccNoLabel, 1, 4);

            MainContent.Children.Add(FromToGrid);

            BoxView contentSeparator = new BoxView {
                HeightRequest = 1,
                Color = GetResource<Color>("LineSeparatorColor"),
                Margin = new Thickness(0, 16, 0, 10)
            };
            MainContent.Children.Add(contentSeparator);

            ScrollView mainScrollView = new ScrollView { Content = MainContent };

            MainFrame = new CustomFrame {
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HasShadow = false,
                Margin = new Thickness(12, 104, 12, 184),
                CornerRadius = 4,
                Content = mainScrollView
            };
            AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);

            BoxView successCircle = new BoxView {
                Color = Color.White,
                CornerRadius = new CornerRadius(36.5)
            };
            AbsoluteLayout.SetLayoutBounds(successCircle, new Rectangle(0.5, 80, 73, 73));
            AbsoluteLayout.SetLayoutFlags(successCircle, AbsoluteLayoutFlags.XProportional);

            MainImageTransaction = new Image {
                Aspect = Aspect.AspectFill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png")
            };
            AbsoluteLayout.SetLayoutBounds(MainImageTransaction, new Rectangle(0.5, 87, 60, 60));
            AbsoluteLayout.SetLayoutFlags(MainImageTransaction, AbsoluteLayoutFlags.XProportional);

            // Save and share actions
            SaveActionImage = new Image { Source = ImageResource("BrasaRex.Images.Transfer.result_save.png") };
            AbsoluteLayout.SetLayoutBounds(SaveActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionImage, AbsoluteLayoutFlags.XProportional);
            TapGestureRecognizer saveTapGesture = new TapGestureRecognizer();
            saveTapGesture.Tapped += SaveActionImage_Tapped;
            SaveActionImage.GestureRecognizers.Add(saveTapGesture);

            SaveActionLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(SaveActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            SaveActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            SaveActionLabel.HorizontalTextAlignment = TextAlignment.Center;
            SaveActionLabel.Text = Translate("result_action_save_receipt");

            SaveAction = new AbsoluteLayout {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 112,
                HeightRequest = 64
            };
            SaveAction.Children.Add(SaveActionImage);
            SaveAction.Children.Add(SaveActionLabel);

            ShareActionImage = new Image { Source = ImageResource("BrasaRex.Images.Transfer.result_share.png") };
            AbsoluteLayout.SetLayoutBounds(ShareActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(ShareActionImage, AbsoluteLayoutFlags.XProportional);
            TapGestureRecognizer shareTapGesture = new TapGestureRecognizer();
            shareTapGesture.Tapped += ShareActionImage_Tapped;
            ShareActionImage.GestureRecognizers.Add(shareTapGesture);

            Label shareActionLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(shareActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(shareActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            shareActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            shareActionLabel.HorizontalTextAlignment = TextAlignment.Center;
            shareActionLabel.Text = Translate("result_action_share");

            ShareAction = new AbsoluteLayout {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 112,
                HeightRequest = 64
            };
            ShareAction.Children.Add(ShareActionImage);
            ShareAction.Children.Add(shareActionLabel);

            StackLayout actionButtonsLayout = new StackLayout {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            actionButtonsLayout.Children.Add(SaveAction);
            actionButtonsLayout.Children.Add(ShareAction);

            StackLayout actionsLayout = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(actionsLayout, new Rectangle(0, 46, 1, 64));
            AbsoluteLayout.SetLayoutFlags(actionsLayout, AbsoluteLayoutFlags.WidthProportional);
            actionsLayout.Children.Add(actionButtonsLayout);

            MainAction = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(MainAction, new Rectangle(0, 1, 1, 184));
            AbsoluteLayout.SetLayoutFlags(MainAction, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            MainAction.Children.Add(actionsLayout);

            DoneButton = new Button();
            AbsoluteLayout.SetLayoutBounds(DoneButton, new Rectangle(0, 1, 1, 54));
            AbsoluteLayout.SetLayoutFlags(DoneButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.SetBinding(Button.TextProperty, "DoneButtonLabel");
            DoneButton.SetBinding(Button.CommandProperty, "DoneButtonCommand");
            DoneButton.SetBinding(VisualElement.IsEnabledProperty, "DoneButtonIsEnabled");

            AbsoluteLayout pageLayout = new AbsoluteLayout();
            pageLayout.Children.Add(ReceiptView);
            pageLayout.Children.Add(pageBackground);
            pageLayout.Children.Add(headerBackgroundImage);
            pageLayout.Children.Add(serverBackgroundImage);
            pageLayout.Children.Add(headerOverlay);
            pageLayout.Children.Add(coverGradientImage);
            pageLayout.Children.Add(transferGradientImage);
            pageLayout.Children.Add(shadowImage);
            pageLayout.Children.Add(footerImage);
            pageLayout.Children.Add(MainFrame);
            pageLayout.Children.Add(successCircle);
            pageLayout.Children.Add(MainImageTransaction);
            pageLayout.Children.Add(MainAction);
            pageLayout.Children.Add(DoneButton);

            Content = pageLayout;
        }

        /// <summary>
        /// The cast throws if the resource under key is not a T.
        /// </summary>
        private static T GetResource<T>(string key) {
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key) {
            // ProvideValue gets a null service provider, so the extension must not need one; every
            // key is looked up in the TransferResources table.
            return (string)((IMarkupExtension)new TranslateExtension { ClassName = "TransferResources", Text = key }).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source) {
            // The source is a dotted embedded-resource name, as in the calls above, resolved by
            // the extension with a null service provider.
            return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
        }

        /// <summary>
        /// Empty until a capture returns a path; once it is set, later saves and shares return it
        /// without capturing again, so the file shows the receipt as it was at first capture.
        /// </summary>
        private string _savedReceiptPath;

        /// <summary>
        /// Saves the receipt view to the photo album through the app's ICaptureService (the same
        /// service Transfer/TransferResultPage uses). The path is kept for sharing.
        /// (Rewritten for this build: the earlier body used TravelCardTransferResultPageViewModel
        /// .CaptureScreenView and FileSaveHelper, which exist nowhere.)
        /// </summary>
        private async Task<string> SaveReceipt() {
            var capture = DependencyService.Get<BrasaRex.Services.ICaptureService>();
            // With no registered service nothing is saved and null is returned, which makes share
            // do nothing.
            if (capture == null) {
                return null;
            }
            // A null or empty result from SaveToPhotoAlbum leaves the cache empty, so the next
            // call tries again.
            if (string.IsNullOrEmpty(_savedReceiptPath)) {
                _savedReceiptPath = await capture.SaveToPhotoAlbum(ReceiptView);
            }
            return _savedReceiptPath;
        }

        /// <summary>
        /// As the other result pages do, the receipt is saved once the page shows; Done is enabled after that,
        /// saved or not (the view models start it disabled).
        /// </summary>
        protected override async void OnAppearing() {
            base.OnAppearing();
            await SaveReceipt();
            // The pattern check skips enabling when the binding context does not derive from
            // TransferResultPageViewModelBase.
            if (BindingContext is TransferResultPageViewModelBase model)
                model.DoneButtonIsEnabled = true;
        }

        private async void ShareActionImage_Tapped(object sender, EventArgs e) {
            //Share
            var path = await SaveReceipt();
            // Sharing needs a saved file, so a failed or unavailable capture ends without any
            // message.
            if (!string.IsNullOrEmpty(path)) {
                // The service is looked up again, and the null-conditional call skips sharing if
                // none is registered.
                DependencyService.Get<BrasaRex.Services.ICaptureService>()?.Share(ReceiptView, path);
            }
        }

        /// <summary>
        /// The returned path is discarded; after one successful save, further taps only return the
        /// cached path.
        /// </summary>
        private async void SaveActionImage_Tapped(object sender, EventArgs e) {
            //Save Photo
            await SaveReceipt();
        }
    }
}
