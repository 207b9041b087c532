/*
 * Drives the TA bill-payment steps of a TransferPage. It supplies the account and biller selection
 * views, applies a chosen biller's amount and scheduling rules, and runs a server pre-check. It
 * also checks the entered amount, and on preview confirmation it fills
 * TADetailModel.Current.alvavikEntity and runs PreValidation before moving to a confirmation,
 * limit, error or e-donation step. OnToAccountSelected must run before OnAmountSubmitted and
 * OnPreviewConfirmed, because it sets minAmount and maxAmount and, for a favourite, selectedBiller
 * through ReloadBiller. Limit responses M0520 and M0522 are parsed into the public Message and
 * Available properties, and TADetailModel.Current.state is set to "1" before each push to
 * PaymentConfirmPage. UpdateFromAccountDisplay and UpdateToAccountDisplay fill the given labels
 * and images from the current selections.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TA;

namespace BrasaRex.Views.Transfer {
    /// <summary>
    /// One instance keeps its fields across repeated biller selections and preview confirmations on
    /// the same page. That is why OnToAccountSelected resets the limits and why the e-donation
    /// answers stay cached between confirmations.
    /// </summary>
    public class TABillPaymentTransferPageCallback : TransferPageCallback {

        /// <summary>
        /// Filled only from an M0520 or M0522 error message: the text after the first ":", prefixed
        /// with ": " for M0522, or the marker "0" when M0522 reports "0.00". For M0520 it is handed
        /// to TransactionLimitMain.
        /// </summary>
        public string Available { get; set; }
        /// <summary>
        /// Text before the first ":" of a limit error. Example: "Limit reached:5,000.00" gives
        /// Message "Limit reached"; any text after a second ":" is dropped by Split.
        /// </summary>
        public string Message { get; set; }
        private int transactionID = 10;

        /// <summary>
        /// Chooses which biller selection view is built, and whether picking a BillerEntity opens
        /// the add-biller modal to collect refs.
        /// </summary>
        public enum PaymentModes
        {
            Normal,
            TopUp,
        }
        /// <summary>
        /// Public field read when the to-account view is created and again when a biller is picked,
        /// so a caller must set it before CreateToAccountSelectionView.
        /// </summary>
        public PaymentModes PaymentMode = PaymentModes.Normal;

        /// <summary>
        /// Null means no lower bound; only AmtType 3 billers set a value, and OnAmountSubmitted
        /// compares against it.
        /// </summary>
        private decimal? minAmount;
        /// <summary>
        /// Null means no upper bound; set together with minAmount for AmtType 3 and cleared on
        /// every biller change.
        /// </summary>
        private decimal? maxAmount;
        /// <summary>
        /// Tri-state cache of the e-donation consent answer: null means not asked yet, so
        /// ValidResponseValue prompts; true or false is reused without prompting.
        /// </summary>
        private bool? isConsent_EDonation;
        /// <summary>
        /// Tri-state cache of the citizen-check answer, read only when a response carries
        /// EDonationCitizentMsg.
        /// </summary>
        private bool? isCheckCitizen_EDonation;
        /// <summary>
        /// Holds the biller fetched by ReloadBiller. OnPreviewConfirmed reads AccountNoBiller and
        /// BillerID from it when the destination is a favourite.
        /// </summary>
        private BillerEntity selectedBiller = null;
        /// <summary>
        /// Replaced by the constructor argument. OnPreviewConfirmed writes Memo and NameEN into it
        /// and reads Plan, PlanCode and NumOfTraveler for the server calls.
        /// </summary>
        private TAInfoEntity TAInfo = new TAInfoEntity();
        /// <summary>
        /// Both arguments are ignored for the choice of flags; the view is built with the same
        /// fixed flags on every call.
        /// </summary>
        public Xamarin.Forms.View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null) {
            return new FromAccountSelectionView(callback, false, true, false, false, false, false, true, false, false);
        }

        /// <summary>
        /// The mode is read at call time, so changing PaymentMode later does not swap a view that
        /// was already built.
        /// </summary>
        public Xamarin.Forms.View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null) {
            if (PaymentMode == PaymentModes.TopUp) {
                return new TopUpBillerSelectionView(callback);
            } else {
                return new BillerSelectionView(callback);
            }
        }

        /// <summary>
        /// Parses with Convert.ToDecimal, which uses the current culture. Any format or overflow
        /// exception counts as invalid. Examples: "12.50" is valid; "0", "-5", "abc" and "" are
        /// not.
        /// </summary>
        public bool IsValidAmount(string amount) {
            if (string.IsNullOrEmpty(amount)) return false;
            try {
                return Convert.ToDecimal(amount) > 0;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Locks the amount and hides scheduling as soon as a source account is picked.
        /// OnToAccountSelected sets FixedAmount back to false, so this lock holds only until a
        /// biller is chosen. No await is used, so the task is already complete when it returns.
        /// </summary>
        public async Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount) {
            page.FixedAmount = true;
            page.HideSchedule();
            return true;
        }

        /// <summary>
        /// Shortest form: not from account detail, with no default amount and no outstanding
        /// balance.
        /// </summary>
        public TABillPaymentTransferPageCallback(TAInfoEntity Info) : this(false, null, Info) {
        }

        /// <summary>
        /// Passes a null outstanding balance, so UpdateFromAccountDisplay falls back to 0 when the
        /// account has none either.
        /// </summary>
        public TABillPaymentTransferPageCallback(bool __accountdetail_paybill, decimal? __amount, TAInfoEntity Info) : this(__accountdetail_paybill, __amount, null, Info) {
        }
        /// <summary>
        /// True when the page is opened to pay a bill from account detail; with defaultAmount null
        /// it switches UpdateFromAccountDisplay to the outstanding-balance text.
        /// </summary>
        bool accountdetail_paybill = false;

        /// <summary>
        /// Read only as a null check in UpdateFromAccountDisplay; a non-null value keeps the plain
        /// available-balance text.
        /// </summary>
        decimal? defaultAmount;
        /// <summary>
        /// Fallback for the outstanding balance shown when the account itself reports none.
        /// </summary>
        decimal? outStandingBalanceBill;
        /// <summary>
        /// Every other constructor ends here. Info replaces the TAInfo created at the field
        /// initializer, so the later reads of TAInfo.Plan and TAInfo.NumOfTraveler depend on what
        /// the caller passes.
        /// </summary>
        public TABillPaymentTransferPageCallback(bool __accountdetail_paybill, decimal? __amount, decimal? __outStandingBalanceBill, TAInfoEntity Info) {
            accountdetail_paybill = __accountdetail_paybill;
            defaultAmount = __amount;
            outStandingBalanceBill = __outStandingBalanceBill;
            TAInfo = Info;
        }
        /// <summary>
        /// Clears selectedBiller first, so a failed lookup never leaves the previous biller in
        /// place for OnPreviewConfirmed.
        /// </summary>
        private async Task<BillerEntity> ReloadBiller(TransferPage page, string brabedexBillerId) {

            selectedBiller = null;
            // The waiting sign covers only the lookup and is removed before any dialog, so the
            // alerts below are not hidden behind it.
            FullWaitingSign.ShowWaitingSign(page);
            BillerEntity biller = await PrinoMex.Current.Connection.GetBillerByBillerCode(brabedexBillerId);
            FullWaitingSign.RemoveWaitingSign(page);

            // A null biller is returned as null; OnToAccountSelected checks it and returns false,
            // while the queued alert handles navigation.
            if (biller == null) {
                Device.BeginInvokeOnMainThread(async () => {
                    await page.DisplayAlert(null, BrasaRex.Resources.TransferResources.transfer_message_invalid_biller, BrasaRex.Resources.StringResources.button_ok);
                    // Past the from-account step the page is popped; otherwise the customer is
                    // sent back to choose another biller.
                    if (page.MinimumState > TransferPage.TransferPageState.SelectFromAccount) {
                        await page.Navigation.PopAsync();
                    } else {
                        page.BackToState(TransferPage.TransferPageState.SelectToAccount);
                    }
                });
                return biller;
            }

            // A biller flagged as an error is returned as it is, and the caller stops on
            // IsError(). selectedBiller stays null because it was cleared at the start.
            if (biller != null && biller.IsError()) {
                Device.BeginInvokeOnMainThread(async () => {
                    await ErrorUtils.ShowErrorDialog(page, biller);
                    if (page.MinimumState > TransferPage.TransferPageState.SelectFromAccount) {
                        await page.Navigation.PopAsync();
                    } else {
                        page.BackToState(TransferPage.TransferPageState.SelectToAccount);
                    }
                });
                return biller;
            }

            // Only a lookup that is neither null nor an error reaches this line, so selectedBiller
            // is non-null exactly when the fetch succeeded.
            selectedBiller = biller;

            return biller;
        }

        /// <summary>
        /// Resolves the chosen destination into a biller, derives the starting amount and amount
        /// rules, and for some templates runs a pre-check. It then writes the amount and schedule
        /// flags to the page. Returning false keeps the page on biller selection.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount) {

            page.FixedAmount = false;
            page.AvailableAmounts = null;
            // Limits and allowed amounts are reset on every biller change so values from an
            // earlier biller never carry over.
            minAmount = null;
            maxAmount = null;

            // Later sources override earlier ones in order: biller.Amount, then CustAmount, then a
            // single AmtStep entry, then ResponseConfirm3 from the pre-check.
            decimal? amount = null;
            // Stays null when selectedAccount is null. In that case only the amount (set to "")
            // and the default schedule flags reach the page.
            BillerEntity biller = null;

            if (selectedAccount != null) {
                if (selectedAccount is CustFavBillerEntity) {
                    CustFavBillerEntity custFavBiller = selectedAccount as CustFavBillerEntity;
                    // A favourite holds only the biller ID, so the full biller is fetched; a
                    // missing ID becomes "0".
                    biller = await ReloadBiller(page, custFavBiller.BRABEDEXBillerId.GetValueOrDefault(0).ToString());
                    if (biller == null || biller.IsError()) {
                        return false;
                    }
                    ((CustFavBillerEntity)selectedAccount).BillerInfo = biller;
                } else if (selectedAccount is BillerEntity) {
                    biller = selectedAccount as BillerEntity;

                    // The biller's own amount is the starting value and may be replaced below.
                    amount = biller.Amount;
                    if (PaymentMode == PaymentModes.TopUp) {
                        // In top-up mode the customer supplies refs through a modal; closing it
                        // cancels the selection.
                        BillerEntity newBiller = await ShowAddBillerPopup(page, biller);
                        if (newBiller == null) {
                            return false;
                        }
                        // Only the three refs are taken from the modal's biller; every other field
                        // of the selected biller is kept.
                        biller.Ref1 = newBiller.Ref1;
                        biller.Ref2 = newBiller.Ref2;
                        biller.Ref3 = newBiller.Ref3;
                    }

                    // A customer amount overrides the biller amount and is locked when
                    // IsEditAmount is false.
                    if (biller.CustAmount != null) {
                        amount = biller.CustAmount;
                        if (biller.IsEditAmount == false) {
                            page.FixedAmount = true;
                        }
                    }
                }

                // AmtType 2 lists allowed amounts separated by ";"; a single entry fixes the
                // amount. AmtType 3 gives a min/max range checked in OnAmountSubmitted.
                if (biller.AmtType == 2) {

                    page.AvailableAmounts = biller.AmtStep.Split(';');
                    if (page.AvailableAmounts.Length == 1) { // บิลเลอร์ขอแบบกำหนดจำนวนเงินมาเลย
                        // The single entry must parse as a decimal; Convert.ToDecimal throws here
                        // instead of skipping. Example: AmtStep "300" sets amount 300, while
                        // "100;200;500" leaves the amount and gives the page three choices.
                        amount = Convert.ToDecimal(page.AvailableAmounts[0]);
                    }
                } else if (biller.AmtType == 3) {
                    // These values are kept until the next biller change, and OnAmountSubmitted
                    // reads them.
                    minAmount = biller.AmtMin;
                    maxAmount = biller.AmtMax;
                }

                // The insurer pre-check runs for template 3, and for template 2 only when the
                // amount cannot be edited, which also locks the amount.
                if ((biller.PaymentTemplate == 3) || (biller.PaymentTemplate == 2 && biller.AmtEditTable == false)) {

                    if (biller.PaymentTemplate == 2 && biller.AmtEditTable == false) {
                        page.FixedAmount = true;
                    }

                    // The same transaction type is sent for every biller on this page.
                    TransactionType transactionType = TransactionType.ApplyTravelInsurance;
                    string acctNoBiller = null;
                    string billerId = null;
                    string ref1 = null;
                    string ref2 = null;
                    string ref3 = null;
                    string taxId = null;
                    string suffix = null;
                    // The e-donation category is sent as an empty string in the pre-check.
                    string EdonationCate = "";
                    // For a favourite the refs come from the favourite itself and taxId and suffix
                    // stay null. A plain biller also supplies TaxId and Suffix.
                    if (selectedAccount is CustFavBillerEntity) {
                        acctNoBiller = biller.AccountNoBiller;
                        billerId = biller.BillerID;

                        CustFavBillerEntity custfavbillerEntity = selectedAccount as CustFavBillerEntity;
                        ref1 = custfavbillerEntity.Ref1;
                        ref2 = custfavbillerEntity.Ref2;
                        ref3 = custfavbillerEntity.Ref3;
                    } else if (selectedAccount is BillerEntity) {
                        acctNoBiller = biller.AccountNoBiller;
                        billerId = biller.BillerID;

                        ref1 = biller.Ref1;
                        ref2 = biller.Ref2;
                        ref3 = biller.Ref3;
                        taxId = biller.TaxId;
                        suffix = biller.Suffix;
                    }
                    FullWaitingSign.ShowWaitingSign(page);

                    // A direct cast, so FromAccount must be null or an AccountEntity; any other
                    // type throws InvalidCastException.
                    AccountEntity fromAccount = (AccountEntity)page.FromAccount;
                    if (fromAccount == null) {
                        return false;
                    }
                    // This pre-check sends a fixed amount of 100 with today's dates and
                    // RecurringType.Now, only to see limit and biller errors before the customer
                    // enters an amount.
                    TransactionEntity response = await PrinoMex.Current.Connection.PreBillPayment(transactionType, RecurringType.Now, DateTime.Today, DateTime.Today, fromAccount.AccNo, acctNoBiller, billerId, 100, "", ref1, ref2, ref3, EdonationCate, taxId, suffix, TAInfo.Plan, TADetailModel.Current.RefNoTA);
                    // No response at all shows the generic invalid-response alert on the main
                    // thread and stops the selection.
                    if (response == null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            await page.DisplayAlert("", BrasaRex.Resources.StringResources.error_message_invalid_response_code, null, TAResources.btnBack);
                        });
                        return false;
                    }
                    // Only M0520 and M0522 messages are parsed here. Other error codes fall
                    // through to the branches below.
                    if (!String.IsNullOrWhiteSpace(response.ErrorMessage)) {
                        if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522") {
                            // Limit errors carry "message:amount". For M0520 the raw amount is
                            // kept; for M0522 it is prefixed with ": " for display, and "0.00"
                            // becomes the marker "0", which suppresses the prompt below.
                            string[] mess = response.ErrorMessage.Split(':');
                            Message = mess[0];
                            if (mess.Length > 1) {
                                if (response.ErrorCode == "M0520")
                                    Available = mess[1];
                                else if (mess[1] != "0.00")
                                    Available = ": " + mess[1];
                                else
                                    Available = "0";
                            } else {
                                // A limit error with no ":" part has no amount to show, so it
                                // falls back to the generic error dialog.
                                Device.BeginInvokeOnMainThread(async () => {
                                    FullWaitingSign.RemoveWaitingSign(page);
                                    page.SetNextButtonEnabled(true);
                                    await ErrorUtils.ShowErrorDialog(page, response);
                                });
                                return false;
                            }
                        }
                    }
                    // The limit branches below do not return false. The method still writes the
                    // amount and schedule flags and returns true, and the queued dialog later
                    // moves the page back to EnterAmount or re-enables Next.
                    if (response.ErrorCode == "M0520") {
                        FullWaitingSign.RemoveWaitingSign(page);
                        Device.BeginInvokeOnMainThread(async () => {
                            if (await page.DisplayAlert(null, Message, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel)) {
                                await NavigationUtils.PushPageWithoutTabBar(page, new BrasaRex.Views.TransactionLimit.TransactionLimitMain(page.ToString(), null, Available));
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            } else {
                                page.SetNextButtonEnabled(true);
                            }
                        });
                    }else if (response.ErrorCode == "M0522") {           
                        // Available "0" means nothing is left for M0522, and no prompt is shown;
                        // the waiting sign is removed and Next enabled again.
                        if (Available != "0") {
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.RemoveWaitingSign(page);
                                if (await page.DisplayAlert(null, Message + Available, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel)) {
                                    page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                } else {
                                    page.SetNextButtonEnabled(true);
                                }
                            });
                        } else {
                            Device.BeginInvokeOnMainThread(() => {
                                FullWaitingSign.RemoveWaitingSign(page);
                                page.SetNextButtonEnabled(true);
                            });
                        }
                    } else if (response.ErrorCode == "M0537") {
                        Device.BeginInvokeOnMainThread(async () => {
                            string title = BrasaRex.Resources.TransactionLimitResources.content_unsuccessful_transaction;
                            string content = response.ErrorMessage;
                            ImageSource icon = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                            FullWaitingSign.RemoveWaitingSign(page);
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new BrasaRex.Views.TransactionLimit.TransactionCorrectPage(title, content, icon), 1);
                        });
                    } else {
                        FullWaitingSign.RemoveWaitingSign(page);
                        // Any other error shows the error dialog and stops the selection. The
                        // waiting sign was already removed just above.
                        if (response.IsError()) {
                            Device.BeginInvokeOnMainThread(async () => {
                                await ErrorUtils.ShowErrorDialog(page, response);
                            });
                            return false;
                        }

                        // ResponseConfirm3 sets the amount when it parses; a value of 0 clears it
                        // so the field is left empty, and unparsable text is ignored.
                        if (response.ResponseConfirm3 != null) {
                            try {
                                amount = Convert.ToDecimal(response.ResponseConfirm3);
                                if (amount == 0)
                                    amount = null;
                            } catch (Exception) {
                            }

                        }
                    }
                }
            } // end: if (selectedAccount != null)

            // Convert.ToString keeps the decimal's scale in the current culture. Example: 1500.50m
            // becomes "1500.50" and 100m becomes "100"; a null amount leaves the field empty.
            if (amount != null)
                page.Amount = Convert.ToString(amount);
            else
                page.Amount = "";

            // Defaults are true, so a biller with no PaymentType allows all three schedule
            // choices.
            bool schedule_now_enabled = true;
            bool schedule_once_enabled = true;
            bool schedule_recurring_enabled = true;
            // PaymentType is a flag string read by position: now, once, recurring. Example "100"
            // enables only pay-now; missing positions count as disabled.
            if (biller != null && !biller.PaymentType.IsNullOrEmpty()) {
                char[] PaymentType = biller.PaymentType.ToCharArray();
                schedule_now_enabled = (PaymentType.Length > 0 && PaymentType[0] == '1');
                schedule_once_enabled = (PaymentType.Length > 1 && PaymentType[1] == '1');
                schedule_recurring_enabled = (PaymentType.Length > 2 && PaymentType[2] == '1');
            }
            // The flags are written on every call, so a biller without PaymentType re-enables
            // choices that an earlier biller turned off.
            page.ScheduleNowEnabled = schedule_now_enabled;
            page.ScheduleOnceEnabled = schedule_once_enabled;
            page.ScheduleRecurringEnabled = schedule_recurring_enabled;

            // A biller with a tax ID hides scheduling whatever PaymentType allows.
            if (biller != null && !string.IsNullOrEmpty(biller.TaxId)) {
                page.HideSchedule();
            }

            // Queued to the main thread so Next reflects the amount and flags just written.
            Device.BeginInvokeOnMainThread(() => {
                page.UpdateNextButton();
            });

            return true;
        }

        /// <summary>
        /// Assumes amount parses: Convert.ToDecimal throws on non-numeric text instead of returning
        /// false. Example: with range 100 to 5000, "50" and "6000" are rejected and "250" passes.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, string amount) {
            decimal amountDecimal = Convert.ToDecimal(amount);
            // A null limit is skipped, so a biller with no range accepts any positive amount.
            if ((minAmount.HasValue && amountDecimal < minAmount) || (maxAmount.HasValue && amountDecimal > maxAmount)) {
                Device.BeginInvokeOnMainThread(() => {
                    // A missing bound is formatted as empty text in the message, because
                    // string.Format renders a null argument as "".
                    string message = string.Format(TransferResources.payment_error_amount_range, minAmount, maxAmount);
                    page.DisplayAlert(null, message, BrasaRex.Resources.StringResources.button_ok);
                });
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }
        /// <summary>
        /// Builds the request from the chosen source and destination and resets stale retry data.
        /// It then starts PreValidation on a background task and returns at once.
        /// InvalidPlatformException calls it again with a reduced amount when the customer
        /// continues past rejected travellers.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note) {
            FullWaitingSign.ShowWaitingSign(page);
            TransactionType transactionType = TransactionType.ApplyTravelInsurance;
            string billerName = null;
            string billerNameTo = null;
            string acctNoBiller = null;
            string billerId = null;
            string ref1 = null;
            string ref2 = null;
            string ref3 = null;
            string EdonationCate = "";
            string taxId = null;
            string suffix = null;
            // True only for a favourite destination; passed through to PaymentConfirmPage.
            bool isFavorite = false;
            // "1" for a credit card source and "" otherwise; it selects the Contract payment type
            // and the branch inside the task.
            string isCreditCard = "";

            // For a favourite, billerName, billerNameTo, taxId and suffix stay null.
            if (toAccount is CustFavBillerEntity) {
                CustFavBillerEntity fav = toAccount as CustFavBillerEntity;
                // For a favourite the biller number and ID come from selectedBiller, which
                // ReloadBiller set in OnToAccountSelected; refs still come from the favourite
                // itself.
                acctNoBiller = selectedBiller.AccountNoBiller;
                billerId = selectedBiller.BillerID;
                ref1 = fav.Ref1;
                ref2 = fav.Ref2;
                ref3 = fav.Ref3;
                isFavorite = true;

            } else if (toAccount is BillerEntity) {
                BillerEntity biller = toAccount as BillerEntity;
                acctNoBiller = biller.AccountNoBiller;
                billerId = biller.BillerID;
                ref1 = biller.Ref1;
                ref2 = biller.Ref2;
                ref3 = biller.Ref3;
                taxId = biller.TaxId;
                suffix = biller.Suffix;
                isFavorite = false;
                // Each display name falls back: BillerName to BillerNameDisplay, and NameEN to
                // NameTH.
                billerName = biller.BillerName.IsNullOrEmpty() ? biller.BillerNameDisplay : biller.BillerName;
                billerNameTo = biller.NameEN.IsNullOrEmpty() ? biller.NameTH : biller.NameEN;
            }
            if (page.FromAccount is AccountEntity) {
                AccountEntity ac = new AccountEntity();
                ac = page.FromAccount as AccountEntity;
                // Only AccountType.CreditCard gives "1"; every other account type is treated as a
                // debit source.
                isCreditCard = ac.AccType==AccountType.CreditCard ? "1" : "";
            }

            // Written inside the task and read by the branches that follow the await in that task.
            ResultList result = null;

            // Contract.PaymentType is "CR" for a credit card source account and "DD" otherwise,
            // taken from the isCreditCard flag built above.
            TADetailModel.Current.alvavikEntity.Contract.PaymentType = isCreditCard.Equals("1") ? "CR" : "DD";
            // Uses the fromAccount argument, not page.FromAccount, so that argument must be an
            // AccountEntity or the cast throws.
            TADetailModel.Current.alvavikEntity.Contract.PaymentReference = ((AccountEntity)fromAccount).AccNo;
            // Sign date is the local date in yyyy-MM-dd form, fixed at confirmation time.
            TADetailModel.Current.alvavikEntity.Contract.SignDate = DateTime.Now.ToString("yyyy-MM-dd");
            TADetailModel.Current.alvavikEntity.Contract.BankReferenceNo = TADetailModel.Current.RefNoTA;
            // The inquiry account is the same value as PaymentReference, which is the source
            // account number.
            TADetailModel.Current.alvavikEntity.Submit.InquiryAccID = TADetailModel.Current.alvavikEntity.Contract.PaymentReference;
            TADetailModel.Current.alvavikEntity.Submit.Ref1 = ref1;
            TADetailModel.Current.alvavikEntity.Submit.Ref2 = ref2;
            TADetailModel.Current.alvavikEntity.Submit.ToAccount = acctNoBiller;
            TADetailModel.Current.alvavikEntity.Submit.Billername = billerName;
            TADetailModel.Current.alvavikEntity.Submit.NameToAccount = billerNameTo;
            // decimal.Parse uses the current culture and throws on invalid text before any server
            // call is made.
            TADetailModel.Current.alvavikEntity.Submit.Amount = decimal.Parse(amount);
            // State "1" is set just before each push to a confirmation page, so reaching here with
            // "1" means the customer came back from it and any earlier ResultPre must be dropped.
            if (TADetailModel.Current.state == "1") {
                if (!ExtentionStaticClass.IsNullOrEmpty(TADetailModel.Current.alvavikEntity.Submit.ResultPre)) {
                    TADetailModel.Current.alvavikEntity.Submit.ResultPre = "";
                }
                TADetailModel.Current.state = "0";
            }
            // The note is stored before the task starts, so both branches send it through TAInfo.
            TAInfo.Memo = note;

            // Pre-validation runs off the UI thread, so every page update below is marshalled back
            // with BeginInvokeOnMainThread; this method returns before the outcome is known.
            Task.Run(async () => {
                // Credit card payments skip PreBillPayment and go straight to the confirmation
                // page built from local values; debit payments run PreBillPayment after
                // pre-validation and go through ValidResponseValue.
                if (isCreditCard == "1") {
                    // Only the credit card path sets NameEN from the account nickname before
                    // validation.
                    TAInfo.NameEN = AccountUtils.GetDisplayAccountNickName((AccountEntity)fromAccount);
                    TADetailModel.Current.alvavikEntity.Submit.IsCreditCard = true;
                    // The whole alvavikEntity, including any ResultPre left from a retry, is sent
                    // with the plan code and traveller count.
                    result = await PrinoMex.Current.Connection.PreValidation(TADetailModel.Current.alvavikEntity, TAInfo, TAInfo.PlanCode, TAInfo.NumOfTraveler);

                    string travelError = "";
                    bool IsCreditCard = false;
                    // A null result skips aggregation, and the checks below then treat it as an
                    // invalid response.
                    if (result != null) {
                        foreach (ResultEntity res in result.Result) {
                            if (!res.Result) {
                                // A failed result whose ErrorCode contains "|FENLAREX" routes the flow
                                // to NavigateToAlvavikPage instead of InvalidPlatformException.
                                if (res.ErrorCode.Contains("|FENLAREX")) {
                                    IsCreditCard = true;
                                }
                                if (ExtentionStaticClass.IsNullOrEmpty(travelError)) {
                                    // The first failing result with no ResultID is recorded as
                                    // "0"; later entries are appended as they are, so the joined
                                    // list can read "0, 2".
                                    travelError = ExtentionStaticClass.IsNullOrEmpty(res.ResultID) ? "0" : res.ResultID;
                                } else {
                                    travelError += ", " + res.ResultID;
                                }
                            }
                        }
                    }
                    // Success needs all three: no failed traveller, a non-null result, and overall
                    // ErrorCode "0000".
                    if (string.IsNullOrEmpty(travelError) && result != null && result.ErrorCode == "0000") {
                        // The validated TAInfo is published on the shared model for the pages that
                        // follow.
                        TADetailModel.Current.TAInfo = TAInfo;

                        Device.BeginInvokeOnMainThread(async () => {
                            // Built locally from known values with TransferFee 0 and RefNo from
                            // RefNoTA; no PreBillPayment call is made on this path.
                            TransactionEntity response1 = new TransactionEntity();
                            response1.TransactionType = TransactionType.ApplyTravelInsurance;
                            response1.Amount = Convert.ToDecimal(amount);
                            response1.TranDateTime = DateTime.Now;
                            response1.RefNo = TADetailModel.Current.RefNoTA;
                            response1.FrAccNo = ((AccountEntity)fromAccount).AccNo;

                            response1.Memo = note;

                            // Both name fields get the same nickname, whatever the language.
                            response1.FrAccNameTH = AccountUtils.GetDisplayAccountNickName((AccountEntity)fromAccount);
                            response1.FrAccNameEN = AccountUtils.GetDisplayAccountNickName((AccountEntity)fromAccount);
                            response1.ToAccNo = acctNoBiller;
                            response1.TransferFee = 0;

                            FullWaitingSign.RemoveWaitingSign(page);

                            TADetailModel.Current.state = "1";
                            await page.Navigation.PushAsync(new PaymentConfirmPage(response1, (AccountEntity)fromAccount, toAccount, isFavorite, response1.IsConsentEDonation));
                        });
                    } else if (result == null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            await page.DisplayAlert("", BrasaRex.Resources.StringResources.error_message_invalid_response_code, null, TAResources.btnBack);
                        });
                    } else if (!result.ErrorCode.Contains("|FENLAREX") && !IsCreditCard) {
                        Device.BeginInvokeOnMainThread(() => {
                            InvalidPlatformException(page, result, travelError, fromAccount, toAccount, amount, recurringType, startDate, endDate, note);
                        });
                    } else {
                        Device.BeginInvokeOnMainThread(() => {
                            NavigateToAlvavikPage(page, result, travelError);
                        });
                    }
                } else {
                    // Debit path: marks the request as non-card before validating.
                    TADetailModel.Current.alvavikEntity.Submit.IsCreditCard = false;
                    result = await PrinoMex.Current.Connection.PreValidation(TADetailModel.Current.alvavikEntity, TAInfo, TAInfo.PlanCode, TAInfo.NumOfTraveler);

                    // Failed results are joined exactly as in the credit card branch.
                    string travelError = "";
                    bool IsCreditCard = false;
                    if (result != null) {
                        foreach (ResultEntity res in result.Result) {
                            if (!res.Result) {
                                if (res.ErrorCode.Contains("|FENLAREX")) {
                                    IsCreditCard = true;
                                }
                                if (ExtentionStaticClass.IsNullOrEmpty(travelError)) {
                                    travelError = ExtentionStaticClass.IsNullOrEmpty(res.ResultID) ? "0" : res.ResultID;
                                } else {
                                    travelError += ", " + res.ResultID;
                                }
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(travelError) && result != null && result.ErrorCode == "0000") {
                        TADetailModel.Current.TAInfo = TAInfo;

                        // Unlike the pre-check in OnToAccountSelected, this call sends the real
                        // amount, schedule, dates and note.
                        TransactionEntity response = await PrinoMex.Current.Connection.PreBillPayment(transactionType, recurringType, startDate, endDate, ((AccountEntity)fromAccount).AccNo, acctNoBiller, billerId, Convert.ToDecimal(amount), note, ref1, ref2, ref3, EdonationCate, taxId, suffix, TAInfo.Plan, TADetailModel.Current.RefNoTA);
                        if (response != null) {
                            Device.BeginInvokeOnMainThread(() => {
                                // The response is handled on the main thread, because
                                // ValidResponseValue shows dialogs and pushes pages.
                                ValidResponseValue(page, response, fromAccount, toAccount, isFavorite);
                            });
                        } else {
                            // A null PreBillPayment response gets the same generic alert as a null
                            // validation result.
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.RemoveWaitingSign(page);

                                await page.DisplayAlert("", BrasaRex.Resources.StringResources.error_message_invalid_response_code, null, TAResources.btnBack);
                            });
                        }
                    } else if (result == null) {
                        Device.BeginInvokeOnMainThread(async () => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            await page.DisplayAlert("", BrasaRex.Resources.StringResources.error_message_invalid_response_code, null, TAResources.btnBack);
                        });
                    } else if (!result.ErrorCode.Contains("|FENLAREX") && !IsCreditCard) {
                        Device.BeginInvokeOnMainThread(() => {
                            InvalidPlatformException(page, result, travelError, fromAccount, toAccount, amount, recurringType, startDate, endDate, note);
                        });
                    } else {
                        Device.BeginInvokeOnMainThread(() => {
                            NavigateToAlvavikPage(page, result, travelError);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Chooses between the add-holder page, a traveller error alert and the error page, based
        /// on travelError and the Result count. Example: Count 4 and travelError "2, 3" give ["2",
        /// " 3"], length 2 ≠ 3, so the person alert is shown with "2, 3" in place of "{}".
        /// </summary>
        private async Task NavigateToAlvavikPage(TransferPage page, ResultList result, string travelError) {
            FullWaitingSign.RemoveWaitingSign(page);

            // travelError is joined with ", ", so entries after the first keep a leading space;
            // only travelerData[0] and the entry count are compared.
            string[] travelerData = travelError.Split(',');

            // A first entry of "0" comes from a failed result with an empty ResultID, which is
            // treated as an account-holder problem rather than a traveller problem.
            if (travelerData[0] == "0") {
                // When the overall message is empty, the loop overwrites it with each failing
                // result's message, so the last failing one is kept.
                if (ExtentionStaticClass.IsNullOrEmpty(result.ErrorMessage)) {
                    foreach (ResultEntity res in result.Result) {
                        if (!res.Result) {
                            result.ErrorMessage = res.ErrorMessage;
                        }
                    }
                }

                await NavigationUtils.PushAndRemoveNavigationStack(page, new BrasaRex.Views.TA.TAAddUnitHolderPage(result.ErrorMessage), 1);
            } else if (travelerData[0] != "0" && !ExtentionStaticClass.IsNullOrEmpty(travelerData[0]) && travelerData.Length != result.Result.Count - 1) {
                // The alert has only the Back button and no continue option, unlike
                // InvalidPlatformException.
                await page.DisplayAlert("", BrasaRex.Resources.TAResources.error_prevalidate_person.Replace("{}", travelError), null, TAResources.btnBack);
            } else if (travelerData[0] != "0" && !ExtentionStaticClass.IsNullOrEmpty(travelerData[0]) && travelerData.Length == result.Result.Count - 1) {
                // Example: Count 4 and travelError "1, 2, 3" give three entries, equal to Count -
                // 1, so the all-failed alert is shown.
                await page.DisplayAlert("", BrasaRex.Resources.TAResources.error_prevalidate_all, null, TAResources.btnBack);
            } else {
                if (ExtentionStaticClass.IsNullOrEmpty(result.ErrorMessage)) {
                    foreach (ResultEntity res in result.Result) {
                        if (!res.Result) {
                            result.ErrorMessage = res.ErrorMessage;
                        }
                    }
                }

                await NavigationUtils.PushAndRemoveNavigationStack(page, new BrasaRex.Views.TA.TAErrorPage(result.ErrorMessage, false), 1);

            }
        }

        /// <summary>
        /// Same classification as NavigateToAlvavikPage, except that the partial case offers
        /// Continue, and a "0" first entry goes to TAErrorPage instead of the add-holder page.
        /// </summary>
        private async Task InvalidPlatformException(TransferPage page, ResultList result, string travelError, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note) {
            FullWaitingSign.RemoveWaitingSign(page);

            string[] travelerData = travelError.Split(',');

            // A non-"0" first entry whose count differs from Result.Count - 1 means only some
            // travellers failed, so the customer may continue without them; equal counts mean
            // every traveller failed.
            if (travelerData[0] != "0" && !ExtentionStaticClass.IsNullOrEmpty(travelerData[0]) && travelerData.Length != result.Result.Count - 1) {
                // Choosing Back ends the flow here; the waiting sign was already removed at the
                // top.
                if (await page.DisplayAlert("", BrasaRex.Resources.TAResources.error_prevalidate_person.Replace("{}", travelError), BrasaRex.Resources.TAResources.btncontinue, TAResources.btnBack)) {
                    // ResultPre carries the rejected traveller IDs into the repeated
                    // pre-validation; it is cleared again in OnPreviewConfirmed once state is "1".
                    TADetailModel.Current.alvavikEntity.Submit.ResultPre = travelError;
                    // Recomputes the premium for the travellers who passed: per-person Total of
                    // the first insured times (NumOfTraveler minus rejected count). Example: Total
                    // "1200.00", 4 travellers, travelError "2, 3" gives 1200 * (4 - 2) = 2400. The
                    // re-entry into OnPreviewConfirmed then runs pre-validation again with
                    // ResultPre set.
                    amount = (decimal.Parse(TADetailModel.Current.alvavikEntity.Insured[0].Total) * (int.Parse(TAInfo.NumOfTraveler) - travelerData.Length)).ToString();
                    // Starts a new confirmation: the waiting sign is shown again and a new
                    // background task runs with ResultPre and the reduced amount.
                    OnPreviewConfirmed(page, fromAccount, toAccount, amount, recurringType, startDate, endDate, note);
                }
            } else if (travelerData[0] != "0" && !ExtentionStaticClass.IsNullOrEmpty(travelerData[0]) && travelerData.Length == result.Result.Count - 1) {
                // Only Back is offered, so nothing is retried when every counted traveller failed.
                await page.DisplayAlert("", BrasaRex.Resources.TAResources.error_prevalidate_all, null, TAResources.btnBack);
            } else {
                // Falls back to the last failing result's message, as in NavigateToAlvavikPage.
                if (ExtentionStaticClass.IsNullOrEmpty(result.ErrorMessage)) {
                    foreach (ResultEntity res in result.Result) {
                        if (!res.Result) {
                            result.ErrorMessage = res.ErrorMessage;
                        }
                    }
                }

                await NavigationUtils.PushAndRemoveNavigationStack(page, new BrasaRex.Views.TA.TAErrorPage(result.ErrorMessage, false), 1);

            }
        }
        /// <summary>
        /// Handles the PreBillPayment response from the debit path. Limit and M0537 codes are
        /// treated as in OnToAccountSelected, but each one returns here. The rest runs the
        /// e-donation consent and citizen prompts before pushing PaymentConfirmPage.
        /// </summary>
        private async Task ValidResponseValue(TransferPage page, TransactionEntity response, object fromAccount, object toAccount, bool isFavorite) {

            if (!String.IsNullOrWhiteSpace(response.ErrorMessage)) {
                if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522") {
                    string[] mess = response.ErrorMessage.Split(':');
                    Message = mess[0];
                    if (mess.Length > 1) {
                        if (response.ErrorCode == "M0520")
                            Available = mess[1];
                        else if (mess[1] != "0.00")
                            Available = ": " + mess[1];
                        else
                            Available = "0";
                    } else {
                        Device.BeginInvokeOnMainThread(async () => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                            await ErrorUtils.ShowErrorDialog(page, response);
                        });
                        return;
                    }
                }
            }
            // The waiting sign can be removed directly, because this method is already invoked on
            // the main thread.
            if (response.ErrorCode == "M0520") {
                FullWaitingSign.RemoveWaitingSign(page);
                Device.BeginInvokeOnMainThread(async () => {
                    if (await page.DisplayAlert(null, Message, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel)) {
                        await NavigationUtils.PushPageWithoutTabBar(page, new BrasaRex.Views.TransactionLimit.TransactionLimitMain(page.ToString(), null, Available));
                        page.BackToState(TransferPage.TransferPageState.EnterAmount);
                    } else {
                        page.SetNextButtonEnabled(true);
                    }
                });
                return;
            }
            if (response.ErrorCode == "M0522") {
                if (Available != "0") {
                    Device.BeginInvokeOnMainThread(async () => {
                        FullWaitingSign.RemoveWaitingSign(page);
                        if (await page.DisplayAlert(null, Message + Available, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel)) {
                            page.BackToState(TransferPage.TransferPageState.EnterAmount);
                        } else {
                            page.SetNextButtonEnabled(true);
                        }
                    });
                } else {
                    // Nothing remains, so no prompt is shown and Next is enabled again so the
                    // customer can try another amount.
                    FullWaitingSign.RemoveWaitingSign(page);
                    page.SetNextButtonEnabled(true);
                }
                return;
            }
            if (response.ErrorCode == "M0537") {
                Device.BeginInvokeOnMainThread(async () => {
                    string title = BrasaRex.Resources.TransactionLimitResources.content_unsuccessful_transaction;
                    string content = response.ErrorMessage;
                    ImageSource icon = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                    FullWaitingSign.RemoveWaitingSign(page);
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new BrasaRex.Views.TransactionLimit.TransactionCorrectPage(title, content, icon), 1);
                });
                return;
            }

            // The sign is removed before any dialog or navigation on the remaining paths.
            FullWaitingSign.RemoveWaitingSign(page);
            // With EdonationFlow 4 an error response still goes on to the consent prompt, where
            // agreeing leads to the unsuccessful page.
            if (response.IsError() && response.EdonationFlow != 4) {
                await ErrorUtils.ShowErrorDialog(page, response);
                return;
            }

            // Starts as agree, so a response without e-donation and with no cached answer goes
            // straight to the agree path.
            bool isConsent = true;
            // The consent answer is cached on this instance, so the customer is asked only once
            // per callback even if the preview is confirmed again.
            if (response.EDonation == true && !this.isConsent_EDonation.HasValue) {
                string alertText1 = StringResources.button_agree2;
                string alertText2 = StringResources.button_disagree2;
                // Service type "10" uses the plain agree and disagree texts instead of the
                // numbered variants.
                if (response.EAIBillerServiceType == "10") {
                    alertText1 = StringResources.button_agree;
                    alertText2 = StringResources.button_disagree;
                }

                isConsent = await page.DisplayAlert("", response.EDonationAlertMsg, alertText1, alertText2);
            } else {
                if (this.isConsent_EDonation.HasValue) {
                    isConsent = this.isConsent_EDonation.Value;
                }
            }

            // Service type "10" uses its own button texts and stops entirely when consent is
            // refused; Ref2 "0" is sent on this path.
            if (response.EAIBillerServiceType == "10") {
                // This path does not store the answer in isConsent_EDonation, so the prompt is
                // shown again on a later confirmation.
                if (!isConsent) return;
                response.Ref2 = "0";
                TADetailModel.Current.state = "1";
                // The last argument is null here, while the refusal path below passes false.
                await NavigationUtils.PushPageWithoutTabBar(page, new BrasaRex.Views.Transfer.PaymentConfirmPage(response, (AccountEntity)fromAccount, toAccount, isFavorite, null));
                return;
            }

            if (isConsent) //true is agree
            {
                // With EdonationFlow 4, agreeing ends on TransferUnsuccessPage, and the consent
                // answer is not cached.
                if (response.EdonationFlow == 4) {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response), 1);
                    return;
                }
                // Caches the agree answer before the citizen prompt, so a refused citizen check
                // does not bring back the consent prompt.
                this.isConsent_EDonation = isConsent;
                bool isCheck = true;
                // The citizen prompt is asked only when the response has a message, and its answer
                // is cached like the consent answer.
                if (!string.IsNullOrEmpty(response.EDonationCitizentMsg)) {
                    if (this.isCheckCitizen_EDonation == null) {
                        isCheck = await page.DisplayAlert( "", response.EDonationCitizentMsg,BrasaRex.Resources.StringResources.button_agree3, BrasaRex.Resources.StringResources.button_disagree3);
                    }
                    else {
                        isCheck = this.isCheckCitizen_EDonation.Value;
                    }
                }
                if (isCheck == true) {
                    // Caches the citizen answer so a later confirmation skips the prompt.
                    this.isCheckCitizen_EDonation = true;

                    TADetailModel.Current.state = "1";
                    await NavigationUtils.PushPageWithoutTabBar(page, new BrasaRex.Views.Transfer.PaymentConfirmPage(response, (AccountEntity)fromAccount, toAccount, isFavorite, null));
                } else {
                    // Refusing the citizen check leaves the payment flow and returns to the
                    // overview.
                    this.isCheckCitizen_EDonation=false;
                    NavigationUtils.GoToOverviewPage();
                }
            } else {
                // Caches the refusal, so later confirmations reuse false without asking.
                this.isConsent_EDonation = false;
                // Refusing e-donation still lets the payment go ahead, with Ref2 set to "0" and
                // consent recorded as false.
                response.Ref2 = "0";                    
                response.IsConsentEDonation = false;
                TADetailModel.Current.state = "1";
                // IsConsentEDonation was just set to false, so the confirm page receives false.
                await NavigationUtils.PushPageWithoutTabBar(page, new BrasaRex.Views.Transfer.PaymentConfirmPage(response, (AccountEntity)fromAccount, toAccount, isFavorite, response.IsConsentEDonation));

            }
        }

        /// <summary>
        /// Returns the biller sent with "selected-biller", or null when the modal reports a close.
        /// OnToAccountSelected takes only Ref1 to Ref3 from it.
        /// </summary>
        private async Task<BillerEntity> ShowAddBillerPopup(Page page, BillerEntity biller) {
            // Waits for the modal to report either a chosen biller or a close; TrySetResult keeps
            // the first message and ignores any later one.
            var tcs = new TaskCompletionSource<BillerEntity>();

            // The modal is pushed before the subscriptions are made, so the handlers below catch
            // only messages sent after both calls.
            await page.Navigation.PushModalAsync(new BrasaRex.Views.Favorite.AddBillerPage(biller, BrasaRex.Views.Common.BillerFlow.FromTransaction, BillPaymentTransferPageCallback.PaymentModes.Normal));

            // This instance is the subscriber, and the subscriber identity is used when the
            // subscriptions are removed below.
            MessagingCenter.Subscribe<object, BillerEntity>(this, "selected-biller", (sender, b) => {
                tcs.TrySetResult(b);
            });
            MessagingCenter.Subscribe<object>(this, "AddBillerPage-close", (sender) => {
                tcs.TrySetResult(null);
            });
            var result = await tcs.Task;
            // Both subscriptions are removed after the first result, so later messages never reach
            // a finished call.
            MessagingCenter.Unsubscribe<object>(this, "selected-biller");
            MessagingCenter.Unsubscribe<object>(this, "AddBillerPage-close");
            return result;
        }

        /// <summary>
        /// Writes the source account's image, nickname, masked number and balance text. A null
        /// selection shows the placeholder. availableLabel is written only when the selection is an
        /// AccountEntity.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView) {
            if (selectedAccount == null) {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            } else if (selectedAccount is AccountEntity) {
                AccountEntity account = selectedAccount as AccountEntity;

                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName(account);
                // The small label shows the masked account number from AccountUtils.
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);

                string availableText = "";
                // The outstanding balance view is used only when paying from account detail with
                // no default amount.
                if (!accountdetail_paybill || defaultAmount != null) {
                    // An account error or a missing ledger balance hides any amount, even for a
                    // credit card.
                    if (account.IsError() || account.LedgerBal == null) {
                        availableText = TransferResources.transfer_label_not_available;
                    } else if (account.AccType == AccountType.CreditCard) {
                        availableText = TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", string.Format("{0:N2}", account.AvailCreditLimit))
                            .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                    } else {
                        availableText = TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", string.Format("{0:N2}", account.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                    }
                } else {

                    // Even without a usable balance the outstanding amount is shown, defaulting to
                    // 0, with the not-available text on a second line; the constructor's balance
                    // is not used here.
                    if (account.IsError() || account.LedgerBal == null) {
                        availableText = TransferResources.paybill_creditcard_total_amount
                            .Replace("{amount}", string.Format("{0:N2}", account.OutstandingBalance.GetValueOrDefault(0)))
                            .Replace("{currency}", TransferResources.transfer_thb) + Environment.NewLine + TransferResources.transfer_label_not_available;
                    } else {

                        // A missing outstanding balance on the account falls back to the balance
                        // given to the constructor, then to 0.
                        availableText = TransferResources.paybill_creditcard_total_amount
                            .Replace("{amount}", string.Format("{0:N2}", account.OutstandingBalance.GetValueOrDefault((decimal)(this.outStandingBalanceBill.GetValueOrDefault(0)))))
                            .Replace("{currency}", TransferResources.transfer_thb) + Environment.NewLine
                            + TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", string.Format("{0:N2}", account.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                    }
                    // The label is moved and sized to hold the two-line text built above.
                    Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(availableLabel, new Rectangle(0, 84, 1, 42));

                }
                // Covers every AccountEntity path, including both outstanding-balance variants.
                availableLabel.Text = availableText;
            }
        }

        /// <summary>
        /// Checks BillerEntity first, then CustFavBillerEntity; a selection matching neither leaves
        /// every view unchanged. smallLabel is cleared for both biller kinds.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView) {
            if (selectedAccount == null) {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_TA.png");
                label.Text = TransferResources.payment_placeholder_to_biller;
                smallLabel.Text = "";
            } else if (selectedAccount is BillerEntity) { // BillerEntity and CustFavBillerEntity for Payment Page
                BillerEntity biller = selectedAccount as BillerEntity;


                var nickName = "";
                // Name order: the customer's nickname, then NameTH when the app language is "th",
                // otherwise NameEN.
                if (!String.IsNullOrEmpty(biller.BillerNickName)) {
                    nickName = biller.BillerNickName;
                } else {
                    if (PrinoMex.Current.Language == "th") {
                        nickName = biller.NameTH;
                    } else {
                        nickName = biller.NameEN;
                    }
                }
                // A credit card image is used only when the biller asks for it and Ref1 has a card
                // number.
                if (biller.UseImageCreditCard == true && !biller.Ref1.IsNullOrEmptyOrWhiteSpace()) {
                    // Ref1 is wrapped in a temporary AccountEntity only so the card image helper
                    // can read it as an account number.
                    imageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = biller.Ref1 }, true);
                } else {
                    // The default image is set first, so it stays visible when ImgPath is empty or
                    // until LoadImageFromUrl replaces it.
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_TA.png");
                    if (!biller.ImgPath.IsNullOrEmpty()) {
                        ImageUtils.LoadImageFromUrl(imageView, biller.ImgPath);
                    }
                }
                label.Text = nickName;


                string acctNoBiller = biller.AccountNoBiller;
                // No secondary text is shown for a biller.
                smallLabel.Text = "";
            } else if (selectedAccount is CustFavBillerEntity) { // BillerEntity and CustFavBillerEntity for Payment Page
                CustFavBillerEntity custFavBill = selectedAccount as CustFavBillerEntity;

                var nickName = "";
                // Same name order as the biller branch, using the favourite's own name fields.
                if (!String.IsNullOrEmpty(custFavBill.BillerNickName)) {
                    nickName = custFavBill.BillerNickName;
                } else {
                    if (PrinoMex.Current.Language == "th") {
                        nickName = custFavBill.BillerNameTH;
                    } else {
                        nickName = custFavBill.BillerNameEN;
                    }
                }
                // imageView.Source is not set in this branch when the favourite has no logo path.
                if (custFavBill.SYRORELLogoPath != null && !custFavBill.SYRORELLogoPath.IsNullOrEmpty()) {
                    // The URL is ServerUrl + ServicePath + the logo path without its first
                    // character. Example: a path "/logo.png" adds "logo.png".
                    var connection = PrinoMex.Current.Connection;
                    // SYRORELLogoPath's first character is dropped before it is joined to the server
                    // URL and service path.
                    string urlPath = connection.ServerUrl + connection.ServicePath + custFavBill.SYRORELLogoPath.Substring(1);
                    ImageUtils.LoadImageFromUrl(imageView, urlPath);
                }
                // The favourite's nickname or localized name is shown, and smallLabel is cleared
                // as in the biller branch.
                label.Text = nickName;

                string acctNoBiller = custFavBill.BillerInfo?.AccountNoBiller;
                smallLabel.Text = "";
            }
        }
    }
}
