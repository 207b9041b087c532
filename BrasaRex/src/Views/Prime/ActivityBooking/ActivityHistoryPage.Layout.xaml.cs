/*
 * Builds the activity booking detail page entirely in code, with no XAML loading. Background,
 * shadow and footer images stack in an AbsoluteLayout, under a content grid that holds a
 * translated title and a white frame, with a Done button pinned to the bottom. The frame scrolls
 * three detail grids that share a 4:6 caption/value column split: booking facts, offline
 * participants and code, and online detail. Value labels bind to the page's BindingContext, so
 * their text appears only once a context with those properties is set. Text and images come from
 * markup extensions resolved directly by the static helpers.
 */
using BrasaRex.Custom;
using BrasaRex.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityHistoryPage : ContentPage
    {
        /// <summary>
        /// These fields are set only in InitializeComponent and are null before it runs.
        /// </summary>
        private BrasaRex.Views.Custom.CustomFrame MainFrame;
        /// <summary>
        /// MainGrid holds four Auto rows of caption/value pairs, with 20 of spacing between rows.
        /// </summary>
        private Grid MainGrid;
        private Label lblLocation;
        private Label lblLocationDetail;
        /// <summary>
        /// OfflineGrid and OnlineGrid follow MainGrid in the same vertical stack, so both show one
        /// under the other.
        /// </summary>
        private Grid OfflineGrid;
        /// <summary>
        /// QRCodeImg is created with no Source, so it shows nothing at a fixed 120 by 120 until a
        /// source is assigned.
        /// </summary>
        private Image QRCodeImg;
        private Grid OnlineGrid;
        private StackLayout DetailStack;
        /// <summary>
        /// The web view fills DetailStack but is given no source or HTML here.
        /// </summary>
        private BrasaRex.Views.Prime.Custom.PrimeCustomWebView SeminarDetailWebView;
        private Button DoneButton;

        public ActivityHistoryPage()
        {
            // This calls the code-built layout method below, which replaces generated XAML
            // loading.
            InitializeComponent();
        }

        #region Layout

        /// <summary>
        /// Build the page layout
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new AbsoluteLayout();

            // Background
            var backgroundImage = new Image { Aspect = Aspect.AspectFill };
            backgroundImage.Source = GetImageResource("BrasaRex.Images.Common.bg_vertical_ce.jpg");
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.SizeProportional);
            rootLayout.Children.Add(backgroundImage);

            var shadowImage = new Image { Margin = new Thickness(0, 57, 0, 100) };
            AbsoluteLayout.SetLayoutBounds(shadowImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(shadowImage, AbsoluteLayoutFlags.SizeProportional);
            shadowImage.Source = GetImageResource("BrasaRex.Images.Transfer.result_shadow.png");
            shadowImage.Aspect = Aspect.Fill;
            rootLayout.Children.Add(shadowImage);

            var footerImage = new Image
            {
                Margin = new Thickness(12, 0, 12, 0),
                TranslationY = -120,
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutBounds(footerImage, new Rectangle(0, 1, 1, 67));
            AbsoluteLayout.SetLayoutFlags(footerImage, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            footerImage.Source = GetImageResource("BrasaRex.Images.Transfer.result_footer.png");
            rootLayout.Children.Add(footerImage);

            // Content grid
            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            AbsoluteLayout.SetLayoutBounds(contentGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentGrid, AbsoluteLayoutFlags.All);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var titleLabel = new Label
            {
                HeightRequest = 64,
                Text = Translate("activity_booking_detail"),
                Margin = new Thickness(20, 65, 0, 0)
            };
            Grid.SetColumn(titleLabel, 0);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteBackgroundColor");
            contentGrid.Children.Add(titleLabel);

            MainFrame = new BrasaRex.Views.Custom.CustomFrame();
            Grid.SetColumn(MainFrame, 0);
            Grid.SetRow(MainFrame, 1);
            AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);
            MainFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteBackgroundColor");
            MainFrame.Padding = new Thickness(0);
            MainFrame.HasShadow = false;
            MainFrame.Margin = new Thickness(12, 0, 12, 133);
            MainFrame.CornerRadius = 4;

            var scrollView = new ScrollView();
            var detailLayout = new StackLayout { Spacing = 0 };

            // Booking information
            MainGrid = new Grid { RowSpacing = 20, Margin = new Thickness(30, 30, 25, 0) };
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            MainGrid.Children.Add(CreateCaptionLabel("activity_topic", 0, LayoutOptions.Start));

            var topicLabel = CreateValueLabel("Topic", 0);
            topicLabel.LineBreakMode = LineBreakMode.WordWrap;
            topicLabel.Margin = new Thickness(0, -5, 0, 0);
            MainGrid.Children.Add(topicLabel);

            MainGrid.Children.Add(CreateCaptionLabel("activity_speaker", 1, LayoutOptions.Start));

            var speakerLabel = CreateValueLabel("SpeakerName", 1);
            speakerLabel.LineBreakMode = LineBreakMode.TailTruncation;
            speakerLabel.Margin = new Thickness(0, -5, 0, 0);
            MainGrid.Children.Add(speakerLabel);

            MainGrid.Children.Add(CreateCaptionLabel("date_time", 2, LayoutOptions.Start));

            var dateTimeLabel = CreateValueLabel("DateTime", 2);
            dateTimeLabel.LineBreakMode = LineBreakMode.WordWrap;
            dateTimeLabel.Margin = new Thickness(0, -5, 0, 0);
            MainGrid.Children.Add(dateTimeLabel);

            MainGrid.Children.Add(CreateCaptionLabel("activity_location", 3, LayoutOptions.Start));

            var locationLayout = new StackLayout();
            Grid.SetRow(locationLayout, 3);
            Grid.SetColumn(locationLayout, 1);

            lblLocation = new Label { LineBreakMode = LineBreakMode.WordWrap };
            lblLocation.SetBinding(Label.TextProperty, new Binding("SeminarLocation"));
            lblLocation.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-RoboSubBodyMedium");
            lblLocation.Margin = new Thickness(0, -5, 0, 0);
            lblLocation.SetDynamicResource(Label.TextColorProperty, "BlackColor");
            locationLayout.Children.Add(lblLocation);

            lblLocationDetail = new Label { LineBreakMode = LineBreakMode.WordWrap };
            lblLocationDetail.SetBinding(Label.TextProperty, new Binding("SeminarLocationDetail"));
            lblLocationDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            lblLocationDetail.Margin = new Thickness(0, -7, 0, 0);
            lblLocationDetail.SetDynamicResource(Label.TextColorProperty, "MaroonColor");
            locationLayout.Children.Add(lblLocationDetail);

            MainGrid.Children.Add(locationLayout);
            detailLayout.Children.Add(MainGrid);

            // Offline activity information
            OfflineGrid = new Grid { RowSpacing = 20, Margin = new Thickness(30, 20, 25, 0) };
            OfflineGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            OfflineGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            OfflineGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            OfflineGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            OfflineGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            OfflineGrid.Children.Add(CreateCaptionLabel("activity_participants", 0, LayoutOptions.Center));

            var participantsLabel = CreateValueLabel("NumOfBook", 0);
            OfflineGrid.Children.Add(participantsLabel);

            OfflineGrid.Children.Add(CreateCaptionLabel("activity_code", 1, LayoutOptions.Start));

            var codeLayout = new StackLayout();
            Grid.SetRow(codeLayout, 1);
            Grid.SetColumn(codeLayout, 1);

            var codeLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(0, -5, 0, 0)
            };
            codeLabel.SetBinding(Label.TextProperty, new Binding("CouponCode"));
            codeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-RoboSubBodyMedium");
            codeLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
            codeLayout.Children.Add(codeLabel);

            QRCodeImg = new Image
            {
                Margin = new Thickness(-10, -10, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 120,
                WidthRequest = 120
            };
            codeLayout.Children.Add(QRCodeImg);

            OfflineGrid.Children.Add(codeLayout);
            detailLayout.Children.Add(OfflineGrid);

            // Online activity information
            OnlineGrid = new Grid
            {
                RowSpacing = 20,
                Margin = new Thickness(30, 20, 25, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            OnlineGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            OnlineGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });

            OnlineGrid.Children.Add(CreateCaptionLabel("activity_detail", 0, LayoutOptions.Start));

            DetailStack = new StackLayout();
            Grid.SetRow(DetailStack, 0);
            Grid.SetColumn(DetailStack, 1);

            SeminarDetailWebView = new BrasaRex.Views.Prime.Custom.PrimeCustomWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            DetailStack.Children.Add(SeminarDetailWebView);

            OnlineGrid.Children.Add(DetailStack);
            detailLayout.Children.Add(OnlineGrid);

            scrollView.Content = detailLayout;
            MainFrame.Content = scrollView;
            contentGrid.Children.Add(MainFrame);
            rootLayout.Children.Add(contentGrid);

            // Done button
            DoneButton = new Button();
            AbsoluteLayout.SetLayoutBounds(DoneButton, new Rectangle(0, 1, 1, 54));
            AbsoluteLayout.SetLayoutFlags(DoneButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Text = Translate("done");
            DoneButton.Clicked += OnDoneClicked;
            rootLayout.Children.Add(DoneButton);

            Content = rootLayout;
        }

        /// <summary>
        /// Create a caption label in the first column of a detail grid
        /// </summary>
        /// <param name="textKey"></param>
        /// <param name="row"></param>
        /// <param name="verticalOptions"></param>
        /// <returns></returns>
        private static Label CreateCaptionLabel(string textKey, int row, LayoutOptions verticalOptions)
        {
            // Captions always go in column 0, the 4-star column, beside values in the 6-star
            // column 1.
            var label = new Label { Text = Translate(textKey) };
            // Each caption lands in column 0, so a caller's row must match the row of its value
            // label.
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            // Center suits the single-line participants value, while Start keeps other captions
            // level with the first line of a value that may wrap.
            label.VerticalOptions = verticalOptions;
            label.SetDynamicResource(Label.TextColorProperty, "WarmGrayColor");
            return label;
        }

        /// <summary>
        /// Create a bound value label in the second column of a detail grid
        /// </summary>
        /// <param name="bindingPath"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private static Label CreateValueLabel(string bindingPath, int row)
        {
            // No LineBreakMode or margin is set here, so callers set them afterwards, as topic
            // (wrap) and speaker (truncate) do with a -5 top margin.
            var label = new Label();
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            // The path resolves against the page's BindingContext, so the label stays empty until
            // a context with that property is assigned.
            label.SetBinding(Label.TextProperty, new Binding(bindingPath));
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-RoboSubBodyMedium");
            label.SetDynamicResource(Label.TextColorProperty, "BlackColor");
            return label;
        }

        /// <summary>
        /// Get a localized text from the prime resources
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string Translate(string key)
        {
            // The extension is called directly with no service provider instead of through XAML,
            // and its result is cast to string.
            var extension = new TranslateExtension { ClassName = "PrimeResources", Text = key };
            // A non-string result from ProvideValue would make this cast throw
            // InvalidCastException.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Get an image embedded as a resource
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <returns></returns>
        private static ImageSource GetImageResource(string resourcePath)
        {
            // The extension is resolved directly, the same way Translate does it.
            var extension = new ImageResourceExtension { Source = resourcePath };
            // A result that is not an ImageSource would make this cast throw InvalidCastException.
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        #endregion

    }
}
