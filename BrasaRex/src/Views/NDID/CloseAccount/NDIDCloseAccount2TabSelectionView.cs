/*
 * Builds a two-tab destination picker for an account-closing transfer: one tab lists the
 * customer's own accounts and the other lists PromptPay IDs. A tap on a tab passes a gate check,
 * then sets the mode flags on both this view and the page callback. UpdateTabDisplay then
 * highlights the tab and lazily creates one CloseAccount2TabSelectionView per tab, placed under
 * the header and switched by visibility. Each inner view loads the transfer account list on a
 * background task, turns it into AccountEntity rows, filters them, and hides the source account
 * through GetFilteredAccounts. When nothing is left to pick, it shows a label and a one-time alert
 * that closes the transfer page. Every UI change goes through Device.BeginInvokeOnMainThread
 * because the loading runs off the main thread.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.CloseAccount
{
    /// <summary>
    /// Outer container holding a tab header and up to two inner list views; IsOwnAccount and
    /// IsPromptPay are always set together with the same flags on the page callback.
    /// </summary>
    public class NDIDCloseAccount2TabSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// Handed unchanged to both inner views, which use it for row selection, the
        /// IsAccountSelectable filter and page lookup.
        /// </summary>
        private IAccountSelectionViewCallback _callback;
        /// <summary>
        /// Receives the mode flags, because the callback's OnToAccountSelected reads IsOwnAccount
        /// to choose the transaction type.
        /// </summary>
        private NDIDCloseAccount2TabTransferPageCallBack _ndidCloseAccountTransferPageCallBack;
        /// <summary>
        /// Used both as the header row height and as the top margin of each inner view, so each
        /// list starts right under the tabs.
        /// </summary>
        private double tabHeight = 46;
        /// <summary>
        /// Both inner views stay null until their tab is first shown, then are kept for the life of
        /// this view.
        /// </summary>
        private CloseAccount2TabSelectionView ownAccountSelectionView;
        private CloseAccount2TabSelectionView promptPaySelectionView;
        private Label ownLabel;
        private Label promptPayLabel;
        private BoxView ownLine;
        private BoxView promptPayLine;
        /// <summary>
        /// Kept here so an inner view created later can still receive the source account.
        /// </summary>
        private AccountEntity fromAccount;
        
        public bool IsOwnAccount { get; set; }
        public bool IsPromptPay { get; set; }
        
        public NDIDCloseAccount2TabSelectionView(IAccountSelectionViewCallback callback,
            NDIDCloseAccount2TabTransferPageCallBack ndidCloseAccountTransferPageCallBack)
        {
            _callback = callback;
            _ndidCloseAccountTransferPageCallBack = ndidCloseAccountTransferPageCallBack;
            
            BackgroundColor = Color.White;
            
            // Create tab header
            var tabStack = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition() { Height = tabHeight }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star }
                }
            };
            // Each tab is an AbsoluteLayout holding a centered label plus an underline, and the
            // tap recognizer covers the whole cell.
            AbsoluteLayout ownTab = new AbsoluteLayout();
            var ownTabGestureRecognizer = new TapGestureRecognizer();
            ownTabGestureRecognizer.Tapped += OwnTab_Tapped;
            ownTab.GestureRecognizers.Add(ownTabGestureRecognizer);
            tabStack.Children.Add(ownTab, 0, 0);

            AbsoluteLayout promptPayTab = new AbsoluteLayout();
            var promptPayTabGestureRecognizer = new TapGestureRecognizer();
            promptPayTabGestureRecognizer.Tapped += PromptPayTab_Tapped;
            promptPayTab.GestureRecognizers.Add(promptPayTabGestureRecognizer);
            tabStack.Children.Add(promptPayTab, 1, 0);

            // Create tab labels and lines
            ownLabel = new Label { Text = TransferResources.newtransfer_own };
            ownLabel.Style = (Style) Application.Current.Resources["Style-Label-Action"];
            ownLabel.HorizontalTextAlignment = TextAlignment.Center;
            ownLabel.VerticalTextAlignment = TextAlignment.Center;
            ownLabel.Opacity = 0.5;
            // The proportional size of 1 by 1 makes the label fill the tab cell, so the text is
            // centered within it.
            ownTab.Children.Add(ownLabel, new Rectangle(0,0,1,1), AbsoluteLayoutFlags.SizeProportional);

            promptPayLabel = new Label { Text = TransferResources.newtransfer_promptpay };
            promptPayLabel.Style = (Style) Application.Current.Resources["Style-Label-Action"];
            promptPayLabel.HorizontalTextAlignment = TextAlignment.Center;
            promptPayLabel.VerticalTextAlignment = TextAlignment.Center;
            promptPayLabel.Opacity = 0.5;
            promptPayTab.Children.Add(promptPayLabel, new Rectangle(0,0,1,1), AbsoluteLayoutFlags.SizeProportional);

            ownLine = new BoxView { Color = (Color) Application.Current.Resources["ReddishGrayColor"], IsVisible = false };
            // Position is proportional (x 0.5 centers, y 1 pins to the bottom) while the size
            // stays absolute, 80 wide and 2 high.
            ownTab.Children.Add(ownLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.PositionProportional);

            promptPayLine = new BoxView { Color = (Color) Application.Current.Resources["ReddishGrayColor"], IsVisible = false };
            promptPayTab.Children.Add(promptPayLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.PositionProportional);
            
            // Full width but a fixed height of tabHeight, since only the width flag is
            // proportional.
            this.Children.Add(tabStack, new Rectangle(0, 0, 1, tabHeight), AbsoluteLayoutFlags.WidthProportional);
        }
        
        private void OwnTab_Tapped(object sender, EventArgs e)
        {
            var page = NavigationUtils.GetContentPage(this);
            // The mode changes only when isCircuitBreaker returns true; otherwise the current tab
            // and list stay as they are.
            if (PrinoMex.Current.isCircuitBreaker("1", page, true, "MENU"))
            {
                SetOwnAccountMode();
            }
        }
        
        private void PromptPayTab_Tapped(object sender, EventArgs e)
        {
            var page = NavigationUtils.GetContentPage(this);
            if (PrinoMex.Current.isCircuitBreaker("3", page, true, "MENU"))
            {
                SetPromptPayMode();
            }
        }
        
        /// <summary>
        /// CreateToAccountSelectionView calls SetFromAccount before this, so the own-account list
        /// is created already knowing the source account.
        /// </summary>
        public void SetOwnAccountMode()
        {
            IsOwnAccount = true;
            IsPromptPay = false;
            // Mirrored so the callback knows which tab the tapped row came from.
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
        /// Example: the first call in own mode creates the own view; a later PromptPay tap creates
        /// the PromptPay view and hides the own one without discarding it, so switching back shows
        /// the loaded list again without a new load.
        /// </summary>
        private void UpdateTabDisplay()
        {
            // Update line visibility
            ownLine.IsVisible = IsOwnAccount;
            promptPayLine.IsVisible = IsPromptPay;
            
            // Update label opacity
            ownLabel.Opacity = IsOwnAccount ? 1.0 : 0.5;
            promptPayLabel.Opacity = IsPromptPay ? 1.0 : 0.5;
            
            // Create tab content if needed
            if (IsOwnAccount && ownAccountSelectionView == null)
            {
                // The true flag puts the inner view in own-account mode, which selects the data
                // source and the filters in Refresh and GetFilteredAccounts.
                ownAccountSelectionView = new CloseAccount2TabSelectionView(_callback, true);
                // The top margin keeps the full-size inner view from covering the tab header.
                ownAccountSelectionView.Margin = new Thickness(0, tabHeight, 0, 0);
                this.Children.Add(ownAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                // The source account is set before loading starts; at that point allAccounts is
                // still null, so the empty-list check inside SetFromAccount returns right away.
                ownAccountSelectionView.SetFromAccount(fromAccount);
                ownAccountSelectionView.OnAccountSelectionLoading();
            }
            
            if (IsPromptPay && promptPaySelectionView == null)
            {
                promptPaySelectionView = new CloseAccount2TabSelectionView(_callback, false);
                promptPaySelectionView.Margin = new Thickness(0, tabHeight, 0, 0);
                this.Children.Add(promptPaySelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                promptPaySelectionView.SetFromAccount(fromAccount);
                promptPaySelectionView.OnAccountSelectionLoading();
            }
            
            // Show/hide content based on mode
            if (ownAccountSelectionView != null)
            {
                // Visibility is only set on views that exist, so an uncreated tab needs no
                // handling.
                ownAccountSelectionView.IsVisible = IsOwnAccount;
            }
            if (promptPaySelectionView != null)
            {
                promptPaySelectionView.IsVisible = IsPromptPay;
            }
        }
        
        /// <summary>
        /// Intentionally empty here; loading is started per inner view by UpdateTabDisplay.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
        }
        
        /// <summary>
        /// Cancels any load still running in either inner view so it does not update the UI after
        /// the page leaves.
        /// </summary>
        public void OnPageDisappearing()
        {
            ownAccountSelectionView?.OnPageDisappearing();
            promptPaySelectionView?.OnPageDisappearing();
        }
        
        public void SetFromAccount(AccountEntity account)
        {
            fromAccount = account;
            if (ownAccountSelectionView != null)
            {
                // Only the own view is refreshed, because it is the one whose filter removes the
                // source account by AccNo.
                ownAccountSelectionView.SetFromAccount(fromAccount);
            }
            // Note: promptPaySelectionView is created lazily in UpdateTabDisplay
            // and will be updated via SetFromAccount when created
        }
    }
    
    // 2-tab version of AccountSelectionView for account closing
    public class CloseAccount2TabSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// Shared with the outer view; it decides which rows are selectable and gets the tapped
        /// row.
        /// </summary>
        IAccountSelectionViewCallback _callback;

        /// <summary>
        /// Replaced on every load; the previous source is cancelled first, so an older Refresh
        /// stops before touching the list.
        /// </summary>
        System.Threading.CancellationTokenSource cancelSource;

        ListView AccountListView;
        ActivityIndicator WaitingSign;
        Label NoDataLabel;
        /// <summary>
        /// Chooses the data source (Item1 or PromptPay IDs) and the filters applied in Refresh and
        /// GetFilteredAccounts.
        /// </summary>
        bool _ownAccount;
        /// <summary>
        /// Rows that passed the type and selectability checks; it stays null until a Refresh
        /// completes, which GetFilteredAccounts and CheckEmptyAccountList treat as not loaded.
        /// </summary>
        private System.Collections.Generic.List<AccountEntity> allAccounts;
        /// <summary>
        /// Latch so this instance shows the empty-list alert at most once.
        /// </summary>
        private bool errorMessageShown = false;
        private AccountEntity fromAccount;

        /// <summary>
        /// Starts as an empty entity; Refresh fetches only while Item1 and Item2 are both null, so
        /// later loads reuse the first response.
        /// </summary>
        private CloseAccountListDataEntity ListData = new CloseAccountListDataEntity();

        /// <summary>
        /// Shows the spinner, fetches if needed, builds rows for the current mode, filters them,
        /// then publishes them to the list and runs the empty check, checking the token after each
        /// await.
        /// </summary>
        public async Task Refresh(System.Threading.CancellationToken token)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });

            if (ListData != null && ListData.Item1 == null && ListData.Item2 == null)
            {
                ListData = await PrinoMex.Current.Connection.GetListTransferAccount();
            }

            // Checked after the network call so a cancelled load leaves the spinner and list
            // untouched.
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (ListData != null)
            {
                var AccountList = new AccountList();
                if (_ownAccount)
                {
                    // Own mode takes the account list from the response as is.
                    AccountList = ListData.Item1;
                }
                else
                {
                    // PromptPay mode builds one row per PromptPay entry, with the ID as AccNo and
                    // the entry's bank code; OnToAccountSelected later reads these two fields.
                    AccountList.Account = new System.Collections.Generic.List<AccountEntity>();
                    foreach (var promptPay in ListData.Item2.PromptPays)
                    {
                        var PromptPayAccount = new AccountEntity();
                        PromptPayAccount.AccNickName = TransferResources.transfer_promptpay_citizen;
                        PromptPayAccount.AccNo = promptPay.PromptPayID;
                        PromptPayAccount.BankCode = promptPay.BankCode;
                        AccountList.Account.Add(PromptPayAccount);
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

                // On an error response the list is not replaced, and the error dialog is shown on
                // the main thread.
                if (AccountList.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Checked again because the dispatched block runs later, and the page may
                        // have left by then.
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, AccountList);
                    });
                }
                else
                {
                    var accountList = new System.Collections.Generic.List<AccountEntity>();

                    foreach (var account in AccountList.Account)
                    {
                        if (_ownAccount)
                        {
                            // Own mode keeps only Saving and Current accounts that the callback
                            // also allows; PromptPay rows are kept only on IsAccountSelectable.
                            if (account.AccType == AccountType.Saving ||
                                account.AccType == AccountType.Current)
                            {
                                if (_callback.IsAccountSelectable(account))
                                {
                                    accountList.Add(account);
                                }
                            }
                        }
                        else
                        {
                            if (_callback.IsAccountSelectable(account))
                            {
                                accountList.Add(account);
                            }
                        }
                    }

                    // Store all accounts before filtering
                    allAccounts = accountList;

                    // Apply filter if fromAccount is set
                    var filteredAccounts = GetFilteredAccounts();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountListView.ItemsSource = filteredAccounts;
                    });

                    // Uses the same token, so a cancelled load does not raise the no-account
                    // alert.
                    CheckEmptyAccountList(token);
                }
            }
        }
        
        public CloseAccount2TabSelectionView(IAccountSelectionViewCallback callback, bool ownAccount)
        {
            _callback = callback;
            _ownAccount = ownAccount;

            // Fixed 80-point rows use the shared AccountSelectionRowViewCell template from the
            // transfer views.
            AccountListView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    var accountSelectionRowView = new BrasaRex.Views.Transfer.AccountSelectionRowViewCell();
                    return accountSelectionRowView;
                })
            };
            this.Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            WaitingSign = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };

            // A centered 32 by 32 spinner that Refresh shows and hides.
            this.Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            // After forwarding the row, SelectedItem is cleared so the same row can be tapped
            // again; the event raised by clearing is skipped by the null check.
            AccountListView.ItemSelected += (sender, e) =>
            {
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    AccountListView.SelectedItem = null;
                }
            };

            NoDataLabel = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                Text = "No available account",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            // Width and height of -1 let the label size itself to its text while staying centered.
            this.Children.Add(NoDataLabel, new Rectangle(0.5, 0.5, -1, -1), AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Shows or hides the empty label and, when no row is left, shows an alert once and pops
        /// the transfer page.
        /// </summary>
        private void CheckEmptyAccountList(System.Threading.CancellationToken token)
        {
            // Before the first successful load there is nothing to judge, so neither the label nor
            // the alert changes.
            if (allAccounts == null)
            {
                return;
            }

            var filteredAccounts = GetFilteredAccounts();
            
            Device.BeginInvokeOnMainThread(() =>
            {
                NoDataLabel.IsVisible = filteredAccounts.Count == 0;
            });

            if (filteredAccounts.Count == 0)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The local latch is set before the token check, so a cancelled attempt still
                    // counts as shown.
                    if (errorMessageShown)
                    {
                        return;
                    }
                    errorMessageShown = true;

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    var page = _callback.GetPage();
                    // Acts only when the top of the navigation stack is a TransferPage; the page's
                    // ErrorMessageShown flag then limits the alert to one per page across both
                    // tabs.
                    if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                    {
                        var transferPage = page as TransferPage;

                        if (transferPage.ErrorMessageShown)
                        {
                            return;
                        }
                        transferPage.ErrorMessageShown = true;

                        await page.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);
                        // The page is looked up again after the alert, and the pop happens only if
                        // a TransferPage is still on top, since the stack may have changed while
                        // the alert was open.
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
        /// Cancels any previous load, then starts Refresh on the thread pool without awaiting it,
        /// so the caller returns immediately.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
            cancelSource = new System.Threading.CancellationTokenSource();
            Task.Run(async () =>
            {
                await Refresh(cancelSource.Token);
            });
        }

        /// <summary>
        /// Cancels only; the source is not replaced, and a later OnAccountSelectionLoading creates
        /// a new one.
        /// </summary>
        public void OnPageDisappearing()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
        }

        /// <summary>
        /// Re-filters the rows already loaded for the new source account; CancellationToken.None
        /// means this empty check cannot be cancelled by OnPageDisappearing.
        /// </summary>
        public void SetFromAccount(AccountEntity account)
        {
            fromAccount = account;
            // Reload filtered accounts list
            Device.BeginInvokeOnMainThread(() =>
            {
                AccountListView.ItemsSource = GetFilteredAccounts();
            });
            CheckEmptyAccountList(System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Returns a new empty list when nothing is loaded, the allAccounts instance itself when no
        /// source account is set, and otherwise a new filtered list.
        /// </summary>
        private System.Collections.Generic.List<AccountEntity> GetFilteredAccounts()
        {
            if (allAccounts == null)
            {
                return new System.Collections.Generic.List<AccountEntity>();
            }

            if (fromAccount == null)
            {
                return allAccounts;
            }

            var filteredList = new System.Collections.Generic.List<AccountEntity>();
            
            // Example: with allAccounts A (Saving, AccNo 111) and B (Current, AccNo 222), a source
            // with AccNo 111 leaves only [B]; a Fixed-type account would also be dropped.
            if (_ownAccount)
            {
                // For own account: filter to show only accounts where account != this account
                foreach (var account in allAccounts)
                {
                    // Check if accounts are different (compare by AccNo)
                    if (fromAccount.AccNo != account.AccNo)
                    {
                        // Only show Saving, eSaving, and Current accounts
                        if (account.AccType == AccountType.Saving || 
                            account.AccType == AccountType.eSaving || 
                            account.AccType == AccountType.Current)
                        {
                            filteredList.Add(account);
                        }
                    }
                }
            }
            else
            {
                // For promptpay: show all accounts (no filter)
                foreach (var account in allAccounts)
                {
                    // PromptPay rows are copied without comparing them to the source account.
                    filteredList.Add(account);
                }
            }
            
            return filteredList;
        }

    }
}
