/*
 * Builds the transfer result page in code rather than XAML: a receipt layer for image capture, a
 * white page with header images, a scrolling result card with sender and recipient rows, a
 * circular success icon, save and share actions, and a done button. The fields keep the elements
 * that the rest of the partial class fills in or captures. Tap and click events are wired to
 * handlers of the class. Text, images and colors come from the helpers at the end, which resolve
 * lookups at once.
 */
using System;
using System.Linq;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcyBuyTransferResultPage : ContentPage
    {
        /// <summary>
        /// ReceiptView is the first child of root, so every later sibling draws over it.
        /// </summary>
        AbsoluteLayout ReceiptView;
        CustomFrame MainFrame;
        AbsoluteLayout MainAction;
        Button DoneButton;

        StackLayout ReceiptMainContent;
        Label ReceiptHeaderLabel;
        Label ReceiptTransactionDateLabel;
        Label lblCopy;
        Image headerBackgroundImage;
        /// <summary>
        /// Same 332-unit bounds as headerBackgroundImage and added after it, so any image set here
        /// covers the header image.
        /// </summary>
        Image serverBackgroundImage;
        StackLayout MainContent;
        Label HeaderLabel;
        Label TransactionDateLabel;
        /// <summary>
        /// Rows 0–1 hold the sender, row 2 is a fixed 20-unit gap, and rows 3–4 hold the recipient.
        /// Column 1 is twice as wide as column 0.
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
        AbsoluteLayout ShareAction;
        Image ShareActionImage;

        /// <summary>
        /// Children are layered in add order, so ReceiptView sits under the white page background
        /// and stays hidden on screen while still laid out for image capture. The card margin
        /// bottom of 184 matches the action area height.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new AbsoluteLayout();

            // Receipt view used when saving the result as an image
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

            var receiptLogo = new NativeImage
            {
                WidthRequest = 80,
                HeightRequest = 125,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 0, 0, 10)
            };
            receiptLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            receiptLogo.SetValue(Image.AspectProperty, Aspect.Fill);
            ReceiptMainContent.Children.Add(receiptLogo);

            ReceiptHeaderLabel = new Label
            {
                Margin = new Thickness(30, 0, 30, 0),
                Text = Translate("receipt_header_transaction_receipt")
            };
            ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            ReceiptHeaderLabel.TextColor = (Color)StaticResource("BlackTwoColor");
            ReceiptMainContent.Children.Add(ReceiptHeaderLabel);

            ReceiptTransactionDateLabel = new Label { Margin = new Thickness(30, -10, 30, 10) };
            ReceiptTransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            ReceiptMainContent.Children.Add(ReceiptTransactionDateLabel);

            ReceiptView.Children.Add(ReceiptMainContent);

            lblCopy = new Label
            {
                Text = Translate("receipt_header_transaction_copy"),
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(lblCopy, new Rectangle(0.9, 0.1, 0.2, 0.2));
            AbsoluteLayout.SetLayoutFlags(lblCopy, AbsoluteLayoutFlags.All);
            lblCopy.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblCopy.TextColor = (Color)StaticResource("BlackTwoColor");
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

            var headerOverlay = new BoxView { Color = new Color(0, 0, 0, 0.2980392277240753) };
            AbsoluteLayout.SetLayoutBounds(headerOverlay, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerOverlay, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerOverlay);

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

            var resultShadow = new Image
            {
                Margin = new Thickness(0, 104, 0, 144),
                Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png"),
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutBounds(resultShadow, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(resultShadow, AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(resultShadow);

            var resultFooter = new Image
            {
                Margin = new Thickness(12, 0, 12, 0),
                TranslationY = -164,
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png")
            };
            AbsoluteLayout.SetLayoutBounds(resultFooter, new Rectangle(0, 1, 1, 67));
            AbsoluteLayout.SetLayoutFlags(resultFooter, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(resultFooter);

            // Result card
            MainFrame = new CustomFrame
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HasShadow = false,
                Margin = new Thickness(12, 104, 12, 184),
                CornerRadius = 4f
            };
            AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);

            var scrollView = new ScrollView();
            MainContent = new StackLayout { Spacing = 0 };

            HeaderLabel = new Label
            {
                Text = Translate("result_transfer_successful"),
                Margin = new Thickness(0, 50, 0, 0)
            };
            HeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            HeaderLabel.FontSize = 22;
            HeaderLabel.TextColor = (Color)StaticResource("BlackTwoColor");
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

            FromLabel = new Label
            {
                Style = (Style)StaticResource("Style-Label-SubBodyMedium"),
                TextColor = (Color)StaticResource("WarmGrayColor"),
                Text = Translate("result_label_from"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(FromLabel, 0);
            Grid.SetColumn(FromLabel, 0);
            FromToGrid.Children.Add(FromLabel);

            ToLabel = new Label
            {
                Style = (Style)StaticResource("Style-Label-SubBodyMedium"),
                TextColor = (Color)StaticResource("WarmGrayColor"),
                Text = Translate("result_label_to"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(ToLabel, 3);
            Grid.SetColumn(ToLabel, 0);
            FromToGrid.Children.Add(ToLabel);

            FromAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
            var fromAccFrame = CreateAccountImageFrame(FromAccImage);
            Grid.SetRow(fromAccFrame, 1);
            Grid.SetColumn(fromAccFrame, 0);
            FromToGrid.Children.Add(fromAccFrame);

            ToAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
            var toAccFrame = CreateAccountImageFrame(ToAccImage);
            Grid.SetRow(toAccFrame, 4);
            Grid.SetColumn(toAccFrame, 0);
            FromToGrid.Children.Add(toAccFrame);

            FromAccNameLabel = new Label
            {
                Style = (Style)StaticResource("Style-Label-RoboSubBodyMedium"),
                Text = "Sample Sender",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(FromAccNameLabel, 0);
            Grid.SetColumn(FromAccNameLabel, 1);
            FromToGrid.Children.Add(FromAccNameLabel);

            ToAccNameLabel = new Label
            {
                Style = (Style)StaticResource("Style-Label-RoboSubBodyMedium"),
                Text = "SAMPLE RECIPIENT",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(ToAccNameLabel, 3);
            Grid.SetColumn(ToAccNameLabel, 1);
            FromToGrid.Children.Add(ToAccNameLabel);

            FromAccNoLabel = new Label
            {
                Style = (Style)StaticResource("Style-Label-Small"),
                Text = "000-0-00000-0",
                TextColor = (Color)StaticResource("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(FromAccNoLabel, 1);
            Grid.SetColumn(FromAccNoLabel, 1);
            FromToGrid.Children.Add(FromAccNoLabel);

            ToAccNoLabel = new Label
            {
                Style = (Style)StaticResource("Style-Label-Small"),
                Text = "000-0-00000-1",
                TextColor = (Color)StaticResource("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(ToAccNoLabel, 4);
            Grid.SetColumn(ToAccNoLabel, 1);
            FromToGrid.Children.Add(ToAccNoLabel);

            MainContent.Children.Add(FromToGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Color = (Color)StaticResource("LineSeparatorColor"),
                Margin = new Thickness(0, 16, 0, 10)
            };
            MainContent.Children.Add(separator);

            scrollView.Content = MainContent;
            MainFrame.Content = scrollView;
            root.Children.Add(MainFrame);

            // Result icon
            var iconBackground = new BoxView
            {
                Color = Color.White,
                CornerRadius = new CornerRadius(36.5)
            };
            AbsoluteLayout.SetLayoutBounds(iconBackground, new Rectangle(0.5, 80, 73, 73));
            AbsoluteLayout.SetLayoutFlags(iconBackground, AbsoluteLayoutFlags.XProportional);
            root.Children.Add(iconBackground);

            MainImageTransaction = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png")
            };
            AbsoluteLayout.SetLayoutBounds(MainImageTransaction, new Rectangle(0.5, 87, 60, 60));
            AbsoluteLayout.SetLayoutFlags(MainImageTransaction, AbsoluteLayoutFlags.XProportional);
            root.Children.Add(MainImageTransaction);

            // Save and share actions
            MainAction = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(MainAction, new Rectangle(0, 1, 1, 184));
            AbsoluteLayout.SetLayoutFlags(MainAction, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            var actionContainer = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(actionContainer, new Rectangle(0, 46, 1, 64));
            AbsoluteLayout.SetLayoutFlags(actionContainer, AbsoluteLayoutFlags.WidthProportional);

            var actionRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            SaveAction = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 112,
                HeightRequest = 64
            };
            SaveActionImage = new Image { Source = ImageResource("BrasaRex.Images.Transfer.result_save.png") };
            AbsoluteLayout.SetLayoutBounds(SaveActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionImage, AbsoluteLayoutFlags.XProportional);
            var saveTap = new TapGestureRecognizer();
            saveTap.Tapped += SaveActionImage_Tapped;
            SaveActionImage.GestureRecognizers.Add(saveTap);
            SaveAction.Children.Add(SaveActionImage);

            SaveActionLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(SaveActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            SaveActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            SaveActionLabel.HorizontalTextAlignment = TextAlignment.Center;
            SaveActionLabel.Text = Translate("result_action_save_receipt");
            SaveAction.Children.Add(SaveActionLabel);
            actionRow.Children.Add(SaveAction);

            ShareAction = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 112,
                HeightRequest = 64
            };
            ShareActionImage = new Image { Source = ImageResource("BrasaRex.Images.Transfer.result_share.png") };
            AbsoluteLayout.SetLayoutBounds(ShareActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(ShareActionImage, AbsoluteLayoutFlags.XProportional);
            var shareTap = new TapGestureRecognizer();
            shareTap.Tapped += ShareActionImage_Tapped;
            ShareActionImage.GestureRecognizers.Add(shareTap);
            ShareAction.Children.Add(ShareActionImage);

            var shareActionLabel = new Label();
            AbsoluteLayout.SetLayoutBounds(shareActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(shareActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            shareActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            shareActionLabel.HorizontalTextAlignment = TextAlignment.Center;
            shareActionLabel.Text = Translate("result_action_share");
            ShareAction.Children.Add(shareActionLabel);
            actionRow.Children.Add(ShareAction);

            actionContainer.Children.Add(actionRow);
            MainAction.Children.Add(actionContainer);
            root.Children.Add(MainAction);

            // Done button
            DoneButton = new Button();
            AbsoluteLayout.SetLayoutBounds(DoneButton, new Rectangle(0, 1, 1, 54));
            AbsoluteLayout.SetLayoutFlags(DoneButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Text = Translate("result_button_done");
            DoneButton.Clicked += DoneButton_Clicked;
            root.Children.Add(DoneButton);

            Content = root;
        }

        /// <summary>
        /// Corner radius 10 on a 20-unit frame with clipping makes the account image a circle.
        /// </summary>
        private static Frame CreateAccountImageFrame(Image image)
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

        private static string Translate(string key)
        {
            var extension = new TranslateExtension { ClassName = "TransferResources", Text = key };
            // The extension is run with a null service provider, so the string comes from the
            // TransferResources lookup alone.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Throws if the key is missing from application resources.
        /// </summary>
        private static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }
    }
}
