/*
 * Builds the PromptPay recipient picker: a list whose header holds a digit-only number entry with
 * a Next button and a contact-book icon, followed by the user's favorite PromptPay recipients.
 * Every route ends in the callback's OnAccountSelected: tapping a favorite, picking a contact,
 * confirming a typed number after a server format check, or receiving a "selected-PromptPay"
 * message. Refresh loads favorites from the server and keeps only the types allowed for the normal
 * or request-to-pay flow. It then asks the callback which ones are selectable and formats their
 * numbers for display. The message handlers read the favorites that Refresh stored, so they can
 * attach a saved AccID only after a load has returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    class PromptPaySelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// Receives every selection, decides which favorites are listed and supplies the page used
        /// for waiting signs and error dialogs.
        /// </summary>
        private IAccountSelectionViewCallback _callback;
        /// <summary>
        /// Set once in the constructor; it switches the header texts, widens the favorite filter in
        /// Refresh and is passed to the add-recipient page.
        /// </summary>
        private bool IsRTPFlow;

        ListView AccountListView;
        ActivityIndicator WaitingSign;

        /// <summary>
        /// Last server response stored by Refresh. It is null until the first load returns and is
        /// read by both MessagingCenter handlers to look up a saved AccID by number.
        /// </summary>
        FavoriteTransferList favTransList { get; set; }
        /// <summary>
        /// Kept only to hand to the add-recipient page.
        /// </summary>
        private AccountEntity Account;
        private Image NextGrayButton;
        private Image NextYellowButton;
        private SyrorelEntryLineColor BankEntry;
        private SyrorelEntryLineColor AccountNoEntry;

        public PromptPaySelectionView(IAccountSelectionViewCallback callback, AccountEntity acc = null, bool isRTP = false)
        {
            _callback = callback;
            IsRTPFlow = isRTP;
            Account = acc;

            this.AccountListView = new ListView()
            {
                RowHeight = 70,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    var view = new FavoritePromptPaySelectionRow();
                    // The "." path binds the row's whole AccountEntity to the row view.
                    view.SetBinding(FavoritePromptPaySelectionRow.PromptPayProperty, ".");
                    var cell = new ViewCell { View = view };
                    return cell;
                })
            };

            // Proportional bounds (0,0,1,1) stretch the list over the whole layout, while the
            // spinner below is centered at a fixed 32 by 32 size.
            Children.Add(this.AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            WaitingSign = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };

            Children.Add(WaitingSign, new Rectangle(.5, .5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            AccountListView.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem to null raises ItemSelected again. This check keeps that
                // second event from reporting a selection, and the reset lets the same favorite be
                // tapped twice in a row.
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    AccountListView.SelectedItem = null;
                    // IsEntryNo records how the recipient was chosen: false for a favorite here,
                    // true for the contact and typed-number paths.
                    PrinoMex.Current.IsEntryNo = false;
                }
            };

            StackLayout header = new StackLayout()
            {
                Spacing = 0
            };

            String groupHeader = TransferResources.transfer_promptpay_add_receipient;
            String entryPlaceHolder = TransferResources.transfer_promptpay_input_transfer;
            if (isRTP)
            {
                groupHeader = RTPResources.RequestToTransfer_enter_payer_detail;
                entryPlaceHolder = RTPResources.transfer_promptpay_input_transfer;
            }

            //generate AddReceipt button
            var addreceiptRow = new AccountSelectionGroupHeaderRow(groupHeader)
            {
                Margin = new Thickness(0, 20, 0, 20),
            };

            // Edit layout
            Grid editlayout = new Grid();
            editlayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            editlayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = 50 });
            editlayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = 20 });
            editlayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            editlayout.RowSpacing = 0;
            editlayout.ColumnSpacing = 0;
            ImageSource imageLogoNextGray;
            ImageSource imageLogoNextYallow;
            if (PrinoMex.Current.Language == "th")
            {
                imageLogoNextGray = ImageSource.FromResource("BrasaRex.Images.Transfer.next_gray_th.png");
                imageLogoNextYallow = ImageSource.FromResource("BrasaRex.Images.Transfer.next_yellow_th.png");
            }
            else
            {
                imageLogoNextGray = ImageSource.FromResource("BrasaRex.Images.Transfer.next_gray_en.png");
                imageLogoNextYallow = ImageSource.FromResource("BrasaRex.Images.Transfer.next_yellow_en.png");
            }

            //Next gray Button 
            NextGrayButton = new Image()

            {
                Source = imageLogoNextGray,
                WidthRequest = 50,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Aspect = Aspect.AspectFit
            };
            // Both images share column 1. The gray one is always there underneath, and the yellow
            // one covers it only while the typed number has a valid length.
            editlayout.Children.Add(NextGrayButton, 1, 0);

            //Next next yallow Button
            NextYellowButton = new Image()

            {
                Source = imageLogoNextYallow,
                WidthRequest = 50,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Aspect = Aspect.AspectFit,
                IsVisible = false
            };
            editlayout.Children.Add(NextYellowButton, 1, 0);
            TapGestureRecognizer tapNextButton = new TapGestureRecognizer();
            tapNextButton.Tapped += NextButton_Tapped;
            // Only the yellow image takes taps, so the gray one is inert.
            NextYellowButton.GestureRecognizers.Add(tapNextButton);

            var accountInputLayout = new AbsoluteLayout() { HeightRequest = 57 };

            AccountNoEntry = new SyrorelEntryLineColor()
            {
                IsVisibleIcon = false,
                 HeightRequestEntry = 57,
                EntryKeyborad = Keyboard.Numeric,
                IconImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_tick.png"),
                PlaceHolder = entryPlaceHolder,
                Margin = new Thickness(20,0,0,0)
            };
            AccountNoEntry.TextChanged += AccountNoEntry_TextChanged;
            accountInputLayout.Children.Add(AccountNoEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            var contactRow = new AccountSelectionActionRow(TransferResources.transfer_promptpay_contact, ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_contactbook.png"), 19, 19);

            var contactImageLayout = new AbsoluteLayout();
            var contactImage = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_contactbook.png")
            };
            contactImageLayout.Children.Add(contactImage, new Rectangle(.5, .5, 19, 19), AbsoluteLayoutFlags.PositionProportional);

            // The contact icon sits at the right edge over the entry, 48 wide and full height.
            accountInputLayout.Children.Add(contactImageLayout, new Rectangle(1, 0, 48, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);

            var headingFavoriteText = new AccountSelectionGroupHeaderRow(TransferResources.transfer_group_favorite_promptpay);

            header.Children.Add(addreceiptRow);
            header.Children.Add(accountInputLayout);
            header.Children.Add(editlayout);
            header.Children.Add(headingFavoriteText);

            //Show transfer from contact book
            var tgrRow = new TapGestureRecognizer();
            tgrRow.Tapped += ContactTgrRow_Tapped;
            contactImageLayout.GestureRecognizers.Add(tgrRow);

            AccountListView.Header = header;
            // Favorites are matched by exact AccNo equality. A number written differently from the
            // stored favorite finds no match and is passed on without an AccID.
            MessagingCenter.Subscribe<object, AccountEntity>(this, "selected-PromptPay", (sender, promptpay) =>
            {
                FavoriteTransferEntity fav = null;
                if (favTransList != null && favTransList.FavoriteTransfer != null && favTransList.FavoriteTransfer.Count > 0)
                {
                    fav = favTransList.FavoriteTransfer.Find(x => x.AccNo == promptpay.AccNo);
                }
                if (fav != null)
                {
                    promptpay.AccID = fav.AccID.Value;
                }
                _callback.OnAccountSelected(promptpay);
            });

            MessagingCenter.Subscribe<object, PhoneContact>(this, "contact_selected", (sendercontact, phoneContact) =>
           {
               // GetHashCode on an enum value gives the hash of its underlying value, which for an
               // int-backed enum is the value itself.
               var toacc = new AccountEntity
               {
                   AccNo = phoneContact.Number,
                   NameContact = phoneContact.Name,
                   FileNameContact = phoneContact.ImageFileName,
                   mode = ModeTransferPromptpay.Contact.GetHashCode()
               };
               FavoriteTransferEntity fav = null;
               if (favTransList != null && favTransList.FavoriteTransfer != null && favTransList.FavoriteTransfer.Count > 0)
               {
                   fav = favTransList.FavoriteTransfer.Find(x => x.AccNo == toacc.AccNo);
               }
               if (fav != null)
               {
                   toacc.AccID = fav.AccID.Value;
               }

               _callback.OnAccountSelected(toacc);
               // Set after the callback runs; the typed-number path sets it before.
               PrinoMex.Current.IsEntryNo = true;
           });
        }

        public async Task Refresh()
        {
            // Refresh is started through Task.Run, so every UI change is posted to the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.WaitingSign.IsVisible = true;
                this.WaitingSign.IsRunning = true;
            });

            favTransList = await PrinoMex.Current.Connection.ListFavoriteTransfer();

            Device.BeginInvokeOnMainThread(() =>
            {
                this.WaitingSign.IsVisible = false;
            });

            // Starts with an empty list, so nothing is listed when the response is null, has no
            // list, or has an empty one.
            FavoriteTransferList favList = new FavoriteTransferList();
            favList.FavoriteTransfer = new List<FavoriteTransferEntity>();

            if (favTransList != null && favTransList.FavoriteTransfer != null && favTransList.FavoriteTransfer.Count > 0)
            {
                #region RTP
                // Request-to-pay keeps P2P and e-wallet favorites, while the normal flow keeps P2P
                // only. A null FavType counts as 0.
                if (IsRTPFlow)
                {
                    favList.FavoriteTransfer = favTransList.FavoriteTransfer.FindAll(x =>
                    x.FavType.GetValueOrDefault(0) == TranFavType.P2P.GetHashCode() ||
                    x.FavType.GetValueOrDefault(0) == TranFavType.EWallet.GetHashCode());
                }
                #endregion
                else
                {
                    favList.FavoriteTransfer = favTransList.FavoriteTransfer.FindAll(x => x.FavType.GetValueOrDefault(0) == TranFavType.P2P.GetHashCode());
                }
            }

            // The error state of the server response decides which branch runs.
            if (favTransList != null && favTransList.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, favTransList);
                });
            }
            else
            {
                var acccounts = new List<AccountEntity>();

                if (favList.FavoriteTransfer != null)
                {
                    foreach (var faveAccount in favList.FavoriteTransfer)
                    {
                        var account = new AccountEntity();
                        account.AccID = faveAccount.AccID.Value;
                        account.AccNo = faveAccount.AccNo;
                        // Ref_CR038 keeps the raw number before AccNo is replaced by its display
                        // form.
                        account.Ref_CR038 = faveAccount.AccNo;
                        account.AccName = faveAccount.AccName;
                        account.AccDetail = faveAccount.AccDetail;
                        account.AccNickName = faveAccount.AccNickName;
                        account.BankCode = faveAccount.BankCode;
                        account.BankNameEN = faveAccount.BankNameEN;
                        account.BankNameTH = faveAccount.BankNameTH;
                        account.ImagePath = faveAccount.ImgPath;


                        if (_callback.IsAccountSelectable(account))
                        {
                            // Numbers that pass the citizen-ID check or are exactly 10 characters
                            // long get PromptPay formatting. Anything else is formatted as a bank
                            // account number.
                            if (AccountUtils.CheckCitiezenID(account.AccNo) || account.AccNo.Length == 10)
                            {
                                account.AccNo = AccountUtils.GetFormatPromptPay(account.AccNo);
                            }
                            else
                            {
                                account.AccNo = AccountUtils.GetDisplayAccountNo(account.AccNo);
                            }

                            acccounts.Add(account);
                        }
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The items are replaced as a whole; an error response leaves the previous
                    // items on screen.
                    this.AccountListView.ItemsSource = acccounts;
                });
            }
        }

        public void OnAccountSelectionLoading()
        {
            // Starts the load without awaiting it, so the caller is not blocked while favorites
            // download.
            Task.Run(Refresh);
        }

        public void AddRow_Tapped(object sender, EventArgs e)
        {
            // Opens the add-recipient page modally with the same account and flow flag.
            Navigation.PushModalAsync(new NavigationPage(new PromptPayAddNewReceipient(Account, IsRTPFlow)));
        }

        public void ContactTgrRow_Tapped(object sender, EventArgs e)
        {
            // The chosen contact comes back through the "contact_selected" message subscribed in
            // the constructor.
            DependencyService.Get<IContactService>().SelectContact();
        }

        public void OnPageDisappearing()
        {
        }

        /// <summary>
        /// account no entry change text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccountNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps only ASCII digits and caps the text at 13. For example, "081-234-5678" becomes
            // "0812345678", and a pasted 15-digit number keeps its first 13. Writing Text back
            // raises TextChanged again, and that second pass finds nothing to change, so the
            // recursion ends.
            var maxLength = 13;
            var currentText = AccountNoEntry.Text;
            StringBuilder builder = new StringBuilder();
            foreach (char c in currentText)
            {
                if (c >= '0' && c <= '9')
                {
                    builder.Append(c);
                }
            }
            var newText = builder.ToString();
            if (currentText != newText)
            {
                AccountNoEntry.Text = newText;
                currentText = newText;
            }

            if (currentText.Length > maxLength)
            {
                currentText = currentText.Remove(maxLength);
                AccountNoEntry.Text = currentText;
            }
            this.UpdateNextButtonVisibility();
        }

        /// <summary>
        /// function update next button visibility
        /// </summary>
        /// <returns></returns>
        private bool UpdateNextButtonVisibility()
        {
            bool hasValidData = false;

            var accNo = AccountNoEntry.Text;
            // Only lengths 10 and 13 are valid; 11 or 12 digits leave the gray button showing.
            hasValidData = (accNo != null && (accNo.Length == 10 || accNo.Length == 13));

            if (hasValidData) this.NextYellowButton.IsVisible = true;
            else NextYellowButton.IsVisible = false;

            return hasValidData;
        }

        private async void NextButton_Tapped(object sender, EventArgs e)
        {
            // hide keyboard
            DependencyService.Get<IKeyboardService>().HideKeyboard();

            // Returns early unless the entry holds 10 or 13 digits; the same call also brings the
            // button state up to date.
            if (!this.UpdateNextButtonVisibility()) return;

            var page = this._callback.GetPage() as ContentPage;
            var accNo = AccountNoEntry.Text;

            // The full-screen waiting sign covers the server format check, which receives the bare
            // digits.
            FullWaitingSign.ShowWaitingSign(page);
            var result = await PrinoMex.Current.Connection.CheckPrompayFormat(accNo);
            FullWaitingSign.RemoveWaitingSign(page);

            if (result.IsError())
            {
                await ErrorUtils.ShowErrorDialog(page, result);
            }
            else
            {
                // A typed number goes on in Add mode with no AccID, even if it matches a favorite.
                var account = new AccountEntity();
                account.AccNo = accNo;
                account.mode = ModeTransferPromptpay.Add.GetHashCode();
                PrinoMex.Current.IsEntryNo = true;
                _callback.OnAccountSelected(account);
            }
        }
    }
}
