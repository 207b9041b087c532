/*
 * Drives the mutual fund purchase flow on the shared transfer page by implementing the callbacks
 * that the transfer page and the web view page invoke. The transfer page asks this callback for
 * its account pickers and display updates, validates the amount, and waits for RSP master data on
 * submission. Once the preview is confirmed, OnPreviewConfirmed checks suitability expiry and then
 * takes one of two paths: an immediate purchase that calls the purchase and fund rule services
 * concurrently, or a scheduled RSP request that returns both results in one list. Each path makes
 * up to three attempts and then routes to a risk agreement web view, the confirm page, an error
 * dialog or an unsuccess page. State shared between these calls lives on the instance: isUpdate,
 * RSPFunction, SuitExpire, MFAOInfo and _fundinfo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO.NewSuit;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.Views.Transfer;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransfer : ContentPage
    {

    }

    /// <summary>
    /// The instance passes itself as the WebViewPageCallback of the risk agreement page, so the web
    /// view callbacks below share state with the transfer flow.
    /// </summary>
    internal class MutualFundTransferPageCallback : TransferPageCallback, WebViewPageCallback
    {
        /// <summary>
        /// Set from outside before the preview is confirmed. When true, scheduled requests switch
        /// RSPFunction to Update, and the value is copied onto the confirm, web view and unsuccess
        /// pages.
        /// </summary>
        public bool isUpdate;
        public Action<WebViewPage, object> OnAgreeClick { get; set; }
        public Action<WebViewPage> OnDisagreeClick { get; set; }
        public MutualFundInfoEntity _fundinfo { get; set; } = new MutualFundInfoEntity();
        /// <summary>
        /// Holds the latest suitability expiry result. Its ErrorCode selects the branch in
        /// OnPreviewConfirmed, and its ResultID and ResultValue fill MFAOInfo's name fields.
        /// </summary>
        public ResultEntity SuitExpire = new ResultEntity();
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        /// <summary>
        /// Starts as Insert and becomes Update only when isUpdate is set; nothing in this class
        /// sets it back to Insert.
        /// </summary>
        private RSPTranFunction RSPFunction = RSPTranFunction.Insert;

        public MutualFundTransferPageCallback(MutualFundInfoEntity fundinfo)
        {
            _fundinfo = fundinfo;
            // Started without awaiting so the constructor returns at once; OnAmountSubmitted
            // awaits Init again before the preview continues.
            Task.Run(() =>
            {
                RSPMasterModel.Current.Init();
            });

        }
        public MutualFundTransferPageCallback(MutualFundInfoEntity fundinfo, RoboFundEntity fundinfoSMA)
        {
            _fundinfo = fundinfo;
            Task.Run(() =>
            {
                RSPMasterModel.Current.Init();
            });
        }

        #region TransferPageCallback implementation

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // Only the credit card flag comes from the fund; every other argument is a fixed
            // literal for this flow.
            return new FromAccountSelectionView(callback, false, _fundinfo.BuyFromCreditCard, false, false, true, false, true, false, false,false, 0);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new OtherAccountSelectionView(callback);
        }

        public async Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            var account = selectedAccount as AccountEntity;
            page.FixedFromAccount = false;
            // Selecting a KeyinCC entry opens the add credit card page instead. This method
            // returns false for that entry and true for every other account.
            if (account.AccType == AccountType.KeyinCC)
            {
                await page.Navigation.PushAsync(new Loan.LoanManageAccount.AddProductPage(page, AccountType.CreditCard, true)
                {
                    BackButtonTitle = StringResources.button_back,
                    HeaderTitle = NewLoanResources.loan_add_credit_card
                });
                return false;
            }
            return true;
        }
        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public bool IsValidAmount(string amount)
        {
            // Null or empty input fails here before conversion is attempted.
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }

            try
            {
                // Convert.ToDecimal parses with the current culture, and any format or overflow
                // failure is caught below as invalid. For example, "12.50" gives true, while "0",
                // "-5" and "abc" give false.
                var value = Convert.ToDecimal(amount);

                return value > 0;

            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            // The waiting sign covers the RSP master data load, so the page flags below are set
            // only after Init has finished.
            FullWaitingSign.ShowWaitingSign(page);
            await RSPMasterModel.Current.Init();
            FullWaitingSign.RemoveWaitingSign(page);


            page.IsMutualFund = true;
            page.transType = TransactionType.BuyFund;

            return true;
        }

        /// <summary>
        /// Builds the pre-transfer request only when the destination is an AccountEntity. For any
        /// other destination, transaction stays a freshly created entity and only its error check
        /// runs.
        /// </summary>
        private async Task PreTransfer(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            TransactionType transType;
            var transaction = new TransactionEntity();
            if (toAccount is AccountEntity)
            {
                string refCode;
                var acc = toAccount as AccountEntity;
                // ORFT3rd accounts send their bank code as the reference; every other group is
                // sent as TransferFenlarex3rd with no reference.
                if (acc.AccGroup == AccountGroup.ORFT3rd)
                {
                    transType = TransactionType.TransferORFT3rd;
                    refCode = acc.BankCode;
                }
                else
                {
                    transType = TransactionType.TransferFenlarex3rd;
                    refCode = null;
                }

                // Pre-payment
                transaction = await PrinoMex.Current.Connection.PreTransfer(transType,
                    recurringType,
                    startDate,
                    endDate,
                    (fromAccount as AccountEntity).AccNo, refCode, (toAccount as AccountEntity).AccNo, null,
                    Convert.ToDecimal(amount), note, 0,0);
            }



            if (transaction.IsError())
            {
                await ErrorUtils.ShowErrorDialog(page, transaction);

            }
        }

        /// <summary>
        /// Returns void, so the transfer page cannot await it; every outcome is handled by
        /// navigation or dialogs inside this method.
        /// </summary>
        public async void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount,
            RecurringType recurringType, DateTime startDate, DateTime endDate,
            string note)
        {

            FullWaitingSign.ShowWaitingSign(page);
            // The suitability expiry check runs first on both the immediate and the scheduled
            // path, and its result is kept in SuitExpire.
            SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(false);
            FullWaitingSign.RemoveWaitingSign(page);

            if (SuitExpire != null)
            {
                // M0144 means the user must redo the suitability assessment. OK opens the risk
                // assessment with the name fields taken from the check result, and Cancel returns
                // to the overview page.
                if (SuitExpire.ErrorCode == "M0144")
                {
                    var alerts = await page.DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL);
                    if (alerts == true)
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
                    // M0740 shows its server message on the main thread and returns to the
                    // overview page if the alert returns true.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var pageAccountOnLowerBalance = await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK);
                        if (pageAccountOnLowerBalance)
                        {
                            NavigationUtils.GoToOverviewPage();
                        }
                    });
                }
                else
                {
                    // Immediate purchases use two separate service calls; every other recurring
                    // type goes through the single RSP request in the else branch.
                    if (recurringType.Equals(RecurringType.Now))
                    {
                        FullWaitingSign.ShowWaitingSign(page);

                        var fund = new MutualFundInfoEntity();
                        fund.accEntity = new AccountEntity();
                        // The fund comes from the page's destination and the paying account from
                        // its source. If either has another type, the new empty entities created
                        // above are used instead.
                        if (page.ToAccount is MutualFundInfoEntity)
                        {
                            fund = page.ToAccount as MutualFundInfoEntity;
                        }
                        if (page.FromAccount is AccountEntity)
                        {
                            fund.accEntity = page.FromAccount as AccountEntity;
                        }

                        var paramMutualFundRule = new ParamMutualFundRule();
                        paramMutualFundRule.AccountNo = fund.MFAccountNo;
                        // The rule check is sent with transaction code "1", and the fund code is
                        // trimmed before sending.
                        paramMutualFundRule.TransCode = "1";
                        paramMutualFundRule.FundCode = fund.FundCode.Trim();

                        var tranfund = new TransactionFundEntity();
                        var rulefund = new MutualFundRuleEntity();

                        // The purchase call receives "1" for a credit card source and an empty
                        // string for any other account type.
                        var isCreditCard = fund.accEntity.AccType == AccountType.CreditCard ? "1" : "";

                        // Up to three attempts. An attempt is repeated only while CheckError
                        // reports an error with a blank message, and the third attempt is always
                        // handled as final.
                        for (int i = 0; i < 3; i++)
                        {

                            // StartNew with an async lambda returns Task<Task>. Awaiting it yields
                            // the inner task, which has already started. So the purchase call and
                            // the rule check run concurrently, and WhenAll is then awaited until
                            // both have filled tranfund and rulefund.
                            var __task1 = await Task.Factory.StartNew(async () =>
                            {
                                var bufn = await PrinoMex.Current.Connection.TransactionMutualFund(fund, amount, RecurringType.Now.GetHashCode().ToString(), isCreditCard);
                                tranfund = bufn;
                            });

                            var task2 = await Task.Factory.StartNew(async () =>
                            {
                                var bufn = await PrinoMex.Current.Connection.CheckAccountAndFundRule(paramMutualFundRule);
                                rulefund = bufn;
                            });

                            await Task.WhenAll(__task1, task2);

                            if (CheckError(tranfund.IsError(), rulefund.IsError(), tranfund.ErrorMessage, rulefund.ErrorMessage) || i == 2)
                            {
                                // Setting i to 4 ends the loop after this pass, so the result
                                // handling below runs exactly once.
                                i = 4;
                                // Errors that carry a real message and a code other than 99999 are
                                // shown directly, with the transaction's error checked before the
                                // rule error.
                                if (tranfund.IsError() && !tranfund.ErrorMessage.IsNullOrEmpty() && tranfund.ErrorCode != "99999")
                                {
                                    await ErrorUtils.ShowErrorDialog(page, tranfund);

                                    // When the purchase error is M0144 with ErrorMutualFunds "93",
                                    // the selected fund is sent on to the risk assessment after
                                    // the dialog closes.
                                    if (tranfund.ErrorCode == "M0144" && tranfund.ErrorMutualFunds == "93")
                                    {
                                        var selectedFund = page.ToAccount as MutualFundInfoEntity;
                                        selectedFund.WayChoose = NewSuitWayChooseType.SellBuy;
                                        await page.Navigation.PushAsync(new NewSuitRiskAssessment(selectedFund), true);
                                    }
                                }
                                else if (rulefund.IsError() && !rulefund.ErrorMessage.IsNullOrEmpty() && rulefund.ErrorCode != "99999")
                                {
                                    await ErrorUtils.ShowErrorDialog(page, rulefund);
                                }
                                else if (tranfund.IsError() && tranfund.ErrorMessage.IsNullOrEmpty() || rulefund.IsError() && rulefund.ErrorMessage.IsNullOrEmpty() || tranfund.ErrorCode == "99999" || rulefund.ErrorCode == "99999")
                                {
                                    var err = new TransactionEntity();
                                    err.ErrorCode = tranfund.IsError() ? tranfund.ErrorCode : rulefund.ErrorCode;
                                    err.ErrorMessage = tranfund.IsError() ? tranfund.ErrorMessage : rulefund.ErrorMessage;
                                    err.TransactionType = TransactionType.BuyFund;
                                    err.isUpdate = isUpdate;
                                    err.MFAOAccountNo = tranfund.FundHolderAccNo;
                                    err.ErrorMessage = StringResources.error_message_unexpected;
                                    var error = new TransferUnsuccessPage(err, false, false);
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, error);
                                }
                                else
                                {
                                    // Reaching this branch means neither call reported an error.
                                    // OnAgreeClick is reset to an empty handler before the web
                                    // view page may use this callback.
                                    OnAgreeClick = (webview, sourceData) =>
                                    {
                                    };

                                    // Any one risk flag, or consent messages present in both
                                    // English and Thai, requires the higher-risk agreement page
                                    // before confirmation. Otherwise the confirm page opens
                                    // directly.
                                    if (tranfund.RiskHigher.GetValueOrDefault() || rulefund.Unrated == "Y" || rulefund.FxRisk == "Y" ||
                                        !rulefund.ConsentMessageEN.IsNullOrEmpty() && !rulefund.ConsentMessageTH.IsNullOrEmpty())
                                    {
                                        await page.Navigation.PushAsync(
                                            new WebViewPage(fund, MutualFundResources.MFBack, MutualFundResources.TitleRisk,
                                                StringResources.button_back, TransactionType.BuyFund, 0,
                                                MFWebViewMode.HigherRiskAgreement, tranfund, this, rulefund), true);
                                    }
                                    else
                                    {
                                        // Evaluates to the text "FALSE".
                                        var FillEXSF = false.ToString().ToUpper();
                                        await page.Navigation.PushAsync(new MutualFundConfirm(fund, tranfund, FillEXSF, false, false), true);
                                    }
                                }
                                FullWaitingSign.RemoveWaitingSign(page);

                            }
                        }
                    }
                    else
                    {
                        // Scheduled (RSP) path: a single request returns both the transaction
                        // result and the rule check, encoded as JSON inside a result list.
                        FullWaitingSign.ShowWaitingSign(page);
                        var fund = new MutualFundInfoEntity();
                        var chkResult = new ResultList();
                        var tranfund = new TransactionFundEntity();
                        var chkruleMF = new MutualFundRuleEntity();

                        try
                        {
                            fund.accEntity = new AccountEntity();
                            // Once set, Update stays in RSPFunction for every later request made
                            // by this instance.
                            if (isUpdate)
                            {
                                RSPFunction = RSPTranFunction.Update;
                            }
                            if (page.ToAccount is MutualFundInfoEntity)
                            {
                                fund = page.ToAccount as MutualFundInfoEntity;
                            }
                            if (page.FromAccount is AccountEntity)
                            {
                                fund.accEntity = page.FromAccount as AccountEntity;
                            }

                            for (int i = 0; i < 3; i++)
                            {
                                // Dates are sent as eight-digit year-month-day strings under the
                                // invariant culture, so a device culture with another calendar,
                                // such as Thai, cannot change the year digits.
                                chkResult = await PrinoMex.Current.Connection.RequestRSPMutualFundTransaction(
                                  fund,
                                  amount,
                                  recurringType,
                                  startDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                  endDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                  page.Schedule.MonthlyDate,
                                  page.Schedule.WeeklyDate,
                                  RSPFunction
                              );

                                // An empty result list is retried. The first non-empty list, or
                                // the third response in any case, is handled once, and i set to 4
                                // ends the loop.
                                if (chkResult.Result.Count() > 0 || i == 2)
                                {
                                    i = 4;

                                    // Entries are matched by ResultID regardless of case: "RT"
                                    // carries the transaction JSON and "CF" carries the rule JSON.
                                    var rs = chkResult.Result.FirstOrDefault(result => result.ResultID.ToUpperInvariant().Equals("RT"));
                                    var cf = chkResult.Result.FirstOrDefault(result => result.ResultID.ToUpperInvariant().Equals("CF"));

                                    // Both entries must be present and non-empty; otherwise the
                                    // else branch below shows the unsuccess page.
                                    if (rs != null && !string.IsNullOrEmpty(rs.ResultValue) && cf != null && !string.IsNullOrEmpty(cf.ResultValue))
                                    {
                                        tranfund = JsonConvert.DeserializeObject<TransactionFundEntity>(rs.ResultValue);
                                        chkruleMF = JsonConvert.DeserializeObject<MutualFundRuleEntity>(cf.ResultValue);

                                        WebViewPage webview = new WebViewPage();
                                        if (!tranfund.IsError() && !chkruleMF.IsError())
                                        {

                                            // The rule's confirmation flags are copied onto
                                            // _fundinfo, the fund given to this callback, rather
                                            // than onto the page's selected fund.
                                            _fundinfo.DerivertConfirm = chkruleMF.Derivative;
                                            _fundinfo.FxRiskConfirm = chkruleMF.FxRisk;
                                            _fundinfo.UnratedConfirm = chkruleMF.Unrated;
                                            _fundinfo.AiRiskConfirm = chkruleMF.AiFund;

                                            // HigherRiskConfirm becomes "Y" only when Code is "1"
                                            // and the suitability flag is "C" in any case; every
                                            // other combination gives "N".
                                            if (chkruleMF.Code == "1" && chkruleMF.SuitabilityResultFlag.GetValueOrDefault("").ToUpper() == "C")
                                                _fundinfo.HigherRiskConfirm = "Y";
                                            else _fundinfo.HigherRiskConfirm = "N";

                                            // Suitability flag "X" or "D" shows the rule's message
                                            // and then sends the user to the risk assessment
                                            // instead of confirming.
                                            if (chkruleMF.SuitabilityResultFlag.GetValueOrDefault("").ToUpperInvariant() == "X" || chkruleMF.SuitabilityResultFlag.GetValueOrDefault("").ToUpperInvariant() == "D")
                                            {
                                                fund.WayChoose = NewSuitWayChooseType.SellBuy;
                                                await ErrorUtils.ShowErrorDialog(page, chkruleMF);
                                                await page.Navigation.PushAsync(new NewSuitRiskAssessment(fund));
                                            }
                                            else if (chkruleMF.Unrated.GetValueOrDefault("").ToUpperInvariant() == "Y" || chkruleMF.FxRisk.GetValueOrDefault("").ToUpperInvariant() == "Y" ||
                                              chkruleMF.RiskConfFlag.GetValueOrDefault("").ToUpperInvariant() == "Y" ||
                                              !chkruleMF.ConsentMessageEN.IsNullOrEmpty() && !chkruleMF.ConsentMessageTH.IsNullOrEmpty())
                                            {
                                                // RiskConfFlag "Y" is carried into the transaction
                                                // as RiskHigher before the agreement page is built
                                                // from it.
                                                if (chkruleMF.RiskConfFlag.GetValueOrDefault("").ToUpperInvariant() == "Y")
                                                    tranfund.RiskHigher = true;

                                                webview = new WebViewPage(fund, MutualFundResources.MFBack, MutualFundResources.TitleRisk,
                                                    StringResources.button_back, TransactionType.BuyFund, 0,
                                                    MFWebViewMode.HigherRiskAgreement, tranfund, this, chkruleMF);

                                                // Marks the agreement page as an RSP flow, and as an
                                                // edit when isUpdate is set.
                                                webview.isRSPTransaction = true;
                                                if (isUpdate)
                                                {
                                                    webview.isEditRSPMutualFund = true;
                                                }
                                                await page.Navigation.PushAsync(webview);
                                            }
                                            else
                                            {

                                                // Without any risk flags the confirm page opens
                                                // directly, flagged as RSP and passed the update
                                                // state.
                                                var FillEXSF = false.ToString().ToUpper();
                                                fund.WayChoose = NewSuitWayChooseType.SellBuy;
                                                await page.Navigation.PushAsync(
                                                  new MutualFundConfirm(fund, tranfund, FillEXSF, true, isUpdate));
                                            }

                                        }
                                        else if (tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0478")
                                            || tranfund.ErrorCode.GetValueOrDefault("")
                                                .ToUpperInvariant()
                                                .Equals("M0492") ||
                                            tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0056"))
                                        {
                                            // M0478, M0492 and M0056 are shown as a plain alert
                                            // that keeps the user on the transfer page, with the
                                            // generic text used when the message is blank.
                                            tranfund.ErrorMessage = tranfund.ErrorMessage.IsNullOrEmpty()
                                                ? StringResources.error_message_unexpected
                                                : tranfund.ErrorMessage;
                                            await page.DisplayAlert(StringResources.error_title, tranfund.ErrorMessage,
                                                StringResources.error_button_ok);
                                        }
                                        else
                                        {
                                            var err = new TransactionEntity();
                                            // When both entities report errors, the rule error's
                                            // code and message take priority over the
                                            // transaction's.
                                            err.ErrorCode = chkruleMF.IsError() ? chkruleMF.ErrorCode : tranfund.ErrorCode;
                                            err.ErrorMessage = chkruleMF.IsError() ? chkruleMF.ErrorMessage : tranfund.ErrorMessage;
                                            err.TransactionType = TransactionType.BuyFund;
                                            err.isUpdate = isUpdate;
                                            err.MFAOAccountNo = tranfund.FundHolderAccNo;
                                            err.ErrorMessage = err.ErrorMessage.IsNullOrEmpty()
                                                ? StringResources.error_message_unexpected
                                                : err.ErrorMessage;
                                            var error = new TransferUnsuccessPage(err, false, false);
                                            await NavigationUtils.PushAndRemoveNavigationStack(page, error);
                                        }
                                    }
                                    else
                                    {
                                        var err = new TransactionEntity();
                                        err.ErrorCode = chkruleMF.IsError() ? chkruleMF.ErrorCode : tranfund.ErrorCode;
                                        err.ErrorMessage = chkruleMF.IsError() ? chkruleMF.ErrorMessage : tranfund.ErrorMessage;
                                        // The transaction type comes from the fund here, whereas
                                        // the branch above always uses BuyFund.
                                        err.TransactionType = fund.tranType;
                                        err.isUpdate = isUpdate;
                                        err.MFAOAccountNo = tranfund.FundHolderAccNo;
                                        err.ErrorMessage = err.ErrorMessage.IsNullOrEmpty()
                                            ? StringResources.error_message_unexpected
                                            : err.ErrorMessage;
                                        var error = new TransferUnsuccessPage(
                                          err, false, false);
                                        await NavigationUtils.PushAndRemoveNavigationStack(page, error);
                                    }

                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // Runs after the loop or after an exception, because the catch above has
                        // an empty body and control falls through to this line.
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                }
            }
        }

        /// <summary>
        /// Update from account visual component according to the specified value.
        /// </summary>
        /// <param name="imageView">Image view.</param>
        /// <param name="label">Label.</param>
        /// <param name="smallLabel">Small label.</param>
        /// <param name="availableLabel">Available label.</param>
        /// <param name="selectedAccount">AccountEntity.</param>
        public async void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // Exceptions from the lookups or view updates below are caught and left without any
            // message.
            try
            {
                var account = new AccountEntity();
                // With no selection, the main account is fetched and the method returns without
                // changing any of the views.
                if (selectedAccount == null)
                {
                    // not select account yet.
                    account = await MutualFundExtension.GetMainAccount(null);
                    return;
                }
                else if (selectedAccount is AccountEntity)
                {
                    // select account.
                    account = selectedAccount as AccountEntity;

                    var primaryLabelText = AccountUtils.GetDisplayAccountNickName(account);
                    var secondaryLabelText = AccountUtils.GetTypeMaskAccount(account.AccNo);
                    // The bank image is looked up by the fixed code "025" and is shown only for
                    // accounts that are not credit cards.
                    var imgSrc = new Image { Source = MutualFundUtils.GetBankImage("025", false) };

                    // Credit cards use the circle card image in both image views, with different
                    // flag arguments for each view; other accounts get the circle account image
                    // and the bank image.
                    defaultImageView.Source = account.AccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountCreditCardImage(account, true, false) : AccountUtils.GetCircleAccountImage(account);
                    imageView.Source = account.AccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountCreditCardImage(account, false, true) : imgSrc.Source;
                    label.Text = primaryLabelText;
                    smallLabel.Text = secondaryLabelText;
                    // An account with an error or no ledger balance shows the not-available text
                    // instead of an amount.
                    if (account.IsError() || !account.LedgerBal.HasValue)
                    {
                        availableLabel.Text = TransferResources.transfer_label_not_available;
                    }
                    else
                    {
                        if (((AccountEntity)selectedAccount).AccType == AccountType.CreditCard)
                        {
                            // The N2 format gives two decimals with group separators in the
                            // current culture; for example, a limit of 1234.5 shows as "1,234.50"
                            // under English culture. An empty CurrencyCode falls back to the THB
                            // resource text.
                            availableLabel.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", $"{account.AvailCreditLimit:N2}").Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                        }
                        else
                        {
                            availableLabel.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", $"{account.AvailBal:N2}").Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        ///  Update to account visual component according to the specified value.
        /// </summary>
        /// <param name="imageView">Image view.</param>
        /// <param name="label">Label.</param>
        /// <param name="smallLabel">Small label.</param>
        /// <param name="availableLabel">Available label.</param>
        /// <param name="selectedAccount">MutualFundInfoEntity.</param>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            // With nothing selected, the generic circle image and the placeholder text are shown
            // and the small label is cleared. Selections of any other type leave the views
            // unchanged.
            if (selectedAccount == null)
            {
                // not select account yet.
                imageView.Source = ImageSource.FromResource(
                    "BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_to_other_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is MutualFundInfoEntity)
            {
                var fundAccount = selectedAccount as MutualFundInfoEntity;
                var fundCode = fundAccount.FundCode.GetValueOrDefault("").Trim();
                // Thai language prefers the Thai name and falls back to English; any other
                // language prefers English and falls back to Thai. If both are missing, the name
                // is empty.
                var fundName = PrinoMex.Current.Language.ToUpper() == "TH" ? fundAccount.FundNameTH.GetValueOrDefault(fundAccount.FundNameEN.GetValueOrDefault("")) : fundAccount.FundNameEN.GetValueOrDefault(fundAccount.FundNameTH.GetValueOrDefault(""));

                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf.png");

                label.Text = fundCode;
                smallLabel.Text = fundName.Trim();
            }
        }

        /// <summary>
        /// Does nothing, so the web view page's controls keep the state they were created with.
        /// </summary>
        public void OnLoadForm(WebViewPage page, object sourceData, Grid checkBox, CustomWebView term_conds, CustomWebView remark, Label titleHeader, SyrorelBackNavigationBar backNav, SyrorelCloseNavigationBar closeNav, Button agree)
        {

        }

        #endregion


        /// <summary>
        /// Returns false when either side has an error with a blank message, which makes the
        /// immediate-purchase loop try again. For example, (true, false, "", "x") gives false,
        /// while (true, false, "Insufficient", null) gives true.
        /// </summary>
        private bool CheckError(bool checktran, bool checkacc, string mstran, string msacc)
        {
            var __bool = true;
            if ((checktran && mstran.IsNullOrEmpty() || (checkacc && msacc.IsNullOrEmpty())))
            {
                __bool = false;
            }
            return __bool;
        }
    }
}
