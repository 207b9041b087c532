/*
 * Drives the scan-to-pay steps of a TransferPage. It picks the source and payee selection views
 * and checks the typed amount. When an amount is submitted it asks the server for limit and
 * e-donation details, may ask for donation and citizen consent, and calls ScanToPay; the result
 * becomes page.ToAccount and page.tranEntity. When the preview is confirmed it confirms the bill
 * payment on a background task, then either pays at once or opens an OTP or PIN page whose
 * MyOTPCallback runs the payment. Limit codes M0520, M0522 and M0537 are handled the same way in
 * both stages, and consent answers are kept in fields across repeated submissions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using BrasaRex.Views.TransactionLimit;

namespace BrasaRex.Views.Transfer
{
    class ScanToPayPageCallback : TransferPageCallback
    {
        /// <summary>
        /// Remaining-limit text, taken from the part after the first ':' of an M0520 or M0522 error
        /// message. For M0522 it gets a ": " prefix so it can be appended to Message, or becomes
        /// "0" when the server sends "0.00".
        /// </summary>
        public string Available { get; set; }
        /// <summary>
        /// Text before the first ':' of an M0520 or M0522 error message; it is used as the alert
        /// body.
        /// </summary>
        public String Message { get; set; }

        /// <summary>
        /// Source account. OnFromAccountSelected and UpdateFromAccountDisplay set it, and
        /// OnAmountSubmitted and CreateToAccountSelectionView read it, so it stays null until an
        /// account has been chosen or displayed.
        /// </summary>
        private AccountEntity fromAccount = null;
        /// <summary>
        /// Scanned transaction given to the constructor; only its ToAccNo is read, for the
        /// e-donation lookup in OnAmountSubmitted.
        /// </summary>
        private TransactionEntity Transaction = null;
        /// <summary>
        /// Becomes true once the first-stage donation prompt has been shown and is never reset, so
        /// the second prompt after ScanToPay is skipped from then on.
        /// </summary>
        private bool? hasAlertEdonation = null;
        private bool isloading;
        /// <summary>
        /// Remembered donation answer. Null means no decision yet, so the prompt appears; once it
        /// is set, later submissions reuse it instead of asking again.
        /// </summary>
        private bool? isConsent_EDonation = null;
        /// <summary>
        /// Remembered answer to the citizen confirmation, reused in the same way as
        /// isConsent_EDonation; a refusal stores false and leaves the flow for the overview page.
        /// </summary>
        private bool? isCheckCitizen_EDonation = null;

        public TransactionType SelectedTransactionType { get { return _selectedTransactionType; } set { _selectedTransactionType = value; } }
        /// <summary>
        /// Public backing field, so it can be set directly as well as through
        /// SelectedTransactionType; OnPreviewConfirmed copies it into a local.
        /// </summary>
        public TransactionType _selectedTransactionType = TransactionType.TransferP2PMobileOnUs;

        public bool IsFixedAmount { get { return _IsFixedAmount; } set { _IsFixedAmount = value; } }
        public string QRValue { get { return _qrvalue; } set { _qrvalue = value; } }
        /// <summary>
        /// Chooses between BillerSelectionView and PromptPaySelectionView in
        /// CreateToAccountSelectionView.
        /// </summary>
        public bool IsBillPaymentFlow { get { return _isBillPaymentFlow; } set { _isBillPaymentFlow = value; } }
        public string LocalAmount { get { return _localAmount; } set { _localAmount = value; } }
        public string LocalCurrencyCode { get { return _localCurrencyCode; } set { _localCurrencyCode = value; } }
        public ListOfValueEntity SelectedFixedDepType { get { return _selectedFixedDepType; } set { _selectedFixedDepType = value; } }

        private bool _IsFixedAmount = false;
        private string _qrvalue = "";
        private bool _isBillPaymentFlow = false;
        private string _localAmount = "";
        private string _localCurrencyCode = "";
        private ListOfValueEntity _selectedFixedDepType;


        /// <summary>
        /// OnAmountSubmitted reads tran.ToAccNo, so this constructor supplies the scanned payee;
        /// the parameterless one leaves Transaction null.
        /// </summary>
        public ScanToPayPageCallback(TransactionEntity tran)
        {
            this.Transaction = tran;
        }

        public ScanToPayPageCallback() {}

        /// <summary>
        /// Builds the source picker with a fixed set of flags; the selectedAccount argument is not
        /// passed on.
        /// </summary>
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, false, false, false, false, false, false, true, true, false, false, 0);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            AccountEntity account = new AccountEntity();
            // A bill payment lists billers. Otherwise PromptPaySelectionView gets the current
            // fromAccount, which is null before a source is chosen.
            if (_isBillPaymentFlow == true)
            {
                return new BillerSelectionView(callback);
            }
            else
            {
                return new PromptPaySelectionView(callback, fromAccount);
            }
        }

        /// <summary>
        /// Accepts only text that Convert.ToDecimal parses under the current culture to a value
        /// above zero. For example, "12.50" gives true, "0" and "-5" give false, and "abc" or an
        /// out-of-range number throws, which the catch turns into false.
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
                    decimal am = Convert.ToDecimal(amount);
                    return am > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Resolves the scanned payee with two server calls. GetEdonationTransaction checks limits
        /// and donation details first. Unless it reports M0520, M0522, M0537 or another error, the
        /// donation consent is settled, ScanToPay returns the payee, and that payee becomes
        /// page.ToAccount with Next enabled. The returned bool reflects only the branches decided
        /// before any main-thread alert runs, because those alerts are queued and not awaited.
        /// </summary>
        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            AccountEntity SourceAccount = fromAccount;
            bool res = true;

            FullWaitingSign.ShowWaitingSign(page);

            var response = new TransactionEntity();

            // Reads fromAccount and Transaction, so both must already be set; the waiting sign is
            // removed straight after this call.
            response = await PrinoMex.Current.Connection.GetEdonationTransaction(fromAccount.AccNo, Transaction.ToAccNo, fromAccount.AccID);
            FullWaitingSign.RemoveWaitingSign(page);
            if (!String.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522")
                {
                    // The split is on every ':' but only the first two parts are used. For
                    // example, M0522 with "Limit left:1,000.00" gives Message "Limit left" and
                    // Available ": 1,000.00", so the alert reads "Limit left: 1,000.00".
                    string[] strarr = response.ErrorMessage.Split(':');
                    Message = strarr[0];
                    if (strarr.Length > 1)
                    {
                        if (response.ErrorCode == "M0520")
                            Available = strarr[1];
                        else
                        {
                            // A zero remainder is stored as "0", which the M0522 branch below
                            // treats as nothing to show.
                            if (strarr[1] != "0.00")
                                Available = ": " + strarr[1];
                            else
                                Available = "0";

                        }

                    }
                    else
                    {
                        // Without a remainder part, the server message is shown as a plain error
                        // and the submission stops with false.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            await ErrorUtils.ShowErrorDialog(page, response);
                            page.SetNextButtonEnabled(true);
                        });
                        res = false;
                        return false;
                    }
                }

            }



            // Message and Available are refreshed only when ErrorMessage is not blank; with a
            // blank message these codes reuse whatever an earlier call left.
            if (response.ErrorCode == "M0520")
            {
                // A typed amount fails the submission at once; for a fixed QR amount res stays
                // true while the alert decides what happens.
                if (!page.FixedAmount)
                    res = false;
                FullWaitingSign.RemoveWaitingSign(page);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // OK opens TransactionLimitMain with the remaining limit. Cancel leaves a
                    // fixed-amount page as it is but returns a typed-amount page to amount entry.
                    // Next is disabled in every case.
                    var result = await page.DisplayAlert(null,
                    Message,
                    StringResources.button_ok,
                    StringResources.button_Cancel);
                    if (page.FixedAmount == true)
                    {
                        if (result)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), null, Available));
                            page.NextButtonEnabled = false;
                        }
                        else
                        {
                            page.NextButtonEnabled = false;
                        }

                    }
                    else
                    if (result)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), null, Available));
                        page.NextButtonEnabled = false;
                    }
                    else
                    {
                        page.BackToState(TransferPage.TransferPageState.EnterAmount);
                        page.NextButtonEnabled = false;
                    }
                });
            }
            else if (response.ErrorCode == "M0522")
            {
                if (!page.FixedAmount)
                    res = false;
                // When the remaining amount is "0" no alert is shown, Next is enabled again and the
                // result depends only on FixedAmount.
                if (Available != "0")
                {
                    // With a fixed amount, Next is re-enabled whatever the answer. A typed amount
                    // goes back to amount entry with Next disabled on either button.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        var result = await page.DisplayAlert(null,
                        Message + Available,
                        StringResources.button_ok,
                        StringResources.button_Cancel);
                        if (page.FixedAmount == true)
                        {
                            if (result)
                            {
                                page.SetNextButtonEnabled(true);
                            }
                            else
                            {
                                page.SetNextButtonEnabled(true);
                            }

                        }
                        else
                            if (result)
                        {
                            page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            page.NextButtonEnabled = false;
                        }
                        else
                        {
                            page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            page.NextButtonEnabled = false;
                        }

                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        page.SetNextButtonEnabled(true);
                    });
                }
            }
            else if (response.ErrorCode == "M0537")
            {
                // Ends the flow on a TransactionCorrectPage showing the server message and the
                // failure image; res stays true.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    string title = TransactionLimitResources.content_unsuccessful_transaction;
                    string content = response.ErrorMessage;
                    ImageSource img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                    FullWaitingSign.RemoveWaitingSign(page);
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(title, content, img), 1);


                });
            }
            else
            {
                // EdonationFlow 4 is let through despite an error, so it can reach the later
                // branch that opens TransferUnsuccessPage.
                if (response.IsError() && response.EdonationFlow != 4)
                {
                    await ErrorUtils.ShowErrorDialog(page, response);
                    FullWaitingSign.RemoveWaitingSign(page);
                    res = false;
                    page.NextButtonEnabled = false;
                    // Resets the payee to an empty account after the error dialog.
                    page.ToAccount = new AccountEntity();
                }
                else
                {
                    // ask defaults to true, meaning the donation is accepted, when no prompt is
                    // needed.
                    bool ask = true;

                    // First prompt, shown only when the server flags a donation and no answer is
                    // remembered. The server's Ref2 is copied to the page so that it goes into
                    // ScanToPay.
                    if ((response.EDonation ?? false) && (isConsent_EDonation == null) )
                    {
                        page.tranEntity.Ref2 = response.Ref2;
                        var agree = StringResources.button_agree2;
                        var disagree = StringResources.button_disagree2;
                        ask = await page.DisplayAlert("", response.EDonationAlertMsg, agree, disagree);
                        hasAlertEdonation = true;
                    }
                    else if (isConsent_EDonation != null)
                    {
                        ask = (bool)isConsent_EDonation;
                    }

                    // Declining a category 26 donation sends Ref2 "0" to ScanToPay instead of the
                    // server's value.
                    if(!ask && response.EDonationCate == EDonationCate.EDonationCate26)
                    {
                        page.tranEntity.Ref2 = "0";
                    }
                    FullWaitingSign.ShowWaitingSign(page);
                    // The amount goes through GetValueOrDefault with "0" as the default and is
                    // then parsed with decimal.Parse, which throws on non-numeric text. The first
                    // response's EDonationCate is sent as its integer value in text form, and this
                    // response replaces the first one.
                    response = await PrinoMex.Current.Connection.ScanToPay(SourceAccount.AccNo, page.tranEntity.ToAccNo, decimal.Parse(ExtentionStaticClass.GetValueOrDefault(amount, "0")), page.tranEntity.Ref1, page.tranEntity.Ref2, page.tranEntity.Ref3, Convert.ToString((int)response.EDonationCate), page.tranEntity.LocalCurrencyCode, page.tranEntity.LocalAmount.ToString(), SourceAccount.AccID, page.tranEntity.OriginInstId, page.tranEntity.OriginEndToEndId);
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (response.IsError() && response.EdonationFlow != 4)
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                        FullWaitingSign.RemoveWaitingSign(page);
                        res = false;
                        page.NextButtonEnabled = false;
                        page.ToAccount = new AccountEntity();
                        // Restores the page's local amount from SavedLocalAmount after a failed
                        // ScanToPay.
                        page.LocalAmount = page.SavedLocalAmount;
                    }
                    else
                    {
                        // Second prompt, only for service types "10" and "26" and only when the
                        // first stage did not already ask. Type "10" uses the button_agree labels;
                        // type "26" keeps the button_agree2 labels.
                        if ((response.EDonation ?? false) && (isConsent_EDonation == null) && (hasAlertEdonation == null))
                        {
                            if (response.EAIBillerServiceType.Equals("10", StringComparison.OrdinalIgnoreCase) 
                            || response.EAIBillerServiceType.Equals("26", StringComparison.OrdinalIgnoreCase))
                            {
                                var agree = StringResources.button_agree2;
                                var disagree = StringResources.button_disagree2;

                                if (response.EAIBillerServiceType.Equals("10", StringComparison.OrdinalIgnoreCase))
                                {
                                    agree = StringResources.button_agree;
                                    disagree = StringResources.button_disagree;
                                }
                                ask = await page.DisplayAlert("", response.EDonationAlertMsg, agree, disagree);
                                hasAlertEdonation = true;
                            }
                            
                        }
                        else if (isConsent_EDonation != null)
                        {
                            ask = (bool)isConsent_EDonation;
                        }


                        // Service type "10" sets or withholds the payee on ask alone and does not
                        // store the answer in isConsent_EDonation; a refusal fails the submission.
                        if (response.EAIBillerServiceType.Equals("10", StringComparison.OrdinalIgnoreCase))
                        {
                            if (ask)
                            {
                                // Uses ToAccNameEN when the app language is EN and ToAccNameTH
                                // otherwise, passing the other field to GetValueOrDefault.
                                string accName = PrinoMex.Current.Language.ToUpper() == "EN" ? (response.ToAccNameEN.GetValueOrDefault(response.ToAccNameTH)) : response.ToAccNameTH.GetValueOrDefault(response.ToAccNameEN);
                                page.ToAccount = new AccountEntity() { AccNo = response.ToAccNo, AccName = accName };
                                page.NextButtonEnabled = true;
                            }
                            else
                            {
                                page.NextButtonEnabled = false;
                                res = false;
                            }
                        }
                        else if (ask)
                        {
                            // EdonationFlow 4 ends on a TransferUnsuccessPage built from the
                            // response, with no payee set.
                            if (response.EdonationFlow == 4)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response), 1);
                            }
                            else
                            {
                                // Stores the acceptance so later submissions skip the donation
                                // prompt.
                                isConsent_EDonation = ask;

                                // Citizen confirmation is skipped when the server sends no
                                // message. Otherwise it is asked once and then reused from
                                // isCheckCitizen_EDonation.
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
                                    string accName = PrinoMex.Current.Language.ToUpper() == "EN" ? (response.ToAccNameEN.GetValueOrDefault(response.ToAccNameTH)) : response.ToAccNameTH.GetValueOrDefault(response.ToAccNameEN);
                                    page.ToAccount = new AccountEntity() { AccNo = response.ToAccNo, AccName = accName };
                                    page.NextButtonEnabled = true;
                                    isCheckCitizen_EDonation = true;
                                }
                                else
                                {
                                    // Refusing leaves ToAccount unset and goes to the overview
                                    // page; res stays true.
                                    isCheckCitizen_EDonation = false;
                                    NavigationUtils.GoToOverviewPage();
                                }
                            }  
                            
                        }
                        else
                        {
                            // A declined donation outside type 10 still sets the payee and enables
                            // Next. The response is marked with Ref2 "0" and no consent, and that
                            // choice is remembered; OnPreviewConfirmed later sends this consent
                            // flag.
                            string accName = PrinoMex.Current.Language.ToUpper() == "EN" ? (response.ToAccNameEN.GetValueOrDefault(response.ToAccNameTH)) : response.ToAccNameTH.GetValueOrDefault(response.ToAccNameEN);

                            response.Ref2 = "0";
                            response.IsConsentEDonation = false;
                            page.ToAccount = new AccountEntity() { AccNo = response.ToAccNo, AccName = accName };
                            page.NextButtonEnabled = true;
                            isConsent_EDonation = false;
                        }
                    }
                }

                // For cross-border QR, the shown amount is rewritten from the server amount with
                // MaximumFractionDigits decimals. For example, 2 digits and 1234.5 give "1,234.50"
                // in an en-US culture.
                if (page.IsQRXCrossBorder)
                    page.Amount = string.Format("{0:N" + page.MaximumFractionDigits + "}", response.Amount);

                // In this branch the latest response replaces page.tranEntity even after a
                // reported error. OnPreviewConfirmed later reads it as tran.
                page.tranEntity = response;


            }
            return res;

            
        }

        /// <summary>
        /// Stores the chosen account as fromAccount (null if it is not an AccountEntity) and
        /// completes at once with true.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            fromAccount = selectedAccount as AccountEntity;
            AccountEntity SourceAccount = fromAccount;
            TransactionEntity DestinationAccount = page.tranEntity;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Confirms the prepared bill payment. Next is disabled and the waiting sign shown on the
        /// calling thread. A Task.Run body then calls ConfirmBillPayment and queues most page
        /// changes through Device.BeginInvokeOnMainThread. The method returns before the server
        /// answers.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {

            page.SetNextButtonEnabled(false);
            FullWaitingSign.ShowWaitingSign(page);
            AccountEntity SourceAccount = fromAccount as AccountEntity;
            // Captured before the background task starts, so the direct payment uses this
            // transaction; the OTP callback built below reads page.tranEntity again when it is
            // created.
            var tran = page.tranEntity;
            var isFavorite = true;
            var transactionType = this.SelectedTransactionType;
            Task.Run(async () =>
            {
                // The consent flag comes from the transaction OnAmountSubmitted stored, which is
                // false when the donation was declined there.
                var response = await PrinoMex.Current.Connection.ConfirmBillPayment(tran.IsConsentEDonation, false);
                if (!String.IsNullOrWhiteSpace(response.ErrorMessage))
                {
                    if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522")
                    {
                        // Same parsing as OnAmountSubmitted: Message is the text before the first
                        // ':' and Available the text after it, with a ": " prefix or "0" for
                        // M0522.
                        string[] strarr = response.ErrorMessage.Split(':');
                        Message = strarr[0];
                        if (strarr.Length > 1)
                        {
                            if (response.ErrorCode == "M0520")
                                Available = strarr[1];
                            else
                            {
                                if(strarr[1] != "0.00")
                                    Available = ": " + strarr[1];
                                else
                                    Available = "0";
                            }
                                
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                await ErrorUtils.ShowErrorDialog(page, response);
                                page.SetNextButtonEnabled(true);
                            });
                            return;
                        }
                    }

                }


                // Unlike OnAmountSubmitted, Next is re-enabled here for a fixed amount on either
                // button and for a typed amount on Cancel. A typed amount with OK both opens the
                // limit page and returns to amount entry.
                if (response.ErrorCode == "M0520"){
                                FullWaitingSign.RemoveWaitingSign(page);
                   Device.BeginInvokeOnMainThread(async () =>
                                {
                                    var result = await page.DisplayAlert(null,
                                    Message,
                                    StringResources.button_ok,
                                    StringResources.button_Cancel);
                                    if (page.FixedAmount == true)
                                    {
                                        if (result)
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), null, Available));
                                            page.SetNextButtonEnabled(true);
                                        }
                                        else
                                        {
                                            page.SetNextButtonEnabled(true);
                                        }

                                    }
                                    else
                                        if (result)
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), null, Available));
                                        page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                    }
                                    else
                                    {
                                        page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                        page.SetNextButtonEnabled(true);
                                    }
                                });
                }
                else if (response.ErrorCode == "M0522")
                {
                    // With a remainder to show, a fixed amount re-enables Next whatever the
                    // answer. A typed amount returns to amount entry on OK and re-enables Next on
                    // Cancel. A remainder of "0" only re-enables Next.
                    if (Available != "0")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            var result = await page.DisplayAlert(null,
                            Message + Available,
                            StringResources.button_ok,
                            StringResources.button_Cancel);
                            if (page.FixedAmount == true)
                            {
                                if (result)
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }

                            }
                            else
                                if (result)
                            {
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            }
                            else
                            {
                                page.SetNextButtonEnabled(true);
                            }

                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                }
                else if (response.ErrorCode == "M0537")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        string title = TransactionLimitResources.content_unsuccessful_transaction;
                        string content = response.ErrorMessage;
                        ImageSource img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        FullWaitingSign.RemoveWaitingSign(page);
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(title, content, img), 1);


                    });
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    // Other server errors are shown in a dialog, after which Next is re-enabled.
                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                    else
                    {
                        // On success the confirmation images and the OTP callback are built first;
                        // ConfirmFlow then decides how the payment is authorised.
                        ImageSource fromAccountImage = AccountUtils.GetCircleAccountImage(SourceAccount);
                        ImageSource toAccountImage = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");
                        MyOTPCallback otpCallback = new MyOTPCallback(page.tranEntity, new BillerEntity(), isFavorite, fromAccountImage, toAccountImage);
                        // ConfirmFlow -1 pays at once with an empty OTP password and the captured
                        // tran.
                        if (response.ConfirmFlow != null && response.ConfirmFlow.GetValueOrDefault() == -1)
                        {
                            // execute Biller Payment without OTP
                            await TransactionUtil.ExecuteBillPayment(page, response.OTPRef, "", new BillerEntity(), tran, isFavorite, fromAccountImage, toAccountImage);
                        }
                        else
                        {
                            var title = StringResources.OTPPage_header_page;
                            var otpFlow = SyrorelOTPBox.OTPFlow.Normal;

                            // ConfirmFlow 1 asks for a PIN under the PIN title; null or any other
                            // value uses the normal OTP flow.
                            if (response.ConfirmFlow != null && response.ConfirmFlow.GetValueOrDefault() == 1)
                            {
                                otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                                title = StringResources.OTPBox_Pin;
                            }
                            ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(StringResources.button_back, title, response.OTPRef, otpCallback, otpFlow);

                            // Navigate to OTP Confirmation page
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithTabBar(page, otpPage);
                                page.SetNextButtonEnabled(true);
                            });


                        }
                    }

                }
            });


        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Fills the source account card. Null shows the placeholder image and text and leaves both
        /// availability labels untouched. An AccountEntity shows its image, nickname and AccNo,
        /// plus its ledger balance.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";              
            }
            else
            {
                AccountEntity account = selectedAccount as AccountEntity;
                
                if (selectedAccount is AccountEntity)
                {
                    AccountEntity accountEntity = selectedAccount as AccountEntity;

                    imageView.Source = AccountUtils.GetCircleAccountImage(accountEntity);
                    label.Text = AccountUtils.GetDisplayAccountNickName(accountEntity);
                    smallLabel.Text = accountEntity.AccNo;
               
                    
                    // A balance is shown only when the account reports no error and has a
                    // LedgerBal.
                    if (account.IsError() || account.LedgerBal == null)
                    {
                        availableLabel.Text = TransferResources.transfer_label_not_available;
                        availableLabelQRX.Text = TransferResources.transfer_label_not_available;
                    }
                    else
                    {
                        // Both labels get the same text. {amount} becomes the balance with two
                        // decimals and {currency} the account currency, or transfer_thb when that
                        // is empty; for example, 1500 becomes "1,500.00" in an en-US culture.
                        availableLabel.Text = TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", String.Format("{0:N2}", accountEntity.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(accountEntity.CurrencyCode) ? TransferResources.transfer_thb : accountEntity.CurrencyCode);
                        availableLabelQRX.Text = TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", String.Format("{0:N2}", accountEntity.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(accountEntity.CurrencyCode) ? TransferResources.transfer_thb : accountEntity.CurrencyCode);
                    }
                }
            }
            // Also records the account as fromAccount, so a display refresh alone supplies the
            // source that OnAmountSubmitted reads; any other object type sets it to null.
            fromAccount = selectedAccount as AccountEntity;


        }

        /// <summary>
        /// Fills the payee card. Null shows the placeholder; an AccountEntity shows the shop image
        /// with AccName and the formatted AccNo, or scantopay_tag30 when the name is empty. Any
        /// other object leaves the views as they were.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transferto.png");
                label.Text = TransferResources.confirm_label_to;
                smallLabel.Text = "";
            }
            else
            {
                AccountEntity account = selectedAccount as AccountEntity;
                if (selectedAccount is AccountEntity)
                {
                  
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.shop.png");
                    if (!String.IsNullOrEmpty(account.AccName))
                    {
                        label.Text = account.AccName;
                        smallLabel.Text = AccountUtils.GetDisplayAccountNo(account.AccNo);
                    }
                    else
                    {
                        label.Text = TransferResources.scantopay_tag30;
                        smallLabel.Text = "";
                    }

                }
            }

        }

        /// <summary>
        /// Runs the bill payment after the OTP or PIN page succeeds, using the transaction, biller
        /// and images fixed when OnPreviewConfirmed built it.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            TransactionEntity _transaction;
            BillerEntity _biller;
            bool _isFavorite;
            ImageSource _fromAccountImageSource;
            ImageSource _toAccountImageSource;

            public MyOTPCallback(TransactionEntity transaction, BillerEntity biller, bool isFavorite, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
            {
                _transaction = transaction;
                _biller = biller;
                _isFavorite = isFavorite;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }


            /// <summary>
            /// Going back just pops the OTP page without running the payment.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns ExecuteBillPayment's result to the OTP page; on failure the entered code is
            /// cleared first so it can be typed again.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                // execute Biller Payment with OTP
                bool res = await TransactionUtil.ExecuteBillPayment(page, otpReferenceNo, otpPasword, _biller,  _transaction, _isFavorite, _fromAccountImageSource, _toAccountImageSource);
                if (!res)
                {
                    page.ClearOTP();
                }
                return res;
            }
             

        }

    }
}
