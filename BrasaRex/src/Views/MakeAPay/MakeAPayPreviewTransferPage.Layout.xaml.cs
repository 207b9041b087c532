/*
 * Builds a transfer preview page in code on an AbsoluteLayout. A 185-high blurred header shows the
 * source and target accounts through application converters. Below it, a hidden account list sits
 * under the preview grid. A pointer image follows, and a busy overlay bound to IsBusy is added
 * last so it draws over everything.
 */
using System;
using BrasaRex.Models;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MakeAPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MakeAPayPreviewTransferPage : ContentPage
    {
        // The views that InitializeComponent builds and the other parts of the page use.
        NavigationBar closeButton;
        AbsoluteLayout AccountSelectionPanel, fromCircleImage, bottomLayout, accountListContent, NoteIconImageWrapper;
        CustomLabel FromAccountLabel, FromAccountSmallLabel, ToAccountLabel, ToAccountSmallLabel;
        Image ArrowImage, NoteIconImage, Pointer;
        ListView accountListView;
        ActivityIndicator accountListWaitingSign;
        Grid previewContent;
        Label AmountHeaderLabel, AmountLabel, NoteIconLabel, NoteDetailLabel;

        // The cells of the account list and of the result list.
        sealed class AccountItemTemplateLoader
        {
            public MakeAPayPreviewTransferPage root;
            /// <summary>
            /// The DataTemplate calls this once for each cell, so every row gets a new
            /// AccountSelectionRowViewCell.
            /// </summary>
            public object LoadDataTemplate() => new AccountSelectionRowViewCell();
        }

        sealed class ResultItemTemplateLoader
        {
            public MakeAPayPreviewTransferPage root;
            public object LoadDataTemplate() => new TransferSummaryView();
        }

        private void InitializeComponent()
        {
            object AppResource(string key) => Application.Current.Resources[key];
            string Translate(string text) => (string)((IMarkupExtension)new TranslateExtension { ClassName = "TransferResources", Text = text }).ProvideValue(null);
            ImageSource ResourceImage(string source) => (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);

            TransferAmountConverter transferAmountConverter = new TransferAmountConverter();
            Resources = new ResourceDictionary();
            Resources.Add("TransferAmountConverter", transferAmountConverter);

            AbsoluteLayout rootLayout = new AbsoluteLayout();

            AbsoluteLayout headerLayout = new AbsoluteLayout { IsClippedToBounds = true, BackgroundColor = Color.Black };
            AbsoluteLayout.SetLayoutBounds(headerLayout, new Rectangle(0, 0, 1, 185));
            AbsoluteLayout.SetLayoutFlags(headerLayout, AbsoluteLayoutFlags.WidthProportional);

            AndroidBlurImage backgroundImage = new AndroidBlurImage();
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.SizeProportional);
            backgroundImage.SetBinding(Image.SourceProperty, "BackgroundImage");
            backgroundImage.SetValue(Image.AspectProperty, Aspect.AspectFill);
            headerLayout.Children.Add(backgroundImage);

            BlurView blurView = new BlurView();
            AbsoluteLayout.SetLayoutBounds(blurView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(blurView, AbsoluteLayoutFlags.SizeProportional);
            headerLayout.Children.Add(blurView);

            BoxView headerShade = new BoxView { Color = Color.FromRgba(0, 0, 0, 79) };
            AbsoluteLayout.SetLayoutBounds(headerShade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(headerShade, AbsoluteLayoutFlags.SizeProportional);
            headerLayout.Children.Add(headerShade);
            rootLayout.Children.Add(headerLayout);

            closeButton = new NavigationBar { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(closeButton, new Rectangle(0, 10, 1, 60));
            AbsoluteLayout.SetLayoutFlags(closeButton, AbsoluteLayoutFlags.WidthProportional);
            closeButton.SetValue(NavigationBar.IsWhiteButtonProperty, true);
            rootLayout.Children.Add(closeButton);

            AccountSelectionPanel = new AbsoluteLayout { Padding = new Thickness(5, 0, 5, 0) };
            AbsoluteLayout.SetLayoutBounds(AccountSelectionPanel, new Rectangle(0, 62, 1, 120));
            AbsoluteLayout.SetLayoutFlags(AccountSelectionPanel, AbsoluteLayoutFlags.WidthProportional);

            fromCircleImage = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(fromCircleImage, new Rectangle(0, 12, 0.5, 50));
            AbsoluteLayout.SetLayoutFlags(fromCircleImage, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            TapGestureRecognizer fromTapGesture = new TapGestureRecognizer();
            fromTapGesture.Tapped += Handle_Tapped;
            fromCircleImage.GestureRecognizers.Add(fromTapGesture);

            CircleImage fromImage = new CircleImage { Aspect = Aspect.AspectFill };
            fromImage.SetBinding(Image.SourceProperty, new Binding("displayFromAccount", converter: (IValueConverter)AppResource("circleAccountImageConverter")));
            AbsoluteLayout.SetLayoutBounds(fromImage, new Rectangle(0.5, 0, 50, 50));
            AbsoluteLayout.SetLayoutFlags(fromImage, AbsoluteLayoutFlags.PositionProportional);
            fromCircleImage.Children.Add(fromImage);
            AccountSelectionPanel.Children.Add(fromCircleImage);

            FromAccountLabel = new CustomLabel
            {
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Center,
                IsEllipsize = true
            };
            AbsoluteLayout.SetLayoutBounds(FromAccountLabel, new Rectangle(0, 62, 0.5, 30));
            AbsoluteLayout.SetLayoutFlags(FromAccountLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            FromAccountLabel.SetBinding(Label.TextProperty, new Binding("displayFromAccount", converter: (IValueConverter)AppResource("accountNickNameConverter")));
            FromAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            AccountSelectionPanel.Children.Add(FromAccountLabel);

            FromAccountSmallLabel = new CustomLabel
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                IsEllipsize = true
            };
            AbsoluteLayout.SetLayoutBounds(FromAccountSmallLabel, new Rectangle(0, 86, 0.5, 20));
            AbsoluteLayout.SetLayoutFlags(FromAccountSmallLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            FromAccountSmallLabel.SetBinding(Label.TextProperty, new Binding("displayFromAccount", converter: (IValueConverter)AppResource("accountNoConverter")));
            FromAccountSmallLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            AccountSelectionPanel.Children.Add(FromAccountSmallLabel);

            ArrowImage = new Image { Source = ResourceImage("BrasaRex.Images.Transfer.transfer_arrow.png") };
            AbsoluteLayout.SetLayoutBounds(ArrowImage, new Rectangle(0.5, 30, 24, 16));
            AbsoluteLayout.SetLayoutFlags(ArrowImage, AbsoluteLayoutFlags.XProportional);
            AccountSelectionPanel.Children.Add(ArrowImage);

            AbsoluteLayout toImageLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(toImageLayout, new Rectangle(1, 12, 0.5, 50));
            AbsoluteLayout.SetLayoutFlags(toImageLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            CircleImage defaultToImage = new CircleImage
            {
                Source = ResourceImage("BrasaRex.Images.Transfer.icon_circle_shop.png"),
                Aspect = Aspect.AspectFill
            };
            AbsoluteLayout.SetLayoutBounds(defaultToImage, new Rectangle(0.5, 0, 50, 50));
            AbsoluteLayout.SetLayoutFlags(defaultToImage, AbsoluteLayoutFlags.PositionProportional);
            toImageLayout.Children.Add(defaultToImage);

            CircleImage toImage = new CircleImage { Aspect = Aspect.AspectFill };
            toImage.SetBinding(Image.SourceProperty, new Binding("displayToAccount", converter: (IValueConverter)AppResource("circleAccountImageUrlConverter"), converterParameter: "True"));
            AbsoluteLayout.SetLayoutBounds(toImage, new Rectangle(0.5, 0, 50, 50));
            AbsoluteLayout.SetLayoutFlags(toImage, AbsoluteLayoutFlags.PositionProportional);
            toImageLayout.Children.Add(toImage);
            AccountSelectionPanel.Children.Add(toImageLayout);

            ToAccountLabel = new CustomLabel
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                IsEllipsize = true
            };
            AbsoluteLayout.SetLayoutBounds(ToAccountLabel, new Rectangle(1, 62, 0.5, 30));
            AbsoluteLayout.SetLayoutFlags(ToAccountLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            ToAccountLabel.SetBinding(Label.TextProperty, new Binding("displayToAccount", converter: (IValueConverter)AppResource("accountNickNameConverter")));
            ToAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            AccountSelectionPanel.Children.Add(ToAccountLabel);

            ToAccountSmallLabel = new CustomLabel
            {
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Center,
                IsEllipsize = true
            };
            AbsoluteLayout.SetLayoutBounds(ToAccountSmallLabel, new Rectangle(1, 86, 0.5, 20));
            AbsoluteLayout.SetLayoutFlags(ToAccountSmallLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            ToAccountSmallLabel.SetBinding(Label.TextProperty, new Binding("displayToAccount", converter: (IValueConverter)AppResource("accountNoConverter")));
            ToAccountSmallLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            AccountSelectionPanel.Children.Add(ToAccountSmallLabel);
            rootLayout.Children.Add(AccountSelectionPanel);

            bottomLayout = new AbsoluteLayout { IsClippedToBounds = false };
            AbsoluteLayout.SetLayoutBounds(bottomLayout, new Rectangle(0, 185, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bottomLayout, AbsoluteLayoutFlags.SizeProportional);

            accountListContent = new AbsoluteLayout { IsVisible = false, IsClippedToBounds = false };
            AbsoluteLayout.SetLayoutFlags(accountListContent, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(accountListContent, new Rectangle(0, 0, 1, 1));

            accountListView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None
            };
            AbsoluteLayout.SetLayoutFlags(accountListView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(accountListView, new Rectangle(0, 0, 1, 1));
            accountListView.SetBinding(ListView.ItemsSourceProperty, "Accounts");
            accountListView.ItemTapped += Handle_ItemTapped;
            accountListView.ItemSelected += Handle_ItemSelected;
            accountListView.ItemTemplate = new DataTemplate(new AccountItemTemplateLoader { root = this }.LoadDataTemplate);
            accountListContent.Children.Add(accountListView);

            accountListWaitingSign = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = true,
                Color = (Color)AppResource("YellowColor")
            };
            AbsoluteLayout.SetLayoutBounds(accountListWaitingSign, new Rectangle(0.5, 0.5, 32, 32));
            AbsoluteLayout.SetLayoutFlags(accountListWaitingSign, AbsoluteLayoutFlags.PositionProportional);
            accountListContent.Children.Add(accountListWaitingSign);
            bottomLayout.Children.Add(accountListContent);

            previewContent = new Grid();
            AbsoluteLayout.SetLayoutFlags(previewContent, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(previewContent, new Rectangle(0, 0, 1, 1));
            previewContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            previewContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });

            ScrollView previewScrollView = new ScrollView();
            Grid.SetRow(previewScrollView, 0);

            Grid previewGrid = new Grid();
            previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(117) });
            previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            previewGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });

            AbsoluteLayout amountLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(amountLayout, 0);

            AmountHeaderLabel = new Label
            {
                Text = Translate("transfer_label_amount"),
                TextColor = (Color)AppResource("BlackTwoColor"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            AbsoluteLayout.SetLayoutBounds(AmountHeaderLabel, new Rectangle(0, 0, 1, 26));
            AbsoluteLayout.SetLayoutFlags(AmountHeaderLabel, AbsoluteLayoutFlags.WidthProportional);
            AmountHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            AmountHeaderLabel.GestureRecognizers.Add(new TapGestureRecognizer());
            amountLayout.Children.Add(AmountHeaderLabel);

            StackLayout amountStack = new StackLayout { Orientation = StackOrientation.Vertical };
            AbsoluteLayout.SetLayoutBounds(amountStack, new Rectangle(0, 12, 1, 26));
            AbsoluteLayout.SetLayoutFlags(amountStack, AbsoluteLayoutFlags.WidthProportional);

            StackLayout amountRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            Label leadingCurrencyLabel = new Label { TextColor = Color.Transparent };
            leadingCurrencyLabel.SetBinding(Label.TextProperty, "Currency");
            leadingCurrencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            amountRow.Children.Add(leadingCurrencyLabel);

            AmountLabel = new Label
            {
                TextColor = (Color)AppResource("BlackTwoColor"),
                VerticalTextAlignment = TextAlignment.Start
            };
            AmountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: transferAmountConverter));
            AmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Input");
            AmountLabel.GestureRecognizers.Add(new TapGestureRecognizer());
            amountRow.Children.Add(AmountLabel);

            Label currencyLabel = new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                TextColor = (Color)AppResource("BlackTwoColor")
            };
            currencyLabel.SetBinding(Label.TextProperty, "Currency");
            currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            amountRow.Children.Add(currencyLabel);
            amountStack.Children.Add(amountRow);
            amountLayout.Children.Add(amountStack);

            Label availableBalanceLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            availableBalanceLabel.SetBinding(Label.TextProperty, "AvailableBalance");
            AbsoluteLayout.SetLayoutBounds(availableBalanceLabel, new Rectangle(0, 64, 1, 26));
            AbsoluteLayout.SetLayoutFlags(availableBalanceLabel, AbsoluteLayoutFlags.WidthProportional);
            availableBalanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
            amountLayout.Children.Add(availableBalanceLabel);
            previewGrid.Children.Add(amountLayout);

            BoxView separator = new BoxView { Color = (Color)AppResource("WhiteFourColor") };
            Grid.SetRow(separator, 1);
            previewGrid.Children.Add(separator);

            SyrorelResultListView resultListView = new SyrorelResultListView();
            Grid.SetRow(resultListView, 2);
            resultListView.SetValue(Grid.RowSpacingProperty, 14d);
            resultListView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(40, 20, 20, 20));
            resultListView.SetBinding(SyrorelResultListView.ItemsSourceProperty, "ResultRowItems");
            resultListView.SetValue(SyrorelResultListView.ItemTemplateProperty, new DataTemplate(new ResultItemTemplateLoader { root = this }.LoadDataTemplate));
            previewGrid.Children.Add(resultListView);

            AbsoluteLayout noteLayout = new AbsoluteLayout();
            Grid.SetRow(noteLayout, 3);

            NoteIconLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)AppResource("WarmGrayColor"),
                TranslationY = -38,
                Text = Translate("transfer_label_note")
            };
            AbsoluteLayout.SetLayoutBounds(NoteIconLabel, new Rectangle(0.5, 0.5, 0.6, 18));
            AbsoluteLayout.SetLayoutFlags(NoteIconLabel, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            NoteIconLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            noteLayout.Children.Add(NoteIconLabel);

            NoteIconImageWrapper = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(NoteIconImageWrapper, new Rectangle(0.5, 0.5, 0.6, 50));
            AbsoluteLayout.SetLayoutFlags(NoteIconImageWrapper, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            NoteIconImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ResourceImage("BrasaRex.Images.Transfer.transfer_note.png")
            };
            AbsoluteLayout.SetLayoutBounds(NoteIconImage, new Rectangle(0.5, 0, 50, 50));
            AbsoluteLayout.SetLayoutFlags(NoteIconImage, AbsoluteLayoutFlags.PositionProportional);
            TapGestureRecognizer noteImageTapGesture = new TapGestureRecognizer();
            noteImageTapGesture.Tapped += Note_Tapped;
            NoteIconImage.GestureRecognizers.Add(noteImageTapGesture);
            NoteIconImageWrapper.Children.Add(NoteIconImage);
            noteLayout.Children.Add(NoteIconImageWrapper);

            NoteDetailLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TranslationY = 38,
                Text = Translate("transfer_label_add_note")
            };
            AbsoluteLayout.SetLayoutBounds(NoteDetailLabel, new Rectangle(0.5, 0.5, 0.6, 19));
            AbsoluteLayout.SetLayoutFlags(NoteDetailLabel, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            NoteDetailLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            TapGestureRecognizer noteLabelTapGesture = new TapGestureRecognizer();
            noteLabelTapGesture.Tapped += Note_Tapped;
            NoteDetailLabel.GestureRecognizers.Add(noteLabelTapGesture);
            noteLayout.Children.Add(NoteDetailLabel);
            previewGrid.Children.Add(noteLayout);

            previewScrollView.Content = previewGrid;
            previewContent.Children.Add(previewScrollView);

            ContentView buttonContent = new ContentView { ControlTemplate = (ControlTemplate)AppResource("TwoButtonTemplate") };
            Grid.SetRow(buttonContent, 1);
            buttonContent.SetBinding(VisualElement.IsEnabledProperty, "ButtonEnable");
            previewContent.Children.Add(buttonContent);
            bottomLayout.Children.Add(previewContent);
            rootLayout.Children.Add(bottomLayout);

            Pointer = new Image
            {
                IsVisible = false,
                Aspect = Aspect.AspectFit,
                Source = ResourceImage("BrasaRex.Images.Transfer.triangle.png")
            };
            AbsoluteLayout.SetLayoutBounds(Pointer, new Rectangle(0.5, 174, 17, 11));
            AbsoluteLayout.SetLayoutFlags(Pointer, AbsoluteLayoutFlags.XProportional);
            rootLayout.Children.Add(Pointer);

            AbsoluteLayout busyLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(busyLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.All);
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            BoxView busyShade = new BoxView { BackgroundColor = Color.FromRgba(0, 0, 0, 128) };
            AbsoluteLayout.SetLayoutBounds(busyShade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyShade, AbsoluteLayoutFlags.All);
            busyLayout.Children.Add(busyShade);

            ActivityIndicator busyIndicator = new ActivityIndicator
            {
                IsRunning = true,
                Color = (Color)AppResource("YellowColor")
            };
            AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(0.5, 0.5, 32, 32));
            AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.PositionProportional);
            busyLayout.Children.Add(busyIndicator);
            rootLayout.Children.Add(busyLayout);

            Content = new ContentView { Content = rootLayout };
        }
    }
}
