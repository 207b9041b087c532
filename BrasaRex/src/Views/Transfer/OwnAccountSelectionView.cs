/*
 * Loads the customer's own accounts, filters them by account type and by the callback's
 * IsAccountSelectable, and shows them as selectable rows with a spinner and a no-data label.
 * OnAccountSelectionLoading starts Refresh on a worker thread with a fresh cancellation token and
 * cancels any earlier load; OnPageDisappearing cancels the current one. Refresh stores the
 * type-filtered list in allAccounts. GetFilteredAccounts then drops the source account set by
 * SetFromAccount, so the visible list can change without a reload. When nothing remains,
 * CheckEmptyAccountList shows an alert once and pops the transfer page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Services;

namespace BrasaRex.Views.Transfer
{
    public class OwnAccountSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        //-------------------------------------------------------------------
        private Boolean _onlyCasa;
        /// <summary>
        /// Only takes effect when _onlyCasa is false, because Refresh checks _onlyCasa first.
        /// </summary>
        private Boolean _onlySaving;
        /// <summary>
        /// When true, an empty result only shows NoDataLabel, with no alert and no navigation.
        /// </summary>
        private Boolean _ignoreEmpty;
        private IAccountSelectionViewCallback _callback;
        /// <summary>
        /// Belongs to the load in flight; it is replaced on every OnAccountSelectionLoading and
        /// cancelled when the page disappears.
        /// </summary>
        private CancellationTokenSource cancelSource = null;
        ListView AccountListView;
        ActivityIndicator WaitingSign;
        Label NoDataLabel;

        //========================================================================================

        private List<AccountEntity> allAccounts;
        /// <summary>
        /// Limits this view instance to one no-account alert, even when CheckEmptyAccountList runs
        /// again from SetFromAccount.
        /// </summary>
        private bool errorMessageShown = false;

        //----
        AccountEntity fromAccount;

        public OwnAccountSelectionView(IAccountSelectionViewCallback callback, bool onlyCasa = false, bool onlySaving = false, bool ignoreEmpty = false, bool listV2 = false)
        {
            _callback = callback;
            _onlyCasa = onlyCasa;
            _onlySaving = onlySaving;
            _ignoreEmpty = ignoreEmpty;
            // Writes the flag on the shared PrinoMex.Current object rather than on this view, and
            // Refresh reads it back to pick the account-list call; each new instance overwrites
            // it.
            PrinoMex.Current.IsListV2 = listV2;
            
            AccountListView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new AccountSelectionRowViewCell();
                })
            };
            Children.Add(AccountListView,
                new Rectangle(0, 0, 1.0, 1.0),
                AbsoluteLayoutFlags.All);
            WaitingSign = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };
            Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);


            AccountListView.ItemSelected += (sender, e) =>
            {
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
            // A width and height of -1 let the label size itself to its text while its centre
            // stays proportional.
            Children.Add(NoDataLabel,
                new Rectangle(0.5, 0.5, -1, -1),
                AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Shows the spinner, fetches and filters the accounts, then updates the list and the empty
        /// state. The token is checked before the fetch, after it, and again inside the queued
        /// error dialog, so a load cancelled in between stops before it touches the list.
        /// </summary>
        public async Task Refresh(CancellationToken token)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });

            if (token.IsCancellationRequested)
            {
                return;
            }

            var accountList = new AccountList();

            // In the onlyCasa case a different third argument goes to either connection call; the
            // type filter below still narrows the result.
            if (PrinoMex.Current.IsListV2)
            {
                if (_onlyCasa)
                {
                    accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNewV2(false, 1, 3);
                }
                else
                {
                    accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNewV2(false, 1, 5);
                }
            }
            else
            {
                if (_onlyCasa)
                {
                    accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, 3, false);
                }
                else
                {
                    accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, 5, false);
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

            // On error the spinner is already hidden and the list keeps its previous items. The
            // dialog is skipped if the load has been cancelled by the time it runs on the main
            // thread.
            if (accountList.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, accountList);
                                                
                });
                return;
            }
            var filteredAccounts = new List<AccountEntity>();
            // Each flag selects a set of allowed AccTypes, and every kept account must also pass
            // IsAccountSelectable. onlyCasa takes precedence over onlySaving when both are set;
            // with onlySaving alone, a Current account is dropped even if it is selectable.
            foreach (var item in accountList.Account)
            {
                if (_onlyCasa)
                {
                    if ((item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving || item.AccType == AccountType.Current || item.AccType == AccountType.Fixed || item.AccType == AccountType.DSaving) && _callback.IsAccountSelectable(item))
                    {
                        filteredAccounts.Add(item);
                    }
                }
                else if (_onlySaving)
                {
                    if ((item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving) && _callback.IsAccountSelectable(item))
                    {
                        filteredAccounts.Add(item);
                    }
                }
                else
                {
                    if ((item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving ||
                        item.AccType == AccountType.Current || item.AccType == AccountType.Fixed ||
                        item.AccType == AccountType.HomeLoan || item.AccType == AccountType.PersonalLoan ||
                        item.AccType == AccountType.EWallet || item.AccType == AccountType.iFinLoan ||
                        item.AccType == AccountType.KPCLoan || item.AccType == AccountType.SmileCashLine2 || item.AccType == AccountType.DSaving) &&
                        _callback.IsAccountSelectable(item))
                    {
                        filteredAccounts.Add(item);
                    }
                }
            }
            // Assigned on the worker thread; GetFilteredAccounts and CheckEmptyAccountList read it
            // later to apply the source-account filter.
            allAccounts = filteredAccounts;
            var accounts = GetFilteredAccounts();

            Device.BeginInvokeOnMainThread(() =>
            {
                AccountListView.ItemsSource = accounts;
            });

            // Runs after ItemsSource has been queued, so the no-data label and the alert reflect
            // the same filtered list.
            CheckEmptyAccountList(token);
        }

        void CheckEmptyAccountList(CancellationToken token)
        {
            // Before the first successful load there is nothing to judge, so neither the label nor
            // the alert appears.
            if (allAccounts == null)
            {
                return;
            }
            var accounts = GetFilteredAccounts();

            Device.BeginInvokeOnMainThread(() =>
            {
                NoDataLabel.IsVisible = accounts.Count == 0;
            });

            if (accounts.Count == 0 && !_ignoreEmpty)
            {
                // Both this view's flag and the TransferPage's ErrorMessageShown are checked, so
                // the alert appears at most once per view and once per page.
                Device.BeginInvokeOnMainThread(async () =>
                {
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
                    // Acts only when the top page of the navigation stack is a TransferPage.
                    if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                    {
                        TransferPage f = page as TransferPage;
                        if (f.ErrorMessageShown) { return; }
                        f.ErrorMessageShown = true;
                        await page.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);
                        // Re-reads the page after the alert is dismissed and pops only if a
                        // TransferPage is still on top, so navigation done while the alert was
                        // open is not followed by an extra pop.
                        page = _callback.GetPage();
                        if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                        {
                            await page.Navigation.PopAsync();
                        }
                    }
                });
            }
            
        }

        public void OnAccountSelectionLoading()
        {
            // cancel old request if any
            if (cancelSource != null)
            {
                // Cancels the earlier load so its late result stops at Refresh's next token check
                // instead of overwriting the list.
                cancelSource.Cancel();
            }
            cancelSource = new CancellationTokenSource();
            // Refresh runs on a worker thread, and all of its view updates are queued to the main
            // thread.
            Task.Run(async () =>
            {
                await Refresh(cancelSource.Token);
            });
        }

        public void OnPageDisappearing()
        {
            // Cancel request when page is going out of screen.
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
        }

        /// <summary>
        /// Refilters the already loaded list without a network call. Passing CancellationToken.None
        /// means cancellation cannot stop the empty-list alert on this path.
        /// </summary>
        public void SetFromAccount(AccountEntity account)
        {
            fromAccount = account;
            Device.BeginInvokeOnMainThread(() =>
            {
                AccountListView.ItemsSource = GetFilteredAccounts();
            });

            CheckEmptyAccountList(CancellationToken.None);
        }

        /// <summary>
        /// Returns allAccounts unchanged when no source account is set, an empty list before any
        /// load, and otherwise a new list without the source account. With an EWallet source only
        /// Saving, eSaving, Current and EWallet targets remain: from EWallet A over [A EWallet, B
        /// Saving, C HomeLoan] the result is [B].
        /// </summary>
        List<AccountEntity> GetFilteredAccounts()
        {
            if (allAccounts != null)
            {
                if (fromAccount == null)
                {
                    return allAccounts;
                }
                else
                {
                    var result = new List<AccountEntity>();
                    if (fromAccount.AccType == AccountType.EWallet)
                    {
                        foreach (var account in allAccounts)
                        {
                            // Accounts are matched by AccNo, so the source is excluded even when
                            // it is a different object instance.
                            if (fromAccount.AccNo != account.AccNo)
                            {
                                if (account.AccType == AccountType.Saving || account.AccType == AccountType.eSaving
                                    || account.AccType == AccountType.Current || account.AccType == AccountType.EWallet)
                                {
                                    result.Add(account);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var account in allAccounts)
                        {
                            if (fromAccount.AccNo != account.AccNo)
                            {
                                result.Add(account);
                            }
                        }
                    }
                    return result;
                }
            }
            return new List<AccountEntity>();
        }
    }
}
