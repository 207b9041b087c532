/*
 * Drives the bill-payment and top-up flow of a TransferPage. It supplies the source-account and
 * biller pickers and checks amounts. When a biller is chosen it reloads favourites, applies the
 * biller's amount rules and may run a PreBillPayment precheck. On preview confirmation it calls
 * GetEdonationTransaction and then PreBillPayment, handles several error codes and consent
 * prompts, and opens the confirmation or result page. Steps share state through instance fields:
 * OnToAccountSelected sets minAmount/maxAmount for OnAmountSubmitted. ReloadBiller sets
 * selectedBiller for OnPreviewConfirmed. OnPreviewConfirmed sets Available and Message and the
 * consent flags, which later selections and confirmations on the same instance read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using BrasaRex.Models;
using BrasaRex.Views.Cards;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using BrasaRex.Views.TransactionLimit;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// One instance serves one page flow. Its fields carry results from one callback to the next,
    /// so it should not be shared between unrelated transfers.
    /// </summary>
    public class BillPaymentTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// TopUp makes the biller picker a TopUpBillerSelectionView and opens AddBillerPage to
        /// collect the references. It also sends TransactionType.TopUp on confirmation. Normal uses
        /// BillerSelectionView and TransactionType.BillPayment.
        /// </summary>
        public enum PaymentModes
        {
            Normal, TopUp
        }

        public PaymentModes PaymentMode = PaymentModes.Normal;
        /// <summary>
        /// Passed to FromAccountSelectionView. In the biller display it also makes
        /// GetDisplayAccountNo apply to numbers without a dash, which would otherwise go through
        /// GetTypeMaskAccount.
        /// </summary>
        public bool ListV2Mode = false;
        /// <summary>
        /// Filled from an M0520 or M0522 error message during confirmation. Its values are the raw
        /// text after the first colon, ": " plus that text, or "0". Once set, OnToAccountSelected
        /// uses it as the amount.
        /// </summary>
        public string Available { get; set; } = null;
        /// <summary>
        /// Text before the first colon of an M0520 or M0522 error message. It is shown as the alert
        /// body, and for M0522 it is followed by Available.
        /// </summary>
        public string Message { get; set; } = null;

        /// <summary>
        /// Both bounds are cleared on every biller selection and set only for AmtType 3 billers. A
        /// null bound means no limit on that side in OnAmountSubmitted.
        /// </summary>
        private decimal? minAmount;
        private decimal? maxAmount;

        /// <summary>
        /// Tri-state answers where null means not asked yet. The consent answer is kept across
        /// confirmations on this instance. The citizen answer is reset at the start of each
        /// confirmation. The alert flag stops the consent question from being asked a second time
        /// after the second precheck.
        /// </summary>
        private bool? isConsent_EDonation = null;
        private bool? isCheckCitizen_EDonation = null;
        private bool? isAlert_Edonation = null;

        /// <summary>
        /// The selectedAccount argument is not used. The picker is always built with the same fixed
        /// flags plus ListV2Mode.
        /// </summary>
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, false, false, false, false, false, false, true, ListV2Mode);
        }

        /// <summary>
        /// Only the picker type depends on PaymentMode. Both pickers report back through the same
        /// callback.
        /// </summary>
        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            if (PaymentMode == PaymentModes.TopUp)
            {
                return new TopUpBillerSelectionView(callback, true);
            }
            else
            {
                return new BillerSelectionView(callback);
            }
        }

        /// <summary>
        /// The check rejects null, empty and non-numeric text, and any amount that is not above
        /// zero. For example, "12.50" gives true, while "0", "-5" and "abc" give false. Parsing
        /// uses Convert.ToDecimal, so it follows the current culture's number format.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }
            else
            {
                try
                {
                    return Convert.ToDecimal(amount) > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// No check is made on the source account. Every selection is accepted.
        /// </summary>
        public async Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            return true;
        }

        /// <summary>
        /// Cleared at the start of each ReloadBiller and set only when the reload succeeds.
        /// OnPreviewConfirmed reads its AccountNoBiller and BillerID when the target is a
        /// favourite.
        /// </summary>
        BillerEntity selectedBiller = null;

        /// <summary>
        /// Fetches the current biller by its code while a waiting sign is shown. On a null or error
        /// result it queues an alert on the main thread. After the alert it pops the page if the
        /// page's MinimumState is past SelectToAccount, and otherwise returns the page to biller
        /// selection. The failed biller is still returned, so callers must check it themselves.
        /// Because the alert is only queued, this method returns before the user dismisses it.
        /// </summary>
        private async Task<BillerEntity> ReloadBiller(TransferPage page, string brabedexBillerId)
        {
            selectedBiller = null;
            FullWaitingSign.ShowWaitingSign(page);
            BillerEntity biller = await PrinoMex.Current.Connection.GetBillerByBillerCode(brabedexBillerId);
            FullWaitingSign.RemoveWaitingSign(page);

            if(biller == null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert(null, TransferResources.transfer_message_invalid_biller, StringResources.button_ok);
                    if (page.MinimumState > TransferPage.TransferPageState.SelectToAccount)
                    {
                        await page.Navigation.PopAsync();
                    }
                    else
                    {
                        page.BackToState(TransferPage.TransferPageState.SelectToAccount);
                    }
                });
                return biller;
            }

            if (biller != null && biller.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(page, biller);
                    if (page.MinimumState > TransferPage.TransferPageState.SelectToAccount)
                    {
                        await page.Navigation.PopAsync();
                    }
                    else
                    {
                        page.BackToState(TransferPage.TransferPageState.SelectToAccount);
                    }
                });
                return biller;
            }

            selectedBiller = biller;
            return biller;
        }

        /// <summary>
        /// Set by the constructors. With defaultAmount they decide whether UpdateFromAccountDisplay
        /// shows the plain available balance or the outstanding-total layout.
        /// </summary>
        private bool accountdetail_paybill = false;
        private decimal? defaultAmount = null;
        /// <summary>
        /// Fallback for the outstanding total when the account entity has no OutstandingBalance of
        /// its own.
        /// </summary>
        private decimal? outStandingBalanceBill = null;

        /// <summary>
        /// The shorter constructors pass false and nulls to the full one, which gives the plain
        /// available-balance display.
        /// </summary>
        public BillPaymentTransferPageCallback() : this(false, null, null) { }
        public BillPaymentTransferPageCallback(bool __accountdetail_paybill, decimal? __amount) : this(__accountdetail_paybill, __amount, null) { }
        public BillPaymentTransferPageCallback(bool __accountdetail_paybill, decimal? __amount, decimal? __outStandingBalanceBill)
        {
            this.accountdetail_paybill = __accountdetail_paybill;
            this.defaultAmount = __amount;
            this.outStandingBalanceBill = __outStandingBalanceBill;
        }

        /// <summary>
        /// Prepares the amount step for the chosen biller. It resets the limits, resolves the
        /// biller, applies fixed, stepped or ranged amounts and runs a precheck for some templates.
        /// It then applies Available, sets the schedule options and refreshes the Next button. It
        /// returns false on a failed reload, a cancelled top-up popup, a missing source account or
        /// a precheck error.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            // Amount sent to the precheck when nothing above has supplied one, such as a favourite
            // or a biller without Amount or CustAmount.
            int lb = 100;
            // These resets keep a fixed amount, choice list or range from the previously selected
            // biller from carrying over to this one.
            page.FixedAmount = false;
            page.AvailableAmounts = null;
            minAmount = null;
            maxAmount = null;

            decimal? amount = null;
            BillerEntity biller = null;
            if (selectedAccount != null)
            {
                if (selectedAccount is CustFavBillerEntity)
                {
                    var fav = selectedAccount as CustFavBillerEntity;
                    // A favourite with no BRABEDEXBillerId is looked up with code "0". The full biller
                    // is reloaded so the checks below use its current settings.
                    biller = await ReloadBiller(page, (fav.BRABEDEXBillerId ?? 0).ToString());
                    if (biller == null || biller.IsError())
                    {
                        return false;
                    }
                    (selectedAccount as CustFavBillerEntity).BillerInfo = biller;
                }

                else if (selectedAccount is BillerEntity)
                {
                    biller = selectedAccount as BillerEntity;

                    // biller.Amount is the starting amount. CustAmount or the precheck response
                    // below may replace it.
                    amount = biller.Amount;
                    if (PaymentMode == PaymentModes.TopUp)
                    {
                        // Waits until AddBillerPage reports a biller or closes. A null result
                        // means it was closed, so selection stops. The returned references are
                        // copied onto the selected biller for the precheck and confirmation.
                        var bn = await ShowAddBillerPopup(page, biller);
                        if (bn == null)
                        {
                            return false;
                        }

                        biller.Ref1 = bn.Ref1;
                        biller.Ref2 = bn.Ref2;
                        biller.Ref3 = bn.Ref3;
                    }
                    

                    // Only non-favourite billers reach this block. A customer amount replaces the
                    // default, and it locks the field only when IsEditAmount is exactly false, not
                    // when it is null.
                    if (biller.CustAmount != null)
                    {
                        amount = biller.CustAmount;
                        if (biller.IsEditAmount == false)
                        {
                            page.FixedAmount = true;
                        }
                    }
                }

                // AmtType 2 limits input to the semicolon-separated steps. For example,
                // "100;200;500" offers three choices, while "300" alone sets the amount to 300
                // directly.
                if (biller.AmtType == 2)
                {
                    page.AvailableAmounts = biller.AmtStep.Split(';');
                    if (page.AvailableAmounts.Length == 1)
                    {
                        amount = Convert.ToDecimal(page.AvailableAmounts[0]);
                    }
                }
                else if (biller.AmtType == 3)
                {
                    minAmount = biller.AmtMin;
                    maxAmount = biller.AmtMax;
                }

                //call precheck
                if (biller.PaymentTemplate > 1 && biller.PaymentTemplate < 6)
                {
                    if (biller.AmtEditTable == false)
                    {
                        page.FixedAmount = true;
                    }

                    TransactionType transactionType = TransactionType.BillPayment;
                    string toAccountNo = null;
                    string billerCode = null;
                    string ref1 = null;
                    string ref2 = null;
                    string ref3 = null;
                    string taxId = null;
                    string suffix = null;
                    // Favourites send only their saved references and no tax id or suffix. Plain
                    // billers also send TaxId and Suffix.
                    if (selectedAccount is CustFavBillerEntity)
                    {
                        toAccountNo = biller.AccountNoBiller;
                        billerCode = biller.BillerID;
                        var fav = selectedAccount as CustFavBillerEntity;
                        ref1 = fav.Ref1;
                        ref2 = fav.Ref2;
                        ref3 = fav.Ref3;
                    }
                    else if (selectedAccount is BillerEntity)
                    {
                        toAccountNo = biller.AccountNoBiller;
                        billerCode = biller.BillerID;
                        ref1 = biller.Ref1;
                        ref2 = biller.Ref2;
                        ref3 = biller.Ref3;
                        taxId = biller.TaxId;
                        suffix = biller.Suffix;
                    }

                    FullWaitingSign.ShowWaitingSign(page);
                    // A source account must already be chosen as an AccountEntity before the
                    // biller precheck can run.
                    var fromAccount = page.FromAccount as AccountEntity;
                    if (fromAccount == null)
                    {
                        return false;
                    }

                    // The precheck is always an immediate payment dated today. It sends an empty
                    // note and an empty category, and uses the known amount or 100.
                    TransactionEntity response = await PrinoMex.Current.Connection.PreBillPayment(transactionType, RecurringType.Now, DateTime.Today, DateTime.Today, fromAccount.AccNo, toAccountNo, billerCode, amount != null ? amount : lb, "", ref1, ref2, ref3,"", taxId, suffix, null, null, fromAccount.AccID);
                    FullWaitingSign.RemoveWaitingSign(page);
     
                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        });
                        return false;
                    }
                    else
                    {
                        // A numeric ResponseConfirm3 replaces the amount, and zero clears it. For
                        // example, "350.00" gives 350, while "0" leaves the field blank. If the
                        // text can't be parsed, the amount stays unchanged.
                        if (response.ResponseConfirm3 != null)
                        {
                            try
                            {
                                amount = Convert.ToDecimal(response.ResponseConfirm3);
                                if (amount == 0) amount = null;
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // For IsMEA responses, response.Amount takes precedence over
                        // ResponseConfirm3 and follows the same rule that zero clears it.
                        if (response.IsMEA == true)
                        {
                            try
                            {
                                amount = Convert.ToDecimal(response.Amount);
                                if (amount == 0) amount = null;
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }

            // Leading colons and spaces are trimmed. For example, ": 500.00" becomes "500.00" and
            // then 500, and "0" gives an amount of 0. This overrides every amount worked out
            // above.
            if(Available != null)
            {
                amount = Convert.ToDecimal(Available.TrimStart(':', ' '));
            }

            // A null amount leaves the amount field empty for the user to fill in.
            if (amount != null)
            {
                page.Amount = Convert.ToString(amount);
            }
            else
            {
                page.Amount = "";
            }

            bool enableScheduleNow = true;
            bool enableScheduleOnce = true;
            bool enableScheduleRecurring = true;
            // Each of the first three characters of PaymentType enables one schedule when it is
            // '1'. For example, "101" enables now and recurring but not once, and "1" enables only
            // now. An empty or missing PaymentType keeps all three enabled.
            if (biller != null && !biller.PaymentType.IsNullOrEmpty())
            {
                char[] paymentTypes = biller.PaymentType.ToCharArray();
                enableScheduleNow = paymentTypes.Length >= 1 && paymentTypes[0] == '1';
                enableScheduleOnce = paymentTypes.Length >= 2 && paymentTypes[1] == '1';
                enableScheduleRecurring = paymentTypes.Length >= 3 && paymentTypes[2] == '1';
            }
            page.ScheduleNowEnabled = enableScheduleNow;
            page.ScheduleOnceEnabled = enableScheduleOnce;
            page.ScheduleRecurringEnabled = enableScheduleRecurring;

            // A biller with a tax id hides the schedule choice entirely, whatever the PaymentType
            // flags allow.
            if (biller != null && !string.IsNullOrEmpty(biller.TaxId))
            {
                page.HideSchedule();
            }

            // The Next button's state depends on the amount and flags set above, so it is
            // refreshed after they change.
            Device.BeginInvokeOnMainThread(() =>
            {
                page.UpdateNextButton();
            });

            return true;
        }

        /// <summary>
        /// A blank amount counts as 0, so an empty field fails whenever a minimum is set. Bounds
        /// are inclusive. For example, with 100 to 5000, 100 passes, while 50 and 5001 show the
        /// range alert. The alert is queued, not awaited, and the result is returned at once.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            decimal req = !amount.IsNullOrWhiteSpace() ? Convert.ToDecimal(amount) : 0m;
            if((minAmount != null && req < minAmount) || (maxAmount != null && req > maxAmount))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    
                    string message = string.Format(TransferResources.payment_error_amount_range, minAmount, maxAmount);
                    page.DisplayAlert(null, message,  StringResources.button_ok);
                });
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Fire-and-forget confirmation. The page cannot await the outcome, so every path must
        /// remove the waiting sign, and most re-enable Next. First the donation check runs, then a
        /// second PreBillPayment with the real schedule, and finally the consent prompts decide
        /// which page opens.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            page.SetNextButtonEnabled(false);
            FullWaitingSign.ShowWaitingSign(page);

            //call payment transaction
            TransactionType transactionType = (PaymentMode == PaymentModes.TopUp) ? TransactionType.TopUp : TransactionType.BillPayment;
            string toAccountNo = null;
            string billerCode = null;
            string ref1 = null;
            string ref2 = null;
            string ref3 = null;
            string taxId = null;
            string suffix = null;
            bool isFavorite = false;
            // Favourites take the account number and biller code from selectedBiller. This needs
            // OnToAccountSelected to have reloaded this favourite first. Their taxId and suffix
            // stay null, so the donation call receives an empty string.
            if (toAccount is CustFavBillerEntity)
            {
                toAccountNo = selectedBiller.AccountNoBiller;
                billerCode = selectedBiller.BillerID;
                var fav = toAccount as CustFavBillerEntity;
                ref1 = fav.Ref1;
                ref2 = fav.Ref2;
                ref3 = fav.Ref3;
                isFavorite = true;
            }
            else if (toAccount is BillerEntity)
            {
                var to = toAccount as BillerEntity;
                toAccountNo = to.AccountNoBiller;
                billerCode = to.BillerID;
                ref1 = to.Ref1;
                ref2 = to.Ref2;
                ref3 = to.Ref3;
                taxId = to.TaxId;
                suffix = to.Suffix;
                isFavorite = false;
            }

            // The network calls run off the UI thread. Every UI change afterwards is posted back
            // with BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                // The citizen answer is asked fresh on each confirmation, while
                // isConsent_EDonation keeps the earlier consent.
                isCheckCitizen_EDonation = null;
                TransactionEntity response = new TransactionEntity();
                response = await PrinoMex.Current.Connection.GetEdonationTransaction(((AccountEntity)fromAccount).AccNo, taxId + suffix, ((AccountEntity)fromAccount).AccID);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only M0520 and M0522 messages are parsed. For example, "text:1,000.00" gives
                    // Message "text". Available becomes "1,000.00" for M0520, and for M0522 it
                    // becomes ": 1,000.00", or "0" when the part after the colon is "0.00".
                    if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
                    {
                        if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522")
                        {
                            string[] msgActive = response.ErrorMessage.Split(':');
                            Message = msgActive[0];
                            if (msgActive.Length > 1)
                            {
                                if (response.ErrorCode == "M0520")
                                {
                                    Available = msgActive[1];
                                }
                                else
                                {
                                    if (msgActive[1] != "0.00")
                                    {
                                        Available = ": " + msgActive[1];
                                    }
                                    else
                                    {
                                        Available = "0";
                                    }
                                }
                            }
                            else
                            {
                                // An M0520 or M0522 message without a colon cannot supply
                                // Available. The error is shown and the flow stops here.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.RemoveWaitingSign(page);
                                    page.SetNextButtonEnabled(true);
                                    await ErrorUtils.ShowErrorDialog(page, response);
                                });
                                return;
                            }
                        }
                    }

                    // On OK, TransactionLimitMain opens with Available. The page then goes back to
                    // amount entry unless its MinimumState is Preview, in which case Next is
                    // simply re-enabled. Cancel only re-enables Next.
                    if (response.ErrorCode == "M0520")
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                            {
                                await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), null, Available));

                                if (page.MinimumState != TransferPage.TransferPageState.Preview)
                                {
                                    page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                            }
                            else
                            {
                                page.SetNextButtonEnabled(true);
                            }
                        });
                    }
                    else if (response.ErrorCode == "M0522")
                    {
                        // With a non-zero Available, the alert shows Message followed by it, for
                        // example Message + ": 1,000.00". An Available of "0" skips the alert and
                        // just unlocks the page.
                        if (Available != "0")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                if (await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel))
                                {
                                    if (page.MinimumState != TransferPage.TransferPageState.Preview)
                                    {
                                        page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                    }
                                    else
                                    {
                                        page.SetNextButtonEnabled(true);
                                    }
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                            });
                        }
                        else
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        }
                    }
                    else if (response.ErrorCode == "M0537")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            string header = TransactionLimitResources.content_unsuccessful_transaction;
                            string subHeader1 = response.ErrorMessage;
                            ImageSource imgPath = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                            FullWaitingSign.RemoveWaitingSign(page);
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(header, subHeader1, imgPath), 1);
                        });
                    }
                    else
                    {
                        // Errors stop the flow unless EdonationFlow is 4. That case continues into
                        // the consent step and the second PreBillPayment.
                        FullWaitingSign.RemoveWaitingSign(page);
                        if (response.IsError()  && response.EdonationFlow != 4)
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                            page.SetNextButtonEnabled(true);
                        }
                        else
                        {
                            // The consent question uses the agree2 and disagree2 labels and is
                            // asked only while no consent is stored. isAlert_Edonation then stops
                            // the second consent prompt further down. A stored answer is reused
                            // without asking.
                            bool ask = true;
                            if ((response.EDonation ?? false) && isConsent_EDonation == null)
                            {
                                ref2 = response.Ref2;
                                string ok = StringResources.button_agree2;
                                string cancel = StringResources.button_disagree2;
                                ask = await page.DisplayAlert("", response.EDonationAlertMsg, ok, cancel);
                                isAlert_Edonation = true;
                            }
                            else if (isConsent_EDonation != null)
                            {
                                ask = (bool)isConsent_EDonation;
                            }

                            // For category 26, ref2 takes the response's Ref2 if the user agreed
                            // and "0" if they declined. Other categories keep the ref2 resolved
                            // earlier.
                            if (ask && response.EDonationCate == EDonationCate.EDonationCate26)
                            {
                                ref2 = response.Ref2;
                            }
                            if (!ask && response.EDonationCate == EDonationCate.EDonationCate26)
                            {
                                
                                ref2 = "0";
                            }


                            FullWaitingSign.ShowWaitingSign(page);
                            // The second PreBillPayment uses the chosen schedule and dates, the
                            // note and the numeric EDonationCate as text. A blank amount is sent
                            // as 0.
                            response = await PrinoMex.Current.Connection.PreBillPayment(transactionType, recurringType, startDate, endDate, ((AccountEntity)fromAccount).AccNo, toAccountNo, billerCode, !amount.IsNullOrWhiteSpace() ? Convert.ToDecimal(amount) : 0m, note, ref1, ref2, ref3, Convert.ToString((int)response.EDonationCate), taxId, suffix, null, null, ((AccountEntity)fromAccount).AccID);
                            FullWaitingSign.RemoveWaitingSign(page);

                            // The same colon parsing as for the donation-check response fills
                            // Message and Available from this response.
                            if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
                            {
                                if(response.ErrorCode == "M0520" || response.ErrorCode == "M0522")
                                {
                                    string[] msgActive = response.ErrorMessage.Split(':');
                                    Message = msgActive[0];
                                    if (msgActive.Length > 1)
                                    {
                                        if(response.ErrorCode == "M0520")
                                        {
                                            Available = msgActive[1];
                                        }
                                        else
                                        {
                                            if (msgActive[1] != "0.00")
                                            {
                                                Available = ": " + msgActive[1];
                                            }
                                            else
                                            {
                                                Available = "0";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            FullWaitingSign.RemoveWaitingSign(page);
                                            page.SetNextButtonEnabled(true);
                                            await ErrorUtils.ShowErrorDialog(page, response);
                                        });
                                        return;
                                    }
                                }
                            }

                            // The same M0520 handling as above. The waiting sign was already
                            // removed after the call, so removing it again only repeats that step.
                            if (response.ErrorCode == "M0520")
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), null, Available));

                                        if (page.MinimumState != TransferPage.TransferPageState.Preview)
                                        {
                                            page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                        }
                                        else
                                        {
                                            page.SetNextButtonEnabled(true);
                                        }
                                    }
                                    else
                                    {
                                        page.SetNextButtonEnabled(true);
                                    }
                                });
                            }
                            else if (response.ErrorCode == "M0522")
                            {
                                if (Available != "0")
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        FullWaitingSign.RemoveWaitingSign(page);
                                        if (await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel))
                                        {
                                            if (page.MinimumState != TransferPage.TransferPageState.Preview)
                                            {
                                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                            }
                                            else
                                            {
                                                page.SetNextButtonEnabled(true);
                                            }
                                        }
                                        else
                                        {
                                            page.SetNextButtonEnabled(true);
                                        }
                                    });
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                            }
                            else if (response.ErrorCode == "M0537")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    string header = TransactionLimitResources.content_unsuccessful_transaction;
                                    string subHeader1 = response.ErrorMessage;
                                    ImageSource imgPath = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                                    FullWaitingSign.RemoveWaitingSign(page);
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(header, subHeader1, imgPath), 1);
                                });
                            }
                            else
                            {
                                // Here an error shows its dialog and then falls through to
                                // re-enabling Next below. EdonationFlow 4 still counts as success.
                                if (response.IsError() && response.EdonationFlow != 4)
                                {
                                    await ErrorUtils.ShowErrorDialog(page, response);
                                }
                                else
                                {

                                    // A second consent prompt appears only if none was shown or
                                    // stored earlier, and only for service types "10" and "26".
                                    // Type "10" uses the agree and disagree labels, and type "26"
                                    // uses agree2 and disagree2. Otherwise a stored consent is
                                    // reused, or the answer from the first prompt stands.
                                    if ((response.EDonation ?? false) && isConsent_EDonation == null && isAlert_Edonation == null)
                                    {
                                        if (response.EAIBillerServiceType == "10" || response.EAIBillerServiceType == "26")
                                        {
                                            string ok = StringResources.button_agree2;
                                            string cancel = StringResources.button_disagree2;
                                            if(response.EAIBillerServiceType == "10")
                                            {
                                                ok = StringResources.button_agree;
                                                cancel = StringResources.button_disagree;
                                            }
                                            ask = await page.DisplayAlert("", response.EDonationAlertMsg, ok, cancel);
                                        }
                                    }
                                    else
                                    {
                                        if (isConsent_EDonation != null)
                                        {
                                            ask = (bool)isConsent_EDonation;
                                        }
                                    }

                                    // For service type "10", agreement only decides whether the
                                    // confirmation page opens. Declining just returns to the page
                                    // with Next enabled.
                                    if (response.EAIBillerServiceType == "10")
                                    {
                                        if(ask) await NavigationUtils.PushPageWithoutTabBar(page, new PaymentConfirmPage(response, (AccountEntity)fromAccount, toAccount, isFavorite));
                                    }
                                    else
                                    {
                                        if (ask)
                                        {
                                            // EdonationFlow 4 with agreement replaces the page
                                            // with TransferUnsuccessPage built from the response.
                                            if (response.EdonationFlow == 4)
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response), 1);
                                            }
                                            else
                                            {
                                                // Agreement is stored for later confirmations. The
                                                // citizen question is skipped when the response has
                                                // no citizen message, asked once otherwise, and
                                                // reused on later passes. Agreeing opens the
                                                // confirmation page, while disagreeing goes to the
                                                // overview page.
                                                isConsent_EDonation = ask;
                                                if (response.EDonationCitizentMsg.IsNullOrEmpty())
                                                {
                                                    ask = true;
                                                }
                                                else if (isCheckCitizen_EDonation == null)
                                                {
                                                    ask = await page.DisplayAlert("", response.EDonationCitizentMsg, StringResources.button_agree3, StringResources.button_disagree3);
                                                }
                                                else if (isCheckCitizen_EDonation != null)
                                                {
                                                    ask = (bool)isCheckCitizen_EDonation;
                                                }
                                                if (ask)
                                                {
                                                    isCheckCitizen_EDonation = true;
                                                    await NavigationUtils.PushPageWithoutTabBar(page, new PaymentConfirmPage(response, (AccountEntity)fromAccount, toAccount, isFavorite));
                                                }
                                                else
                                                {
                                                    isCheckCitizen_EDonation = false;
                                                    NavigationUtils.GoToOverviewPage();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // After a decline, the confirmation page still opens,
                                            // with Ref2 set to "0" and IsConsentEDonation false
                                            // passed through. The decline is also stored for later
                                            // confirmations.
                                            isConsent_EDonation = false;
                                            response.Ref2 = "0";
                                            response.IsConsentEDonation = false;
                                            await NavigationUtils.PushPageWithoutTabBar(page, new PaymentConfirmPage(response, (AccountEntity)fromAccount, toAccount, isFavorite, response.IsConsentEDonation));
                                        }
                                    }
                                }

                                // Every result of this last branch ends with Next re-enabled, even
                                // after a new page was pushed.
                                page.SetNextButtonEnabled(true);
                            }
                        }
                    }
                });
            });
        }

        /// <summary>
        /// A null account shows the placeholder. An AccountEntity shows its image, nickname, number
        /// and balance text. Other types leave the views unchanged.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                var acc = selectedAccount as AccountEntity;

                defaultImageView.Source = ImageSource.FromResource("");
                imageView.Source = AccountUtils.GetCircleAccountImage(acc);
                label.Text = AccountUtils.GetDisplayAccountNickName(acc);
                // Numbers containing a dash are shown unchanged, while other numbers are masked by
                // GetTypeMaskAccount. ListV2Mode does not change this outcome.
                if (acc.AccNo != null)
                {
                    if (ListV2Mode || acc.AccNo.Contains("-"))
                    {
                        if (!acc.AccNo.Contains("-"))
                        {
                            smallLabel.Text = AccountUtils.GetTypeMaskAccount(acc.AccNo);
                        }
                        else
                        {
                            smallLabel.Text = acc.AccNo;

                        }

                    }
                    else
                    {
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(acc.AccNo);
                    }
                }
                string availableText = "";
                // The plain available balance is used unless the callback was built for
                // account-detail bill payment without a default amount. That case uses a two-line
                // text with the outstanding total first. Amounts use N2, so 1234.5 is shown as
                // "1,234.50" in cultures that group with commas, and an empty CurrencyCode falls
                // back to transfer_thb.
                if (!accountdetail_paybill || (defaultAmount != null))
                {
                    if (acc.IsError() || acc.LedgerBal == null)
                    {
                        availableText = TransferResources.transfer_label_not_available;
                    }
                    else
                    {
                        availableText = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", acc.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(acc.CurrencyCode) ? TransferResources.transfer_thb : acc.CurrencyCode);
                    }
                }
                else {
                    // When the balance can't be shown, the total uses only the account's
                    // OutstandingBalance or 0 and ignores the constructor's value.
                    if (acc.IsError() || acc.LedgerBal == null)
                    {
                        availableText =
                            TransferResources.paybill_creditcard_total_amount.Replace("{amount}", string.Format("{0:N2}", acc.OutstandingBalance ?? 0))
                                .Replace("{currency}", TransferResources.transfer_thb) +
                            Environment.NewLine +
                            TransferResources.transfer_label_not_available;
                    }
                    else
                    {
                        availableText =
                            TransferResources.paybill_creditcard_total_amount.Replace("{amount}", string.Format("{0:N2}", acc.OutstandingBalance ?? outStandingBalanceBill ?? 0))
                                .Replace("{currency}", TransferResources.transfer_thb) +
                            Environment.NewLine +
                            TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", acc.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(acc.CurrencyCode) ? TransferResources.transfer_thb : acc.CurrencyCode);
                    }

                    // The two-line text needs a taller label, so its AbsoluteLayout bounds are set
                    // to (0, 84, 1, 42) in this mode only.
                    AbsoluteLayout.SetLayoutBounds(availableLabel, new Rectangle(0, 84, 1, 42));
                }
                
                availableLabel.Text = availableText;
            }
        }

        /// <summary>
        /// A null selection shows the biller placeholder and returns early. BillerEntity and
        /// CustFavBillerEntity each fill in the label, image and number. Any other type leaves the
        /// views unchanged.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                label.Text = TransferResources.payment_placeholder_to_biller;
                smallLabel.Text = "";
                return;
            }
            if (selectedAccount is BillerEntity)
            {
                var biller = selectedAccount as BillerEntity;
                string labelText;
                // A nickname comes first. Otherwise the name follows the app language, with Thai
                // for "th" and English for anything else.
                if (!string.IsNullOrEmpty(biller.BillerNickName))
                {
                    labelText = biller.BillerNickName;
                }
                else
                {
                    if (PrinoMex.Current.Language == "th")
                        labelText = biller.NameTH;
                    else
                        labelText = biller.NameEN;
                }


                // Credit-card billers with a non-blank Ref1 wrap Ref1 in a temporary AccountEntity
                // to build three card images and make urlImageView visible. The other branches
                // leave urlImageView's visibility as it was.
                if ((biller.UseImageCreditCard ?? false)
                    && !biller.Ref1.IsNullOrEmptyOrWhiteSpace())
                {
                    defaultImageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity()
                    {
                        AccNo = biller.Ref1
                    }, true);

                    imageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity()
                    {
                        AccNo = biller.Ref1
                    });

                    urlImageView.IsVisible = true;
                    urlImageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity()
                    {
                        AccNo = biller.Ref1
                    }, false, true);
                }
                else if (!biller.ImgPath.IsNullOrEmpty())
                {
                    // The try covers building the Uri, so a malformed ImgPath falls back to the
                    // default biller image.
                    try
                    {
                        imageView.Source = ImageSource.FromUri(new Uri(biller.ImgPath));
                    }
                    catch (Exception)
                    {
                        imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                    }
                }
                else
                {
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                }


                label.Text = labelText;
                // A null AccountNoBiller leaves the small label as it was. With ListV2Mode or a
                // dash in the number, GetDisplayAccountNo is used, and otherwise the number is
                // masked.
                string smallLabelText = biller.AccountNoBiller;
                if (smallLabelText != null)
                {
                    if (ListV2Mode || smallLabelText.Contains("-"))
                    {
                        if(biller.AccountNo.GetValueOrDefault("").Trim() == "0000000000" && !String.IsNullOrEmpty(biller.PromptPayNo.GetValueOrDefault("").Trim()))
                        {
                            smallLabel.Text = AccountUtils.GetDisplayAccountNo(smallLabelText, false);
                        }
                        else
                        {
                            smallLabel.Text = AccountUtils.GetDisplayAccountNo(smallLabelText, false);
                        }
                        
                    }
                    else
                    {
                        smallLabel.Text =  AccountUtils.GetTypeMaskAccount(smallLabelText, false);
                    }
                }
            }
            else if (selectedAccount is CustFavBillerEntity)
            {
                CustFavBillerEntity fav = selectedAccount as CustFavBillerEntity;
                string labelText;
                if (!string.IsNullOrEmpty(fav.BillerNickName))
                {
                    labelText = fav.BillerNickName;
                }
                else
                {
                    if (PrinoMex.Current.Language == "th") labelText = fav.BillerNameTH;
                    else labelText = fav.BillerNameEN;
                }

                // A logo path starting with "~" is resolved against the connection. For example,
                // "~/logo.png" becomes ServerUrl + ServicePath + "/logo.png". A path that can't be
                // parsed falls back to the default favourite image.
                if (!fav.SYRORELLogoPath.IsNullOrEmpty())
                {
                    SyrorelConnection c = PrinoMex.Current.Connection;
                    try
                    {
                        string url = fav.SYRORELLogoPath;
                        if (url.StartsWith("~", StringComparison.Ordinal))
                        {
                            url = c.ServerUrl + c.ServicePath + url.Substring(1);
                        }
                        imageView.Source = ImageSource.FromUri(new Uri(url));
                    }
                    catch
                    {
                        imageView.Source = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");
                    }
                }
                else
                {
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");
                }

                label.Text = labelText;
                // BillerInfo is only set after OnToAccountSelected reloads the favourite. Until
                // then the small label keeps its previous text.
                string smallLabelText = fav.BillerInfo?.AccountNoBiller;
                if (smallLabelText != null)
                {
                    if (ListV2Mode || smallLabelText.Contains("-"))
                    {
                        if (fav.BillerInfo.AccountNo.GetValueOrDefault("").Trim() == "0000000000" && !String.IsNullOrEmpty(fav.BillerInfo.PromptPayNo.GetValueOrDefault("").Trim()))
                        {
                            smallLabel.Text = AccountUtils.GetDisplayAccountNo(smallLabelText, false);
                        }
                        else
                        {
                            smallLabel.Text = AccountUtils.GetDisplayAccountNo(smallLabelText, false);
                        }
                        
                    }
                    else
                    {
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(smallLabelText, false);
                    }
                }

            }
        }

        /// <summary>
        /// Turns the modal AddBillerPage into an awaitable result. A "selected-biller" message
        /// completes the task with that biller, and "AddBillerPage-close" completes it with null.
        /// TrySetResult keeps whichever message arrives first. Both subscriptions are removed once
        /// the task completes.
        /// </summary>
        private async Task<BillerEntity> ShowAddBillerPopup(Page page, BillerEntity biller)
        {
            var taskCompletionSource = new TaskCompletionSource<BillerEntity>();
            await page.Navigation.PushModalAsync(new AddBillerPage(biller, BillerFlow.FromTransaction, PaymentMode));
            MessagingCenter.Subscribe<object, BillerEntity>(this, "selected-biller", (sender, b) => {
                taskCompletionSource.TrySetResult(b);
            });
            MessagingCenter.Subscribe<object>(this, "AddBillerPage-close", (sender) => {
                taskCompletionSource.TrySetResult(null);
            });

            var resultBiller = await taskCompletionSource.Task;
            MessagingCenter.Unsubscribe<object>(this, "selected-biller");
            MessagingCenter.Unsubscribe<object>(this, "AddBillerPage-close");
            return resultBiller;
        }
    }
}
