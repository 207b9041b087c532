/*
 * Shows a transfer preview built in code by InitializeComponent: a blurred header, the source and
 * destination accounts, the amount, the result rows and a note. Init then subscribes to
 * MessagingCenter messages that set the note. Tapping the source account opens a list fetched
 * through TransferService. A row tap stores the account in the view model and closes the list
 * through CloseAccounts, while isSelectedAccount records whether the list is open. Note taps push
 * a NoteInputPage popup whose command sends the current note and its tag choices, and UnInit drops
 * the subscriptions when the page goes back or disappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Emoji.Renderer.Controls;
using BrasaRex.Custom;
using BrasaRex.Views.Custom;
using BrasaRex.ViewModels;
using Newtonsoft.Json;
using BrasaRex.Customs;
using BrasaRex.Helpers;
using BrasaRex.Models;
using System.Windows.Input;
using Xamarin.Forms.Internals;
using BrasaRex.Views.Scholarship;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.SecondaryTransfer;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.BalanceTransfer;

namespace BrasaRex.Views.FacebookPay
{
	public partial class FBPreviewTransferPage : ContentPage
	{
		/// <summary>
		/// Hidden at first; it is animated in when the account list opens and out again when the
		/// list closes.
		/// </summary>
		NavigationBar closeButton;
		AbsoluteLayout AccountSelectionPanel;
		AbsoluteLayout fromCircleImage;
		CustomLabel FromAccountLabel;
		CustomLabel FromAccountSmallLabel;
		Image ArrowImage;
		CustomLabel ToAccountLabel;
		CustomLabel ToAccountSmallLabel;
		AbsoluteLayout bottomLayout;
		AbsoluteLayout accountListContent;
		ListView accountListView;
		ActivityIndicator accountListWaitingSign;
		Grid previewContent;
		Label AmountHeaderLabel;
		Label AmountLabel;
		Label NoteIconLabel;
		AbsoluteLayout NoteIconImageWrapper;
		/// <summary>
		/// SetNoteDetail swaps its source between the add-note and close-note icons.
		/// </summary>
		Image NoteIconImage;
		Label NoteDetailLabel;
		Image Pointer;

		/// <summary>
		/// InitializeComponent runs first, so the note views exist before any note message can
		/// reach the handlers.
		/// </summary>
		public FBPreviewTransferPage()
		{
			InitializeComponent();
			Init();
		}
		/// <summary>
		/// The subscriptions are keyed on this page instance, so each Unsubscribe(this, ...)
		/// removes only this page's handler.
		/// </summary>
		void Init()
		{
			// Unsubscribing first keeps Init idempotent, so a page built twice never holds two
			// handlers that would each send a note.
			MessagingCenter.Unsubscribe<RoundFilterButton<ResultRowItem>, ResultRowItem>(this, Settings.NoteMessageTag);
			// A tapped tag chip is re-sent as a "Note" message from this page, so the note popup
			// gets the chosen tag's text.
			MessagingCenter.Subscribe<RoundFilterButton<ResultRowItem>, ResultRowItem>(this, Settings.NoteMessageTag, (sender, item) => {
				MessagingCenter.Send(this, "Note", new NoteModel
				{
					Text = item.Value,
				});
			});

			MessagingCenter.Unsubscribe<FBPreviewTransferPage, NoteModel>(this, "CustomNote");
			// Only a confirmed note is applied; when IsOk is false the current note stays as it
			// is.
			MessagingCenter.Subscribe<FBPreviewTransferPage, NoteModel>(this, "CustomNote", (sender, item) => {
				if(item.IsOk){
					SetNoteDetail(item.Text);
				}
			});

			MessagingCenter.Unsubscribe<FBPreviewTransferPage,string >(this, "SetNote");
			// Unlike "CustomNote", this sets the note with no confirmation check, and null or
			// empty resets it to the add-note state.
			MessagingCenter.Subscribe<FBPreviewTransferPage,string >(this, "SetNote", (sender , text) => {
				SetNoteDetail(text);
			});
		}
		/// <summary>
		/// As an async void method it returns to its caller at once, so the handlers are removed
		/// about 200 ms after a back press or disappearance.
		/// </summary>
		async void UnInit()
		{
			// The delay lets messages already in flight during the page transition still reach
			// this page before its handlers go.
			await Task.Delay(200);
			MessagingCenter.Unsubscribe<FBPreviewTransferPage, NoteModel>(this, "CustomNote");
			MessagingCenter.Unsubscribe<FBPreviewTransferPage,string >(this, "SetNote");
			MessagingCenter.Unsubscribe<RoundFilterButton<ResultRowItem>, ResultRowItem>(this, Settings.NoteMessageTag);
		}
		void SetNoteDetail(string text){
			// Null and empty both count as no note, so the icon and label go back to their
			// add-note look.
			if (String.IsNullOrEmpty(text))
			{
				NoteIconLabel.Text = FormatHelper.GetTranslate("transfer_label_add_note");
				// NoteIconLabel is shifted by the same 38 units as the note detail label, in the opposite
				// direction for each state.
				NoteIconLabel.TranslationY = 38;
				NoteDetailLabel.IsVisible = false;
				NoteIconImage.Source = "transfer_icon_add_note.png";
			}
			else
			{
				NoteIconLabel.Text = FormatHelper.GetTranslate("transfer_label_note");
				NoteDetailLabel.IsVisible = true;
				NoteIconImage.Source = "transfer_icon_close_note.png";
				NoteIconLabel.TranslationY = -38;
			}
			// The note is copied to the view model only once a binding context exists; before
			// that, only the label changes.
			if (BindingContext != null)
			{
				(BindingContext as FBPreviewTransferViewModel).Note = text;
			}

			// This runs after the state switch, so empty text also empties the detail label, which
			// is already hidden in that state.
			NoteDetailLabel.Text = text;
		}

		protected override bool OnBackButtonPressed()
		{
			UnInit();
			return base.OnBackButtonPressed();
		}

		protected override void OnDisappearing()
		{
			UnInit();
			base.OnDisappearing();
		}

		/// <summary>
		/// Set to true while the account list is open; Handle_Tapped toggles on it, and
		/// Handle_ItemTapped accepts rows only while it is true.
		/// </summary>
		bool isSelectedAccount;
		/// <summary>
		/// Holds the source account captured when the list opens; the source image and labels are
		/// bound to it directly.
		/// </summary>
		FBAccount FromAccount;

		void Handle_Tapped(object sender, System.EventArgs e)
		{
			// One tap opens the source account picker; a second tap on the same element closes it
			// without changing the account.
			if (!isSelectedAccount)
			{
				isSelectedAccount = true;
				// The labels are pointed at this account directly, so they keep showing it while
				// the list is open.
				FromAccount = (BindingContext as FBPreviewTransferViewModel).FromAccount;
				fromCircleImage.BindingContext = FromAccount;
				FromAccountLabel.BindingContext = FromAccount;
				FromAccountSmallLabel.BindingContext = FromAccount;
				bottomLayout.IsVisible = false;
				accountListContent.IsVisible = true;
				closeButton.AnimationOpen();
				AccountSelectionPanel.AnimationOpen();
				AccountSelectionPanel.TranslateTo(0, 0);

				// The request model comes from the service and is filled from the current source
				// account, so the list is fetched for that account.
				var service = new TransferService() {  };
				var model = service.GetTransferAccountListRequest();
				model.AccountType = FromAccount.AccountType;
				model.AccountNo = FromAccount.AccountNo;
				// The fee types are joined with a leading comma: types "A" and "B" give ",A,B",
				// and an empty list gives "".
				model.Type = ((BindingContext as FBPreviewTransferViewModel).Root as TransferPage).hasFeeTypeList.Select(c => c.Type).Aggregate("",(a,b)=>a+","+b);


				this.accountListWaitingSign.IsVisible = true;
				this.accountListView.IsEnabled = false;

				// The list stays disabled until the completion callback runs, so it cannot be
				// tapped while the request is pending.
				service.GetTransferAccountList(model, result => {
					// On a failed result Accounts is left as it was, so the list keeps its earlier
					// rows.
					if (result.IsSuccess)
					{
						(BindingContext as FBPreviewTransferViewModel).Accounts = result.Accounts;
					}
				}, () => {
					// Hiding the spinner and re-enabling the list happen only in this second
					// callback.
					this.accountListWaitingSign.IsVisible = false;
					this.accountListView.IsEnabled = true;
				});
			}
			else
			{
				CloseAccounts(true);
			}
		}

		/// <summary>
		/// With hasCanceled true, this only closes the list and restores the panel; with false, it
		/// also rebinds the source views to the given account. Both paths first clear the view
		/// model's destination account and end with isSelectedAccount false.
		/// </summary>
		public void CloseAccounts(bool hasCanceled = false, FBAccount account = null)
		{
			// Marshalled to the main thread because this can be called from outside the UI thread.
			Device.BeginInvokeOnMainThread(() => {
				(BindingContext as FBPreviewTransferViewModel).ClearToAccount();
				if (hasCanceled)
				{
					accountListContent.AnimationClose();
					// Moves the panel to a vertical offset of 115, the position it returns to on
					// every close, after TranslateTo(0, 0) raised it when the list opened.
					AccountSelectionPanel.TranslateTo(0, 115);
					bottomLayout.IsVisible = true;
					closeButton.AnimationClose();
					isSelectedAccount = false;
				}
				else
				{
					// A null account clears the bindings on the source labels, so callers that
					// pass false should also pass the chosen account.
					fromCircleImage.BindingContext = account;
					FromAccountLabel.BindingContext = account;
					FromAccountSmallLabel.BindingContext = account;
					accountListContent.AnimationClose();
					AccountSelectionPanel.TranslateTo(0, 115);
					bottomLayout.IsVisible = true;
					closeButton.AnimationClose();
					isSelectedAccount = false;
				}
			});
		}

		void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection right away means tapping the same row again still raises
			// ItemTapped.
			accountListView.SelectedItem = null;
		}

		void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Taps are ignored once the picker is closed, so a row tapped during the close
			// animation selects nothing.
			if (isSelectedAccount)
			{
				var account = e.Item as FBAccount;
				(BindingContext as FBPreviewTransferViewModel).SelectedTransferAccount(account);
				CloseAccounts(false, account);
			}
		}

		/// <summary>
		/// The command is handed to NoteInputPage. When it runs, it dismisses the amount input and
		/// sends the current note text, tagged with NoteInputMessage, together with the ten
		/// translated quick-note tags.
		/// </summary>
		void Note_Tapped(object sender, System.EventArgs e)
		{
			ICommand command =  new Command((obj) =>
			{
				(BindingContext as FBPreviewTransferViewModel).Amount.ResignFirstResponder();
				MessagingCenter.Send(this, Settings.NoteInputMessage, new Note
				{ 
					Commit = NoteDetailLabel.Text,
					Tag = Settings.NoteInputMessage,
					Type = Settings.NoteDefaultType,
					Tags = new List<string>
					{
						FormatHelper.GetTranslate("transfer_note_food"),
                        FormatHelper.GetTranslate("transfer_note_call"),
                        FormatHelper.GetTranslate("transfer_note_examination"),
                        FormatHelper.GetTranslate("transfer_note_tuition_fees"),
                        FormatHelper.GetTranslate("transfer_note_gifts"),
                        FormatHelper.GetTranslate("transfer_note_text"),
                        FormatHelper.GetTranslate("transfer_note_new_year"),
                        FormatHelper.GetTranslate("transfer_note_travel"),
                        FormatHelper.GetTranslate("transfer_note_water"),
                        FormatHelper.GetTranslate("transfer_note_electricity")
					}
				});
			});
			var page = new NoteInputPage(command);
			Navigation.PushPopupAsync(page, false);
		}

		/// <summary>
		/// Copies the source of the given Image onto the CircleImage passed as arg1.
		/// </summary>
		void CircleImageConverter_SetImage(object arg1, Image arg2)
		{
			(arg1 as CircleImage).Source = arg2.Source;
		}

		/// <summary>
		/// Builds the whole view tree and fills every field the handlers use.
		/// TransferAmountConverter lives in the page's own resources, while the other converters,
		/// colours and the button template come from application resources.
		/// </summary>
		void InitializeComponent()
		{
			Resources = new ResourceDictionary();
			Resources.Add("TransferAmountConverter", new TransferAmountConverter());

			var rootLayout = new AbsoluteLayout();

			// header background
			var headerLayout = new AbsoluteLayout
			{
				IsClippedToBounds = true,
				BackgroundColor = Color.Black
			};
			Place(headerLayout, new Rectangle(0, 0, 1, 185), AbsoluteLayoutFlags.WidthProportional);

			var blurImage = new AndroidBlurImage { Aspect = Aspect.AspectFill };
			blurImage.SetBinding(Image.SourceProperty, "BackgroundImage");
			Place(blurImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
			headerLayout.Children.Add(blurImage);

			var blurView = new BlurView();
			Place(blurView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
			headerLayout.Children.Add(blurView);

			var shadeBox = new BoxView { Color = Color.FromRgba(0, 0, 0, 79) };
			Place(shadeBox, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
			headerLayout.Children.Add(shadeBox);
			rootLayout.Children.Add(headerLayout);

			closeButton = new NavigationBar { IsVisible = false };
			Place(closeButton, new Rectangle(0, 10, 1, 60), AbsoluteLayoutFlags.WidthProportional);
			closeButton.SetValue(NavigationBar.IsWhiteButtonProperty, true);
			rootLayout.Children.Add(closeButton);

			// from / to accounts
			AccountSelectionPanel = new AbsoluteLayout { Padding = new Thickness(5, 0, 5, 0) };
			Place(AccountSelectionPanel, new Rectangle(0, 62, 1, 120), AbsoluteLayoutFlags.WidthProportional);

			fromCircleImage = new AbsoluteLayout();
			Place(fromCircleImage, new Rectangle(0, 12, 0.5, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			var fromTap = new TapGestureRecognizer();
			fromTap.Tapped += Handle_Tapped;
			fromCircleImage.GestureRecognizers.Add(fromTap);
			var fromImage = new CircleImage { Aspect = Aspect.AspectFill };
			fromImage.SetBinding(Image.SourceProperty, new Binding("FromAccount", converter: AppResource<IValueConverter>("circleAccountImageConverter")));
			Place(fromImage, new Rectangle(0.5, 0, 50, 50), AbsoluteLayoutFlags.PositionProportional);
			fromCircleImage.Children.Add(fromImage);
			AccountSelectionPanel.Children.Add(fromCircleImage);

			FromAccountLabel = new CustomLabel
			{
				TextColor = Color.White,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalTextAlignment = TextAlignment.Center,
				IsEllipsize = true
			};
			Place(FromAccountLabel, new Rectangle(0, 62, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			FromAccountLabel.SetBinding(Label.TextProperty, new Binding("FromAccount", converter: AppResource<IValueConverter>("accountNickNameConverter")));
			FromAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
			AccountSelectionPanel.Children.Add(FromAccountLabel);

			FromAccountSmallLabel = new CustomLabel
			{
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				IsEllipsize = true
			};
			Place(FromAccountSmallLabel, new Rectangle(0, 86, 0.5, 20), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			FromAccountSmallLabel.SetBinding(Label.TextProperty, new Binding("FromAccount", converter: AppResource<IValueConverter>("accountNoConverter")));
			FromAccountSmallLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			AccountSelectionPanel.Children.Add(FromAccountSmallLabel);

			ArrowImage = new Image { Source = ImageResource("BrasaRex.Images.Transfer.transfer_arrow.png") };
			Place(ArrowImage, new Rectangle(0.5, 30, 24, 16), AbsoluteLayoutFlags.XProportional);
			AccountSelectionPanel.Children.Add(ArrowImage);

			var toCircleLayout = new AbsoluteLayout();
			Place(toCircleLayout, new Rectangle(1, 12, 0.5, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			var shopImage = new CircleImage
			{
				Source = ImageResource("BrasaRex.Images.Transfer.icon_circle_shop.png"),
				Aspect = Aspect.AspectFill
			};
			Place(shopImage, new Rectangle(0.5, 0, 50, 50), AbsoluteLayoutFlags.PositionProportional);
			toCircleLayout.Children.Add(shopImage);
			var toImage = new CircleImage { Aspect = Aspect.AspectFill };
			toImage.SetBinding(Image.SourceProperty, new Binding("ToAccount", converter: AppResource<IValueConverter>("circleAccountImageConverter"), converterParameter: "True"));
			Place(toImage, new Rectangle(0.5, 0, 50, 50), AbsoluteLayoutFlags.PositionProportional);
			toCircleLayout.Children.Add(toImage);
			AccountSelectionPanel.Children.Add(toCircleLayout);

			ToAccountLabel = new CustomLabel
			{
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				IsEllipsize = true
			};
			Place(ToAccountLabel, new Rectangle(1, 62, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			ToAccountLabel.SetBinding(Label.TextProperty, new Binding("ToAccount", converter: AppResource<IValueConverter>("accountNickNameConverter")));
			ToAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
			AccountSelectionPanel.Children.Add(ToAccountLabel);

			ToAccountSmallLabel = new CustomLabel
			{
				TextColor = Color.White,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalTextAlignment = TextAlignment.Center,
				IsEllipsize = true
			};
			Place(ToAccountSmallLabel, new Rectangle(1, 86, 0.5, 20), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			ToAccountSmallLabel.SetBinding(Label.TextProperty, new Binding("ToAccount", converter: AppResource<IValueConverter>("accountNoConverter")));
			ToAccountSmallLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			AccountSelectionPanel.Children.Add(ToAccountSmallLabel);
			rootLayout.Children.Add(AccountSelectionPanel);

			// bottom area
			bottomLayout = new AbsoluteLayout { IsClippedToBounds = false };
			Place(bottomLayout, new Rectangle(0, 185, 1, 1), AbsoluteLayoutFlags.SizeProportional);

			accountListContent = new AbsoluteLayout { IsVisible = false, IsClippedToBounds = false };
			Place(accountListContent, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			accountListView = new ListView(ListViewCachingStrategy.RetainElement)
			{
				RowHeight = 80,
				BackgroundColor = Color.White,
				SeparatorVisibility = SeparatorVisibility.None
			};
			Place(accountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			accountListView.SetBinding(ListView.ItemsSourceProperty, "Accounts");
			accountListView.ItemTapped += Handle_ItemTapped;
			accountListView.ItemSelected += Handle_ItemSelected;
			accountListView.ItemTemplate = new DataTemplate(new AccountCellTemplate { root = this }.LoadDataTemplate);
			accountListContent.Children.Add(accountListView);

			accountListWaitingSign = new ActivityIndicator
			{
				IsVisible = false,
				IsRunning = true,
				Color = AppResource<Color>("YellowColor")
			};
			Place(accountListWaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);
			accountListContent.Children.Add(accountListWaitingSign);
			bottomLayout.Children.Add(accountListContent);

			previewContent = new Grid();
			Place(previewContent, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			previewContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			previewContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });

			var previewScroll = new ScrollView();
			Grid.SetRow(previewScroll, 0);

			var previewGrid = new Grid();
			previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(117) });
			previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			previewGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			previewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });

			// amount
			var amountLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
			Grid.SetRow(amountLayout, 0);

			AmountHeaderLabel = new Label
			{
				Text = Translate("transfer_label_amount"),
				TextColor = AppResource<Color>("BlackTwoColor"),
				HorizontalTextAlignment = TextAlignment.Center
			};
			Place(AmountHeaderLabel, new Rectangle(0, 0, 1, 26), AbsoluteLayoutFlags.WidthProportional);
			AmountHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
			AmountHeaderLabel.GestureRecognizers.Add(new TapGestureRecognizer());
			amountLayout.Children.Add(AmountHeaderLabel);

			var amountStack = new StackLayout { Orientation = StackOrientation.Vertical };
			Place(amountStack, new Rectangle(0, 12, 1, 26), AbsoluteLayoutFlags.WidthProportional);

			var amountRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center
			};

			var hiddenCurrencyLabel = new Label { TextColor = Color.Transparent };
			hiddenCurrencyLabel.SetBinding(Label.TextProperty, "Currency");
			hiddenCurrencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			amountRow.Children.Add(hiddenCurrencyLabel);

			AmountLabel = new Label
			{
				TextColor = AppResource<Color>("BlackTwoColor"),
				VerticalTextAlignment = TextAlignment.Start
			};
			AmountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: (IValueConverter)Resources["TransferAmountConverter"]));
			AmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Input");
			AmountLabel.GestureRecognizers.Add(new TapGestureRecognizer());
			amountRow.Children.Add(AmountLabel);

			var currencyLabel = new Label
			{
				Margin = new Thickness(0, 8, 0, 0),
				TextColor = AppResource<Color>("BlackTwoColor")
			};
			currencyLabel.SetBinding(Label.TextProperty, "Currency");
			currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			amountRow.Children.Add(currencyLabel);

			amountStack.Children.Add(amountRow);
			amountLayout.Children.Add(amountStack);

			var balanceLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			balanceLabel.SetBinding(Label.TextProperty, "AvailableBalance");
			Place(balanceLabel, new Rectangle(0, 64, 1, 26), AbsoluteLayoutFlags.WidthProportional);
			balanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
			amountLayout.Children.Add(balanceLabel);
			previewGrid.Children.Add(amountLayout);

			var separator = new BoxView { Color = AppResource<Color>("WhiteFourColor") };
			Grid.SetRow(separator, 1);
			previewGrid.Children.Add(separator);

			var resultList = new SyrorelResultListView();
			Grid.SetRow(resultList, 2);
			resultList.SetValue(Grid.RowSpacingProperty, 14d);
			resultList.SetValue(Layout.PaddingProperty, new Thickness(40, 20, 20, 20));
			resultList.SetBinding(SyrorelResultListView.ItemsSourceProperty, "ResultRowItems");
			previewGrid.Children.Add(resultList);

			// note
			var noteLayout = new AbsoluteLayout();
			Grid.SetRow(noteLayout, 3);

			NoteIconLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = AppResource<Color>("WarmGrayColor"),
				TranslationY = -38,
				Text = Translate("transfer_label_note")
			};
			Place(NoteIconLabel, new Rectangle(0.5, 0.5, 0.6, 18), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			NoteIconLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
			noteLayout.Children.Add(NoteIconLabel);

			NoteIconImageWrapper = new AbsoluteLayout();
			Place(NoteIconImageWrapper, new Rectangle(0.5, 0.5, 0.6, 50), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			NoteIconImage = new Image
			{
				Aspect = Aspect.AspectFit,
				Source = ImageResource("BrasaRex.Images.Transfer.transfer_note.png")
			};
			Place(NoteIconImage, new Rectangle(0.5, 0, 50, 50), AbsoluteLayoutFlags.PositionProportional);
			var noteImageTap = new TapGestureRecognizer();
			noteImageTap.Tapped += Note_Tapped;
			NoteIconImage.GestureRecognizers.Add(noteImageTap);
			NoteIconImageWrapper.Children.Add(NoteIconImage);
			noteLayout.Children.Add(NoteIconImageWrapper);

			NoteDetailLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				TranslationY = 38,
				Text = Translate("transfer_label_add_note")
			};
			Place(NoteDetailLabel, new Rectangle(0.5, 0.5, 0.6, 19), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			NoteDetailLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
			var noteDetailTap = new TapGestureRecognizer();
			noteDetailTap.Tapped += Note_Tapped;
			NoteDetailLabel.GestureRecognizers.Add(noteDetailTap);
			noteLayout.Children.Add(NoteDetailLabel);
			previewGrid.Children.Add(noteLayout);

			previewScroll.Content = previewGrid;
			previewContent.Children.Add(previewScroll);

			var buttonsView = new ContentView { ControlTemplate = AppResource<ControlTemplate>("TwoButtonTemplate") };
			Grid.SetRow(buttonsView, 1);
			previewContent.Children.Add(buttonsView);

			bottomLayout.Children.Add(previewContent);
			rootLayout.Children.Add(bottomLayout);

			Pointer = new Image
			{
				IsVisible = false,
				Aspect = Aspect.AspectFit,
				Source = ImageResource("BrasaRex.Images.Transfer.triangle.png")
			};
			Place(Pointer, new Rectangle(0.5, 174, 17, 11), AbsoluteLayoutFlags.XProportional);
			rootLayout.Children.Add(Pointer);

			// busy overlay
			var busyLayout = new AbsoluteLayout();
			Place(busyLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			var busyShade = new BoxView { BackgroundColor = Color.FromRgba(0, 0, 0, 128) };
			Place(busyShade, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			busyLayout.Children.Add(busyShade);
			var busyIndicator = new ActivityIndicator
			{
				IsRunning = true,
				Color = AppResource<Color>("YellowColor")
			};
			Place(busyIndicator, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);
			busyLayout.Children.Add(busyIndicator);
			rootLayout.Children.Add(busyLayout);

			Content = new ContentView { Content = rootLayout };
		}

		/// <summary>
		/// Sets the bounds and flags together. With WidthProportional, for example, Rectangle(0, 0,
		/// 1, 185) spans the full parent width and is 185 units tall, because X, Y and height stay
		/// in units.
		/// </summary>
		static void Place(View view, Rectangle bounds, AbsoluteLayoutFlags flags)
		{
			AbsoluteLayout.SetLayoutBounds(view, bounds);
			AbsoluteLayout.SetLayoutFlags(view, flags);
		}

		static T AppResource<T>(string key)
		{
			// Throws when the key is missing from the application resources, and the cast fails
			// when the value has the wrong type.
			return (T)Application.Current.Resources[key];
		}

		/// <summary>
		/// Loads an embedded image by its resource path, passing a null service provider in the
		/// same way as Translate.
		/// </summary>
		static ImageSource ImageResource(string source)
		{
			return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
		}

		/// <summary>
		/// Every lookup uses the TransferResources set, so only the key varies between calls.
		/// </summary>
		static string Translate(string text)
		{
			return (string)((IMarkupExtension)new TranslateExtension { ClassName = "TransferResources", Text = text }).ProvideValue(null);
		}
	}


}
