/*
 * Builds the login page's visual tree in code and wires each tappable view to its click handler
 * through tap gestures. Text, embedded images and colours come from small helpers that call markup
 * extensions or read application resources directly. The page is its own binding context, so its
 * IsAdsLoading property drives the ads spinner. The main scroll view's 52-unit bottom margin
 * matches the 52-unit icon bar pinned to the bottom, so the scrolling content ends above that bar.
 */
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Services.Converter;
using BrasaRex.Services.Design;
using BrasaRex.Services.Helpers;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.KSE;
using NotConverter = BrasaRex.Services.Converter.NotConverter;

namespace BrasaRex.Views.Login
{
    public partial class LoginPage : ContentPage
    {
        private LoginPage _page;
        /// <summary>
        /// These fields stay null until InitializeComponent has run, so any code that reads them
        /// must run after it.
        /// </summary>
        private Image LocalBackgroundImage, ServerBackgroundImage, LanguageButton, HelpsButton;
        private ScrollView MainScrollView, AdsView;
        private AbsoluteLayout MainAbsoluteLayout, HeaderPartLogo, HeaderPart, GhostHiddenMenu;
        private Label VersionLabel, NewRegisterButtonLabel, OrLabel, NewSignInButtonLabel, RequestAndLoginTempPasswordLabelButton;
        private Label WhiteContactButtonLabel, WhiteLocationButtonLabel, WhitePrivilegesButtonLabel, WhiteFxRatesButtonLabel;
        private CustomLabel WelcomeLabel1, WelcomeLabel2;
        /// <summary>
        /// The 130 + star + 130 columns inside a 300-wide grid leave 40 units for the "or" label,
        /// and the second row spans all three columns.
        /// </summary>
        private Grid ButtonsRow, WhiteIconGrid;
        private CustomFrame NewRegisterButtonFrame, LoginFrame;
        /// <summary>
        /// It has no children after InitializeComponent and sits inside AdsView, so anything added
        /// to it scrolls horizontally within the 230-high strip.
        /// </summary>
        private StackLayout AdsLayout;

        /// <summary>
        /// Builds the page in code. Children of an AbsoluteLayout draw in add order, so the server
        /// background covers the local one once loaded, and GhostHiddenMenu, added after the
        /// content, catches logo taps above it.
        /// </summary>
        private void InitializeComponent()
        {
            _page = this;
            BackgroundColor = Color.Black;
            Resources = new ResourceDictionary();
            Resources.Add("not", new NotConverter());
            BindingContext = this;

            var root = new AbsoluteLayout();

            LocalBackgroundImage = new Image
            {
                Source = "bg_login.jpg",
                Aspect = Aspect.AspectFill
            };
            AbsoluteLayout.SetLayoutBounds(LocalBackgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LocalBackgroundImage, AbsoluteLayoutFlags.All);
            root.Children.Add(LocalBackgroundImage);

            ServerBackgroundImage = new Image
            {
                Aspect = Aspect.AspectFill
            };
            AbsoluteLayout.SetLayoutBounds(ServerBackgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ServerBackgroundImage, AbsoluteLayoutFlags.All);
            root.Children.Add(ServerBackgroundImage);

            MainScrollView = new ScrollView
            {
                Margin = new Thickness(0, 0, 0, 52),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(MainScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainScrollView, AbsoluteLayoutFlags.All);

            MainAbsoluteLayout = new AbsoluteLayout();

            HeaderPartLogo = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(HeaderPartLogo, new Rectangle(0.5, 0, 300, 149));
            AbsoluteLayout.SetLayoutFlags(HeaderPartLogo, AbsoluteLayoutFlags.XProportional);

            var logoImage = new Image
            {
                Source = LoadResourceImage("BrasaRex.Images.Login.logo_vertical.png"),
                Aspect = Aspect.Fill,
                AutomationId = "imgIcon"
            };
            AbsoluteLayout.SetLayoutBounds(logoImage, new Rectangle(0, 0, 70, 108));
            AbsoluteLayout.SetLayoutFlags(logoImage, AbsoluteLayoutFlags.None);
            AddTapGesture(logoImage, HiddenMenu_Clicked);
            HeaderPartLogo.Children.Add(logoImage);
            MainAbsoluteLayout.Children.Add(HeaderPartLogo);

            var contentLayout = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, -1));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.WidthProportional);

