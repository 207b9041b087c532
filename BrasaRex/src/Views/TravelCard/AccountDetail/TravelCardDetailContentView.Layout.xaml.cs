/*
 * Builds the whole visual tree of a card detail screen in code. A scroll view holds a seven-row
 * grid: an image header, a menu grid, exchange-rate headings, a bound currency list and a THB
 * balance section with two command buttons. A centred activity indicator is layered above the
 * scroll view. InitializeComponent creates the named controls, registers them in the view's name
 * scope, configures and nests them, then assigns the finished root to Content. Data arrives
 * through bindings against the BindingContext and through application resources, and user actions
 * leave through the Scrolled and Clicked handlers and the bound button commands.
 */
using System.Reflection;
using BrasaRex.Repositories.Interfaces;
using BrasaRex.UI.Base;
using BrasaRex.ViewModels.Interfaces;
using BrasaRex.Views.Base;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.AccountDetail
{
	[XamlFilePath ("Views/TravelCard/AccountDetail/TravelCardDetailContentView.xaml")]
	public partial class TravelCardDetailContentView : ContentView, IDetailContentView
	{
		/// <summary>
		/// These fields hold the controls that InitializeComponent creates and registers by name,
		/// so other members can reach them directly. Each field is null until InitializeComponent
		/// has run.
		/// </summary>
		ScrollView MainScrollView;
		/// <summary>
		/// MenuRow is contentGrid's row 1. Holding it as a field lets its Height be changed after
		/// construction. It starts as Auto, so it takes the 192 units requested by MenuGrid.
		/// </summary>
		RowDefinition MenuRow;
		AbsoluteLayout BackgroundView;
		CustomFillImage BackgroundImageView;
		AbsoluteLayout CardDetailsLayout;
		Image CardImage;
		/// <summary>
		/// CardStatusLayout is a hidden overlay on the header. This method gives it no children.
		/// </summary>
		StackLayout CardStatusLayout;
		Grid MenuGrid;
		DisableSelectionListView listView;
		Button THBWithdrawButton;
		Button THBTopUpButton;
		ActivityIndicator Indicator;

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		void InitializeComponent ()
		{
			// (The runtime-XAML checks of the decompiled code are dropped: there is no XAML file for
			// this view and no __InitComponentRuntime.)
			var mainLayout = new AbsoluteLayout ();
			var contentGrid = new Grid ();
			// Every named control is created before any is configured, because the RegisterName
			// calls below need each instance to exist.
			MainScrollView = new ScrollView ();
			MenuRow = new RowDefinition ();
			BackgroundView = new AbsoluteLayout ();
			BackgroundImageView = new CustomFillImage ();
			CardDetailsLayout = new AbsoluteLayout ();
			CardImage = new Image ();
			CardStatusLayout = new StackLayout ();
			MenuGrid = new Grid ();
			listView = new DisableSelectionListView ();
			THBWithdrawButton = new Button ();
			THBTopUpButton = new Button ();
			Indicator = new ActivityIndicator ();

			// Reuses a name scope already attached to this view or creates a new one, then
			// attaches it. FindByName on this view can then resolve the names registered below.
			var nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope (this) ?? new global::Xamarin.Forms.Internals.NameScope ();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope (this, nameScope);
			// Registers the element under its name and copies the name into StyleId only when
			// StyleId is unset, so a StyleId set earlier is kept.
			void RegisterName (string name, object scopedElement)
			{
				nameScope.RegisterName (name, scopedElement);
				if (scopedElement is Element element && element.StyleId == null)
					element.StyleId = name;
			}
			// The registered strings match the field names. Registering a name twice in one scope
			// throws, so this sequence runs once per instance.
			RegisterName ("MainScrollView", MainScrollView);
			RegisterName ("MenuRow", MenuRow);
			RegisterName ("BackgroundView", BackgroundView);
			RegisterName ("BackgroundImageView", BackgroundImageView);
			RegisterName ("CardDetailsLayout", CardDetailsLayout);
			RegisterName ("CardImage", CardImage);
			RegisterName ("CardStatusLayout", CardStatusLayout);
			RegisterName ("MenuGrid", MenuGrid);
			RegisterName ("listView", listView);
			RegisterName ("THBWithdrawButton", THBWithdrawButton);
			RegisterName ("THBTopUpButton", THBTopUpButton);
			RegisterName ("Indicator", Indicator);

			// mainLayout is the root. The scroll view is added first and the indicator second, so
			// the indicator is drawn above the scrolled content.
			mainLayout.BackgroundColor = Color.White;

			Grid.SetRow (MainScrollView, 0);
			// The Scrolled handler is attached here and fires on every scroll of the content grid.
			MainScrollView.Scrolled += MainScrollView_Scrolled;
			MainScrollView.IsClippedToBounds = true;
			// Bounds (0,0,1,1) with width and height proportional make the scroll view fill the
			// root. On a 375 by 667 root it gets x 0, y 0, width 375 and height 667.
			AbsoluteLayout.SetLayoutBounds (MainScrollView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (MainScrollView, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);

			contentGrid.RowSpacing = 0;
			contentGrid.BackgroundColor = (Color)GetStaticResource ("WhiteBackgroundColor");
			// contentGrid rows, top to bottom: 0 header (220), 1 menu (MenuRow), 2 separator (1),
			// 3 exchange-rate labels, 4 currency headings, 5 currency list (Star), 6 THB section.
			// The Grid.SetRow indices below must stay in step with this order.
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (220) });
			MenuRow.Height = GridLength.Auto;
			contentGrid.RowDefinitions.Add (MenuRow);
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			// Card header with background image, card image and card number
			BackgroundView.IsClippedToBounds = true;
			// The black background shows wherever the bound image leaves the 220-high header
			// uncovered, for example while BackgroundImage has no value.
			BackgroundView.BackgroundColor = Color.Black;
			Grid.SetRow (BackgroundView, 0);
			// HeightRequest 220 matches the fixed height of row 0.
			BackgroundView.HeightRequest = 220;
			AbsoluteLayout.SetLayoutBounds (BackgroundView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (BackgroundView, AbsoluteLayoutFlags.WidthProportional);

			// The image fills BackgroundView. AspectFill scales it to cover the area and crops the
			// overflow, and BackgroundView's clipping keeps the cropped part inside the header.
			AbsoluteLayout.SetLayoutBounds (BackgroundImageView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (BackgroundImageView, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
			BackgroundImageView.Aspect = Aspect.AspectFill;
			BackgroundImageView.SetBinding (Image.SourceProperty, "BackgroundImage");
			BackgroundView.Children.Add (BackgroundImageView);

			// CardDetailsLayout uses the same full bounds as the image. It is added to
			// BackgroundView after the image, so its card image and labels are drawn on top of it.
			AbsoluteLayout.SetLayoutBounds (CardDetailsLayout, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (CardDetailsLayout, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);

			// Only X and Y are proportional, so the card image keeps a fixed 144 by 94 size and is
			// centred. In a 375 by 220 header: x = (375 − 144) × 0.5 = 115.5 and y = (220 − 94) ×
			// 0.5 = 63.
			AbsoluteLayout.SetLayoutBounds (CardImage, new Rectangle (0.5, 0.5, 144, 94));
			AbsoluteLayout.SetLayoutFlags (CardImage, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
			CardImage.SetBinding (Image.SourceProperty, "CardImage");
			CardDetailsLayout.Children.Add (CardImage);

			var cardHeaderLabel = new CustomLabel ();
			// With all flags proportional, the size is 0.8 × 375 = 300 wide and 0.2 × 220 = 44
			// high. The position is x = (375 − 300) × 0.5 = 37.5 and y = (220 − 44) × 0.9 = 158.4.
			AbsoluteLayout.SetLayoutBounds (cardHeaderLabel, new Rectangle (0.5, 0.9, 0.8, 0.2));
			AbsoluteLayout.SetLayoutFlags (cardHeaderLabel, AbsoluteLayoutFlags.All);
			// The translated text is assigned once here as a plain string, not bound.
			cardHeaderLabel.Text = Translate ("card_apply_detail_header");
			// SetDynamicResource keeps a link to the resource key, so replacing that resource
			// later restyles the label. GetStaticResource values are read only once, during
			// construction.
			cardHeaderLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-MainBodyBold");
			cardHeaderLabel.SetDynamicResource (Label.TextColorProperty, "WhiteBackgroundColor");
			cardHeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
			cardHeaderLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			cardHeaderLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			CardDetailsLayout.Children.Add (cardHeaderLabel);

			var cardNumberLabel = new CustomLabel ();
			// The same size as the header label, but y = 1 puts it flush with the bottom: (220 −
			// 44) × 1 = 176, so it spans 176 to 220.
			AbsoluteLayout.SetLayoutBounds (cardNumberLabel, new Rectangle (0.5, 1, 0.8, 0.2));
			AbsoluteLayout.SetLayoutFlags (cardNumberLabel, AbsoluteLayoutFlags.All);
			cardNumberLabel.SetBinding (Label.TextProperty, "CardNumber");
			cardNumberLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBody");
			cardNumberLabel.SetDynamicResource (Label.TextColorProperty, "WhiteBackgroundColor");
			cardNumberLabel.HorizontalTextAlignment = TextAlignment.Center;
			cardNumberLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			cardNumberLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			CardDetailsLayout.Children.Add (cardNumberLabel);

			BackgroundView.Children.Add (CardDetailsLayout);
			contentGrid.Children.Add (BackgroundView);

			// The back navigation bar shares row 0 and is added after BackgroundView, so it lies
			// over the header image.
			var backNavigationBar = new SyrorelNewBackNavigationBar ();
			Grid.SetRow (backNavigationBar, 0);
			Grid.SetColumn (backNavigationBar, 0);
			backNavigationBar.Clicked += OnBackButtonClicked;
			contentGrid.Children.Add (backNavigationBar);

			// The status overlay sits in row 0 with EndAndExpand, so it covers the lower 110 of
			// the header's 220 units, over the card number area. Its 0.867 alpha makes it mostly
			// opaque black, and it stays hidden until IsVisible is set.
			CardStatusLayout.HeightRequest = 110;
			Grid.SetRow (CardStatusLayout, 0);
			CardStatusLayout.VerticalOptions = LayoutOptions.EndAndExpand;
			CardStatusLayout.BackgroundColor = new Color (0, 0, 0, 0.8666666746139526);
			CardStatusLayout.IsVisible = false;
			CardStatusLayout.Spacing = 0;
			contentGrid.Children.Add (CardStatusLayout);

			// Menu
			Grid.SetRow (MenuGrid, 1);
			// MenuGrid has four equal columns and two rows of 96, giving 2 × 96 = 192 units. That
			// matches its HeightRequest, so the Auto MenuRow becomes 192 high. This method adds no
			// children to its eight cells.
			MenuGrid.ColumnSpacing = 0;
			MenuGrid.RowSpacing = 0;
			MenuGrid.BackgroundColor = (Color)GetStaticResource ("WhiteBackgroundColor");
			MenuGrid.HeightRequest = 192;
			MenuGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			MenuGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			MenuGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			MenuGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			MenuGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (96) });
			MenuGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (96) });
			contentGrid.Children.Add (MenuGrid);

			// The separator fills row 2. Its HeightRequest of 1 matches that row's fixed height,
			// and the rest of its look comes from the LineListView style.
			var separator = new BoxView ();
			Grid.SetRow (separator, 2);
			separator.Style = (Style)GetStaticResource ("LineListView");
			separator.HeightRequest = 1;
			contentGrid.Children.Add (separator);

			// Exchange rates
			var exchangeRateLabel = new CustomLabel ();
			// The title and update-time labels share row 3. Top margins of 15 and 32 place the
			// time below the title instead of on top of it, and the Auto row grows to the taller
			// child including its margin.
			Grid.SetRow (exchangeRateLabel, 3);
			exchangeRateLabel.Text = Translate ("account_detail_exchange_rate");
			exchangeRateLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-13-Label");
			exchangeRateLabel.HorizontalTextAlignment = TextAlignment.Start;
			exchangeRateLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			exchangeRateLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			exchangeRateLabel.Margin = new Thickness (20, 15, 0, 0);
			contentGrid.Children.Add (exchangeRateLabel);

			var updateTimeLabel = new CustomLabel ();
			Grid.SetRow (updateTimeLabel, 3);
			updateTimeLabel.SetBinding (Label.TextProperty, "CurrencyUpdateTime");
			// A TextColor set directly on the label outranks a TextColor setter in the style
			// applied on the next line, so GrayColor wins either way.
			updateTimeLabel.TextColor = (Color)GetStaticResource ("GrayColor");
			updateTimeLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-12-Label-Gray");
			updateTimeLabel.HorizontalTextAlignment = TextAlignment.Start;
			updateTimeLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			updateTimeLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			updateTimeLabel.Margin = new Thickness (20, 32, 20, 0);
			contentGrid.Children.Add (updateTimeLabel);

			// The headings grid has eight columns. Labels sit in columns 0, 2, 4 and 6, and the
			// odd columns are fixed gaps. Fixed widths total 15 + 36 + 65 + 15 + 65 + 20 = 216. On
			// a 375-wide screen the 20 left margin leaves 355, so each star column gets (355 −
			// 216) / 2 = 69.5.
			var currencyHeaderGrid = new Grid ();
			currencyHeaderGrid.Margin = new Thickness (20, 7, 0, 0);
			currencyHeaderGrid.ColumnSpacing = 0;
			Grid.SetRow (currencyHeaderGrid, 4);
			currencyHeaderGrid.VerticalOptions = LayoutOptions.StartAndExpand;
			currencyHeaderGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (15) });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (36) });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (65) });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (15) });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (65) });
			currencyHeaderGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (20) });

			var currencyLabel = new CustomLabel ();
			Grid.SetColumn (currencyLabel, 0);
			currencyLabel.Text = Translate ("account_detail_currency");
			currencyLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBodyBold");
			currencyLabel.HorizontalTextAlignment = TextAlignment.Start;
			currencyLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			currencyLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			currencyHeaderGrid.Children.Add (currencyLabel);

			var balanceLabel = new CustomLabel ();
			Grid.SetColumn (balanceLabel, 2);
			balanceLabel.Text = Translate ("account_detail_balance");
			balanceLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBodyBold");
			balanceLabel.HorizontalTextAlignment = TextAlignment.Start;
			balanceLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			// EndAndExpand pushes the balance heading to the right edge of its star column, next
			// to the 36-wide gap.
			balanceLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
			currencyHeaderGrid.Children.Add (balanceLabel);

			var sellLabel = new CustomLabel ();
			Grid.SetColumn (sellLabel, 4);
			sellLabel.Text = Translate ("account_detail_sell");
			sellLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBodyBold");
			sellLabel.HorizontalTextAlignment = TextAlignment.Center;
			sellLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			sellLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			currencyHeaderGrid.Children.Add (sellLabel);

			var buyLabel = new CustomLabel ();
			Grid.SetColumn (buyLabel, 6);
			buyLabel.Text = Translate ("account_detail_buy");
			buyLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubBodyBold");
			buyLabel.HorizontalTextAlignment = TextAlignment.Center;
			buyLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			buyLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			currencyHeaderGrid.Children.Add (buyLabel);

			contentGrid.Children.Add (currencyHeaderGrid);

			// Currency list
			Grid.SetRow (listView, 5);
			listView.Margin = new Thickness (20, 0, 0, 0);
			// The list's height comes from the bound ListViewHeight value rather than from
			// measuring its rows, so that value must be updated whenever the number of currencies
			// changes.
			listView.SetBinding (VisualElement.HeightRequestProperty, "ListViewHeight");
			// Each item of the bound Currency collection is passed to the item template to build
			// one row.
			listView.SetBinding (ListView.ItemsSourceProperty, "Currency");
			listView.RowHeight = 65;
			listView.VerticalOptions = LayoutOptions.StartAndExpand;
			listView.SeparatorVisibility = SeparatorVisibility.None;
			// HasUnevenRows lets each generated cell size itself instead of sharing one fixed
			// height.
			listView.HasUnevenRows = true;
			// Each row is built by CreateCurrencyCell (TravelCardDetailContentView.CurrencyCell).
			listView.ItemTemplate = new DataTemplate (CreateCurrencyCell);
			contentGrid.Children.Add (listView);

			// Local currency section
			var thbGrid = new Grid ();
			Grid.SetRow (thbGrid, 6);
			// The THB section gets a light grey background with a fixed 164-unit height and sits
			// at the end of row 6.
			thbGrid.BackgroundColor = new Color (0.9333333373069763, 0.9333333373069763, 0.9333333373069763, 1);
			thbGrid.HeightRequest = 164;
			thbGrid.VerticalOptions = LayoutOptions.EndAndExpand;
			thbGrid.RowSpacing = 0;
			thbGrid.ColumnSpacing = 0;
			// A top margin of −1 pulls the section up one unit, so it overlaps the bottom edge of
			// the row above.
			thbGrid.Margin = new Thickness (0, -1, 0, 0);
			// Three Auto rows and three columns. Row 0 holds the header over columns 0–1, row 1
			// holds the message across all three columns, and row 2 holds the flag, balance and
			// buttons in columns 0, 1 and 2. The Star column 1 absorbs any spare width.
			thbGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			thbGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			thbGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			thbGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			thbGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			thbGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			var thbHeaderLabel = new CustomLabel ();
			Grid.SetRow (thbHeaderLabel, 0);
			Grid.SetColumn (thbHeaderLabel, 0);
			Grid.SetColumnSpan (thbHeaderLabel, 2);
			thbHeaderLabel.Text = Translate ("account_detail_thb_header");
			thbHeaderLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Medium-11-Label");
			thbHeaderLabel.HorizontalTextAlignment = TextAlignment.Start;
			thbHeaderLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			thbHeaderLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			thbHeaderLabel.Margin = new Thickness (20, 16, 0, 0);
			thbGrid.Children.Add (thbHeaderLabel);

			var thbMessageLabel = new CustomLabel ();
			Grid.SetRow (thbMessageLabel, 1);
			Grid.SetColumn (thbMessageLabel, 0);
			Grid.SetColumnSpan (thbMessageLabel, 3);
			thbMessageLabel.Text = Translate ("account_detail_thb_message");
			thbMessageLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-11-Label-Gray");
			thbMessageLabel.HorizontalTextAlignment = TextAlignment.Start;
			thbMessageLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			thbMessageLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			thbMessageLabel.Margin = new Thickness (20, 3, 0, 0);
			thbGrid.Children.Add (thbMessageLabel);

			var thbFlagImage = new Image ();
			Grid.SetRow (thbFlagImage, 2);
			Grid.SetColumn (thbFlagImage, 0);
			thbFlagImage.HeightRequest = 25;
			thbFlagImage.Margin = new Thickness (20, 13, 0, 20);
			thbFlagImage.VerticalOptions = LayoutOptions.CenterAndExpand;
			thbFlagImage.HorizontalOptions = LayoutOptions.StartAndExpand;
			// The flag image source is bound to THBFlag, and its height is fixed at 25.
			thbFlagImage.SetBinding (Image.SourceProperty, "THBFlag");
			thbGrid.Children.Add (thbFlagImage);

			var thbBalanceGrid = new Grid ();
			Grid.SetRow (thbBalanceGrid, 2);
			Grid.SetColumn (thbBalanceGrid, 1);
			// The balance block has a title on its first row and the amount with its unit on the
			// second.
			thbBalanceGrid.Margin = new Thickness (12, 15, 0, 20);
			thbBalanceGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
			thbBalanceGrid.HorizontalOptions = LayoutOptions.StartAndExpand;
			thbBalanceGrid.RowSpacing = 0;
			thbBalanceGrid.ColumnSpacing = 0;
			thbBalanceGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			thbBalanceGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			thbBalanceGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			var thbBalanceTitleLabel = new CustomLabel ();
			Grid.SetRow (thbBalanceTitleLabel, 0);
			thbBalanceTitleLabel.Text = Translate ("account_detail_thb_balance");
			thbBalanceTitleLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-11-Label-Gray");
			thbBalanceTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
			thbBalanceTitleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			thbBalanceTitleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			// The −6 bottom margin pulls the amount line six units closer to the title.
			thbBalanceTitleLabel.Margin = new Thickness (0, 0, 0, -6);
			thbBalanceGrid.Children.Add (thbBalanceTitleLabel);

			var thbBalanceLayout = new StackLayout ();
			thbBalanceLayout.Orientation = StackOrientation.Horizontal;
			Grid.SetRow (thbBalanceLayout, 1);
			thbBalanceLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
			thbBalanceLayout.HorizontalOptions = LayoutOptions.StartAndExpand;

			var thbBalanceLabel = new CustomLabel ();
			thbBalanceLabel.SetBinding (Label.TextProperty, "THBBalance");
			thbBalanceLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Bold-17-Label");
			thbBalanceLabel.HorizontalTextAlignment = TextAlignment.Start;
			thbBalanceLabel.TextColor = Color.Black;
			// The −6 right margin here and the unit label's −8 right margin and 5 top margin tuck
			// the small unit text close beside the amount, slightly lowered.
			thbBalanceLabel.Margin = new Thickness (0, 0, -6, 0);
			thbBalanceLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			thbBalanceLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			thbBalanceLayout.Children.Add (thbBalanceLabel);

			var thbUnitLabel = new CustomLabel ();
			thbUnitLabel.Text = Translate ("account_detail_thb");
			thbUnitLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Bold-8-Label");
			thbUnitLabel.HorizontalTextAlignment = TextAlignment.Start;
			thbUnitLabel.VerticalOptions = LayoutOptions.StartAndExpand;
			thbUnitLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			thbUnitLabel.Margin = new Thickness (0, 5, -8, 0);
			thbBalanceLayout.Children.Add (thbUnitLabel);

			thbBalanceGrid.Children.Add (thbBalanceLayout);
			thbGrid.Children.Add (thbBalanceGrid);

			// The buttons share one 30-high row in two Auto columns. Each button requests width 65
			// and withdraw adds a 15 gap, so the pair spans 65 + 15 + 65 = 145 before the 20 right
			// margin.
			var thbButtonsGrid = new Grid ();
			Grid.SetRow (thbButtonsGrid, 2);
			Grid.SetColumn (thbButtonsGrid, 2);
			thbButtonsGrid.Margin = new Thickness (0, 13, 20, 20);
			thbButtonsGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
			thbButtonsGrid.HorizontalOptions = LayoutOptions.StartAndExpand;
			thbButtonsGrid.RowSpacing = 0;
			thbButtonsGrid.ColumnSpacing = 0;
			thbButtonsGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (30) });
			thbButtonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			thbButtonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			Grid.SetRow (THBWithdrawButton, 0);
			Grid.SetColumn (THBWithdrawButton, 0);
			THBWithdrawButton.Text = Translate ("account_detail_thb_withdraw");
			THBWithdrawButton.WidthRequest = 65;
			THBWithdrawButton.SetDynamicResource (VisualElement.StyleProperty, "Style-Button-FxRate");
			THBWithdrawButton.VerticalOptions = LayoutOptions.StartAndExpand;
			THBWithdrawButton.HorizontalOptions = LayoutOptions.EndAndExpand;
			THBWithdrawButton.CornerRadius = 3;
			THBWithdrawButton.Margin = new Thickness (0, 0, 15, 0);
			// Tapping runs the bound WithdrawTHB command, and IsEnabled follows the separately
			// bound IsWithdrawEnabled value.
			THBWithdrawButton.SetBinding (Button.CommandProperty, "WithdrawTHB");
			THBWithdrawButton.SetBinding (VisualElement.IsEnabledProperty, "IsWithdrawEnabled");
			thbButtonsGrid.Children.Add (THBWithdrawButton);

			Grid.SetRow (THBTopUpButton, 0);
			Grid.SetColumn (THBTopUpButton, 1);
			THBTopUpButton.Text = Translate ("account_detail_thb_topup");
			THBTopUpButton.WidthRequest = 65;
			THBTopUpButton.SetDynamicResource (VisualElement.StyleProperty, "Style-Button-FxRate");
			THBTopUpButton.VerticalOptions = LayoutOptions.StartAndExpand;
			THBTopUpButton.HorizontalOptions = LayoutOptions.EndAndExpand;
			THBTopUpButton.CornerRadius = 3;
			// The top-up button mirrors the withdraw button but binds TopUpTHB and IsTopUpEnabled
			// and has no gap margin.
			THBTopUpButton.SetBinding (Button.CommandProperty, "TopUpTHB");
			THBTopUpButton.SetBinding (VisualElement.IsEnabledProperty, "IsTopUpEnabled");
			thbButtonsGrid.Children.Add (THBTopUpButton);

			thbGrid.Children.Add (thbButtonsGrid);
			contentGrid.Children.Add (thbGrid);

			// The scroll view receives the grid only after the grid is fully built, and the scroll
			// view is then added to the root ahead of the indicator.
			MainScrollView.Content = contentGrid;
			mainLayout.Children.Add (MainScrollView);

			// The indicator keeps a fixed 50 by 50 size and is centred. On a 375 by 667 root: x =
			// (375 − 50) × 0.5 = 162.5 and y = (667 − 50) × 0.5 = 308.5.
			AbsoluteLayout.SetLayoutBounds (Indicator, new Rectangle (0.5, 0.5, 50, 50));
			AbsoluteLayout.SetLayoutFlags (Indicator, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
			// The spinner runs while the bound IsIndicatorRunning is true and takes its colour
			// from the YellowColor resource.
			Indicator.SetBinding (ActivityIndicator.IsRunningProperty, "IsIndicatorRunning");
			Indicator.Color = (Color)GetStaticResource ("YellowColor");
			mainLayout.Children.Add (Indicator);

			// Content is assigned last, so the view shows the tree only once it is complete.
			Content = mainLayout;
		}

		/// <summary>
		/// Builds a TranslateExtension for the TravelCardResources class and the given key, asks it
		/// for its value with no service provider, and casts the result to string. A non-string
		/// result makes the cast throw.
		/// </summary>
		static string Translate (string text)
		{
			var translateExtension = new TranslateExtension { ClassName = "TravelCardResources", Text = text };
			return (string)((IMarkupExtension)translateExtension).ProvideValue (null);
		}

		/// <summary>
		/// Looks the key up in Application.Current.Resources, so an Application with those
		/// resources must exist before InitializeComponent runs. Callers cast the result straight
		/// to Color or Style, so a missing key or a value of another type ends in an exception
		/// during construction.
		/// </summary>
		static object GetStaticResource (string key)
		{
			return Application.Current.Resources [key];
		}
	}
}
