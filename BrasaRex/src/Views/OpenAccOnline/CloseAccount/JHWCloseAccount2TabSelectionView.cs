/*
 * Builds the destination picker for a close-account transfer, with one tab for the customer's own
 * accounts and one for PromptPay IDs. The outer tab view creates an inner list view for a tab the
 * first time that tab is chosen and only toggles visibility after that. Each inner list loads
 * account data on a background task, filters it through the page callback and the current source
 * account, and then shows the list, an empty label, or an alert that pops the transfer page. The
 * transfer-page callback ties these together: it creates the tab view, pushes the source account
 * into it, records which tab is active, and on selection starts a pre-transfer request whose
 * transaction type depends on that tab and the bank code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    /// <summary>
    /// Fixed-height tab strip drawn above whichever inner list is active. It copies its tab flags
    /// into the page callback so that OnToAccountSelected there can pick the transaction type.
    /// </summary>
    public class JHWCloseAccount2TabSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        private IAccountSelectionViewCallback _callback;
        /// <summary>
        /// The callback whose IsOwnAccount and IsPromptPay are written together with this view's
        /// own flags on every mode change.
        /// </summary>
        private JHWCloseAccount2TabTransferPageCallBack _ndidCloseAccountTransferPageCallBack;
        /// <summary>
        /// Both inner lists stay null until their tab is first selected; UpdateTabDisplay creates
        /// them.
        /// </summary>
        private JHCloseAccount2TabSelectionView ownAccountSelectionView;
        private JHCloseAccount2TabSelectionView promptPaySelectionView;
        private Label ownLabel;
        private Label promptPayLabel;
        private BoxView ownLine;
        private BoxView promptPayLine;
        /// <summary>
        /// Used three ways: as the grid row height, as the absolute height of the tab grid, and as
        /// the top margin of each inner list, so the list starts just below the tabs.
        /// </summary>
        private double tabHeight = 46;
        /// <summary>
        /// Cached so that an inner list created later still receives the current source account.
        /// </summary>
        private AccountEntity fromAccount;

        public bool IsOwnAccount { get; set; }
        public bool IsPromptPay { get; set; }

        public JHWCloseAccount2TabSelectionView(IAccountSelectionViewCallback callback, JHWCloseAccount2TabTransferPageCallBack jhwCloseAccountTransferPageCallBack)
        {
            _callback = callback;
            _ndidCloseAccountTransferPageCallBack = jhwCloseAccountTransferPageCallBack;
            BackgroundColor = Color.White;

            // Create tab container
            Grid tabGrid = new Grid() { ColumnSpacing = 0, RowSpacing = 0 };
            // One row with two star columns splits the width evenly between the two tabs.
            tabGrid.RowDefinitions.Add(new RowDefinition() { Height = tabHeight });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            // Own account tab
            AbsoluteLayout ownTab = new AbsoluteLayout();
            TapGestureRecognizer ownTapGesture = new TapGestureRecognizer();
            ownTapGesture.Tapped += OwnTab_Tapped;
            ownTab.GestureRecognizers.Add(ownTapGesture);
            tabGrid.Children.Add(ownTab, 0, 0);

            // PromptPay tab
            AbsoluteLayout promptPayTab = new AbsoluteLayout();
            TapGestureRecognizer promptPayTapGesture = new TapGestureRecognizer();
            promptPayTapGesture.Tapped += PromptPayTab_Tapped;
            promptPayTab.GestureRecognizers.Add(promptPayTapGesture);
            tabGrid.Children.Add(promptPayTab, 1, 0);

            // Create labels
            ownLabel = new Label()
            {
                Text = TransferResources.newtransfer_own,
                Style = (Style)Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            // SizeProportional with width and height 1 makes the label fill its tab, so the
            // centered text sits in the middle of the whole cell.
            ownTab.Children.Add(ownLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            
            promptPayLabel = new Label()
            {
                Text = TransferResources.newtransfer_promptpay,
                Style = (Style)Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            promptPayTab.Children.Add(promptPayLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // Create underline indicators
            ownLine = new BoxView() { Color = (Color)Application.Current.Resources["ReddishGrayColor"], IsVisible = false };
            // PositionProportional with x 0.5 and y 1 centers the line at the bottom of the tab,
            // while 80 by 2 stay absolute sizes. The line stays hidden until its tab is active.
            ownTab.Children.Add(ownLine, new Rectangle(0.5, 1f, 80, 2), AbsoluteLayoutFlags.PositionProportional);
            
            promptPayLine = new BoxView() { Color = (Color)Application.Current.Resources["ReddishGrayColor"], IsVisible = false };
            promptPayTab.Children.Add(promptPayLine, new Rectangle(0.5, 1f, 80, 2), AbsoluteLayoutFlags.PositionProportional);

            // WidthProportional gives the tab grid the full width and a fixed height of tabHeight
            // (46).
            Children.Add(tabGrid, new Rectangle(0, 0, 1, tabHeight), AbsoluteLayoutFlags.WidthProportional);
        }

        private void OwnTab_Tapped(object sender, EventArgs e)
        {
            var contentPage = NavigationUtils.GetContentPage(this);
            // The tab switches only when PrinoMex.Current.isCircuitBreaker returns true for this
            // tab's argument; otherwise the current mode and display stay as they were.
            if (PrinoMex.Current.isCircuitBreaker("1", contentPage, true, "MENU"))
            {
                SetOwnAccountMode();
            }
        }

        private void PromptPayTab_Tapped(object sender, EventArgs e)
        {
            var contentPage = NavigationUtils.GetContentPage(this);
            if (PrinoMex.Current.isCircuitBreaker("3", contentPage, true, "MENU"))
            {
                SetPromptPayMode();
            }
        }

        /// <summary>
        /// Public so the page callback can choose the default tab. The flags must be set before
        /// UpdateTabDisplay, because it reads them to decide what to show and create.
        /// </summary>
        public void SetOwnAccountMode()
        {
            IsOwnAccount = true;
            IsPromptPay = false;
            _ndidCloseAccountTransferPageCallBack.IsOwnAccount = true;
            _ndidCloseAccountTransferPageCallBack.IsPromptPay = false;
            UpdateTabDisplay();
        }

        public void SetPromptPayMode()
        {
            IsOwnAccount = false;
            IsPromptPay = true;
            _ndidCloseAccountTransferPageCallBack.IsOwnAccount = false;
            _ndidCloseAccountTransferPageCallBack.IsPromptPay = true;
            UpdateTabDisplay();
        }

        /// <summary>
        /// Trace: the first call in own mode shows the own underline, sets the own label to full
        /// opacity, creates the own list, hands it fromAccount and starts its load. A later switch
        /// to PromptPay creates that list the same way. Switching back to own only flips
        /// visibility, so the existing own list and its data are reused.
        /// </summary>
        private void UpdateTabDisplay()
        {
            ownLine.IsVisible = IsOwnAccount;
            promptPayLine.IsVisible = IsPromptPay;
            
            ownLabel.Opacity = IsOwnAccount ? 1.0 : 0.5;
            promptPayLabel.Opacity = IsPromptPay ? 1.0 : 0.5;

            // Lazy load individual selection views
            if (IsOwnAccount && ownAccountSelectionView == null)
            {
                ownAccountSelectionView = new JHCloseAccount2TabSelectionView(_callback, true);
                // The top margin of tabHeight keeps the full-size list from drawing under the tab
                // grid.
                ownAccountSelectionView.Margin = new Thickness(0, tabHeight, 0, 0);
                Children.Add(ownAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                // The source account is set before the load starts, so the filter already knows it
                // once the data arrives.
                ownAccountSelectionView.SetFromAccount(fromAccount);
                ownAccountSelectionView.OnAccountSelectionLoading();
            }
            
            if (IsPromptPay && promptPaySelectionView == null)
            {
                promptPaySelectionView = new JHCloseAccount2TabSelectionView(_callback, false);
                promptPaySelectionView.Margin = new Thickness(0, tabHeight, 0, 0);
                Children.Add(promptPaySelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                promptPaySelectionView.SetFromAccount(fromAccount);
                promptPaySelectionView.OnAccountSelectionLoading();
            }

            // Show/hide views based on selection
            if (ownAccountSelectionView != null)
            {
                ownAccountSelectionView.IsVisible = IsOwnAccount;
            }
            if (promptPaySelectionView != null)
            {
                promptPaySelectionView.IsVisible = IsPromptPay;
            }
        }

        /// <summary>
        /// Left empty because the inner lists start their own loading when UpdateTabDisplay creates
        /// them.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
        }

        /// <summary>
        /// Cancels loading in whichever inner lists exist; the null-conditional calls skip tabs
        /// that were never opened.
        /// </summary>
        public void OnPageDisappearing()
        {
            ownAccountSelectionView?.OnPageDisappearing();
            promptPaySelectionView?.OnPageDisappearing();
        }

        /// <summary>
        /// Only the own-account list is updated here. The PromptPay filter returns the same
        /// accounts whatever the source account is, so that list keeps the value it was given at
        /// creation.
        /// </summary>
        public void SetFromAccount(AccountEntity account)
        {
            fromAccount = account;
            ownAccountSelectionView?.SetFromAccount(fromAccount);
        }
    }

    /// <summary>
    /// Single scrolling list for one tab, chosen by the ownAccount flag passed to the constructor.
    /// </summary>
    public class JHCloseAccount2TabSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        private IAccountSelectionViewCallback _callback;
        /// <summary>
        /// Replaced on every load. Cancelling the previous source stops an older Refresh from
        /// writing its results.
        /// </summary>
        private CancellationTokenSource cancelSource;
        private ListView AccountListView;
        private ActivityIndicator WaitingSign;
        private Label NoDataLabel;
        private bool _ownAccount;
        /// <summary>
        /// Accounts that passed the type check and the callback's IsAccountSelectable check. It
        /// stays null until a Refresh succeeds, and GetFilteredAccounts and CheckEmptyAccountList
        /// treat null as "not loaded yet".
        /// </summary>
        private List<AccountEntity> allAccounts;
        /// <summary>
        /// Makes the no-account alert appear at most once for each instance of this view.
        /// </summary>
        private bool errorMessageShown = false;
        /// <summary>
        /// Starts as an empty entity, so the first Refresh finds both Item1 and Item2 null and
        /// fetches; later refreshes reuse the data already held.
        /// </summary>
        private CloseAccountListDataEntity ListData = new CloseAccountListDataEntity();
        private AccountEntity fromAccount;

        public JHCloseAccount2TabSelectionView(IAccountSelectionViewCallback callback, bool ownAccount)
        {
            _callback = callback;
            _ownAccount = ownAccount;
            
            AccountListView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                BackgroundColor = Color.White,
                RowHeight = 80,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => {
                    var viewCell = new BrasaRex.Views.Transfer.AccountSelectionRowViewCell();
                    return viewCell;
                })
            };
            
            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            WaitingSign = new ActivityIndicator() { Color = (Color)Application.Current.Resources["YellowColor"] };
            Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            AccountListView.ItemSelected += (sender, e) =>
            {
                // The selection is cleared after being passed on, so tapping the same row again
                // raises ItemSelected. The null check ignores the event that this clearing itself
                // raises.
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    AccountListView.SelectedItem = null;
                }
            };
            
            NoDataLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                Text = "No available account",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            // A width and height of -1 is AbsoluteLayout's auto-size, so the label takes the size
            // of its text and is centered by position.
            Children.Add(NoDataLabel, new Rectangle(0.5, 0.5, -1, -1), AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Runs off the UI thread through Task.Run in OnAccountSelectionLoading, so every change to
        /// a view is posted with Device.BeginInvokeOnMainThread.
        /// </summary>
        public async Task Refresh(CancellationToken token)
        {
            Device.BeginInvokeOnMainThread(() => {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });

            // Fetches only when nothing has been loaded yet.
            if (ListData != null && ListData.Item1 == null && ListData.Item2 == null)
            {
                ListData = await PrinoMex.Current.Connection.GetListTransferAccount();
            }

            // Returns without touching the views once a newer load or page disappearance has
            // cancelled this one.
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (ListData != null)
            {
                AccountList AccountList = new AccountList();
                if (_ownAccount)
                {
                    // The own tab uses the fetched account list (Item1) as it is.
                    AccountList = ListData.Item1;
                }
                else
                {
                    // Each PromptPay entry becomes an AccountEntity with a fixed nickname and the
                    // PromptPay ID as AccNo. BankCode is kept because OnToAccountSelected uses it
                    // to choose between the on-us and off-us transaction types.
                    AccountList.Account = new List<AccountEntity>();
                    foreach (var item in ListData.Item2.PromptPays)
                    {
                        var accEntity = new AccountEntity();
                        accEntity.AccNickName = TransferResources.transfer_promptpay_citizen;
                        accEntity.AccNo = item.PromptPayID;
                        accEntity.BankCode = item.BankCode;
                        AccountList.Account.Add(accEntity);
                    }
                }


                Device.BeginInvokeOnMainThread(() =>
                {
                    WaitingSign.IsVisible = false;
                    WaitingSign.IsRunning = false;
                });

                if (token.IsCancellationRequested)
                {
                    return;
                }

                // For the PromptPay tab this checks the list built just above, not the fetched
                // data.
                if (AccountList.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, AccountList);
                    });
                }
                else
                {
                    // The own tab keeps only Saving and Current accounts; both tabs then require
                    // the callback's IsAccountSelectable.
                    var filteredList = new List<AccountEntity>();
                    foreach (var account in AccountList.Account)
                    {
                        if(_ownAccount)
                        {
                            if (account.AccType == AccountType.Saving || account.AccType == AccountType.Current)
                            {
                                if (_callback.IsAccountSelectable(account))
                                {
                                    filteredList.Add(account);
                                }
                            }
                        }
                        else
                        {
                            if (_callback.IsAccountSelectable(account))
                            {
                                filteredList.Add(account);
                            }
                        }
                    }

                    allAccounts = filteredList;

                    // Applies the source-account filter on top of allAccounts before binding.
                    var accountsToShow = GetFilteredAccounts();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountListView.ItemsSource = accountsToShow;
                    });

                    CheckEmptyAccountList(token);
                    

                }
            }
        }
        /// <summary>
        /// Shows the empty label whenever the filtered list is empty. It also raises a no-account
        /// alert once, guarded both by this view's flag and by TransferPage.ErrorMessageShown, so
        /// the two tab lists do not both alert. The method returns early if nothing has loaded yet.
        /// </summary>
        private void CheckEmptyAccountList(CancellationToken token)
        {
            if (allAccounts == null)
            {
                return;
            }

            var accountsToShow = GetFilteredAccounts();

            Device.BeginInvokeOnMainThread(() =>
            {
                NoDataLabel.IsVisible = (accountsToShow.Count == 0);
            });

            if (accountsToShow.Count == 0)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if(errorMessageShown)
                    {
                        return;
                    }

                    errorMessageShown = true;

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    var page = _callback.GetPage();

                    // Continues only when the top of the navigation stack is a TransferPage.
                    if(page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                    {
                        var transferPage = page as TransferPage;

                        if(transferPage.ErrorMessageShown)
                        {
                            return;
                        }
                        transferPage.ErrorMessageShown = true;

                        await page.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);

                        // The page is read again after the alert is awaited, because navigation
                        // may have changed meanwhile. It is popped only if a TransferPage is still
                        // on top.
                        page = _callback.GetPage();

                        if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                        {
                            await page.Navigation.PopAsync();
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Cancels any load still running, then starts a new one on a background task so the
        /// network call stays off the UI thread.
        /// </summary>
        public void OnAccountSelectionLoading()
        {                       
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
            cancelSource = new CancellationTokenSource();
            Task.Run(async () =>
            {
                await Refresh(cancelSource.Token);
            });
            
        }
        /// <summary>
        /// Only cancels; the data and the flag that shows the alert once are kept for when the page
        /// returns.
        /// </summary>
        public void OnPageDisappearing()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
        }

        /// <summary>
        /// Re-filters the accounts already loaded without fetching again. Before the first load,
        /// allAccounts is null, so the list is bound to an empty collection and the empty check
        /// returns early. Passing CancellationToken.None means an alert started from here cannot be
        /// cancelled.
        /// </summary>
        public void SetFromAccount(AccountEntity account)
        {
            fromAccount = account;
            // Re-filter when from account is set
            Device.BeginInvokeOnMainThread(() => {
                AccountListView.ItemsSource = GetFilteredAccounts();
            });
            CheckEmptyAccountList(CancellationToken.None);
        }

        /// <summary>
        /// Example for the own tab: allAccounts holds Saving 111 and Current 222, and fromAccount
        /// is 111, so the result is [222]. With a null fromAccount, allAccounts itself is returned
        /// rather than a new list.
        /// </summary>
        private List<AccountEntity> GetFilteredAccounts()
        {
            if (allAccounts == null)
            {
                return new List<AccountEntity>();
            }

            if (fromAccount == null)
            {
                return allAccounts;
            }

            var filteredList = new List<AccountEntity>();
            if (_ownAccount)
            {
                // Filter out the from account itself, keep Saving, eSaving and Current accounts
                foreach (var account in allAccounts)
                {
                    if (fromAccount.AccNo != account.AccNo)
                    {
                        if (account.AccType == AccountType.Saving || account.AccType == AccountType.eSaving || account.AccType == AccountType.Current)
                        {
                            filteredList.Add(account);
                        }
                    }
                }
            }
            else
            {
                // For PromptPay, show all available accounts
                foreach (var account in allAccounts)
                {
                    filteredList.Add(account);
                }
            }
            return filteredList;
        }
    }
    /// <summary>
    /// Page callback for the close-account transfer. It tracks the source account and the active
    /// tab, which OnToAccountSelected needs.
    /// </summary>
    public class JHWCloseAccount2TabTransferPageCallBack : TransferPageCallback
    {
        JHWCloseAccount2TabSelectionView mySelectionView;
        private AccountEntity fromAccount;
        public bool IsOwnAccount { get; set; }
        public bool IsPromptPay { get; set; }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, true, false, false, false, false, false, true, false, false, false, decimal.Zero);
        }

        /// <summary>
        /// Each call builds a new tab view and replaces mySelectionView. The source account is
        /// passed in before SetOwnAccountMode, so the own list created by that call receives it.
        /// </summary>
        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            mySelectionView = new JHWCloseAccount2TabSelectionView(callback, this);
            mySelectionView.SetFromAccount(fromAccount);
            // Default to own account mode
            mySelectionView.SetOwnAccountMode();
            return mySelectionView;
        }

        /// <summary>
        /// Always returns false. The request runs in a main-thread callback that is not awaited, so
        /// this method returns before the request finishes. Own tab gives TransferCloseAccOwnCASA;
        /// on the PromptPay tab, a bank code equal to "025" gives the on-us type and any other code
        /// gives the off-us type.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            if (selectedAccount != null)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                TransactionType trantype = TransactionType.None;

                // Determine transaction type based on selected tab
                if (IsOwnAccount)
                {
                    trantype = TransactionType.TransferCloseAccOwnCASA;
                }
                else if (account.BankCode == "025")
                {
                    trantype = TransactionType.TransferClosePPCitizenOnUs;
                }
                else
                {
                    trantype = TransactionType.TransferClosePPCitizenOffUs;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    // fromAccount is the value last recorded by OnFromAccountSelected or
                    // UpdateFromAccountDisplay.
                    var resultTransaction = await PrinoMex.Current.Connection.PreTransferCloseAccount(fromAccount.AccNo, account.BankCode, account.AccNo, trantype);
                    if (resultTransaction != null && !resultTransaction.IsError())
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(resultTransaction, fromAccount, (AccountEntity)selectedAccount, false));
                    }
                    else
                    {
                        // A null result yields false here, so it goes to the error dialog branch.
                        bool unsuccess = resultTransaction?.IsUnsuccessPage == true;
                        if (unsuccess)
                        {
                            // A result flagged as unsuccessful goes to the dedicated unsuccessful
                            // page instead of an error dialog.
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWCloseAccountUnsuccessPage(resultTransaction.ErrorMessage, null), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, resultTransaction);
                        }
                    }

                    // Runs after whichever branch above has finished its awaited navigation or
                    // dialog.
                    FullWaitingSign.RemoveWaitingSign(page);

                });
            }
            return false;
        }

        /// <summary>
        /// Example: LedgerBal 1234.5 with an empty CurrencyCode gives "{amount}" as 1,234.50 under
        /// a culture that groups with commas, and "{currency}" as the THB resource. An error entity
        /// or a missing balance shows the not-available text.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // Update the from account display
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                var accountEntity = (AccountEntity)selectedAccount;
                imageView.Source = AccountUtils.GetCircleAccountImage(accountEntity);
                label.Text = AccountUtils.GetDisplayAccountNickName(accountEntity);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(accountEntity.AccNo);

                if(accountEntity.IsError() || !accountEntity.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                    }
                else
                {
                        availableLabel.Text = TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", string.Format("{0:N2}", accountEntity.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(accountEntity.CurrencyCode) ? TransferResources.transfer_thb : accountEntity.CurrencyCode);
                }
            }

            // Stored even when null, but only a non-null account is passed on to the tab view.
            fromAccount = selectedAccount as AccountEntity;
            if (mySelectionView != null && selectedAccount != null)
            {
                mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }
        }

        /// <summary>
        /// Only the empty state is drawn; when an account is selected, the controls are left as
        /// they are.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_to_own_account;
                smallLabel.Text = "";
            }
        }

        /// <summary>
        /// Records the source account, passes a non-null one to the tab view, and reports success.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            fromAccount = selectedAccount as AccountEntity;
            if (mySelectionView != null && selectedAccount != null)
            {
                mySelectionView.SetFromAccount(fromAccount);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Closing an account moves the whole balance, so no amount is entered on this flow: the
        /// destination pick goes straight to the confirm page.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            return false;
        }

        /// <summary>
        /// Returns false because this flow has no amount step.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Left empty; nothing is done when the preview is confirmed.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
        }
    }
}
