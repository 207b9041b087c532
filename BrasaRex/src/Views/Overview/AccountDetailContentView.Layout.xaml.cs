/*
 * Builds the account detail view in code as layered AbsoluteLayout children: a blurred, darkened
 * background band, a scrolling stack with the header, quick-action space and filter bar, a sticky
 * header that starts hidden, and a back bar drawn on top. Both headers bind Account on this view,
 * and MainScrollView_Scrolled reacts to scrolling.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.ViewModel;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transaction;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailContentView : ContentView
    {
        /// <summary>
        /// True only between starting the fade-in and starting the fade-out, so each animation is
        /// started once per crossing of the 48 threshold rather than on every scroll event.
        /// </summary>
        bool IsStickHeaderVisibile = false;

        /// <summary>
        /// Always set to this in InitializeComponent, so the public constructor must call that
        /// before touching the binding context.
        /// </summary>
        AccountDetailContentView _page;
        AbsoluteLayout BackgroundView;
        AndroidBlurImage BackgroundDefaultImageView;
        AndroidBlurImage BackgroundImageView;
        ScrollView MainScrollView;
        StackLayout MainStackLayout;
        AbsoluteLayout HeaderLayout;
        AccountDetailHeader AccountDetailHeader;
        AbsoluteLayout QuickActionBarLayout;
        Grid FilterBar;
        Label FilterTitle;
        Label FilterButton;
        AbsoluteLayout RequestStatementLayout;
        Button btnRequestStatement;
        Label lblRequestStatement;
        Label FilterSubtitle;
        Label FilterDescription;
        /// <summary>
        /// The sticky header is 127 tall, and its background (y -93) and header (y -29) are both
        /// shifted up by 93 from their main positions (0 and 64), so it shows the bottom 127 of the
        /// same 220-high header.
        /// </summary>
        AbsoluteLayout StickyHeader;
        AbsoluteLayout StickyBackgroundView;
        AndroidBlurImage StickyBackgroundDefaultImage;
        AndroidBlurImage StickyBackgroundImage;
        AccountDetailHeader StickyAccountDetailHeader;

        private void InitializeComponent()
        {
            _page = this;
            BackgroundColor = Color.White;

            var rootLayout = new AbsoluteLayout { BackgroundColor = Color.White };

            // Header background
            BackgroundView = new AbsoluteLayout
            {
                IsClippedToBounds = true,
                BackgroundColor = Color.Black
            };
            BackgroundDefaultImageView = new AndroidBlurImage { Aspect = Aspect.AspectFill };
            BackgroundView.Children.Add(BackgroundDefaultImageView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            BackgroundImageView = new AndroidBlurImage { Aspect = Aspect.AspectFill };
            BackgroundView.Children.Add(BackgroundImageView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            BackgroundView.Children.Add(new BlurView(), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            BackgroundView.Children.Add(new BoxView { Color = Color.FromRgba(0, 0, 0, 79) }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            rootLayout.Children.Add(BackgroundView, new Rectangle(0, 0, 1, 220), AbsoluteLayoutFlags.WidthProportional);

            // Scrollable content
            MainScrollView = new ScrollView();
            MainScrollView.Scrolled += MainScrollView_Scrolled;

            MainStackLayout = new StackLayout { Spacing = 0 };

            HeaderLayout = new AbsoluteLayout
            {
                HeightRequest = Device.RuntimePlatform == Device.iOS ? 220d : Device.RuntimePlatform == Device.Android ? 200d : 0d
            };
            AccountDetailHeader = new AccountDetailHeader { BindingContext = this };
            AccountDetailHeader.SetBinding(AccountDetailHeader.AccountProperty, new Binding("Account"));
            HeaderLayout.Children.Add(AccountDetailHeader, new Rectangle(0, 64, 1, 156), AbsoluteLayoutFlags.WidthProportional);
            MainStackLayout.Children.Add(HeaderLayout);

            QuickActionBarLayout = new AbsoluteLayout { HeightRequest = 52 };
            MainStackLayout.Children.Add(QuickActionBarLayout);

            FilterBar = new Grid
            {
                Padding = new Thickness(20, 20, 20, 0),
                RowSpacing = 0
            };
            FilterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            FilterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            FilterBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FilterBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FilterBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            FilterTitle = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = (string)new TranslateExtension { ClassName = "OverviewResources", Text = "detail_label_recent_transaction" }.ProvideValue(null),
                AutomationId = "lblFilterTitle"
            };
            FilterTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            Grid.SetRow(FilterTitle, 0);
            Grid.SetColumn(FilterTitle, 0);
            FilterBar.Children.Add(FilterTitle);

            FilterButton = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = (string)new TranslateExtension { ClassName = "OverviewResources", Text = "detail_button_filter" }.ProvideValue(null)
            };
            FilterButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += FilterButton_Clicked;
            FilterButton.GestureRecognizers.Add(filterTap);
            Grid.SetRow(FilterButton, 0);
            Grid.SetColumn(FilterButton, 1);
            FilterBar.Children.Add(FilterButton);

            RequestStatementLayout = new AbsoluteLayout { IsVisible = false };
            btnRequestStatement = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowTwoColor"],
                BorderRadius = 12
            };
            btnRequestStatement.Clicked += RequestStatementButton_Clicked;
            RequestStatementLayout.Children.Add(btnRequestStatement, new Rectangle(0.5, 0.5, 1, 20), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            lblRequestStatement = new Label
            {
                Text = (string)new TranslateExtension { ClassName = "StatementResources", Text = "request_statement_button" }.ProvideValue(null),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                InputTransparent = true,
                AutomationId = "btnRequestStatement"
            };
            lblRequestStatement.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            RequestStatementLayout.Children.Add(lblRequestStatement, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
            Grid.SetRow(RequestStatementLayout, 0);
            Grid.SetColumn(RequestStatementLayout, 1);
            FilterBar.Children.Add(RequestStatementLayout);

            FilterSubtitle = new Label
            {
                HeightRequest = 16,
                TextColor = (Color)Application.Current.Resources["PinkishGrayColor"],
                IsVisible = false
            };
            FilterSubtitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Grid.SetRow(FilterSubtitle, 1);
            Grid.SetColumn(FilterSubtitle, 0);
            Grid.SetColumnSpan(FilterSubtitle, 2);
            FilterBar.Children.Add(FilterSubtitle);

            FilterDescription = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(0, 13, 0, 10),
                IsVisible = false
            };
            FilterDescription.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Grid.SetRow(FilterDescription, 2);
            Grid.SetColumn(FilterDescription, 0);
            Grid.SetColumnSpan(FilterDescription, 2);
            FilterBar.Children.Add(FilterDescription);

            MainStackLayout.Children.Add(FilterBar);
            MainScrollView.Content = MainStackLayout;
            rootLayout.Children.Add(MainScrollView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // Sticky header shown while scrolling
            StickyHeader = new AbsoluteLayout
            {
                IsClippedToBounds = true,
                IsVisible = false
            };
            StickyBackgroundView = new AbsoluteLayout { BackgroundColor = Color.Black };
            StickyBackgroundDefaultImage = new AndroidBlurImage { Aspect = Aspect.AspectFill };
            StickyBackgroundView.Children.Add(StickyBackgroundDefaultImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            StickyBackgroundImage = new AndroidBlurImage { Aspect = Aspect.AspectFill };
            StickyBackgroundView.Children.Add(StickyBackgroundImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            StickyBackgroundView.Children.Add(new BlurView(), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            StickyBackgroundView.Children.Add(new BoxView { Color = Color.FromRgba(0, 0, 0, 79) }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            StickyHeader.Children.Add(StickyBackgroundView, new Rectangle(0, -93, 1, 220), AbsoluteLayoutFlags.WidthProportional);

            StickyAccountDetailHeader = new AccountDetailHeader { BindingContext = this };
            StickyAccountDetailHeader.SetBinding(AccountDetailHeader.AccountProperty, new Binding("Account"));
            StickyHeader.Children.Add(StickyAccountDetailHeader, new Rectangle(0, -29, 1, 156), AbsoluteLayoutFlags.WidthProportional);
            rootLayout.Children.Add(StickyHeader, new Rectangle(0, 0, 1, 127), AbsoluteLayoutFlags.WidthProportional);

            // Back button bar
            var backBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                TranslationY = Device.RuntimePlatform == Device.iOS ? 30d : 0d
            };
            var backButtonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += BackButtonTapped;
            backButtonLayout.GestureRecognizers.Add(backTap);
            var backImage = new Image
            {
                Source = (ImageSource)new ImageResourceExtension { Source = "BrasaRex.Images.Common.utility_back_white.png" }.ProvideValue(null),
                Aspect = Aspect.AspectFill,
                WidthRequest = 27,
                HeightRequest = 27,
                Margin = new Thickness(12, 8, 5, 9),
                AutomationId = "btnBack"
            };
            backButtonLayout.Children.Add(backImage);
            backBar.Children.Add(backButtonLayout);
            rootLayout.Children.Add(backBar, new Rectangle(0, 0, 1, 44), AbsoluteLayoutFlags.WidthProportional);

            Content = rootLayout;
        }
    }
}
