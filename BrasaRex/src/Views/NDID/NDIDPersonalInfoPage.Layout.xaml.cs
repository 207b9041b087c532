/*
 * Builds NDIDPersonalInfoPage's interface in code as an AbsoluteLayout holding two children. The
 * first is a four-row form grid with a back bar, title, scrolling fields and next button. The
 * second is a white waiting overlay stacked over it at full size. The page is its own
 * BindingContext, so the next button's enabled state, the tick images and the overlay's visibility
 * follow the page's IsNextButtonEnabled and IsShowWaitingSign properties. Each field's change
 * event is wired to a handler of the page, and static helpers fetch translated strings and
 * embedded images through markup extensions.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
	public partial class NDIDPersonalInfoPage : ContentPage
	{
		/// <summary>
		/// Holds the page itself; it is assigned at the start of InitializeComponent.
		/// </summary>
		private NDIDPersonalInfoPage _page;
		/// <summary>
		/// The control fields are null until InitializeComponent assigns them, so no handler can
		/// touch them before it runs.
		/// </summary>
		private SyrorelBindablePicker PrefixPicker;
		private SyrorelEntryLineColor FirstNameEntry;
		private SyrorelEntryLineColor LastNameEntry;
		private SyrorelDatePicker DobPicker;
		private SyrorelEntryLineColor CitizenIDEntry;
		private SyrorelEntryLineColor LaserIDEntry;
		private SyrorelDatePicker ExpiryDatePicker;
		/// <summary>
		/// Created hidden, so the lifelong-card option stays out of view until its IsVisible is
		/// turned on.
		/// </summary>
		private StackLayout LifeLongCardStack;
		private SyrorelCheckBox LifeLongCardCheckBox;
		/// <summary>
		/// Must run before any control field is used. Setting BindingContext to the page first lets
		/// the string binding paths below resolve to page properties.
		/// </summary>
		void InitializeComponent ()
		{
			// Read once and passed to every field caption. The ResourceDictionary indexer throws
			// if the key is absent.
			var warmGrayColor = (Color)Application.Current.Resources ["WarmGrayColor"];

			_page = this;
			BindingContext = this;
			BackgroundColor = Color.White;

			// Form
			var formGrid = new Grid {
				RowSpacing = 0,
				ColumnSpacing = 0,
				Margin = new Thickness (0),
				Padding = new Thickness (0)
			};
			// Bounds (0, 0, 1, 1) with SizeProportional set the width and height to 100% of the
			// root layout at an absolute position of (0, 0), so the grid fills the page.
			AbsoluteLayout.SetLayoutBounds (formGrid, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (formGrid, AbsoluteLayoutFlags.SizeProportional);
			// Rows 0 and 1 (back bar and title) size to their content, row 2 (the field scroll)
			// takes all remaining height, and row 3 holds the next button.
			formGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			formGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			formGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var backBar = new SyrorelBackNavigationBar ();
			Grid.SetRow (backBar, 0);
			backBar.Text = Translate ("button_back");
			backBar.Clicked += BackButton_Clicked;
			formGrid.Children.Add (backBar);

			// The title has a fixed height of 64 and horizontal margins of 20.
			var titleLabel = new Label {
				Margin = new Thickness (20, 0, 20, 0),
				HeightRequest = 64,
				Text = TranslateNdid ("personalinfo_title")
			};
			Grid.SetRow (titleLabel, 1);
			Grid.SetColumn (titleLabel, 0);
			titleLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubMain");
			formGrid.Children.Add (titleLabel);

			var formScroll = new ScrollView {
				Margin = new Thickness (0),
				Padding = new Thickness (0)
			};
			Grid.SetRow (formScroll, 2);
			Grid.SetColumn (formScroll, 0);

			var formStack = new StackLayout {
				Margin = new Thickness (20, 0, 0, 0),
				Padding = new Thickness (0),
				Spacing = 0
			};

			formStack.Children.Add (CreateFieldLabel ("personalinfo_prefix", warmGrayColor));
			PrefixPicker = new SyrorelBindablePicker ();
			PrefixPicker.SelectedIndexChanged += Prefix_Changed;
			PrefixPicker.Margin = new Thickness (0, 0, 0, 6);
			PrefixPicker.SetValue (SyrorelBindablePicker.TitleProperty, "");
			PrefixPicker.SetValue (SyrorelBindablePicker.IsAddPleaseSelectProperty, true);
			formStack.Children.Add (PrefixPicker);

			formStack.Children.Add (CreateFieldLabel ("personalinfo_firstname", warmGrayColor));
			FirstNameEntry = new SyrorelEntryLineColor ();
			FirstNameEntry.TextChanged += FirstName_Changed;
			FirstNameEntry.Margin = new Thickness (0, 0, 0, 6);
			// Name entries are capped at 60 characters through the control's MaxLength property;
			// EntryKeyborad selects the text keyboard.
			FirstNameEntry.SetValue (SyrorelEntryLineColor.MaxLengthProperty, 60);
			FirstNameEntry.EntryKeyborad = Keyboard.Text;
			formStack.Children.Add (FirstNameEntry);

			formStack.Children.Add (CreateFieldLabel ("personalinfo_lastname", warmGrayColor));
			LastNameEntry = new SyrorelEntryLineColor ();
			LastNameEntry.TextChanged += LastName_Changed;
			LastNameEntry.Margin = new Thickness (0, 0, 0, 6);
			LastNameEntry.SetValue (SyrorelEntryLineColor.MaxLengthProperty, 60);
			LastNameEntry.EntryKeyborad = Keyboard.Text;
			formStack.Children.Add (LastNameEntry);

			formStack.Children.Add (CreateFieldLabel ("personalinfo_dob", warmGrayColor));
			DobPicker = new SyrorelDatePicker ();
			DobPicker.Margin = new Thickness (0, 0, 0, 6);
			DobPicker.DateSelected += DOBChanged;
			// The date is shown as a two-digit day, an abbreviated month name and a four-digit
			// year.
			DobPicker.SetValue (SyrorelDatePicker.DateFormatProperty, "dd MMM yyyy");
			DobPicker.SetValue (SyrorelDatePicker.IsEnableDatePickerProperty, true);
			formStack.Children.Add (DobPicker);

			formStack.Children.Add (CreateFieldLabel ("personalinfo_citizenid", warmGrayColor));
			// The entry and its tick image share one AbsoluteLayout, so the tick can sit over the
			// entry's right end.
			var citizenIdLayout = new AbsoluteLayout ();
			CitizenIDEntry = new SyrorelEntryLineColor ();
			// Width 1 with WidthProportional means full width; height -1 is
			// AbsoluteLayout.AutoSize, so the entry takes its natural height.
			AbsoluteLayout.SetLayoutBounds (CitizenIDEntry, new Rectangle (0, 0, 1, -1));
			AbsoluteLayout.SetLayoutFlags (CitizenIDEntry, AbsoluteLayoutFlags.WidthProportional);
			CitizenIDEntry.TextChanged += CitizenID_Changed;
			CitizenIDEntry.Margin = new Thickness (0, 0, 0, 6);
			CitizenIDEntry.SetValue (SyrorelEntryLineColor.MaxLengthProperty, 17);
			CitizenIDEntry.EntryKeyborad = Keyboard.Numeric;
			citizenIdLayout.Children.Add (CitizenIDEntry);
			// Places the tick 20 units to the left of the right edge.
			citizenIdLayout.Children.Add (CreateTickImage (-20));
			formStack.Children.Add (citizenIdLayout);

			formStack.Children.Add (CreateFieldLabel ("personalinfo_laserid", warmGrayColor));
			var laserIdLayout = new AbsoluteLayout ();
			LaserIDEntry = new SyrorelEntryLineColor ();
			AbsoluteLayout.SetLayoutBounds (LaserIDEntry, new Rectangle (0, 0, 1, -1));
			AbsoluteLayout.SetLayoutFlags (LaserIDEntry, AbsoluteLayoutFlags.WidthProportional);
			LaserIDEntry.TextChanged += LaserID_Changed;
			LaserIDEntry.Margin = new Thickness (0, 0, 0, 6);
			LaserIDEntry.SetValue (SyrorelEntryLineColor.MaxLengthProperty, 14);
			LaserIDEntry.IconImage = ResourceImage ("BrasaRex.Images.Common.utility_help.png");
			laserIdLayout.Children.Add (LaserIDEntry);
			// Shifted 55 units left, against 20 for the citizen ID, because the right end of this
			// entry carries the help icon.
			laserIdLayout.Children.Add (CreateTickImage (-55));

			// A transparent box laid over the icon receives the taps. X of 1 with XProportional
			// puts it flush right, with a fixed size of 60 by 51.
			var laserIdIconArea = new BoxView { Color = Color.Transparent };
			AbsoluteLayout.SetLayoutBounds (laserIdIconArea, new Rectangle (1, 0, 60, 51));
			AbsoluteLayout.SetLayoutFlags (laserIdIconArea, AbsoluteLayoutFlags.XProportional);
			var laserIdIconTap = new TapGestureRecognizer ();
			laserIdIconTap.Tapped += LaserIDIcon_Tapped;
			laserIdIconArea.GestureRecognizers.Add (laserIdIconTap);
			laserIdLayout.Children.Add (laserIdIconArea);
			formStack.Children.Add (laserIdLayout);

			formStack.Children.Add (CreateFieldLabel ("personalinfo_expirydate", warmGrayColor));
			ExpiryDatePicker = new SyrorelDatePicker ();
			ExpiryDatePicker.Margin = new Thickness (0, 0, 0, 6);
			ExpiryDatePicker.DateSelected += ExpiryDateChanged;
			ExpiryDatePicker.SetValue (SyrorelDatePicker.DateFormatProperty, "dd MMM yyyy");
			ExpiryDatePicker.SetValue (SyrorelDatePicker.IsEnableDatePickerProperty, true);
			formStack.Children.Add (ExpiryDatePicker);

			// This horizontal row holds the checkbox and its caption.
			LifeLongCardStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				IsVisible = false
			};
			LifeLongCardCheckBox = new SyrorelCheckBox ();
			Grid.SetColumn (LifeLongCardCheckBox, 0);
			LifeLongCardCheckBox.SetValue (SyrorelCheckBox.IsCheckedProperty, false);
			// The negative margins (20 left, 10 up) pull the checkbox toward the form's left edge
			// and up against the expiry picker; the label uses a matching negative margin.
			LifeLongCardCheckBox.Margin = new Thickness (-20, -10, 0, 0);
			LifeLongCardCheckBox.Checked += LifeLongCardCheckBox_Checked;
			LifeLongCardStack.Children.Add (LifeLongCardCheckBox);

			var lifeLongCardLabel = new Label { Margin = new Thickness (-10, -10, 0, 0) };
			lifeLongCardLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-MainBody");
			lifeLongCardLabel.VerticalOptions = LayoutOptions.Center;
			lifeLongCardLabel.Text = TranslateNdid ("personalinfo_lifelongcard");
			LifeLongCardStack.Children.Add (lifeLongCardLabel);
			formStack.Children.Add (LifeLongCardStack);

			formScroll.Content = formStack;
			formGrid.Children.Add (formScroll);

			var nextButton = new Button ();
			Grid.SetRow (nextButton, 3);
			Grid.SetColumn (nextButton, 0);
			nextButton.Text = Translate ("button_NEXT");
			nextButton.SetDynamicResource (VisualElement.StyleProperty, "Style-Button-Primary");
			// The binding to IsNextButtonEnabled resolves against the page, and the same property
			// also shows the tick images.
			nextButton.SetBinding (VisualElement.IsEnabledProperty, "IsNextButtonEnabled");
			nextButton.Clicked += NextButton_OnClicked;
			formGrid.Children.Add (nextButton);

			// Waiting overlay
			var waitingGrid = new Grid ();
			// Visibility follows IsShowWaitingSign. Because the overlay is added after the form
			// and has a white background, it covers the form completely while shown.
			waitingGrid.SetBinding (VisualElement.IsVisibleProperty, "IsShowWaitingSign");
			waitingGrid.RowSpacing = 0;
			waitingGrid.ColumnSpacing = 0;
			waitingGrid.Padding = new Thickness (0);
			waitingGrid.Margin = new Thickness (0);
			// Uses the same full-size bounds as the form grid, so the overlay covers exactly the
			// same area.
			AbsoluteLayout.SetLayoutBounds (waitingGrid, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (waitingGrid, AbsoluteLayoutFlags.SizeProportional);
			waitingGrid.BackgroundColor = Color.White;
			// Six rows: star rows 0 and 5 split the spare height between them, so the content in
			// rows 1 to 4 stays vertically centred.
			waitingGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			waitingGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			waitingGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			waitingGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			waitingGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			waitingGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			waitingGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var waitingImageGrid = new Grid { Padding = new Thickness (0, 0, 0, 0) };
			Grid.SetRow (waitingImageGrid, 1);
			Grid.SetColumn (waitingImageGrid, 0);
			var waitingImageStack = new StackLayout {
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Center
			};
			// A fixed 136 by 136 picture, fitted without cropping, with 25 units of space below
			// it.
			var waitingImage = new Image {
				HeightRequest = 136,
				WidthRequest = 136,
				Source = ResourceImage ("BrasaRex.Images.DigitalLending.waiting.png"),
				Margin = new Thickness (0, 0, 0, 25),
				Aspect = Aspect.AspectFit
			};
			waitingImageStack.Children.Add (waitingImage);
			waitingImageGrid.Children.Add (waitingImageStack);
			waitingGrid.Children.Add (waitingImageGrid);

			var topSpacer = new BoxView { HeightRequest = 19 };
			Grid.SetRow (topSpacer, 2);
			Grid.SetColumn (topSpacer, 0);
			waitingGrid.Children.Add (topSpacer);

			// Supplies the waiting title and detail text. Its own image size is set to 116, but
			// IsShowImageProperty is false; the picture shown comes from waitingImage.
			var waitingMessage = new SyrorelFlowComplated ();
			Grid.SetRow (waitingMessage, 3);
			Grid.SetColumn (waitingMessage, 0);
			waitingMessage.SetValue (SyrorelFlowComplated.WidthRequestImageProperty, 116d);
			waitingMessage.SetValue (SyrorelFlowComplated.HeightRequestImageProperty, 116d);
			waitingMessage.MessageTitle = TranslateNdid ("waiting_title");
			waitingMessage.MessageDetail = TranslateNdid ("waiting_subtitle");
			waitingMessage.SetValue (SyrorelFlowComplated.IsFlowAppformProperty, false);
			waitingMessage.SetValue (SyrorelFlowComplated.IsShowImageProperty, false);
			waitingGrid.Children.Add (waitingMessage);

			// The 155-unit spacer below the message shifts the centred block upward.
			var bottomSpacer = new BoxView { HeightRequest = 155 };
			Grid.SetRow (bottomSpacer, 4);
			Grid.SetColumn (bottomSpacer, 0);
			waitingGrid.Children.Add (bottomSpacer);

			// Children are drawn in the order they are added, so the overlay, added second, lies
			// on top of the form.
			var rootLayout = new AbsoluteLayout ();
			rootLayout.Children.Add (formGrid);
			rootLayout.Children.Add (waitingGrid);
			Content = rootLayout;
		}

		/// <summary>
		/// The caption used for every field: SubBody style through a dynamic resource, the given
		/// colour, and text looked up in NDIDResources.
		/// </summary>
		static Label CreateFieldLabel (string textKey, Color textColor)
		{
			var label = new Label ();
			label.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBody");
			label.TextColor = textColor;
			label.Text = TranslateNdid (textKey);
			return label;
		}

		/// <summary>
		/// Bounds (1, 14, 22, 22) with XProportional place a 22 by 22 tick flush right, 14 units
		/// from the top; translationX then moves it left. It inherits the page as binding context,
		/// so its visibility follows IsNextButtonEnabled.
		/// </summary>
		static Image CreateTickImage (double translationX)
		{
			var image = new Image ();
			AbsoluteLayout.SetLayoutBounds (image, new Rectangle (1, 14, 22, 22));
			AbsoluteLayout.SetLayoutFlags (image, AbsoluteLayoutFlags.XProportional);
			image.TranslationX = translationX;
			image.SetBinding (VisualElement.IsVisibleProperty, "IsNextButtonEnabled");
			image.Source = ResourceImage ("BrasaRex.Images.Common.utility_tick.png");
			return image;
		}

		/// <summary>
		/// Calls the TranslateExtension's ProvideValue directly with a null service provider to get
		/// the string in code. No ClassName is set, so the extension's default resource class is
		/// used.
		/// </summary>
		static string Translate (string textKey)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = textKey }).ProvideValue (null);
		}

		/// <summary>
		/// Same lookup, but ClassName is set to NDIDResources for the texts specific to this flow.
		/// </summary>
		static string TranslateNdid (string textKey)
		{
			return (string)((IMarkupExtension)new TranslateExtension { ClassName = "NDIDResources", Text = textKey }).ProvideValue (null);
		}

		/// <summary>
		/// Loads an embedded image by its resource path through ImageResourceExtension, again with
		/// a null service provider.
		/// </summary>
		static ImageSource ResourceImage (string source)
		{
			return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue (null);
		}
	}
}
