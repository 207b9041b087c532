/*
 * Builds and refreshes the detail page for one account, choosing which quick-action buttons and
 * list heading to show from the account's type and loan type. OnSelected is the entry point. It
 * runs Initialize, which builds the layout once per page instance. It starts a statement load if
 * none has been loaded yet. Unless the app mode is "sim", it also starts UpdateAccInfo, which
 * fetches the account again in the background. When that fetch succeeds, the headers are updated
 * on the UI thread and the loan quick-action bar is rebuilt from the fresh data. Shared flags
 * (_initialized, updating, _onselectedInitial) control how often each step runs and when fetch
 * errors are shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.KServices;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Overview.MutualFund;
using BrasaRex.Views.Overview.MutualFund.Purchase;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Transfer.TransferZENVAROCreditCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailPage : ContentPage
    {
        /// <summary>
        /// Builds the one-time page layout from the current Account. Each supported account type
        /// gets its own quick-action buttons, each wired to a tap handler, and its own heading area
        /// above the list. The built buttons go into a QuickActionBar, or the bar area is hidden
        /// when the type has no actions.
        /// </summary>
        private void Initialize()
        {
            // Reset on every call, including calls after the first, so a row tap left over from an
            // earlier visit does not block the next one.
            _isRowClicked = false;
            // The guard makes the layout work run once per page instance; later OnSelected calls
            // skip straight past it, so buttons and gesture handlers are never added twice.
            if (!_initialized)
            {
                PrepareBackgroundImage();
                // Collects the buttons for this account type; their order here is their order in
                // the bar.
                List<QuickActionButton> actions = new List<QuickActionButton>();
                // Deposit-style accounts get three actions: transfer, pay bill and top-up. The
                // unused filter button is hidden and the request-statement area is shown.
                if (Account.AccType == BrasaRex.DTO.AccountType.Saving ||
                    Account.AccType == BrasaRex.DTO.AccountType.eSaving ||
                    Account.AccType == BrasaRex.DTO.AccountType.Current ||
                    Account.AccType == BrasaRex.DTO.AccountType.DSaving)
                {
                    var quickTransferAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_transfer.png"), OverviewResources.detail_quick_transfer);
                    actions.Add(quickTransferAction);
                    var quickPayBillAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_paybill);
                    actions.Add(quickPayBillAction);
                    var quickTopupAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_topup.png"), OverviewResources.detail_quick_topup);
                    actions.Add(quickTopupAction);
                    // Each button gets its own TapGestureRecognizer, because one recognizer's
                    // Tapped event can only route to the handlers attached to it.
                    var quickTransferGesture = new TapGestureRecognizer();
                    quickTransferGesture.Tapped += TransferButton_Clicked;
                    quickTransferAction.GestureRecognizers.Add(quickTransferGesture);
                    var quickPayBillGesture = new TapGestureRecognizer();
                    quickPayBillGesture.Tapped += PayBillButton_Clicked;
                    quickPayBillAction.GestureRecognizers.Add(quickPayBillGesture);
                    var quickTopupGesture = new TapGestureRecognizer();
                    quickTopupGesture.Tapped += TopupButton_Clicked;
                    quickTopupAction.GestureRecognizers.Add(quickTopupGesture);

                    FilterTitle.Text = OverviewResources.detail_label_recent_transaction;
                    FilterButton.IsVisible = false;
                    RequestStatementLayout.IsVisible = true;
                    // Sizes the request-statement button once now; the subscription below resizes
                    // it again whenever a "font-size-updated" message arrives.
                    UpdateRequestStatementButtonSize();
                    // Unsubscribing first keeps at most one handler for this message registered
                    // against this page.
                    MessagingCenter.Unsubscribe<Object>(this, "font-size-updated");
                    MessagingCenter.Subscribe<Object>(this, "font-size-updated", (obj) => {
                        this.UpdateRequestStatementButtonSize();
                    });
                }
                else if (Account.AccType == BrasaRex.DTO.AccountType.EWallet)
                {
                    // An e-wallet account gets a single transfer action, and its heading area is
                    // left as defined in the page markup.
                    var quickTransferAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_transfer.png"), OverviewResources.detail_quick_transfer);
                    actions.Add(quickTransferAction);
                    var quickTransferGesture = new TapGestureRecognizer();
                    quickTransferGesture.Tapped += TransferButton_Clicked;
                    quickTransferAction.GestureRecognizers.Add(quickTransferGesture);
                }
                else if (Account.AccType == AccountType.MutualFund)
                {
                    // Mutual fund accounts get subscribe, history and more-actions buttons, and
                    // their heading area is rebuilt by hand below instead of reusing FilterTitle.
                    var quickBuyMFAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_subscribe.png"), OverviewResources.detail_quick_subscribe);
                    actions.Add(quickBuyMFAction);
                    var quickLTFHistoryAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_ltf_history.png"), OverviewResources.detail_quick_ltf_history);
                    actions.Add(quickLTFHistoryAction);
                    var quickMoreActionsAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_more.png"), OverviewResources.detail_quick_more_acctions);
                    actions.Add(quickMoreActionsAction);

                    var quickBuyMFGesture = new TapGestureRecognizer();
                    quickBuyMFGesture.Tapped += SubscribeButton_Clicked;
                    quickBuyMFAction.GestureRecognizers.Add(quickBuyMFGesture);
                    var quickLTFHistoryGesture = new TapGestureRecognizer();
                    quickLTFHistoryGesture.Tapped += LTFHistoryButton_Clicked;
                    quickLTFHistoryAction.GestureRecognizers.Add(quickLTFHistoryGesture);
                    var quickMoreActionsGesture = new TapGestureRecognizer();
                    quickMoreActionsGesture.Tapped += MFMoreActionButton_Clicked;
                    quickMoreActionsAction.GestureRecognizers.Add(quickMoreActionsGesture);
                    // Recent Transaction Text
                    var filterTitle = new Label()
                    {
                        Text = OverviewResources.detail_label_recent_MF,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        TextColor = (Color)Xamarin.Forms.Application.Current.Resources["MaroonColor"]
                    };
                    // A dynamic resource is used so the label follows later changes to the named
                    // style, such as font-size updates.
                    filterTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

                    // Updated Today's NAV & Units @date
                    string lastUpdateText = $"{OverviewResources.label_title_mutualfund_left} {ExtentionStaticClass.ToDateStringFormat(DateTime.Today)}";
                    // Shows a fixed prefix followed by today's date in the app's date format, set
                    // once when the page is built.
                    var lastupdateText = new Label()
                    {
                        TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"],
                        Text = lastUpdateText,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    lastupdateText.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                    // text Redemption and switching orders that are placed during today will be reflected in Today's NAV & Units @ date eg;21/04/2019
                    var importantText = new Label()
                    {
                        TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"],
                        Margin = new Thickness(0, 10, 0, 0),
                        Text = OverviewResources.detail_label_important_MF
                    };
                    importantText.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                    // Clears the markup-defined contents of FilterBar, then places the labels by
                    // (column, row): title at (0,0), date at (1,0) and the note at (0,1).
                    FilterBar.Children.Clear();
                    FilterBar.Children.Add(filterTitle, 0, 0);
                    FilterBar.Children.Add(lastupdateText, 1, 0);
                    FilterBar.Children.Add(importantText, 0, 1);

                    // The note spans both columns so it runs across the full bar width under the
                    // title and the date.
                    Grid.SetColumnSpan(importantText, 2);
                }
                else if (Account.AccType == AccountType.PersonalLoan ||
                    Account.AccType == AccountType.HomeLoan ||
                    Account.AccType == AccountType.SmileCashLine2)
                {
                    // Personal, home and this cash-line loan type share one payment action. A
                    // cash-withdrawal action is added only when the app-wide flag is on, the loan
                    // is revolving and the account is not a home loan.
                    var quickPayBillAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment);
                    actions.Add(quickPayBillAction);
                    var quickPayBillGesture = new TapGestureRecognizer();
                    quickPayBillGesture.Tapped += TransferLoanButton_Clicked;
                    quickPayBillAction.GestureRecognizers.Add(quickPayBillGesture);

                    // cash withdrawal
                    // Only CR Loan and not Home Loan
                    if (PrinoMex.CRLoanWithDrawEnabled && Account.LoanType == LoanType.Revolving && Account.AccType != AccountType.HomeLoan)
                    {
                        // Example: a revolving personal loan with the flag on shows two buttons
                        // (payment, cash withdrawal). A revolving home loan shows only payment,
                        // because the type check excludes it.
                        var quickCashWithdrawalAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail);
                        actions.Add(quickCashWithdrawalAction);
                        var quickCashWithdrawalGesture = new TapGestureRecognizer();
                        quickCashWithdrawalGesture.Tapped += TransferCashwithdrawal_Clicked;
                        quickCashWithdrawalAction.GestureRecognizers.Add(quickCashWithdrawalGesture);
                    }
                    // Loan accounts show a description text in the heading area in place of the
                    // recent-transaction title.
                    FilterDescription.Text = OverviewResources.detail_loan_detail_description;
                    FilterDescription.IsVisible = true;
                }
                else if (Account.AccType == AccountType.CreditCard)
                {
                    // Credit cards get three actions: payment, billed statement and more actions.
                    // The list is headed as the unbilled statement, with no filter button.
                    var quickPayBillAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment_zenvaro);
                    actions.Add(quickPayBillAction);
                    var quickBillingStatementAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_billedstatement.png"), OverviewResources.detail_quick_billed_statement);
                    actions.Add(quickBillingStatementAction);
                    var quickMoreAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_more.png"), OverviewResources.detail_quick_more_acctions);
                    actions.Add(quickMoreAction);

                    var quickPayBillGesture = new TapGestureRecognizer();
                    quickPayBillGesture.Tapped += PayBillCreditCardButton_Clicked;
                    quickPayBillAction.GestureRecognizers.Add(quickPayBillGesture);
                    var quickBillingGesture = new TapGestureRecognizer();
                    quickBillingGesture.Tapped += BilledStatementButton_Clicked;
                    quickBillingStatementAction.GestureRecognizers.Add(quickBillingGesture);
                    var quickMoreGesture = new TapGestureRecognizer();
                    quickMoreGesture.Tapped += MoreActionsCreditCardButton_Clicked;
                    quickMoreAction.GestureRecognizers.Add(quickMoreGesture);

                    FilterTitle.Text = OverviewResources.detail_label_unbilled_statement;
                    FilterButton.IsVisible = false;
                }
                else if (Account.AccType == AccountType.iFinLoan || Account.AccType == AccountType.KPCLoan)
                {
                    // These two loan types share the payment handler. Only iFinLoan also gets a
                    // statement action, and either type gets cash withdrawal when it is revolving,
                    // with no app-wide flag checked. Example: a revolving iFinLoan ends with three
                    // buttons.
                    var quickPayBillAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment);
                    actions.Add(quickPayBillAction);
                    var quickPayBillGesture = new TapGestureRecognizer();
                    quickPayBillGesture.Tapped += IFinPaymentButton_Clicked;
                    quickPayBillAction.GestureRecognizers.Add(quickPayBillGesture);
                    if (Account.AccType == AccountType.iFinLoan)
                    {
                        var quickIFinStatementAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_todayInput.png"), OverviewResources.detail_quick_statement);
                        actions.Add(quickIFinStatementAction);
                        var quickIFinStatementGesture = new TapGestureRecognizer();
                        quickIFinStatementGesture.Tapped += IFinStatementButton_Clicked;
                        quickIFinStatementAction.GestureRecognizers.Add(quickIFinStatementGesture);
                    }

                    // cash withdrawal
                    if (Account.LoanType == LoanType.Revolving) {
                        var quickCashWithdrawalAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail);
                        actions.Add(quickCashWithdrawalAction);
                        var quickCashWithdrawalGesture = new TapGestureRecognizer();
                        quickCashWithdrawalGesture.Tapped += TransferCashwithdrawal_Clicked;
                        quickCashWithdrawalAction.GestureRecognizers.Add(quickCashWithdrawalGesture);
                    }

                    // Only the iFinLoan heading is changed; a KPCLoan keeps the heading from the
                    // page markup.
                    if (Account.AccType == AccountType.iFinLoan)
                    {
                        FilterTitle.Text = OverviewResources.detail_label_ifin_statement;
                        FilterButton.IsVisible = false;
                    }
                }
                else if (Account.AccType == AccountType.Securities)
                {
                    // Securities and auto loan accounts get no quick actions, only their own list
                    // heading, so the bar area is hidden below.
                    FilterTitle.Text = QUAVARIAResources.quavaria_trading_account;
                    FilterButton.IsVisible = false;
                }
                else if (Account.AccType == AccountType.AutoLoan)
                {
                    FilterTitle.Text = BELNERIOResources.belnerio_auto_finance_detail;
                    FilterButton.IsVisible = false;
                }

                // A type matching none of the branches above also reaches this point with an empty
                // list, so it too hides the bar area.
                if (actions.Count > 0)
                {
                    // The rectangle (0,0,1,1) with both size values proportional makes the bar
                    // fill the whole width and height of the absolute layout.
                    QuickActionBarLayout.Children.Add(new QuickActionBar(actions), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
                }
                else
                {
                    QuickActionBarLayout.IsVisible = false;
                }
                // The sticky header starts with its top part hidden.
                StickyAccountDetailHeader.SetTopVisible(false);
                // Set last, so the layout work above is skipped on every later call for this page.
                _initialized = true;
            }
        }

        /// <summary>
        /// Fetches the account again by number on a background task, and returns at once. On
        /// success, Account, both headers and the loan quick-action bar are updated from the
        /// response. On error, no dialog appears for the first error after the flag was last
        /// cleared, nor for error code "70"; any later error shows a dialog.
        /// </summary>
        private void UpdateAccInfo()
        {
            // While a fetch is still in flight, further calls return immediately, so at most one
            // request runs at a time.
            if (updating)
            {
                return;
            }
            // Set before the task starts so a second call made before the task runs is already
            // turned away.
            updating = true;
            // Runs off the UI thread, so every change to a view further down is marshalled back
            // with Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                var accDetail = await PrinoMex.Current.Connection.GetAccInfoByAccNo(Account.AccNo);
                // Account takes the fetched copy only when the response reports no error, so a
                // failed refresh keeps the last good account.
                if (!accDetail.IsError())
                {
                    Account = accDetail.Clone();
                }
                // The first error with _onselectedInitial false only sets the flag. OnSelected
                // clears the flag before starting the fetch, so the first failed fetch after a
                // selection is silent and a later one shows the dialog.
                if (accDetail.IsError())
                {
                    if (!_onselectedInitial)
                    {
                        _onselectedInitial = true;
                    }
                    else
                    {
                        // Errors with code "70" never raise a dialog; any other code does once the
                        // first error has been absorbed.
                        if (accDetail.ErrorCode != "70")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, accDetail);
                            });
                        }
                    }
                }
                else
                {
                    // UI updates are queued on the main thread; the task carries on and clears the
                    // updating flag without waiting for them.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Failures while setting the headers are caught and ignored, so the
                        // quick-action rebuild below still runs.
                        try
                        {
                            accDetail.AccNickName = accDetail.AccNickName;
                            AccountDetailHeader.Account = accDetail;
                            StickyAccountDetailHeader.Account = accDetail;
                        }
                        catch (Exception)
                        {
                        }

                        // Only loan accounts have their quick actions rebuilt here, using the
                        // fetched account's type and loan type, so a change in revolving status
                        // shows up after the refresh. Other types end with an empty list and keep
                        // the bar that Initialize built.
                        try
                        {
                            List<QuickActionButton> actions = new List<QuickActionButton>();
                            // Same rules as the matching branch in Initialize, but applied to the
                            // fetched account.
                            if (accDetail.AccType == AccountType.PersonalLoan ||
                                accDetail.AccType == AccountType.HomeLoan ||
                                accDetail.AccType == AccountType.SmileCashLine2)
                            {
                                var quickPayBillAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment);
                                actions.Add(quickPayBillAction);
                                var quickPayBillGesture = new TapGestureRecognizer();
                                quickPayBillGesture.Tapped += TransferLoanButton_Clicked;
                                quickPayBillAction.GestureRecognizers.Add(quickPayBillGesture);

                                // cash withdrawal
                                // Only CR Loan and not Home Loan
                                if (PrinoMex.CRLoanWithDrawEnabled && accDetail.LoanType == LoanType.Revolving && accDetail.AccType != AccountType.HomeLoan)
                                {
                                    var quickCashWithdrawalAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail);
                                    actions.Add(quickCashWithdrawalAction);
                                    var quickCashWithdrawalGesture = new TapGestureRecognizer();
                                    quickCashWithdrawalGesture.Tapped += TransferCashwithdrawal_Clicked;
                                    quickCashWithdrawalAction.GestureRecognizers.Add(quickCashWithdrawalGesture);
                                }
                            }
                            else if (accDetail.AccType == AccountType.iFinLoan || accDetail.AccType == AccountType.KPCLoan)
                            {
                                // Same rules as the iFinLoan and KPCLoan branch in Initialize,
                                // applied to the fetched account.
                                var quickPayBillAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment);
                                actions.Add(quickPayBillAction);
                                var quickPayBillGesture = new TapGestureRecognizer();
                                quickPayBillGesture.Tapped += IFinPaymentButton_Clicked;
                                quickPayBillAction.GestureRecognizers.Add(quickPayBillGesture);
                                if (accDetail.AccType == AccountType.iFinLoan)
                                {
                                    var quickIFinStatementAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_todayInput.png"), OverviewResources.detail_quick_statement);
                                    actions.Add(quickIFinStatementAction);
                                    var quickIFinStatementGesture = new TapGestureRecognizer();
                                    quickIFinStatementGesture.Tapped += IFinStatementButton_Clicked;
                                    quickIFinStatementAction.GestureRecognizers.Add(quickIFinStatementGesture);
                                }

                                // cash withdrawal
                                if (accDetail.LoanType == LoanType.Revolving)
                                {
                                    var quickCashWithdrawalAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail);
                                    actions.Add(quickCashWithdrawalAction);
                                    var quickCashWithdrawalGesture = new TapGestureRecognizer();
                                    quickCashWithdrawalGesture.Tapped += TransferCashwithdrawal_Clicked;
                                    quickCashWithdrawalAction.GestureRecognizers.Add(quickCashWithdrawalGesture);
                                }

                                // The iFinLoan heading is set again here, repeating the heading
                                // change from Initialize.
                                if (accDetail.AccType == AccountType.iFinLoan)
                                {
                                    FilterTitle.Text = OverviewResources.detail_label_ifin_statement;
                                    FilterButton.IsVisible = false;
                                }
                            }
                            // The old bar is cleared before the new one is added, so repeated
                            // refreshes replace the bar rather than stacking copies.
                            if (actions.Count > 0)
                            {
                                QuickActionBarLayout.Children.Clear();
                                QuickActionBarLayout.Children.Add(new QuickActionBar(actions), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
                // Cleared once the response has been handled, which lets the next UpdateAccInfo
                // call start a new fetch.
                updating = false;
            });
        }

        /// <summary>
        /// Called each time this account's page is selected. Initialize only builds the layout on
        /// the first call; the statement load and account refresh may run again on later calls.
        /// </summary>
        public void OnSelected()
        {
            Initialize();
            // The statement list is loaded on a background task until _historyLoaded is set.
            if (!_historyLoaded)
            {
                Task.Run(LoadStatement);
            }
            // Cleared before UpdateAccInfo starts, so the first failed refresh after this
            // selection is absorbed without a dialog.
            _onselectedInitial = false;
            // In "sim" mode no account refresh is requested, and the page keeps showing the
            // Account it was given.
            if (PrinoMex.Current.Mode != "sim")
            {
                UpdateAccInfo();
            }
            // Mutual fund pages record a page view under the given page and flow names each time
            // they are selected.
            if(Account.AccType == AccountType.MutualFund)
            {
                PrinoMex.Current.PostPageView("MutualFundAccountLanding", "MutualFundDetailFlow");
            }
        }
    }
}
