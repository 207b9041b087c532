/*
 * Builds the e-signature confirmation page in code. The root grid holds a hidden back bar, a
 * status-bar stack, and a scroll view with the title, the QR area, the numbered steps and a phone
 * stack. Taps on the QR image and on the frame above it both call IConfirmGenQRCodeTapped. The
 * service-point icon and label call FindServicePointTapped. All text, images and colours come from
 * the three static helpers at the end.
 */
using BrasaRex.Constants;
using BrasaRex.Custom;
using BrasaRex.Helpers;
using BrasaRex.Modals.eSignature;
using BrasaRex.Modules.eSignature;
using BrasaRex.Services;
using BrasaRex.Services.ApiEntity.DigitalLending.ESignature;
using BrasaRex.Services.ApiEntity.DigitalLending.Web;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature.IConfirm {
    public partial class ESignatureIConfirmPage : ContentPage {
        /// <summary>
        /// Set to this on the first line of InitializeComponent, then used as the binding context.
        /// </summary>
        private ESignatureIConfirmPage _page;
        private CustomFrame FrameDalviroIConfirm;
        /// <summary>
        /// Left empty here. It is kept as a field so the class can add the status bar to it later.
        /// </summary>
        private StackLayout StackStatusBar;
        /// <summary>
        /// Also created empty and kept as a field; it sits between two 30-unit spacers in the
        /// scroll content.
        /// </summary>
        private StackLayout stackPhone;
        /// <summary>
        /// Builds the page in code. The page is its own binding context, so the expiry label's
        /// "QRCodeExpire" binding reads a property of this page. The frame sits over the whole QR
        /// grid, so taps anywhere there run the QR handler.
        /// </summary>
        private void InitializeComponent() {
            _page = this;
            BindingContext = _page;
            BackgroundColor = Color.White;

            var rootGrid = new Grid {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Margin = new Thickness(0d),
                Padding = new Thickness(0d)
            };
            AbsoluteLayout.SetLayoutBounds(rootGrid, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.SizeProportional);
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backNavigationBar = new SyrorelBackNavigationBar {
                IsVisible = false,
                IsEnabled = false
            };
            Grid.SetRow(backNavigationBar, 0);
            rootGrid.Children.Add(backNavigationBar);

            StackStatusBar = new StackLayout {
                Spacing = 0d,
                Margin = new Thickness(0d, 30d, 0d, 0d)
            };
            Grid.SetRow(StackStatusBar, 1);
            rootGrid.Children.Add(StackStatusBar);

            var scrollView = new ScrollView {
                Margin = new Thickness(0d, 10d, 0d, 30d),
                Padding = new Thickness(0d)
            };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);
            scrollView.Scrolled += OnScrolled;

            var contentStack = new StackLayout {
                Margin = new Thickness(20d, 0d, 20d, 0d),
                Padding = new Thickness(0d),
                Spacing = 0d
            };

            var titleLabel = new Label {
                Text = TranslateText("esig_confirm_ndid"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            contentStack.Children.Add(titleLabel);

            var subtitleLabel = new Label {
                Text = TranslateText("esig_iconfirm_subtitle"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            subtitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            contentStack.Children.Add(subtitleLabel);

            contentStack.Children.Add(new BoxView { HeightRequest = 20d });

            var qrCodeLayout = new AbsoluteLayout();

            var qrCodeGrid = new Grid {
                RowSpacing = 30d,
                ColumnSpacing = 10d
            };
            AbsoluteLayout.SetLayoutBounds(qrCodeGrid, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(qrCodeGrid, AbsoluteLayoutFlags.SizeProportional);
            qrCodeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            qrCodeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            qrCodeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            qrCodeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            qrCodeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var bankImage = new Image {
                HorizontalOptions = LayoutOptions.Center,
                Source = ResourceImage("BrasaRex.Images.Bank.bank_025.png"),
                WidthRequest = 20d,
                HeightRequest = 20d,
                Margin = new Thickness(20d, 30d, 0d, 0d)
            };
            Grid.SetRow(bankImage, 0);
            Grid.SetColumn(bankImage, 0);
            qrCodeGrid.Children.Add(bankImage);

            var bankLabel = new Label {
                Text = TranslateText("esig_iconfirm_dalviro"),
                TextColor = ResourceColor("WarmGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(-65d, 30d, 0d, 0d)
            };
            bankLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            Grid.SetRow(bankLabel, 0);
            Grid.SetColumn(bankLabel, 1);
            qrCodeGrid.Children.Add(bankLabel);

            var qrCodeImage = new Image {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = ResourceImage("BrasaRex.Images.DigitalLending.ESignature.iconfirm_qrcode.png"),
                AutomationId = "img_IConfirmGenQRCodeTapped"
            };
            Grid.SetRow(qrCodeImage, 1);
            Grid.SetColumn(qrCodeImage, 0);
            Grid.SetColumnSpan(qrCodeImage, 2);
            var qrCodeImageTap = new TapGestureRecognizer();
            qrCodeImageTap.Tapped += IConfirmGenQRCodeTapped;
            qrCodeImage.GestureRecognizers.Add(qrCodeImageTap);
            qrCodeGrid.Children.Add(qrCodeImage);

            var expireTitleLabel = new Label {
                Text = TranslateText("esig_iconfirm_timetoexpire"),
                TextColor = ResourceColor("WarmGrayColor"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(50d, 0d, 0d, 20d)
            };
            expireTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            Grid.SetRow(expireTitleLabel, 2);
            Grid.SetColumn(expireTitleLabel, 0);
            qrCodeGrid.Children.Add(expireTitleLabel);

            var expireLabel = new Label {
                TextColor = ResourceColor("WarmGrayColor"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0d, 0d, 0d, 20d),
                AutomationId = "lbl_QRCodeExpire"
            };
            expireLabel.SetBinding(Label.TextProperty, "QRCodeExpire");
            expireLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            Grid.SetRow(expireLabel, 2);
            Grid.SetColumn(expireLabel, 1);
            qrCodeGrid.Children.Add(expireLabel);

            qrCodeLayout.Children.Add(qrCodeGrid);

            FrameDalviroIConfirm = new CustomFrame {
                Padding = new Thickness(5d),
                OutlineWidth = 1d,
                OutlineColor = ResourceColor("LineSeparatorColor"),
                HasShadow = false,
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(FrameDalviroIConfirm, new Rectangle(0.5, 0.5, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(FrameDalviroIConfirm, AbsoluteLayoutFlags.All);
            FrameDalviroIConfirm.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            var frameTap = new TapGestureRecognizer();
            frameTap.Tapped += IConfirmGenQRCodeTapped;
            FrameDalviroIConfirm.GestureRecognizers.Add(frameTap);
            qrCodeLayout.Children.Add(FrameDalviroIConfirm);

            contentStack.Children.Add(qrCodeLayout);

            contentStack.Children.Add(new BoxView { HeightRequest = 20d });

            var stepsStack = new StackLayout();
            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });

            var servicePointGrid = new Grid();
            servicePointGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            servicePointGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120d) });
            servicePointGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var searchImage = new Image {
                HorizontalOptions = LayoutOptions.End,
                Source = ResourceImage("BrasaRex.Images.Common.utility_search.png")
            };
            Grid.SetRow(searchImage, 0);
            Grid.SetColumn(searchImage, 0);
            var searchImageTap = new TapGestureRecognizer();
            searchImageTap.Tapped += FindServicePointTapped;
            searchImage.GestureRecognizers.Add(searchImageTap);
            servicePointGrid.Children.Add(searchImage);

            var servicePointLabel = new Label {
                Text = TranslateText("esig_iconfirm_part2"),
                TextColor = ResourceColor("ReddishGrayColor")
            };
            Grid.SetRow(servicePointLabel, 0);
            Grid.SetColumn(servicePointLabel, 1);
            servicePointLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-LabelMainBodyRobo");
            var servicePointLabelTap = new TapGestureRecognizer();
            servicePointLabelTap.Tapped += FindServicePointTapped;
            servicePointLabel.GestureRecognizers.Add(servicePointLabelTap);
            servicePointGrid.Children.Add(servicePointLabel);

            stepsStack.Children.Add(servicePointGrid);
            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });

            var stepsTitleLabel = new Label {
                Text = TranslateText("esig_iconfirm_part3"),
                TextColor = ResourceColor("BlackColor")
            };
            stepsTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            stepsStack.Children.Add(stepsTitleLabel);

            var stepsDescriptionLabel = new Label {
                Text = TranslateText("esig_iconfirm_part4"),
                TextColor = ResourceColor("BlackColor")
            };
            stepsDescriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            stepsStack.Children.Add(stepsDescriptionLabel);

            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });
            stepsStack.Children.Add(new Image {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ResourceImage("BrasaRex.Images.DigitalLending.ESignature.circle_number1.png")
            });
            stepsStack.Children.Add(new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ResourceImage("BrasaRex.Images.DigitalLending.ESignature.iconfirm_step1.png")
            });
            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });

            var stepOneLabel = new Label {
                Text = TranslateText("esig_iconfirm_part5"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("BlackColor")
            };
            stepOneLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            stepsStack.Children.Add(stepOneLabel);

            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });
            stepsStack.Children.Add(new Image {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ResourceImage("BrasaRex.Images.DigitalLending.ESignature.circle_number2.png")
            });
            stepsStack.Children.Add(new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ResourceImage("BrasaRex.Images.DigitalLending.ESignature.iconfirm_step2.png")
            });
            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });

            var stepTwoLabel = new Label {
                Text = TranslateText("esig_iconfirm_part6"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("BlackColor")
            };
            stepTwoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            stepsStack.Children.Add(stepTwoLabel);

            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });
            stepsStack.Children.Add(new Image {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = ResourceImage("BrasaRex.Images.DigitalLending.ESignature.circle_number3.png")
            });
            stepsStack.Children.Add(new Image {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ResourceImage("BrasaRex.Images.DigitalLending.ESignature.iconfirm_step3.png")
            });
            stepsStack.Children.Add(new BoxView { HeightRequest = 20d });

            var stepThreeLabel = new Label {
                Text = TranslateText("esig_iconfirm_part7"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("BlackColor")
            };
            stepThreeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            stepsStack.Children.Add(stepThreeLabel);

            contentStack.Children.Add(stepsStack);

            contentStack.Children.Add(new BoxView { HeightRequest = 30d });

            stackPhone = new StackLayout {
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            contentStack.Children.Add(stackPhone);

            contentStack.Children.Add(new BoxView { HeightRequest = 30d });

            scrollView.Content = contentStack;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// Resolves the key against the "IFinResources" class through the same extension that XAML
        /// would use.
        /// </summary>
        private static string TranslateText(string key) {
            var extension = new TranslateExtension {
                ClassName = "IFinResources",
                Text = key
            };
            // No service provider is passed, so the extension must not need one.
            return (string)extension.ProvideValue(null);
        }

        /// <summary>
        /// Source is a dotted embedded-resource name, for example
        /// "BrasaRex.Images.Common.utility_search.png".
        /// </summary>
        private static ImageSource ResourceImage(string source) {
            var extension = new ImageResourceExtension {
                Source = source
            };
            // Like TranslateText, this passes no service provider.
            return (ImageSource)extension.ProvideValue(null);
        }

        private static Color ResourceColor(string key) {
            // Throws if the key is missing from the application resources or the value is not a
            // Color.
            return (Color)Application.Current.Resources[key];
        }
    }
}
