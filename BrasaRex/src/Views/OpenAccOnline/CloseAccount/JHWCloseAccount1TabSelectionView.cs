/*
 * Builds an account picker that loads transfer destinations, filters them, lists them and reports
 * the tapped one through the callback. OnAccountSelectionLoading cancels any earlier load and runs
 * Refresh on a worker task. Refresh fetches the data once, then either takes the user's own
 * accounts or turns PromptPay entries into accounts. It keeps the ones the callback accepts in
 * allAccounts and publishes the filtered list. SetFromAccount and GetFilteredAccounts share
 * allAccounts and fromAccount, so a change of source account re-filters without another fetch.
 * CheckEmptyAccountList shows the empty label and, when nothing is left, alerts and pops a
 * TransferPage that is on top of the stack.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    public class JHWCloseAccount1TabSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// Receives the tapped account, decides which accounts may be listed, and supplies the page
        /// used for the no-account alert.
        /// </summary>
        private IAccountSelectionViewCallback _callback;

        /// <summary>
        /// Source for the current load; replaced on each OnAccountSelectionLoading and cancelled by
        /// a newer load or when the page disappears.
        /// </summary>
        private CancellationTokenSource cancelSource;
        private ListView AccountListView;
        private ActivityIndicator WaitingSign;
        private Label NoDataLabel;

        /// <summary>
        /// True lists the user's own accounts from ListData.Item1; false lists PromptPay entries
        /// from ListData.Item2 converted to accounts.
        /// </summary>
        private bool _ownAccount;

        /// <summary>
        /// Accounts that passed the checks in Refresh. Until the first load succeeds it is null, so
        /// GetFilteredAccounts returns an empty list and CheckEmptyAccountList does nothing.
        /// </summary>
        private List<AccountEntity> allAccounts;
        /// <summary>
        /// Set the first time the empty-list alert path runs, so later empty results on this view
        /// raise no second alert.
        /// </summary>
        private bool errorMessageShown;

        private AccountEntity fromAccount;
        /// <summary>
        /// Starts non-null with both items null, which is what makes Refresh fetch; the fetched
        /// result is kept and reused by later refreshes.
        /// </summary>
        private CloseAccountListDataEntity ListData = new CloseAccountListDataEntity();

        public JHWCloseAccount1TabSelectionView(IAccountSelectionViewCallback callback, bool ownAccount)
        {
            _callback = callback;
            _ownAccount = ownAccount;

            // ประกาศรายการบัญชี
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

            // Rectangle (0,0,1,1) with SizeProportional makes the list fill the whole layout.
            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // เหรียญหมุนระหว่างโหลด
            WaitingSign = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };

            // Proportional position .5,.5 centres a fixed 32x32 spinner over the list.
            Children.Add(WaitingSign, new Rectangle(.5, .5, 32, 32), AbsoluteLayoutFlags.PositionProportional);


            // เมื่อเลือกบัญชี ให้ส่งกลับใน call back
            AccountListView.ItemSelected += (sender, e) =>
            {
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    // Clearing the selection lets the same row be tapped again; the ItemSelected
                    // raised by this null is ignored by the check above.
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

            // Width and height of -1 let the label size itself while staying centred.
            Children.Add(NoDataLabel, new Rectangle(.5, .5, -1, -1), AbsoluteLayoutFlags.PositionProportional);
        }



        /// <summary>
        /// The spinner is shown first and hidden only once data is in hand. The token is checked
        /// after each await and inside queued UI work, so a cancelled load changes no list, label
        /// or dialog.
        /// </summary>
        public async Task Refresh(CancellationToken token)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });
            if (ListData != null)
            {
                // Fetch only while neither item has been loaded yet.
                if (ListData.Item1 == null && ListData.Item2 == null)
                {
                    ListData = await PrinoMex.Current.Connection.GetListTransferAccount();

                }
            }


            // Checked after the await so a load cancelled during the fetch leaves the UI
            // untouched.
            if (token.IsCancellationRequested) { return; }

            if (ListData != null)
            {
                // For own accounts this placeholder is replaced by Item1 itself; otherwise its
                // Account list is filled from PromptPays.
                AccountList AccountList = new AccountList();
                //เช็ค List
                if (_ownAccount)
                {
                    AccountList = ListData.Item1;
                }
                else
                {
                    AccountList.Account = new List<AccountEntity>();
                    foreach (var item in ListData.Item2.PromptPays)
                    {
                        AccountEntity accountEntity = new AccountEntity();
                        // Each PromptPay entry becomes an account with a fixed nickname, the
                        // PromptPay ID as AccNo and its bank code; no AccType is set, and the
                        // non-own filter below does not test it.
                        accountEntity.AccNickName = TransferResources.transfer_promptpay_citizen;
                        accountEntity.AccNo = item.PromptPayID;
                        accountEntity.BankCode = item.BankCode;
                        AccountList.Account.Add(accountEntity);
                    }

                }



                Device.BeginInvokeOnMainThread(() =>
                {
                    WaitingSign.IsVisible = false;
                    WaitingSign.IsRunning = false;
                });
                if (token.IsCancellationRequested) { return; }


                // For own accounts this reports the error carried by Item1; an error shows a
                // dialog and leaves allAccounts and the list as they were.
                if (AccountList.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (token.IsCancellationRequested) { return; }
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, AccountList);
                    });
                }
                else
                {
                    var tempAccount = new List<AccountEntity>();

                    foreach (var item in AccountList.Account)
                    {
                        if (_ownAccount)
                        {
                            // Own accounts must be Saving or Current and be accepted by the
                            // callback; PromptPay-derived accounts only need the callback's
                            // approval.
                            if ((item.AccType == AccountType.Saving|| item.AccType == AccountType.Current) &&_callback.IsAccountSelectable(item))
                            {
                                tempAccount.Add(item);
                            }

                        }
                        else if (_callback.IsAccountSelectable(item))
                        {
                            tempAccount.Add(item);
                        }

                    }

                    // Stored before filtering so SetFromAccount can re-filter later without
                    // another fetch.
                    allAccounts = tempAccount;



                    List<AccountEntity> filteredAccounts = GetFilteredAccounts();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountListView.ItemsSource = filteredAccounts;
                    });

                    CheckEmptyAccountList(token);
                }
            }
        }

        /// <summary>
        /// Recomputes the filtered list and toggles NoDataLabel. When the list is empty, it shows
        /// the no-account alert at most once per view and once per TransferPage, then pops that
        /// page if it is still on top.
        /// </summary>
        private void CheckEmptyAccountList(CancellationToken token)
        {
            if (allAccounts == null)
            {
                return;
            }
            List<AccountEntity> filteredAccounts = GetFilteredAccounts();

            Device.BeginInvokeOnMainThread(() =>
            {
                NoDataLabel.IsVisible = (filteredAccounts.Count == 0);
            });
            if (filteredAccounts.Count == 0)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Runs on the main thread, so this check and the set below follow each other
                    // with no other queued alert in between.
                    if (errorMessageShown)
                    {
                        return;
                    }
                    errorMessageShown = true;
                    if (token.IsCancellationRequested) { return; }
                    var page = _callback.GetPage();
                    if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                    {
                        TransferPage transferPage = page as TransferPage;

                            // The TransferPage keeps its own flag, so an alert already shown on
                            // that page is not repeated.
                            if (transferPage.ErrorMessageShown)
                            {
                                return;
                            }
                            transferPage.ErrorMessageShown = true;
                            await page.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);
                            // The page is read again after the awaited alert because navigation
                            // may have changed while it was open; the pop happens only if a
                            // TransferPage is still on top.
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
        /// Cancelling the previous source makes that load's pending UI updates bail out; Refresh
        /// then runs off the main thread with a fresh source.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
            cancelSource = new System.Threading.CancellationTokenSource();

            Task.Run(async () => {
                await Refresh(cancelSource.Token);
            });
        }

        /// <summary>
        /// Cancels the running load but keeps the source; the next OnAccountSelectionLoading
        /// replaces it.
        /// </summary>
        public void OnPageDisappearing()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
        }

        /// <summary>
        /// Re-filters the cached list and re-runs the empty check with CancellationToken.None, so
        /// that check cannot be cancelled.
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
        /// With no source account, the stored list itself is returned. For own accounts, it drops
        /// the one whose AccNo matches the source and keeps Saving, eSaving or Current types:
        /// source 111 with stored [111 Saving, 222 Current] gives [222]. Non-own accounts are
        /// copied unfiltered.
        /// </summary>
        private List<AccountEntity> GetFilteredAccounts()
        {
            if (allAccounts != null)
            {
                if (fromAccount == null)
                {
                    return allAccounts;
                }
                else
                {
                    List<AccountEntity> filteredAccounts = new List<AccountEntity>();
                    if (_ownAccount)
                    {
                        foreach (AccountEntity account in allAccounts)
                        {
                            if (fromAccount.AccNo != account.AccNo)
                            {
                                if (account.AccType == AccountType.Saving
                                    || account.AccType == AccountType.eSaving
                                    || account.AccType == AccountType.Current)
                                {
                                    filteredAccounts.Add(account);
                                }
                            }
                        }

                    }
                    else
                    {
                        foreach (AccountEntity account in allAccounts)
                        {
                            filteredAccounts.Add(account);
                        }
                    }
                    return filteredAccounts;
                }
            }
            else
            {
                return new List<AccountEntity>();
            }
        }


    }
}
