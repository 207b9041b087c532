/*
 * Handles user input on the account detail page: taps on statement rows, the action buttons, the
 * filter dialog and scrolling. Most buttons build a TransferPage or another page and push it
 * through NavigationUtils.PushPageWithoutTabBar, several only after
 * PrinoMex.Current.isCircuitBreaker returns true for a given code. The scroll handler drives the
 * sticky header, header opacity and background offset, and requests the next statement page
 * through LoadStatement when the user nears the bottom. The paging fields _historyLoaded,
 * _statementLoading, _hasMorePage, _pageIndex and _lastYYYYMM are shared with LoadStatement;
 * ClearStatement resets them, and a filter change clears the list before reloading. Background
 * work runs through Task.Run, and UI changes from those tasks are sent back with
 * Device.BeginInvokeOnMainThread.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Token;
using BrasaRex.Views.BELNERIO;
using BrasaRex.Views.CreditCard;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.QUAVARIA;
using BrasaRex.Views.Loan;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.Statement;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailPage : ContentPage
    {
        private async void BELNERIORow_Clicked(object sender, EventArgs e)
        {
            // The shared _isRowClicked flag lets a row tap start a navigation only while it is
            // false; it is set before the await so a second tap during the push is ignored.
            if (!_isRowClicked)
            {
                _isRowClicked = true;
                // The sender is cast directly, so this handler must only be attached to
                // BELNERIOStatementRow instances or the cast throws.
                BrasaRex.Views.BELNERIO.BELNERIOStatementRow row = (BrasaRex.Views.BELNERIO.BELNERIOStatementRow)sender;
                await Services.NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.BELNERIO.VehicleDetailPage(this.Account.AccNo, row.AutoLoan));
            }
        }

        private async void SecurityRow_Clicked(object sender, EventArgs e)
        {
            // Uses the same _isRowClicked guard as the vehicle row, so taps on either row type
            // block each other.
            if (!_isRowClicked)
            {
                _isRowClicked = true;
                BrasaRex.Views.QUAVARIA.SecuritiesStatementRow row = (BrasaRex.Views.QUAVARIA.SecuritiesStatementRow)sender;
                // The graph page gets everything it needs from the tapped row, including its own
                // main account number, rather than from this.Account.
                await Services.NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.QUAVARIA.SecuritiesGraphPage(row.MainAccountNo, row.AccountNo, row.AccountName, row.Security));
            }
        }

        private void ClearStatement()
        {
            // Matching children are gathered first and removed afterwards, because removing from
            // Children while enumerating it would throw.
            var removeViewList = new List<View>();
            foreach (var element in MainStackLayout.Children)
            {
                // Any Label in MainStackLayout counts as statement content here and is removed,
                // along with every statement row and group header type; other views such as the
                // header stay.
                if (element is AccountStatementRow || element is Label || element is AccountStatementGroupHeader ||
                    element is LoanAccountStatementRow || element is BrasaRex.Views.BELNERIO.BELNERIOStatementRow ||
                    element is BrasaRex.Views.QUAVARIA.SecuritiesStatementRow)
                {
                    removeViewList.Add(element);
                }
            }
            foreach (var item in removeViewList)
            {
                MainStackLayout.Children.Remove(item);
            }

            // Resetting the paging state makes the next LoadStatement start again from the first
            // page, and _hasMorePage = true allows scrolling to load further pages again.
            _historyLoaded = false;
            _lastYYYYMM = 0;
            _pageIndex = 0;
            _hasMorePage = true;
        }

        public void BackButtonTapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        public void ScrollToTop(bool animate)
        {
            // The scroll is only requested when the view is below the top, so a page already at
            // the top is left alone.
            if (MainScrollView.ScrollY > 0)
            {
                MainScrollView.ScrollToAsync(0, 0, animate);
            }
        }

        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            double scrollY = MainScrollView.ScrollY;

            // A negative offset (overscroll past the top) is snapped back to zero and the rest of
            // the handler is skipped for that event.
            if (scrollY < 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
                return;
            }

            //show sticky header once scrolled past the header
            bool showStickyHeader = (scrollY > this.stickyHeaderScrollY);

            StickyHeader.IsVisible = showStickyHeader;

            // Opacity fades linearly from 1 at the top to 0 at stickyHeaderScrollY; with
            // stickyHeaderScrollY 200, scrollY 50 gives 0.75 and scrollY 250 gives -0.25, which is
            // clamped to 0.
            double topOpac = (this.stickyHeaderScrollY - scrollY) / this.stickyHeaderScrollY;
            if (topOpac < 0)
            {
                topOpac = 0;
            }

            this.AccountDetailHeader.SetTopOpacity(topOpac);

            // The background moves up by exactly the scrolled distance and is never moved below
            // its resting position.
            double backgroundY = -scrollY;
            if (backgroundY > 0)
            {
                backgroundY = 0;
            }

            BackgroundView.TranslationY = backgroundY;

            //load historical statement
            double needLoadMarginHeight = 80 * this._pageSize / 2;

            // A load starts once the scroll is within needLoadMarginHeight of the bottom; with
            // content height 3000, view height 600 and _pageSize 20 (margin 800), it fires at
            // ScrollY 1600 or more, and only after the first history load, while no load is
            // running and more pages exist.
            if (((MainScrollView.ContentSize.Height - MainScrollView.Height - needLoadMarginHeight) <= e.ScrollY) && this._historyLoaded && !this._statementLoading && this._hasMorePage)
            {
                // LoadStatement runs off the UI thread; the _statementLoading check above is what
                // keeps repeated scroll events from starting overlapping loads.
                System.Threading.Tasks.Task.Run(LoadStatement);
            }
        }

        public async void TransferButton_Clicked(object sender, EventArgs e)
        {
            // The action sheet returns the tapped button text, which is compared against the same
            // resource strings; cancel or dismissal matches none of them and nothing happens.
            string transferMode = await DisplayActionSheet(null, OverviewResources.detail_transfer_cancel, null, OverviewResources.detail_transfer_own_account, OverviewResources.detail_transfer_other_account, OverviewResources.detail_transfer_favorites, OverviewResources.detail_transfer_promptpay);

            if (transferMode == OverviewResources.detail_transfer_own_account)
            {
                // OnFromAccountSelected is awaited before the push so the page opens with this
                // account already set as the source and waits at the SelectToAccount step.
                OwnAccountTransferPageCallback callback = new OwnAccountTransferPageCallback(true, true);
                TransferPage pageContinue = new TransferPage(TransferResources.transfer_transfer_to_own_account, OverviewResources.detail_title_account_detail, this.Account, null, null, callback, TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount, null, false);
                pageContinue.ForceAllowChangeFromAccount = true;
                await callback.OnFromAccountSelected(pageContinue, this.Account);
                await Services.NavigationUtils.PushPageWithoutTabBar(this, pageContinue);
            }
            else if (transferMode == OverviewResources.detail_transfer_other_account)
            {
                OtherAccountTransferPageCallback callback = new OtherAccountTransferPageCallback();
                TransferPage pageContinue = new TransferPage(TransferResources.transfer_transfer_to_other_account, OverviewResources.detail_title_account_detail, this.Account, null, null, callback, TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount, null, false);
                pageContinue.ForceAllowChangeFromAccount = true;
                await callback.OnFromAccountSelected(pageContinue, this.Account);
                await Services.NavigationUtils.PushPageWithoutTabBar(this, pageContinue);
            }
            else if (transferMode == OverviewResources.detail_transfer_favorites)
            {
                await Services.NavigationUtils.PushPageWithoutTabBar(this, new FavoriteListPage(Common.FavoriteFlow.Transfer, true, this.Account));
            }
            else if (transferMode == OverviewResources.detail_transfer_promptpay)
            {
                TransferPromptPay callback = new TransferPromptPay();
                TransferPage pageContinue = new TransferPage(TransferResources.transfer_promptpay, TransferResources.transfer_title_promptpay, this.Account, null, null, callback, TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount, null, false);
                pageContinue.ForceAllowChangeFromAccount = true;
                await callback.OnFromAccountSelected(pageContinue, this.Account);
                await Services.NavigationUtils.PushPageWithoutTabBar(this, pageContinue);
            }
        }

        public async void PayBillButton_Clicked(object sender, EventArgs e)
        {
            // Bill payment opens only when isCircuitBreaker allows code "5"; this account is the
            // source and the page starts at SelectToAccount.
            if (PrinoMex.Current.isCircuitBreaker("5", this))
            {
                TransferPage pageContinue = new TransferPage(TransferResources.transfer_pay_a_bill, OverviewResources.detail_title_account_detail, this.Account, null, null, new BillPaymentTransferPageCallback(), TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount, null, false);
                pageContinue.ForceAllowChangeFromAccount = true;
                await Services.NavigationUtils.PushPageWithoutTabBar(this, pageContinue);
            }
        }

        public async void TransferLoanButton_Clicked(object sender, EventArgs e)
        {
            // Transfers from MainAccount into this account, so it requires MainAccount to be set;
            // both accounts are fixed and the page opens directly at the EnterAmount step.
            if (PrinoMex.Current.isCircuitBreaker("5", this) && this.MainAccount != null)
            {
                TransferPage pageContinue = new TransferPage(TransferResources.transfer_transfer_to_own_account, OverviewResources.detail_title_account_detail, this.MainAccount, this.Account, null, new OwnAccountTransferPageCallback(false, true), TransferPage.TransferPageState.EnterAmount, TransferPage.TransferPageState.EnterAmount, null, true);
                pageContinue.ForceAllowChangeFromAccount = true;
                await Services.NavigationUtils.PushPageWithoutTabBar(this, pageContinue);
            }
        }

        public async void TransferCashwithdrawal_Clicked(object sender, EventArgs e)
        {
            TransferPage pageContinue = new TransferPage(TransferResources.transfer_cash_withdrawal_detail_account, MutualFundResources.MFBack, this.Account, null, null, new BrasaRex.Views.Transfer.CashWithdrawalLoanPageCallback(), Transfer.TransferPage.TransferPageState.SelectToAccount, Transfer.TransferPage.TransferPageState.SelectToAccount, TransferResources.transfer_cash_withdrawal_header_amount, false);
            pageContinue.ForceAllowChangeFromAccount = true;
            // FixedFromAccount is set together with ForceAllowChangeFromAccount so this account
            // stays the withdrawal source.
            pageContinue.FixedFromAccount = true;
            await Services.NavigationUtils.PushPageWithoutTabBar(this, pageContinue);
        }

        public void IFinPaymentButton_Clicked(object sender, EventArgs e)
        {
            // The payment flow runs on a pool thread and is not awaited, so the handler returns at
            // once and any exception stays inside that task.
            Task.Run(async () =>
            {
                await TransactionUtil.ExecutePopulatePaymentLoan(this, this.Account);
            });            
        }

        public async void IFinStatementButton_Clicked(object sender, EventArgs e)
        {
            IFinLoanStatementPage detailPage = new IFinLoanStatementPage(this.Account);

            await Services.NavigationUtils.PushPageWithoutTabBar(this, detailPage);
        }

        public async void TopupButton_Clicked(object sender, EventArgs e)
        {
            // Top-up reuses the bill payment callback switched to PaymentModes.TopUp, gated by
            // circuit breaker code "4".
            if (PrinoMex.Current.isCircuitBreaker("4", this))
            {
                TransferPage topup = new TransferPage(TransferResources.transfer_topup, OverviewResources.detail_title_account_detail, this.Account, null, null, new BillPaymentTransferPageCallback() { PaymentMode = BillPaymentTransferPageCallback.PaymentModes.TopUp }, TransferPage.TransferPageState.SelectToAccount, TransferPage.TransferPageState.SelectToAccount, null, false);
                topup.ForceAllowChangeFromAccount = true;
                await Services.NavigationUtils.PushPageWithoutTabBar(this, topup);
            }
        }

        public async void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            await Services.NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.MutualFund.MutualFundSearchFund(this.Account.AccNo));
        }

        public async void TodayInputButton_Clicked(object sender, EventArgs e)
        {
            await Services.NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.MutualFund.TodayInput());
        }

        public async void LTFHistoryButton_Clicked(object sender, EventArgs e)
        {
            await Services.NavigationUtilsExtension.PushPageWithoutTabBar(this, new BrasaRex.Views.MutualFund.LTF_RMFHistoryPage(Account));
        }

        public async void MFMoreActionButton_Clicked(object sender, EventArgs e)
        {
            await Services.NavigationUtilsExtension.PushPageWithoutTabBar(this, new Common.SubMenuPage(Common.ProcessMode.MoreActions_FromTxn, this.Account, null));
        }

        public void FilterButton_Clicked(object sender, EventArgs e)
        {
            // The filter dialog opens only while no statement load is in progress, so the list is
            // not cleared under a running load; Filter_Submitted is subscribed before the modal is
            // shown.
            if (this._statementLoading == false)
            {
                var filterDate = new MutualFundStatementSelect();
                filterDate.Submitted += Filter_Submitted;
                Navigation.PushModalAsync(filterDate);
            }
        }

        /// <summary>
        /// Handles the Submitted event of the Filter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DateFilterEventArgs"/> instance containing the event data.</param>
        public void Filter_Submitted(object sender, DateFilterEventArgs e)
        {
            // All of the work is posted to the main thread because it updates FilterSubtitle and
            // removes views from MainStackLayout.
            Device.BeginInvokeOnMainThread(() =>
            {
                var dateFilter = e.DateFilter;
                DateFilter = dateFilter;

                // Preset periods of 1, 3 or 6 months get a fixed caption; any other Months value
                // is treated as a custom range and shows its start and end dates.
                switch (dateFilter.Months)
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
                        FilterSubtitle.Text = OverviewResources.detail_showing_between + " " + dateFilter.StartDate.ToDateStringFormat(0) + " - " + dateFilter.EndDate.ToDateStringFormat(0);
                        break;
                }

                FilterSubtitle.IsVisible = true;
                // The list is cleared before the reload starts so rows from the old filter do not
                // mix with the new ones and paging begins from the first page.
                ClearStatement();
                Task.Run(LoadStatement);
            });
        }

        public async void PayBillCreditCardButton_Clicked(object sender, EventArgs e)
        {
            if (PrinoMex.Current.isCircuitBreaker("5", this))
            {
                BrasaRex.DTO.AccountEntity fromAccount = null;
                BrasaRex.DTO.AccountEntity toAccount = this.Account;

                // A source account is looked up only when this page sits inside
                // AccountDetailCarouselPage; otherwise fromAccount stays null and the amount page
                // gets no preset source.
                if (this.Parent != null && this.Parent is Overview.AccountDetailCarouselPage)
                {
                    var accounts = (this.Parent as AccountDetailCarouselPage)._accounts;
                    if (accounts != null)
                    {
                        if (accounts != null && accounts.Count > 0)
                        {
                            var primaryAccounts = accounts.Find(item => item.PrimaryAcc.GetValueOrDefault(false) == true && (item.AccType == BrasaRex.DTO.AccountType.Saving || item.AccType == BrasaRex.DTO.AccountType.eSaving || item.AccType == BrasaRex.DTO.AccountType.Current || item.AccType == BrasaRex.DTO.AccountType.DSaving));
                            if (primaryAccounts != null)
                            {
                                fromAccount = primaryAccounts;
                            }
                        }

                        if (fromAccount == null)
                        {
                            fromAccount = accounts.Find(item => item.AccType == BrasaRex.DTO.AccountType.Saving || item.AccType == BrasaRex.DTO.AccountType.eSaving || item.AccType == BrasaRex.DTO.AccountType.Current || item.AccType == BrasaRex.DTO.AccountType.DSaving);
                        }
                    }
                }

                // The card being viewed is the payment target and the chosen deposit account is
                // the source.
                PaymentSelectAmountPage pageAmount = new PaymentSelectAmountPage(toAccount, fromAccount);
                await Services.NavigationUtils.PushPageWithoutTabBar(this, pageAmount);
            }
        }

        public async void BilledStatementButton_Clicked(object sender, EventArgs e)
        {            
            // Any exception from the circuit breaker check or the bill statement call is caught
            // and ends the handler without further action.
            try
            {
                if (PrinoMex.Current.isCircuitBreaker("15", this))
                {
                    await TransactionUtil.ExecuteBillStatement(this, this.Account);
                }
            }
            catch (Exception)
            {
                
            }
            
        }

        public void MoreActionsCreditCardButton_Clicked(object sender, EventArgs e)
        {
            var modes = new[] { OverviewResources.detail_action_point_redeem, OverviewResources.detail_action_get_cash };

            // The whole flow runs on a pool thread; the action sheet must be shown on the main
            // thread, so a TaskCompletionSource carries the choice back and _mode.Task.Result
            // blocks this worker until the user picks.
            System.Threading.Tasks.Task.Run(async () =>
            {
                var _mode = new TaskCompletionSource<string>();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    var selectedMode = await DisplayActionSheet(null, StringResources.button_Cancel, null, modes);

                    _mode.SetResult(selectedMode);
                });

                var mode = _mode.Task.Result;

                // A null result or the cancel text ends the flow; each remaining choice has its
                // own circuit breaker code, "18" for point redemption and "17" for cash.
                if (mode != null)
                {
                    if (mode != StringResources.button_Cancel)
                    {
                        if (mode == OverviewResources.detail_action_point_redeem)
                        {
                            if (PrinoMex.Current.isCircuitBreaker("18", this))
                            {
                                // A clone of the account is passed, so the redemption flow works
                                // on a separate AccountEntity object instead of this.Account.
                                await TransactionUtil.ExecuteRedeemPoint_GetCardPointByAccNo(this, this.Account.Clone());
                            }

                        }
                        else if (mode == OverviewResources.detail_action_get_cash)
                        {
                            if (PrinoMex.Current.isCircuitBreaker("17", this))
                            {
                                await TransactionUtil.ExecuteCheckBookBankAndConsent(this, this.Account.AccNo);
                            }

                        }
                        else if (mode == OverviewResources.detail_action_epr)
                        {
                            await DisplayAlert(null, "TO DO action EPR.", StringResources.button_ok);
                        }
                    }
                }

            });
        }

        private List<BrasaRex.DTO.SecuritiesEntity> SortSecurity(List<BrasaRex.DTO.SecuritiesEntity> rawList)
        {
            // OrderBy is a stable ascending sort on SubAccNo that returns a new list, leaving
            // rawList unchanged; entries with equal SubAccNo keep their original order.
            return rawList.OrderBy(x => x.SubAccNo).ToList();
        }

        private async void RequestStatementButton_Clicked(object sender, EventArgs e)
        {
            bool needResetButton = false;
            bool needDelayResetButton = false;
            // When the parent is not the carousel, a throwaway Page stands in so the
            // InputTransparent assignments below still have a target.
            var carouselPage = this.Parent as AccountDetailCarouselPage ?? new Xamarin.Forms.Page();
            try
            {
                // Interlocked.Exchange sets the flag to 1 and returns the old value, so only the
                // caller that found 0 proceeds; a tap that finds 1 leaves needResetButton false
                // and does not release a flag owned by another tap.
                if (Interlocked.Exchange(ref usingRequestStatementButton, 1) == 0)
                {
                    needResetButton = true;
                    // The carousel ignores input while the request page is pushed, blocking swipes
                    // and further taps.
                    carouselPage.InputTransparent = true;
                    await Services.NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.Statement.RequestStatementPage(this.Account));
                    // Reached only after a successful push, which selects the delayed release in
                    // the finally block.
                    needDelayResetButton = true;
                }
            }
            catch (Exception)
            {
                // On failure the flag and input are released immediately rather than after the
                // delay.
                needResetButton = true;
            }
            finally
            {
                if (needResetButton)
                {
                    if (needDelayResetButton)
                    {
                        Task.Run(async () =>
                        {
                            // After a successful push, the flag and carousel input stay locked for
                            // 1000 ms, so taps in that window are ignored; InputTransparent is
                            // restored on the main thread because this runs on a pool thread.
                            await Task.Delay(1000);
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

        private void UpdateRequestStatementButtonSize()
        {
            // Enlarged font raises the button height from 20 to 22 and the label side margin from
            // 10 to 11.
            var btnHeight = PrinoMex.Current.EnlargeFont ? 22 : 20;
            var lblHorizontalMargin = PrinoMex.Current.EnlargeFont ? 11 : 10;

            lblRequestStatement.Margin = new Thickness(lblHorizontalMargin, 0);
            // The bounds are read according to the button's AbsoluteLayout flags, which this
            // method does not set; only the height value changes with the font setting.
            AbsoluteLayout.SetLayoutBounds(btnRequestStatement, new Rectangle(0.5, 0.5, 1, btnHeight));
        }
    }
}
