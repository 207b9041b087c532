/*
 * Lets the user pick a transfer recipient in one of two ways: from a list of favourite payees, or
 * by choosing a bank and typing an account number. The choice is handed to the callback supplied
 * at construction. The constructor builds the whole layout and places the entry form as the header
 * of the favourites list. OnAccountSelectionLoading starts Refresh on a background task, which
 * loads favourites and banks and posts each UI change to the main thread. SetFromAccount
 * re-filters favourites and may force the bank once the source account is known; if banks are not
 * loaded yet, it leaves a bank code pending for Refresh to apply.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// Recipient picker for transfers to other accounts: a favourite-payee list whose header holds
    /// a bank dropdown, an account-number entry and a Next button. When the source is an e-wallet,
    /// banks and favourites are limited to FENLAREX bank codes.
    /// </summary>
    public class OtherAccountSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// Receives every chosen account and, through IsAccountSelectable, has the final say on
        /// which favourites are listed.
        /// </summary>
        IAccountSelectionViewCallback _callback;

        CustomListView AccountListView;
        ActivityIndicator WaitingSign;

        Image NextGrayButton;
        Image NextYellowButton;

        SyrorelEntryLineColor BankEntry;
        SyrorelEntryLineColor AccountNoEntry;

        ListView BankListView;
        /// <summary>
        /// Becomes true only when the expand animation completes and false only when the collapse
        /// completes, so it is still false while the list is opening.
        /// </summary>
        bool BankListExpanded = false;

        /// <summary>
        /// An auto-property raises no change notification, so each place that assigns it calls
        /// OnPropertyChanged("SelectedBank") itself.
        /// </summary>
        public BankEntity SelectedBank { get; set; }

        /// <summary>
        /// Last successful bank response; SetFromAccount searches it for a FENLAREX bank and treats
        /// null as not loaded yet.
        /// </summary>
        BankList allBankList = null;
        /// <summary>
        /// Bank code waiting to be selected once Refresh receives banks; it is cleared only after a
        /// match, so it stays pending if no bank has that code.
        /// </summary>
        string PreSelectedBankCode = null;

        public OtherAccountSelectionView(IAccountSelectionViewCallback callback)
        {
            _callback = callback;
            // Makes the "SelectedBank.CircleImageSource" and "SelectedBank.BankName" bindings
            // below resolve against this view.
            BindingContext = this;

            AccountListView = new CustomListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new AccountSelectionRowViewCell(isMaskAccount: false);
                }),
            };
            // Fills the whole layout; the spinner is added after it so it draws on top.
            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            WaitingSign = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };
            // A fixed 32x32 spinner whose position is proportional, so it sits at the centre.
            Children.Add(WaitingSign, new Rectangle(.5, .5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            AccountListView.ItemSelected += (sender, e) => {
                // Clearing SelectedItem below raises this event again with null, and this check
                // makes that second call do nothing.
                if (AccountListView.SelectedItem != null)
                {
                    AccountEntity acc = AccountListView.SelectedItem as AccountEntity;
                    // The account is passed on only when isCircuitBreaker returns true for its
                    // bank code with "ORFT"; otherwise the selection is just cleared.
                    if (PrinoMex.Current.isCircuitBreaker(acc.BankCode, Application.Current.MainPage, false, "ORFT"))
                    {
                        _callback.OnAccountSelected(AccountListView.SelectedItem);
                        // Clearing the selection lets the same row fire again on the next tap.
                        AccountListView.SelectedItem = null;
                        // Set to false on this favourites path and to true in NextButton_Tapped,
                        // so it tells which of the two paths produced the account.
                        PrinoMex.Current.IsEntryNo = false;
                    } else {
                        AccountListView.SelectedItem = null;
                    }
                }
            };

            AccountSelectionGroupHeaderRow AddPayeeRow = new AccountSelectionGroupHeaderRow(TransferResources.transfer_action_add_new_payee);
            AddPayeeRow.Margin = new Thickness(0, 20, 0, 20);

            // Columns are a star-sized spacer, the 50-wide Next image and a 20-wide right gap.
            Grid grid = new Grid
            {
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 50 },
                        new ColumnDefinition { Width = 20 },
                    },
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                RowSpacing = 0,
                ColumnSpacing = 0,
            };

            ImageSource img_next_gray;
            ImageSource img_next_yellow;

            // The value "th" selects the Thai-text Next images; any other language gets the
            // English ones.
            if (PrinoMex.Current.Language == "th")
            {
                img_next_gray = ImageSource.FromResource("BrasaRex.Images.Transfer.next_gray_th.png");
                img_next_yellow = ImageSource.FromResource("BrasaRex.Images.Transfer.next_yellow_th.png");
            }
            else
            {
                img_next_gray = ImageSource.FromResource("BrasaRex.Images.Transfer.next_gray_en.png");
                img_next_yellow = ImageSource.FromResource("BrasaRex.Images.Transfer.next_yellow_en.png");
            }

            NextGrayButton = new Image { Source = img_next_gray, WidthRequest = 50, HeightRequest = 40, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, Aspect = Aspect.AspectFit };
            grid.Children.Add(NextGrayButton, 1, 0);

            NextYellowButton = new Image { Source = img_next_yellow, WidthRequest = 50, HeightRequest = 40, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, Aspect = Aspect.AspectFit, IsVisible = false };
            // Both images share cell (1,0); the hidden yellow one covers the gray one when shown,
            // and only it gets the tap recognizer, so the gray state does nothing on tap.
            grid.Children.Add(NextYellowButton, 1, 0);

            var NextButtonTapped = new TapGestureRecognizer();
            NextButtonTapped.Tapped += (s, e) => NextButton_Tapped(s, e);
            NextYellowButton.GestureRecognizers.Add(NextButtonTapped);

            var PayeeForm = new AbsoluteLayout
            {
                HeightRequest = 58,
            };

            // A disabled entry that only displays a prompt with a dropdown icon; taps on it are
            // handled by the recognizer below.
            BankEntry = new SyrorelEntryLineColor()
            {
                IsEnableEntry = false,
                IsVisibleIcon = true,
                HeightRequestEntry = 57,
                IconImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png"),
                Text = TransferResources.payee_placeholder_select_bank,
                Margin = new Thickness(20, 0, 0, 0),
            };

            var BankSelect = new TapGestureRecognizer();
            BankSelect.Tapped += (s, e) => BankEntry_Tapped(s, e);
            // The same recognizer is also attached to the bank logo and the bank name label, so
            // tapping any of the three toggles the list.
            BankEntry.GestureRecognizers.Add(BankSelect);
            PayeeForm.Children.Add(BankEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            CircleImage BankLogoImage = new CircleImage();
            BankLogoImage.SetBinding(Image.SourceProperty, "SelectedBank.CircleImageSource");

            BankLogoImage.GestureRecognizers.Add(BankSelect);

            // A fixed 30x30 logo at (20,14), vertically centred in the 58-high form.
            PayeeForm.Children.Add(BankLogoImage, new Rectangle(20, 14, 30, 30), AbsoluteLayoutFlags.None);

            var BankSelectIcon = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(70, 0, 40, 0),
                IsEllipsize = true,
            };
            BankSelectIcon.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            BankSelectIcon.SetBinding(CustomLabel.TextProperty, "SelectedBank.BankName");

            BankSelectIcon.GestureRecognizers.Add(BankSelect);

            PayeeForm.Children.Add(BankSelectIcon, new Rectangle(0, 0, 1, 57), AbsoluteLayoutFlags.WidthProportional);

            // Starts hidden because BankListExpanded is false; 175 matches the height the expand
            // animation ends at.
            BankListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = BankListExpanded,

                HeightRequest = 175,
                RowHeight = 50,
                BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new BankSelectionRowViewCell();
                }),
            };
            BankListView.ItemSelected += (sender, e) => {

                if (BankListView.SelectedItem != null)
                {
                    BankEntity b = BankListView.SelectedItem as BankEntity;
                    if (PrinoMex.Current.isCircuitBreaker(b.BankCode, Application.Current.MainPage, false, "ORFT"))
                    {
                        // Changing from one bank to another clears the typed number so it is not
                        // carried across; on the very first pick any typed text is kept.
                        if (SelectedBank != null)
                        {
                            AccountNoEntry.Text = "";
                        }

                        SelectedBank = BankListView.SelectedItem as BankEntity;
                        // Without this raise the logo and name bindings would keep showing the
                        // previous bank.
                        OnPropertyChanged("SelectedBank");   // this property change event sent to binding binded to this.SelectedBank.WTF ?!?
                        // Clears the "select bank" prompt so only the bound bank name label shows
                        // in the field.
                        BankEntry.Text = "";
                        BankListView.SelectedItem = null;
                        // Re-checks the typed number, since the FENLAREX length rules may now
                        // apply to it.
                        UpdateNextButtonVisibility();
                        CollapseBankList();
                    } else {
                        BankListView.SelectedItem = null;
                    }
                }
            };

            // The tick icon stays hidden until UpdateNextButtonVisibility finds the number valid.
            AccountNoEntry = new SyrorelEntryLineColor()
            {
                IsVisibleIcon = false,
                HeightRequestEntry = 57,
                EntryKeyborad = Keyboard.Numeric,
                IconImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_tick.png"),
                PlaceHolder = TransferResources.payee_placeholder_enter_account_no,
                Margin = new Thickness(20, 0, 0, 0),
            };
            AccountNoEntry.TextChanged += AccountNoEntry_TextChanged;

            // Placing the form in the list header makes it scroll together with the favourites
            // below it.
            var header_content = new ScrollView
            {
                Content = new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        AddPayeeRow,
                        PayeeForm,
                        BankListView,
                        AccountNoEntry,
                        grid,
                        new AccountSelectionGroupHeaderRow(TransferResources.transfer_group_favorite_payees),
                    }
                },
            };
            // header/content starts

            AccountListView.Header = header_content;
            // header/content end
        }

        public async Task Refresh()
        {
            // Refresh runs from Task.Run, so this and every other UI change are posted to the main
            // thread.
            Device.BeginInvokeOnMainThread(() => {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });

            // The two requests run one after the other; banks are requested only after favourites
            // return.
            var fav = await PrinoMex.Current.Connection.ListFavoriteTransfer();
            var response = await PrinoMex.Current.Connection.ListBank();

            // The spinner is hidden once both responses are in, whether or not either failed.
            Device.BeginInvokeOnMainThread(() => {
                WaitingSign.IsVisible = false;
            });

            if (response.IsError())
            {
                // A bank error shows a dialog and then closes the modal page, yet the favourites
                // branch below still runs; a favourites error only shows a dialog.
                Device.BeginInvokeOnMainThread(async () => {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response);
                    await this.Navigation.PopModalAsync();
                });
            }
            else
            {
                allBankList = response;
                Device.BeginInvokeOnMainThread(() => {
                    BankListView.ItemsSource = response.Bank;
                    // Applies the code left by SetFromAccount when banks were not yet loaded; the
                    // first bank with that code wins.
                    if (PreSelectedBankCode != null)
                    {
                        foreach (var b in response.Bank)
                        {
                            if (b.BankCode == PreSelectedBankCode)
                            {
                                SelectedBank = b;
                                OnPropertyChanged("SelectedBank");   // this property change event sent to binding binded to this.SelectedBank.WTF ?!?
                                BankEntry.Text = "";
                                PreSelectedBankCode = null;
                                break;
                            }
                        }
                    }
                });
            }

            if (fav.IsError())
            {
                Device.BeginInvokeOnMainThread(async () => {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, fav);
                });
            }
            else
            {
                List<AccountEntity> allAccounts = new List<AccountEntity>();
                if (fav.FavoriteTransfer != null)
                {
                    foreach (var f in fav.FavoriteTransfer)
                    {
                        // Favourites with FavType 7 are left out of the list entirely.
                        if (f.FavType != 7)
                        {
                            var a = new AccountEntity();
                            a.AccID = (int)f.AccID;
                            a.AccNo = f.AccNo;
                            a.AccName = f.AccName;
                            // AccType is copied only when present; otherwise the entity keeps its
                            // default type.
                            if (f.AccType != null)
                            {
                                a.AccType = (AccountType)f.AccType;
                            }
                            a.AccDetail = f.AccDetail;
                            a.AccNickName = f.AccNickName;
                            a.BankCode = f.BankCode;
                            a.BankNameEN = f.BankNameEN;
                            a.BankNameTH = f.BankNameTH;
                            a.ImagePath = f.ImgPath;
                            // Every favourite gets the combined group regardless of its bank,
                            // unlike the accounts built in NextButton_Tapped.
                            a.AccGroup = AccountGroup.FENLAREX3rdAndORFT3rd;
                            a.FavType = f.FavType;
                            // The callback can drop any favourite before it is stored.
                            if (_callback.IsAccountSelectable(a))
                            {
                                allAccounts.Add(a);
                            }
                        }
                    }
                }

                // The unfiltered list is kept so SetFromAccount can re-filter later for a new
                // source without reloading.
                this.allAccounts = allAccounts;

                List<AccountEntity> filteredAccounts = GetFilteredAccounts();

                Device.BeginInvokeOnMainThread(() => {
                    AccountListView.ItemsSource = filteredAccounts;
                });

                if (!response.IsError())
                {
                    // there are still chance that multiple ListBank return will update the list
                    Device.BeginInvokeOnMainThread(() => {
                        BankListView.ItemsSource = response.Bank;
                    });
                }
            }
        }

        public void OnAccountSelectionLoading()
        {
            // Refresh is started without being awaited, which is why it posts all of its UI work.
            Task.Run(Refresh);
        }

        public void AddRow_Tapped(object sender, EventArgs e)
        {
            // Opens the add-payee page modally without awaiting it.
            Navigation.PushModalAsync(new TransferAddPayeePage());
        }

        private void AccountNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Limit for non-FENLAREX banks. It drops to 15 when the selected bank is FENLAREX, which matches
            // the longest length UpdateNextButtonVisibility accepts.
            int accountNoMaxLength = 16;
            string text = AccountNoEntry.Text;

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Keeps only ASCII digits; for example "123-45 6" becomes "123456".
            foreach (char c in text)
            {
                if (c >= '0' && c <= '9')
                {
                    builder.Append(c);
                }
            }
            string numberOnlyText = builder.ToString();
            if (text != numberOnlyText)
            {
                // The cleaned text is written back only when something was removed.
                AccountNoEntry.Text = numberOnlyText;
                text = numberOnlyText;
            }

            if (SelectedBank != null && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
            {
                accountNoMaxLength = 15;
                if (text.Length > accountNoMaxLength)
                {
                    // Remove(15) drops everything from index 15 onward, so an 18-digit entry keeps
                    // its first 15 digits.
                    text = text.Remove(accountNoMaxLength);
                    AccountNoEntry.Text = text;
                }
            }
            else
            {
                if (text.Length > accountNoMaxLength)
                {
                    text = text.Remove(accountNoMaxLength);
                    // For other banks the cap is 16; for example 17 digits keep the first 16.
                    AccountNoEntry.Text = text;
                }
            }

            // Runs after every change, so the tick and Next button follow each keystroke.
            UpdateNextButtonVisibility();
        }

        public void BankEntry_Tapped(object sender, EventArgs e)
        {
            // Each tap toggles the list, except that an e-wallet source can never open it.
            if (BankListExpanded)
            {
                CollapseBankList();
            }
            else
            {
                // An e-wallet source is fixed to a FENLAREX bank, so the dropdown stays closed.
                if (fromAccount != null && fromAccount.AccType == AccountType.EWallet)
                {
                    // FevWallet cannot select payee bank
                    return;
                }
                ExpandBankList();
            }
        }

        void ExpandBankList()
        {
            // Guards against restarting the animation once the list is already open.
            if (BankListExpanded)
            {
                return;
            }

            // True only on Android with an OS version code below 21.
            bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21; // KitKat 20 or earlier

            BankListView.HeightRequest = 0;
            BankListView.IsVisible = true;
            // Grows the list height from 0 to 175 in 16 ms steps over 250 ms.
            new Animation((arg) => BankListView.HeightRequest = arg, 0, 175).Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
            {
                if (cantScroll)
                {
                    // Setting -1 removes the height request, so on those older Android versions
                    // the list falls back to its default height.
                    BankListView.HeightRequest = -1;
                }
                BankListExpanded = true;
            });
        }

        void CollapseBankList()
        {
            // Does nothing when the list is not fully expanded, including while the expand
            // animation is still running.
            if (!BankListExpanded)
                return;
            bool cantSetHeight = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21; // KitKat 20 or earlier
            // Shrinks the list from 175 to 0; only after the animation ends is the list hidden,
            // the flag reset and the favourites scrolled back to the top.
            new Animation((arg) => BankListView.HeightRequest = arg, 175, 0).Commit(this, "collapse", 16, 250, null, (arg1, arg2) => {
                BankListView.IsVisible = false;
                BankListExpanded = false;
                AccountListView.ScrollToTop();
            });
        }

        void UpdateNextButtonVisibility()
        {
            string accNo = AccountNoEntry.Text;

            bool validAccNo;

            // A null text always counts as invalid.
            if (accNo != null)
            {
                if (SelectedBank != null && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                {
                    // FENLAREX numbers are accepted at exactly 10 digits, or at 15 digits only when
                    // they start with "025". Example: "0251234567890123" is cut to 15 characters
                    // by the text handler and passes, while a 12-digit FENLAREX number never passes.
                    validAccNo = accNo.Length == 10 || (accNo.Length == 15 && accNo.StartsWith("025", StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    // Any non-FENLAREX number of 10 or more digits passes; the text handler caps
                    // it at 16, so the accepted range is 10 to 16.
                    validAccNo = accNo.Length >= 10;
                }
            }
            else
            {
                validAccNo = false;
            }

            // The tick icon also serves as the validity flag that NextButton_Tapped reads.
            AccountNoEntry.IsVisibleIcon = validAccNo;

            // Next becomes tappable only when both the number is valid and a bank is chosen.
            if (validAccNo && SelectedBank != null)
            {
                NextYellowButton.IsVisible = true;
            }
            else
            {
                NextYellowButton.IsVisible = false;
            }
        }

        public void NextButton_Tapped(object sender, EventArgs e)
        {
            // The keyboard is hidden before any checks, even when the tap is rejected.
            DependencyService.Get<IKeyboardService>().HideKeyboard();

            // Relies on the icon state left by the last UpdateNextButtonVisibility call rather
            // than re-validating the text.
            if (AccountNoEntry.IsVisibleIcon && SelectedBank != null)
            {
                // The new account carries only the bank fields and the typed number, with no name
                // or ID.
                var a = new AccountEntity();
                // The group follows the bank: FENLAREX3rd for FENLAREX codes, ORFT3rd otherwise. The
                // favourites list instead uses the combined group FENLAREX3rdAndORFT3rd.
                if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                {
                    a.AccGroup = AccountGroup.FENLAREX3rd;
                }
                else
                {
                    a.AccGroup = AccountGroup.ORFT3rd;
                }
                a.BankCode = SelectedBank.BankCode;
                a.BankNameEN = SelectedBank.BankNameEN;
                a.BankNameTH = SelectedBank.BankNameTH;

                a.AccNo = AccountNoEntry.Text;
                _callback.OnAccountSelected(a);
                PrinoMex.Current.IsEntryNo = true;
            }
        }

        public void OnPageDisappearing()
        {
        }

        AccountEntity fromAccount = null;
        public void SetFromAccount(AccountEntity account)
        {
            // The typed number is cleared only when a previous source existed and its type differs
            // from the new one; the first call keeps it.
            if (fromAccount != null && fromAccount.AccType != account.AccType)
            {
                Device.BeginInvokeOnMainThread(() => {
                    AccountNoEntry.Text = "";
                });
            }
            fromAccount = account;

            Device.BeginInvokeOnMainThread(() => {
                // Re-filters the stored favourites for the new source; this gives an empty list
                // until Refresh has stored them.
                AccountListView.ItemsSource = GetFilteredAccounts();
                // E-wallet sources may only pay FENLAREX, so the first bank with a FENLAREX code is forced
                // in and the dropdown loses its icon. If BankEntry_Tapped sees an e-wallet source,
                // it also refuses to open the list.
                if (fromAccount != null && fromAccount.AccType == AccountType.EWallet)
                {
                    // FevWallet cannot select payee bank, it sure is FENLAREX3rd
                    if (SelectedBank == null || !AccountUtils.IsFenlarexBankCode(SelectedBank?.BankCode))
                    {
                        // If banks are loaded, the first FENLAREX bank is chosen; if none matches,
                        // SelectedBank stays as it was but the number is still cleared.
                        if (allBankList != null && allBankList.Bank != null)
                        {
                            foreach (var b in allBankList.Bank)
                            {
                                if (AccountUtils.IsFenlarexBankCode(b.BankCode))
                                {
                                    SelectedBank = b;
                                    break;
                                }
                            }
                            AccountNoEntry.Text = "";
                            OnPropertyChanged("SelectedBank");   // this property change event sent to binding binded to this.SelectedBank.WTF ?!?
                            BankEntry.Text = "";
                            BankListView.SelectedItem = null;
                            UpdateNextButtonVisibility();
                        }
                        else
                        {
                            // If banks are not loaded yet, the code is left pending, and Refresh
                            // selects the bank with this code when the list arrives.
                            PreSelectedBankCode = "025";
                        }
                    }
                    CollapseBankList();
                    // Hides the dropdown icon, since the bank cannot be changed for an e-wallet
                    // source.
                    BankEntry.IsVisibleIcon = false;
                }
                else
                {
                    // Any other source type, or none, restores the dropdown icon.
                    BankEntry.IsVisibleIcon = true;
                }
            });
        }

        /// <summary>
        /// Stays null until a successful favourites load in Refresh.
        /// </summary>
        List<AccountEntity> allAccounts = null;

        List<AccountEntity> GetFilteredAccounts()
        {
            if (allAccounts != null)
            {
                // Only favourites with FavType 1, 2 or 8 and a deposit or e-wallet account type at
                // a FENLAREX bank are kept for an e-wallet source. All other payees are dropped.
                if (fromAccount != null && fromAccount.AccType == AccountType.EWallet)
                {
                    // FevWallet cannot transfer to 3rd party promptpay, ...(other 3rd party account)...
                    List<AccountEntity> fenlarexAccounts = new List<AccountEntity>();
                    foreach (var account in allAccounts)
                    {
                        // Any favourite with a FavType other than 1, 2 or 8 is skipped first.
                        if (account.FavType != 1 && account.FavType != 2 && account.FavType != 8)
                        {
                            continue;
                        }
                        // FevWallet cannot transfer to 3rd party promptpay
                        if (account.AccType == AccountType.Saving || account.AccType == AccountType.eSaving || account.AccType == AccountType.Current || account.AccType == AccountType.EWallet)
                        {
                            if (AccountUtils.IsFenlarexBankCode(account.BankCode))
                            {
                                fenlarexAccounts.Add(account);
                            }
                        }
                    }
                    return fenlarexAccounts;
                }
                else
                {
                    // Returns the stored list itself, not a copy.
                    return allAccounts;
                }
            }

            // never null
            return new List<AccountEntity>();
        }

        /// <summary>
        /// Dims the view to 0.6 opacity, then fades it back to full opacity over 200 ms; a null
        /// view is ignored.
        /// </summary>
        async void AnimateButtonTap(View v)
        {
            if (v == null)
                return;

            v.Opacity = 0.6;
            await v.FadeTo(1, 200);
        }
    }
}
