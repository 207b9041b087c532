/*
 * Builds the transfer result page in code, without XAML parsing. One AbsoluteLayout holds a
 * receipt layout, the header imagery, a scrolling result card, a success mark, the save and share
 * actions and a done button. All data, images and commands come by binding from the
 * BindingContext, so the view model must expose those property names. Styles and colors come from
 * the application resources, which must be loaded before construction.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using BrasaRex.Views.Generic;
using BrasaRex.Views.Custom;
using System.Runtime.CompilerServices;
using BrasaRex.Library.Models;
using Xamarin.Essentials;

namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonNewTransferResultPage : ContentPage
    {
        private AbsoluteLayout ReceiptView;
        private StackLayout ReceiptMainContent;
        private Label ReceiptHeaderLabel;
        private Label ReceiptTransactionDateLabel;
        private Label lblCopy;
        private Image headerBackgroundImage;
        private Image serverBackgroundImage;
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
        private Image MainImageTransaction;
        private AbsoluteLayout MainAction;
        private AbsoluteLayout SaveAction;
        private Image SaveActionImage;
        private Label SaveActionLabel;
        private AbsoluteLayout ShareAction;
        private Image ShareActionImage;
        private Button DoneButton;

        public CommonNewTransferResultPage()
        {
            // Must run before any field is read, since it assigns each field and sets Content.
            InitializeComponent();
        }

        /// <summary>
        /// Children are added in z-order, each over the last. ReceiptView is added first and then
        /// covered by a white BoxView, so it keeps a full-size layout while staying hidden. It is
        /// passed as the command parameter for the save and share taps, which receive this laid-out
        /// receipt rather than the visible card. Moving it above the cover would show it on screen.
        /// </summary>
        /// <summary>
        /// One row of the result list: the summary view that binds to a ResultRowItem, as the
        /// preview pages use in their result lists.
        /// </summary>
        private static object CreateResultRowView()
        {
            // The DataTemplate calls this once per row, so it must return a new view each time;
            // one instance cannot sit in two rows.
            return new TransferSummaryView();
        }

        /// <summary>
        /// Sizes depend on each other. The header band is 332 high and the top gradient fills 272
        /// to 332. The card's margins of 104 and 184 leave room for the success mark and for
        /// MainAction, which is 184 high. The 73-wide circle at y 80 centers at 116.5 and the
        /// 60-wide mark at y 87 centers at 117, so move them together.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new AbsoluteLayout();

            // Receipt layout used for the saved and shared image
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

            var receiptLogo = new NativeImage();
            receiptLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            receiptLogo.WidthRequest = 49;
            receiptLogo.HeightRequest = 75;
            receiptLogo.HorizontalOptions = LayoutOptions.Start;
            receiptLogo.VerticalOptions = LayoutOptions.Start;
            receiptLogo.Margin = new Thickness(30, 0, 0, 0);
            receiptHeader.Children.Add(receiptLogo);

            var receiptTitles = new StackLayout();

            ReceiptHeaderLabel = new Label { Margin = new Thickness(42, 31, 0, 0) };
            ReceiptHeaderLabel.SetBinding(Label.TextProperty, "HeaderTitle");
            ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-receipt-title");
            ReceiptHeaderLabel.TextColor = StaticResource<Color>("BlackTwoColor");
            receiptTitles.Children.Add(ReceiptHeaderLabel);

            ReceiptTransactionDateLabel = new Label { Margin = new Thickness(42, -15, 0, 0) };
            ReceiptTransactionDateLabel.SetBinding(Label.TextProperty, "TransactionDate");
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

            var receiptList = new SyrorelReceiptListView();
            receiptList.SetBinding(SyrorelReceiptListView.ItemsSourceProperty, "ResultMaskRowItems");
            ReceiptMainContent.Children.Add(receiptList);

            ReceiptView.Children.Add(ReceiptMainContent);

            lblCopy = new Label
            {
                Text = Translate("receipt_header_transaction_copy"),
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(lblCopy, new Rectangle(0.9, 0.1, 0.2, 0.2));
            AbsoluteLayout.SetLayoutFlags(lblCopy, AbsoluteLayoutFlags.All);
            lblCopy.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblCopy.TextColor = StaticResource<Color>("BlackTwoColor");
            ReceiptView.Children.Add(lblCopy);

            root.Children.Add(ReceiptView);

            // Cover over the receipt layout
            var cover = new BoxView { Color = Color.White };
            AbsoluteLayout.SetLayoutBounds(cover, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(cover, AbsoluteLayoutFlags.SizeProportional);
            root.Children.Add(cover);

            headerBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            headerBackgroundImage.SetBinding(Image.SourceProperty, "HeaderBackground");
            AbsoluteLayout.SetLayoutBounds(headerBackgroundImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerBackgroundImage, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerBackgroundImage);

            serverBackgroundImage = new Image { Aspect = Aspect.AspectFill };
            serverBackgroundImage.SetBinding(Image.SourceProperty, "ServerBackgroundImage");
            AbsoluteLayout.SetLayoutBounds(serverBackgroundImage, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(serverBackgroundImage, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(serverBackgroundImage);

            var headerShade = new BoxView { Color = Color.FromHex("#4C000000") };
            AbsoluteLayout.SetLayoutBounds(headerShade, new Rectangle(0, 0, 1, 332));
            AbsoluteLayout.SetLayoutFlags(headerShade, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(headerShade);

            var coverGradient = new Image
            {
                Aspect = Aspect.Fill,
                Source = ResourceImage("BrasaRex.Images.Overview.cover_gradient.png")
            };
            AbsoluteLayout.SetLayoutBounds(coverGradient, new Rectangle(0, 272, 1, 60));
            AbsoluteLayout.SetLayoutFlags(coverGradient, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(coverGradient);

            var transferGradient = new Image
            {
                Aspect = Aspect.Fill,
                Source = ResourceImage("BrasaRex.Images.Transfer.transfer_gradient.png")
            };
            AbsoluteLayout.SetLayoutBounds(transferGradient, new Rectangle(0, 332, 1, 60));
            AbsoluteLayout.SetLayoutFlags(transferGradient, AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(transferGradient);

            var resultShadow = new Image
            {
                Margin = new Thickness(0, 104, 0, 144),
                Source = ResourceImage("BrasaRex.Images.Transfer.result_shadow.png"),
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
                Source = ResourceImage("BrasaRex.Images.Transfer.result_footer.png")
            };
            AbsoluteLayout.SetLayoutBounds(resultFooter, new Rectangle(0, 1, 1, 67));
            AbsoluteLayout.SetLayoutFlags(resultFooter, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(resultFooter);

            // Result card
            MainFrame = new CustomFrame();
            AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);
            MainFrame.SetValue(VisualElement.BackgroundColorProperty, Color.White);
            MainFrame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            MainFrame.SetValue(Frame.HasShadowProperty, false);
            MainFrame.SetValue(View.MarginProperty, new Thickness(12, 104, 12, 184));
            MainFrame.SetValue(Frame.CornerRadiusProperty, 4f);

            var mainScroll = new ScrollView();
            MainContent = new StackLayout { Spacing = 0 };

            HeaderLabel = new Label { Margin = new Thickness(0, 50, 0, 0) };
            HeaderLabel.SetBinding(Label.TextProperty, "HeaderTitle");
            HeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            HeaderLabel.FontSize = 22;
            HeaderLabel.TextColor = StaticResource<Color>("BlackTwoColor");
            HeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
            HeaderLabel.HorizontalOptions = LayoutOptions.Center;
            MainContent.Children.Add(HeaderLabel);

            TransactionDateLabel = new Label { Margin = new Thickness(0, -4, 0, 10) };
            TransactionDateLabel.SetBinding(Label.TextProperty, "TransactionDate");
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
            FromToGrid.SetBinding(VisualElement.IsVisibleProperty, "FromToVisible");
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
            FromAccImage.SetBinding(Image.SourceProperty, "FromAccImage");
            FromToGrid.Children.Add(CreateAccountImageFrame(FromAccImage), 0, 1);

            ToAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
            ToAccImage.SetBinding(Image.SourceProperty, "ToAccImage");
            FromToGrid.Children.Add(CreateAccountImageFrame(ToAccImage), 0, 4);

            FromAccNameLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromAccNameLabel.SetBinding(Label.TextProperty, "FromAccName");
            FromToGrid.Children.Add(FromAccNameLabel, 1, 0);

            ToAccNameLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            ToAccNameLabel.SetBinding(Label.TextProperty, "ToAccName");
            FromToGrid.Children.Add(ToAccNameLabel, 1, 3);

            FromAccNoLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-Small"),
                TextColor = StaticResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            FromAccNoLabel.SetBinding(Label.TextProperty, "FromAccNo");
            FromToGrid.Children.Add(FromAccNoLabel, 1, 1);

            ToAccNoLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-Small"),
                TextColor = StaticResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            ToAccNoLabel.SetBinding(Label.TextProperty, "ToAccNo");
            FromToGrid.Children.Add(ToAccNoLabel, 1, 4);

            MainContent.Children.Add(FromToGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Color = StaticResource<Color>("LineSeparatorColor"),
                Margin = new Thickness(0, 16, 0, 10)
            };
            MainContent.Children.Add(separator);

            var resultList = new SyrorelResultListView();
            resultList.SetBinding(SyrorelResultListView.ItemsSourceProperty, "ResultRowItems");
            resultList.SetValue(SyrorelResultListView.ItemTemplateProperty, new DataTemplate(CreateResultRowView));
            MainContent.Children.Add(resultList);

            mainScroll.Content = MainContent;
            MainFrame.SetValue(ContentView.ContentProperty, mainScroll);
            root.Children.Add(MainFrame);

            // Success mark
            var successCircle = new BoxView { Color = Color.White, CornerRadius = new CornerRadius(36.5) };
            AbsoluteLayout.SetLayoutBounds(successCircle, new Rectangle(0.5, 80, 73, 73));
            AbsoluteLayout.SetLayoutFlags(successCircle, AbsoluteLayoutFlags.XProportional);
            root.Children.Add(successCircle);

            MainImageTransaction = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ResourceImage("BrasaRex.Images.Transfer.transfer_success.png")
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

            SaveAction = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 112, HeightRequest = 64 };

            SaveActionImage = new Image();
            AbsoluteLayout.SetLayoutBounds(SaveActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionImage, AbsoluteLayoutFlags.XProportional);
            SaveActionImage.SetBinding(Image.SourceProperty, "SaveActionImage");
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveActionCommand");
            saveTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: ReceiptView));
            SaveActionImage.GestureRecognizers.Add(saveTap);
            SaveAction.Children.Add(SaveActionImage);

            SaveActionLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            AbsoluteLayout.SetLayoutBounds(SaveActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(SaveActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            SaveActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            SaveActionLabel.SetBinding(Label.TextProperty, "SaveActionText");
            SaveAction.Children.Add(SaveActionLabel);

            actionRow.Children.Add(SaveAction);

            ShareAction = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 112, HeightRequest = 64 };

            ShareActionImage = new Image();
            AbsoluteLayout.SetLayoutBounds(ShareActionImage, new Rectangle(0.5, 0, 40, 40));
            AbsoluteLayout.SetLayoutFlags(ShareActionImage, AbsoluteLayoutFlags.XProportional);
            ShareActionImage.SetBinding(Image.SourceProperty, "ShareActionImage");
            var shareTap = new TapGestureRecognizer();
            shareTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShareActionCommand");
            shareTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: ReceiptView));
            ShareActionImage.GestureRecognizers.Add(shareTap);
            ShareAction.Children.Add(ShareActionImage);

            var shareActionLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            AbsoluteLayout.SetLayoutBounds(shareActionLabel, new Rectangle(0.5, 48, 1.2, 40));
            AbsoluteLayout.SetLayoutFlags(shareActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            shareActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            shareActionLabel.Text = Translate("result_action_share");
            ShareAction.Children.Add(shareActionLabel);

            actionRow.Children.Add(ShareAction);
            actionContainer.Children.Add(actionRow);
            MainAction.Children.Add(actionContainer);
            root.Children.Add(MainAction);

            DoneButton = new Button();
            DoneButton.SetBinding(Button.CommandProperty, "NextCommand");
            AbsoluteLayout.SetLayoutBounds(DoneButton, new Rectangle(0, 1, 1, 54));
            AbsoluteLayout.SetLayoutFlags(DoneButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.SetBinding(Button.TextProperty, "DoneButtonTitle");
            root.Children.Add(DoneButton);

            Content = root;
        }

        private static Frame CreateAccountImageFrame(Image image)
        {
            // A 20x20 frame with a corner radius of 10 and clipping turns the account image into a
            // circle. The size and radius must change together.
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

        private static T StaticResource<T>(string key)
        {
            // Throws if the key is missing from the application resources or holds a value of
            // another type.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            var extension = new TranslateExtension { ClassName = "TransferResources", Text = key };
            // Calls the extension directly with no service provider, and the cast throws if the
            // result is not a string.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource ResourceImage(string source)
        {
            // Expects a dotted embedded resource name, as the callers above pass.
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
