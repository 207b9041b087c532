/*
 * Builds the whole visual tree of this page in code. One AbsoluteLayout holds, in drawing order, a
 * hidden preview/confirm grid, an amount panel, a blurred and dimmed header with back bar and
 * title, two account slots, a white curtain and a bottom Next button. Labels get their text
 * through bindings on the page itself, and amounts pass through a single TransferAmountConverter.
 * Taps and clicks go to the page's handler methods. Colors, translated strings and images are
 * resolved once by the static helpers at the end, so every field stays null until
 * InitializeComponent has run.
 */
using System;
using Newtonsoft.Json;
using BrasaRex.Entities.Feature.Payment;
using BrasaRex.Entities.Feature.StudentTransfer;
using BrasaRex.Helpers;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
	public partial class CcySellTransferPage : ContentPage
	{
		/// <summary>
		/// Set to this at the start of InitializeComponent, so it refers to the page from then on.
		/// </summary>
		private CcySellTransferPage _page;
		private AbsoluteLayout PageLayout;
		private Grid PreviewPanel;
		private AbsoluteLayout AmountPreviewPanel;
		private BoxView LinePreview;
		private Label NoteIconLabel;
		private AbsoluteLayout NoteIconImageWrapper;
		private Image NoteIconImage;
		private Label NoteDetailLabel;
		private ScrollView ConfirmPanel;
		private StackLayout ConfirmLayout;
		private AbsoluteLayout AmountPanel;
		private Label AmountHeaderLabel;
		private StackLayout STAmount;
		private Label AmountLabel;
		private StackLayout STCrossBorder;
		private Label CBAmountLabel;
		private Label CBCurrencyLabel;
		private Label LocalAmountLabel;
		private Label LocalCurrencyCodeLabel;
		private Label AvailableLabel;
		private AbsoluteLayout BackgroundView;
		private AndroidBlurImage BackgroundImageView;
		private SyrorelWhiteBackNavigationBar BackNavigationBar;
		private CustomLabel PageTitleLabel;
		private AbsoluteLayout AccountSelectionPanel;
		private Image FromAccountImage;
		private CustomLabel FromAccountLabel;
		private CustomLabel FromAccountSmallLabel;
		private Image ArrowImage;
		private Image Pointer;
		private CircleImage ToAccountImage;
		private CustomLabel ToAccountLabel;
		private CustomLabel ToAccountSmallLabel;
		private BoxView CurtainView;
		private Button NextButton;

		/// <summary>
		/// Order matters here: each child added to PageLayout is drawn above the ones added before
		/// it. So the curtain and the Next button, added last, sit on top of the preview and amount
		/// panels.
		/// </summary>
		private void InitializeComponent ()
		{
			var transferAmountConverter = new TransferAmountConverter ();
			// Replaces the page's resource dictionary. The converter is registered under a key and
			// is also passed straight into the amount bindings below, so both uses share one
			// instance.
			Resources = new ResourceDictionary ();
			Resources.Add ("TransferAmountConverter", transferAmountConverter);

			_page = this;

			// With BindingContext set to the page, every child inherits it, so paths such as
			// Currency, Amount, LocalAmount, LocalCurrencyCode and PageTitle resolve against
			// properties of this page.
			PageLayout = new AbsoluteLayout
			{
				BindingContext = this,
				IsClippedToBounds = true
			};

			// Preview of the transfer
			PreviewPanel = new Grid
			{
				Margin = new Thickness (0, 185, 0, 54),
				IsVisible = false,
				BackgroundColor = ResourceColor ("WhiteBackgroundColor")
			};
			// Proportional size 1x1 makes the grid fill the page, and the Thickness (0, 185, 0,
			// 54) margin then trims it. That leaves it starting at y 185 and stopping 54 above the
			// bottom, which is roughly the 55-unit Next button.
			AbsoluteLayout.SetLayoutBounds (PreviewPanel, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (PreviewPanel, AbsoluteLayoutFlags.SizeProportional);
			// There are four rows: amount preview (star), a 1-unit divider line, the note area
			// (star) and an Auto row. The two star rows split the leftover height evenly.
			PreviewPanel.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			PreviewPanel.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			PreviewPanel.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			PreviewPanel.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			PreviewPanel.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

			AmountPreviewPanel = new AbsoluteLayout ();
			Grid.SetRow (AmountPreviewPanel, 0);
			Grid.SetColumn (AmountPreviewPanel, 0);
			PreviewPanel.Children.Add (AmountPreviewPanel);

			LinePreview = new BoxView { Color = ResourceColor ("WhiteFourColor") };
			Grid.SetRow (LinePreview, 1);
			Grid.SetColumn (LinePreview, 0);
			PreviewPanel.Children.Add (LinePreview);

			var notePanel = new AbsoluteLayout ();
			Grid.SetRow (notePanel, 2);
			Grid.SetColumn (notePanel, 0);

			NoteIconLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			// Centered, 60% of the panel's width and 18 high. The TranslationY of -38 then lifts
			// it above the 50-unit icon that sits at the center.
			AbsoluteLayout.SetLayoutBounds (NoteIconLabel, new Rectangle (0.5, 0.5, 0.6, 18));
			AbsoluteLayout.SetLayoutFlags (NoteIconLabel, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			NoteIconLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBody");
			NoteIconLabel.TextColor = ResourceColor ("WarmGrayColor");
			NoteIconLabel.TranslationY = -38;
			NoteIconLabel.Text = Translate ("TransferResources", "transfer_label_note");
			notePanel.Children.Add (NoteIconLabel);

			NoteIconImageWrapper = new AbsoluteLayout ();
			AbsoluteLayout.SetLayoutBounds (NoteIconImageWrapper, new Rectangle (0.5, 0.5, 0.6, 50));
			AbsoluteLayout.SetLayoutFlags (NoteIconImageWrapper, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			NoteIconImage = new Image { Aspect = Aspect.AspectFit };
			AbsoluteLayout.SetLayoutBounds (NoteIconImage, new Rectangle (0.5, 0, 50, 50));
			AbsoluteLayout.SetLayoutFlags (NoteIconImage, AbsoluteLayoutFlags.PositionProportional);
			NoteIconImage.Source = ImageResource ("BrasaRex.Images.Transfer.transfer_note.png");
			var noteIconTap = new TapGestureRecognizer ();
			// The icon and the detail label both raise Note_Tapped, so tapping either one does the
			// same thing.
			noteIconTap.Tapped += Note_Tapped;
			NoteIconImage.GestureRecognizers.Add (noteIconTap);
			NoteIconImageWrapper.Children.Add (NoteIconImage);
			notePanel.Children.Add (NoteIconImageWrapper);

			NoteDetailLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			// Mirrors NoteIconLabel. TranslationY +38 puts it below the centered icon, so label,
			// icon and detail line up vertically around the panel's middle.
			AbsoluteLayout.SetLayoutBounds (NoteDetailLabel, new Rectangle (0.5, 0.5, 0.6, 19));
			AbsoluteLayout.SetLayoutFlags (NoteDetailLabel, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			NoteDetailLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-Action");
			NoteDetailLabel.TranslationY = 38;
			NoteDetailLabel.Text = Translate ("TransferResources", "transfer_label_add_note");
			var noteDetailTap = new TapGestureRecognizer ();
			noteDetailTap.Tapped += Note_Tapped;
			NoteDetailLabel.GestureRecognizers.Add (noteDetailTap);
			notePanel.Children.Add (NoteDetailLabel);
			PreviewPanel.Children.Add (notePanel);

			ConfirmPanel = new ScrollView
			{
				IsVisible = false,
				Margin = new Thickness (0, 110, 0, 0)
			};
			Grid.SetRow (ConfirmPanel, 0);
			Grid.SetColumn (ConfirmPanel, 0);
			// Spanning rows 0 to 2 makes the confirm panel cover the amount preview, the divider
			// and the note area in the same space. It starts hidden, so those rows show until it
			// is made visible.
			Grid.SetRowSpan (ConfirmPanel, 3);

			var confirmContent = new StackLayout
			{
				Spacing = 0,
				Margin = new Thickness (0)
			};
			var confirmSeparator = new BoxView
			{
				HeightRequest = 1,
				Margin = new Thickness (0, 10, 0, 0),
				Color = ResourceColor ("WhiteFourColor")
			};
			confirmContent.Children.Add (confirmSeparator);

			// The 20-unit left margin indents the confirm rows. The separator above is not
			// indented and spans the full width.
			ConfirmLayout = new StackLayout
			{
				Spacing = 0,
				Margin = new Thickness (20, 0, 0, 0)
			};
			confirmContent.Children.Add (ConfirmLayout);
			ConfirmPanel.Content = confirmContent;
			PreviewPanel.Children.Add (ConfirmPanel);
			PageLayout.Children.Add (PreviewPanel);

			// Amount
			AmountPanel = new AbsoluteLayout ();
			// Fixed y 185 and height 110, full width. This puts the amount panel at the same top
			// edge as PreviewPanel's margin.
			AbsoluteLayout.SetLayoutBounds (AmountPanel, new Rectangle (0, 185, 1, 110));
			AbsoluteLayout.SetLayoutFlags (AmountPanel, AbsoluteLayoutFlags.WidthProportional);

			AmountHeaderLabel = new Label ();
			AbsoluteLayout.SetLayoutBounds (AmountHeaderLabel, new Rectangle (0, 20, 1, 20));
			AbsoluteLayout.SetLayoutFlags (AmountHeaderLabel, AbsoluteLayoutFlags.WidthProportional);
			AmountHeaderLabel.Text = Translate ("TransferResources", "transfer_label_amount");
			AmountHeaderLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubNavigation");
			AmountHeaderLabel.TextColor = ResourceColor ("BlackTwoColor");
			AmountHeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
			AmountPanel.Children.Add (AmountHeaderLabel);

			STAmount = new StackLayout { Orientation = StackOrientation.Vertical };
			// STAmount and STCrossBorder get identical bounds (y 32, height 58). The cross-border
			// stack starts hidden. They overlap, so only one of them should be visible at a time.
			AbsoluteLayout.SetLayoutBounds (STAmount, new Rectangle (0, 32, 1, 58));
			AbsoluteLayout.SetLayoutFlags (STAmount, AbsoluteLayoutFlags.WidthProportional);

			var amountRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center
			};

			// This label has the same Currency binding and style as the visible currency label
			// after the amount, but its text is transparent. It takes up equal width on the left,
			// which keeps the amount itself centered in the row.
			var currencySpacerLabel = new Label ();
			currencySpacerLabel.SetBinding (Label.TextProperty, new Binding ("Currency"));
			currencySpacerLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBody");
			currencySpacerLabel.TextColor = Color.Transparent;
			amountRow.Children.Add (currencySpacerLabel);

			AmountLabel = new Label ();
			// Text comes from the page's Amount through the shared converter. Tapping the number
			// raises AmountLabel_Clicked.
			AmountLabel.SetBinding (Label.TextProperty, new Binding ("Amount", converter: transferAmountConverter));
			AmountLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-Input");
			AmountLabel.TextColor = ResourceColor ("BlackTwoColor");
			AmountLabel.VerticalTextAlignment = TextAlignment.Start;
			var amountTap = new TapGestureRecognizer ();
			amountTap.Tapped += AmountLabel_Clicked;
			AmountLabel.GestureRecognizers.Add (amountTap);
			amountRow.Children.Add (AmountLabel);

			// The 8-unit top margin moves the currency code down against the larger amount text.
			// The same offset is used for the cross-border currency labels.
			var currencyLabel = new Label { Margin = new Thickness (0, 8, 0, 0) };
			currencyLabel.SetBinding (Label.TextProperty, new Binding ("Currency"));
			currencyLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBody");
			currencyLabel.TextColor = ResourceColor ("BlackTwoColor");
			amountRow.Children.Add (currencyLabel);

			STAmount.Children.Add (amountRow);
			AmountPanel.Children.Add (STAmount);

			STCrossBorder = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				IsVisible = false
			};
			AbsoluteLayout.SetLayoutBounds (STCrossBorder, new Rectangle (0, 32, 1, 58));
			AbsoluteLayout.SetLayoutFlags (STCrossBorder, AbsoluteLayoutFlags.WidthProportional);

			var crossBorderGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ColumnSpacing = 20
			};
			// There is only one row, so the star weight of 40 has no effect: a single star row
			// takes the full height whatever its weight.
			crossBorderGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40, GridUnitType.Star) });
			// Two equal columns with 20-unit spacing. The foreign stack uses EndAndExpand and hugs
			// the right side of the left column, and the local stack starts at the left of the
			// right column. The two amounts therefore meet in the middle, 20 units apart.
			crossBorderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			crossBorderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

			var foreignAmountStack = new StackLayout
			{
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn (foreignAmountStack, 0);

			CBAmountLabel = new Label ();
			// Bound to the same Amount and converter as AmountLabel, so the single and
			// cross-border views show the same figure.
			CBAmountLabel.SetBinding (Label.TextProperty, new Binding ("Amount", converter: transferAmountConverter));
			CBAmountLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-CrossBorderAmount");
			CBAmountLabel.TextColor = ResourceColor ("BlackTwoColor");
			CBAmountLabel.VerticalTextAlignment = TextAlignment.Start;
			foreignAmountStack.Children.Add (CBAmountLabel);

			CBCurrencyLabel = new Label { Margin = new Thickness (0, 8, 0, 0) };
			CBCurrencyLabel.SetBinding (Label.TextProperty, new Binding ("Currency"));
			CBCurrencyLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-CrossBorderCurrencyCode");
			CBCurrencyLabel.TextColor = ResourceColor ("BlackTwoColor");
			foreignAmountStack.Children.Add (CBCurrencyLabel);
			crossBorderGrid.Children.Add (foreignAmountStack);

			var localAmountStack = new StackLayout
			{
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn (localAmountStack, 1);

			LocalAmountLabel = new Label ();
			// LocalAmount goes through the same converter as Amount, so both sides of the
			// cross-border row are formatted the same way.
			LocalAmountLabel.SetBinding (Label.TextProperty, new Binding ("LocalAmount", converter: transferAmountConverter));
			LocalAmountLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-CrossBorderAmount");
			LocalAmountLabel.TextColor = ResourceColor ("BlackTwoColor");
			LocalAmountLabel.VerticalTextAlignment = TextAlignment.Start;
			localAmountStack.Children.Add (LocalAmountLabel);

			LocalCurrencyCodeLabel = new Label { Margin = new Thickness (0, 8, 0, 0) };
			LocalCurrencyCodeLabel.SetBinding (Label.TextProperty, new Binding ("LocalCurrencyCode"));
			LocalCurrencyCodeLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-CrossBorderCurrencyCode");
			LocalCurrencyCodeLabel.TextColor = ResourceColor ("BlackTwoColor");
			localAmountStack.Children.Add (LocalCurrencyCodeLabel);
			crossBorderGrid.Children.Add (localAmountStack);

			STCrossBorder.Children.Add (crossBorderGrid);
			AmountPanel.Children.Add (STCrossBorder);

			AvailableLabel = new Label ();
			// At y 84 and 20 high inside the 110-unit panel, this sits below the amount rows. No
			// text is set here.
			AbsoluteLayout.SetLayoutBounds (AvailableLabel, new Rectangle (0, 84, 1, 20));
			AbsoluteLayout.SetLayoutFlags (AvailableLabel, AbsoluteLayoutFlags.WidthProportional);
			AvailableLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubNumber2");
			AvailableLabel.HorizontalTextAlignment = TextAlignment.Center;
			AmountPanel.Children.Add (AvailableLabel);
			PageLayout.Children.Add (AmountPanel);

			// Header background
			BackgroundView = new AbsoluteLayout
			{
				IsClippedToBounds = true,
				BackgroundColor = Color.Black
			};
			// Fixed height of 240 at full width. IsClippedToBounds keeps the AspectFill image from
			// drawing outside this header band.
			AbsoluteLayout.SetLayoutBounds (BackgroundView, new Rectangle (0, 0, 1, 240));
			AbsoluteLayout.SetLayoutFlags (BackgroundView, AbsoluteLayoutFlags.WidthProportional);

			BackgroundImageView = new AndroidBlurImage { Aspect = Aspect.AspectFill };
			AbsoluteLayout.SetLayoutBounds (BackgroundImageView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (BackgroundImageView, AbsoluteLayoutFlags.SizeProportional);
			BackgroundView.Children.Add (BackgroundImageView);

			var blurView = new BlurView ();
			AbsoluteLayout.SetLayoutBounds (blurView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (blurView, AbsoluteLayoutFlags.SizeProportional);
			BackgroundView.Children.Add (blurView);

			// Color.FromRgba with int arguments takes 0-255 channels, so alpha 79 is about 31%
			// opacity. Added after the image and the blur, it darkens both.
			var dimView = new BoxView { Color = Color.FromRgba (0, 0, 0, 79) };
			AbsoluteLayout.SetLayoutBounds (dimView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (dimView, AbsoluteLayoutFlags.SizeProportional);
			BackgroundView.Children.Add (dimView);
			PageLayout.Children.Add (BackgroundView);

			BackNavigationBar = new SyrorelWhiteBackNavigationBar ();
			AbsoluteLayout.SetLayoutBounds (BackNavigationBar, new Rectangle (0, 0, 1, 64));
			AbsoluteLayout.SetLayoutFlags (BackNavigationBar, AbsoluteLayoutFlags.WidthProportional);
			// Added after BackgroundView, so the 64-unit bar is drawn over the header image. Its
			// Clicked event goes to BackButtonTapped.
			BackNavigationBar.Clicked += BackButtonTapped;
			PageLayout.Children.Add (BackNavigationBar);

			PageTitleLabel = new CustomLabel
			{
				IsEllipsize = true,
				Margin = new Thickness (20, 0, 0, 0)
			};
			// Takes the 64-unit band directly under the navigation bar (y 64 to 128), with a
			// 20-unit left inset. IsEllipsize is set so a long PageTitle is cut short instead of
			// wrapping.
			AbsoluteLayout.SetLayoutBounds (PageTitleLabel, new Rectangle (0, 64, 1, 64));
			AbsoluteLayout.SetLayoutFlags (PageTitleLabel, AbsoluteLayoutFlags.WidthProportional);
			PageTitleLabel.SetBinding (Label.TextProperty, new Binding ("PageTitle"));
			PageTitleLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubMain");
			PageTitleLabel.TextColor = Color.White;
			PageLayout.Children.Add (PageTitleLabel);

			// Accounts
			AccountSelectionPanel = new AbsoluteLayout ();
			// Spans y 120 to 260, which reaches 20 units below the 240-unit header. The lower part
			// is then hidden by CurtainView, which is added later.
			AbsoluteLayout.SetLayoutBounds (AccountSelectionPanel, new Rectangle (0, 120, 1, 140));
			AbsoluteLayout.SetLayoutFlags (AccountSelectionPanel, AbsoluteLayoutFlags.WidthProportional);

			var fromAccountImageWrapper = new AbsoluteLayout ();
			// With XProportional, x 0 puts the left edge at the left. The account slots on the
			// right use x 1, and AbsoluteLayout places the element at (parentWidth - childWidth) *
			// x. For example, a width of 400 gives a 200-wide child that starts at 200, filling
			// the right half exactly.
			AbsoluteLayout.SetLayoutBounds (fromAccountImageWrapper, new Rectangle (0, 12, 0.5, 50));
			AbsoluteLayout.SetLayoutFlags (fromAccountImageWrapper, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

			FromAccountImage = new Image { Aspect = Aspect.AspectFill };
			// The from-account image is a fixed 52x34 rectangle, centered in its half. The
			// to-account image is a 50x50 CircleImage.
			AbsoluteLayout.SetLayoutBounds (FromAccountImage, new Rectangle (0.5, 0.5, 52, 34));
			AbsoluteLayout.SetLayoutFlags (FromAccountImage, AbsoluteLayoutFlags.PositionProportional);
			fromAccountImageWrapper.Children.Add (FromAccountImage);
			AccountSelectionPanel.Children.Add (fromAccountImageWrapper);

			FromAccountLabel = CreateAccountLabel (new Rectangle (0, 62, 0.5, 30), "Style-Label-MainBodyBold");
			AccountSelectionPanel.Children.Add (FromAccountLabel);

			FromAccountSmallLabel = CreateAccountLabel (new Rectangle (0, 86, 0.5, 20), "Style-Label-SubBody");
			AccountSelectionPanel.Children.Add (FromAccountSmallLabel);

			ArrowImage = new Image ();
			// Proportional x 0.5 centers the 24x16 arrow. At y 30 to 46 it lines up with the
			// middle of the 50-high image wrappers at y 12 to 62.
			AbsoluteLayout.SetLayoutBounds (ArrowImage, new Rectangle (0.5, 30, 24, 16));
			AbsoluteLayout.SetLayoutFlags (ArrowImage, AbsoluteLayoutFlags.XProportional);
			ArrowImage.Source = ImageResource ("BrasaRex.Images.Transfer.transfer_arrow.png");
			AccountSelectionPanel.Children.Add (ArrowImage);

			Pointer = new Image { Aspect = Aspect.AspectFit };
			// The 11-high triangle spans panel y 109 to 120, which is page y 229 to 240. Its
			// bottom edge lands exactly where the header ends and the curtain begins.
			AbsoluteLayout.SetLayoutBounds (Pointer, new Rectangle (0.5, 109, 17, 11));
			AbsoluteLayout.SetLayoutFlags (Pointer, AbsoluteLayoutFlags.XProportional);
			Pointer.Source = ImageResource ("BrasaRex.Images.Transfer.triangle.png");
			AccountSelectionPanel.Children.Add (Pointer);

			var toAccountImageWrapper = new AbsoluteLayout ();
			AbsoluteLayout.SetLayoutBounds (toAccountImageWrapper, new Rectangle (1, 12, 0.5, 50));
			AbsoluteLayout.SetLayoutFlags (toAccountImageWrapper, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

			ToAccountImage = new CircleImage { Aspect = Aspect.AspectFill };
			AbsoluteLayout.SetLayoutBounds (ToAccountImage, new Rectangle (0.5, 0.5, 50, 50));
			AbsoluteLayout.SetLayoutFlags (ToAccountImage, AbsoluteLayoutFlags.PositionProportional);
			toAccountImageWrapper.Children.Add (ToAccountImage);
			AccountSelectionPanel.Children.Add (toAccountImageWrapper);

			ToAccountLabel = CreateAccountLabel (new Rectangle (1, 62, 0.5, 30), "Style-Label-MainBodyBold");
			AccountSelectionPanel.Children.Add (ToAccountLabel);

			ToAccountSmallLabel = CreateAccountLabel (new Rectangle (1, 86, 0.5, 20), "Style-Label-SubBody");
			AccountSelectionPanel.Children.Add (ToAccountSmallLabel);
			PageLayout.Children.Add (AccountSelectionPanel);

			// The white curtain fills the page below y 240. Because it is added after the preview
			// panel, the amount panel and the account panel, it covers any part of them below the
			// header while it stays visible.
			CurtainView = new BoxView
			{
				Color = Color.White,
				Margin = new Thickness (0, 240, 0, 0)
			};
			AbsoluteLayout.SetLayoutBounds (CurtainView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (CurtainView, AbsoluteLayoutFlags.SizeProportional);
			PageLayout.Children.Add (CurtainView);

			NextButton = new Button ();
			// Proportional y 1 with a fixed height of 55 puts the button flush with the bottom
			// edge at full width. Added last, it is drawn above everything else.
			AbsoluteLayout.SetLayoutBounds (NextButton, new Rectangle (0, 1, 1, 55));
			AbsoluteLayout.SetLayoutFlags (NextButton, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			NextButton.SetDynamicResource (VisualElement.StyleProperty, "Style-Button-Primary");
			// The button text comes from TravelCardResources, while the other labels use
			// TransferResources.
			NextButton.Text = Translate ("TravelCardResources", "card_apply_next");
			NextButton.Clicked += NextButton_Clicked;
			PageLayout.Children.Add (NextButton);

			// Assigned after every child has been added, so the page gets the fully built tree at
			// once.
			Content = PageLayout;
		}

		/// <summary>
		/// XProportional together with WidthProportional makes the bounds' x of 0 or 1 choose the
		/// left or right half, given a width of 0.5. The text starts empty. Styles are dynamic, but
		/// the white TextColor is fixed.
		/// </summary>
		private static CustomLabel CreateAccountLabel (Rectangle bounds, string styleKey)
		{
			var label = new CustomLabel { Text = "" };
			AbsoluteLayout.SetLayoutBounds (label, bounds);
			AbsoluteLayout.SetLayoutFlags (label, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			label.SetDynamicResource (VisualElement.StyleProperty, styleKey);
			label.TextColor = Color.White;
			label.HorizontalTextAlignment = TextAlignment.Center;
			label.IsEllipsize = true;
			return label;
		}

		private static Color ResourceColor (string key)
		{
			// Reads the application dictionary once, at build time, and casts directly, so the
			// entry has to be a Color. Unlike the SetDynamicResource styles, colors set this way
			// do not follow later changes to the resource.
			return (Color)Application.Current.Resources[key];
		}

		private static string Translate (string className, string text)
		{
			var extension = new TranslateExtension { ClassName = className, Text = text };
			// Calls the markup extension by hand with a null service provider and casts the result
			// to a string. The text is fixed when the page is built and does not change
			// afterwards.
			return (string)((IMarkupExtension)extension).ProvideValue (null);
		}

		private static ImageSource ImageResource (string source)
		{
			var extension = new ImageResourceExtension { Source = source };
			// Resolves an embedded image by its resource name through the same by-hand
			// ProvideValue(null) call, once while the page is built.
			return (ImageSource)((IMarkupExtension)extension).ProvideValue (null);
		}
	}
}
