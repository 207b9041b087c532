/*
 * Shows the cooperative accounts that can be the source of one COOP transaction type and reports
 * the user's pick back through IAccountSelectionViewCallback. OnAccountSelectionLoading starts
 * Refresh on a background task with a fresh cancellation token after cancelling any earlier one,
 * and OnPageDisappearing cancels the current token. Refresh fetches accounts with the connection's
 * ListCoop and keeps only those whose flags match the transaction type. It then fills the list,
 * applies a single match directly to the TransferPage, or shows a no-account alert and pops the
 * page. UI changes are posted to the main thread, and _dataLoaded blocks further loads once
 * accounts have been applied.
 */
using System;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

using BrasaRex.Services;
using BrasaRex.SAL;

using BrasaRex.Views.Transfer;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.COOP
{
    public class FromCoopSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        private IAccountSelectionViewCallback _callback;
        private ListView AccountListView;
        private CancellationTokenSource cancelSource;
        private ActivityIndicator WaitingSign;
        /// <summary>
        /// Set to true on the main thread only after accounts are applied, either as a list or as a
        /// single automatic choice. It stays false after an error or an empty result, so a later
        /// OnAccountSelectionLoading fetches again.
        /// </summary>
        private bool _dataLoaded = false;
        /// <summary>
        /// Keeps the enum's default when the one-argument constructor is used. It decides both the
        /// ListCoop request and which accounts IsAccountSelectable keeps.
        /// </summary>
        private TransactionType transTypeCoop;
        /// <summary>
        /// Chains to the one-argument constructor first. The item template lambda reads
        /// transTypeCoop only when a cell is created, which happens after this assignment, so cells
        /// still see the right type.
        /// </summary>
        public FromCoopSelectionView(IAccountSelectionViewCallback callback, TransactionType transactionType) : this(callback)
        {
            this.transTypeCoop = transactionType;
        }
        public FromCoopSelectionView(IAccountSelectionViewCallback callback)
        {
            _callback = callback;
            AccountListView = new ListView (ListViewCachingStrategy.RecycleElement) {
                RowHeight = 100,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None
			};
            AccountListView.ItemTemplate = new DataTemplate(() => {
                return new CoopSelectionRowViewCell(transTypeCoop);
            });
            // The list fills the whole layout. The 32x32 indicator is added after it, so it is
            // drawn centered on top of the list.
            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            WaitingSign = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["YellowColor"],
            };
            Children.Add(WaitingSign, new Rectangle(.5, .5, 32, 32), AbsoluteLayoutFlags.PositionProportional);
            AccountListView.ItemSelected += (sender, e) =>
            {

                // Clearing SelectedItem below raises ItemSelected again with null. This check
                // drops that second event, so the callback fires once per tap, and clearing lets
                // the same row be picked again.
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    AccountListView.SelectedItem = null;
                }
            };
        }
        public void OnAccountSelectionLoading()
        {
            if (_dataLoaded)
                return;

            // Cancelling the previous source stops an older Refresh at its next token check, so
            // only the latest load applies results.
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
            cancelSource = new CancellationTokenSource();
            Task.Run(async () =>
            {
                await this.Refresh(cancelSource.Token);
            });
        }
        public void OnPageDisappearing()
        {
            if (cancelSource != null)
            {
                cancelSource.Cancel();
            }
        }
        /// <summary>
        /// Token checks come before the network call, after it, and inside the error dispatch, so a
        /// cancelled load neither changes the list nor navigates. ListCoop itself is not given the
        /// token and finishes once started.
        /// </summary>
        public async Task Refresh(CancellationToken token)
        {
            if (_dataLoaded)
            {
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });
            if (token.IsCancellationRequested)
            {
                return;
            }
            AccountList accountList = await PrinoMex.Current.Connection.ListCoop(transTypeCoop);
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = false;
            });
            if (token.IsCancellationRequested)
            {
                return;
            }
            // IsUnsuccessPage chooses between two paths. One pushes a full CoopErrorPage titled by
            // MappingTitleMessage. The other shows an error dialog on the callback's page and then
            // pops that page.
            if (accountList.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (accountList.IsUnsuccessPage == true)
                    {
                        await this.PushPageWithoutTabBar(new CoopErrorPage(MappingTitleMessage(transTypeCoop), accountList.ErrorMessage));
                    }
                    else
                    {
                        Page page = _callback.GetPage();
                        await ErrorUtils.ShowErrorDialog(page as TransferPage, accountList);
                        await page.Navigation.PopAsync();
                    }
                });
            }
            else
            {
                // For example, with COOPWithdraw only accounts with IsCoopDepositAccount survive.
                // More than one match fills the list, none shows the no-account alert, and exactly
                // one is applied without asking.
                List<AccountEntity> accounts = accountList.Account.Where(acc => this.IsAccountSelectable(acc)).ToList();
                if (accounts.Count > 1)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountListView.ItemsSource = accounts;
                        _dataLoaded = true;
                    });

                }
                else if (accounts.Count == 0)
                {
                    this.ShowNoAccounPopupMessage(token);
                }
                else
                {
                    // The single match becomes both FromAccount and ToAccount, both are marked
                    // fixed, and UpdateDisplayCoop redraws the page. The cast expects the
                    // callback's page to be a TransferPage.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _dataLoaded = true;
                        TransferPage page = _callback.GetPage() as TransferPage;
                        page.FromAccount = accounts.FirstOrDefault();
                        page.ToAccount = accounts.FirstOrDefault();
                        page.FixedToAccount = true;
                        page.FixedFromAccount = true;
                        page.UpdateDisplayCoop();
                    });
                }
            }
        }

        /// <summary>
        /// The alert appears only while a TransferPage is on top of the navigation stack.
        /// ErrorMessageShown limits it to once per page even if several loads reach here. After the
        /// user dismisses it, the page is read again and popped only if a TransferPage is still on
        /// top.
        /// </summary>
        private void ShowNoAccounPopupMessage(CancellationToken token)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                Page page = _callback.GetPage();
                if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                {
                    TransferPage transferPage = page as TransferPage;
                    if (transferPage.ErrorMessageShown)
                        return;
                    transferPage.ErrorMessageShown = true;
                    await page.DisplayAlert(null, TransferResources.transfer_error_no_account, StringResources.button_ok);
                    page = _callback.GetPage();
                    if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                    {
                        await page.Navigation.PopAsync();
                    }
                }
            });
        }
        /// <summary>
        /// Each supported type pairs with one account flag: emergency loan with IsCoopLoanAccount,
        /// withdrawal with IsCoopDepositAccount, and ordinary loan with IsCoopCommonLoanAccount.
        /// Any other transaction type rejects every account.
        /// </summary>
        private Boolean IsAccountSelectable(AccountEntity account)
        {
            if (account.IsCoopLoanAccount && transTypeCoop == TransactionType.COOPEmergencyLoan)
            {
                return true;
            }
            if (account.IsCoopDepositAccount && transTypeCoop == TransactionType.COOPWithdraw)
            {
                return true;
            }
            if (account.IsCoopCommonLoanAccount && transTypeCoop == TransactionType.COOPOrdinaryLoan)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Both loan types share one unsuccessful title and withdrawal has its own. Any other type
        /// falls back to the generic transfer-unsuccessful text.
        /// </summary>
        private string MappingTitleMessage(TransactionType transactionType)
        {
            string page_title = "";
            switch (transactionType)
            {
                case TransactionType.COOPOrdinaryLoan:
                    page_title = COOPResources.Coop_Loan_UnSuccessful;
                    break;
                case TransactionType.COOPEmergencyLoan:
                    page_title = COOPResources.Coop_Loan_UnSuccessful;
                    break;
                case TransactionType.COOPWithdraw:
                    page_title = COOPResources.Withdrawal_from_Coop_UnSuccessful;
                    break;
                default:
                    page_title = TransferResources.result_transfer_unsuccessful;
                    break;
            }
            return page_title;
        }
    }
}
