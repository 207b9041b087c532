/*
 * Sets up the account detail view for whichever account type it shows, and refreshes that setup
 * when the view is selected. OnSelected runs Initialize, starts statement loading if needed, and
 * outside "sim" mode calls UpdateAccInfo. Initialize builds the view only once, guarded by
 * _initialized. It picks the quick-action buttons, filter-bar text and request-statement button
 * from Account.AccType, and for mutual funds it also starts a suitability-expiry check.
 * UpdateAccInfo fetches fresh account details on a background task, then updates the headers and
 * rebuilds the loan quick actions on the main thread. BELNERIORow_Clicked opens a vehicle detail
 * page once per selection, using _isRowClicked, which Initialize clears.
 */
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.SAL.ErrorReport;
using BrasaRex.Services;
using BrasaRex.Services.ResolutionSettings;
using BrasaRex.Views.IFin;
using BrasaRex.Views.MFAO.NewSuit;
using BrasaRex.Renderer;
using BrasaRex.Views.Overview.ContentPages;
using BrasaRex.Views.Overview.Statements;
using BrasaRex.Views.BillPayment;
using BrasaRex.Views.BillPayment.CreditCard;
using BrasaRex.Views.Fixed;
using BrasaRex.Views.Loan;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.Securities;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.ScanQR;
using BrasaRex.Views.BELNERIO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailContentView : ContentView
    {
        /// <summary>
        /// Called from OnSelected every time the view is selected. Only the _isRowClicked reset
        /// runs on every call; all the other work happens on the first successful call.
        /// </summary>
        void Initialize()
        {
            
            // Runs before the _initialized check, so row taps that BELNERIORow_Clicked has blocked
            // work again after each reselection, even when the layout is not rebuilt.
            _isRowClicked = false;

            // The build runs once per view instance. QuickActionBarLayout gets its bar through
            // Children.Add without a Clear, so running this block twice would stack a second bar
            // and add a second MessagingCenter subscription.
            if (!_initialized)
            {
                PrepareBackgroundImage();

                // Each branch adds its buttons here. Whether the list ends up empty or not
                // decides, at the end, whether the quick-action bar is shown or hidden.
                List<QuickActionButton> actions = new List<QuickActionButton>();

                // Deposit-style accounts (Saving, eSaving, Current, DSaving) share one layout:
                // three buttons, a recent-transactions title, and the request-statement button.
                if (Account.AccType == AccountType.Saving ||
                    Account.AccType == AccountType.eSaving ||
                    Account.AccType == AccountType.Current ||
                    Account.AccType == AccountType.DSaving)
                {
                    // Only the buttons in this branch pass the fifth string argument
                    // ("btnTransfer", "btnPayBill", "btnTopup"); the other branches use the
                    // four-argument form.
                    var transferButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_transfer.png"), OverviewResources.detail_quick_transfer, 16, 16, "btnTransfer");
                    actions.Add(transferButton);

                    var paybillButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_paybill, 16, 16, "btnPayBill");
                    actions.Add(paybillButton);

                    var topupButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_topup.png"), OverviewResources.detail_quick_topup, 16, 16, "btnTopup");
                    actions.Add(topupButton);

                    // Each button gets its own TapGestureRecognizer, so a tap goes only to that
                    // button's handler. The handlers are members of this partial class.
                    var tapGestureRecognizer1 = new TapGestureRecognizer();
                    tapGestureRecognizer1.Tapped += TransferButton_Clicked;
                    transferButton.GestureRecognizers.Add(tapGestureRecognizer1);

                    var tapGestureRecognizer2 = new TapGestureRecognizer();
                    tapGestureRecognizer2.Tapped += PayBillButton_Clicked;
                    paybillButton.GestureRecognizers.Add(tapGestureRecognizer2);

                    var tapGestureRecognizer3 = new TapGestureRecognizer();
                    tapGestureRecognizer3.Tapped += TopupButton_Clicked;
                    topupButton.GestureRecognizers.Add(tapGestureRecognizer3);

                    this.FilterTitle.Text = OverviewResources.detail_label_recent_transaction;

                    // The filter button is hidden, so this account type has no filter option in
                    // the filter bar.
                    this.FilterButton.IsVisible = false;

                    // Shows the request-statement layout and keeps its button size in step with
                    // font-size changes.
                    ShowRequestStatementButton();
                }
                
                else if (Account.AccType == AccountType.EWallet)
                {
                    // An EWallet account gets just one transfer button and no filter-bar changes.
                    // The bar is still shown because the list has one entry.
                    var transferButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_transfer.png"), OverviewResources.detail_quick_transfer, 16, 16);
                    actions.Add(transferButton);

                    var tapGestureRecognizer1 = new TapGestureRecognizer();
                    tapGestureRecognizer1.Tapped += TransferButton_Clicked;
                    transferButton.GestureRecognizers.Add(tapGestureRecognizer1);
                }
                else if (Account.AccType == AccountType.MutualFund)
                {
                    // A mutual fund account gets three buttons: subscribe, history and a
                    // more-actions button, which reuses the more icon used for credit cards.
                    var subscribeButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_subscribe.png"), OverviewResources.detail_quick_subscribe, 16, 16);
                    actions.Add(subscribeButton);

                    var ltfHistory = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_ltf_history.png"), OverviewResources.detail_quick_ltf_history, 16, 16);
                    actions.Add(ltfHistory);

                    var ltfMoreAction = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_more.png"), OverviewResources.detail_quick_more_acctions, 16, 16);
                    actions.Add(ltfMoreAction);

                    var tapGestureRecognizer1 = new TapGestureRecognizer();
                    tapGestureRecognizer1.Tapped += SubscribeButton_Clicked;
                    subscribeButton.GestureRecognizers.Add(tapGestureRecognizer1);

                    var tapGestureRecognizer2 = new TapGestureRecognizer();
                    tapGestureRecognizer2.Tapped += LTFHistoryButton_Clicked;
                    ltfHistory.GestureRecognizers.Add(tapGestureRecognizer2);

                    var tapGestureRecognizer3 = new TapGestureRecognizer();
                    tapGestureRecognizer3.Tapped += MFMoreActionButton_Clicked;
                    ltfMoreAction.GestureRecognizers.Add(tapGestureRecognizer3);

                    // The filter bar is rebuilt from code for mutual funds, using colours from the
                    // application's resource dictionary. Those casts need the "MaroonColor" and
                    // "BrownishGrayColor" keys to exist and to hold Color values.
                    var titleLabel = new Label
                    {
                        Text = OverviewResources.detail_label_recent_MF,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        TextColor = (Color)Application.Current.Resources["MaroonColor"]
                    };
                    // SetDynamicResource links the style by key, so if the "Style-Label-MainBody"
                    // resource is replaced later, the label picks up the new style.
                    titleLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");

                    // Puts the resource prefix and today's date, formatted by ToDateStringFormat,
                    // into one string separated by a single space.
                    var dateText = String.Format("{0} {1}", OverviewResources.label_title_mutualfund_left, DateTime.Today.ToDateStringFormat());

                    var dateLabel = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                        Text = dateText,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    dateLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");

                    var importantLabel = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                        Margin = new Thickness(0, 10, 0, 0),
                        Text = OverviewResources.detail_label_important_MF
                    };
                    importantLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");

                    // Clear removes whatever FilterBar held from the XAML before the new layout
                    // goes in. The title sits at column 0 and the date at column 1 of row 0, and
                    // the important note fills row 1.
                    FilterBar.Children.Clear();
                    FilterBar.Children.Add(titleLabel, 0, 0);
                    FilterBar.Children.Add(dateLabel, 1, 0);
                    FilterBar.Children.Add(importantLabel, 0, 1);
                    // The column span lets the important note run across both columns under the
                    // title and date.
                    Grid.SetColumnSpan(importantLabel, 2);

                    // The empty catch only covers exceptions thrown while the check is being
                    // scheduled or the subscription is being made. The async lambdas run later,
                    // outside this try block.
                    try
                    {
                        // When MainWay is false, the suitability-expiry check runs as soon as the
                        // view is first set up. When it is true, the check is skipped here but may
                        // still run later through the subscription below.
                        if (MutualFundOverview.MainWay == false)
                        {
                            // Task.Run only defers the start. The inner lambda is posted straight
                            // back to the main thread, so the fetch continuation and every dialog
                            // run on the UI thread.
                            Task.Run(async () =>
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // The result is stored in the SuitExpire field, which the
                                    // messaging handler below also writes. bypass is passed as
                                    // true on both paths.
                                    SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(bypass: true);

                                    if (SuitExpire != null)
                                    {
                                        // For error code "M0144" the user gets an OK/Cancel
                                        // dialog. OK fills MFAOInfo from the result and opens
                                        // NewSuitRiskAssessment; Cancel goes back to the accounts
                                        // page.
                                        if(SuitExpire.ErrorCode == "M0144")
                                        {
                                            if (await NavigationUtils.GetPage(this).DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL))
                                            {

                                                // ResultID and ResultValue from the expiry result
                                                // become MFAOInfo's Name and Lastname. WayChoose
                                                // marks that the flow started from this accounts
                                                // path.
                                                MFAOInfo.Name = SuitExpire.ResultID;
                                                MFAOInfo.Lastname = SuitExpire.ResultValue;
                                                MFAOInfo.WayChoose = NewSuitWayChooseType.MyAccont;

                                                // The risk-assessment page is pushed from the page
                                                // that contains this view, without the tab bar, and
                                                // receives the MFAOInfo just filled in.
                                                await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetPage(this), new NewSuitRiskAssessment(MFAOInfo));

                                            }
                                            else
                                            {
                                                NavigationUtils.GoToMyAccountsPage();
                                            }
                                        }
                                        else if(SuitExpire.ErrorCode == "M0740")
                                        {
                                            // For "M0740" the server's own ErrorMessage is shown
                                            // with a single OK button. The app goes back to the
                                            // accounts page only if DisplayAlerts returns true.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                if (await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK))
                                                {
                                                    NavigationUtils.GoToMyAccountsPage();
                                                }
                                            });
                                        }
                                        else if (SuitExpire.IsError())
                                        {
                                            // Any other error, like a null result in the else
                                            // branch below, shows the generic session-state alert
                                            // and leaves the user on this view.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.GetPage(this).DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.GetPage(this).DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                        });
                                    }
                                });
                            });
                        }
                        
                        // The subscription is made once per view instance, because it sits inside
                        // the one-time build. The null sender filter means a "New-Suit-coachmark"
                        // message from any sender repeats the expiry check.
                        MessagingCenter.Subscribe<object>(this, "New-Suit-coachmark", async (obj) =>
                        {
                            // MainWay is read when the message arrives, not when the subscription
                            // is made. So a message can start a check even if the first check was
                            // skipped, or the other way round.
                            if (MutualFundOverview.MainWay == false)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Unlike the first check, this one is posted to the main
                                    // thread straight from the handler, without Task.Run. The
                                    // result overwrites the same SuitExpire field.
                                    SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(bypass: true);

                                    if (SuitExpire != null)
                                    {
                                        // This branch follows the same rules as the first check:
                                        // "M0144" asks for confirmation and either opens
                                        // NewSuitRiskAssessment or goes back to the accounts page.
                                        if(SuitExpire.ErrorCode == "M0144")
                                        {
                                            if (await NavigationUtils.GetPage(this).DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL))
                                            {

                                                MFAOInfo.Name = SuitExpire.ResultID;
                                                MFAOInfo.Lastname = SuitExpire.ResultValue;

                                                MFAOInfo.WayChoose = NewSuitWayChooseType.MyAccont;

                                                await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetPage(this), new NewSuitRiskAssessment(MFAOInfo));
                                            }
                                            else
                                            {
                                                NavigationUtils.GoToMyAccountsPage();
                                            }
                                        }
                                        else if (SuitExpire.ErrorCode == "M0740")
                                        {
                                            // Same "M0740" handling as above: the server message
                                            // is shown, and the app goes back to the accounts page
                                            // only when the alert returns true.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                if (await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK))
                                                {
                                                    NavigationUtils.GoToMyAccountsPage();
                                                }
                                            });
                                        }
                                        else if (SuitExpire.IsError())
                                        {
                                            // Other errors and a null result show the same generic
                                            // session-state alert as the first check.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.GetPage(this).DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.GetPage(this).DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                        });
                                    }

                                });
                            }
                        }, null);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (Account.AccType == AccountType.PersonalLoan || Account.AccType == AccountType.HomeLoan || Account.AccType == AccountType.SmileCashLine2)
                {
                    // Personal loan, home loan and SmileCashLine2 accounts always get a payment
                    // button that goes to TransferLoanButton_Clicked.
                    var paymentButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment, 16, 16);
                    actions.Add(paymentButton);

                    var tapGestureRecognizer1 = new TapGestureRecognizer();
                    tapGestureRecognizer1.Tapped += TransferLoanButton_Clicked;
                    paymentButton.GestureRecognizers.Add(tapGestureRecognizer1);

                    // Cash withdrawal needs all three conditions: the CRLoanWithDrawEnabled
                    // switch, a revolving loan, and an account type other than HomeLoan. Example:
                    // a revolving SmileCashLine2 with the switch on gets two buttons; a revolving
                    // HomeLoan gets one.
                    if (PrinoMex.CRLoanWithDrawEnabled && Account.LoanType == LoanType.Revolving && Account.AccType != AccountType.HomeLoan)
                    {
                        var transferCashWithdr = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail, 16, 16);
                        actions.Add(transferCashWithdr);

                        var tapGestureRecognizerOf = new TapGestureRecognizer();
                        tapGestureRecognizerOf.Tapped += TransferCashwithdrawal_Clicked;
                        transferCashWithdr.GestureRecognizers.Add(tapGestureRecognizerOf);
                    }


                    // Loans show a description line in the filter area instead of changing
                    // FilterTitle, and FilterButton keeps its XAML visibility.
                    FilterDescription.Text = OverviewResources.detail_loan_detail_description;
                    FilterDescription.IsVisible = true;

                }
                else if (Account.AccType == AccountType.CreditCard)
                {
                    // Credit cards get three buttons (payment, billed statement, more actions),
                    // and the filter title is changed to show unbilled items.
                    var payZenvaRo = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment_zenvaro, 16, 16);
                    actions.Add(payZenvaRo);

                    var billedStatement = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_billedstatement.png"), OverviewResources.detail_quick_billed_statement, 16, 16);
                    actions.Add(billedStatement);

                    var moreActions = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_more.png"), OverviewResources.detail_quick_more_acctions, 16, 16);
                    actions.Add(moreActions);

                    var tapGestureRecognizer1 = new TapGestureRecognizer();
                    tapGestureRecognizer1.Tapped += PayBillCreditCardButton_Clicked;
                    payZenvaRo.GestureRecognizers.Add(tapGestureRecognizer1);

                    var tapGestureRecognizer2 = new TapGestureRecognizer();
                    tapGestureRecognizer2.Tapped += BilledStatementButton_Clicked;
                    billedStatement.GestureRecognizers.Add(tapGestureRecognizer2);

                    var tapGestureRecognizer3 = new TapGestureRecognizer();
                    tapGestureRecognizer3.Tapped += MoreActionsCreditCardButton_Clicked;
                    moreActions.GestureRecognizers.Add(tapGestureRecognizer3);

                    FilterTitle.Text = OverviewResources.detail_label_unbilled_statement;

                    FilterButton.IsVisible = false;
                }
                else if (Account.AccType == AccountType.iFinLoan || Account.AccType == AccountType.KPCLoan)
                {
                    // iFinLoan and KPCLoan both get a payment button handled by
                    // IFinPaymentButton_Clicked, not by TransferLoanButton_Clicked.
                    var paymentButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment, 16, 16);
                    actions.Add(paymentButton);

                    var tapGestureRecognizer1 = new TapGestureRecognizer();
                    tapGestureRecognizer1.Tapped += IFinPaymentButton_Clicked;
                    paymentButton.GestureRecognizers.Add(tapGestureRecognizer1);


                    // Only iFinLoan gets the statement button. A KPCLoan has no statement action.
                    if (Account.AccType == AccountType.iFinLoan)
                    {
                        var statementButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_todayInput.png"), OverviewResources.detail_quick_statement, 16, 16);
                        actions.Add(statementButton);

                        var tapGestureRecognizer2 = new TapGestureRecognizer();
                        tapGestureRecognizer2.Tapped += IFinStatementButton_Clicked;
                        statementButton.GestureRecognizers.Add(tapGestureRecognizer2);
                    }

                    // Unlike the personal-loan branch, this does not check the
                    // CRLoanWithDrawEnabled switch. Example: a revolving iFinLoan gets three
                    // buttons, and a revolving KPCLoan gets two.
                    if (Account.LoanType == LoanType.Revolving)
                    {
                        var transferCashWithdr = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail, 16, 16);
                        actions.Add(transferCashWithdr);

                        var tapGestureRecognizerOf = new TapGestureRecognizer();
                        tapGestureRecognizerOf.Tapped += TransferCashwithdrawal_Clicked;
                        transferCashWithdr.GestureRecognizers.Add(tapGestureRecognizerOf);
                    }

                    // Only iFinLoan changes the filter title and hides the filter button. KPCLoan
                    // keeps the XAML defaults.
                    if (Account.AccType == AccountType.iFinLoan)
                    {
                        FilterTitle.Text = OverviewResources.detail_label_ifin_statement;

                        FilterButton.IsVisible = false;
                    }
                }
                else if (Account.AccType == AccountType.Securities)
                {
                    // Securities accounts add no buttons, so the quick-action bar is hidden below.
                    // Only the filter title changes.
                    FilterTitle.Text = QUAVARIAResources.quavaria_trading_account;

                    FilterButton.IsVisible = false;
                }
                else if (Account.AccType == AccountType.AutoLoan) 
                {
                    // AutoLoan accounts work the same way: no quick actions, a changed title, and
                    // a hidden filter button.
                    FilterTitle.Text = BELNERIOResources.belnerio_auto_finance_detail;

                    FilterButton.IsVisible = false;
                }
                else if (Account.AccType == AccountType.Fixed)
                {
                    // Fixed accounts only get the request-statement button. With no actions added,
                    // the quick-action bar is hidden.
                    ShowRequestStatementButton();
                }

                // The account types not handled above also end up here with an empty list, so
                // their quick-action bar is hidden too.
                if (actions.Count > 0)
                {
                    // The rectangle (0, 0, 1, 1) with SizeProportional places the bar at the
                    // origin and sizes it to the full width and height of QuickActionBarLayout.
                    QuickActionBarLayout.Children.Add(new QuickActionBar(actions), new Rectangle(0, 0,1, 1), AbsoluteLayoutFlags.SizeProportional);
                }
                else
                {
                    QuickActionBarLayout.IsVisible = false;
                }

                StickyAccountDetailHeader.SetTopVisible(false);
                // Set only after every step has finished. If an earlier step throws, _initialized
                // stays false and the next OnSelected runs the whole build again.
                _initialized = true;
            }
        }

        /// <summary>
        /// Called from both the deposit branch and the Fixed branch. It shows the layout, sizes the
        /// button now, and then resizes it on every "font-size-updated" message.
        /// </summary>
        void ShowRequestStatementButton()
        {
            RequestStatementLayout.IsVisible = true;

            UpdateRequestStatementButtonSize();

            // Unsubscribing first makes sure there is only one font-size handler per view, even if
            // this method runs more than once.
            MessagingCenter.Unsubscribe<object>(this, "font-size-updated");
            MessagingCenter.Subscribe<object>(this, "font-size-updated", obj => UpdateRequestStatementButtonSize());
        }

        /// <summary>
        /// Prevents overlapping refreshes: a call made while a fetch is still running returns at
        /// once and does nothing.
        /// </summary>
        bool updating = false;
        /// <summary>
        /// OnSelected calls this outside "sim" mode. The fetch and its error handling run on a
        /// background task, and all UI changes are posted to the main thread.
        /// </summary>
        void UpdateAccInfo()
        {
            if (updating)
            {
                return;
            }
            updating = true;
            Task.Run(async () =>
            {
                // The refreshed detail replaces Account only when the fetch succeeds, so a failed
                // fetch keeps the account this view holds.
                var accDetail = await PrinoMex.Current.Connection.GetAccInfoByAccNo(Account.AccNo);
                if (!accDetail.IsError())
                {
                    Account = accDetail.Clone();
                }

                // The first failure after OnSelected stays silent and only sets
                // _onselectedInitial. OnSelected clears that flag before calling here, so its own
                // refresh never shows a dialog. A later failure, with no reset in between, shows
                // the error dialog unless the code is "70".
                if (accDetail.IsError())
                {
                    if (!_onselectedInitial)
                    {
                        _onselectedInitial = true;
                    }
                    else
                    {
                        if (accDetail.ErrorCode != "70")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The dialog is shown from the page that contains this view, on
                                // the main thread, and is given the whole failed result so it can
                                // show the error details.
                                await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), accDetail);
                            });
                        }
                    }

                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            accDetail.AccNickName = accDetail.AccNickName;
                            // Both headers get the freshly fetched object, so their balances and
                            // names follow the latest server data. A failure here is swallowed and
                            // the action rebuild below still runs.
                            this.AccountDetailHeader.Account = accDetail;
                            StickyAccountDetailHeader.Account = accDetail;
                        }
                        catch (Exception) { }

                        try
                        {
                            // Only the loan types are rebuilt here, repeating the rules in
                            // Initialize but using the fresh LoanType and switch values. For every
                            // other type the list stays empty and the existing bar is left
                            // untouched.
                            List<QuickActionButton> actions = new List<QuickActionButton>();

                            if (accDetail.AccType == AccountType.PersonalLoan || accDetail.AccType == AccountType.HomeLoan || accDetail.AccType == AccountType.SmileCashLine2)
                            {
                                var paymentButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment, 16, 16);
                                actions.Add(paymentButton);

                                var tapGestureRecognizer1 = new TapGestureRecognizer();
                                tapGestureRecognizer1.Tapped += TransferLoanButton_Clicked;
                                paymentButton.GestureRecognizers.Add(tapGestureRecognizer1);

                                // Same cash-withdrawal rule as in Initialize: the switch must be
                                // on, the loan revolving, and the type not HomeLoan.
                                if (PrinoMex.CRLoanWithDrawEnabled && accDetail.LoanType == LoanType.Revolving && accDetail.AccType != AccountType.HomeLoan)
                                {
                                    var transferCashWithdr = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail, 16, 16);
                                    actions.Add(transferCashWithdr);

                                    var tapGestureRecognizerOf = new TapGestureRecognizer();
                                    tapGestureRecognizerOf.Tapped += TransferCashwithdrawal_Clicked;
                                    transferCashWithdr.GestureRecognizers.Add(tapGestureRecognizerOf);
                                }
                            }
                            else if (accDetail.AccType == AccountType.iFinLoan || accDetail.AccType == AccountType.KPCLoan)
                            {
                                var paymentButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"), OverviewResources.detail_quick_payment, 16, 16);
                                actions.Add(paymentButton);

                                var tapGestureRecognizer1 = new TapGestureRecognizer();
                                tapGestureRecognizer1.Tapped += IFinPaymentButton_Clicked;
                                paymentButton.GestureRecognizers.Add(tapGestureRecognizer1);


                                if (accDetail.AccType == AccountType.iFinLoan)
                                {
                                    var statementButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Overview.quick_todayInput.png"), OverviewResources.detail_quick_statement, 16, 16);
                                    actions.Add(statementButton);

                                    var tapGestureRecognizer2 = new TapGestureRecognizer();
                                    tapGestureRecognizer2.Tapped += IFinStatementButton_Clicked;
                                    statementButton.GestureRecognizers.Add(tapGestureRecognizer2);
                                }

                                // As in Initialize, iFinLoan and KPCLoan ignore the
                                // CRLoanWithDrawEnabled switch, so only a revolving LoanType adds
                                // cash withdrawal.
                                if (accDetail.LoanType == LoanType.Revolving)
                                {

                                    var transferCashWithdr = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"), TransferResources.transfer_cash_withdrawal_detail, 16, 16);
                                    actions.Add(transferCashWithdr);

                                    var tapGestureRecognizerOf = new TapGestureRecognizer();
                                    tapGestureRecognizerOf.Tapped += TransferCashwithdrawal_Clicked;
                                    transferCashWithdr.GestureRecognizers.Add(tapGestureRecognizerOf);

                                }

                                if (accDetail.AccType == AccountType.iFinLoan)
                                {
                                    FilterTitle.Text = OverviewResources.detail_label_ifin_statement;

                                    FilterButton.IsVisible = false;
                                }
                            }


                            // The bar is replaced only when the rebuild produced buttons. If the
                            // refresh leaves a loan type with no actions, the old bar stays in
                            // place.
                            if (actions.Count > 0)
                            {
                                // Clearing first means the refreshed bar replaces the one
                                // Initialize added instead of sitting on top of it.
                                this.QuickActionBarLayout.Children.Clear();
                                this.QuickActionBarLayout.Children.Add(new QuickActionBar(actions), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                            }
                        }
                        catch (Exception) { }
                    });
                }
                // This runs on the background task right after the UI work has been posted, so a
                // new refresh can start before that posted work has run.
                updating = false;

            });
        }

        /// <summary>
        /// The entry point each time the view becomes selected. Every step after Initialize runs on
        /// every selection, not only the first.
        /// </summary>
        public void OnSelected()
        {
            Initialize();

            if (!_historyLoaded)
            {
                // LoadStatement runs on a pool thread, and only while _historyLoaded is false, so
                // reselecting the view does not reload history that has already loaded.
                Task.Run(LoadStatement);
            }
            
            // Clearing this flag makes the next fetch failure silent. UpdateAccInfo reads it later
            // on its background task.
            _onselectedInitial = false;

            // In "sim" mode the account is never refreshed from the server, and the headers keep
            // the Account they already have.
            if (PrinoMex.Current.Mode != "sim")
            {
                UpdateAccInfo();
            }

            if (Account.AccType == AccountType.MutualFund)
            {
                // Every selection of a mutual fund account reports a page view under these two
                // fixed names, even when the view was already set up.
                PrinoMex.Current.PostPageView("MutualFundAccountLanding", "MutualFundDetailFlow");
            }

        }

        /// <summary>
        /// Opens the vehicle detail page for a tapped BELNERIO statement row. The handler must only
        /// be attached to BELNERIOStatementRow senders, because the cast throws for any other type.
        /// </summary>
        private async void BELNERIORow_Clicked(object sender, EventArgs e)
        {
            if (!_isRowClicked)
            {
                // Once set, further row taps are ignored until the next Initialize call. Without
                // this, quick repeated taps would push several detail pages.
                _isRowClicked = true;
                BELNERIOStatementRow row = (BELNERIOStatementRow)sender;
                // The page receives the account number and the tapped row's AutoLoan, and is
                // pushed from this view without the tab bar.
                await NavigationUtils.PushPageWithoutTabBar(this, new VehicleDetailPage(Account.AccNo, row.AutoLoan));
            }
        }
    }
}
