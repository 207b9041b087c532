/*
 * Builds a Xamarin.Forms page in code: a blurred header with from-account and product, a body
 * stacking an account list over an amount-and-note preview, a Next button, and a hidden loading
 * overlay.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Services.Converter;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.MarketPlace {
	public partial class MKPPrePaymentResultPage : ContentPage {
		/// <summary>
		/// Handed to the account item template through parentValues, along with the list, its
		/// container and the root grid.
		/// </summary>
		private Grid bottomLayout;
		/// <summary>
		/// Spans all three root rows, so showing it covers the Next button too.
		/// </summary>
		private AbsoluteLayout _asllLoading;
		private Button _btnNext;
		private AndroidBlurImage _iBlur;
		private NavigationBar backButton;
		private CircleImage _ciFromAccountImage;
		private Image Pointer;
		private AbsoluteLayout accountListContent;
		private AbsoluteLayout previewContent;
		private Label AmountHeaderLabel;
		private Label AmountLabel;
		private Image NoteIconImage;
		private Label NoteDetailLabel;
		/// <summary>
		/// Builds the page in code; overlay is added after body so it draws on top.
		/// </summary>
		private void InitializeComponent() {
			ResourceDictionary appResources = Application.Current.Resources;

			var transferAmountConverter = new TransferAmountConverter();
			var mkpAccNoConverter = new MKPAccountNoConverter();
			Resources = new ResourceDictionary {
				{ "TransferAmountConverter", transferAmountConverter },
				{ "BalanceConverter", new AccountBalanceConverter() },
				{ "CurrencyConverter", new AccountCurrencyConverter() },
				{ "MKPAccNoConverter", mkpAccNoConverter },
				{ "AccountImageConverter", new MKPFromAccountImageConverter() }
			};
			NavigationPage.SetHasNavigationBar(this, false);

			var rootGrid = new Grid();
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(185) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });

			// Header
			var headerLayout = new AbsoluteLayout { IsClippedToBounds = true, BackgroundColor = Color.Black };
			Grid.SetRow(headerLayout, 0);

			_iBlur = new AndroidBlurImage { Aspect = Aspect.AspectFill };
			AbsoluteLayout.SetLayoutBounds(_iBlur, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(_iBlur, AbsoluteLayoutFlags.SizeProportional);
			headerLayout.Children.Add(_iBlur);

			var blurView = new BlurView();
			AbsoluteLayout.SetLayoutBounds(blurView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(blurView, AbsoluteLayoutFlags.SizeProportional);
			headerLayout.Children.Add(blurView);

			var dimBox = new BoxView { Color = Color.FromHex("#4F000000") };
			AbsoluteLayout.SetLayoutBounds(dimBox, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(dimBox, AbsoluteLayoutFlags.SizeProportional);
			headerLayout.Children.Add(dimBox);

			backButton = new NavigationBar();
			AbsoluteLayout.SetLayoutBounds(backButton, new Rectangle(0, 0, 1, 60));
			AbsoluteLayout.SetLayoutFlags(backButton, AbsoluteLayoutFlags.WidthProportional);
			backButton.SetValue(NavigationBar.IsWhiteButtonProperty, true);
			headerLayout.Children.Add(backButton);

			var summaryLayout = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(summaryLayout, new Rectangle(0, 62, 1, 120));
			AbsoluteLayout.SetLayoutFlags(summaryLayout, AbsoluteLayoutFlags.WidthProportional);

			var fromAccountLayout = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(fromAccountLayout, new Rectangle(0, 12, 0.5, 50));
			AbsoluteLayout.SetLayoutFlags(fromAccountLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			var fromAccountTap = new TapGestureRecognizer();
			fromAccountTap.Tapped += FromAccount_Tapped;
			fromAccountLayout.GestureRecognizers.Add(fromAccountTap);

			_ciFromAccountImage = new CircleImage { Aspect = Aspect.AspectFill };
			AbsoluteLayout.SetLayoutBounds(_ciFromAccountImage, new Rectangle(0.5, 0, 50, 50));
			AbsoluteLayout.SetLayoutFlags(_ciFromAccountImage, AbsoluteLayoutFlags.PositionProportional);
			fromAccountLayout.Children.Add(_ciFromAccountImage);
			summaryLayout.Children.Add(fromAccountLayout);

			var fromAccountNameLabel = new CustomLabel();
			AbsoluteLayout.SetLayoutBounds(fromAccountNameLabel, new Rectangle(0, 62, 0.5, 30));
			AbsoluteLayout.SetLayoutFlags(fromAccountNameLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			fromAccountNameLabel.SetBinding(Label.TextProperty, new Binding("FromAccount", converter: (IValueConverter)appResources["accountNickNameConverter"]));
			fromAccountNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
			fromAccountNameLabel.TextColor = Color.White;
			fromAccountNameLabel.HorizontalTextAlignment = TextAlignment.Center;
			fromAccountNameLabel.IsEllipsize = true;
			summaryLayout.Children.Add(fromAccountNameLabel);

			var fromAccountNoLabel = new CustomLabel();
			AbsoluteLayout.SetLayoutBounds(fromAccountNoLabel, new Rectangle(0, 86, 0.5, 20));
			AbsoluteLayout.SetLayoutFlags(fromAccountNoLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			fromAccountNoLabel.SetBinding(Label.TextProperty, new Binding("FromAccount", converter: mkpAccNoConverter));
			fromAccountNoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			fromAccountNoLabel.TextColor = Color.White;
			fromAccountNoLabel.HorizontalTextAlignment = TextAlignment.Center;
			fromAccountNoLabel.IsEllipsize = true;
			summaryLayout.Children.Add(fromAccountNoLabel);

			var arrowImage = new Image();
			AbsoluteLayout.SetLayoutBounds(arrowImage, new Rectangle(0.5, 30, 24, 16));
			AbsoluteLayout.SetLayoutFlags(arrowImage, AbsoluteLayoutFlags.XProportional);
			arrowImage.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.Transfer.transfer_arrow.png" }).ProvideValue(null);
			summaryLayout.Children.Add(arrowImage);

			var productLayout = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(productLayout, new Rectangle(1, 12, 0.5, 50));
			AbsoluteLayout.SetLayoutFlags(productLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

			var productImage = new CircleImage();
			productImage.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.Insurance.protect_round.png" }).ProvideValue(null);
			AbsoluteLayout.SetLayoutBounds(productImage, new Rectangle(0.5, 0, 50, 50));
			AbsoluteLayout.SetLayoutFlags(productImage, AbsoluteLayoutFlags.PositionProportional);
			productImage.Aspect = Aspect.AspectFill;
			productLayout.Children.Add(productImage);
			summaryLayout.Children.Add(productLayout);

			var productNameLabel = new CustomLabel();
			AbsoluteLayout.SetLayoutBounds(productNameLabel, new Rectangle(1, 62, 0.5, 30));
			AbsoluteLayout.SetLayoutFlags(productNameLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			productNameLabel.Text = (string)((IMarkupExtension)new TranslateExtension { ClassName = "OverviewResources", Text = "grid_menu_38" }).ProvideValue(null);
			productNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
			productNameLabel.TextColor = Color.White;
			productNameLabel.HorizontalTextAlignment = TextAlignment.Center;
			productNameLabel.IsEllipsize = true;
			summaryLayout.Children.Add(productNameLabel);
			headerLayout.Children.Add(summaryLayout);

			Pointer = new Image { IsVisible = false, Aspect = Aspect.AspectFit };
			AbsoluteLayout.SetLayoutBounds(Pointer, new Rectangle(0.5, 174, 17, 11));
			AbsoluteLayout.SetLayoutFlags(Pointer, AbsoluteLayoutFlags.XProportional);
			Pointer.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.Transfer.triangle.png" }).ProvideValue(null);
			headerLayout.Children.Add(Pointer);
			rootGrid.Children.Add(headerLayout);

			// Body
			bottomLayout = new Grid();
			Grid.SetRow(bottomLayout, 1);

			accountListContent = new AbsoluteLayout { IsVisible = false, IsClippedToBounds = false };
			AbsoluteLayout.SetLayoutFlags(accountListContent, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(accountListContent, new Rectangle(0, 0, 1, 1));

			var accountList = new ListView(ListViewCachingStrategy.RetainElement);
			AbsoluteLayout.SetLayoutFlags(accountList, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(accountList, new Rectangle(0, 0, 1, 1));
			accountList.RowHeight = 80;
			accountList.SetBinding(ListView.ItemsSourceProperty, new Binding("Accounts"));
			accountList.ItemSelected += Account_Selected;
			accountList.BackgroundColor = Color.White;
			accountList.SeparatorVisibility = SeparatorVisibility.None;

			var accountItemTemplate = new AccountItemTemplate();
			var accountTemplate = new DataTemplate(accountItemTemplate.LoadDataTemplate);
			accountItemTemplate.parentValues = new object[] { accountTemplate, accountList, accountListContent, bottomLayout, rootGrid, null, this };
			accountItemTemplate.root = this;
			accountList.ItemTemplate = accountTemplate;
			accountListContent.Children.Add(accountList);
			bottomLayout.Children.Add(accountListContent);

			previewContent = new AbsoluteLayout {
				IsClippedToBounds = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var previewGrid = new Grid();
			AbsoluteLayout.SetLayoutFlags(previewGrid, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(previewGrid, new Rectangle(0, 0, 1, 1));
			previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			previewGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var amountLayout = new AbsoluteLayout {
				VerticalOptions = LayoutOptions.StartAndExpand,
				Padding = new Thickness(0, 50, 0, 0)
			};
			Grid.SetRow(amountLayout, 0);

			AmountHeaderLabel = new Label();
			AbsoluteLayout.SetLayoutBounds(AmountHeaderLabel, new Rectangle(0, 0, 1, 26));
			AbsoluteLayout.SetLayoutFlags(AmountHeaderLabel, AbsoluteLayoutFlags.WidthProportional);
			AmountHeaderLabel.Text = (string)((IMarkupExtension)new TranslateExtension { ClassName = "TransferResources", Text = "transfer_label_amount" }).ProvideValue(null);
			AmountHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
			AmountHeaderLabel.TextColor = (Color)appResources["BlackTwoColor"];
			AmountHeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
			amountLayout.Children.Add(AmountHeaderLabel);

			var amountOuterStack = new StackLayout { Orientation = StackOrientation.Vertical };
			AbsoluteLayout.SetLayoutBounds(amountOuterStack, new Rectangle(0, 12, 1, 26));
			AbsoluteLayout.SetLayoutFlags(amountOuterStack, AbsoluteLayoutFlags.WidthProportional);

			var amountStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };

			AmountLabel = new Label();
			AmountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: transferAmountConverter));
			AmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Input");
			AmountLabel.TextColor = (Color)appResources["BlackTwoColor"];
			AmountLabel.VerticalTextAlignment = TextAlignment.Start;
			amountStack.Children.Add(AmountLabel);

			var currencyLabel = new Label { Text = "THB", Margin = new Thickness(0, 8, 0, 0) };
			currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			currencyLabel.TextColor = (Color)appResources["BlackTwoColor"];
			amountStack.Children.Add(currencyLabel);
			amountOuterStack.Children.Add(amountStack);
			amountLayout.Children.Add(amountOuterStack);

			var balanceLabel = new Label();
			balanceLabel.SetBinding(Label.TextProperty, new Binding("AvailableBalance"));
			AbsoluteLayout.SetLayoutBounds(balanceLabel, new Rectangle(0, 64, 1, 26));
			AbsoluteLayout.SetLayoutFlags(balanceLabel, AbsoluteLayoutFlags.WidthProportional);
			balanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
			balanceLabel.HorizontalTextAlignment = TextAlignment.Center;
			amountLayout.Children.Add(balanceLabel);
			previewGrid.Children.Add(amountLayout);

			var separator = new BoxView { Margin = new Thickness(0) };
			Grid.SetRow(separator, 1);
			separator.Color = (Color)appResources["WhiteFourColor"];
			previewGrid.Children.Add(separator);

			var noteStack = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
			Grid.SetRow(noteStack, 2);

			var noteHeaderLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			noteHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			noteHeaderLabel.TextColor = (Color)appResources["WarmGrayColor"];
			noteHeaderLabel.Text = (string)((IMarkupExtension)new TranslateExtension { ClassName = "TransferResources", Text = "transfer_label_note" }).ProvideValue(null);
			noteStack.Children.Add(noteHeaderLabel);

			NoteIconImage = new Image { Aspect = Aspect.AspectFit };
			NoteIconImage.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.Transfer.transfer_note.png" }).ProvideValue(null);
			var noteIconTap = new TapGestureRecognizer();
			noteIconTap.Tapped += Note_Tapped;
			NoteIconImage.GestureRecognizers.Add(noteIconTap);
			noteStack.Children.Add(NoteIconImage);

			NoteDetailLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			NoteDetailLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
			NoteDetailLabel.Text = (string)((IMarkupExtension)new TranslateExtension { ClassName = "TransferResources", Text = "transfer_label_add_note" }).ProvideValue(null);
			var noteDetailTap = new TapGestureRecognizer();
			noteDetailTap.Tapped += Note_Tapped;
			NoteDetailLabel.GestureRecognizers.Add(noteDetailTap);
			noteStack.Children.Add(NoteDetailLabel);
			previewGrid.Children.Add(noteStack);

			previewContent.Children.Add(previewGrid);
			bottomLayout.Children.Add(previewContent);
			rootGrid.Children.Add(bottomLayout);

			// Loading overlay
			_asllLoading = new AbsoluteLayout { IsVisible = false };
			Grid.SetRow(_asllLoading, 0);
			Grid.SetRowSpan(_asllLoading, 3);

			var loadingBackground = new BoxView { BackgroundColor = Color.FromHex("#80000000") };
			AbsoluteLayout.SetLayoutBounds(loadingBackground, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(loadingBackground, AbsoluteLayoutFlags.All);
			_asllLoading.Children.Add(loadingBackground);

			var loadingIndicator = new ActivityIndicator { IsRunning = true };
			loadingIndicator.Color = (Color)appResources["YellowColor"];
			AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0.5, 0.5, 32, 32));
			AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.PositionProportional);
			_asllLoading.Children.Add(loadingIndicator);
			rootGrid.Children.Add(_asllLoading);

			// Next button
			_btnNext = new Button();
			Grid.SetRow(_btnNext, 2);
			_btnNext.Text = (string)((IMarkupExtension)new TranslateExtension { ClassName = "StringResources", Text = "button_NEXT" }).ProvideValue(null);
			_btnNext.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
			_btnNext.Clicked += Next_Clicked;
			_btnNext.IsVisible = true;
			rootGrid.Children.Add(_btnNext);

			var contentView = new ContentView { Content = rootGrid };
			accountItemTemplate.parentValues[5] = contentView;
			Content = contentView;
		}
	}
}
