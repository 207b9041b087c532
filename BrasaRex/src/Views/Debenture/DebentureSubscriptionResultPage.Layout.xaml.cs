/*
 * Builds a subscription success screen as AbsoluteLayout layers added back to front, so later
 * children draw over earlier ones. A receipt view with a logo, a title and a bound date goes in
 * first and is then covered by a full-size white BoxView. Over that come header images, gradients,
 * a white card of bound account and debenture details, a success icon, a save action and a Done
 * button.
 */
using BrasaRex.Constants.Message;
using BrasaRex.Custom;
using BrasaRex.CustomControllers.Debugging;
using BrasaRex.CutomControllers;
using BrasaRex.Helpers;
using BrasaRex.Helpers.Debenture;
using BrasaRex.Localize;
using BrasaRex.Models.Debenture;
using BrasaRex.Models.Message;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture.Tabs;
using BrasaRex.Views.Message;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureSubscriptionResultPage : ContentPage
    {
        #region Member

        /// <summary>
        /// Not read anywhere in this file.
        /// </summary>
        private string[] _translateFields = { "Text" };

        private AbsoluteLayout ReceiptView;
        private StackLayout ReceiptMainContent;
        /// <summary>
        /// Both header images share the same 332-unit band and get no Source here; the second one
        /// added draws on top.
        /// </summary>
        private Image headerBackgroundImage;
        private Image serverBackgroundImage;
        private CustomFrame MainFrame;
        private StackLayout MainContent;
        private Image MainImageTransaction;
        private AbsoluteLayout MainAction;
        private AbsoluteLayout SaveAction;
        private Image SaveActionImage;
        private Button DoneButton;
        #endregion

        #region Constructor
        public DebentureSubscriptionResultPage()
        {
            InitializeComponent();
            BackgroundColor = Color.White;
        }
        #endregion

        #region Function

        #region Event

        #region Internet Connection Event

        #endregion

        #region Page Specific  Event

        #endregion

        #endregion

        #region Method
        /// <summary>
        /// Rectangle(0.5, 80, 73, 73) with XProportional centers a 73-unit circle 80 units down,
        /// and the 60-unit success image at y 87 sits 7 units below the circle's top edge. Done
        /// starts disabled, so its Clicked handler cannot run until IsEnabled becomes true.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var root = new AbsoluteLayout();

            // Receipt layer
            ReceiptView = new AbsoluteLayout { BackgroundColor = Color.White };
            Place(ReceiptView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var receiptBackground = new NativeImage { Aspect = Aspect.AspectFill };
            Place(receiptBackground, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            receiptBackground.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
            ReceiptView.Children.Add(receiptBackground);

            ReceiptMainContent = new StackLayout { Spacing = 0 };
            Place(ReceiptMainContent, new Rectangle(0, 0, 1, -1), AbsoluteLayoutFlags.WidthProportional);

            var receiptLogo = new NativeImage
            {
                WidthRequest = 80,
                HeightRequest = 125,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 0, 0, 10),
                Aspect = Aspect.Fill
            };
            receiptLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            ReceiptMainContent.Children.Add(receiptLogo);

            var receiptTitleLabel = new Label
            {
                Margin = new Thickness(30, 0, 30, 0),
                Text = Translate("DebentureResources", "successful_subscription")
            };
            receiptTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            receiptTitleLabel.TextColor = StaticResource<Color>("BlackTwoColor");
            ReceiptMainContent.Children.Add(receiptTitleLabel);

            var receiptDateLabel = new Label { Margin = new Thickness(30, 0, 30, 10) };
            receiptDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            receiptDateLabel.SetBinding(Label.TextProperty, "TransDateDisplay");
            ReceiptMainContent.Children.Add(receiptDateLabel);

            ReceiptView.Children.Add(ReceiptMainContent);
            root.Children.Add(ReceiptView);

            // Screen background and header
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
            Place(resultFooter, new Rectangle(0, 1, 1, 67), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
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

            var scrollContent = new StackLayout { Orientation = StackOrientation.Vertical };
            MainContent = new StackLayout { Spacing = 0 };

            var titleLabel = new Label { Margin = new Thickness(20, 50, 20, 0) };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            titleLabel.FontSize = 22;
            titleLabel.TextColor = StaticResource<Color>("BlackTwoColor");
            titleLabel.Text = Translate("DebentureResources", "successful_subscription");
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.HorizontalOptions = LayoutOptions.Center;
            titleLabel.AutomationId = "lblTitle_debenture";
            MainContent.Children.Add(titleLabel);

            var transDateLabel = new Label { Margin = new Thickness(0, -4, 0, 10) };
            transDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            transDateLabel.SetBinding(Label.TextProperty, "TransDateDisplay");
            transDateLabel.HorizontalTextAlignment = TextAlignment.Center;
            transDateLabel.HorizontalOptions = LayoutOptions.Center;
            transDateLabel.AutomationId = "lblTransDate_debenture";
            MainContent.Children.Add(transDateLabel);

            var detailGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(40, 10, 20, 0)
            };
            var leftColumn = new ColumnDefinition();
            leftColumn.SetBinding(ColumnDefinition.WidthProperty, "LeftColumnWidth");
            detailGrid.ColumnDefinitions.Add(leftColumn);
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // From account
            var fromStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            Grid.SetRowSpan(fromStack, 2);

            var fromLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-SubBodyMedium"),
                TextColor = StaticResource<Color>("WarmGrayColor"),
                Text = Translate("TransferResources", "result_label_from"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "lblFrom_debenture"
            };
            fromStack.Children.Add(fromLabel);

            var accountImage = new Image
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 20,
                HeightRequest = 20,
                AutomationId = "imgAcc_debenture"
            };
            accountImage.SetBinding(Image.SourceProperty, "AccImage");
            fromStack.Children.Add(CreateIconFrame(accountImage));
            detailGrid.Children.Add(fromStack);

            var accNameLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                AutomationId = "lblAccName_debenture"
            };
            Grid.SetRow(accNameLabel, 0);
            Grid.SetColumn(accNameLabel, 1);
            accNameLabel.SetBinding(Label.TextProperty, "AccName");
            detailGrid.Children.Add(accNameLabel);

            var accNoLabel = new Label
            {
                Margin = new Thickness(0, 3, 0, 0),
                Style = StaticResource<Style>("Style-Label-Small"),
                TextColor = StaticResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                AutomationId = "lblAccNo_debenture"
            };
            Grid.SetRow(accNoLabel, 1);
            Grid.SetColumn(accNoLabel, 1);
            accNoLabel.SetBinding(Label.TextProperty, "AccNo");
            detailGrid.Children.Add(accNoLabel);

            // Debenture
            var debentureStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            Grid.SetRow(debentureStack, 3);
            Grid.SetRowSpan(debentureStack, 2);

            var debentureNameLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-SubBodyMedium"),
                TextColor = StaticResource<Color>("WarmGrayColor"),
                Text = Translate("DebentureResources", "debenture_name"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "lblDebentureName_debenture"
            };
            debentureStack.Children.Add(debentureNameLabel);

            var debentureIcon = new Image
            {
                Source = ImageResource("BrasaRex.Images.Transfer.circle_mf_border.png"),
                Aspect = Aspect.AspectFill,
                WidthRequest = 20,
                HeightRequest = 20,
                AutomationId = "imgDentureIcon_debenture"
            };
            debentureStack.Children.Add(CreateIconFrame(debentureIcon));
            detailGrid.Children.Add(debentureStack);

            var setCodeLabel = new Label
            {
                Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                AutomationId = "lblSetCode_debenture"
            };
            Grid.SetRow(setCodeLabel, 3);
            Grid.SetColumn(setCodeLabel, 1);
            setCodeLabel.SetBinding(Label.TextProperty, "SetCode");
            detailGrid.Children.Add(setCodeLabel);

            var setCodeDescLabel = new CustomLabel
            {
                Margin = new Thickness(0, 3, 0, 0),
                Style = StaticResource<Style>("Style-Label-Small"),
                TextColor = StaticResource<Color>("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                IsEllipsize = true,
                AutomationId = "lblSetCodeDesc_debenture"
            };
            Grid.SetRow(setCodeDescLabel, 4);
            Grid.SetColumn(setCodeDescLabel, 1);
            setCodeDescLabel.SetBinding(Label.TextProperty, "SetCodeDesc");
            detailGrid.Children.Add(setCodeDescLabel);

            MainContent.Children.Add(detailGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Color = StaticResource<Color>("LineSeparatorColor"),
                Margin = new Thickness(0, 20, 0, 10)
            };
            MainContent.Children.Add(separator);

            scrollContent.Children.Add(MainContent);
            MainFrame.Content = new ScrollView { Content = scrollContent };
            root.Children.Add(MainFrame);

            // Success icon
            var iconCircle = new BoxView
            {
                Color = Color.White,
                CornerRadius = new CornerRadius(36.5)
            };
            Place(iconCircle, new Rectangle(0.5, 80, 73, 73), AbsoluteLayoutFlags.XProportional);
            root.Children.Add(iconCircle);

            MainImageTransaction = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png")
            };
            Place(MainImageTransaction, new Rectangle(0.5, 87, 60, 60), AbsoluteLayoutFlags.XProportional);
            root.Children.Add(MainImageTransaction);

            // Actions
            MainAction = new AbsoluteLayout();
            Place(MainAction, new Rectangle(0, 1, 1, 184), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            var actionStack = new StackLayout { Spacing = 0 };
            Place(actionStack, new Rectangle(0, 46, 1, 64), AbsoluteLayoutFlags.WidthProportional);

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

            SaveActionImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.Transfer.result_save.png"),
                AutomationId = "imgSave_debenture"
            };
            Place(SaveActionImage, new Rectangle(0.5, 0, 40, 40), AbsoluteLayoutFlags.XProportional);
            var saveTap = new TapGestureRecognizer();
            saveTap.Tapped += SaveActionImage_Tapped;
            SaveActionImage.GestureRecognizers.Add(saveTap);
            SaveAction.Children.Add(SaveActionImage);

            var saveLabel = new Label();
            Place(saveLabel, new Rectangle(0.5, 48, 1.2, 40), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            saveLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            saveLabel.HorizontalTextAlignment = TextAlignment.Center;
            saveLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            saveLabel.SetBinding(Label.TextProperty, "SaveActionText");
            saveLabel.AutomationId = "lblSave_debenture";
            SaveAction.Children.Add(saveLabel);

            actionRow.Children.Add(SaveAction);
            actionStack.Children.Add(actionRow);
            MainAction.Children.Add(actionStack);
            root.Children.Add(MainAction);

            DoneButton = new Button();
            Place(DoneButton, new Rectangle(0, 1, 1, 54), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Text = Translate("FSSResources", "done");
            DoneButton.IsEnabled = false;
            DoneButton.Clicked += DoneButton_Clicked;
            DoneButton.AutomationId = "btnDone_debenture";
            root.Children.Add(DoneButton);

            Content = root;
        }

        /// <summary>
        /// A 20-unit frame with CornerRadius 10 and clipping trims the icon to a circle.
        /// </summary>
        private static Frame CreateIconFrame(Image icon)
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
                Content = icon
            };
        }

        /// <summary>
        /// Proportional flags make the matching values fractions of the layout. For example, (0, 0,
        /// 1, -1) with WidthProportional means full width, and -1 is AbsoluteLayout's auto-size
        /// value for height.
        /// </summary>
        private static void Place(View view, Rectangle bounds, AbsoluteLayoutFlags flags)
        {
            AbsoluteLayout.SetLayoutBounds(view, bounds);
            AbsoluteLayout.SetLayoutFlags(view, flags);
        }

        private static T StaticResource<T>(string key)
        {
            // Throws if the key is missing from application resources or the value is not a T.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string className, string key)
        {
            var extension = new TranslateExtension { ClassName = className, Text = key };
            // Passing null as the service provider works only while these extensions do not read
            // it.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }
        #endregion

        #region Override Method

        #endregion

        #endregion
    }
}
