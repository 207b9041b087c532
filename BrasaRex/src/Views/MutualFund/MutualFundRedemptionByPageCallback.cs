/*
 * Runs the mutual fund sell and switch flow on top of TransferPage by supplying its selection
 * views, amount checks, preview handling and label formatting. Choosing the destination fund opens
 * either a second TransferPage for a unit-based switch amount or a MutualFundRedemptionBy page.
 * Confirming the preview either sends a one-off transaction for RecurringType.Now or a scheduled
 * RSP request for any other recurrence. Each path then opens a confirm page, a higher-risk
 * agreement WebViewPage, a risk assessment page, an error dialog or an unsuccess page.
 * TypeRedemptionBy picks units or currency formatting in the display methods, and isUpdate turns
 * the RSP request into an update.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Resources;
using System.Linq;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.MFAO;
using BrasaRex.Views.MFAO.NewSuit;
using System.Globalization;
using BrasaRex.Interface;
using Newtonsoft.Json;
using BrasaRex.Views.RSPMutualFund;
using SkiaSharp;
using BrasaRex.Views.BillPayment;
using BrasaRex.Views.RoboAdvisory;

namespace BrasaRex.Views.MutualFund
{
    /// <summary>
    /// Acts as the callback for both TransferPage and WebViewPage, and passes itself to the
    /// agreement WebViewPage it opens. SuitExpire and MFAOInfo are kept as fields and refilled on
    /// each preview confirmation.
    /// </summary>
    internal class MutualFundRedemptionByPageCallback : TransferPageCallback, WebViewPageCallback
    {
        public ResultEntity SuitExpire = new ResultEntity();
        public bool isUpdate = false;
        public Action<WebViewPage, object> OnAgreeClick { get; set; }
        public Action<WebViewPage> OnDisagreeClick { get; set; }
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        /// <summary>
        /// Starts as Insert and becomes Update the first time OnPreviewConfirmed runs its recurring
        /// branch with isUpdate true. No code here sets it back to Insert, so later requests on the
        /// same instance also send Update.
        /// </summary>
        private RSPTranFunction  RSPFunction = RSPTranFunction.Insert;
        public TypeMutualFundRedemptionBy TypeRedemptionBy { get; set; }
        public List<MutualFundInfoEntity> _mutualFundInfoEntityAll { get; set; }
        public TransactionType? _tranType { get; set; }
        /// <summary>
        /// mfList is handed unchanged to the destination selection view, and tranType decides
        /// switch routing and the LTF redeemable line. The RSP master model is initialised on the
        /// thread pool and this call does not wait for it. OnAmountSubmitted later calls Init again
        /// and awaits that call before continuing.
        /// </summary>
        public MutualFundRedemptionByPageCallback( TypeMutualFundRedemptionBy type ,List<MutualFundInfoEntity> mfList = null, TransactionType? tranType = null)
        {

            this.TypeRedemptionBy = type;
            this._mutualFundInfoEntityAll = mfList;
            this._tranType = tranType;
            Task.Run(() =>
            {
                RSPMasterModel.Current.Init();
            });
        }
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, false, false, false, false, false, false, true);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // Lists the funds from the constructor's list as possible destinations. This list is
            // null when the instance was built with the default arguments.
            return new OtherMutualFundSelectionView(callback,this._mutualFundInfoEntityAll);
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // Accepts any source account at once, with no check and no service call.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Handles a destination fund choice by opening its own next page, and returns false in
        /// every case once the waiting sign is gone. A selection that is not a MutualFundInfoEntity
        /// opens nothing and is not stored in page.ToAccount.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            FullWaitingSign.ShowWaitingSign(page);
            if (selectedAccount is MutualFundInfoEntity)
            {
                MutualFundInfoEntity SelectAccount = (MutualFundInfoEntity)selectedAccount;
                page.ToAccount = selectedAccount;
                ((MutualFundInfoEntity)page.FromAccount).mutualFundInfoEntityTo = SelectAccount;
                // Takes the switch route when the constructor got SwitchFund or the trimmed fund
                // group code matches the LTF enum name. For example, a fund with group code "LTF "
                // and no transaction type still lands here.
                if (_tranType == TransactionType.SwitchFund || ((MutualFundInfoEntity)page.FromAccount).FundGroupCode.Trim() == FundGroupCode.LTF.ToString())
                {
                    ((MutualFundInfoEntity)page.FromAccount).AmountType = 2;
                    // The nested page gets a fresh callback of type UnitsAmount with SwitchFund,
                    // so its labels show units with four decimals. Its own destination choice also
                    // takes the switch route.
                    var page2 = new TransferPage(MutualFundResources.TitleTransfer_Switch,
                          MutualFundResources.MFBack,
                          page.FromAccount,
                          SelectAccount,
                          null,
                          new MutualFundRedemptionByPageCallback(TypeMutualFundRedemptionBy.UnitsAmount, null, TransactionType.SwitchFund),
                          TransferPage.TransferPageState.EnterAmount,
                          TransferPage.TransferPageState.EnterAmount,
                          null,
                          true);
                    page2.Currency = "";
                    page2.SetAmountHeaderLabel(MutualFundResources.RedemChoice_UnitsAmount);
                    // Amount entry is limited to 10 integer digits and 4 decimal places, so a
                    // value such as 1234567890.1234 fits. No currency text is shown because the
                    // amount is in units.
                    page2.MaximumIntegerDigits = 10;
                    page2.MaximumFractionDigits = 4;
                    // page2 is the subscriber, so a "CLOSE_MF_FLOW" message sent from elsewhere in
                    // the flow removes this page from the navigation stack.
                    MessagingCenter.Subscribe<object>(page2, "CLOSE_MF_FLOW", (s) =>
                    {
                        page2.Navigation.RemovePage(page2);
                    });
                    await page.Navigation.PushAsync(page2);
                }
                else
                {
                    // Sell and other non-switch cases go to the redemption-choice page, built from
                    // the source fund only.
                    MutualFundRedemptionBy pageRedeemBy = new MutualFundRedemptionBy((MutualFundInfoEntity)page.FromAccount, null, null, false);
                    MessagingCenter.Subscribe<object>(pageRedeemBy, "CLOSE_MF_FLOW", (s) =>
                    {
                        pageRedeemBy.Navigation.RemovePage(pageRedeemBy);
                    });
                    await page.Navigation.PushAsync(pageRedeemBy);
                }
            }
            FullWaitingSign.RemoveWaitingSign(page);
            return false;
        }
        public bool IsValidAmount(string amount)
        {
            // Null and "" are rejected before conversion is tried.
            if (string.IsNullOrEmpty(amount))
                return false;
            try
            {
                // Convert.ToDecimal follows the current culture, and text that cannot be parsed
                // throws and lands in the catch. For example, "12.5" gives true, "0" and "-3" give
                // false, and "abc" gives false.
                return Convert.ToDecimal(amount) > 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            FullWaitingSign.ShowWaitingSign(page);
            // Waits for the RSP master model to finish initialising before the page state is
            // changed.
            var TaskRSPIninital = RSPMasterModel.Current.Init();
            await Task.WhenAll(TaskRSPIninital);
            FullWaitingSign.RemoveWaitingSign(page);
            var account = new MutualFundInfoEntity();
            account = (MutualFundInfoEntity)page.FromAccount;
            // Copies the fund's transaction type onto the page for SellFund and SwitchFund only.
            // Any other type leaves page.transType as it was.
            if (account.tranType.Equals(TransactionType.SellFund))
            {
                page.transType = TransactionType.SellFund;
            }
            else if (account.tranType.Equals(TransactionType.SwitchFund))
            {

                page.transType = TransactionType.SwitchFund;
            }
            page.IsMutualFund = true;
            // Always accepts the amount. The amount text itself is not checked here.
            return true;
        }
        /// <summary>
        /// Declared async void, so TransferPage cannot await it. Exceptions in the
        /// RecurringType.Now branch are not caught inside this method, unlike the recurring branch,
        /// whose try block reports them with a generic alert.
        /// </summary>
        public async void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            if (recurringType.Equals(RecurringType.Now))
            {
                MutualFundInfoEntity fund = (MutualFundInfoEntity)page.FromAccount;
                TransactionFundEntity tranfund = new TransactionFundEntity();
                if (fund.tranType == TransactionType.SellFund)
                {
                    // StartNew with an async lambda returns Task<Task>. Awaiting it once only
                    // gives back the inner task, which is then awaited until it finishes.
                    Task TaskTransactionMF = await Task.Factory.StartNew(async () =>
                    {
                        // For an int-based enum, GetHashCode yields the member's numeric value, so
                        // the recurrence is sent as that number in text form.
                        tranfund = await PrinoMex.Current.Connection.TransactionMutualFund(fund, amount, RecurringType.Now.GetHashCode().ToString(), "");
                    });
                    await TaskTransactionMF;
                    // The receiving bank account is attached only after the transaction call, so
                    // it travels to MutualFundConfirm.
                    fund.accEntity = (AccountEntity)page.ToAccount;
                    if (tranfund.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(page, tranfund);
                    }
                    else
                    {
                        string checkTnC = false.ToString().ToUpper();
                        await page.Navigation.PushAsync(new MutualFundConfirm(fund, tranfund, checkTnC, false, false));
                    }
                }
                else if (fund.tranType == TransactionType.SwitchFund)
                {
                    
                    // Captures the selected destination fund before the service calls. It is
                    // written back onto fund.mutualFundInfoEntityTo once both calls finish.
                    MutualFundInfoEntity _toAccount = (MutualFundInfoEntity)page.ToAccount;
                    // A null reply skips every switch step and only shows the session error alert
                    // at the end of this branch.
                    SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(false);
                    if (SuitExpire !=null)
                    {
                        // For code M0144 the user picks OK or Cancel. OK fills MFAOInfo from the
                        // reply's ResultID and ResultValue and opens the risk assessment page
                        // without the tab bar, and Cancel returns to the overview page.
                        if (SuitExpire.ErrorCode == "M0144")
                        {
                            var result = await page.DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL);
                            if (result)
                            {
                                MFAOInfo.Name = SuitExpire.ResultID;
                                MFAOInfo.Lastname = SuitExpire.ResultValue;
                                MFAOInfo.WayChoose = NewSuitWayChooseType.SellBuy;
                                await NavigationUtils.PushPageWithoutTabBar(page, new NewSuitRiskAssessment(MFAOInfo));
                            }
                            else
                            {
                                NavigationUtils.GoToOverviewPage();
                            }
                        }
                        else if(SuitExpire.ErrorCode == "M0740")
                        {
                            // Shows the server's own message on the main thread with a single
                            // button. The overview page opens only if the alert returns false.
                            Device.BeginInvokeOnMainThread(async () => {
                                var result = await CustomActionAlert.DisplayAlert(null, SuitExpire.ErrorMessage, RegisterResources.OK);
                                if (!result)
                                {
                                    NavigationUtils.GoToOverviewPage();
                                }

                            });
                        }
                        else if(await MutualFundUtils.CheckFlipOA(page, fund, false))
                        {
                            // The transaction request and the fund rule check run one after the
                            // other. Both results are needed before any error or navigation
                            // decision is made.
                            Task TaskTransactionMF = await Task.Factory.StartNew(async () =>
                                {
                                    tranfund = await PrinoMex.Current.Connection.TransactionMutualFund(fund, amount, RecurringType.Now.GetHashCode().ToString(), "");
                                });
                            await TaskTransactionMF;
                            MutualFundRuleEntity rulefund = new MutualFundRuleEntity();

                            ParamMutualFundRule paramMutualFundRule = new ParamMutualFundRule();
                            // The rule request uses the trimmed account number, the source fund
                            // code and the trimmed destination fund code, the last one set on the
                            // entity by OnToAccountSelected.
                            paramMutualFundRule.AccountNo = fund.MFAccountNo.Trim();
                            paramMutualFundRule.TransCode = "72";
                            paramMutualFundRule.FundCode = fund.FundCode;
                            paramMutualFundRule.ToFundCode = fund.mutualFundInfoEntityTo.FundCode.Trim();

                            Task TaskCheckAccountAndFundRule = await Task.Factory.StartNew(async () =>
                            {
                                rulefund = await PrinoMex.Current.Connection.CheckAccountAndFundRule(paramMutualFundRule);
                            });
                            await TaskCheckAccountAndFundRule;
                            fund.mutualFundInfoEntityTo = _toAccount;
                            // Transaction errors are shown first, through the fund-aware dialog.
                            // Rule errors are shown only when the transaction reply had none.
                            if (tranfund.IsError())
                            {
                                await ErrorUtils.ShowFundErrorDialog(page, tranfund, fund);
                            }
                            else if (rulefund.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(page, rulefund);
                            }
                            else
                            {
                                // Sets a no-op agree handler before this instance is handed to the
                                // agreement WebViewPage as its callback.
                                OnAgreeClick = (webview, sourceData) =>
                                {
                                };
                                // && binds tighter than ||, so the consent clause holds only when
                                // both the EN and TH messages are non-empty. For example, an EN
                                // message with an empty TH message and no other flag goes straight
                                // to MutualFundConfirm.
                                if (tranfund.RiskHigher.GetValueOrDefault(false) || rulefund.Unrated == "Y" || rulefund.FxRisk == "Y" || !rulefund.ConsentMessageEN.IsNullOrEmpty() && !rulefund.ConsentMessageTH.IsNullOrEmpty())
                                {
                                    await page.Navigation.PushAsync(new WebViewPage(fund, MutualFundResources.MFBack, MutualFundResources.TitleHigherRiskAgreement, StringResources.button_back, TransactionType.SwitchFund, 0, MFWebViewMode.HigherRiskAgreement, tranfund, this, rulefund));
                                }
                                else
                                {
                                    string checkTnC = false.ToString().ToUpper();
                                    await page.Navigation.PushAsync(new MutualFundConfirm(fund, tranfund, checkTnC, false, false));
                                }
                            }
                        }                        
                    }
                    else
                    {
                        // Reached when the suitability check returns null. The alert is queued on
                        // the main thread and the flow stops there.
                        Device.BeginInvokeOnMainThread(async () => {
                            await page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK); });
                    }
                }
            }
            else
            {
                // The recurring branch keeps the waiting sign up for its whole run, and the
                // finally block removes it on every exit, including the early returns and the
                // catch.
                FullWaitingSign.ShowWaitingSign(page);
                MutualFundInfoEntity fund = new MutualFundInfoEntity();
                MutualFundInfoEntity _toAccount = new MutualFundInfoEntity();
                ResultList resultList = new ResultList();
                TransactionFundEntity tranfund = new TransactionFundEntity();
                MutualFundRuleEntity rulefund = new MutualFundRuleEntity();
                TransactionEntity tranEntity = new TransactionEntity();
                var checkSuit = false;
                // Once isUpdate has been true, RSPFunction stays Update for later calls on this
                // instance as well.
                if (isUpdate)
                {
                    RSPFunction = RSPTranFunction.Update;
                }
                try
                {
                    // _toAccount holds the source fund from page.FromAccount, which is sent in the
                    // RSP request. Its accEntity is reset so that a switch carries an empty bank
                    // account.
                    _toAccount = (MutualFundInfoEntity)page.FromAccount;
                    _toAccount.accEntity = new AccountEntity();
                    if (_toAccount.tranType.Equals(TransactionType.SellFund))
                    {
                        _toAccount.accEntity = (AccountEntity)page.ToAccount;
                    }
                    else if (_toAccount.tranType.Equals(TransactionType.SwitchFund))
                    {
                        MutualFundInfoEntity account = (MutualFundInfoEntity)page.ToAccount;
                        _toAccount.mutualFundInfoEntityTo = account;
                        // This suitability check decides checkSuit. The RSP request below is still
                        // sent whatever the outcome, but switch results are shown only when
                        // checkSuit ended up true.
                        SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(false);
                        if (SuitExpire != null)
                        {
                            if (SuitExpire.ErrorCode == "M0144")
                            {
                                var result = await page.DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL);
                                if (result)
                                {
                                    MFAOInfo.Name = SuitExpire.ResultID;
                                    MFAOInfo.Lastname = SuitExpire.ResultValue;
                                    MFAOInfo.WayChoose = NewSuitWayChooseType.SellBuy;
                                    await NavigationUtils.PushPageWithoutTabBar(page, new NewSuitRiskAssessment(MFAOInfo));
                                }
                                else
                                {
                                    NavigationUtils.GoToOverviewPage();
                                }
                            }
                            else if (SuitExpire.ErrorCode == "M0740")
                            {
                                Device.BeginInvokeOnMainThread(async () => {
                                    var result = await CustomActionAlert.DisplayAlert(null, SuitExpire.ErrorMessage, RegisterResources.OK);
                                    if (!result)
                                    {
                                        NavigationUtils.GoToOverviewPage();
                                    }
                                    
                                });
                            }
                            else
                            {
                                // Any reply code other than M0144 or M0740 lets the switch results
                                // be shown.
                                checkSuit = true;
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () => {
                                await page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK); });
                        }
                    }
                    
                    // The start and end dates go out as eight-digit year-month-day text in the
                    // invariant culture, so the device culture's calendar or digits cannot change
                    // them. The monthly and weekly schedule values come from the page.
                    ResultList dt = await PrinoMex.Current.Connection.RequestRSPMutualFundTransaction(_toAccount, amount, recurringType, startDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), endDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), page.Schedule.MonthlyDate, page.Schedule.WeeklyDate, RSPFunction);
                    // Reply entries are matched by ResultID without regard to case, so "rt" or
                    // "Rt" also count. FirstOrDefault yields null when no entry matches.
                    ResultEntity transResult = dt.Result.FirstOrDefault(rs => rs.ResultID.ToUpperInvariant().Equals("RT"));
                    ResultEntity MFData = dt.Result.FirstOrDefault(rs => rs.ResultID.ToUpperInvariant().Equals("CF"));
                    // This runs before any null check, so a reply without a CF entry throws here
                    // and is reported by the catch below.
                    MutualFundRuleEntity mFData = JsonConvert.DeserializeObject<MutualFundRuleEntity>(MFData.ResultValue);
                    // Copies the derivative flag from the CF data onto the source fund before
                    // either result path runs.
                    _toAccount.DerivertConfirm = mFData.Derivative;
                    // With no RT entry, or an empty one, nothing is shown apart from removing the
                    // waiting sign.
                    if (transResult != null && !string.IsNullOrEmpty(transResult.ResultValue))
                    {
                        tranfund = JsonConvert.DeserializeObject<TransactionFundEntity>(transResult.ResultValue);
                        if (_toAccount.tranType.Equals(TransactionType.SellFund))
                        {
                            if (!tranfund.IsError())
                            {
                                string checkTnC = false.ToString().ToUpper();
                                await page.Navigation.PushAsync(new MutualFundConfirm(_toAccount, tranfund, checkTnC, true, isUpdate));
                            }
                            else
                            {
                                // These three error codes show only a plain alert and leave the
                                // user on the current page. The return still passes through
                                // finally.
                                if (tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0478") || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0492") || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0056"))
                                {
                                    await page.DisplayAlert(StringResources.error_title, tranfund.ErrorMessage, StringResources.error_button_ok);
                                    return;
                                }
                                // Every other sell error is packed into a TransactionEntity for
                                // the unsuccess page. An empty message is replaced with the
                                // generic unexpected-error text.
                                var _confirmSellFund = new TransactionEntity();
                                _confirmSellFund.ErrorCode = tranfund.ErrorCode;
                                _confirmSellFund.ErrorMessage = tranfund.ErrorMessage;
                                _confirmSellFund.TransactionType = TransactionType.SellFund;
                                _confirmSellFund.isUpdate = isUpdate;
                                _confirmSellFund.MFAOAccountNo = tranfund.FundHolderAccNo;
                                _confirmSellFund.ErrorMessage = _confirmSellFund.ErrorMessage.IsNullOrEmpty() ? StringResources.error_message_unexpected : _confirmSellFund.ErrorMessage;
                                TransferUnsuccessPage UnsuccessPage = new TransferUnsuccessPage(_confirmSellFund, false);
                                await NavigationUtils.PushAndRemoveNavigationStack(page, UnsuccessPage,1);
                            }                            
                        }
                        else if (_toAccount.tranType.Equals(TransactionType.SwitchFund) & checkSuit)
                        {
                            // Parses the CF value again into mFData before the combined error
                            // check.
                            if (MFData != null && !string.IsNullOrEmpty(MFData.ResultValue))
                            {
                                mFData = JsonConvert.DeserializeObject<MutualFundRuleEntity>(MFData.ResultValue);
                            }
                            else
                            {
                                mFData.ErrorCode = "9999";
                                mFData.ErrorMessage = StringResources.error_message_unexpected;
                            }
                            WebViewPage page2 = new WebViewPage();
                            // The results move on only when neither the transaction reply nor the
                            // CF data reports an error.
                            if (!tranfund.IsError() && !mFData.IsError())
                            {
                                // A suitability flag of X or D, in any case, shows the CF error
                                // first and then opens the risk assessment page for the source
                                // fund.
                                if (mFData.SuitabilityResultFlag.GetValueOrDefault("").ToUpperInvariant() == "X" || mFData.SuitabilityResultFlag.GetValueOrDefault("").ToUpperInvariant() == "D")
                                {
                                    _toAccount.WayChoose = NewSuitWayChooseType.SellBuy;
                                    await ErrorUtils.ShowErrorDialog(page, mFData);
                                    await page.Navigation.PushAsync(new NewSuitRiskAssessment(_toAccount));
                                }
                                else if (mFData.Unrated.GetValueOrDefault("").ToUpperInvariant() == "Y" || mFData.FxRisk.GetValueOrDefault("").ToUpperInvariant() == "Y" || mFData.RiskConfFlag.GetValueOrDefault("").ToUpperInvariant() == "Y" || !mFData.ConsentMessageEN.IsNullOrEmpty() && !mFData.ConsentMessageTH.IsNullOrEmpty())
                                {
                                    // A risk confirmation flag of Y raises RiskHigher on the
                                    // transaction reply before it is handed to the agreement page.
                                    if (mFData.RiskConfFlag.GetValueOrDefault("").ToUpperInvariant() == "Y")
                                    {
                                        tranfund.RiskHigher = true;
                                    }
                                    page2 = new WebViewPage(_toAccount, MutualFundResources.MFBack, MutualFundResources.TitleHigherRiskAgreement, StringResources.button_back, TransactionType.SwitchFund, 0, MFWebViewMode.HigherRiskAgreement, tranfund, this, mFData);
                                    // Tells the agreement page this is an RSP request, and also an
                                    // edit when isUpdate is set.
                                    page2.isRSPTransaction = true;
                                    if(isUpdate)
                                    {
                                        page2.isEditRSPMutualFund = true;
                                    }
                                    await page.Navigation.PushAsync(page2);
                                }
                                else
                                {
                                    string checkTnC = false.ToString().ToUpper();
                                    await page.Navigation.PushAsync(new MutualFundConfirm(_toAccount, tranfund, checkTnC,true, isUpdate));
                                }
                            }
                            else
                            {
                                // The quick-alert check looks only at the transaction reply's
                                // error code, even when the failure came from the CF data.
                                if (tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0478") || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0492") || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0056"))
                                {
                                    await page.DisplayAlert(StringResources.error_title, tranfund.ErrorMessage, StringResources.error_button_ok);
                                    return;
                                }
                                var _confirmSwitchFund = new TransactionEntity();
                                // A CF error takes priority over the transaction reply's error for
                                // both the code and the message.
                                _confirmSwitchFund.ErrorCode = mFData.IsError() ? mFData.ErrorCode : tranfund.ErrorCode;
                                _confirmSwitchFund.ErrorMessage = mFData.IsError() ? mFData.ErrorMessage : tranfund.ErrorMessage;
                                _confirmSwitchFund.TransactionType = TransactionType.SwitchFund;
                                _confirmSwitchFund.isUpdate = isUpdate;
                                _confirmSwitchFund.MFAOAccountNo = tranfund.FundHolderAccNo;
                                _confirmSwitchFund.ErrorMessage = _confirmSwitchFund.ErrorMessage.IsNullOrEmpty() ? StringResources.error_message_unexpected : _confirmSwitchFund.ErrorMessage;
                                TransferUnsuccessPage UnsuccessPage = new TransferUnsuccessPage(_confirmSwitchFund, false);
                                await NavigationUtils.PushAndRemoveNavigationStack(page, UnsuccessPage,1);
                            }
                        }
                        else if (!_toAccount.tranType.Equals(TransactionType.SwitchFund)  || checkSuit)
                        {
                            await page.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Cast failures, JSON errors and failed service calls all end in the same
                    // generic alert.
                    await page.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);


                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }
            }
        }
        /// <summary>
        /// Fills the source slot with either a placeholder or the fund's code, name and available
        /// balance. The balance's units and pattern depend on TypeRedemptionBy.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            try
            {
                if (selectedAccount == null)
                {
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf.png");
                    label.Text = TransferResources.transfer_placeholder_to_other_account;
                    smallLabel.Text = "";
                    availableLabel.Text = "";
                }
                else if (selectedAccount is MutualFundInfoEntity)
                {
                    var fundSelected = (MutualFundInfoEntity)selectedAccount;
                    string fundCode = (fundSelected.FundCode.GetValueOrDefault("")).Trim();
                    // Uses the Thai fund name when the app language is TH, in any case, and the
                    // English name otherwise. The other language's name is passed as the fallback
                    // value.
                    string fundName = PrinoMex.Current.Language.ToUpper() == "TH" ? (fundSelected.FundNameTH.GetValueOrDefault(fundSelected.FundNameEN.GetValueOrDefault(""))).Trim() : (fundSelected.FundNameEN.GetValueOrDefault(fundSelected.FundNameTH.GetValueOrDefault(""))).Trim();
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf.png");
                    label.Text = fundCode;
                    smallLabel.Text = fundName;
                    string pValue = $"{fundSelected.PortfolioVal:N2}";
                    string unit = MutualFundResources.Currency;
                    string sub = TransferResources.transfer_label_available_pattern_MF;
                    // AllOfUnits and UnitsAmount show UnitBAL to four decimals with the unit
                    // label, and BathAmount shows PortfolioVal to two decimals with the currency
                    // label. For example, a UnitBAL of 1234.5 gives "1,234.5000" in an en-US style
                    // culture. Any other value keeps the PortfolioVal default.
                    switch (TypeRedemptionBy)
                    {
                        case TypeMutualFundRedemptionBy.AllOfUnits:
                            pValue = $"{fundSelected.UnitBAL:N4}";
                            unit = MutualFundResources.Unit;
                            sub = TransferResources.transfer_label_available_pattern_MF_Unit;
                            break;
                        case TypeMutualFundRedemptionBy.BathAmount:
                            pValue = $"{fundSelected.PortfolioVal:N2}";
                            unit = MutualFundResources.Currency;
                            sub = TransferResources.transfer_label_available_pattern_MF;
                            break;
                        case TypeMutualFundRedemptionBy.UnitsAmount:
                            pValue = $"{fundSelected.UnitBAL:N4}";
                            unit = MutualFundResources.Unit;
                            sub = TransferResources.transfer_label_available_pattern_MF_Unit;
                            break;
                    }
                    if (fundSelected.IsError() || pValue == null)
                    {
                        availableLabel.Text = TransferResources.transfer_label_not_available;
                    }
                    else
                    {
                        // pValue is already text, and the N2 specifier has no effect on strings.
                        // Four-decimal unit balances therefore keep all four decimals in the
                        // pattern.
                        availableLabel.Text = sub.Replace("{amount}", $"{pValue:N2}").Replace("{currency}", unit);
                        if (fundSelected.FundGroupCode.Trim() == FundGroupCode.LTF.ToString())
                        {
                            if (this._tranType.HasValue)
                            {
                                // The extra redeemable line is added only for an LTF fund when the
                                // constructor got SellFund and BalanceRedeem is set and not zero.
                                // It is formatted to four decimals, and then the label's
                                // AbsoluteLayout bounds are reset.
                                if (_tranType.Value == TransactionType.SellFund && fundSelected.BalanceRedeem != null && !fundSelected.BalanceRedeem.Equals(0m))
                                {
                                    availableLabel.Text = availableLabel.Text + Environment.NewLine + MutualFundResources.ltf_ready_to_redeem_available.Replace("{amount}", $"{fundSelected.BalanceRedeem.GetValueOrDefault(0.0000m):N4}");
                                    AbsoluteLayout.SetLayoutBounds(availableLabel, new Rectangle(0, 84, 1, 42));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {


            }
        }
        /// <summary>
        /// Fills the destination slot for a bank account with its image, nickname and masked
        /// number, or for a fund with its code and name. Neither branch writes to availableLabel.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            try
            {
                if (selectedAccount == null)
                {
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                    label.Text = TransferResources.transfer_placeholder_to_other_account;
                    smallLabel.Text = "";
                }
                else
                {
                    if (selectedAccount is AccountEntity)
                    {
                        AccountEntity acc = (AccountEntity)selectedAccount;
                        // The nickname, masked number and circle image all come from AccountUtils
                        // helpers.
                        string accountName = AccountUtils.GetDisplayAccountNickName(acc);
                        string accountNoMasked = AccountUtils.GetTypeMaskAccount(acc.AccNo);
                        imageView.Source = AccountUtils.GetCircleAccountImage(acc);
                        label.Text = accountName;
                        smallLabel.Text = accountNoMasked;
                        string balance = $"{acc.AvailBal:N2}";
                        if (!string.IsNullOrEmpty(acc.CurrencyCode))
                        {
                            string code = acc.CurrencyCode;
                        }
                        switch (TypeRedemptionBy)
                        {
                            case TypeMutualFundRedemptionBy.AllOfUnits:
                                balance = $"{acc.AvailBal:N4}";
                                break;
                            case TypeMutualFundRedemptionBy.BathAmount:
                                balance = $"{acc.AvailBal:N2}";
                                break;
                            case TypeMutualFundRedemptionBy.UnitsAmount:
                                balance = $"{acc.AvailBal:N4}";
                                break;
                        }
                    }
                    else if (selectedAccount is MutualFundInfoEntity)
                    {
                        var fundSelected = (MutualFundInfoEntity)selectedAccount;
                        string fundCode = (fundSelected.FundCode.GetValueOrDefault("")).Trim();
                        string fundName = PrinoMex.Current.Language.ToUpper() == "TH" ? (fundSelected.FundNameTH.GetValueOrDefault(fundSelected.FundNameEN.GetValueOrDefault(""))).Trim() : (fundSelected.FundNameEN.GetValueOrDefault(fundSelected.FundNameTH.GetValueOrDefault(""))).Trim();
                        imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf.png");
                        label.Text = fundCode;
                        smallLabel.Text = fundName;
                        decimal pValue = 0;
                        // When both the trimmed code and the trimmed name are empty, the fund
                        // label shows the select-fund prompt instead.
                        if ((fundCode.GetValueOrDefault("")).Trim() == "" && (fundName.GetValueOrDefault("")).Trim() == "")
                        {
                            label.Text = MutualFundResources.SelectFund;
                        }
                        string pVal = $"{pValue:N2}";
                        switch (TypeRedemptionBy)
                        {
                            case TypeMutualFundRedemptionBy.AllOfUnits:
                                pVal = $"{pValue:N4}";
                                break;
                            case TypeMutualFundRedemptionBy.BathAmount:
                                pVal = $"{pValue:N2}";
                                break;
                            case TypeMutualFundRedemptionBy.UnitsAmount:
                                pVal = $"{pValue:N4}";
                                break;
                        }


                    }
                }
            }
            catch (Exception ex)
            {


            }
        }
        /// <summary>
        /// Leaves every control of the agreement WebViewPage as the page itself set it.
        /// </summary>
        public void OnLoadForm(WebViewPage page, object sourceData, Grid checkBox, CustomWebView term_conds, CustomWebView remark, Label titleHeader, SyrorelBackNavigationBar backNav, SyrorelCloseNavigationBar closeNav, Button agree)
        {

        }

    }
}
