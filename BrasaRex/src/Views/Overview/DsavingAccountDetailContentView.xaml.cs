/*
 * Builds and runs the detail view for one deposit-style account inside an account carousel: a
 * header over a parallax background, a grid of quick-action buttons four cells wide, and a paged
 * transaction list grouped by month. The hosting carousel calls OnSelected. That call rebuilds the
 * quick actions through Initialize, starts LoadStatement on a worker thread while no history is
 * loaded, and, outside "sim" mode, refreshes the account through UpdateAccInfo, which may swap in
 * loan-specific buttons. Network calls run off the UI thread, and their layout changes are posted
 * back through Device.BeginInvokeOnMainThread. Scroll events drive the sticky header, the header
 * fade and the fetch of the next statement page. The date filter resets paging through
 * ClearStatement before it reloads. Tap handlers push transfer, bill, top-up, statement and debit
 * card pages, several of them behind a circuit breaker check first.
 */
using BrasaRex.Assets.Styles;
using BrasaRex.DTO;
using BrasaRex.DTO.CircuitBreaker;
using BrasaRex.DTO.MutualFunds;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.DTO.RequestStatement;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.BELNERIO;
using BrasaRex.Views.Common;
using BrasaRex.Views.CreditCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DebitCard;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.QUAVARIA;
using BrasaRex.Views.Loan;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.OpenAccOnline;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using BrasaRex.Views.OpenAccOnline.DebitcardDetail;
using BrasaRex.Views.Statement;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.Views.BELNERIO.VehicleDetailPostLoginPage;
using BrasaRex.Views.BELNERIO;
using BrasaRex.Views.Transfer.CashWithDrawal;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Transfer.BillPaymentTransferPageCallback;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DsavingAccountDetailContentView : ContentView
    {
        /// <summary>
        /// The account on display, passed to nearly every page the tap handlers open; UpdateAccInfo
        /// replaces it with a clone of the fetched entity when the refresh succeeds.
        /// </summary>
        public AccountEntity Account { get; set; }
        /// <summary>
        /// Source account for TransferLoanButton_Clicked, which pays into this account from it;
        /// that handler returns without doing anything when this is null.
        /// </summary>
        public AccountEntity MainAccount { get; set; }
        public AccountEntity DsavingCardEntity { get; set; }
        private decimal? SumMarketValue { get; set; }
        private decimal? SumRealizePL { get; set; }

        public ResultEntity SuitExpire = new ResultEntity();
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();

        /// <summary>
        /// Callback for a ResultAppFromPage. Submit leaves the result page and goes to the
        /// overview. OnLoadPage fills in two completed-flow step views from the user name, the
        /// ticket number and the transaction result.
        /// </summary>
        public class ResultCreditCardPageCallback : ResultAppFromCallback
        {
            /// <summary>
            /// Set only by the constructors; the parameterless one passes 0.
            /// </summary>
            int State;
            public ResultCreditCardPageCallback() : this(0) { }
            public ResultCreditCardPageCallback(int state)
            {
                State = state;
            }
            public void OnSubmitClick(ResultAppFromPage page)
            {
                // The result page is removed from the navigation stack first, so the overview
                // navigation that follows starts without it underneath.
                page.Navigation.RemovePage(page);
                NavigationUtils.GoToOverviewPage();
            }
            public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
            {
                // The page is flagged as saved before any of the custom controls are touched.
                page.Saved = true;
                SyrorelFlowComplated step3 = null;
                Grid username = null;
                SyrorelFlowComplated step4 = null;
                Grid username2 = null;
                AbsoluteLayout absoluteUserStep1 = null;
                // The custom controls arrive as a List<object> in a fixed order: step view, its
                // user grid, second step view, its user grid, then an AbsoluteLayout at index 4.
                // They are read by position whenever the list is non-empty.
                if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
                {
                    List<object> customControl2 = customControl as List<object>;
                    step3 = customControl2[0] as SyrorelFlowComplated;
                    username = customControl2[1] as Grid;
                    step4 = customControl2[2] as SyrorelFlowComplated;
                    username2 = customControl2[3] as Grid;
                    absoluteUserStep1 = customControl2[4] as AbsoluteLayout;

                }
                // A blank or whitespace user name turns the app-form mode off on both steps and
                // shows both user grids. A real name turns the mode on, hides the grids and writes
                // the name into both steps.
                if (string.IsNullOrWhiteSpace(userName))
                {
                    step3.IsFlowAppform = false;
                    step4.IsFlowAppform = false;
                    username.IsVisible = true;
                    username2.IsVisible = true;
                }
                else
                {
                    step3.IsFlowAppform = true;
                    step4.IsFlowAppform = true;
                    username.IsVisible = false;
                    username2.IsVisible = false;
                    step3.UsernameAppform = userName;
                    step4.UsernameAppform = userName;

                }
                // A ticket number is copied into both steps. Without one, both user grids and the
                // first-step layout are hidden, overriding the branch above: userName "" with
                // ticketNo null first shows the grids, then ends with them hidden.
                if (!string.IsNullOrWhiteSpace(ticketNo))
                {
                    step3.TicketAppform = ticketNo;
                    step4.TicketAppform = ticketNo;

                }
                else
                {
                    username.IsVisible = false;
                    username2.IsVisible = false;
                    absoluteUserStep1.IsVisible = false;
                }


                // The result is read as a TransactionEntity, and its error message, if any, is
                // shown on both step views.
                var errorEntity = result as TransactionEntity;

                if (errorEntity.IsError())
                {
                    step3.MessageDetail = errorEntity.ErrorMessage;
                    step4.MessageDetail = errorEntity.ErrorMessage;
                }

            }
        }

        /// <summary>
        /// Owning carousel; PayBillCreditCardButton_Clicked searches its Accounts list for a
        /// deposit account to pay from.
        /// </summary>
        private AccountDetailCarouselView _carouselView;
        /// <summary>
        /// Set to true at the end of Initialize, after the quick-action bar has been filled.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// OnSelected resets this to false. The first failed refresh in UpdateAccInfo after that
        /// only flips it to true without a dialog, and later failures show an error dialog unless
        /// the code is "70".
        /// </summary>
        private bool _onselectedInitial;

        /// <summary>
        /// Zero-based index of the next statement page to request; LoadStatement increments it
        /// after each successful page, and ClearStatement resets it to 0.
        /// </summary>
        private int _pageIndex;
        /// <summary>
        /// Rows per statement page. Also used to decide whether more pages exist and to size the
        /// prefetch margin in MainScrollView_Scrolled.
        /// </summary>
        private int _pageSize = 20;
        /// <summary>
        /// Becomes false when a page returns fewer than _pageSize rows, which stops the scroll
        /// handler from requesting more.
        /// </summary>
        private bool _hasMorePage = true;
        private bool _DSavingApplyLoading;
        private bool _isSecuritiesLoaded;
        private bool _isBelnerioLoaded;
        /// <summary>
        /// Scroll offset at which the sticky header appears and the main header's top part has
        /// faded to zero opacity.
        /// </summary>
        private double stickyHeaderScrollY = 93;        
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// 0 or 1 flag, swapped atomically in RequestStatementButton_Clicked, so only one
        /// request-statement push runs at a time.
        /// </summary>
        private int usingRequestStatementButton = 0;


        /// <summary>
        /// Date range passed to ListStatement; the constructor sets the last six months and
        /// Filter_Submitted replaces it.
        /// </summary>
        private DateFilterModel DateFilter;
        /// <summary>
        /// True once a statement page has loaded. OnSelected loads only while it is false, and
        /// infinite scroll loads only while it is true.
        /// </summary>
        bool _historyLoaded = false;
        bool _loadMF = false;
        /// <summary>
        /// Keeps LoadStatement from running twice at once; it is set on entry and cleared when that
        /// call's work finishes on the main thread.
        /// </summary>
        bool _statementLoading = false;
        /// <summary>
        /// Year times 100 plus month of the last row added, so a month group header is inserted
        /// only when the month changes, even across page boundaries.
        /// </summary>
        int _lastYYYYMM = 0;
        /// <summary>
        /// Blocks a second push from a BELNERIO or securities row tap until Initialize clears it
        /// again on the next selection.
        /// </summary>
        bool _isRowClicked = false;
        private Label _noData;

        /// <summary>
        /// Stores the carousel and accounts, then sets the default filter: Months 6, StartDate six
        /// months before now, EndDate now. Months 6 matches a case in Filter_Submitted's switch.
        /// </summary>
        public DsavingAccountDetailContentView(AccountDetailCarouselView carouselView, AccountEntity account, AccountEntity mainAccount = null, AccountEntity dsavingCardEntity = null)
        {
            _carouselView = carouselView;
            Account = account;
            MainAccount = mainAccount;
            DsavingCardEntity = dsavingCardEntity;
            var now = DateTime.Now;
            var month = 6;
            DateFilter = new DateFilterModel
            {
                Months = month,
                StartDate = now.AddMonths(-month),
                EndDate = now
            }; ;
            // Must run before the Android block below, because that block uses the XAML-named
            // elements it creates.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // On Android the background, the main header and the sticky header get explicit
            // absolute layout bounds, the background and sticky header starting 20 units above the
            // top.
            if (Device.RuntimePlatform == "Android")
            {
                AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 220));
                AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 156));                
                AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
            }
        }

        bool backgroundImagePrepared = false;
        /// <summary>
        /// Runs once per view instance; the flag stops repeat loads when OnSelected calls
        /// Initialize again. The image for a true argument goes to both Default image views and the
        /// image for false goes to the other two, so the main and sticky backgrounds match.
        /// </summary>
        public void PrepareBackgroundImage()
        {
            if (backgroundImagePrepared)
            {
                return;
            }

            backgroundImagePrepared = true;

            BackgroundDefaultImageView.Source = AccountUtils.GetBackgroundAccountImage(Account, true);
            BackgroundImageView.Source = AccountUtils.GetBackgroundAccountImage(Account, false);

            StickyBackgroundDefaultImage.Source = AccountUtils.GetBackgroundAccountImage(Account, true);
            StickyBackgroundImage.Source = AccountUtils.GetBackgroundAccountImage(Account, false);
        }

        /// <summary>
        /// Rebuilds the quick-action bar on each selection. Being async void, it returns to
        /// OnSelected at the debit card await, so the statement load and the account refresh start
        /// while it is still pending. A spinner holds the next free cell until the debit card
        /// button is known.
        /// </summary>
        private async void Initialize()
        {
            var loadingCardIndicator = new ActivityIndicator
            {
                Margin = new Thickness(0, 20),
                IsRunning = true,
                Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
            };

            // Clearing avoids duplicate buttons when the view is selected again; resetting
            // _isRowClicked lets the BELNERIO and securities rows push a page again after the user
            // returns.
            QuickActionBarLayout.Children.Clear();
            _isRowClicked = false;
            
            PrepareBackgroundImage();

            
            // Cells fill in order. position % 4 is passed as the grid's left (column) index and
            // position / 4 as its top (row) index, so position 5 lands in column 1 of the second
            // row.
            var position = 0;

            List<DsavingAccountdetailButton> quickActionButtons = new List<DsavingAccountdetailButton>();
            List<DsavingAccountdetailButton> quickActionButtonsDcard = new List<DsavingAccountdetailButton>();
            // Only saving, e-saving, current and DSaving accounts get transfer, pay bill, top-up
            // and request statement plus one debit card button; for any other type the bar is left
            // empty here.
            if (Account.AccType == AccountType.Saving || Account.AccType == AccountType.eSaving || Account.AccType == AccountType.Current || Account.AccType == AccountType.DSaving)
            {
                var transferButton = new DsavingAccountdetailButton("BrasaRex.Images.OpenAccOnline.AccountDetail.tranfer@2x.png", OverviewResources.detail_quick_transfer,16);
                quickActionButtons.Add(transferButton);
                var payBillButton = new DsavingAccountdetailButton("BrasaRex.Images.OpenAccOnline.AccountDetail.paybill@2x.png", OverviewResources.detail_quick_paybill,16);
                quickActionButtons.Add(payBillButton);
                var topUpButton = new DsavingAccountdetailButton("BrasaRex.Images.OpenAccOnline.AccountDetail.topup@2x.png", OverviewResources.detail_quick_topup,16);
                quickActionButtons.Add(topUpButton);
                var statementButton = new DsavingAccountdetailButton("BrasaRex.Images.OpenAccOnline.AccountDetail.statement@2x.png", StatementResources.request_statement_button,16);
                quickActionButtons.Add(statementButton);

                var tapTransferButton = new TapGestureRecognizer();
                tapTransferButton.Tapped += TransferButton_Clicked;
                transferButton.GestureRecognizers.Add(tapTransferButton);

                var tapPayBillButton = new TapGestureRecognizer();
                tapPayBillButton.Tapped += PayBillButton_Clicked;
                payBillButton.GestureRecognizers.Add(tapPayBillButton);

                var tapTopUpButton = new TapGestureRecognizer();
                tapTopUpButton.Tapped += TopupButton_Clicked;
                topUpButton.GestureRecognizers.Add(tapTopUpButton);

                var tapStatementButton = new TapGestureRecognizer();
                tapStatementButton.Tapped += RequestStatementButton_Clicked;
                statementButton.GestureRecognizers.Add(tapStatementButton);

                if (quickActionButtons.Count > 0)
                {
                    foreach (var obj in quickActionButtons)
                    {
                        var row = position % 4;
                        var column = position / 4;

                        QuickActionBarLayout.Children.Add(obj, row, column);
                        position++;
                    }
                }
                else
                {
                    QuickActionBarLayout.IsVisible = false;
                }


                // The spinner takes the cell after the four buttons: position 4 gives column 0 of
                // the second row.
                QuickActionBarLayout.Children.Add(loadingCardIndicator, position % 4, position / 4);

                // A successful check whose Result is true adds the apply-card button, and false
                // adds the manage-card button. A failed check adds a manage button whose tap only
                // shows a load-failure alert.
                var debitCardResult = await PrinoMex.Current.Connection.CheckHaveDebitCard();
                if (!debitCardResult.IsError())
                {
                    if (debitCardResult.Result)
                    {
                        var applyDebitcardButton = new DsavingAccountdetailButton("BrasaRex.Images.OpenAccOnline.AccountDetail.registerCredit@2x.png", JHWResources.applycardlabel, 16);
                        quickActionButtonsDcard.Add(applyDebitcardButton);
                        var tapApplyDebitcardButton = new TapGestureRecognizer();
                        tapApplyDebitcardButton.Tapped += ApplyDebitcardAction_Tapped;
                        applyDebitcardButton.GestureRecognizers.Add(tapApplyDebitcardButton);

                    }
                    else
                    {
                        var manageDebitcardButton = new DsavingAccountdetailButton("BrasaRex.Images.OpenAccOnline.AccountDetail.debit@2x.png", JHWResources.manage_debitcard, 16);
                        quickActionButtonsDcard.Add(manageDebitcardButton);
                        var tapApplyDebitcardButton = new TapGestureRecognizer();
                        tapApplyDebitcardButton.Tapped += ManageDebitcardAction_Tapped;
                        manageDebitcardButton.GestureRecognizers.Add(tapApplyDebitcardButton);
                    }
                }
                else
                {
                    var manageDebitcardButton = new DsavingAccountdetailButton("BrasaRex.Images.OpenAccOnline.AccountDetail.debit@2x.png", JHWResources.manage_debitcard, 16);
                    quickActionButtonsDcard.Add(manageDebitcardButton);
                    var tapApplyDebitcardButton = new TapGestureRecognizer();
                    tapApplyDebitcardButton.Tapped += ManageDebitcardErrorAction_Tapped;
                    manageDebitcardButton.GestureRecognizers.Add(tapApplyDebitcardButton);
                }





                // For these account types the list is titled as recent transactions and the filter
                // button is hidden, so the date filter cannot be opened from this view.
                FilterTitle.Text = OverviewResources.detail_label_recent_transaction;
                FilterButton.IsVisible = false;


            }

            // The debit card button continues from the same position, landing in the cell the
            // spinner held (position 4 after the four buttons).
            if (quickActionButtonsDcard.Count > 0)
            {
                foreach (var obj in quickActionButtonsDcard)
                {
                    var row = position % 4;
                    var column = position / 4;

                    QuickActionBarLayout.Children.Add(obj, row, column);
                    position++;
                }
            }







            // The spinner is removed only after the debit card button is placed, so that cell is
            // never empty while the check runs.
            QuickActionBarLayout.Children.Remove(loadingCardIndicator);


            // The sticky header starts with its top part hidden.
            StickyAccountDetailHeader.SetTopVisible(false);            

            _initialized = true;
        }

        bool updating = false;
        /// <summary>
        /// Refreshes the account on a worker thread, with the updating flag dropping calls made
        /// while one is running. On success it updates both headers, and for loan account types it
        /// replaces the quick-action bar with loan buttons.
        /// </summary>
        private void UpdateAccInfo()
        {
            if (updating) { return; }
            updating = true;

            Task.Run(async () =>
            {
                
                AccountEntity accDetail = await PrinoMex.Current.Connection.GetAccInfoByAccNo(Account.AccNo);
                // Account is replaced only when the call succeeds, so later taps keep the last
                // good entity.
                if (!accDetail.IsError())
                {
                    Account = ExtentionStaticClass.Clone(accDetail);
                }
				// Failure path: the first failure after OnSelected is silent, later failures show
				// an error dialog unless the code is "70", and the displayed Account stays as it
				// was.
				if (accDetail.IsError())
                {
                    if (!_onselectedInitial)
                    {
                        _onselectedInitial = true;
                    }
                    else if (accDetail.ErrorCode != "70")
                    {
                        Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), accDetail));
                    }
                }
                else
                {
                    // Header and button updates happen on the main thread, each in its own try
                    // block, so a failure setting the header does not stop the button rebuild.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            accDetail.AccNickName = accDetail.AccNickName;
                            this.AccountDetailHeader.Account = accDetail;
                            StickyAccountDetailHeader.Account = accDetail;
                        }

                        catch (Exception e)
                        {
                        }

                        try
                        {
                            var quickActionButtons = new List<QuickActionButton>();

                            // Personal, home and SmileCashLine2 loans get a payment button that
                            // pays from MainAccount. A cash withdrawal button is added only when
                            // CRLoanWithDrawEnabled is on and the loan is revolving and not a home
                            // loan.
                            if (accDetail.AccType == AccountType.PersonalLoan || accDetail.AccType == AccountType.HomeLoan || accDetail.AccType == AccountType.SmileCashLine2)
                            {
                                var paymentButton = new QuickActionButton(
                                ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"),
                                OverviewResources.detail_quick_payment, 16, 16);

                                quickActionButtons.Add(paymentButton);
                                var tapPaymentButton = new TapGestureRecognizer();
                                tapPaymentButton.Tapped += TransferLoanButton_Clicked;
                                paymentButton.GestureRecognizers.Add(tapPaymentButton);

                                if (PrinoMex.CRLoanWithDrawEnabled && (accDetail.LoanType == LoanType.Revolving && accDetail.AccType != AccountType.HomeLoan))
                                {
                                    var cashWithdrawalButton = new QuickActionButton(
                                        ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"),
                                        TransferResources.transfer_cash_withdrawal_detail,16,16); 
                                    quickActionButtons.Add(cashWithdrawalButton);
                                    var tapCashWithdrawalButton = new TapGestureRecognizer();
                                    tapCashWithdrawalButton.Tapped += TransferCashwithdrawal_Clicked;
                                    cashWithdrawalButton.GestureRecognizers.Add(tapCashWithdrawalButton);
                                }
                            }
                            else if (accDetail.AccType == AccountType.iFinLoan || accDetail.AccType == AccountType.KPCLoan)
                            {
                                var paymentButton = new QuickActionButton(
                                ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"),
                                OverviewResources.detail_quick_payment, 16, 16);
                                quickActionButtons.Add(paymentButton);
                                var tapPaymentButton = new TapGestureRecognizer();
                                tapPaymentButton.Tapped += IFinPaymentButton_Clicked;
                                paymentButton.GestureRecognizers.Add(tapPaymentButton);

                                if (accDetail.AccType == AccountType.iFinLoan)
                                {
                                    var statementButton = new QuickActionButton(
                                    ImageSource.FromResource("BrasaRex.Images.Overview.quick_todayInput.png"),
                                    OverviewResources.detail_quick_statement, 16, 16);
                                    quickActionButtons.Add(statementButton);
                                    var tapStatementButton = new TapGestureRecognizer();
                                    tapStatementButton.Tapped += IFinStatementButton_Clicked;
                                    statementButton.GestureRecognizers.Add(tapStatementButton);
                                }

                                if (accDetail.LoanType == LoanType.Revolving)
                                {
                                    var cashWithdrawalButton = new QuickActionButton(
                                    ImageSource.FromResource("BrasaRex.Images.Transfer.cashwithdrawal.png"),
                                    TransferResources.transfer_cash_withdrawal_detail, 16, 16); 
                                    quickActionButtons.Add(cashWithdrawalButton);
                                    var tapCashWithdrawalButton = new TapGestureRecognizer();
                                    tapCashWithdrawalButton.Tapped += TransferCashwithdrawal_Clicked;
                                    cashWithdrawalButton.GestureRecognizers.Add(tapCashWithdrawalButton);
                                }

                                if (accDetail.AccType == AccountType.iFinLoan)
                                {
                                    FilterTitle.Text = OverviewResources.detail_label_ifin_statement;
                                    FilterButton.IsVisible = false;
                                }
                            }

                            // The bar is cleared and refilled only when a loan branch produced
                            // buttons; for deposit types the list stays empty and the bar built by
                            // Initialize remains.
                            if (quickActionButtons.Count > 0)
                            {
                                QuickActionBarLayout.Children.Clear();
                                var position = 0;
                                foreach (var x in quickActionButtons)
                                {
                                    var row = position % 4;
                                    var column = position / 4;

                                    // Each button is placed in its own grid cell.
                                    QuickActionBarLayout.Children.Add(x, row, column);
                                    position++;
                                }
                            }
                        }
                        catch (Exception e)
                        {

                        }
                    });
                }

                // Reset on the worker thread once the UI work has been queued, not after it has
                // run on the main thread.
                updating = false;
            });
        }

        /// <summary>
        /// Entry point when the carousel shows this view.
        /// </summary>
        public void OnSelected()
        {
            Initialize();
            if (!_historyLoaded)
            {
                // The first page loads only while no history exists, so returning to an already
                // loaded view keeps its rows and paging position.
                Task.Run(LoadStatement);
            }
           
            // Reset before the refresh so that the refresh's first failure stays silent.
            this._onselectedInitial = false;
            // Mode "sim" skips the server refresh, and the Account passed to the constructor stays
            // on display.
            if (PrinoMex.Current.Mode != "sim")
            {
                UpdateAccInfo();
            }
            //GA.Stats
            if (Account.AccType == AccountType.MutualFund)
                PrinoMex.Current.PostPageView("MutualFundAccountLanding", "MutualFundDetailFlow");
        }

        /// <summary>
        /// Fetches one page of statement rows for DateFilter at _pageIndex with _pageSize rows, for
        /// saving, e-saving, current, fixed, e-wallet and DSaving accounts only. The rows are
        /// appended to MainStackLayout under month headers, with a shared tap handler that keeps at
        /// most one row expanded.
        /// </summary>
        private async Task LoadStatement()
        {
            // Returns at once while a load is in flight. Each path below clears the flag, the
            // fetch paths doing so only inside their main-thread callbacks.
            if (_statementLoading) { return; }
            _statementLoading = true;
            if (Account.AccType == AccountType.Saving
                || Account.AccType == AccountType.eSaving
                || Account.AccType == AccountType.Current
                || Account.AccType == AccountType.Fixed
                || Account.AccType == AccountType.EWallet
                || Account.AccType == AccountType.DSaving)
            {
                var loading = new ActivityIndicator
                {
                    Margin = new Thickness(0, 20),
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["SunflowerYellowColor"]

                };

                // A spinner sits at the bottom of the list while the request runs and is removed
                // as soon as the response arrives, before the result is examined.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainStackLayout.Children.Add(loading);
                });

                var list = await PrinoMex.Current.Connection.ListStatement(Account.AccNo, 0, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, _pageSize);
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainStackLayout.Children.Remove(loading);
                });

                if (list.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Error code "71" is shown as a "no data" label instead of a dialog. On
                        // either error, _pageIndex and _historyLoaded stay unchanged, so the next
                        // selection tries the same page again.
                        if (list.ErrorCode == "71")
                        {
                            Label noData = new Label
                            {
                                HeightRequest = 30,
                                Margin = new Thickness(0, 15, 0, 15),
                                Text = OverviewResources.detail_no_data,
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center
                            };
                            noData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                            MainStackLayout.Children.Add(noData);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), list);
                        }

                        _statementLoading = false;
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // One recognizer is shared by every row on this page. Tapping an expanded
                        // row collapses it; tapping another row collapses the first expanded row
                        // found, then expands the tapped one.
                        var onRowClicked = new TapGestureRecognizer();
                        onRowClicked.Tapped += (object sender, EventArgs e) =>
                        {
                            if (sender is AccountStatementRow row)
                            {
                                if (row.IsExpanded)
                                {
                                    row.Collapse();
                                }
                                else
                                {
                                    foreach (var child in MainStackLayout.Children)
                                    {
                                        if (child is AccountStatementRow otherRow && otherRow.IsExpanded)
                                        {
                                            otherRow.Collapse();
                                            break;
                                        }
                                    }

                                    // Expand gets the scroll view when the tapped row's bottom
                                    // plus one more row height reaches the visible bottom. With
                                    // ScrollY 400 and Height 600 the visible bottom is 1000, so a
                                    // row at Y 920 with height 50 gives 1020 and takes that
                                    // overload.
                                    if (row.Bounds.Y + row.Bounds.Height * 2 >= MainScrollView.ScrollY + MainScrollView.Height)
                                    {
                                        row.Expand(MainScrollView);
                                    }
                                    else
                                    {
                                        row.Expand();
                                    }
                                }
                            }
                        };

                        if (list.Statement != null)
                        {
                            // An empty result shows "no data" only on the first page; an empty
                            // later page adds nothing.
                            if (list.Statement.Count == 0)
                            {
                                if (_pageIndex == 0)
                                {
                                    Label noData = new Label
                                    {
                                        HeightRequest = 30,
                                        Margin = new Thickness(0, 15, 0, 15),
                                        Text = OverviewResources.detail_no_data,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center
                                    };
                                    noData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                                    MainStackLayout.Children.Add(noData);
                                }
                            }
                            else
                            {
                                foreach (var data in list.Statement)
                                {
                                    // Year times 100 plus month gives one integer per calendar
                                    // month, so any two rows from the same month compare equal and
                                    // the header is written once.
                                    var yyyymm = data.TranDateTime.Year * 100 + data.TranDateTime.Month;
                                    if (_lastYYYYMM != yyyymm)
                                    {
                                        MainStackLayout.Children.Add(
                                            new AccountStatementGroupHeader(data.TranDateTime));
                                        _lastYYYYMM = yyyymm;
                                    }

                                    var row = new AccountStatementRow(data, Account);
                                    row.GestureRecognizers.Add(onRowClicked);
                                    MainStackLayout.Children.Add(row);
                                }
                            }

                            // A full page of 20 keeps paging on, while 19 or fewer stops it. When
                            // Statement is null the flag is left as it was.
                            _hasMorePage = list.Statement.Count >= _pageSize;
                        }

                        // The page index advances and history counts as loaded even when Statement
                        // is null or empty.
                        _pageIndex += 1;
                        _historyLoaded = true;
                        _statementLoading = false;
                    });
                }
            }
            else
            {
                // Other account types only release the guard; _historyLoaded stays false and
                // nothing is shown.
                _statementLoading = false;
            }
        }

        /// <summary>
        /// Opens the vehicle detail page for the tapped row's auto loan; _isRowClicked blocks a
        /// second push until Initialize clears the flag.
        /// </summary>
        async void BELNERIORow_Clicked(System.Object sender, System.EventArgs e)
        {
            if (!_isRowClicked)
            {
                _isRowClicked = true;
                BELNERIOStatementRow row = (BELNERIOStatementRow) sender;
                await NavigationUtils.PushPageWithoutTabBar(this, new VehicleDetailPage(Account.AccNo, row.AutoLoan));
            }
        }

        /// <summary>
        /// Opens the securities graph page for the tapped row, with the same one-push guard as the
        /// BELNERIO rows.
        /// </summary>
        async void SecurityRow_Clicked(System.Object sender, System.EventArgs e)
        {
            if (!_isRowClicked)
            {
                _isRowClicked = true;
                SecuritiesStatementRow row = (SecuritiesStatementRow)sender;
                await NavigationUtils.PushPageWithoutTabBar(this, new SecuritiesGraphPage(row.MainAccountNo,row.AccountNo, row.AccountName, row.Security));
            }
        }

		/// <summary>
		/// Empties the statement area and resets paging so the next LoadStatement starts from page
		/// 0 with fresh month headers. It removes every Label in MainStackLayout, including the "no
		/// data" labels. Matches are collected first and removed afterwards, because removing while
		/// enumerating Children would change the collection under the loop.
		/// </summary>
		private void ClearStatement()
        {
            var elements = new List<View>();
            foreach (var child in MainStackLayout.Children)
            {
                if (child is AccountStatementRow || child is Label || child is AccountStatementGroupHeader || child is LoanAccountStatementRow || child is BELNERIOStatementRow || child is SecuritiesStatementRow)
                {
                    elements.Add(child);
                }
            }

            foreach (var child in elements)
            {
                MainStackLayout.Children.Remove(child);
            }

            _historyLoaded = false;
            _lastYYYYMM = 0;
            _pageIndex = 0;
            _hasMorePage = true;
        }

        /// <summary>
        /// Inside MainPage the account detail is removed through MainPage; anywhere else the
        /// current page is popped.
        /// </summary>
        public void BackButtonTapped(object sender, EventArgs e)
        {
            var parentPage = NavigationUtils.GetPage(this);
            if (parentPage is MainPage mainPage)
            {
                mainPage.RemoveAccountDetail();
            }
            else
            {
                NavigationUtils.PopPage(NavigationUtils.GetCurrentPage());
            }
        }

        /// <summary>
        /// Scrolls only when not already at the top; the returned task is not awaited.
        /// </summary>
        public void ScrollToTop(bool animate)
        {
            if (MainScrollView.ScrollY > 0)
            {
                MainScrollView.ScrollToAsync(0, 0, animate);
            }
        }

        /// <summary>
        /// Shows the sticky header past 93 units of scroll. The header top fades with opacity (93 -
        /// y) / 93, so y = 0 gives 1, y = 31 gives about 0.67, and y = 93 or more gives 0 after the
        /// clamp. Negative overscroll is not capped and gives values above 1.
        /// </summary>
        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            var scrollY = MainScrollView.ScrollY;

            var stickyHeaderVisible = scrollY > stickyHeaderScrollY;

            StickyHeader.IsVisible = stickyHeaderVisible;
            
            var headerOpacity = (stickyHeaderScrollY - scrollY) / stickyHeaderScrollY;
            if (headerOpacity < 0)
            {
                headerOpacity = 0;
            }
            AccountDetailHeader.SetTopOpacity(headerOpacity);
            
            // The background moves up with the content, and the clamp at 0 keeps overscroll from
            // pulling it down.
            var parallaxScrollY = -scrollY;
            
			if (parallaxScrollY > 0)
			{
				parallaxScrollY = 0;
			}
            

            BackgroundView.TranslationY = parallaxScrollY;

            // The margin is 80 * 20 / 2 = 800 units. With content height 3000 and viewport height
            // 700, the next page is requested once scrolling reaches 1500, but only after history
            // has loaded, with no load running and more pages left.
            var safeScrollHeight = 80 * _pageSize / 2;
            if ((MainScrollView.ContentSize.Height - MainScrollView.Height - safeScrollHeight) <= e.ScrollY && _historyLoaded && !_statementLoading && _hasMorePage)
            {
                Task.Run(LoadStatement);
            }

            // Negative scroll snaps back to the top without animation.
            if (scrollY < 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
            }
        }

        /// <summary>
        /// Offers own-account, other-account, favorites and PromptPay transfers. Cancel or
        /// dismissal matches no branch and does nothing. Each TransferPage starts at
        /// SelectToAccount with this account as the source, and OnFromAccountSelected is awaited
        /// before the push so the page has the source applied. PromptPay is gated by circuit
        /// breaker "3".
        /// </summary>
        public async void TransferButton_Clicked(object sender, EventArgs e)
        {
            String select = await NavigationUtils.GetPage(this).DisplayActionSheet(null, OverviewResources.detail_transfer_cancel, null,
                OverviewResources.detail_transfer_own_account,
                OverviewResources.detail_transfer_other_account,
                OverviewResources.detail_transfer_favorites
                ,OverviewResources.detail_transfer_promptpay
                );
            if (select == OverviewResources.detail_transfer_own_account)
            {
                var callback = new OwnAccountTransferPageCallback(true, false);
                var page = new TransferPage(
                                TransferResources.transfer_transfer_to_own_account,
                                OverviewResources.detail_title_account_detail,
                                Account,
                                null,
                                null,
                                callback,
                                TransferPage.TransferPageState.SelectToAccount,
                                TransferPage.TransferPageState.SelectToAccount,
                                null,
                                false,
                                null,
                                false,
                                false,
                                null,
                                false,
                                null,
                                null,
                                null
                            );
                // Set after construction and before the callback runs OnFromAccountSelected on the
                // page.
                page.ForceAllowChangeFromAccount = true;
                await callback.OnFromAccountSelected(page, Account);
                await NavigationUtils.PushPageWithoutTabBar(this,page);
            }
            else if(select == OverviewResources.detail_transfer_other_account)
            {
                var callback = new OtherAccountTransferPageCallback();
                var page = new TransferPage(
                                TransferResources.transfer_transfer_to_other_account,
                                OverviewResources.detail_title_account_detail,
                                Account,
                                null,
                                null,
                                callback,
                                TransferPage.TransferPageState.SelectToAccount,
                                TransferPage.TransferPageState.SelectToAccount,
                                null,
                                false,
                                null,
                                false,
                                false,
                                null,
                                false,
                                null,
                                null,
                                null
                            );
                page.ForceAllowChangeFromAccount = true;
                await callback.OnFromAccountSelected(page, Account);
                await NavigationUtils.PushPageWithoutTabBar(this,page);
            }
            else if (select == OverviewResources.detail_transfer_favorites)
            {
                // Favorites opens the list in transfer mode for this account instead of a
                // TransferPage.
                await NavigationUtils.PushPageWithoutTabBar(this, new FavoriteListPage(FavoriteFlow.Transfer, true, Account, false)); ;
            }
            else if (select == OverviewResources.detail_transfer_promptpay)
            {
                //Circuit breaker
                if(PrinoMex.Current.isCircuitBreaker("3",NavigationUtils.GetPage(this),true,"MENU"))
                {
                    var callback = new TransferPromptPay();
                    var page = new TransferPage(
                                TransferResources.transfer_promptpay,
                                TransferResources.transfer_title_promptpay,
                                Account,
                                null,
                                null,
                                callback,
                                TransferPage.TransferPageState.SelectToAccount,
                                TransferPage.TransferPageState.SelectToAccount,
                                null,
                                false,
                                null,
                                false,
                                false,
                                null,
                                false,
                                null,
                                null,
                                null
                            );
                    page.ForceAllowChangeFromAccount = true;
                    await callback.OnFromAccountSelected(page, Account);
                    await NavigationUtils.PushPageWithoutTabBar(this,page);
                }
            }
        }

        /// <summary>
        /// Opens bill payment from this account when circuit breaker "5" allows it; unlike the
        /// transfer flows, no OnFromAccountSelected call is made before the push.
        /// </summary>
        public async void PayBillButton_Clicked(object sender, EventArgs e)
        {
            //Circuit Breaker
            if (PrinoMex.Current.isCircuitBreaker("5", NavigationUtils.GetPage(this), true, "MENU"))
            {
                var page = new TransferPage(
                            TransferResources.transfer_pay_a_bill,
                            OverviewResources.detail_title_account_detail,
                            Account,
                            null,
                            null,
                            new BillPaymentTransferPageCallback(),
                            TransferPage.TransferPageState.SelectToAccount,
                            TransferPage.TransferPageState.SelectToAccount,
                            null,
                            false,
                            null,
                            false,
                            false,
                            null,
                            false,
                            null,
                            null,
                            null
                        );
                page.ForceAllowChangeFromAccount = true;
                await NavigationUtils.PushPageWithoutTabBar(this, page);
            }
        }

        /// <summary>
        /// Pays into this loan from MainAccount. Both accounts are fixed, so the page starts at
        /// EnterAmount. The circuit breaker runs before the null check, so its effects happen even
        /// when nothing is pushed.
        /// </summary>
        public async void TransferLoanButton_Clicked(object sender, EventArgs e)
        {
            //Circuit Breaker
            if (PrinoMex.Current.isCircuitBreaker("5", NavigationUtils.GetPage(this), true, "MENU"))
            {
                if (MainAccount == null)
                {
                    return;
                }

                var callback = new OwnAccountTransferPageCallback(false, true);
                var page = new TransferPage(
                                TransferResources.transfer_transfer_to_own_account,
                                OverviewResources.detail_title_account_detail,
                                MainAccount,
                                Account,
                                null,
                                callback,
                                TransferPage.TransferPageState.EnterAmount,
                                TransferPage.TransferPageState.EnterAmount,
                                null,
                                true,
                                null,
                                false,
                                false,
                                null,
                                false,
                                null,
                                null,
                                null
                            );
                page.ForceAllowChangeFromAccount = true;
                await NavigationUtils.PushPageWithoutTabBar(this, page);
            }
        }

        /// <summary>
        /// Cash withdrawal from this loan, with no circuit breaker check. FixedFromAccount is set
        /// on top of ForceAllowChangeFromAccount, and a dedicated header label is passed for the
        /// amount.
        /// </summary>
        public async void TransferCashwithdrawal_Clicked(object sender, EventArgs e)
        {
            var page = new TransferPage(
                            TransferResources.transfer_cash_withdrawal_detail_account,
                            MutualFundResources.MFBack,
                            Account,
                            null,
                            null,
                            new CashWithdrawalLoanPageCallback(),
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
                            null,
                            null
                        );
            page.ForceAllowChangeFromAccount = true;
            page.FixedFromAccount = true;
            await NavigationUtils.PushPageWithoutTabBar(this, page);
        }

        /// <summary>
        /// Runs the loan payment flow on the thread pool without awaiting it, so the handler
        /// returns immediately.
        /// </summary>
        public void IFinPaymentButton_Clicked(object sender, EventArgs e)
        {
            Task.Run(async () => await TransactionUtil.ExecutePopulatePaymentLoan(NavigationUtils.GetPage(this), Account));
        }

        public async void IFinStatementButton_Clicked(object sender, EventArgs e)
        {
            var page = new BrasaRex.Views.Loan.IFinLoanStatementPage(Account);
            await NavigationUtils.PushPageWithoutTabBar(this, page);
        }

        /// <summary>
        /// The same flow as pay bill, but the callback is switched to top-up mode, and circuit
        /// breaker "4" gates it.
        /// </summary>
        public async void TopupButton_Clicked(object sender, EventArgs e)
        {
            //circuit breaker
            if (PrinoMex.Current.isCircuitBreaker("4", NavigationUtils.GetPage(this), true, "MENU"))
            {
                var page = new TransferPage(
                            TransferResources.transfer_topup,
                            OverviewResources.detail_title_account_detail,
                            Account,
                            null,
                            null,
                            new BillPaymentTransferPageCallback
                            {
                                PaymentMode = PaymentModes.TopUp
                            },
                            TransferPage.TransferPageState.SelectToAccount,
                            TransferPage.TransferPageState.SelectToAccount,
                            null,
                            false,
                            null,
                            false,
                            false,
                            null,
                            false,
                            null,
                            null,
                            null
                        );
                page.ForceAllowChangeFromAccount = true;
                await NavigationUtils.PushPageWithoutTabBar(this, page);
            }
        }

        public async void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundSearchFund(Account.AccNo));
        }

        public async void TodayInputButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(this, new TodayInput());
        }

        /// <summary>
        /// Pushes through NavigationUtilsExtension instead of NavigationUtils, as the more-actions
        /// handler below also does.
        /// </summary>
        public async void LTFHistoryButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtilsExtension.PushPageWithoutTabBar(this, new LTF_RMFHistoryPage(Account));
        }

        //GetSubMenu
        public async void MFMoreActionButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtilsExtension.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.MoreActions_FromTxn, Account, null));
        }

        /// <summary>
        /// Ignored while a statement page is loading. The filter dialog opens modally without being
        /// awaited, and its Submitted event feeds Filter_Submitted.
        /// </summary>
        public void FilterButton_Clicked(object sender, EventArgs e)
        {
            if (!_statementLoading)
            {
                var page = new MutualFundStatementSelect();
                page.Submitted += Filter_Submitted;
                Navigation.PushModalAsync(page);
            }
        }

        /// <summary>
        /// Stores the chosen filter, writes a subtitle for 1, 3 or 6 months or else an explicit
        /// start-to-end range, then clears the list and reloads from page 0. ClearStatement has to
        /// run before LoadStatement because it resets _pageIndex and _lastYYYYMM.
        /// </summary>
        public void Filter_Submitted(object sender, DateFilterEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var filter = e.DateFilter;
                DateFilter = filter;
                switch (filter.Months)
                {
                    case 1:
                        FilterSubtitle.Text = OverviewResources.detail_showing + " " +
                                              OverviewResources.detail_last_one_month;
                        break;
                    case 3:
                        FilterSubtitle.Text = OverviewResources.detail_showing + " " +
                                              OverviewResources.detail_last_three_month;
                        break;
                    case 6:
                        FilterSubtitle.Text = OverviewResources.detail_showing + " " +
                                              OverviewResources.detail_last_six_month;
                        break;
                    default:
                        FilterSubtitle.Text = OverviewResources.detail_showing_between + " " +
                                              filter.StartDate.ToDateStringFormat() + " - " +
                                              filter.EndDate.ToDateStringFormat();
                        break;
                }

                FilterSubtitle.IsVisible = true;
                ClearStatement();
                Task.Run(LoadStatement);
            });
        }

        /// <summary>
        /// Opens credit card payment for this account behind circuit breaker "5". The pay-from
        /// account is the first primary deposit-type account in the carousel, else the first
        /// deposit-type account, and it stays null when there is no carousel or no such account.
        /// </summary>
        public async void PayBillCreditCardButton_Clicked(object sender, EventArgs e)
        {
            //circuit breaker
            if (PrinoMex.Current.isCircuitBreaker("5", NavigationUtils.GetPage(this), true, "MENU"))
            {
                AccountEntity pullAmountAccount = null;
                var loanAccount = Account;
                if (_carouselView != null)
                {
                    var list = _carouselView.Accounts;

                    if (list != null && list.Count > 0)
                    {
                        pullAmountAccount = list.Find(item => ((item.PrimaryAcc ?? false) == true) && (item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving || item.AccType == AccountType.Current || item.AccType == AccountType.DSaving));
                    }

                    if (pullAmountAccount == null)
                    {
                        pullAmountAccount = list.Find(item => (item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving || item.AccType == AccountType.Current || item.AccType == AccountType.DSaving));
                    }
                }

                var page = new PaymentSelectAmountPage(loanAccount, pullAmountAccount);
                await NavigationUtils.PushPageWithoutTabBar(this, page);
            }
        }

        /// <summary>
        /// Runs the billed statement flow when circuit breaker "15" allows it; any exception is
        /// caught and dropped without a message.
        /// </summary>
        public async void BilledStatementButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                //circuit breaker
                if (PrinoMex.Current.isCircuitBreaker("15", NavigationUtils.GetPage(this), true, "MENU"))
                {
                    await TransactionUtil.ExecuteBillStatement(NavigationUtils.GetPage(this), Account);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Offers point redemption and get-cash in an action sheet. Because the sheet must be shown
        /// on the main thread, the worker posts it there and waits on a TaskCompletionSource for
        /// the choice. Cancel or null does nothing. Redemption, gated by "18", gets a clone of the
        /// account; get-cash, gated by "17", gets the account number.
        /// </summary>
        public void MoreActionsCreditCardButton_Clicked(object sender, EventArgs e)
        {
            string[] modes =
            {
                OverviewResources.detail_action_point_redeem,
                OverviewResources.detail_action_get_cash,
            };

            Task.Run(async () =>
            {
                var tcsMode = new TaskCompletionSource<string>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    tcsMode.SetResult(await NavigationUtils.GetPage(this).DisplayActionSheet(null, StringResources.button_Cancel, null, modes));
                });

                // Result blocks this thread-pool thread, not the UI thread, until the posted
                // lambda sets the chosen text.
                var mode = tcsMode.Task.Result;
                if (mode != null && mode != StringResources.button_Cancel)
                {
                    if (mode == OverviewResources.detail_action_point_redeem)
                    {
                        //circuit breaker
                        if (PrinoMex.Current.isCircuitBreaker("18", NavigationUtils.GetPage(this), true, "MENU"))
                        {
                            await TransactionUtil.ExecuteRedeemPoint_GetCardPointByAccNo(NavigationUtils.GetPage(this), Account.Clone());
                        }
                    }
                    else if (mode == OverviewResources.detail_action_get_cash)
                    {
                        //circuit breaker
                        if (PrinoMex.Current.isCircuitBreaker("17", NavigationUtils.GetPage(this), true, "MENU"))
                        {
                            await TransactionUtil.ExecuteCheckBookBankAndConsent(NavigationUtils.GetPage(this), Account.AccNo);

                        }
                    }
                    else if (mode == OverviewResources.detail_action_epr)
                    {
                        await NavigationUtils.GetPage(this).DisplayAlert(null, "TO DO action EPR.", StringResources.button_ok);
                    }
                }
            });
        }

        /// <summary>
        /// Pushes RequestStatementPage once per burst of taps. Interlocked.Exchange returns the
        /// previous value, so only the tap that finds 0 proceeds; the others leave needResetButton
        /// false and never release the flag. The carousel page ignores input during the push.
        /// </summary>
        private async void RequestStatementButton_Clicked(object sender, EventArgs e)
        {
            bool needResetButton = false;
            bool needDelayResetButton = false;
            // When the parent is not an AccountDetailCarouselPage, a detached Page is used, so the
            // InputTransparent writes still have a target but affect nothing on screen.
            var carouselPage = this.Parent as AccountDetailCarouselPage ?? new Page();

            try
            {
                if (Interlocked.Exchange(ref usingRequestStatementButton, 1) == 0)
                {
                    needResetButton = true;
                    carouselPage.InputTransparent = true;
                    await NavigationUtils.PushPageWithoutTabBar(this, new RequestStatementPage(Account));
                    needDelayResetButton = true;
                }
            }
            catch (Exception ex)
            {
                needResetButton = true;
            }
            finally
            {
                // After a successful push, the flag is released and input restored one second
                // later, with input restored on the main thread. After an exception both happen at
                // once.
                if (needResetButton)
                {
                    if (needDelayResetButton)
                    {
                        Task.Run(async () =>
                        {
                            await Task.Delay(1000);
                            Interlocked.Exchange(ref usingRequestStatementButton, 0);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                carouselPage.InputTransparent = false;
                            });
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

        /// <summary>
        /// Shows a waiting sign on the current page and fetches the debit card circuit breakers
        /// when none are cached or the cached result is an error, storing them on PrinoMex.Current.
        /// When CheckCircuitBreakerDCard returns false, it opens ApplyDebitCardPage for this
        /// account, posting a page view first when JHWFlow is 3. The sign is removed afterwards in
        /// both cases.
        /// </summary>
        private async void ApplyDebitcardAction_Tapped(object sender, EventArgs e)
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
            {
                PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
            }
            if(!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, JHWDebitcardMenu.Apply_Card, currentPage))
            {
                if (PrinoMex.Current.JHWFlow == 3)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHDebitApplyCardbotton", "JHApplyDebit_NewCust");
                }
                await NavigationUtils.PushPageWithoutTabBar(currentPage, new ApplyDebitCardPage(Account.AccNo));
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        /// <summary>
        /// Wraps the push of the debit card detail page in a waiting sign on the current page,
        /// removing it once the push completes.
        /// </summary>
        private async void ManageDebitcardAction_Tapped(object sender, EventArgs e)
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            await NavigationUtils.PushPageWithoutTabBar(currentPage, new DCardDetailPage(true));
            FullWaitingSign.RemoveWaitingSign(currentPage);

        }

        /// <summary>
        /// Used when the debit card check failed; it only shows the load-failure alert on the
        /// application's main page.
        /// </summary>
        private async void ManageDebitcardErrorAction_Tapped(object sender, EventArgs e)
        {
            await Application.Current.MainPage.DisplayAlert("", JHWResources.error_message_load_account_fail, JHWResources.card_cancel_confirm);
        }

        /// <summary>
        /// Returns a new list ordered by SubAccNo; OrderBy leaves the input list untouched and
        /// keeps equal keys in their original order.
        /// </summary>
        private List<SecuritiesEntity> SortSecurity(List<SecuritiesEntity> rawList)
        {
            return rawList.OrderBy(x => x.SubAccNo).ToList();
        }
    }
}
