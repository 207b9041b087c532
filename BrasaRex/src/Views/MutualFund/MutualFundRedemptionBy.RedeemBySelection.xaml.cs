/*
 * Handles the tap that confirms how a mutual fund sell or switch is measured: all units,
 * BathAmount or UnitsAmount, as picked through setNumber. For a one-off order it sends the
 * transaction to the server up to three times. It then opens an error dialog, an unexpected-error
 * page, a higher-risk agreement web view or the confirm page. For a recurring (RSP) order it runs
 * CheckRSPButton_Clicked and hands the order to RequestRspTransaction. Before any switch,
 * CheckNewSuitExpire can send the user to a new suitability assessment or to the overview. A
 * full-screen waiting sign covers the server work and is removed afterwards or in the outer catch.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundRedemptionBy : ContentPage
    {       
        /// <summary>
        /// Reads the page fields setNumber, TxtEntryNumber, Schedule, SetRecurring, isUpdate,
        /// _funEntity and _accEntity, and writes selected, SuitExpire, MFAOInfo and RSPFunction.
        /// </summary>
        public async void SelectedRedeemBy_Clicked(object sender, EventArgs e)
        {
            // A new selection object is made on every tap, so the type from an earlier tap is
            // never reused.
            selected = new SelecetedEntityOfRedeemBy();

            // Only 1, 2 and 3 are mapped to a type. Any other setNumber returns here, before the
            // waiting sign is shown and before _funEntity is changed.
            if(setNumber == 1)
            {
                selected.Type = TypeMutualFundRedemptionBy.AllOfUnits;
            }
            else if (setNumber == 2)
            {
                selected.Type = TypeMutualFundRedemptionBy.BathAmount;
            }
            else if (setNumber == 3)
            {
                selected.Type = TypeMutualFundRedemptionBy.UnitsAmount;
            }
            else
            {
                return;
            }

            try
            {
                // The chosen type is stored on _funEntity as its GetHashCode value before either
                // branch runs. Both the one-off and the RSP paths then work from this entity.
                _funEntity.AmountType = selected.Type.GetHashCode();

                // The one-off path runs when the schedule is Now, or whenever the recurring
                // control is hidden. A non-Now schedule left over while SetRecurring is invisible
                // is therefore ignored.
                if (Schedule.RecurringType == RecurringType.Now || !SetRecurring.IsVisible)
                {
                    #region Not RSP
                    if (_funEntity.tranType == TransactionType.SellFund)
                    {
                        #region Edit & Normal
                        FullWaitingSign.ShowWaitingSign(this);
                        TransactionFundEntity tranfund;

                        MutualFundInfoEntity fund = _funEntity;
                        AccountEntity acc = _accEntity;


                        string amt = null;
                        if (selected.Type == TypeMutualFundRedemptionBy.AllOfUnits)
                        {
                            // "All units" sends the whole unit balance with four decimals; for
                            // example, 1234.5 becomes "1,234.5000" under an en-US culture. The
                            // group separator comes from the current culture.
                            amt = string.Format("{0:N4}", _funEntity.UnitBAL);
                        }
                        else
                        {
                            // Any other type sends the user's entry through the same four-decimal
                            // pattern.
                            amt = string.Format("{0:N4}", TxtEntryNumber);
                        }

                        // Retry loop: it makes at most three server calls, and the outcome is
                        // handled only once. When CheckError returns true, or on the third pass (i
                        // == 2), i is set to 4 and then incremented to 5, which ends the loop. A
                        // false result with i at 0 or 1 retries.
                        int i = 0;
                        while (i < 3)
                        {
                            tranfund = await PrinoMex.Current.Connection.TransactionMutualFund(fund, amt, Schedule.RecurringType.GetHashCode().ToString(), "");
                            if (CheckError(tranfund.IsError(), false, tranfund.ErrorMessage, null) || i == 2)
                            {
                                i = 4;
                                // Three outcomes. An error with a message and a code other than
                                // "99999" shows the fund error dialog. An error with an empty
                                // message, or with code "99999", opens the failure page. No error
                                // at all goes to the confirm page.
                                if (tranfund.IsError() && !ExtentionStaticClass.IsNullOrEmpty(tranfund.ErrorMessage) && tranfund.ErrorCode != "99999")
                                {
                                    await ErrorUtils.ShowFundErrorDialog(this, tranfund, _funEntity);
                                }
                                else if (tranfund.IsError() && (ExtentionStaticClass.IsNullOrEmpty(tranfund.ErrorMessage) || tranfund.ErrorCode == "99999"))
                                {
                                    // The failure entity carries the server code, the fund holder
                                    // account number and isUpdate.
                                    TransactionEntity transError = new TransactionEntity
                                    {
                                        ErrorCode = tranfund.ErrorCode,
                                        ErrorMessage = tranfund.ErrorMessage,
                                        TransactionType = TransactionType.SellFund,
                                        isUpdate = isUpdate,
                                        MFAOAccountNo = tranfund.FundHolderAccNo,
                                    };

                                    // The server message set in the initializer is replaced, so
                                    // the failure page always shows the generic unexpected-error
                                    // text.
                                    transError.ErrorMessage = BrasaRex.Resources.StringResources.error_message_unexpected;
                                    TransferUnsuccessPage unsuccessPage = new TransferUnsuccessPage(transError, false, false);

                                    // The failure page is opened through
                                    // PushAndRemoveNavigationStack rather than a plain push.
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, unsuccessPage);
                                }
                                else
                                {
                                    // The confirm page receives the flag as the string "FALSE".
                                    string IsChecked = false.ToString().ToUpper();
                                    await Navigation.PushAsync(new MutualFundConfirm(_funEntity, tranfund, IsChecked));
                                }
                            }
                            i++;
                        }

                        // Runs after the loop ends, whichever of the three outcomes was taken.
                        FullWaitingSign.RemoveWaitingSign(this);
                        amt = null;
                        #endregion

                    }
                    else if (_funEntity.tranType == TransactionType.SwitchFund)
                    {
                        #region Edit
                        FullWaitingSign.ShowWaitingSign(this);
                        TransactionFundEntity tranfund;

                        MutualFundInfoEntity fund = _funEntity;
                        MutualFundInfoEntity tofund = _funEntity.mutualFundInfoEntityTo;

                        string amt = null;

                        // The suitability result is kept in the SuitExpire field. A null result
                        // skips everything below and shows the session-state error alert instead.
                        SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(false);
                        if (SuitExpire != null)
                        {
                            // "M0144" asks the user to renew suitability. OK fills MFAOInfo from
                            // ResultID and ResultValue and opens NewSuitRiskAssessment. Cancel
                            // goes to the overview. No transaction is sent either way.
                            if (SuitExpire.ErrorCode == "M0144")
                            {
                                if (await page.DisplayAlert(BrasaRex.Resources.MutualFundResources.SuitExpire_Header, BrasaRex.Resources.MutualFundResources.SuitExpire_msg, BrasaRex.Resources.RegisterResources.OK, BrasaRex.Resources.RegisterResources.CANCEL))
                                {
                                    MFAOInfo.Name = SuitExpire.ResultID;
                                    MFAOInfo.Lastname = SuitExpire.ResultValue;
                                    MFAOInfo.WayChoose = NewSuitWayChooseType.SellBuy;
                                    await NavigationUtils.PushPageWithoutTabBar(page, new BrasaRex.Views.MFAO.NewSuit.NewSuitRiskAssessment(MFAOInfo));

                                }
                                else
                                {
                                    NavigationUtils.GoToOverviewPage();
                                }
                            }
                            else if (SuitExpire.ErrorCode == "M0740")
                            {
                                // The alert is queued on the main thread and not awaited. The
                                // method goes on at once, so the waiting sign is removed before
                                // the user answers.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, BrasaRex.Resources.RegisterResources.OK))
                                    {
                                        NavigationUtils.GoToOverviewPage();
                                    }
                                });
                            }
                            else
                            {
                                // The switch goes ahead only when CheckFlipOA returns true.
                                // Otherwise nothing is sent and only the waiting sign is removed.
                                if (await MutualFundUtils.CheckFlipOA(this, _funEntity, false))
                                {
                                    // The rule-check request is built once, before the retry loop.
                                    // It uses the trimmed source account and destination fund code
                                    // with a fixed transaction code, and the same request is sent
                                    // on every pass.
                                    ParamMutualFundRule check = new ParamMutualFundRule();
                                    check.AccountNo = _funEntity.MFAccountNo.Trim();
                                    check.TransCode = "72";
                                    check.FundCode = _funEntity.FundCode;
                                    check.ToFundCode = _funEntity.mutualFundInfoEntityTo.FundCode.Trim();

                                    if (selected.Type == TypeMutualFundRedemptionBy.AllOfUnits)
                                    {
                                        amt = string.Format("{0:N4}", _funEntity.UnitBAL);
                                    }
                                    else
                                    {
                                        amt = string.Format("{0:N4}", TxtEntryNumber);
                                    }

                                    int i = 0;
                                    while (i < 3)
                                    {
                                        // Each pass makes two calls, the transaction and the
                                        // account-and-fund rule check, so three passes can make up
                                        // to six server calls.
                                        tranfund = await PrinoMex.Current.Connection.TransactionMutualFund(fund, amt, Schedule.RecurringType.GetHashCode().ToString(), "");
                                        TransactionFundEntity transError = tranfund;

                                        MutualFundRuleEntity result = await PrinoMex.Current.Connection.CheckAccountAndFundRule(check);

                                        // Both results feed CheckError. The loop stops on a true
                                        // result or on the third pass, the same way as in the sell
                                        // loop.
                                        if (CheckError(transError.IsError(), result.IsError(), transError.ErrorMessage, result.ErrorMessage) || i == 2)
                                        {
                                            i = 4;
                                            // Order of precedence: a transaction error with a
                                            // message comes first, then a rule error with a
                                            // message. After that come the unexpected cases, and
                                            // only when neither result needs these does the risk
                                            // check run.
                                            if (transError.IsError() && !ExtentionStaticClass.IsNullOrEmpty(transError.ErrorMessage) && transError.ErrorCode != "99999")
                                            {
                                                await ErrorUtils.ShowFundErrorDialog(this, transError, _funEntity);
                                            }
                                            else if (result.IsError() && !ExtentionStaticClass.IsNullOrEmpty(result.ErrorMessage) && result.ErrorCode != "99999")
                                            {
                                                await ErrorUtils.ShowErrorDialog(page, result);
                                            }
                                            else if ((transError.IsError() && ExtentionStaticClass.IsNullOrEmpty(transError.ErrorMessage)) ||
                                                    (result.IsError() && ExtentionStaticClass.IsNullOrEmpty(result.ErrorMessage)) ||
                                                    (transError.ErrorCode == "99999" || result.ErrorCode == "99999"))
                                            {
                                                TransactionEntity transEntity = new TransactionEntity
                                                {
                                                    ErrorCode = transError.IsError() ? transError.ErrorCode : result.ErrorCode,
                                                    ErrorMessage = transError.IsError() ? transError.ErrorMessage : result.ErrorMessage,
                                                    TransactionType = TransactionType.SwitchFund,
                                                    isUpdate = isUpdate,
                                                    MFAOAccountNo = transError.FundHolderAccNo,
                                                };


                                                transEntity.ErrorMessage = BrasaRex.Resources.StringResources.error_message_unexpected;
                                                TransferUnsuccessPage unsuccessPage = new TransferUnsuccessPage(transEntity, false, false);

                                                await NavigationUtils.PushAndRemoveNavigationStack(page, unsuccessPage);
                                            }
                                            else
                                            {
                                                // A null RiskHigher counts as false. The agreement
                                                // page opens if the fund is riskier, unrated or has
                                                // FX risk, or if both the English and Thai consent
                                                // messages are present. Otherwise the order goes
                                                // straight to confirmation.
                                                if ((transError.RiskHigher ?? false) || result.Unrated == "Y" || result.FxRisk == "Y" || (!ExtentionStaticClass.IsNullOrEmpty(result.ConsentMessageEN) && !ExtentionStaticClass.IsNullOrEmpty(result.ConsentMessageTH)))
                                                {
                                                    // Both the transaction result and the rule result
                                                    // are passed to the web view.
                                                    await Navigation.PushAsync(new WebViewPage(_funEntity
                                                                        , BrasaRex.Resources.MutualFundResources.MFBack, BrasaRex.Resources.MutualFundResources.TitleHigherRiskAgreement
                                                                        , BrasaRex.Resources.StringResources.button_back, TransactionType.SwitchFund, 0
                                                                        , MFWebViewMode.HigherRiskAgreement, transError, null, result));
                                                }
                                                else
                                                {
                                                    string IsChecked = false.ToString().ToUpper();
                                                    await Navigation.PushAsync(new MutualFundConfirm(_funEntity, transError, IsChecked));
                                                }
                                            }
                                        }
                                        // Cleared after each pass, so the next pass holds only its
                                        // own response.
                                        transError = null;
                                        i++;
                                    }
                                    check = null;
                                }
                            }
                        }
                        else
                        {
                            // Reached when CheckNewSuitExpire returned null. The alert is queued
                            // and not awaited.
                            Device.BeginInvokeOnMainThread(async () => {
                                await page.DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK);
                            });
                        }

                        // Removed on every switch outcome, including after the user has been sent
                        // to the risk assessment or the overview.
                        FullWaitingSign.RemoveWaitingSign(this);
                        amt = null;

                        #endregion

                    }
                    #endregion
                }
                else
                {
                    #region RSP

                    #region Checker
                    // RSP branch: the recurring schedule is in effect and the recurring control is
                    // visible.
                    FullWaitingSign.ShowWaitingSign(this);
                    // Fresh values for this tap, so nothing from an earlier tap carries over.
                    var newSet = new MutualFundInfoEntity();
                    var fund = new MutualFundInfoEntity();
                    var resultList = new ResultList();
                    var tranfund = new TransactionFundEntity();
                    var chkResult = new MutualFundRuleEntity();
                    var transError = new TransactionEntity();
                    var checkSuit = false;
                    // Only editing sets RSPFunction to Update. Otherwise the value already on the
                    // page is kept.
                    if (isUpdate)
                    {
                        RSPFunction = RSPTranFunction.Update;
                    }
                    // Nothing is sent unless CheckRSPButton_Clicked returns true. The waiting sign
                    // is still removed at the end.
                    if (CheckRSPButton_Clicked())
                    {
                        try
                        {
                            #region
                            fund = _funEntity;
                            // The account is reset here. Only the sell path puts _accEntity back,
                            // so a switch goes on with an empty AccountEntity.
                            fund.accEntity = new AccountEntity();

                            // amount is passed on to RequestRspTransaction below.
                            string amount = null;
                            if (selected.Type == TypeMutualFundRedemptionBy.AllOfUnits)
                            {
                                amount = string.Format("{0:N4}", _funEntity.UnitBAL);
                            }
                            else
                            {
                                amount = string.Format("{0:N4}", TxtEntryNumber);
                            }

                            if (fund.tranType.Equals(TransactionType.SellFund))
                            {
                                fund.accEntity = _accEntity;
                                // A sell is handed on with checkSuit false and without a
                                // suitability check.
                                RequestRspTransaction(fund, amount, checkSuit);
                            } //end sell fund
                            else if (fund.tranType.Equals(TransactionType.SwitchFund))
                            {
                                MutualFundInfoEntity tofund = _funEntity.mutualFundInfoEntityTo;
                                // The destination fund is copied onto the fund being sent.
                                fund.mutualFundInfoEntityTo = tofund;

                                // Same suitability gate as the one-off switch. "M0144" and "M0740"
                                // divert the user, and a null result shows the session-state
                                // alert.
                                SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(false);
                                if (SuitExpire != null)
                                {
                                    if (SuitExpire.ErrorCode == "M0144")
                                    {
                                        if (await page.DisplayAlert(BrasaRex.Resources.MutualFundResources.SuitExpire_Header, BrasaRex.Resources.MutualFundResources.SuitExpire_msg, BrasaRex.Resources.RegisterResources.OK, BrasaRex.Resources.RegisterResources.CANCEL))
                                        {
                                            MFAOInfo.Name = SuitExpire.ResultID;
                                            MFAOInfo.Lastname = SuitExpire.ResultValue;
                                            MFAOInfo.WayChoose = NewSuitWayChooseType.SellBuy;
                                            await NavigationUtils.PushPageWithoutTabBar(page, new BrasaRex.Views.MFAO.NewSuit.NewSuitRiskAssessment(MFAOInfo));
                                        }
                                        else
                                        {
                                            NavigationUtils.GoToOverviewPage();
                                        }
                                    }
                                    else if (SuitExpire.ErrorCode == "M0740")
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            if (await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, BrasaRex.Resources.RegisterResources.OK))
                                            {
                                                NavigationUtils.GoToOverviewPage();
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // Only a switch whose suitability check raised no blocking
                                        // code marks checkSuit for RequestRspTransaction.
                                        checkSuit = true;
                                        RequestRspTransaction(fund, amount, checkSuit);
                                    }
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () => {
                                        await page.DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK);
                                    });
                                }
                            }
                            #endregion
                        }
                        catch (Exception ex) { }
                    }

                    FullWaitingSign.RemoveWaitingSign(this);
                    #endregion

                    #endregion
                }
            }
            catch (Exception)
            {
                // Exceptions from the one-off path end here. They only remove the waiting sign,
                // and the user sees no error.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }        
    }

    /// <summary>
    /// Holds the user's redemption choice. This handler sets only Type, and the other properties
    /// are left at their defaults.
    /// </summary>
    public class SelecetedEntityOfRedeemBy
    {
        public TypeMutualFundRedemptionBy Type { get; set; }
        public string Title { get; set; }
        public bool IsShowIcon { get; set; }
        public Style LblStyle { get; set; }
    }
}
