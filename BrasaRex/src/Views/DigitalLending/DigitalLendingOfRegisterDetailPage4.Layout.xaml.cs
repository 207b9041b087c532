/*
 * Builds in code the layout of a loan-detail form page: a back bar at the top, a scrolling form,
 * and a Next button in a grid at the bottom. Static helpers make labels, tappable option rows,
 * separators and label-over-picker grids that share margins and styles. InitializeComponent puts
 * these together into nested grids and wires their events. Option check images come from bindings,
 * so which option looks chosen is held on the binding context, not in the controls. All visible
 * text is looked up by resource key through Translate.
 */
using BrasaRex.Class;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
	public partial class DigitalLendingOfRegisterDetailPage4 : ContentPage
	{
		/// <summary>
		/// Hold the label, check image and separator of the location grid's first option row, so
		/// they can be changed after the layout is built.
		/// </summary>
		private Image imagebranchbangkok;
		private BoxView linebranchbangkok;
		private Label textbranchbangkok;
		private SyrorelBackNavigationBar BackNavigationBar;
		private StackLayout Choosebankbranch;
		private Button NextButton;
		private ScrollView ScrollViewList;
		/// <summary>
		/// Starts hidden. It takes numeric input, and each text change is routed to the duration
		/// handler.
		/// </summary>
		private SyrorelEntryLineColor TxtAmountMin;
		private SyrorelBindablePicker picker_bank_select_branch;
		private SyrorelBindablePicker picker_bank_select_province;
		private SyrorelBindablePicker picker_duration_installment;
		/// <summary>
		/// Fixed colors for title and sub-label text. Labels that set TextColor keep it even when
		/// the dynamic style changes.
		/// </summary>
		private static readonly Color MainTextColor = Color.FromHex("#6F5F5E");
		private static readonly Color SubTextColor = Color.FromHex("#999999");

		private static string Translate(string key)
		{
			var extension = new TranslateExtension { ClassName = "DigitalLendingResources", Text = key };
			// Null is passed as the service provider because the extension is used from code,
			// outside XAML.
			return (string)extension.ProvideValue(null);
		}

		private static Color PinkishGrayColor()
		{
			// This throws if the application resources have no PinkishGrayColor key.
			return (Color)Application.Current.Resources["PinkishGrayColor"];
		}

		private static Label CreateTitleLabel(string key, string style)
		{
			var label = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(14, 0, 0, 0),
				Text = Translate(key),
				TextColor = MainTextColor
			};
			// A dynamic resource lets the style change at runtime; the explicit TextColor set
			// above still overrides the color from the style.
			label.SetDynamicResource(VisualElement.StyleProperty, style);
			return label;
		}

		/// <summary>
		/// The label and its matching image get separate recognizers with the same handler, so
		/// tapping either one fires the same selection.
		/// </summary>
		private static Label CreateOptionLabel(string key, int row, EventHandler tapped, bool centerText)
		{
			var label = new Label
			{
				Text = Translate(key),
				Margin = new Thickness(20, 0, 0, 0),
				VerticalOptions = LayoutOptions.Center
			};
			// Only the location rows pass true. The amount rows keep the default text alignment.
			if (centerText)
			{
				label.VerticalTextAlignment = TextAlignment.Center;
			}
			label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
			var tap = new TapGestureRecognizer();
			tap.Tapped += tapped;
			label.GestureRecognizers.Add(tap);
			// The label takes the default column 0, and the image from CreateOptionImage goes in
			// column 1 of the same row.
			Grid.SetRow(label, row);
			return label;
		}

		private static Image CreateOptionImage(string path, int row, EventHandler tapped)
		{
			var image = new Image
			{
				Margin = new Thickness(20, 0),
				WidthRequest = 19
			};
			// The image source comes from a binding path on the page's binding context, so it
			// changes whenever that property changes.
			image.SetBinding(Image.SourceProperty, path);
			var tap = new TapGestureRecognizer();
			tap.Tapped += tapped;
			image.GestureRecognizers.Add(tap);
			Grid.SetRow(image, row);
			Grid.SetColumn(image, 1);
			return image;
		}

		/// <summary>
		/// Uses PinkishGrayColor, so building a separator fails if that resource is missing.
		/// </summary>
		private static BoxView CreateSeparator()
		{
			var line = new BoxView
			{
				HeightRequest = 1,
				BackgroundColor = PinkishGrayColor(),
				Margin = new Thickness(20, 0, 0, 0)
			};
			// Every separator goes in row 3, so it sits in the third row only when the two option
			// rows use rows 2 and 5, as both the amount and location grids do.
			Grid.SetRow(line, 3);
			Grid.SetColumnSpan(line, 2);
			return line;
		}

		private static Grid CreateOptionGrid()
		{
			var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			return grid;
		}

		/// <summary>
		/// Callers pass -15 for the duration grid and -20 for the province and branch grids. This
		/// pulls each grid up against the control above it.
		/// </summary>
		private static Grid CreatePickerGrid(double topMargin, string key, SyrorelBindablePicker picker)
		{
			var grid = new Grid { Margin = new Thickness(0, topMargin, 0, 0) };
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// A single star column lets both the label and the picker span the full width.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var label = new Label
			{
				Text = Translate(key),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(20, 19, 0, 0),
				TextColor = SubTextColor
			};
			label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			Grid.SetRow(label, 0);
			Grid.SetColumn(label, 0);
			grid.Children.Add(label);

			// The negative top margin draws the picker up under its label; the negative top
			// margins passed in by callers do the same for each picker grid.
			picker.Margin = new Thickness(19, -5, 0, 0);
			Grid.SetRow(picker, 1);
			Grid.SetColumn(picker, 0);
			// An empty title and no added "please select" entry leave the picker's items exactly
			// as they are bound, so index 0 is a real choice.
			picker.SetValue(SyrorelBindablePicker.TitleProperty, "");
			picker.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, false);
			grid.Children.Add(picker);
			return grid;
		}

		/// <summary>
		/// The main grid puts the back bar in row 0 and the button grid in row 4, so the Next
		/// button stays outside the scroll view and is always visible.
		/// </summary>
		private void InitializeComponent()
		{
			BackgroundColor = Color.White;

			var mainGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0,
				Padding = new Thickness(0),
				Margin = new Thickness(0)
			};
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			BackNavigationBar = new SyrorelBackNavigationBar();
			Grid.SetRow(BackNavigationBar, 0);
			Grid.SetColumn(BackNavigationBar, 0);
			BackNavigationBar.Text = Translate("back_thaionly");
			BackNavigationBar.Margin = new Thickness(0, 0, 0, 0);
			BackNavigationBar.Clicked += BackButton_Clicked;
			BackNavigationBar.IsVisible = true;
			mainGrid.Children.Add(BackNavigationBar);

			ScrollViewList = new ScrollView { Margin = new Thickness(0, 14, 0, 0) };
			Grid.SetRow(ScrollViewList, 2);
			Grid.SetColumn(ScrollViewList, 0);

			var contentStack = new StackLayout();

			contentStack.Children.Add(CreateTitleLabel("register_detail_loan_information_main_title", "Style-Label-MainBody"));
			contentStack.Children.Add(new BoxView { BackgroundColor = Color.Transparent, HeightRequest = 30 });
			contentStack.Children.Add(CreateTitleLabel("register_detail_loan_information_credit_limit_sub_title", "Style-Label-SubBody"));

			var amountGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(61) });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(61) });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			amountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			amountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			amountGrid.Children.Add(CreateOptionLabel("register_detail_loan_information_credit_full_title", 2, LabelIsAmountFull_Tapped, false));
			amountGrid.Children.Add(CreateOptionImage("imgYes0", 2, LabelIsAmountFull_Tapped));
			amountGrid.Children.Add(CreateSeparator());
			amountGrid.Children.Add(CreateOptionLabel("register_detail_loan_information_credit_minimum_title", 5, LabelIsAmountMin_Tapped, false));
			amountGrid.Children.Add(CreateOptionImage("imgNo0", 5, LabelIsAmountMin_Tapped));
			contentStack.Children.Add(amountGrid);

			TxtAmountMin = new SyrorelEntryLineColor();
			TxtAmountMin.PlaceHolder = Translate("register_detail_loan_information_please_fill_title");
			TxtAmountMin.SetValue(SyrorelEntryLineColor.FilterDataProperty, 1);
			TxtAmountMin.EntryKeyborad = Keyboard.Numeric;
			TxtAmountMin.IsVisible = false;
			TxtAmountMin.TextChanged += SetDurationFromLoanMinimum_TextChanged;
			TxtAmountMin.Margin = new Thickness(19, 0, 0, 0);
			TxtAmountMin.HeightRequest = 61;
			contentStack.Children.Add(TxtAmountMin);

			picker_duration_installment = new SyrorelBindablePicker();
			contentStack.Children.Add(CreatePickerGrid(-15, "register_detail_loan_information_duration_installment_sub_title", picker_duration_installment));

			contentStack.Children.Add(new BoxView { BackgroundColor = Color.Transparent, HeightRequest = 30 });
			contentStack.Children.Add(CreateTitleLabel("register_detail_sign_location_main_title", "Style-Label-MainBody"));

			var locationGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.Transparent };
			locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			locationGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
			locationGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(61) });
			locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			locationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			locationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			textbranchbangkok = CreateOptionLabel("register_detail_sign_location_delivery_title", 2, LabelIsSignAtMessenger_Tapped, true);
			textbranchbangkok.HeightRequest = 61;
			locationGrid.Children.Add(textbranchbangkok);

			imagebranchbangkok = CreateOptionImage("imgNo1", 2, LabelIsSignAtMessenger_Tapped);
			imagebranchbangkok.VerticalOptions = LayoutOptions.Center;
			imagebranchbangkok.HeightRequest = 61;
			locationGrid.Children.Add(imagebranchbangkok);

			linebranchbangkok = CreateSeparator();
			locationGrid.Children.Add(linebranchbangkok);

			locationGrid.Children.Add(CreateOptionLabel("register_detail_sign_location_bank_title", 5, LabelIsSignAtBankBranch_Tapped, true));
			locationGrid.Children.Add(CreateOptionImage("imgYes1", 5, LabelIsSignAtBankBranch_Tapped));
			contentStack.Children.Add(locationGrid);

			Choosebankbranch = new StackLayout { IsVisible = true };

			picker_bank_select_province = new SyrorelBindablePicker();
			picker_bank_select_province.SelectedIndexChanged += ProvinceSelectedIndexChanged;
			Choosebankbranch.Children.Add(CreatePickerGrid(-20, "register_detail_select_province", picker_bank_select_province));

			picker_bank_select_branch = new SyrorelBindablePicker();
			Choosebankbranch.Children.Add(CreatePickerGrid(-20, "register_detail_sign_location_bank_branch_title", picker_bank_select_branch));

			contentStack.Children.Add(Choosebankbranch);
			contentStack.Children.Add(new BoxView { HeightRequest = 80 });

			ScrollViewList.Content = contentStack;
			mainGrid.Children.Add(ScrollViewList);

			var buttonGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			Grid.SetRow(buttonGrid, 4);
			Grid.SetColumn(buttonGrid, 0);
			buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			NextButton = new Button { Text = Translate("next") };
			NextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
			NextButton.Clicked += NextButton_Clicked;
			buttonGrid.Children.Add(NextButton);
			mainGrid.Children.Add(buttonGrid);

			Content = mainGrid;
		}
	}
}
