/*
 * Builds the booking-success receipt page in code: background, shadow and footer images are
 * layered in an AbsoluteLayout under a white scrolling frame with the booking details, a success
 * icon on a white circle, and a Done button pinned to the bottom. Captions are translated from
 * PrimeResources once, while detail values bind by property path to the BindingContext.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.ViewModels.PrimeViewModel;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Custom;

namespace BrasaRex.Views.Prime.ActivityBooking
{
	public partial class ActivityBookingSuccessPage : ContentPage
	{
        /// <summary>
        /// These fields are assigned only in InitializeComponent, which the constructor calls
        /// first, so they are null before construction ends.
        /// </summary>
        private CustomFrame MainFrame;
        private Label headerLabel;
        private Grid MainGrid;
        private Label lblLocation;
        private Label lblLocationDetail;
        private Grid OfflineGrid;
        private Image QRCodeImg;
        private Grid OnlineGrid;
        private StackLayout DetailStack;
        private PrimeCustomWebView SeminarDetailWebView;
        private Image MainImageTransaction;
        private Button DoneButton;

		public ActivityBookingSuccessPage ()
		{
			InitializeComponent ();
            // The page supplies its own header and Done button, so the navigation bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Later children draw on top of earlier ones. The footer sits at Y 1 (the bottom) and is
        /// 67 high, lifted 110 by TranslationY to clear the 54-high Done button. The 60-wide icon
        /// at Y 60 sits about centred in the 73-wide circle at Y 53, since 53 + (73 − 60) / 2 =
        /// 59.5.
        /// </summary>
        private void InitializeComponent()
        {
            var background = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ImageResource("BrasaRex.Images.Common.bg_vertical_ce.jpg")
            };
            AbsoluteLayout.SetLayoutBounds(background, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.SizeProportional);

            var shadow = new Image
            {
                Margin = new Thickness(0, 57, 0, 94),
                Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png"),
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutBounds(shadow, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(shadow, AbsoluteLayoutFlags.SizeProportional);

            var footer = new Image
            {
                Margin = new Thickness(12, 0, 12, 0),
                TranslationY = -110,
                Aspect = Aspect.Fill,
                Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png")
            };
            AbsoluteLayout.SetLayoutBounds(footer, new Rectangle(0, 1, 1, 67));
            AbsoluteLayout.SetLayoutFlags(footer, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            headerLabel = new Label
            {
                Text = Translate("activity_booking_success"),
                Margin = new Thickness(0, 50, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main-receipt-title");

            lblLocation = CreateValueLabel("SeminarLocation", LineBreakMode.WordWrap, new Thickness(0, -5, 0, 0));

            lblLocationDetail = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(0, -7, 0, 0)
            };
            lblLocationDetail.SetBinding(Label.TextProperty, "SeminarLocationDetail");
            lblLocationDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            lblLocationDetail.SetDynamicResource(Label.TextColorProperty, "MaroonColor");

            var locationStack = new StackLayout
            {
                Children = { lblLocation, lblLocationDetail }
            };

            MainGrid = new Grid
            {
                RowSpacing = 20,
                Margin = new Thickness(30, 30, 25, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            MainGrid.Children.Add(CreateCaptionLabel("activity_topic", LayoutOptions.Start), 0, 0);
            MainGrid.Children.Add(CreateValueLabel("Topic", LineBreakMode.WordWrap, new Thickness(0, -5, 0, 0)), 1, 0);
            MainGrid.Children.Add(CreateCaptionLabel("activity_speaker", LayoutOptions.Start), 0, 1);
            MainGrid.Children.Add(CreateValueLabel("SpeakerName", LineBreakMode.TailTruncation, new Thickness(0, -5, 0, 0)), 1, 1);
            MainGrid.Children.Add(CreateCaptionLabel("date_time", LayoutOptions.Start), 0, 2);
            MainGrid.Children.Add(CreateValueLabel("DateTime", LineBreakMode.WordWrap, new Thickness(0, -5, 0, 0)), 1, 2);
            MainGrid.Children.Add(CreateCaptionLabel("activity_location", LayoutOptions.Start), 0, 3);
            MainGrid.Children.Add(locationStack, 1, 3);

            QRCodeImg = new Image
            {
                Margin = new Thickness(-10, -10, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 120,
                WidthRequest = 120
            };

            var couponStack = new StackLayout
            {
                Children =
                {
                    CreateValueLabel("CouponCode", LineBreakMode.WordWrap, new Thickness(0, -5, 0, 0)),
                    QRCodeImg
                }
            };

            OfflineGrid = new Grid
            {
                RowSpacing = 20,
                Margin = new Thickness(30, 20, 25, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            OfflineGrid.Children.Add(CreateCaptionLabel("activity_participants", LayoutOptions.Center), 0, 0);
            OfflineGrid.Children.Add(CreateValueLabel("QuotaString", LineBreakMode.WordWrap, new Thickness(0)), 1, 0);
            OfflineGrid.Children.Add(CreateCaptionLabel("activity_code", LayoutOptions.Start), 0, 1);
            OfflineGrid.Children.Add(couponStack, 1, 1);

            SeminarDetailWebView = new PrimeCustomWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            DetailStack = new StackLayout
            {
                Children = { SeminarDetailWebView }
            };

            OnlineGrid = new Grid
            {
                RowSpacing = 20,
                Margin = new Thickness(30, 20, 25, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                }
            };
            OnlineGrid.Children.Add(CreateCaptionLabel("activity_detail", LayoutOptions.Start), 0, 0);
            OnlineGrid.Children.Add(DetailStack, 1, 0);

            var contentStack = new StackLayout
            {
                Spacing = 0,
                Children = { headerLabel, MainGrid, OfflineGrid, OnlineGrid }
            };

            MainFrame = new CustomFrame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                Margin = new Thickness(12, 80, 12, 133),
                CornerRadius = 4f,
                Content = new ScrollView { Content = contentStack }
            };
            MainFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteBackgroundColor");
            AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);

            var circle = new BoxView
            {
                Color = Color.White,
                CornerRadius = new CornerRadius(36.5)
            };
            AbsoluteLayout.SetLayoutBounds(circle, new Rectangle(0.5, 53, 73, 73));
            AbsoluteLayout.SetLayoutFlags(circle, AbsoluteLayoutFlags.XProportional);

            MainImageTransaction = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png")
            };
            AbsoluteLayout.SetLayoutBounds(MainImageTransaction, new Rectangle(0.5, 60, 60, 60));
            AbsoluteLayout.SetLayoutFlags(MainImageTransaction, AbsoluteLayoutFlags.XProportional);

            DoneButton = new Button
            {
                Text = Translate("done")
            };
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Clicked += OnDoneClicked;
            AbsoluteLayout.SetLayoutBounds(DoneButton, new Rectangle(0, 1, 1, 54));
            AbsoluteLayout.SetLayoutFlags(DoneButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            Content = new AbsoluteLayout
            {
                Children = { background, shadow, footer, MainFrame, circle, MainImageTransaction, DoneButton }
            };
        }

        /// <summary>
        /// Caption text is translated once at creation and does not follow later language changes.
        /// </summary>
        private static Label CreateCaptionLabel(string textKey, LayoutOptions verticalOptions)
        {
            var label = new Label
            {
                Text = Translate(textKey),
                VerticalOptions = verticalOptions
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.SetDynamicResource(Label.TextColorProperty, "WarmGrayColor");
            return label;
        }

        /// <summary>
        /// Text comes from a binding, so values appear only once BindingContext is set on this page
        /// or an ancestor.
        /// </summary>
        private static Label CreateValueLabel(string bindingPath, LineBreakMode lineBreakMode, Thickness margin)
        {
            var label = new Label
            {
                LineBreakMode = lineBreakMode,
                Margin = margin
            };
            // A path the context does not have leaves the label empty rather than throwing.
            label.SetBinding(Label.TextProperty, bindingPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-RoboSubBodyMedium");
            label.SetDynamicResource(Label.TextColorProperty, "BlackColor");
            return label;
        }

        private static ImageSource ImageResource(string source)
        {
            // ProvideValue is called with a null service provider, so the extension must not
            // depend on one.
            return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
        }

        private static string Translate(string text)
        {
            // The key is looked up in the PrimeResources class, and the returned string is fixed
            // wherever it is assigned.
            return (string)((IMarkupExtension)new TranslateExtension { ClassName = "PrimeResources", Text = text }).ProvideValue(null);
        }
    }
}
