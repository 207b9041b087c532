/*
 * Builds the activity detail page entirely in code: a back bar, a banner image, a scrollable block
 * of privilege name, speakers, date, location and a web view, then a participant counter and
 * booking buttons. Every binding path resolves against the page's BindingContext, which is not set
 * here. The counter, BookButton and BookedButtonGrid all start hidden, so nothing in the bottom
 * rows shows until their visibility is changed.
 */
using System;
using BrasaRex.Services.Prime.HTTPService;
using BrasaRex.ViewModels.Prime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels;
using Newtonsoft.Json;
using BrasaRex.Models.Prime.Response.SubModels;
using System.Linq;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Component;
using BrasaRex.Views.Prime.Custom;
using BrasaRex.Models.Prime.Request.SubModels;
using BrasaRex.Services.Authentication;
using BrasaRex.Models.Authentication.Request.SubModels;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Prime.Cards;
using BrasaRex.Views.Prime.Redeem;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityDetailPage : ContentPage
    {
        /// <summary>
        /// Controls kept as fields stay reachable after InitializeComponent returns; the other
        /// controls are locals.
        /// </summary>
        private Label lblPrivilegeName;
        private Label lblSpeakerName1;
        private Label lblSpeakerDescription1;
        private StackLayout Speaker2;
        private Label lblSpeakerName2;
        private Label lblSpeakerDescription2;
        private StackLayout Speaker3;
        private Label lblSpeakerName3;
        private Label lblSpeakerDescription3;
        private Label lblLocation;
        private Label lblLocationDetail;
        private StackLayout DetailStack;
        private PrimeCustomWebView SeminarDetailWebView;
        private ParticipantsCustom ParticipantsCouter;
        /// <summary>
        /// Its text comes from ButtonText, and its click goes to OnBookingClicked.
        /// </summary>
        private Button BookButton;
        private Grid BookedButtonGrid;
        /// <summary>
        /// A and B share row 4 of the root grid with BookButton; only one of BookButton and
        /// BookedButtonGrid is meant to be visible.
        /// </summary>
        private Button A;
        /// <summary>
        /// B sits in column 1 beside A, and each column takes half the width.
        /// </summary>
        private Button B;

        /// <summary>
        /// Leaf controls are built first, then nested into stacks and grids, and finally the root
        /// grid becomes the page content, filling the whole AbsoluteLayout.
        /// </summary>
        private void InitializeComponent()
        {
            var backNavigationBar = new SyrorelBackNavigationBar
            {
                Margin = new Thickness(0, 5, 0, 0)
            };

            var bannerImage = new Image
            {
                HorizontalOptions = LayoutOptions.Fill,
                Aspect = Aspect.Fill,
                Margin = new Thickness(0, 5, 0, 0)
            };
            bannerImage.SetBinding(Image.SourceProperty, "BannerImgPath");
            bannerImage.SetBinding(VisualElement.HeightRequestProperty, "SetHeight");

            lblPrivilegeName = new Label
            {
                LineHeight = 0.8,
                TextColor = (Color)Application.Current.Resources["KSEANPRedeemGrey"]
            };
            lblPrivilegeName.SetBinding(Label.TextProperty, "PrivilegeName");
            lblPrivilegeName.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-RENVILIA-Privilege-Header");

            lblSpeakerName1 = CreateLabel("SpeakerName1", "Style-Label-MainBodyMedium");
            lblSpeakerDescription1 = CreateLabel("SpeakerDescription1", "Style-Label-SubBody");
            lblSpeakerDescription1.Margin = new Thickness(0, -5, 0, 0);

            lblSpeakerName2 = CreateLabel("SpeakerName2", "Style-Label-MainBodyMedium");
            lblSpeakerDescription2 = CreateLabel("SpeakerDescription2", "Style-Label-SubBody");
            lblSpeakerDescription2.Margin = new Thickness(0, -5, 0, 0);
            Speaker2 = new StackLayout
            {
                Children = { lblSpeakerName2, lblSpeakerDescription2 }
            };

            lblSpeakerName3 = CreateLabel("SpeakerName3", "Style-Label-MainBodyMedium");
            lblSpeakerDescription3 = CreateLabel("SpeakerDescription3", "Style-Label-SubBody");
            lblSpeakerDescription3.Margin = new Thickness(0, -5, 0, 0);
            Speaker3 = new StackLayout
            {
                Children = { lblSpeakerName3, lblSpeakerDescription3 }
            };

            var speakerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Children = { lblSpeakerName1, lblSpeakerDescription1, Speaker2, Speaker3 }
            };

            var dateTimeLabel = CreateLabel("SeminarDateTime", "Style-Label-MainBody");

            lblLocation = CreateLabel("SeminarLocation", "Style-Label-MainBody");
            lblLocationDetail = CreateLabel("SeminarLocationDetail", "Style-Label-SubBody");
            lblLocationDetail.Margin = new Thickness(0, -5, 0, 0);
            var locationStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Children = { lblLocation, lblLocationDetail }
            };

            SeminarDetailWebView = new PrimeCustomWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 20)
            };
            DetailStack = new StackLayout
            {
                Children = { SeminarDetailWebView }
            };

            var detailGrid = new Grid
            {
                RowSpacing = 20,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_yellow_speaker.png", new Thickness(0, 5, 20, 0)), 0, 0);
            detailGrid.Children.Add(speakerStack, 1, 0);
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_yellow_date_time.png", new Thickness(0, 5, 20, 0)), 0, 1);
            detailGrid.Children.Add(dateTimeLabel, 1, 1);
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_yellow_location.png", new Thickness(0, 5, 20, 0)), 0, 2);
            detailGrid.Children.Add(locationStack, 1, 2);
            detailGrid.Children.Add(CreateIcon("BrasaRex.Images.Prime.icon_yellow_decs.png", new Thickness(0, 5, 20, 20)), 0, 3);
            detailGrid.Children.Add(DetailStack, 1, 3);

            var scrollView = new ScrollView
            {
                Content = new StackLayout
                {
                    Margin = new Thickness(25, 20, 25, 0),
                    Children = { lblPrivilegeName, detailGrid }
                }
            };

            ParticipantsCouter = new ParticipantsCustom
            {
                Text = Translate("activity_participants_title"),
                IsVisible = false
            };
            ParticipantsCouter.SetBinding(ParticipantsCustom.SubTextProperty, "Quota");
            ParticipantsCouter.SetValue(ParticipantsCustom.DefaultNumberProperty, 1);
            ParticipantsCouter.SetValue(ParticipantsCustom.MinNumberProperty, 1);
            ParticipantsCouter.SetBinding(ParticipantsCustom.MaxNumberProperty, "Quota");

            BookButton = new Button
            {
                HeightRequest = 54,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                IsVisible = false
            };
            BookButton.SetBinding(Button.TextProperty, "ButtonText");
            BookButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            BookButton.Clicked += OnBookingClicked;

            A = new Button
            {
                HeightRequest = 54,
                Text = Translate("redemption_cancel_reserve_button"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            A.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Secondary");
            A.Clicked += OnCancelClicked;

            B = new Button
            {
                HeightRequest = 54,
                Text = Translate("activity_view_code"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            B.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            B.Clicked += OnBookedClicked;

            BookedButtonGrid = new Grid
            {
                ColumnSpacing = 0,
                IsVisible = false,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            BookedButtonGrid.Children.Add(A, 0, 0);
            BookedButtonGrid.Children.Add(B, 1, 0);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteBackgroundColor");
            AbsoluteLayout.SetLayoutBounds(rootGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.All);
            rootGrid.Children.Add(backNavigationBar, 0, 0);
            rootGrid.Children.Add(bannerImage, 0, 1);
            rootGrid.Children.Add(scrollView, 0, 2);
            rootGrid.Children.Add(ParticipantsCouter, 0, 3);
            rootGrid.Children.Add(BookButton, 0, 4);
            rootGrid.Children.Add(BookedButtonGrid, 0, 4);

            Content = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Children = { rootGrid }
            };
        }

        /// <summary>
        /// Every label binds its text to the given path and takes the shared grey text colour as a
        /// dynamic resource.
        /// </summary>
        static Label CreateLabel(string bindingPath, string styleKey)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, bindingPath);
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            // Because this colour is set on the label itself, it takes precedence over any text
            // colour the style sets.
            label.SetDynamicResource(Label.TextColorProperty, "KSEANPRedeemGrey");
            return label;
        }

        /// <summary>
        /// Icons are a fixed 22 by 22 and start-aligned, so each one lines up with the top of its
        /// grid row.
        /// </summary>
        static Image CreateIcon(string resource, Thickness margin)
        {
            // The image resource extension is called directly so embedded images load from code
            // the same way they would from XAML.
            var extension = new ImageResourceExtension { Source = resource };
            return new Image
            {
                VerticalOptions = LayoutOptions.Start,
                Source = (ImageSource)((IMarkupExtension)extension).ProvideValue(null),
                WidthRequest = 22,
                HeightRequest = 22,
                Margin = margin
            };
        }

        /// <summary>
        /// The string is read once, when the page is built, so these buttons keep that text
        /// afterwards.
        /// </summary>
        static string Translate(string text)
        {
            // Texts come from the PrimeResources class through the same extension XAML uses.
            var extension = new TranslateExtension { ClassName = "PrimeResources", Text = text };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
