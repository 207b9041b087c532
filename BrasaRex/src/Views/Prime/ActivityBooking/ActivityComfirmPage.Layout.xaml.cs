/*
 * Builds the activity-booking confirmation page in code: a full-size grid holds a back navigation
 * bar, a title, a scrolling detail area and a Confirm button wired to OnConfirmClicked. The detail
 * grid pairs an icon in column 0 with a stack in column 1 for the topic, up to three speakers, the
 * date and time, the location and the participant count. Captions are translated once from
 * PrimeResources. Values and details bind by property path, so the page shows them only after a
 * BindingContext is set. The labels and speaker stacks kept as fields are assigned once, by
 * InitializeComponent.
 */
using System;
using Newtonsoft.Json.Linq;

using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    public partial class ActivityComfirmPage : ContentPage
    {
        /// <summary>
        /// Null until the constructor's InitializeComponent call assigns them.
        /// </summary>
        private Label lblSpeakerName1;
        private Label lblSpeakerDescription1;
        /// <summary>
        /// Each extra speaker's name and description share one stack so the pair can be handled as
        /// a single element.
        /// </summary>
        private StackLayout Speaker2;
        private Label lblSpeakerName2;
        private Label lblSpeakerDescription2;
        private StackLayout Speaker3;
        private Label lblSpeakerName3;
        private Label lblSpeakerDescription3;
        private Label lblLocation;
        private Label lblLocationDetail;
        private Button ConfirmButton;

        public ActivityComfirmPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// mainGrid rows are Auto, Auto, Star, Auto: the scroll view in the Star row takes the
        /// leftover height, so the button in row 3 stays at the bottom however long the details
        /// are. Bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the grid fill the root.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteBackgroundColor");
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var navigationBar = new SyrorelBackNavigationBar
            {
                Margin = new Thickness(0, 5, 0, 0)
            };
            Grid.SetRow(navigationBar, 0);
            mainGrid.Children.Add(navigationBar);

            var titleLabel = new Label
            {
                HeightRequest = 64,
                Text = Translate("activity_confirm"),
                Margin = new Thickness(20, 5, 0, 0)
            };
            Grid.SetRow(titleLabel, 1);
            titleLabel.SetDynamicResource(Label.TextColorProperty, "LANBELIARedeemGrey");
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            mainGrid.Children.Add(titleLabel);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 2);

            var detailGrid = new Grid
            {
                RowSpacing = 20,
                Margin = new Thickness(25, 10, 25, 0)
            };
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Topic
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_circle_topic.png", 0));
            var topicStack = CreateRowStack(0);
            var topicCaption = CreateCaption("activity_topic");
            topicCaption.Margin = new Thickness(0, 0, 0, 0);
            topicStack.Children.Add(topicCaption);
            topicStack.Children.Add(CreateValueLabel("Topic"));
            detailGrid.Children.Add(topicStack);

            // Speakers
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_circle_speaker.png", 1));
            var speakerStack = CreateRowStack(1);
            speakerStack.Children.Add(CreateCaption("activity_speaker"));
            lblSpeakerName1 = CreateValueLabel("SpeakerName1");
            speakerStack.Children.Add(lblSpeakerName1);
            lblSpeakerDescription1 = CreateDetailLabel("SpeakerDescription1");
            speakerStack.Children.Add(lblSpeakerDescription1);

            Speaker2 = new StackLayout();
            lblSpeakerName2 = CreateValueLabel("SpeakerName2");
            Speaker2.Children.Add(lblSpeakerName2);
            lblSpeakerDescription2 = CreateDetailLabel("SpeakerDescription2");
            Speaker2.Children.Add(lblSpeakerDescription2);
            speakerStack.Children.Add(Speaker2);

            Speaker3 = new StackLayout();
            lblSpeakerName3 = CreateValueLabel("SpeakerName3");
            Speaker3.Children.Add(lblSpeakerName3);
            lblSpeakerDescription3 = CreateDetailLabel("SpeakerDescription3");
            Speaker3.Children.Add(lblSpeakerDescription3);
            speakerStack.Children.Add(Speaker3);
            detailGrid.Children.Add(speakerStack);

            // Date and time
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_date_time.png", 2));
            var dateStack = CreateRowStack(2);
            dateStack.Children.Add(CreateCaption("date_time"));
            dateStack.Children.Add(CreateValueLabel("DateTime"));
            detailGrid.Children.Add(dateStack);

            // Location
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_circle_location.png", 3));
            var locationStack = CreateRowStack(3);
            locationStack.Children.Add(CreateCaption("activity_location"));
            lblLocation = CreateValueLabel("SeminarLocation");
            locationStack.Children.Add(lblLocation);
            lblLocationDetail = CreateDetailLabel("SeminarLocationDetail");
            locationStack.Children.Add(lblLocationDetail);
            detailGrid.Children.Add(locationStack);

            // Participants
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_circle_person.png", 4));
            var participantStack = CreateRowStack(4);
            participantStack.Margin = new Thickness(0, 0, 0, 20);
            participantStack.Children.Add(CreateCaption("activity_total_participants"));
            participantStack.Children.Add(CreateValueLabel("QuotaString"));
            detailGrid.Children.Add(participantStack);

            scrollView.Content = detailGrid;
            mainGrid.Children.Add(scrollView);

            ConfirmButton = new Button
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(ConfirmButton, 3);
            ConfirmButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            ConfirmButton.Text = Translate("confirm_button");
            ConfirmButton.Clicked += OnConfirmClicked;
            mainGrid.Children.Add(ConfirmButton);

            root.Children.Add(mainGrid);
            Content = root;
        }

        private static string Translate(string key)
        {
            var extension = new TranslateExtension
            {
                ClassName = "PrimeResources",
                Text = key
            };
            // The page is built in code rather than XAML, so the markup extension is invoked
            // directly with no service provider.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static Image CreateIcon(string resource, int row)
        {
            var extension = new ImageResourceExtension
            {
                Source = resource
            };
            // Column 0 is Auto width, so 30 plus the 20 right margin fixes it at 50 for every row.
            var image = new Image
            {
                VerticalOptions = LayoutOptions.Start,
                Source = (ImageSource)((IMarkupExtension)extension).ProvideValue(null),
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(0, 0, 20, 0)
            };
            // Row must be 0 to 4 to match detailGrid; row 4 is the star row that takes leftover
            // height.
            Grid.SetRow(image, row);
            Grid.SetColumn(image, 0);
            return image;
        }

        /// <summary>
        /// Content goes in column 1, beside the icon placed in column 0 of the same row.
        /// </summary>
        private static StackLayout CreateRowStack(int row)
        {
            var stack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start
            };
            // Must match the row given to CreateIcon for the same item so icon and text line up.
            Grid.SetRow(stack, row);
            Grid.SetColumn(stack, 1);
            return stack;
        }

        private static Label CreateCaption(string key)
        {
            var label = new Label
            {
                Text = Translate(key)
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.SetDynamicResource(Label.TextColorProperty, "SunflowerYellowColor");
            return label;
        }

        private static Label CreateValueLabel(string path)
        {
            var label = new Label();
            // The path resolves against the page's BindingContext; until one is set, the label
            // shows no text.
            label.SetBinding(Label.TextProperty, path);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
            label.SetDynamicResource(Label.TextColorProperty, "LANBELIARedeemGrey");
            return label;
        }

        /// <summary>
        /// Uses the smaller SubBody style for the secondary line under a value, such as a speaker's
        /// or location's description.
        /// </summary>
        private static Label CreateDetailLabel(string path)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, path);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.SetDynamicResource(Label.TextColorProperty, "LANBELIARedeemGrey");
            // The negative top margin pulls the detail text up against the value label above it,
            // offsetting the stack's default spacing.
            label.Margin = new Thickness(0, -5, 0, 0);
            return label;
        }
    }
}
