/*
 * Sends a regular savings plan request for a mutual fund using this page's Schedule and
 * RSPFunction, then chooses the next screen from the reply. RequestRspTransaction calls the
 * connection up to three times until the reply list is non-empty. It then reads the entry with ID
 * "RT" as the transaction and the entry with ID "CF" as the rule check. Sell requests go to the
 * confirm page or to an error. Switch requests with checkSuit set also pass through suitability,
 * risk-agreement or risk-assessment pages. The one-line helpers show fixed alerts against the page
 * held in the page field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.Utils;
using BrasaRex.Utils;
using BrasaRex.Views.Authen;
using BrasaRex.Views.BookBank;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundRedemptionBy : ContentPage
    {
        /// <summary>
        /// Shows the suitability-expired message and returns to the overview page only when the
        /// alert reports true.
        /// </summary>
        private async void ShowSuitExpireAlert() { { if (await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK)) { NavigationUtils.GoToOverviewPage(); } return; } }
        /// <summary>
        /// Removes the page held in the page field from its own navigation stack; the argument is
        /// not read.
        /// </summary>
        private void RemoveCurrentPage(object s) { { this.page.Navigation.RemovePage(page); return; } }
        /// <summary>
        /// Shows the transaction-session-state error on the page held in the page field, with a
        /// single OK button.
        /// </summary>
        private async void ShowSessionStateAlert() { { await this.page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK); return; } }
        /// <summary>
        /// Same behaviour as ShowSuitExpireAlert: returns to the overview page only when the alert
        /// reports true.
        /// </summary>
        private async void ShowSuitExpireAlertAgain() { { if (await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK)) { NavigationUtils.GoToOverviewPage(); } return; } }
        /// <summary>
        /// Same alert as ShowSessionStateAlert.
        /// </summary>
        private async void ShowSessionStateAlertAgain() { { await this.page.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK); return; } }

        /// <summary>
        /// Being async void, callers cannot await it. Any navigation or alert happens inside, and a
        /// thrown exception is not returned to the caller.
        /// </summary>
        private async void RequestRspTransaction(MutualFundInfoEntity fund, string amount, bool checkSuit)
        {
            // Counts attempts. It is set to 4 once a reply is handled, so the increment at the end
            // pushes it past the loop limit.
            int count = 0;
            do
            {
                // The waiting sign is shown again on every attempt and hidden at the end of that
                // attempt, once its alert or navigation is done.
                FullWaitingSign.ShowWaitingSign(this);
                // Dates are sent as eight-digit year-month-day text with the invariant culture, so
                // the device culture's calendar cannot change the digits.
                var resultList = await PrinoMex.Current.Connection.RequestRSPMutualFundTransaction(fund, amount,
                    this.Schedule.RecurringType,
                    this.Schedule.StartDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                    this.Schedule.EndDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                    this.Schedule.MonthlyDate,
                    this.Schedule.WeeklyDate,
                    this.RSPFunction);
                // An empty reply is retried. Trace: attempt one has count 0 and attempt two has
                // count 1, both skipped. On attempt three count is 2, so the reply is handled even
                // if empty and falls to the generic error page.
                if (resultList.Result.Count() > 0 || count == 2)
                {
                    count = 4;
                    // Result IDs are upper-cased before comparing, so "rt" and "RT" both match.
                    // Only the first match of each ID is used.
                    var resultEntity = resultList.Result.FirstOrDefault(rs => rs.ResultID.ToUpperInvariant().Equals("RT"));
                    var chkResult = resultList.Result.FirstOrDefault(rs => rs.ResultID.ToUpperInvariant().Equals("CF"));
                    // A missing or empty "CF" entry yields a blank rule entity, so the later
                    // IsError and flag checks still have an object to read.
                    var chkResult1 = chkResult != null && !string.IsNullOrEmpty(chkResult.ResultValue)
                        ? JsonConvert.DeserializeObject<MutualFundRuleEntity>(chkResult.ResultValue)
                        : new MutualFundRuleEntity();
                    // Set before any branching, so the derivative value is copied onto the fund
                    // even when the request then fails.
                    fund.DerivertConfirm = chkResult1.Derivative;
                    TransactionFundEntity tranfund = null;

                    // Without a usable "RT" entry there is no transaction to confirm, and the code
                    // goes straight to the unsuccess page.
                    if (resultEntity != null && !string.IsNullOrEmpty(resultEntity.ResultValue))
                    {
                        tranfund = JsonConvert.DeserializeObject<TransactionFundEntity>(resultEntity.ResultValue);

                        if (fund.tranType.Equals(TransactionType.SellFund))
                        {
                            // if check error status
                            if (tranfund.IsError())
                            {
                                // These three error codes are shown as an alert that keeps the
                                // user on this page. All other errors replace the page with the
                                // unsuccess page.
                                if (tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0478")
                                || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0492")
                                || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0056")
                                )
                                {
                                    // Falls back to the generic message so the alert never shows
                                    // an empty body.
                                    tranfund.ErrorMessage = tranfund.ErrorMessage.IsNullOrEmpty() ? StringResources.error_message_unexpected : tranfund.ErrorMessage;
                                    await this.DisplayAlert(StringResources.error_title, tranfund.ErrorMessage, StringResources.error_button_ok);
                                }
                                else
                                {

                                    var transError = new TransactionEntity();
                                    transError.ErrorCode = tranfund.ErrorCode;
                                    transError.ErrorMessage = tranfund.ErrorMessage;
                                    transError.TransactionType = TransactionType.SellFund;
                                    transError.isUpdate = this.isUpdate;
                                    transError.MFAOAccountNo = tranfund.FundHolderAccNo;
                                    transError.ErrorMessage = transError.ErrorMessage.IsNullOrEmpty() ? StringResources.error_message_unexpected : transError.ErrorMessage;
                                    // The local named page hides the page field inside this block,
                                    // which is why the field is written as this.page on the next
                                    // line.
                                    var page = new Transfer.TransferUnsuccessPage(transError, false, false);
                                    await NavigationUtils.PushAndRemoveNavigationStack(this.page, page, 1);
                                }
                            }
                            else
                            {
                                // The third argument is the text "FALSE", produced from a bool and
                                // upper-cased.
                                await Navigation.PushAsync(new MutualFundConfirm(fund, tranfund, false.ToString().ToUpper(), true, isUpdate));
                            }
                        }
                        else if (fund.tranType.Equals(TransactionType.SwitchFund) && checkSuit)
                        {
                            // Parses the "CF" entry again. When it is missing, the blank entity is
                            // given code 9999 and the generic message so the error branch below is
                            // taken.
                            if (chkResult != null && !string.IsNullOrEmpty(chkResult.ResultValue))
                            {
                                chkResult1 = JsonConvert.DeserializeObject<MutualFundRuleEntity>(chkResult.ResultValue);
                            }
                            else
                            {
                                chkResult1.ErrorCode = "9999";
                                chkResult1.ErrorMessage = StringResources.error_message_unexpected;
                            }

                            // if check error status
                            var webview = new WebViewPage();
                            // Only when both the transaction and the rule check report no error
                            // are the suitability and risk flags examined.
                            if (!tranfund.IsError() && !chkResult1.IsError())
                            {
                                // A suitability flag of "X" or "D" sends the user through a new
                                // risk assessment. It is checked first, so it wins over the risk
                                // flags below.
                                if (chkResult1.SuitabilityResultFlag.GetValueOrDefault("").ToUpperInvariant() == "X" || chkResult1.SuitabilityResultFlag.GetValueOrDefault("").ToUpperInvariant() == "D")
                                {
                                    fund.WayChoose = NewSuitWayChooseType.SellBuy;
                                    await ErrorUtils.ShowErrorDialog(this.page, chkResult1);
                                    await this.page.Navigation.PushAsync(new Views.MFAO.NewSuit.NewSuitRiskAssessment(fund));
                                }
                                else if (chkResult1.Unrated.GetValueOrDefault("").ToUpperInvariant() == "Y" ||
                                         chkResult1.FxRisk.GetValueOrDefault("").ToUpperInvariant() == "Y"
                                         || chkResult1.RiskConfFlag.GetValueOrDefault("").ToUpperInvariant() == "Y" || (!chkResult1.ConsentMessageEN.IsNullOrEmpty() && !chkResult1.ConsentMessageTH.IsNullOrEmpty()))
                                {
                                    //check risk higher
                                    if (chkResult1.RiskConfFlag.GetValueOrDefault("").ToUpperInvariant() == "Y")
                                    {
                                        // RiskHigher is set only for RiskConfFlag. Unrated, FX
                                        // risk or paired consent messages still open the agreement
                                        // page without it.
                                        tranfund.RiskHigher = true;
                                    }
                                    // The web view takes over the flow from here, carrying the
                                    // fund, transaction and rule data it needs to continue.
                                    webview = new WebViewPage(
                                    fund,
                                    MutualFundResources.MFBack,
                                    MutualFundResources.TitleHigherRiskAgreement,
                                    StringResources.button_back, TransactionType.SwitchFund,
                                    0,
                                    MFWebViewMode.HigherRiskAgreement,
                                    tranfund,
                                    null,
                                    chkResult1);
                                    // Marks the web view as part of a savings plan, and as an edit
                                    // when isUpdate is true.
                                    webview.isRSPTransaction = true;
                                    if (isUpdate) webview.isEditRSPMutualFund = true;
                                    await this.page.Navigation.PushAsync(webview);
                                }
                                else
                                {
                                    // No suitability issue and no risk flag needs acceptance, so
                                    // the flow goes straight to the confirm page.
                                    await Navigation.PushAsync(new MutualFundConfirm(fund, tranfund, false.ToString().ToUpper(), true, isUpdate));
                                }
                            }
                            else
                            {
                                if (tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0478")
                                || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0492")
                                || tranfund.ErrorCode.GetValueOrDefault("").ToUpperInvariant().Equals("M0056")
                                )
                                {
                                    // Unlike the sell branch, this alert has no fallback to the
                                    // generic message.
                                    await this.DisplayAlert(StringResources.error_title, tranfund.ErrorMessage, StringResources.error_button_ok);
                                }
                                else
                                {
                                    var transError = new TransactionEntity();
                                    // A rule-check error takes priority over the transaction error
                                    // for both code and message.
                                    transError.ErrorCode = chkResult1.IsError() ? chkResult1.ErrorCode : tranfund.ErrorCode;
                                    transError.ErrorMessage = chkResult1.IsError() ? chkResult1.ErrorMessage : tranfund.ErrorMessage;
                                    transError.TransactionType = TransactionType.SwitchFund;
                                    transError.isUpdate = this.isUpdate;
                                    transError.MFAOAccountNo = tranfund.FundHolderAccNo;
                                    transError.ErrorMessage = transError.ErrorMessage.IsNullOrEmpty() ? StringResources.error_message_unexpected : transError.ErrorMessage;
                                    var page = new Transfer.TransferUnsuccessPage(transError, false, false);
                                    await NavigationUtils.PushAndRemoveNavigationStack(this.page, page, 1);
                                }
                            }
                        }
                        else
                        {
                            // Reached for a switch without checkSuit and for any other transaction
                            // type; nothing is navigated.
                            await this.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
                        }

                    }
                    else
                    {

                        var transError = new TransactionEntity();
                        // The null-conditional operators are needed because tranfund is always
                        // null on this path.
                        transError.ErrorCode = chkResult1.IsError() ? chkResult1.ErrorCode : tranfund?.ErrorCode;
                        transError.ErrorMessage = chkResult1.IsError() ? chkResult1.ErrorMessage : tranfund?.ErrorMessage;
                        transError.TransactionType = fund.tranType;
                        transError.isUpdate = this.isUpdate;
                        transError.MFAOAccountNo = tranfund?.FundHolderAccNo;
                        transError.ErrorMessage = transError.ErrorMessage.IsNullOrEmpty() ? StringResources.error_message_unexpected : transError.ErrorMessage;
                        var page = new Transfer.TransferUnsuccessPage(transError, false, false);
                        await NavigationUtils.PushAndRemoveNavigationStack(this.page, page, 1);

                    }
                }
                // Runs after every attempt, handled or not, so each show is paired with a remove.
                FullWaitingSign.RemoveWaitingSign(this);
                // After a handled reply count goes from 4 to 5, which ends the loop. After an
                // unhandled one it moves to the next attempt.
                count++;
            }
            while (count < 3);
        }
    }
}
