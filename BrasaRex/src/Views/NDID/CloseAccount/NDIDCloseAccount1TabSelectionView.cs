/*
 * Builds the destination list for closing an account: a full-size list view with a centred spinner
 * and a hidden "no account" label. OnAccountSelectionLoading cancels any earlier load and starts
 * Refresh on a background task. Refresh fetches the transfer account data, caches it in ListData,
 * and takes either own accounts from Item1 or entries built from Item2's instant-payment IDs. It
 * keeps the ones the callback accepts in allAccounts. GetFilteredAccounts narrows that list by the
 * source account set through SetFromAccount, and CheckEmptyAccountList shows the label and, at
 * most once, an alert that can pop a TransferPage.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.CloseAccount
{
    public class NDIDCloseAccount1TabSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        private IAccountSelectionViewCallback _callback;
        /// <summary>
        /// Token source of the latest load; a new load or the page disappearing cancels it, so a
        /// stale Refresh stops before writing to the view.
        /// </summary>
        private CancellationTokenSource? cancelSource;
        private ListView                 AccountListView;
        private ActivityIndicator        WaitingSign;
        private Label                    NoDataLabel;
        private bool                     _ownAccount;
        /// <summary>
        /// Accounts that passed the callback's check in the last finished Refresh; while null,
        /// filtering yields an empty list and the empty check does nothing.
        /// </summary>
        List<AccountEntity>?             allAccounts;
        /// <summary>
        /// Set on the first empty-list alert, so later empty results only toggle the label and
        /// never alert again from this view.
        /// </summary>
        bool errorMessageShown;
        AccountEntity? fromAccount;

        /// <summary>
        /// Starts with both parts unset, so the first Refresh fetches; once the fetch fills either
        /// part, later refreshes reuse it without a new request.
        /// </summary>
        CloseAccountListDataEntity ListData = new CloseAccountListDataEntity();

        public NDIDCloseAccount1TabSelectionView(IAccountSelectionViewCallback callback, bool ownAccount)
        {
            _callback = callback;
            _ownAccount = ownAccount;
            AccountListView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => { return new AccountSelectionRowViewCell(); }),
                RowHeight = 80
            };
            // Rectangle (0, 0, 1, 1) with SizeProportional makes the list fill the whole layout.
            this.Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            WaitingSign = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["YellowColor"],
            };
            // PositionProportional centres a 32 by 32 spinner at (0.5, 0.5).
            this.Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            // Clearing SelectedItem after reporting lets the same row be tapped again; the null
            // check skips the event raised by that clearing.
            AccountListView.ItemSelected += delegate {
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
            // Width and height of -1 let the label size itself to its text.
            this.Children.Add(NoDataLabel, new Rectangle(0.5, 0.5, -1, -1), AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Checks the token after the fetch and again after hiding the spinner, so a cancelled load
        /// leaves the list view as it was.
        /// </summary>
        public async Task Refresh(CancellationToken token)
        {
            Device.BeginInvokeOnMainThread(() => {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });
            // Fetch only when neither part has been loaded yet.
            if (ListData != null && ListData.Item1 == null && ListData.Item2 == null)
            {
                ListData = await PrinoMex.Current.Connection.GetListTransferAccount();
            }

            if (token.IsCancellationRequested) return;

            if (ListData != null)
            {
                var AccountList = new AccountList();
                if (_ownAccount)
                {
                    // Own-account mode uses the server's list as it is, including its error state,
                    // which is tested below.
                    AccountList = ListData.Item1;
                }
                else
                {
                    // The list is created once before the loop, so every instant-payment ID
                    // ends up in it; with no IDs the list stays empty.
                    AccountList.Account = new List<AccountEntity> { };
                    foreach (var promptpays in ListData.Item2.PromptPays)
                    {
                        var account = new AccountEntity();
                        account.AccNickName = TransferResources.transfer_promptpay_citizen;
                        account.AccNo = promptpays.PromptPayID;
                        account.BankCode = promptpays.BankCode;
                        AccountList.Account.Add(account);
                    }
                }

                Device.BeginInvokeOnMainThread (() => {
                    WaitingSign.IsVisible = false;
                    WaitingSign.IsRunning = false;
                });

                if (token.IsCancellationRequested) return;

                if (AccountList.IsError())
                {
                    // The token is checked again inside the posted action, because the dialog runs
                    // later on the main thread.
                    Device.BeginInvokeOnMainThread (async () => { 
                        if (token.IsCancellationRequested) return;
                        await ErrorUtils.ShowErrorDialog (Xamarin.Forms.Application.Current.MainPage, AccountList); 
                    });
                }
                else
                {
                    var accounts = new List<AccountEntity>();
                    foreach (AccountEntity account in AccountList.Account)
                    {
                        if (_ownAccount)
                        {
                            // Own accounts must be Saving or Current and also pass the callback's
                            // IsAccountSelectable; instant-payment entries only need the
                            // callback's check.
                            if ((account.AccType == AccountType.Saving || account.AccType == AccountType.Current) && _callback.IsAccountSelectable(account))
                            {
                                accounts.Add(account);
                            }
                        }
                        else
                        {
                            if (_callback.IsAccountSelectable(account))
                            {
                                accounts.Add(account);
                            }
                        }
                    }

                    allAccounts = accounts;
                    // Filtered on the background thread before posting, so the list view receives
                    // a finished list.
                    var filteredAccounts = GetFilteredAccounts();

                    Device.BeginInvokeOnMainThread(() => {
                        AccountListView.ItemsSource = filteredAccounts;
                    });

                    CheckEmptyAccountList(token);
                }
            }
        }

        /// <summary>
        /// Called after each load and each change of source account; the label follows the current
        /// filter result every time.
        /// </summary>
        void CheckEmptyAccountList(CancellationToken token)
        {
            if (allAccounts == null)
            {
                return;
            }

            var filteredAccounts = GetFilteredAccounts();
            Device.BeginInvokeOnMainThread(() => {
                NoDataLabel.IsVisible = filteredAccounts.Count == 0;
            });
            if (filteredAccounts.Count == 0)
            {
                Device.BeginInvokeOnMainThread(async () => {
                    // The flag is read and set inside main-thread actions, which run one after
                    // another, so only the first queued alert gets past this check.
                    if (errorMessageShown) return;
                    errorMessageShown = true;
                    if (token.IsCancellationRequested) return;

                    var page = _callback.GetPage();
                    // Alerts only when the top of the navigation stack is a TransferPage, and only
                    // once per TransferPage through its own ErrorMessageShown flag.
                    if (page.Navigation.NavigationStack.Count > 0 &&
                        page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                    {
                        TransferPage transferPage = (page as TransferPage);
                        if (transferPage.ErrorMessageShown) return;
                        transferPage.ErrorMessageShown = true;

                        await page.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);


                        // The page is read again after the alert closes and popped only if a
                        // TransferPage is still on top, so a user who has already navigated
                        // elsewhere is not moved.
                        page = _callback.GetPage();
                        if (page.Navigation.NavigationStack.Count > 0 &&
                        page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                        {
                            await page.Navigation.PopAsync();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Refresh runs on a thread-pool task that is not awaited; completion shows only through
        /// the view updates it posts.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }

            cancelSource = new CancellationTokenSource();
            Task.Run(async () => await Refresh(cancelSource.Token));
        }

        /// <summary>
        /// Only cancels; the token source is replaced at the next load.
        /// </summary>
        public void OnPageDisappearing()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
        }

        /// <summary>
        /// Refilters the cached list without refetching. The empty check gets
        /// CancellationToken.None, so leaving the page cannot cancel it.
        /// </summary>
        public void SetFromAccount(AccountEntity account)
        {
            fromAccount = account;
            Device.BeginInvokeOnMainThread(() => {
                AccountListView.ItemsSource = GetFilteredAccounts();
            });
            CheckEmptyAccountList(CancellationToken.None);
        }

        /// <summary>
        /// Example: in own mode, accounts A (Saving) and B (Current) with source A give [B]. With
        /// no source, the cached list itself is returned. In instant-payment mode a source only
        /// yields a copy of the full list.
        /// </summary>
        private List<AccountEntity> GetFilteredAccounts()
        {
            if (allAccounts != null)
            {
                if (fromAccount == null)
                {
                    return allAccounts;
                }

                var accounts = new List<AccountEntity>();
                if (_ownAccount)
                {
                    foreach (var account in allAccounts)
                    {
                        if (fromAccount.AccNo != account.AccNo)
                        {
                            if (account.AccType == AccountType.Saving || account.AccType == AccountType.eSaving || account.AccType == AccountType.Current)
                            {
                                accounts.Add(account);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var account in allAccounts)
                    {
                        accounts.Add(account);
                    }                    
                }

                return accounts;
            }
            else {
                // Before any load finishes the result is an empty list, so callers can read Count
                // without a null check.
                return new List<AccountEntity>();
            }
        }
    }
}
