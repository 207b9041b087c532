/*
 * Event handlers and helpers for the account detail view, split out from the rest of the partial
 * class and sharing its fields such as Account, MainAccount, the paging flags and the statement
 * layout. Button taps mostly build a TransferPage or another destination page around the current
 * Account and push it without the tab bar, with many paths first gated by
 * PrinoMex.Current.isCircuitBreaker. Scroll handling drives the sticky header, header fade and
 * background parallax, and requests the next statement page near the bottom. Filter selection and
 * ClearStatement reset the paging state before LoadStatement is started again on a background
 * task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Controllers;
using BrasaRex.Helpers;
using BrasaRex.DTO;
using BrasaRex.DTO.Response;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Card;
using BrasaRex.Views.Loan;
using BrasaRex.Views.MutualFund;
using System.Threading;
using BrasaRex.Views.Common;
using BrasaRex.Views.CreditCard;
using BrasaRex.Views.QUAVARIA;
using BrasaRex.Views.BELNERIO;
using BrasaRex.Views.Statement;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailContentView : ContentView
    {
        private async void SecurityRow_Clicked(object sender, EventArgs e)
        {
            // _isRowClicked is set before the await, so a second tap that arrives while the graph
            // page is being pushed is ignored.
            if (!_isRowClicked)
            {
                _isRowClicked = true;

                // The sender is the tapped SecuritiesStatementRow, whose main account number,
                // account number, name and security are passed to the graph page.
                var row = sender as SecuritiesStatementRow;

                await NavigationUtils.PushPageWithoutTabBar(this, new SecuritiesGraphPage(row.MainAccountNo, row.AccountNo, row.AccountName, row.Security));
            }
        }

        void ClearStatement()
        {
            // Items are gathered first and removed in a second loop because removing from Children
            // while enumerating it would throw.
            var removeItems = new List<View>();

            foreach (var item in MainStackLayout.Children)
            {
                // Every Label directly in MainStackLayout is removed along with the statement row
                // and group header types.
                if (item is AccountStatementRow || item is Label || item is AccountStatementGroupHeader
                    || item is LoanAccountStatementRow || item is BELNERIOStatementRow || item is SecuritiesStatementRow)
                {
                    removeItems.Add(item);
                }
            }

            foreach (var item in removeItems)
                MainStackLayout.Children.Remove(item);

            // Resetting these fields makes the next LoadStatement start again from the first page,
            // with more pages assumed until a load says otherwise.
            _historyLoaded = false;
            _lastYYYYMM = 0;
            _pageIndex = 0;
            _hasMorePage = true;
        }

        public void BackButtonTapped(object sender, EventArgs e)
        {
            // Inside MainPage the detail is removed through MainPage itself; otherwise the current
            // page is popped from the navigation stack.
            var mainPage = NavigationUtils.GetPage(this) as MainPage;

            if (mainPage != null)
                mainPage.RemoveAccountDetail();
            else
                NavigationUtils.PopPage(NavigationUtils.GetCurrentPage());
        }

        public void ScrollToTop(bool animate)
        {
            // The scroll is only requested when the view is below the top, and the returned task
            // is not awaited.
            if (MainScrollView.ScrollY > 0)
                _ = MainScrollView.ScrollToAsync(0, 0, animate);
        }

        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            double scrollTop = MainScrollView.ScrollY;

            // The sticky header appears once the scroll passes stickyHeaderScrollY.
            bool stickyHeaderVisible = scrollTop > stickyHeaderScrollY;
            StickyHeader.IsVisible = stickyHeaderVisible;

            // The header fades linearly towards that same point and is clamped at 0 below it. With
            // stickyHeaderScrollY 100 and scrollTop 25 the opacity is (100 - 25) / 100 = 0.75; at
            // scrollTop 150 it is -0.5, clamped to 0. Only the lower bound is clamped.
            double accountHeaderTopOpacity = (stickyHeaderScrollY - scrollTop) / stickyHeaderScrollY;
            if (accountHeaderTopOpacity < 0)
                accountHeaderTopOpacity = 0;

            this.AccountDetailHeader.SetTopOpacity(accountHeaderTopOpacity);

            // The background moves up with the content but never below its resting position:
            // scrollTop 40 gives -40, while an overscroll of -20 gives 20, clamped to 0.
            double bgViewTop = -scrollTop;
            if (bgViewTop > 0)
                bgViewTop = 0;

            BackgroundView.TranslationY = bgViewTop;

            // The next page is requested when the remaining scroll distance falls within half the
            // height of a page of rows, 80 units per row. With _pageSize 20 the padding is 800, so
            // content 3000 high in an 800 high viewport triggers at ScrollY 1400 or more.
            double paddingHeight = 80 * _pageSize / 2;

            if (MainScrollView.ContentSize.Height - MainScrollView.Height - paddingHeight <= e.ScrollY &&
                _historyLoaded && !_statementLoading && _hasMorePage)
            {
                // The load runs on the thread pool without awaiting; the flags in the condition
                // keep it from starting before history has loaded, while a load is running, or
                // after the last page.
                var _ = Task.Run(LoadStatement);
            }

            // A negative offset from overscrolling is snapped back to the top without animation.
            if (scrollTop < 0)
                _ = MainScrollView.ScrollToAsync(0, 0, false);
        }



        public async void TransferButton_Clicked(object sender, EventArgs e)
        {
            // If the sheet is cancelled or dismissed, the result matches none of the branches
            // below and nothing happens.
            var selection = await NavigationUtils.GetPage(this).DisplayActionSheet(null, OverviewResources.detail_transfer_cancel, null, new string[] {
                OverviewResources.detail_transfer_own_account,
                OverviewResources.detail_transfer_other_account,
                OverviewResources.detail_transfer_favorites,
                OverviewResources.detail_transfer_promptpay
            });
            TransferPage transferPage;

            if (selection == OverviewResources.detail_transfer_own_account)
            {
                // Own-account transfers start at selecting the destination account, with Account
                // as the source.
                var transferPageCallback = new OwnAccountTransferPageCallback(true, false);

                transferPage = new TransferPage(
                    TransferResources.transfer_transfer_to_own_account,
                    OverviewResources.detail_title_account_detail,
                    Account,
                    null,
                    null,
                    transferPageCallback,
                    TransferPage.TransferPageState.SelectToAccount,
                    TransferPage.TransferPageState.SelectToAccount);

                transferPage.ForceAllowChangeFromAccount = true;

                // The callback is given the source account before the page is pushed, so the page
                // is already set up for it when it appears.
                await transferPageCallback.OnFromAccountSelected(transferPage, Account);
                await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
            }
            else if (selection == OverviewResources.detail_transfer_other_account)
            {
                var transferPageCallback = new OtherAccountTransferPageCallback();

                transferPage = new TransferPage(
                    TransferResources.transfer_transfer_to_other_account,
                    OverviewResources.detail_title_account_detail,
                    Account,
                    null,
                    null,
                    transferPageCallback,
                    TransferPage.TransferPageState.SelectToAccount,
                    TransferPage.TransferPageState.SelectToAccount);

                transferPage.ForceAllowChangeFromAccount = true;

                await transferPageCallback.OnFromAccountSelected(transferPage, Account);
                await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
            }
            else if (selection == OverviewResources.detail_transfer_favorites)
            {
                // Favorites open in transfer mode for this account instead of going through
                // TransferPage.
                await NavigationUtils.PushPageWithoutTabBar(this, new Views.Favorite.FavoriteListPage(FavoriteFlow.Transfer, true, Account, false));
            }

            else if (selection == OverviewResources.detail_transfer_promptpay
                && PrinoMex.Current.isCircuitBreaker("3", NavigationUtils.GetPage(this), true, "MENU"))
            {
                TransferPromptPay transferPageCallback = new TransferPromptPay();

                transferPage = new TransferPage(
                    TransferResources.transfer_promptpay,
                    TransferResources.transfer_title_promptpay,
                    Account,
                    null,
                    null,
                    transferPageCallback,
                    TransferPage.TransferPageState.SelectToAccount,
                    TransferPage.TransferPageState.SelectToAccount);
                transferPage.ForceAllowChangeFromAccount = true;

                await transferPageCallback.OnFromAccountSelected(transferPage, Account);

                await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
            }
        }


        // ==================================================================
        //
        // PAY BILL
        //
        // ==================================================================

        public async void PayBillButton_Clicked(object sender, EventArgs e)
        {
            // The bill payment page is only built and shown when the check returns true.
            if (PrinoMex.Current.isCircuitBreaker("5", NavigationUtils.GetPage(this), true, "MENU"))
            {
                var transferPageCallback = new BillPaymentTransferPageCallback();

                var transferPage = new TransferPage(
                    TransferResources.transfer_pay_a_bill,
                    OverviewResources.detail_title_account_detail,
                    Account,
                    null, null,
                    transferPageCallback,
                    TransferPage.TransferPageState.SelectToAccount,
                    TransferPage.TransferPageState.SelectToAccount
                );

                transferPage.ForceAllowChangeFromAccount = true;

                await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
            }
        }

        public async void TransferLoanButton_Clicked(object sender, EventArgs e)
        {
            // The check is evaluated before MainAccount is tested, so it runs even when
            // MainAccount is null.
            var checkCircuit = PrinoMex.Current.isCircuitBreaker("5", NavigationUtils.GetPage(this), true, "MENU");

            if (MainAccount != null && checkCircuit)
            {
                // Loan repayment goes from MainAccount into the loan Account, which is fixed as
                // the destination, and the page opens straight at amount entry.
                var transferPageCallback = new OwnAccountTransferPageCallback(false, true);

                var transferPage = new TransferPage(
                    TransferResources.transfer_transfer_to_own_account,
                    OverviewResources.detail_title_account_detail,
                    MainAccount,
                    Account,
                    null,
                    transferPageCallback,
                    TransferPage.TransferPageState.EnterAmount,
                    TransferPage.TransferPageState.EnterAmount,
                    fixedToAccount: true);

                transferPage.ForceAllowChangeFromAccount = true;

                await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
            }
        }

        public async void TransferCashwithdrawal_Clicked(object sender, EventArgs e)
        {
            // Cash withdrawal uses the current Account as a fixed source account, with a custom
            // amount header and a back button text from the mutual fund resources.
            var transferPageCallback = new CashWithdrawalLoanPageCallback();

            var transferPage = new TransferPage(
                TransferResources.transfer_cash_withdrawal_detail_account,
                MutualFundResources.MFBack,
                Account,
                null,
                null,
                transferPageCallback,
                TransferPage.TransferPageState.SelectToAccount,
                TransferPage.TransferPageState.SelectToAccount,
                TransferResources.transfer_cash_withdrawal_header_amount,
                false,
                null,
                false,
                false,
                null,
                false,
                null,
                null);

            transferPage.ForceAllowChangeFromAccount = true;
            // FixedFromAccount is set alongside ForceAllowChangeFromAccount, so this page keeps
            // the detail account as its source.
            transferPage.FixedFromAccount = true;

            await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
        }

        public void IFinPaymentButton_Clicked(object sender, EventArgs e)
        {
            // The payment flow runs on a background task that is not awaited, so the tap handler
            // returns at once.
            _ = Task.Run(async () =>
              {
                  await TransactionUtil.ExecutePopulatePaymentLoan(NavigationUtils.GetPage(this), Account);
              });
        }

        public async void IFinStatementButton_Clicked(object sender, EventArgs e)
        {
            // The statement page takes the loan Account directly, without any circuit check.
            var IFinPage = new IFinLoanStatementPage(Account);
            await NavigationUtils.PushPageWithoutTabBar(this, IFinPage);
        }

        public async void TopupButton_Clicked(object sender, EventArgs e)
        {
            if (PrinoMex.Current.isCircuitBreaker("4", NavigationUtils.GetPage(this), true, "MENU"))
            {
                // Top-up reuses the bill payment callback, switched to TopUp mode.
                var transferPageCallback = new BillPaymentTransferPageCallback() { PaymentMode = BillPaymentTransferPageCallback.PaymentModes.TopUp };

                var transferPage = new TransferPage(
                    TransferResources.transfer_topup,
                    OverviewResources.detail_title_account_detail,
                    Account,
                    null,
                    null,
                    transferPageCallback,
                    TransferPage.TransferPageState.SelectToAccount,
                    TransferPage.TransferPageState.SelectToAccount
                );

                transferPage.ForceAllowChangeFromAccount = true;

                await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
            }
        }



        public async void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            // The fund search is opened for this account's number, with null for the second
            // argument.
            await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundSearchFund(Account.AccNo, null));
        }

        public async void TodayInputButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(this, new TodayInput());
        }

        public async void LTFHistoryButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtilsExtension.PushPageWithoutTabBar(this, new BrasaRex.Views.MutualFund.MutualFundSSFRMFLTFPage(Account));
        }

        public async void MFMoreActionButton_Clicked(object sender, EventArgs e)
        {
            // The more-actions menu opens in MoreActions_FromTxn mode for this Account.
            await NavigationUtilsExtension.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.MoreActions_FromTxn, Account, null, false, null));
        }

        public void FilterButton_Clicked(object sender, EventArgs e)
        {
            // Filtering is ignored while a statement load is in progress.
            if (!_statementLoading)
            {
                var statementSelectPage = new MutualFundStatementSelect();
                statementSelectPage.Submitted += Filter_Submitted;

                // The modal push is not awaited; Filter_Submitted handles the chosen filter later.
                Navigation.PushModalAsync(statementSelectPage);
            }
        }

        public void Filter_Submitted(object sender, DateFilterEventArgs e)
        {
            // The UI updates and reload are posted to the main thread because the filter event may
            // be raised elsewhere.
            Device.BeginInvokeOnMainThread(() =>
            {
                var data = e.DateFilter;
                DateFilter = data;

                // 1, 3 and 6 months get preset subtitles; any other value, including a custom
                // range, shows the start and end dates.
                switch (data.Months)
                {
                    case 1:
                        FilterSubtitle.Text = OverviewResources.detail_showing + " " + OverviewResources.detail_last_one_month;
                        break;
                    case 3:
                        FilterSubtitle.Text = OverviewResources.detail_showing + " " + OverviewResources.detail_last_three_month;
                        break;
                    case 6:
                        FilterSubtitle.Text = OverviewResources.detail_showing + " " + OverviewResources.detail_last_six_month;
                        break;
                    default:
                        FilterSubtitle.Text = OverviewResources.detail_showing_between + " " + data.StartDate.ToDateStringFormat() + " - " + data.EndDate.ToDateStringFormat();
                        break;
                }

                FilterSubtitle.IsVisible = true;

                // Old rows are cleared and paging reset before reloading, so the filtered
                // statement starts from its first page.
                ClearStatement();
                Task.Run(LoadStatement);
            });
        }

        public async void PayBillCreditCardButton_Clicked(object sender, EventArgs e)
        {
            if (PrinoMex.Current.isCircuitBreaker("5", NavigationUtils.GetPage(this), true, "MENU"))
            {
                AccountEntity fromAccount = null;
                var creditCardAccount = Account;

                if (_carouselView != null)
                {
                    var accounts = _carouselView.Accounts;

                    // Saving, eSaving, Current and DSaving accounts can pay a credit card bill.
                    Predicate<AccountEntity> isPayingAccount = item =>
                        item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving
                        || item.AccType == AccountType.Current || item.AccType == AccountType.DSaving;

                    // A primary paying account is preferred; failing that, the first paying
                    // account in carousel order is used.
                    if (accounts != null && accounts.Count > 0)
                        fromAccount = accounts.Find(item => item.PrimaryAcc.GetValueOrDefault(false) && isPayingAccount(item));

                    if (fromAccount == null && accounts != null)
                        fromAccount = accounts.Find(isPayingAccount);
                }

                // fromAccount stays null when there is no carousel or no paying account, and the
                // payment page receives null.
                var paymentPage = new PaymentSelectAmountPage(creditCardAccount, fromAccount);
                await NavigationUtils.PushPageWithoutTabBar(this, paymentPage);
            }
        }

        public async void BilledStatementButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception thrown by the check or the bill statement call is caught and
                // discarded, so the tap ends silently.
                if (PrinoMex.Current.isCircuitBreaker("15", NavigationUtils.GetPage(this), true, "MENU"))
                    await TransactionUtil.ExecuteBillStatement(NavigationUtils.GetPage(this), Account);
            }
            catch (Exception)
            {
            }
        }

        public void MoreActionsCreditCardButton_Clicked(object sender, EventArgs e)
        {
            var modes = new string[] {
                OverviewResources.detail_action_point_redeem,
                OverviewResources.detail_action_get_cash
            };

            // The work runs on a background task so that blocking on the sheet result does not
            // hold the UI thread.
            _ = Task.Run(async () =>
            {
                var modeSource = new TaskCompletionSource<string>();

                // The action sheet has to be shown on the main thread; the TaskCompletionSource
                // carries its answer back to this task.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var chosen = await NavigationUtils.GetPage(this).DisplayActionSheet(null, StringResources.button_Cancel, null, modes);
                    modeSource.SetResult(chosen);
                });

                // Result blocks this worker thread until the user picks or dismisses the sheet.
                var selection = modeSource.Task.Result;

                // A dismissed sheet gives null and the cancel button gives its text; both end the
                // task.
                if (selection == null || selection == StringResources.button_Cancel)
                    return;

                if (selection == OverviewResources.detail_action_point_redeem)
                {
                    if (PrinoMex.Current.isCircuitBreaker("18", NavigationUtils.GetPage(this), true, "MENU"))
                        await TransactionUtil.ExecuteRedeemPoint_GetCardPointByAccNo(NavigationUtils.GetPage(this), ExtentionStaticClass.Clone(Account));
                }
                else if (selection == OverviewResources.detail_action_get_cash)
                {
                    if (PrinoMex.Current.isCircuitBreaker("17", NavigationUtils.GetPage(this), true, "MENU"))
                        await TransactionUtil.ExecuteCheckBookBankAndConsent(NavigationUtils.GetPage(this), Account.AccNo);
                }
            });
        }


        private async void RequestStatementButton_Clicked(object sender, EventArgs e)
        {
            var needResetButton = false;
            var needDelayResetButton = false;

            // When the parent is not the carousel page, a throwaway Page stands in, so the
            // InputTransparent changes below have no visible effect.
            Page carouselPage = Parent as AccountDetailCarouselPage;
            if (carouselPage == null)
                carouselPage = new Page();

            try
            {
                // Interlocked.Exchange lets only the tap that flips the flag from 0 to 1 proceed.
                // Later taps see 1 and leave needResetButton false, so they never release a flag
                // they do not own.
                if (Interlocked.Exchange(ref usingRequestStatementButton, 1) == 0)
                {
                    needResetButton = true;

                    // The carousel ignores input while the request page is being pushed, which
                    // blocks swipes and repeat taps.
                    carouselPage.InputTransparent = true;

                    await NavigationUtils.PushPageWithoutTabBar(this, new RequestStatementPage(Account));

                    needDelayResetButton = true;
                }
            }
            catch (Exception ex)
            {
                // If the push fails, the flag and input are restored at once instead of after a
                // delay.
                needResetButton = true;
            }
            finally
            {
                if (needResetButton)
                {
                    if (needDelayResetButton)
                    {
                        // After a successful push, the flag is released only after 500 ms and
                        // input is restored on the main thread, so taps that arrive during the
                        // transition are still rejected.
                        _ = Task.Run(async () => {

                            await Task.Delay(500);

                            Interlocked.Exchange(ref usingRequestStatementButton, 0);

                            Device.BeginInvokeOnMainThread(() => carouselPage.InputTransparent = false);
                        });
                    }
                    else
                    {
                        Interlocked.Exchange(ref usingRequestStatementButton, 0);

                        carouselPage.InputTransparent = false;
                    }
                }
            }
        }

        void UpdateRequestStatementButtonSize()
        {
            // Enlarged fonts raise the button height from 20 to 22 and the label's horizontal
            // margin from 10 to 11.
            var fontSize = PrinoMex.Current.EnlargeFont ? 22 : 20;
            var fontPadding = PrinoMex.Current.EnlargeFont ? 11 : 10;

            lblRequestStatement.Margin = new Thickness(fontPadding, 0);
            // The button is centred at 0.5, 0.5 with width 1 and a height equal to the chosen font
            // size.
            AbsoluteLayout.SetLayoutBounds(btnRequestStatement, new Rectangle(0.5, 0.5, 1, fontSize));
        }

        /// <summary>
        /// CMD-214 อยากให้จัด เรียงหุ้นตาม Abc 
        /// </summary>
        List<SecuritiesEntity> SortSecurity(List<SecuritiesEntity> rawList)
        {
            // OrderBy is stable, so securities with the same SubAccNo keep their original relative
            // order, and a new list is returned.
            return rawList.OrderBy(x => x.SubAccNo).ToList();
        }
    }
}