            HeaderPart = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 149,
                WidthRequest = 300
            };

            LanguageButton = new Image
            {
                Source = LoadResourceImage("BrasaRex.Images.Login.language_en.png"),
                Aspect = Aspect.Fill,
                AutomationId = "ddlChangeLang"
            };
            AbsoluteLayout.SetLayoutBounds(LanguageButton, new Rectangle(1, 40, 47, 23));
            AbsoluteLayout.SetLayoutFlags(LanguageButton, AbsoluteLayoutFlags.XProportional);
            AddTapGesture(LanguageButton, LanguageButton_Clicked);
            HeaderPart.Children.Add(LanguageButton);

            HelpsButton = new Image
            {
                Source = LoadResourceImage("BrasaRex.Images.Login.help_yellow.png"),
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutBounds(HelpsButton, new Rectangle(0.75, 40, 23, 23));
            AbsoluteLayout.SetLayoutFlags(HelpsButton, AbsoluteLayoutFlags.XProportional);
            AddTapGesture(HelpsButton, HelpsButton_Clicked);
            HeaderPart.Children.Add(HelpsButton);

            VersionLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(VersionLabel, new Rectangle(1, 66, 1, 20));
            AbsoluteLayout.SetLayoutFlags(VersionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            VersionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            HeaderPart.Children.Add(VersionLabel);
            contentLayout.Children.Add(HeaderPart);

            WelcomeLabel1 = new CustomLabel
            {
                TextColor = Color.White,
                IsEllipsize = true,
                Text = TranslateLoginText("login_label_welcome1"),
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(0, 20, 0, 8)
            };
            WelcomeLabel1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main");
            contentLayout.Children.Add(WelcomeLabel1);

            WelcomeLabel2 = new CustomLabel
            {
                TextColor = Color.White,
                IsEllipsize = true,
                Text = TranslateLoginText("login_label_welcome2"),
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(0, -30, 0, 20)
            };
            WelcomeLabel2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main");
            contentLayout.Children.Add(WelcomeLabel2);

            ButtonsRow = new Grid
            {
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center
            };
            ButtonsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
            ButtonsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ButtonsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
            ButtonsRow.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            ButtonsRow.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            NewRegisterButtonFrame = new CustomFrame
            {
                Padding = new Thickness(0),
                BackgroundColor = GetStaticColor("SunflowerYellowColor"),
                HasShadow = false,
                AutomationId = "btnRegister"
            };
            Grid.SetColumn(NewRegisterButtonFrame, 0);
            NewRegisterButtonFrame.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            AddTapGesture(NewRegisterButtonFrame, RegisterButton_Clicked);

            NewRegisterButtonLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = TranslateLoginText("login_newbutton_register")
            };
            NewRegisterButtonLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            NewRegisterButtonFrame.Content = NewRegisterButtonLabel;
            ButtonsRow.Children.Add(NewRegisterButtonFrame);

            OrLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                Text = TranslateLoginText("login_newbutton_or")
            };
            Grid.SetColumn(OrLabel, 1);
            OrLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            ButtonsRow.Children.Add(OrLabel);

            LoginFrame = new CustomFrame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HasShadow = false,
                OutlineColor = GetStaticColor("SunflowerYellowColor"),
                AutomationId = "btnLogin"
            };
            LoginFrame.OutlineWidth = 2;
            Grid.SetColumn(LoginFrame, 2);
            LoginFrame.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            AddTapGesture(LoginFrame, SignIn_Clicked);

            NewSignInButtonLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = TranslateLoginText("login_newbutton_signin")
            };
            NewSignInButtonLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            LoginFrame.Content = NewSignInButtonLabel;
            ButtonsRow.Children.Add(LoginFrame);

            RequestAndLoginTempPasswordLabelButton = new Label
            {
                Text = TranslateLoginText("lbl_login_button_request_and_login_temp_password"),
                TextColor = GetStaticColor("YellowColor"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                AutomationId = "btnTempPwd"
            };
            RequestAndLoginTempPasswordLabelButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            Grid.SetColumn(RequestAndLoginTempPasswordLabelButton, 0);
            Grid.SetRow(RequestAndLoginTempPasswordLabelButton, 1);
            Grid.SetColumnSpan(RequestAndLoginTempPasswordLabelButton, 3);
            AddTapGesture(RequestAndLoginTempPasswordLabelButton, RequestAndLoginTempPasswordLabelButton_Clicked);
            ButtonsRow.Children.Add(RequestAndLoginTempPasswordLabelButton);
            contentLayout.Children.Add(ButtonsRow);

            contentLayout.Children.Add(new BoxView
            {
                Color = Color.Transparent,
                HeightRequest = 90
            });
            MainAbsoluteLayout.Children.Add(contentLayout);

            AdsView = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(AdsView, new Rectangle(0, 1, 1, 230));
            AbsoluteLayout.SetLayoutFlags(AdsView, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            AdsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 20),
                Spacing = 10
            };
            AdsView.Content = AdsLayout;
            MainAbsoluteLayout.Children.Add(AdsView);

            var adsLoadingLayout = new AbsoluteLayout { InputTransparent = true };
            AbsoluteLayout.SetLayoutBounds(adsLoadingLayout, new Rectangle(0, 1, 1, 230));
            AbsoluteLayout.SetLayoutFlags(adsLoadingLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            var adsLoadingIndicator = new ActivityIndicator
            {
                Color = GetStaticColor("SunflowerYellowColor")
            };
            adsLoadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsAdsLoading");
            adsLoadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsAdsLoading");
            AbsoluteLayout.SetLayoutBounds(adsLoadingIndicator, new Rectangle(0.5, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(adsLoadingIndicator, AbsoluteLayoutFlags.PositionProportional);
            adsLoadingLayout.Children.Add(adsLoadingIndicator);
            MainAbsoluteLayout.Children.Add(adsLoadingLayout);

            GhostHiddenMenu = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(GhostHiddenMenu, new Rectangle(0, 0, 70, 108));
            AddTapGesture(GhostHiddenMenu, HiddenMenu_Clicked);
            MainAbsoluteLayout.Children.Add(GhostHiddenMenu);

            MainScrollView.Content = MainAbsoluteLayout;
            root.Children.Add(MainScrollView);

            WhiteIconGrid = new Grid
            {
                BackgroundColor = Color.FromRgb(248, 248, 248),
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            AbsoluteLayout.SetLayoutBounds(WhiteIconGrid, new Rectangle(0, 1, 1, -1));
            AbsoluteLayout.SetLayoutFlags(WhiteIconGrid, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            WhiteIconGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(52) });
            WhiteIconGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            WhiteIconGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            WhiteIconGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            WhiteIconGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            WhiteIconGrid.Children.Add(CreateWhiteIconButton(0, "BrasaRex.Images.Login.icon_contact_black.png", "login_button_contact", ContactButton_Clicked, out var contactLabel));
            WhiteContactButtonLabel = contactLabel;
            WhiteIconGrid.Children.Add(CreateWhiteIconButton(1, "BrasaRex.Images.Login.icon_location_black.png", "login_button_location", LocationButton_Clicked, out var locationLabel));
            WhiteLocationButtonLabel = locationLabel;
            WhiteIconGrid.Children.Add(CreateWhiteIconButton(2, "BrasaRex.Images.Login.icon_privileges_black.png", "login_button_privileges", PrivilegesButton_Clicked, out var privilegesLabel));
            WhitePrivilegesButtonLabel = privilegesLabel;
            WhiteIconGrid.Children.Add(CreateWhiteIconButton(3, "BrasaRex.Images.Login.icon_fxrates_black.png", "login_button_fxrates", FxRatesButton_Clicked, out var fxRatesLabel));
            WhiteFxRatesButtonLabel = fxRatesLabel;
            root.Children.Add(WhiteIconGrid);

            Content = root;
        }

        /// <summary>
        /// The label is returned through out so the caller can keep a reference to it.
        /// </summary>
        private StackLayout CreateWhiteIconButton(int column, string iconSource, string textKey, EventHandler tapped, out Label buttonLabel)
        {
            var button = new StackLayout { Spacing = 2 };
            Grid.SetRow(button, 0);
            // The column index picks one of the icon bar's four star columns, so each button gets
            // a quarter of the width.
            Grid.SetColumn(button, column);
            AddTapGesture(button, tapped);

            button.Children.Add(new Image
            {
                Source = LoadResourceImage(iconSource),
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(0, 8, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            });

            // The out parameter must be assigned before returning, so the label is created here
            // and also added to the button.
            buttonLabel = new Label
            {
                Text = TranslateLoginText(textKey),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetStaticColor("WarmGrayColor"),
                HorizontalOptions = LayoutOptions.Center
            };
            // A dynamic resource reference re-applies the style if the resource changes later.
            buttonLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action2");
            button.Children.Add(buttonLabel);
            return button;
        }

        private static void AddTapGesture(View view, EventHandler tapped)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            // A view can hold several recognizers, so calling this twice on one view fires both
            // handlers.
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// ProvideValue is called with a null service provider, so this holds only while
        /// TranslateExtension never reads the provider.
        /// </summary>
        private static string TranslateLoginText(string key)
        {
            var extension = new TranslateExtension { ClassName = "LoginResources", Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource LoadResourceImage(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            // The result is cast to ImageSource, so a different return type from the extension
            // throws an InvalidCastException here.
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static Color GetStaticColor(string key)
        {
            // Throws if the key is missing from application resources, so those resources must be
            // loaded before this page is built.
            return (Color)Application.Current.Resources[key];
        }
    }
}
