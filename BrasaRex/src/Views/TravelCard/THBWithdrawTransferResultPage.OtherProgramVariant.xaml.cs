/*
 * Builds a transfer-result screen entirely in code: a receipt layout drawn beneath the white
 * background, then header art, a result card, a success icon, save and share actions and a Done
 * button stacked on top. The save and share handlers each capture that hidden receipt into a
 * memory stream and pass its bytes to FileSaveExtension. The binding context is cached as the view
 * model, so Done can run its command before returning to the navigation root.
 */
using BrasaRex.Models;
using BrasaRex.Views.Custom;
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class THBWithdrawTransferResultPage : ContentPage
	{
		/// <summary>
		/// Set only in OnBindingContextChanged and read by DoneButton_Clicked, so a
		/// THBWithdrawTransferResultVM context must be assigned before Done is tapped.
		/// </summary>
		private THBWithdrawTransferResultVM viewModel;

		/// <summary>
		/// Added to the root before the white background so it is drawn underneath it: hidden from
		/// the user but still laid out, which lets it be captured as the receipt image.
		/// </summary>
		private AbsoluteLayout ReceiptView;
		private StackLayout ReceiptMainContent;
		private Label ReceiptHeaderLabel;
		private Label ReceiptTransactionDateLabel;
		private Label lblCopy;
		private Image headerBackgroundImage;
		private Image serverBackgroundImage;
		private CustomFrame MainFrame;
		private StackLayout MainContent;
		private Label HeaderLabel;
		private Label TransactionDateLabel;
		private Grid FromToGrid;
		private Label FromLabel;
		private Label ToLabel;
		private Image FromAccImage;
		private Image ToAccImage;
		private Label FromAccNameLabel;
		private Label ToAccNameLabel;
		private Label FromAccNoLabel;
		private Label ToAccNoLabel;
		private Image MainImageTransaction;
		private AbsoluteLayout MainAction;
		private AbsoluteLayout SaveAction;
		private Image SaveActionImage;
		private Label SaveActionLabel;
		private AbsoluteLayout ShareAction;
		private Image ShareActionImage;
		private Button DoneButton;

		public THBWithdrawTransferResultPage()
		{
			// Builds the full visual tree and assigns Content, so every field above is set once
			// this returns.
			InitializeComponent();

			// Hiding both the NavigationPage bar and the Shell bar leaves the page's own header
			// art at the top edge under either host.
			NavigationPage.SetHasNavigationBar(this, false);
			Shell.SetNavBarIsVisible(this, false);
		}

		/// <summary>
		/// Children are drawn in the order they are added, so later views sit on top of earlier
		/// ones.
		/// </summary>
		private void InitializeComponent()
		{
			var root = new AbsoluteLayout();

			// Receipt captured for saving and sharing
			ReceiptView = new AbsoluteLayout { BackgroundColor = Color.White };
			AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.SizeProportional);

			var receiptBackground = new NativeImage();
			AbsoluteLayout.SetLayoutBounds(receiptBackground, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(receiptBackground, AbsoluteLayoutFlags.SizeProportional);
			receiptBackground.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
			receiptBackground.SetValue(Image.AspectProperty, Aspect.AspectFill);
			ReceiptView.Children.Add(receiptBackground);

			ReceiptMainContent = new StackLayout { Spacing = 0 };
			AbsoluteLayout.SetLayoutBounds(ReceiptMainContent, new Rectangle(0, 0, 1, -1));
			AbsoluteLayout.SetLayoutFlags(ReceiptMainContent, AbsoluteLayoutFlags.WidthProportional);

			var receiptLogo = new NativeImage();
			receiptLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
			receiptLogo.SetValue(VisualElement.WidthRequestProperty, 80d);
			receiptLogo.SetValue(VisualElement.HeightRequestProperty, 125d);
			receiptLogo.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
			receiptLogo.SetValue(View.MarginProperty, new Thickness(30, 0, 0, 10));
			receiptLogo.SetValue(Image.AspectProperty, Aspect.Fill);
			ReceiptMainContent.Children.Add(receiptLogo);

			ReceiptHeaderLabel = new Label
			{
				Margin = new Thickness(30, 0, 30, 0),
				Text = Translate("receipt_header_transaction_receipt"),
				TextColor = StaticResource<Color>("BlackTwoColor")
			};
			ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
			ReceiptMainContent.Children.Add(ReceiptHeaderLabel);

			ReceiptTransactionDateLabel = new Label { Margin = new Thickness(30, -10, 30, 10) };
			ReceiptTransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
			ReceiptMainContent.Children.Add(ReceiptTransactionDateLabel);

			ReceiptView.Children.Add(ReceiptMainContent);

			lblCopy = new Label
			{
				Text = Translate("receipt_header_transaction_copy"),
				IsVisible = false,
				TextColor = StaticResource<Color>("BlackTwoColor")
			};
			AbsoluteLayout.SetLayoutBounds(lblCopy, new Rectangle(0.9, 0.1, 0.2, 0.2));
			AbsoluteLayout.SetLayoutFlags(lblCopy, AbsoluteLayoutFlags.All);
			lblCopy.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
			ReceiptView.Children.Add(lblCopy);

			root.Children.Add(ReceiptView);

			// Screen background
			var whiteBackground = new BoxView { Color = Color.White };
			AbsoluteLayout.SetLayoutBounds(whiteBackground, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(whiteBackground, AbsoluteLayoutFlags.SizeProportional);
			root.Children.Add(whiteBackground);

			headerBackgroundImage = new Image { Aspect = Aspect.AspectFill };
			AbsoluteLayout.SetLayoutBounds(headerBackgroundImage, new Rectangle(0, 0, 1, 332));
			AbsoluteLayout.SetLayoutFlags(headerBackgroundImage, AbsoluteLayoutFlags.WidthProportional);
			root.Children.Add(headerBackgroundImage);

			serverBackgroundImage = new Image { Aspect = Aspect.AspectFill };
			AbsoluteLayout.SetLayoutBounds(serverBackgroundImage, new Rectangle(0, 0, 1, 332));
			AbsoluteLayout.SetLayoutFlags(serverBackgroundImage, AbsoluteLayoutFlags.WidthProportional);
			root.Children.Add(serverBackgroundImage);

			var headerShade = new BoxView { Color = Color.FromHex("#4C000000") };
			AbsoluteLayout.SetLayoutBounds(headerShade, new Rectangle(0, 0, 1, 332));
			AbsoluteLayout.SetLayoutFlags(headerShade, AbsoluteLayoutFlags.WidthProportional);
			root.Children.Add(headerShade);

			var coverGradient = new Image
			{
				Aspect = Aspect.Fill,
				Source = ImageResource("BrasaRex.Images.Overview.cover_gradient.png")
			};
			AbsoluteLayout.SetLayoutBounds(coverGradient, new Rectangle(0, 272, 1, 60));
			AbsoluteLayout.SetLayoutFlags(coverGradient, AbsoluteLayoutFlags.WidthProportional);
			root.Children.Add(coverGradient);

			var transferGradient = new Image
			{
				Aspect = Aspect.Fill,
				Source = ImageResource("BrasaRex.Images.Transfer.transfer_gradient.png")
			};
			AbsoluteLayout.SetLayoutBounds(transferGradient, new Rectangle(0, 332, 1, 60));
			AbsoluteLayout.SetLayoutFlags(transferGradient, AbsoluteLayoutFlags.WidthProportional);
			root.Children.Add(transferGradient);

			var resultShadow = new Image
			{
				Margin = new Thickness(0, 104, 0, 144),
				Source = ImageResource("BrasaRex.Images.Transfer.result_shadow.png"),
				Aspect = Aspect.Fill
			};
			AbsoluteLayout.SetLayoutBounds(resultShadow, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(resultShadow, AbsoluteLayoutFlags.SizeProportional);
			root.Children.Add(resultShadow);

			var resultFooter = new Image
			{
				Margin = new Thickness(12, 0, 12, 0),
				TranslationY = -164,
				Aspect = Aspect.Fill,
				Source = ImageResource("BrasaRex.Images.Transfer.result_footer.png")
			};
			AbsoluteLayout.SetLayoutBounds(resultFooter, new Rectangle(0, 1, 1, 67));
			AbsoluteLayout.SetLayoutFlags(resultFooter, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
			root.Children.Add(resultFooter);

			// Result card
			MainFrame = new CustomFrame
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(0),
				HasShadow = false,
				Margin = new Thickness(12, 104, 12, 184),
				CornerRadius = 4f
			};
			AbsoluteLayout.SetLayoutBounds(MainFrame, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(MainFrame, AbsoluteLayoutFlags.SizeProportional);

			var mainScroll = new ScrollView();
			MainContent = new StackLayout { Spacing = 0 };

			HeaderLabel = new Label
			{
				Text = Translate("result_transfer_successful"),
				Margin = new Thickness(0, 50, 0, 0)
			};
			HeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
			HeaderLabel.FontSize = 22;
			HeaderLabel.TextColor = StaticResource<Color>("BlackTwoColor");
			HeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
			HeaderLabel.HorizontalOptions = LayoutOptions.Center;
			MainContent.Children.Add(HeaderLabel);

			TransactionDateLabel = new Label { Margin = new Thickness(0, -4, 0, 10) };
			TransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			TransactionDateLabel.HorizontalTextAlignment = TextAlignment.Center;
			TransactionDateLabel.HorizontalOptions = LayoutOptions.Center;
			MainContent.Children.Add(TransactionDateLabel);

			FromToGrid = new Grid
			{
				IsVisible = false,
				RowSpacing = 0,
				ColumnSpacing = 0,
				Margin = new Thickness(40, 10, 20, 0)
			};
			FromToGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			FromToGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
			FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			FromToGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
			FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			FromToGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			FromLabel = new Label
			{
				Style = StaticResource<Style>("Style-Label-SubBodyMedium"),
				TextColor = StaticResource<Color>("WarmGrayColor"),
				Text = Translate("result_label_from"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetRow(FromLabel, 0);
			Grid.SetColumn(FromLabel, 0);
			FromToGrid.Children.Add(FromLabel);

			ToLabel = new Label
			{
				Style = StaticResource<Style>("Style-Label-SubBodyMedium"),
				TextColor = StaticResource<Color>("WarmGrayColor"),
				Text = Translate("result_label_to"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetRow(ToLabel, 3);
			Grid.SetColumn(ToLabel, 0);
			FromToGrid.Children.Add(ToLabel);

			FromAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
			var fromAccFrame = CreateAccountImageFrame(FromAccImage);
			Grid.SetRow(fromAccFrame, 1);
			Grid.SetColumn(fromAccFrame, 0);
			FromToGrid.Children.Add(fromAccFrame);

			ToAccImage = new Image { Aspect = Aspect.AspectFill, WidthRequest = 20, HeightRequest = 20 };
			var toAccFrame = CreateAccountImageFrame(ToAccImage);
			Grid.SetRow(toAccFrame, 4);
			Grid.SetColumn(toAccFrame, 0);
			FromToGrid.Children.Add(toAccFrame);

			FromAccNameLabel = new Label
			{
				Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
				Text = "Jane Sample",
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap
			};
			Grid.SetRow(FromAccNameLabel, 0);
			Grid.SetColumn(FromAccNameLabel, 1);
			FromToGrid.Children.Add(FromAccNameLabel);

			ToAccNameLabel = new Label
			{
				Style = StaticResource<Style>("Style-Label-RoboSubBodyMedium"),
				Text = "SAMPLE SHOP",
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap
			};
			Grid.SetRow(ToAccNameLabel, 3);
			Grid.SetColumn(ToAccNameLabel, 1);
			FromToGrid.Children.Add(ToAccNameLabel);

			FromAccNoLabel = new Label
			{
				Style = StaticResource<Style>("Style-Label-Small"),
				Text = "000-0-00000-1",
				TextColor = StaticResource<Color>("BrownishGrayColor"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap
			};
			Grid.SetRow(FromAccNoLabel, 1);
			Grid.SetColumn(FromAccNoLabel, 1);
			FromToGrid.Children.Add(FromAccNoLabel);

			ToAccNoLabel = new Label
			{
				Style = StaticResource<Style>("Style-Label-Small"),
				Text = "000-0-00000-2",
				TextColor = StaticResource<Color>("BrownishGrayColor"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap
			};
			Grid.SetRow(ToAccNoLabel, 4);
			Grid.SetColumn(ToAccNoLabel, 1);
			FromToGrid.Children.Add(ToAccNoLabel);

			MainContent.Children.Add(FromToGrid);

			var separator = new BoxView
			{
				HeightRequest = 1,
				Color = StaticResource<Color>("LineSeparatorColor"),
				Margin = new Thickness(0, 16, 0, 10)
			};
			MainContent.Children.Add(separator);

			mainScroll.Content = MainContent;
			MainFrame.Content = mainScroll;
			root.Children.Add(MainFrame);

			// Success icon
			var iconBackground = new BoxView
			{
				Color = Color.White,
				CornerRadius = new CornerRadius(36.5)
			};
			AbsoluteLayout.SetLayoutBounds(iconBackground, new Rectangle(0.5, 80, 73, 73));
			AbsoluteLayout.SetLayoutFlags(iconBackground, AbsoluteLayoutFlags.XProportional);
			root.Children.Add(iconBackground);

			MainImageTransaction = new Image
			{
				Aspect = Aspect.AspectFill,
				Source = ImageResource("BrasaRex.Images.Transfer.transfer_success.png")
			};
			AbsoluteLayout.SetLayoutBounds(MainImageTransaction, new Rectangle(0.5, 87, 60, 60));
			AbsoluteLayout.SetLayoutFlags(MainImageTransaction, AbsoluteLayoutFlags.XProportional);
			root.Children.Add(MainImageTransaction);

			// Save and share actions
			MainAction = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(MainAction, new Rectangle(0, 1, 1, 184));
			AbsoluteLayout.SetLayoutFlags(MainAction, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

			var actionContainer = new StackLayout { Spacing = 0 };
			AbsoluteLayout.SetLayoutBounds(actionContainer, new Rectangle(0, 46, 1, 64));
			AbsoluteLayout.SetLayoutFlags(actionContainer, AbsoluteLayoutFlags.WidthProportional);

			var actionRow = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0
			};

			SaveAction = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 112, HeightRequest = 64 };
			SaveActionImage = new Image { Source = ImageResource("BrasaRex.Images.Transfer.result_save.png") };
			AbsoluteLayout.SetLayoutBounds(SaveActionImage, new Rectangle(0.5, 0, 40, 40));
			AbsoluteLayout.SetLayoutFlags(SaveActionImage, AbsoluteLayoutFlags.XProportional);
			var saveTap = new TapGestureRecognizer();
			saveTap.Tapped += SaveActionImage_Tapped;
			SaveActionImage.GestureRecognizers.Add(saveTap);
			SaveAction.Children.Add(SaveActionImage);

			SaveActionLabel = new Label();
			AbsoluteLayout.SetLayoutBounds(SaveActionLabel, new Rectangle(0.5, 48, 1.2, 40));
			AbsoluteLayout.SetLayoutFlags(SaveActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			SaveActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
			SaveActionLabel.HorizontalTextAlignment = TextAlignment.Center;
			SaveActionLabel.Text = Translate("result_action_save_receipt");
			SaveAction.Children.Add(SaveActionLabel);
			actionRow.Children.Add(SaveAction);

			ShareAction = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Center, WidthRequest = 112, HeightRequest = 64 };
			ShareActionImage = new Image { Source = ImageResource("BrasaRex.Images.Transfer.result_share.png") };
			AbsoluteLayout.SetLayoutBounds(ShareActionImage, new Rectangle(0.5, 0, 40, 40));
			AbsoluteLayout.SetLayoutFlags(ShareActionImage, AbsoluteLayoutFlags.XProportional);
			var shareTap = new TapGestureRecognizer();
			shareTap.Tapped += ShareActionImage_Tapped;
			ShareActionImage.GestureRecognizers.Add(shareTap);
			ShareAction.Children.Add(ShareActionImage);

			var shareActionLabel = new Label();
			AbsoluteLayout.SetLayoutBounds(shareActionLabel, new Rectangle(0.5, 48, 1.2, 40));
			AbsoluteLayout.SetLayoutFlags(shareActionLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			shareActionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
			shareActionLabel.HorizontalTextAlignment = TextAlignment.Center;
			shareActionLabel.Text = Translate("result_action_share");
			ShareAction.Children.Add(shareActionLabel);
			actionRow.Children.Add(ShareAction);

			actionContainer.Children.Add(actionRow);
			MainAction.Children.Add(actionContainer);
			root.Children.Add(MainAction);

			DoneButton = new Button();
			AbsoluteLayout.SetLayoutBounds(DoneButton, new Rectangle(0, 1, 1, 54));
			AbsoluteLayout.SetLayoutFlags(DoneButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
			DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
			DoneButton.Text = Translate("result_button_done");
			DoneButton.Clicked += DoneButton_Clicked;
			root.Children.Add(DoneButton);

			Content = root;
		}

		/// <summary>
		/// A 20x20 frame with corner radius 10 clips the account image to a circle.
		/// </summary>
		private static Frame CreateAccountImageFrame(Image accountImage)
		{
			return new Frame
			{
				BorderColor = Color.Transparent,
				BackgroundColor = Color.Transparent,
				WidthRequest = 20,
				HeightRequest = 20,
				CornerRadius = 10f,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				HasShadow = false,
				Padding = new Thickness(0),
				IsClippedToBounds = true,
				Content = accountImage
			};
		}

		private static string Translate(string key)
		{
			var extension = new TranslateExtension { ClassName = "TransferResources", Text = key };
			// Resolves the text once, when the page is built; the label is not bound to it
			// afterwards.
			return (string)((IMarkupExtension)extension).ProvideValue(null);
		}

		/// <summary>
		/// Like Translate, it calls the markup extension directly with a null service provider,
		/// turning an embedded resource name into an ImageSource.
		/// </summary>
		private static ImageSource ImageResource(string source)
		{
			var extension = new ImageResourceExtension { Source = source };
			return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
		}

		private static T StaticResource<T>(string key)
		{
			// Throws if the key is missing from the application resources or the value is not of
			// type T.
			return (T)Application.Current.Resources[key];
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Null when the binding context is any other type.
			viewModel = BindingContext as THBWithdrawTransferResultVM;
		}

		/// <summary>
		/// Each tap captures the receipt anew, so the saved image reflects its current contents.
		/// </summary>
		private async void SaveActionImage_Tapped(object sender, EventArgs e)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				await ReceiptView.CaptureAsync(stream);

				// An empty capture saves nothing and shows no message.
				if (!stream.CanRead || stream.Length == 0) return;

				// The file name is stamped to the second, so two saves in the same second get the
				// same name.
				await FileSaveExtension.SaveImage(
					CommonResource.GetWord("menu_travelcard_thb_messageSavedTransfer"),
					stream.ToArray(),
					MyPath.TRANSFER,
					$"TransferTHBAndWithdraw_{DateTime.Now:ddMMyyyyHHmmss}");
			}
		}

		/// <summary>
		/// The share name ends in .jpg, while the save name carries no extension.
		/// </summary>
		private async void ShareActionImage_Tapped(object sender, EventArgs e)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				await ReceiptView.CaptureAsync(stream);

				// Same empty-capture guard as saving: nothing is shared.
				if (!stream.CanRead || stream.Length == 0) return;

				await FileSaveExtension.ShareImage(
					stream.ToArray(),
					$"TransferTHBAndWithdraw_{DateTime.Now:ddMMyyyyHHmmss}.jpg");
			}
		}

		/// <summary>
		/// Being async void, any exception from the command or the pop is not returned to a caller.
		/// </summary>
		private async void DoneButton_Clicked(object sender, EventArgs e)
		{
			// The command runs before the page stack is popped back to the root.
			viewModel.NavCommand.Execute(null);
			// Pops every page above the root, not just this one.
			await Navigation.PopToRootAsync();
		}
	}
}
