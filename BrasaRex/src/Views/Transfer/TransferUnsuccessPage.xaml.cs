/*
 * Shows the result screen for a failed transaction and decides where the user goes when they press
 * Done. Each constructor picks a localized title from the kind of transaction and takes the error
 * text from the entity it receives. It then builds the XAML UI and hides the navigation bar. The
 * constructors also set flags (_isRobo, _isInvestingSup, isUpdate, _isRemoveRSP, _isEpayAuthen,
 * GoToOverViewPage) and sometimes Transaction and _account. Done_Clicked reads these together with
 * the shared PrinoMex state to choose one navigation path.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Robo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferUnsuccessPage : ContentPage
    {

        /// <summary>
        /// Backing field for ResultTitle. The TransferMakeAPay case writes it directly, which skips
        /// the PropertyChanged notification that the property setter raises.
        /// </summary>
        private string resultTitle;
        public string ResultTitle
        {
            get => resultTitle;
            set
            {
                resultTitle = value;
                // Raises change notification so that a binding on the title refreshes when the
                // title is set after the page is built.
                OnPropertyChanged(nameof(ResultTitle));
            }
        }

        /// <summary>
        /// Has no change notification, so every constructor assigns it before InitializeComponent
        /// runs.
        /// </summary>
        public string ResultMessage { get; set; }

        /// <summary>
        /// Read only by Done_Clicked, in its last fallback branch, where true sends the user to the
        /// overview page instead of popping back.
        /// </summary>
        public bool GoToOverViewPage { get; set; }

        /// <summary>
        /// Set only by the robo/fund constructor, and only for a BuyFund under the MFAO route; the
        /// MFAO branch of Done_Clicked does nothing while this is null.
        /// </summary>
        public TransactionEntity Transaction { get; set; }

        public TransactionFundEntity _tran { get; set; }
        /// <summary>
        /// Its AccNo is read by the remove-RSP path of Done_Clicked; the robo/fund constructor
        /// fills it with a fresh entity carrying the MFAO account number.
        /// </summary>
        public AccountEntity _account { get; set; }

        /// <summary>
        /// Set only by the fund constructor; when true, and isUpdate is false, Done pops back one
        /// page.
        /// </summary>
        public bool _isRemoveRSP { get; set; }

        /// <summary>
        /// contructor quỹ
        /// </summary>
        public TransferUnsuccessPage(TransactionFundEntity tran, AccountEntity account, bool isRemoveRSP)
        {
            _tran = tran;
            _account = account;
            _isRemoveRSP = isRemoveRSP;
            // Only the three fund types get a title here; any other TransactionType leaves
            // ResultTitle null.
            switch (tran.TransactionType)
            {
                case TransactionType.SellFund:
                    this.ResultTitle = MutualFundResources.RedeemUnsuccessfulRemove;
                    break;
                case TransactionType.BuyFund:
                    this.ResultTitle = MutualFundResources.SubscribeUnsuccessfulRemove;
                    break;
                case TransactionType.SwitchFund:
                    this.ResultTitle = MutualFundResources.SwitchUnsuccessfulRemove;
                    break;
            }

            this.ResultMessage = tran.ErrorMessage;
            InitializeComponent();

            // Every constructor except the robo/fund one hides the search-fund link
            // unconditionally.
            this.LinkToSearchFund.IsVisible = false;

            // Hides the navigation bar for this page, so Done_Clicked decides where the user goes
            // next.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// A call with a single TransactionEntity argument binds to this overload rather than the
        /// one with an optional bool, because C# prefers a candidate whose optional parameters are
        /// not omitted.
        /// </summary>
        public TransferUnsuccessPage(TransactionEntity transaction)
        {
            this.GoToOverViewPage = false;

            // This switch covers PAPlusInsurance, LoanWithDraw and the COOP types, which the
            // overload with the bool does not. ApplySMSBanking, PaymentRequestRTP and
            // TransferMakeAPay are missing from it and fall to the generic transfer title.
            switch (transaction.TransactionType)
            {
                case TransactionType.BillPayment:
                case TransactionType.BillAlertPayment:
                    this.ResultTitle = TransferResources.result_payment_unsuccessful;
                    break;
                case TransactionType.MKP:
                case TransactionType.PAPlusInsurance:
                    this.ResultTitle = TransferResources.marketplace_result_payment_unsuccessful;
                    break;
                case TransactionType.MobileTopup:
                case TransactionType.TopupeWallet:
                case TransactionType.MobileTopupPackage:
                    this.ResultTitle = TransferResources.result_topup_unsuccessful;
                    break;
                case TransactionType.BillPaymentQUAVARIA:
                    this.ResultTitle = TransferResources.result_payment_quavaria_unsuccessful;
                    break;
                case TransactionType.ApplyAutoDebit:
                    this.ResultTitle = ApplyResources.apply_autopay_result_title_unsuccessful;
                    break;
                case TransactionType.SellFund:
                    this.ResultTitle = MutualFundResources.RedeemUnsuccessful;
                    break;
                case TransactionType.BuyFund:
                    this.ResultTitle = MutualFundResources.SubscribeUnsuccessful;
                    break;
                case TransactionType.SwitchFund:
                    this.ResultTitle = MutualFundResources.SwitchUnsuccessful;
                    break;

                case TransactionType.RequestCreditBureau:
                    this.ResultTitle = ApplyResources.apply_ncb_result_title_unsuccessful;
                    break;
                case TransactionType.LoanWithDraw:
                    // The account label is inserted into the placeholder of the shared
                    // "unsuccessful" format string, so no separate resource is needed for this
                    // type.
                    this.ResultTitle = string.Format(StringResources.Unsuccessful, TransferResources.transfer_cash_withdrawal_detail_account);
                    break;
                case TransactionType.ScanToTransfer:
                case TransactionType.ScanToEWallet:
                    this.ResultTitle = TransferResources.transfer_scantopay_result_unsuccess;
                    break;
                case TransactionType.ScanToPay:
                    this.ResultTitle = TransferResources.scantopay_tag30_Unsuccess;
                    break;
                case TransactionType.ApplyTravelInsurance:
                    this.ResultTitle = TransferResources.result_transfer_travel_unsuccess;
                    break;
                case TransactionType.BScanCPay:
                    this.ResultTitle = TransferResources.BScanC_result_unsuccess;
                    break;
                case TransactionType.COOPOrdinaryLoan:
                    this.ResultTitle = COOPResources.Coop_Loan_UnSuccessful;
                    break;
                case TransactionType.COOPEmergencyLoan:
                    this.ResultTitle = COOPResources.Coop_Loan_UnSuccessful;
                    break;
                case TransactionType.COOPLoanPayment:
                    this.ResultTitle = COOPResources.Coop_Loan_Payment_UnSuccessful;
                    break;
                case TransactionType.COOPOrdinaryLoanPayment:
                    this.ResultTitle = COOPResources.Coop_Loan_Payment_UnSuccessful;
                    break;
                case TransactionType.COOPWithdraw:
                    this.ResultTitle = COOPResources.Withdrawal_from_Coop_UnSuccessful;
                    break;
                case TransactionType.COOPDeposit:
                    this.ResultTitle = COOPResources.Deposit_to_Coop_UnSuccessful;
                    break;
                default:
                    this.ResultTitle = TransferResources.result_transfer_unsuccessful;
                    break;
            }
            // Overrides whatever title the switch chose; only this overload checks EDonation.
            if (transaction.EDonation == true)
            {
                this.ResultTitle = TransferResources.eDonation_UnSuccess;
            }
            this.ResultMessage = transaction.ErrorMessage;
            InitializeComponent();

            this.LinkToSearchFund.IsVisible = false;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// goToOverViewPage is kept so that Done can jump straight to the overview page instead of
        /// popping the navigation stack.
        /// </summary>
        public TransferUnsuccessPage(TransactionEntity transaction, bool goToOverViewPage = false)
        {
            this.GoToOverViewPage = goToOverViewPage;

            switch (transaction.TransactionType)
            {
                case TransactionType.BillPayment:
                case TransactionType.BillAlertPayment:
                    this.ResultTitle = TransferResources.result_payment_unsuccessful;
                    break;
                case TransactionType.MKP:
                    this.ResultTitle = TransferResources.marketplace_result_payment_unsuccessful;
                    break;
                case TransactionType.MobileTopup:
                case TransactionType.TopupeWallet:
                case TransactionType.MobileTopupPackage:
                    this.ResultTitle = TransferResources.result_topup_unsuccessful;
                    break;
                case TransactionType.BillPaymentQUAVARIA:
                    this.ResultTitle = TransferResources.result_payment_quavaria_unsuccessful;
                    break;
                case TransactionType.ApplyAutoDebit:
                    this.ResultTitle = ApplyResources.apply_autopay_result_title_unsuccessful;
                    break;
                case TransactionType.SellFund:
                    this.ResultTitle = MutualFundResources.RedeemUnsuccessful;
                    break;
                case TransactionType.BuyFund:
                    this.ResultTitle = MutualFundResources.SubscribeUnsuccessful;
                    break;
                case TransactionType.SwitchFund:
                    this.ResultTitle = MutualFundResources.SwitchUnsuccessful;
                    break;
                case TransactionType.ApplySMSBanking:
                    this.ResultTitle = ApplyResources.apply_sms_result_title_unsuccessful;
                    break;
                case TransactionType.RequestCreditBureau:
                    this.ResultTitle = ApplyResources.apply_ncb_result_title_unsuccessful;
                    break;
                case TransactionType.ScanToTransfer:
                case TransactionType.ScanToEWallet:
                    this.ResultTitle = TransferResources.transfer_scantopay_result_unsuccess;
                    break;
                case TransactionType.ScanToPay:
                    this.ResultTitle = TransferResources.scantopay_tag30_Unsuccess;
                    break;
                case TransactionType.PaymentRequestRTP:
                    this.ResultTitle = TransferResources.result_payment_unsuccessful;
                    break;
                case TransactionType.ApplyTravelInsurance:
                    this.ResultTitle = TransferResources.result_transfer_travel_unsuccess;
                    break;
                case TransactionType.TransferMakeAPay:
                    // Assigns the backing field, so no PropertyChanged is raised. Because
                    // InitializeComponent runs afterwards, the value is already present when the
                    // page is built.
                    resultTitle = MakeAPayResources.error_title;
                    break;
                case TransactionType.BScanCPay:
                    this.ResultTitle = TransferResources.BScanC_result_unsuccess;
                    break;
                default:
                    this.ResultTitle = TransferResources.result_transfer_unsuccessful;
                    break;
            }

            this.ResultMessage = transaction.ErrorMessage;
            InitializeComponent();

            this.LinkToSearchFund.IsVisible = false;

            NavigationPage.SetHasNavigationBar(this, false);
        }


        public TransferUnsuccessPage(RTPTransactionEntity transaction)
        {
            // Every RTPType, listed or not, ends with the same title, so the switch does not
            // change the result.
            switch (transaction.RTPType)
            {
                case RTPType.BillPayment:
                    this.ResultTitle = RTPResources.transaction_Request_UnSuccessful;
                    break;
                case RTPType.CreditTransfer:
                    this.ResultTitle = RTPResources.transaction_Request_UnSuccessful;
                    break;
                default:
                    this.ResultTitle = RTPResources.transaction_Request_UnSuccessful;
                    break;
            }

            this.ResultMessage = transaction.ErrorMessage;
            InitializeComponent();

            this.LinkToSearchFund.IsVisible = false;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        public TransferUnsuccessPage(RTPRegisterInfoList list, RTPRequest rtpRequest)
        {

            // Menu captions serve as the title; a request value other than Register or DeRegister
            // leaves ResultTitle null.
            switch (rtpRequest)
            {
                case RTPRequest.Register:
                    this.ResultTitle = RTPResources.Menu1;
                    break;

                case RTPRequest.DeRegister:
                    this.ResultTitle = RTPResources.Menu6;
                    break;

            }

            this.ResultMessage = list.ErrorMessage;
            InitializeComponent();

            this.LinkToSearchFund.IsVisible = false;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Set only by the ResultEntity constructor; Done checks it after isUpdate and
        /// _isRemoveRSP.
        /// </summary>
        private bool _isEpayAuthen { get; set; }

        public TransferUnsuccessPage(ResultEntity list, bool isEpayAuthen)
        {
            _isEpayAuthen = isEpayAuthen;

            this.ResultTitle = EPayAuthenResources.page_error_header;
            // A null or empty EPayAuthenType keeps the generic header. Only the exact strings "2"
            // and "3" switch to the two other header resources.
            if (!string.IsNullOrEmpty(PrinoMex.Current.EPayAuthenType))
            {
                if (PrinoMex.Current.EPayAuthenType == "2")
                {
                    this.ResultTitle = EPayAuthenResources.page_error_header_direct;
                }
                if (PrinoMex.Current.EPayAuthenType == "3")
                {
                    this.ResultTitle = EPayAuthenResources.page_error_header_forgot;
                }
            }
            // Clears the shared ePay values once they have been read, so a later page does not
            // pick up this flow's type or QR reference key.
            PrinoMex.Current.EPayAuthenType = null;
            PrinoMex.Current.EPayQrRefKey = null;

            // Falls back to a generic ePay error text when the entity carries a null or empty
            // message.
            if (!string.IsNullOrEmpty(list.ErrorMessage))
            {
                this.ResultMessage = list.ErrorMessage;
            }
            else
            {
                this.ResultMessage = EPayAuthenResources.page_error_message_error;
            }


            InitializeComponent();

            this.LinkToSearchFund.IsVisible = false;

            NavigationPage.SetHasNavigationBar(this, false);
        }


        /// <summary>
        /// Set only by the robo/fund constructor and read by Done_Clicked outside the MFAO route to
        /// choose between the two robo destinations.
        /// </summary>
        private bool _isRobo;
        private bool _isInvestingSup;

        public TransferUnsuccessPage(TransactionEntity transaction, bool isRobo, bool isInvestingSup)
        {
            this._isRobo = isRobo;
            _isInvestingSup = isInvestingSup;
            // A null isUpdate counts as false. When true, and the route is not MFAO and _isRobo is
            // false, Done goes to the overview page ahead of all other checks.
            isUpdate = transaction.isUpdate ?? false;
            // Builds a minimal account holding only the MFAO account number, for later navigation
            // that needs an AccNo.
            this._account = new AccountEntity();
            this._account.AccNo = transaction.MFAOAccountNo;

            // Only the three fund types set a title; other types leave it null.
            switch (transaction.TransactionType)
            {
                case TransactionType.SellFund:
                    this.ResultTitle = MutualFundResources.RedeemUnsuccessful;
                    break;
                case TransactionType.BuyFund:
                    this.ResultTitle = MutualFundResources.SubscribeUnsuccessful;
                    break;
                case TransactionType.SwitchFund:
                    this.ResultTitle = MutualFundResources.SwitchUnsuccessful;
                    break;
            }

            this.ResultMessage = transaction.ErrorMessage;
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The link is shown only for a BuyFund under the MFAO route. Storing Transaction in
            // the same branch is what enables Done's MFAO navigation; for example, a SellFund
            // under MFAO leaves Transaction null, so Done does nothing.
            if (transaction.TransactionType == TransactionType.BuyFund && PrinoMex.RouteToMutualFund == "MFAO")
            {

                this.Transaction = transaction;

                this.LinkToSearchFund.IsVisible = true;
            }
            else
            {

                this.LinkToSearchFund.IsVisible = false;
            }
        }
        /// <summary>
        /// Defaults to false for every constructor except the robo/fund one.
        /// </summary>
        private bool isUpdate = false;
        /// <summary>
        /// The checks run in this order: MFAO route, robo flags, isUpdate, _isRemoveRSP,
        /// _isEpayAuthen, then GoToOverViewPage, notification mode, and a default pop. Only the
        /// first matching branch runs. The handler is async void, so exceptions from awaited calls
        /// are not returned to the caller.
        /// </summary>
        public async void Done_Clicked(object sender, EventArgs e)
        {
            if (PrinoMex.RouteToMutualFund == "MFAO")
            {
                if (Transaction != null)
                {
                    // Runs the account lookup off the UI thread without awaiting it. The page then
                    // looks up the MFAO account by number; Find returns null when no account
                    // matches, and that null is passed to the carousel page.
                    _ = Task.Run(async () =>
                    {
                        AccountList MFAOAccountList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, null, 7);
                        AccountEntity MFAOAccount = MFAOAccountList.Account.Find((c) => { return c.AccNo == this.Transaction.MFAOAccountNo; });

                        // Page navigation is marshalled back to the main thread, because the
                        // continuation runs on a thread-pool thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new AccountDetailCarouselPage(MFAOAccountList.Account, MFAOAccount));
                        });
                    });
                }
            }
            else
            {
                if (this._isRobo)
                {
                    if (_isInvestingSup)
                    {
                        // Runs on a background thread and is not awaited; any exception from the
                        // robo navigation is caught and discarded, so the page stays as it is.
                        _ = Task.Run(async () =>
                        {

                            try
                            {
                                await RoboUtil.GoToRoboInvestingSubscriptionPage(this);
                            }
                            catch (Exception)
                            {

                            }

                        });

                    }
                    else
                    {
                        // Same pattern as the subscription branch: fire-and-forget, with failures
                        // silently ignored.
                        _ = Task.Run(async () =>
                            {
                                try
                                {
                                    await RoboUtil.GoToSmartAdvisorPage(this);
                                }
                                catch (Exception)
                                {

                                }
                            });
                    }
                }
                else
                {
                    if (isUpdate)
                    {
                        NavigationUtils.GoToOverviewPage();
                    }
                    else    if (_isRemoveRSP == true)
                    {
                        AccountEntity account = new AccountEntity();
                        account.AccNo = this._account.AccNo;
                        // Returns to the previous page on the current navigation stack.
                        await this.Navigation.PopAsync();

                    }
                    else if (_isEpayAuthen == true)
                    {
                        // Assumes the app's root page is a NavigationPage; the as-cast yields null
                        // otherwise. The new main page is pushed on the main thread.
                        var mainNavigationPage = Application.Current.MainPage as NavigationPage;
                        Page newPageOverview = NavigationUtils.CreateMainPage();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await mainNavigationPage.PushAsync(newPageOverview);
                        });

                    }
                    else
                    {

                        if (GoToOverViewPage)
                        {
                            NavigationUtils.GoToOverviewPage();
                        }
                        else if (PrinoMex.Current.IsNotiPaymentMode)
                        {
                            // The pop is not awaited, so the tab switch is requested immediately
                            // after the pop starts.
                            _ = this.Navigation.PopAsync(true);
                            NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.NotificationTab);
                        }
                        else
                        {
                            _ = this.Navigation.PopAsync(true);
                            NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.OverviewTab);
                        }

                        // Runs after the branch above has read IsNotiPaymentMode, so the flag
                        // still influences this navigation before MAPModeClear resets it.
                        if (PrinoMex.Current.IsPushPaymentMode || PrinoMex.Current.IsNotiPaymentMode)
                        {
                            PrinoMex.Current.MAPModeClear();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Sends the user to the overview page, and any exception thrown during that navigation is
        /// swallowed.
        /// </summary>
        private void LinkBackToSearchFund_Tapped(object sender, EventArgs e)
        {
            try
            {
                NavigationUtils.GoToOverviewPage();
            }
            catch
            {

            }

        }

    }
}
