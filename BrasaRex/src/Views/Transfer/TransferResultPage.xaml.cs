/*
 * Builds a transaction result screen and a matching receipt view from a completed transaction,
 * inside a Xamarin.Forms ContentPage. There are two ways to fill the page. When an
 * ITransferResultPage callback is given, the named controls are handed to it and the page fills
 * nothing itself. Otherwise the constructor reads a TransactionEntity, the biller and the app-wide
 * PrinoMex.Current state, then sets the headers, names, amount, reference groups, schedule,
 * reference/QR row and which actions are visible. The one-shot PrinoMex.Current flags isSchedule,
 * IsEntryNo, IsListV2 and IsMaskV2 must be set before the page is constructed, because the
 * constructor reads them and then clears them.
 */
using BrasaRex.Behaviors;
using BrasaRex.DAL;
using BrasaRex.DAL.TableManage;
using BrasaRex.DTO;
using BrasaRex.Interfaces;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ServicesAPI;
using BrasaRex.Views.Custom;
using BrasaRex.Views.PinCode;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DeviceInfo = BrasaRex.SAL.DeviceInfo;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferResultPage : ContentPage
    {
        /// <summary>
        /// A result page with no callback: the page fills itself from sourceData.
        /// </summary>
        public TransferResultPage(Object sourceData, BillerEntity biller, Boolean isFavorite, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
            : this(sourceData, biller, isFavorite, (ITransferResultPage)null, fromAccountImageSource, toAccountImageSource)
        {
        }

        /// <summary>
        /// Main constructor. When _callBack is null it fills the page from sourceData. The two
        /// image sources are optional: the short constructor passes them through, and other callers
        /// may leave them null, which matters for the biller fallback image further down.
        /// </summary>
        public TransferResultPage(Object sourceData, BillerEntity biller, Boolean isFavorite, ITransferResultPage _callBack, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null)
        {
            // These fields are set before InitializeComponent because they hold plain data and
            // touch no XAML control.
            _biller = biller;
            _isFavorite = isFavorite;

            // callBack decides between the two fill paths further down; a non-null value skips all
            // of the page's own layout logic.
            callBack = _callBack;
            _sourceData = sourceData;

            // _transaction is set only when sourceData really is a TransactionEntity; for any
            // other object, or null, it keeps its default and the biller reference code below
            // reads nothing from it.
            if (sourceData!=null && sourceData is TransactionEntity)
            {
                _transaction = sourceData as TransactionEntity;
            }

            // Every named control used below (HeaderLabel, ReceiptView, MainContent, DoneButton
            // and the rest) exists only after this call, so no control access may be moved above
            // it.
            InitializeComponent();

            // The page draws its own header area, so the navigation bar of a hosting
            // NavigationPage is hidden.
            NavigationPage.SetHasNavigationBar(this, false);

            // The Done button starts disabled whichever fill path runs; this constructor never
            // turns it back on.
            DoneButton.IsEnabled = false;

            // Sets the header cover image before either fill path runs, so callback and
            // non-callback pages both get it.
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);
            // Callback path: the implementer gets the page and every receipt and main control,
            // plus the action views, and owns their content. The else branch below and the KYC
            // flag it sets never run on this path.
            if (callBack != null)
            {
                callBack?.OnLoadFormAction(this, ReceiptView, ReceiptMainContent, ReceiptHeaderLabel, ReceiptTransactionDateLabel, MainFrame, MainImageTransaction, MainContent, HeaderLabel, TransactionDateLabel, MainAction, SaveAction, FavoriteAction, ShareAction);
            }
            else
            {
                // A fresh TransactionEntity is the fallback when sourceData is not a transaction,
                // so every field read below sees default values instead of failing on a null
                // reference.
                TransactionEntity transaction = new TransactionEntity();
                if (sourceData != null && sourceData is TransactionEntity)
                {
                    _transaction = sourceData as TransactionEntity;
                    transaction = sourceData as TransactionEntity;
                }

                // Header selection. Each branch writes the same text to the on-screen header and
                // to the receipt header. Only the bill, top-up and final default branches read
                // PrinoMex.Current.isSchedule; the other branches leave that flag as it is.
                if (transaction.TransactionType == TransactionType.BillPayment || transaction.TransactionType == TransactionType.BillAlertPayment)
                {
                    // isSchedule is a one-shot flag: it is cleared as soon as it picks the
                    // scheduled wording, so the next result page shows the normal text unless the
                    // flag is set again.
                    if (PrinoMex.Current.isSchedule)
                    {
                        PrinoMex.Current.isSchedule = false;
                        HeaderLabel.Text = TransferResources.result_payment_schedule_successful;
                        ReceiptHeaderLabel.Text = TransferResources.result_payment_schedule_successful;
                    }
                    else
                    {
                        HeaderLabel.Text = TransferResources.result_payment_successful;
                        ReceiptHeaderLabel.Text = TransferResources.result_payment_successful;
                    }
                }
                else if (transaction.TransactionType == TransactionType.MobileTopup || transaction.TransactionType == TransactionType.MobileTopupPackage || transaction.TransactionType == TransactionType.TopupeWallet)
                {
                    // Same one-shot isSchedule handling as for bill payments, here covering mobile
                    // top-up, top-up package and eWallet top-up.
                    if (PrinoMex.Current.isSchedule)
                    {
                        PrinoMex.Current.isSchedule = false;
                        HeaderLabel.Text = TransferResources.result_topup_schedule_successful;
                        ReceiptHeaderLabel.Text = TransferResources.result_topup_schedule_successful;
                    }
                    else
                    {
                        HeaderLabel.Text = TransferResources.result_topup_successful;
                        ReceiptHeaderLabel.Text = TransferResources.result_topup_successful;
                    }
                }
                else if (transaction.TransactionType == TransactionType.BillPaymentQUAVARIA)
                {
                    // QUAVARIA bill payments never get scheduled wording; isSchedule is neither
                    // read nor cleared here.
                    HeaderLabel.Text = TransferResources.result_payment_quavaria_successful;
                    ReceiptHeaderLabel.Text = TransferResources.result_payment_quavaria_successful;
                }
                else if (transaction.TransactionType == TransactionType.ApplyAutoDebit)
                {
                    // Auto-debit applications use the title from ApplyResources instead of a
                    // transfer resource.
                    HeaderLabel.Text = ApplyResources.apply_autopay_result_title;
                    ReceiptHeaderLabel.Text = ApplyResources.apply_autopay_result_title;
                }
                else if (transaction.TransactionType == TransactionType.LoanWithDraw)
                {
                    // The Successful resource is a format string whose {0} placeholder is filled
                    // with the cash withdrawal account text.
                    HeaderLabel.Text = string.Format(StringResources.Successful, TransferResources.transfer_cash_withdrawal_detail_account);
                    ReceiptHeaderLabel.Text = string.Format(StringResources.Successful, TransferResources.transfer_cash_withdrawal_detail_account);
                }
                else if (transaction.TransactionType == TransactionType.ScanToEWallet || transaction.TransactionType == TransactionType.ScanToTransfer)
                {
                    // Scanned eWallet transfers and scanned account transfers share one header.
                    HeaderLabel.Text = TransferResources.transfer_scantopay_result;
                    ReceiptHeaderLabel.Text = TransferResources.transfer_scantopay_result;
                }
                else if (transaction.TransactionType == TransactionType.ScanToPay)
                {
                    // Scan-to-pay has a separate header text from the scan-to-transfer types
                    // above.
                    HeaderLabel.Text = TransferResources.scantopay_tag30_Success;
                    ReceiptHeaderLabel.Text = TransferResources.scantopay_tag30_Success;
                }
                else if (transaction.TransactionType == TransactionType.TransferCloseAccOwnCASA || transaction.TransactionType == TransactionType.TransferClosePPCitizenOffUs || transaction.TransactionType == TransactionType.TransferClosePPCitizenOnUs)
                {
                    // All three close-account types share one header; they also share the balance,
                    // interest, tax and fee rows built further down.
                    HeaderLabel.Text = TransferResources.closeaccount_successful;
                    ReceiptHeaderLabel.Text = TransferResources.closeaccount_successful;
                }
                else if (transaction.TransactionType == TransactionType.BScanCPay || transaction.TransactionType == TransactionType.BScanCPayCrossBorder)
                {
                    // Domestic and cross-border BScanC payments share one header.
                    HeaderLabel.Text = TransferResources.BScanC_result;
                    ReceiptHeaderLabel.Text = TransferResources.BScanC_result;
                }
                else if (transaction.TransactionType == TransactionType.COOPEmergencyLoan)
                {
                    // Each cooperative type below has its own header resource from COOPResources.
                    HeaderLabel.Text = COOPResources.Coop_Loan_Successful;
                    ReceiptHeaderLabel.Text = COOPResources.Coop_Loan_Successful;
                }
                else if (transaction.TransactionType == TransactionType.COOPOrdinaryLoan)
                {
                    HeaderLabel.Text = COOPResources.Coop_Common_Loan_Successful;
                    ReceiptHeaderLabel.Text = COOPResources.Coop_Common_Loan_Successful;
                }
                else if (transaction.TransactionType == TransactionType.COOPLoanPayment)
                {
                    HeaderLabel.Text = COOPResources.Coop_Loan_Payment_Successful;
                    ReceiptHeaderLabel.Text = COOPResources.Coop_Loan_Payment_Successful;
                }
                else if (transaction.TransactionType == TransactionType.COOPOrdinaryLoanPayment)
                {
                    HeaderLabel.Text = COOPResources.Coop_Ordinary_Loan_Payment_Successful;
                    ReceiptHeaderLabel.Text = COOPResources.Coop_Ordinary_Loan_Payment_Successful;
                }
                else if (transaction.TransactionType == TransactionType.COOPDeposit)
                {
                    HeaderLabel.Text = COOPResources.Deposit_to_Coop_Successful;
                    ReceiptHeaderLabel.Text = COOPResources.Deposit_to_Coop_Successful;
                }
                else if (transaction.TransactionType == TransactionType.COOPWithdraw)
                {
                    HeaderLabel.Text = COOPResources.Withdrawal_from_Coop_Successful;
                    ReceiptHeaderLabel.Text = COOPResources.Withdrawal_from_Coop_Successful;
                }
                else
                {
                    // Every type not matched above, including plain transfers and loans, uses the
                    // transfer wording, again with one-shot isSchedule handling.
                    if (PrinoMex.Current.isSchedule)
                    {
                        PrinoMex.Current.isSchedule = false;
                        HeaderLabel.Text = TransferResources.result_transfer_schedule_successful;
                        ReceiptHeaderLabel.Text = TransferResources.result_transfer_schedule_successful;
                    }
                    else
                    {
                        HeaderLabel.Text = TransferResources.result_transfer_successful;
                        ReceiptHeaderLabel.Text = TransferResources.result_transfer_successful;
                    }
                }

                // eDonation overrides whichever header the type chain chose, except when the
                // biller service type is "10". A null EAIBillerServiceType counts as not "10".
                if (transaction.EDonation == true && !string.Equals(transaction.EAIBillerServiceType, "10", StringComparison.OrdinalIgnoreCase))
                {
                    HeaderLabel.Text = TransferResources.eDonation_Success;
                    ReceiptHeaderLabel.Text = TransferResources.eDonation_Success;
                }
                // The date labels keep their XAML default when TranDateTime is null. The true
                // argument is passed to the project's ToDateTimeStringFormat extension.
                if (transaction.TranDateTime.HasValue)
                {
                    TransactionDateLabel.Text = transaction.TranDateTime.Value.ToDateTimeStringFormat(true);
                    ReceiptTransactionDateLabel.Text = transaction.TranDateTime.Value.ToDateTimeStringFormat(true);
                }

                String fromName;
                String toName;

                // Only the exact code "th" selects Thai names; every other language value falls
                // through to the English fields.
                if (PrinoMex.Current.Language == "th")
                {
                    fromName = transaction.FrAccNameTH;
                    toName = transaction.ToAccNameTH;

                    // For cooperative loans and withdrawals the money comes from the cooperative,
                    // so the biller's Thai name replaces the from-account name.
                    if (transaction.TransactionType == TransactionType.COOPOrdinaryLoan || transaction.TransactionType == TransactionType.COOPEmergencyLoan || transaction.TransactionType == TransactionType.COOPWithdraw)
                    {
                        fromName = transaction.BillerNameThai;
                    }
                }
                else
                {
                    fromName = transaction.FrAccNameEN;
                    toName = transaction.ToAccNameEN;
                    if (transaction.TransactionType == TransactionType.COOPOrdinaryLoan || transaction.TransactionType == TransactionType.COOPEmergencyLoan || transaction.TransactionType == TransactionType.COOPWithdraw)
                    {
                        fromName = transaction.BillerNameEng;
                    }
                }

                // For these application and request types the from name is the signed-in
                // customer's full name, whatever the language. This check runs after the language
                // block, so it overrides it.
                if (transaction.TransactionType == TransactionType.ApplyAutoDebit || transaction.TransactionType == TransactionType.ApplySMSBanking || transaction.TransactionType == TransactionType.RequestCreditBureau)
                {
                    fromName = PrinoMex.Current.CustomerFullName;
                }

                // For BScanC payments an empty from-account name falls back to the display text
                // AccountUtils.GetDisplayAccountType derives from FrAccNo. Example: with
                // FrAccNameEN empty and an English UI, fromName becomes that derived text.
                if (transaction.TransactionType == TransactionType.BScanCPay || transaction.TransactionType == TransactionType.BScanCPayCrossBorder)
                {
                    if (PrinoMex.Current.Language == "th")
                        fromName = !string.IsNullOrEmpty(transaction.FrAccNameTH) ? transaction.FrAccNameTH : AccountUtils.GetDisplayAccountType(transaction.FrAccNo);
                    else
                        fromName = !string.IsNullOrEmpty(transaction.FrAccNameEN) ? transaction.FrAccNameEN : AccountUtils.GetDisplayAccountType(transaction.FrAccNo);
                }

                // All three amount strings stay null when Amount is null. Both amount-row blocks
                // further down test amount for null, so no amount row appears in that case.
                String amount = null;
                String amountOnly = null;
                String amountCur = null;
                // N2 gives two decimals with group separators in the current culture. Example:
                // under an English culture, Amount 1234.5 gives amountOnly "1,234.50" and amount
                // "1,234.50 THB".
                if (transaction.Amount.HasValue)
                {
                    amount = String.Format("{0:N2}", transaction.Amount) + " THB";
                    amountOnly = String.Format("{0:N2}", transaction.Amount);
                    amountCur = "THB";
                }

                // An auto-debit application carries no amount to show, so any amount built above
                // is dropped, which suppresses both amount rows.
                if (transaction.TransactionType == TransactionType.ApplyAutoDebit)
                {
                    amount = null;
                    amountOnly = null;
                    amountCur = null;
                }

                // amountEqualizeString is the local-currency equivalent. It is built only when
                // LocalAmount has a value and at least one of LocalCurrencyCode or
                // LocalAmountString is non-null.
                String amountEqualizeString = null;
                if (transaction.LocalAmount.HasValue)
                {
                    if ((transaction.LocalCurrencyCode != null || transaction.LocalAmountString != null))
                    {
                        // A server-supplied LocalAmountString wins over formatting LocalAmount
                        // here, so the server's own precision is kept.
                        if (transaction.LocalAmountString != null)
                        {
                            amountEqualizeString = transaction.LocalAmountString + " " + transaction.LocalCurrencyCode;
                        }
                        else
                        {
                            // The #,0.#### format keeps up to four decimals and drops trailing
                            // zeros. Example: 1234.5 becomes "1,234.5" and 0.123456 becomes
                            // "0.1235", each followed by a space and the currency code.
                            amountEqualizeString = String.Format("{0:#,0.####}", transaction.LocalAmount) + " " + transaction.LocalCurrencyCode;
                        }
                    }
                }

                // These lists run in parallel: chargeLabelList[i] labels chargeAmountList[i], and
                // amountDesc gets the matching sentence-style text built from a resource pattern.
                List<String> chargeLabelList = new List<String>();
                List<String> chargeAmountList = new List<String>();
                List<String> amountDesc = new List<String>();

                // The fee color stays null unless a positive tax, commission or transfer fee is
                // found; a zero or missing charge leaves the amount colour at its default.
                Color? feeAmounColor = null;
                if (transaction.TransactionType == TransactionType.TransferCloseAccOwnCASA || transaction.TransactionType == TransactionType.TransferClosePPCitizenOffUs || transaction.TransactionType == TransactionType.TransferClosePPCitizenOnUs)
                {
                    // Close-account rows: ledger balance and interest are shown with "+", tax and
                    // commission with "-". Each row is added only when its value is present.
                    if (transaction.FrLedgerBal.HasValue)
                    {
                        chargeLabelList.Add(TransferResources.closeaccount_balance);
                        chargeAmountList.Add("+" + string.Format("{0:N2}", transaction.FrLedgerBal) + " " + TransferResources.transfer_thb);

                        // The pattern resources hold {amount} and {currency} placeholders filled
                        // by plain string replacement. Example: FrLedgerBal 500 becomes "+"
                        // followed by the pattern with {amount} replaced by "500.00".
                        amountDesc.Add("+"+TransferResources.closeaccount_balance_pattern.Replace("{amount}", string.Format("{0:N2}", (transaction.FrLedgerBal))).Replace("{currency}", TransferResources.transfer_thb));
                    }

                    if (transaction.ToInterest.HasValue)
                    {
                        chargeLabelList.Add(TransferResources.closeaccount_interest);
                        chargeAmountList.Add("+" + string.Format("{0:N2}", transaction.ToInterest) + " " + TransferResources.transfer_thb);

                        amountDesc.Add("+"+ TransferResources.closeaccount_interest_pattern.Replace("{amount}", string.Format("{0:N2}", (transaction.ToInterest))).Replace("{currency}", TransferResources.transfer_thb));
                    }

                    if (transaction.TaxAmount.HasValue)
                    {
                        chargeLabelList.Add(TransferResources.closeaccount_tax);
                        chargeAmountList.Add("-" + string.Format("{0:N2}", transaction.TaxAmount) + " " + TransferResources.transfer_thb);

                        amountDesc.Add("-" + TransferResources.closeaccount_tax_pattern.Replace("{amount}", string.Format("{0:N2}", (transaction.TaxAmount))).Replace("{currency}", TransferResources.transfer_thb));

                        // A tax amount above zero marks the amount in StrawberryColor, read from
                        // application resources; a missing resource key would throw at this cast.
                        if (transaction.TaxAmount > 0)
                        {
                            feeAmounColor = (Color)Xamarin.Forms.Application.Current.Resources["StrawberryColor"];
                        }
                    }

                    if (transaction.CommissionFee.HasValue)
                    {
                        chargeLabelList.Add(TransferResources.closeaccount_miscondfee);
                        chargeAmountList.Add("-" + string.Format("{0:N2}", transaction.CommissionFee) + " " + TransferResources.transfer_thb);

                        amountDesc.Add("-" + TransferResources.closeaccount_miscondfee_pattern.Replace("{amount}", string.Format("{0:N2}", (transaction.CommissionFee))).Replace("{currency}", TransferResources.transfer_thb));

                        // A commission fee above zero sets the same colour; later positive charges
                        // set the identical value, so the order of the checks does not change the
                        // result.
                        if (transaction.CommissionFee > 0)
                        {
                            feeAmounColor = (Color)Xamarin.Forms.Application.Current.Resources["StrawberryColor"];
                        }
                    }
                }
                else
                {
                    // For every other type only TransferFee is listed, shown without a sign in the
                    // charge row but with "+" in the description text.
                    if (transaction.TransferFee != null)
                    {
                        chargeLabelList.Add(TransferResources.confirm_service_fee);
                        chargeAmountList.Add(string.Format("{0:N2}", transaction.TransferFee) + " " + TransferResources.transfer_thb);

                        amountDesc.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", (transaction.TransferFee))).Replace("{currency}", TransferResources.transfer_thb));

                        // A positive transfer fee colours the amount. Example: TransferFee 0 adds
                        // a "0.00" fee row but leaves feeAmounColor null.
                        if (transaction.TransferFee > 0)
                        {
                            feeAmounColor = (Color)Xamarin.Forms.Application.Current.Resources["StrawberryColor"];
                        }

                        // EasyPass transactions add a second charge line labelled from the
                        // biller's second completion field, with ResponseComplete2 as the amount.
                        // This reads _biller without a null check, so EasyPass results depend on a
                        // biller being passed in.
                        if (transaction.IsEasyPass == true)
                        {
                            chargeLabelList.Add(PrinoMex.Current.Language == "th" ? _biller.SpFLDCompleteTH2 : _biller.SpFLDCompleteEN2);
                            chargeAmountList.Add(string.Format("{0:N2}", transaction.ResponseComplete2) + " " + TransferResources.transfer_thb);
                        }

                    }
                }

                // The amount row gets the local-currency equivalent only when one was built;
                // otherwise null is passed in its place. No amount row is added when amount is
                // null.
                if (amount != null && amountEqualizeString != null)
                {
                    AddAmountRow(TransferResources.result_label_amount, amountOnly, amountCur, amountDesc.ToArray(), feeAmounColor, amountEqualizeString);
                }
                else if (amount != null)
                {
                    AddAmountRow(TransferResources.result_label_amount, amountOnly, amountCur, amountDesc.ToArray(), feeAmounColor, null);
                }

                // The masked from-account number is computed once and passed as the second value
                // list of the from row, whichever branch follows.
                String from = AccountUtils.GetDisplayAccountNoMask(transaction.FrAccNo, TransactionType.None);

                String fromLabel = TransferResources.result_label_from;
                // An account number that already contains a dash is shown as given, with or
                // without IsListV2 set. Only a dash-free number goes through GetTypeMaskAccount.
                // The same value also goes to SetFromAccountData, so the receipt's from data
                // matches the row.
                if (PrinoMex.Current.IsListV2 && transaction.FrAccNo.Contains("-"))
                {
                   
                    AddDataRow(fromLabel, fromName, new[] { transaction.FrAccNo }, new[] { from }, null, null, false, true, fromAccountImageSource, null, false, true, false);

                    SetFromAccountData(fromLabel, fromName, transaction.FrAccNo, fromAccountImageSource);
                }
                else if (transaction.FrAccNo.Contains("-"))
                {
                    AddDataRow(fromLabel, fromName, new[] { transaction.FrAccNo }, new[] { from }, null, null, false, true, fromAccountImageSource, null, false, true, false);

                    SetFromAccountData(fromLabel, fromName, transaction.FrAccNo, fromAccountImageSource);
                }
                else
                {
                    // FrAccNo is dereferenced here without a null check, so a transaction reaching
                    // this point must carry a from-account number.
                    AddDataRow(fromLabel, fromName, new[] { AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) }, new[] { from }, null, null, false, true, fromAccountImageSource, null, false, true, false);

                    SetFromAccountData(fromLabel, fromName, AccountUtils.GetTypeMaskAccount(transaction.FrAccNo), fromAccountImageSource);
                }

                // The to value is a type-masked account when the number was not typed in by hand
                // (IsEntryNo false) and CheckShowToListV2 accepts the type. Otherwise dashes are
                // removed and the number is reformatted by GetDisplayAccountNo.
                String to;
                if (!PrinoMex.Current.IsEntryNo && CheckShowToListV2(transaction.TransactionType))
                {
                    to = AccountUtils.GetTypeMaskAccount(transaction.ToAccNo, false);
                }
                else
                {
                    to = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo.Replace("-", ""), false);
                }
                // toMask is always built from the raw ToAccNo and the transaction type,
                // independent of how the to value is chosen.
                String toMask = AccountUtils.GetDisplayAccountNoMask(transaction.ToAccNo, transaction.TransactionType);

                // PromptPay and scanned transfers replace the to value chosen above. _isPromptpay
                // records on the page instance which case applied.
                if (AccountUtils.CheckIsPromptpay(transaction.TransactionType) || transaction.TransactionType == TransactionType.ScanToEWallet || transaction.TransactionType == TransactionType.ScanToTransfer)
                {
                    _isPromptpay = true;
                    // A citizen ID or any 10-character target is shown in PromptPay format.
                    // Example: a 10-character phone-style number goes to GetFormatPromptPay; a
                    // longer bank account goes to GetDisplayAccountNo without dashes.
                    if (AccountUtils.CheckCitiezenID(transaction.ToAccNo) || transaction.ToAccNo.Length == 10)
                    {
                        to = AccountUtils.GetFormatPromptPay(transaction.ToAccNo);
                    }
                    else
                    {
                        to = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo.Replace("-", ""), false);
                    }
                }
                else
                {
                    _isPromptpay = false;
                }

                // TopUp eWallet
                if (transaction.TransactionType == TransactionType.TopupeWallet)
                {
                    // An eWallet top-up shows an empty to value. The "025" check below runs
                    // afterwards and can still fill it in.
                    to = "";
                }

                // A 15-character target starting with "025" is reformatted whatever the type.
                // Since the length here is 15, the Length == 10 test below never holds, and only
                // CheckCitiezenID chooses between the two formats.
                if (transaction.ToAccNo.StartsWith("025") && transaction.ToAccNo.Length == 15)
                {
                    if (AccountUtils.CheckCitiezenID(transaction.ToAccNo) || transaction.ToAccNo.Length == 10)
                    {
                        to = AccountUtils.GetFormatPromptPay(transaction.ToAccNo);
                    }
                    else
                    {
                        to = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo.Replace("-", ""), false);
                    }
                }

                // IsEntryNo is cleared once it has been read, so a later result page starts from
                // the masked display unless the flag is set again.
                PrinoMex.Current.IsEntryNo = false;

                // The label is chosen from the enum name. Example: TransferOwner and
                // TransferCloseAccOwnCASA start with "Transfer" and get result_label_transfer_to;
                // BillPayment gets result_label_to. Cash withdrawal overrides both.
                String toLabel = transaction.TransactionType.ToString().StartsWith("Transfer", StringComparison.OrdinalIgnoreCase) ? TransferResources.result_label_transfer_to : TransferResources.result_label_to;
                if (transaction.TransactionType == TransactionType.LoanWithDraw)
                {
                    toLabel = TransferResources.transfer_cash_withdrawal_To_detail;
                }
                // Only biller transactions with no to image get the embedded default biller image;
                // a non-biller result with no image passes null on.
                if (_biller != null && toAccountImageSource == null)
                {
                    toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.result_biller_default.png");
                }

                // The to row and SetToAccountData get the same to value, so the screen row and the
                // receipt's to data stay in step.
                AddDataRow(toLabel, toName, new[] { to }, new[] { toMask }, null, null, false, true, toAccountImageSource, null, true, false, false);

                SetToAccountData(toLabel, toName, to, toAccountImageSource);

                // The five billerRefN pairs hold completion fields returned by the biller. They
                // start empty, so a field that never qualifies fails the IsNullOrEmpty checks and
                // adds no row.
                String billerRef1Name = string.Empty;
                String billerRef1 = string.Empty;

                String billerRef2Name = string.Empty;
                String billerRef2 = string.Empty;

                String billerRef3Name = string.Empty;
                String billerRef3 = string.Empty;

                String billerRef4Name = string.Empty;
                String billerRef4 = string.Empty;

                String billerRef5Name = string.Empty;
                String billerRef5 = string.Empty;


                // ref1 to ref3 start null and are filled from the transaction; the names come from
                // the biller and decide which reference rows appear.
                String ref1Name = null;
                String ref2Name = null;
                String ref3Name = null;

                String ref1 = null;
                String ref2 = null;
                String ref3 = null;

                if (transaction.TransactionType == TransactionType.BillPayment || transaction.TransactionType == TransactionType.BillPaymentQUAVARIA || transaction.TransactionType == TransactionType.ApplyAutoDebit || transaction.TransactionType == TransactionType.MobileTopup || transaction.TransactionType == TransactionType.MobileTopupPackage || transaction.TransactionType == TransactionType.TopupeWallet ||
                    transaction.TransactionType == TransactionType.COOPLoanPayment || transaction.TransactionType == TransactionType.COOPDeposit || transaction.TransactionType == TransactionType.COOPOrdinaryLoanPayment )
                {
                    // Reference values are read from the _transaction field, not from the local
                    // transaction. They stay null when sourceData was not a TransactionEntity.
                    if (_biller != null)
                    {
                        if (_transaction!=null)
                        {
                            ref1 = _transaction.Ref1;
                            ref2 = _transaction.Ref2;
                            ref3 = _transaction.Ref3;

                            // For IsMEA transactions only the first nine characters of Ref1 are
                            // shown. Substring throws if Ref1 is shorter than nine characters.
                            if (_transaction.IsMEA == true)
                            {
                                ref1 = _transaction.Ref1.Substring(0, 9);
                            }
                        }

                        // Cooperative types read the biller's Ref1TH/Ref1EN style name fields; all
                        // other biller types read the Ref1Thai/Ref1Eng style fields.
                        if (PrinoMex.Current.Language == "th")
                        {
                            if (transaction.TransactionType == TransactionType.COOPLoanPayment || transaction.TransactionType == TransactionType.COOPDeposit || transaction.TransactionType == TransactionType.COOPOrdinaryLoanPayment)
                            {
                                ref1Name = _biller.Ref1TH;
                                ref2Name = _biller.Ref2TH;
                                ref3Name = _biller.Ref3TH;
                            }
                            else
                            {
                                ref1Name = _biller.Ref1Thai;
                                ref2Name = _biller.Ref2Thai;
                                ref3Name = _biller.Ref3Thai;
                            }
                           
                        }
                        else
                        {
                            if (transaction.TransactionType == TransactionType.COOPLoanPayment || transaction.TransactionType == TransactionType.COOPDeposit || transaction.TransactionType == TransactionType.COOPOrdinaryLoanPayment)
                            {
                                ref1Name = _biller.Ref1EN;
                                ref2Name = _biller.Ref2EN;
                                ref3Name = _biller.Ref3EN;
                            }
                            else
                            {
                                ref1Name = _biller.Ref1Eng;
                                ref2Name = _biller.Ref2Eng;
                                ref3Name = _biller.Ref3Eng;
                            }
                           

                        }

                        // A completion field is shown only when the biller defines both its Thai
                        // and English labels, so a label missing in either language hides the
                        // field in both.
                        if (!string.IsNullOrEmpty(_biller.SpFLDCompleteTH1) && !string.IsNullOrEmpty(_biller.SpFLDCompleteEN1))
                        {
                            billerRef1Name = PrinoMex.Current.Language == "th" ? _biller.SpFLDCompleteTH1 : _biller.SpFLDCompleteEN1;
                            billerRef1 = _transaction.ResponseComplete1;
                            // For eWallet top-ups ResponseComplete1 may hold "English|Thai".
                            // Example: "Name EN|Name TH" gives "Name TH" under "th" and "Name EN"
                            // otherwise. Text without "|" is kept whole.
                            if (_transaction.TransactionType == TransactionType.TopupeWallet)
                            {
                                if (!String.IsNullOrEmpty(_transaction.ResponseComplete1))
                                {
                                    if (_transaction.ResponseComplete1.Contains("|"))
                                    {
                                        String[] responseComplete1 = _transaction.ResponseComplete1.Split('|');
                                        String responseCompleteTH = "";
                                        String responseCompleteEN = "";
                                        if (responseComplete1.Length > 0)
                                        {
                                            responseCompleteEN = responseComplete1[0];
                                        }

                                        if (responseComplete1.Length > 1)
                                        {
                                            responseCompleteTH = responseComplete1[1];
                                        }

                                        billerRef1 = PrinoMex.Current.Language == "th" ? responseCompleteTH : responseCompleteEN;
                                    }
                                }
                                else
                                {
                                    // With no ResponseComplete1, the eWallet top-up value falls
                                    // back to Ref3 for Thai and Ref2 for other languages.
                                    billerRef1 = PrinoMex.Current.Language == "th" ? _transaction.Ref3 : _transaction.Ref2;
                                }
                            }
                        }

                        // The second completion field follows the same rule: shown only when both
                        // language labels are set.
                        if (!string.IsNullOrEmpty(_biller.SpFLDCompleteTH2) && !string.IsNullOrEmpty(_biller.SpFLDCompleteEN2))
                        {
                            billerRef2Name = PrinoMex.Current.Language == "th" ? _biller.SpFLDCompleteTH2 : _biller.SpFLDCompleteEN2;
                            billerRef2 = _transaction.ResponseComplete2;
                        }

                        // EasyPass takes its fourth field without requiring both language labels
                        // and skips the third field entirely; the non-EasyPass branch applies the
                        // both-labels rule to fields three and four.
                        if (transaction.IsEasyPass == true)
                        {
                            billerRef4Name = PrinoMex.Current.Language == "th" ? _biller.SpFLDCompleteTH4 : _biller.SpFLDCompleteEN3;
                            billerRef4 = transaction.ResponseComplete4;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(_biller.SpFLDCompleteTH3) && !string.IsNullOrEmpty(_biller.SpFLDCompleteEN3))
                            {
                                billerRef3Name = PrinoMex.Current.Language == "th" ? _biller.SpFLDCompleteTH3 : _biller.SpFLDCompleteEN3;
                                billerRef3 = _transaction.ResponseComplete3;
                            }

                            if (!string.IsNullOrEmpty(_biller.SpFLDCompleteTH4) && !string.IsNullOrEmpty(_biller.SpFLDCompleteEN4))
                            {
                                billerRef4Name = PrinoMex.Current.Language == "th" ? _biller.SpFLDCompleteTH4 : _biller.SpFLDCompleteEN4;
                                billerRef4 = _transaction.ResponseComplete4;
                            }
                        }

                        // The fifth completion field follows the both-labels rule for every type,
                        // EasyPass included.
                        if (!string.IsNullOrEmpty(_biller.SpFLDCompleteTH5) && !string.IsNullOrEmpty(_biller.SpFLDCompleteEN5))
                        {
                            billerRef5Name = PrinoMex.Current.Language == "th" ? _biller.SpFLDCompleteTH5 : _biller.SpFLDCompleteEN5;
                            billerRef5 = _transaction.ResponseComplete5;
                        }
                    }

                    // EasyPass results skip these two groups and build their own rows further down
                    // from the same values.
                    if (transaction.IsEasyPass != true)
                    {
                        List<String> labelList = new List<String>();
                        List<String> valueList = new List<String>();

                        // A reference row appears only when the biller names it; the value is
                        // first mapped through that reference's selection list on the biller.
                        if (!string.IsNullOrEmpty(ref1Name))
                        {
                            if (_biller != null)
                            {
                                ref1 = AccountUtils.GetDisplayRefValue(_biller.Ref1SelectionList, ref1);
                            }
                            labelList.Add(ref1Name);
                            valueList.Add(ref1);

                        }

                        // For eDonation the biller-labelled ref2 row is skipped here and replaced
                        // by the dedicated eDonation row below, so ref2 is never listed twice.
                        if (!string.IsNullOrEmpty(ref2Name) && !(transaction.EDonation == true))
                        {
                            if (_biller != null)
                            {
                                ref2 = AccountUtils.GetDisplayRefValue(_biller.Ref2SelectionList, ref2);
                            }

                            labelList.Add(ref2Name);
                            valueList.Add(ref2);
                        }

                        // The eDonation ref2 row shows the raw Ref2 and is dropped when Ref2 is
                        // empty or "0". With no biller label it falls back to the scan-to-pay ref2
                        // label.
                        if (transaction.EDonation == true && !ExtentionStaticClass.IsNullOrEmpty(transaction.Ref2) && transaction.Ref2!="0")
                        {
                            String label = ref2Name;

                            if (ExtentionStaticClass.IsNullOrEmpty(ref2Name))
                            {
                                label = TransferResources.scantopay_ref2;
                            }

                            labelList.Add(label);
                            valueList.Add(transaction.Ref2);

                        }

                        if (!string.IsNullOrEmpty(ref3Name))
                        {
                            if (_biller != null)
                            {
                                ref3 = AccountUtils.GetDisplayRefValue(_biller.Ref3SelectionList, ref3);
                            }
                            labelList.Add(ref3Name);
                            valueList.Add(ref3);

                        }

                        // Labels and values are always added in pairs, so both counts match; the
                        // group is added only when at least one pair exists.
                        if (labelList.Count > 0 && valueList.Count > 0)
                        {
                            AddGroupDataRow(labelList.ToArray(), valueList.ToArray(), true, true);
                        }

                        // The biller completion fields form a second group after the reference
                        // group, in field order one to five.
                        List<String> resultLabelList = new List<String>();
                        List<String> resultContentList = new List<String>();

                        if (!string.IsNullOrEmpty(billerRef1Name))
                        {
                            resultLabelList.Add(billerRef1Name);
                            resultContentList.Add(billerRef1);
                        }

                        if (!string.IsNullOrEmpty(billerRef2Name))
                        {
                            resultLabelList.Add(billerRef2Name);
                            resultContentList.Add(billerRef2);
                        }

                        if (!string.IsNullOrEmpty(billerRef3Name))
                        {
                            resultLabelList.Add(billerRef3Name);
                            resultContentList.Add(billerRef3);
                        }

                        if (!string.IsNullOrEmpty(billerRef4Name))
                        {
                            resultLabelList.Add(billerRef4Name);
                            resultContentList.Add(billerRef4);
                        }

                        if (!string.IsNullOrEmpty(billerRef5Name))
                        {
                            resultLabelList.Add(billerRef5Name);
                            resultContentList.Add(billerRef5);
                        }

                        if (resultLabelList.Count > 0 && resultContentList.Count > 0)
                        {
                            AddGroupDataRow(resultLabelList.ToArray(), resultContentList.ToArray(), true, true);
                        }
                    }
                }

                // The amount row below uses this label. Defining it here keeps it apart from the
                // earlier AddAmountRow call, which passes result_label_amount directly.
                String amountLable = TransferResources.result_label_amount;

                // Scan payments build their reference group from the transaction itself with fixed
                // scan-to-pay labels, and list only the references that are non-empty.
                if (transaction.TransactionType == TransactionType.ScanToPay || transaction.TransactionType == TransactionType.BScanCPay || transaction.TransactionType == TransactionType.BScanCPayCrossBorder)
                {
                    ref1 = transaction.Ref1;
                    ref2 = transaction.Ref2;
                    ref3 = transaction.Ref3;

                    ref1Name = TransferResources.scantopay_ref1;
                    ref2Name = TransferResources.scantopay_ref2;
                    ref3Name = TransferResources.scantopay_ref3;

                    List<String> labelList = new List<String>();
                    List<String> valueList = new List<String>();

                    if (!string.IsNullOrEmpty(ref1))
                    {
                        labelList.Add(ref1Name);
                        valueList.Add(ref1);

                    }

                    if (!string.IsNullOrEmpty(ref2))
                    {
                        // The ref2 row is dropped only for an eDonation whose Ref2 is "0".
                        // Example: eDonation with Ref2 "0" shows no ref2 row; a non-eDonation with
                        // Ref2 "0" still shows it.
                        if (!(transaction.EDonation == true) || transaction.Ref2 != "0")
                        {
                            labelList.Add(ref2Name);
                            valueList.Add(ref2);
                        }
                    }

                    if (!string.IsNullOrEmpty(ref3))
                    {
                        labelList.Add(ref3Name);
                        valueList.Add(ref3);
                    }

                    if (labelList.Count > 0 && valueList.Count > 0)
                    {
                        AddGroupDataRow(labelList.ToArray(), valueList.ToArray(), true, true);
                    }
                }

                // The amount row gets the charge labels and amounts built earlier along with the
                // fee colour. As in the earlier amount block, the local equivalent is passed only
                // when it exists.
                if (amount != null && amountEqualizeString != null)
                {
                    AddDataRow(amountLable, amount, chargeAmountList.ToArray(), null, feeAmounColor, amountEqualizeString, false, true, null, chargeLabelList.ToArray(), true, false, true);
                }
                else if (amount != null)
                {
                    AddDataRow(amountLable, amount, chargeAmountList.ToArray(), null, feeAmounColor, null, false, true, null, chargeLabelList.ToArray(), true, false, true);
                }

                // EasyPass builds two reference lists: the result list starts with the second
                // completion field, and the receipt list leaves it out. After that both hold the
                // fourth field, ref1 and the first field, in that order.
                if (transaction.IsEasyPass == true)
                {
                    List<String> labelList = new List<String>();
                    List<String> valueList = new List<String>();

                    List<String> labelList1 = new List<String>();
                    List<String> valueList1 = new List<String>();

                    if (!string.IsNullOrEmpty(billerRef2Name))
                    {
                        labelList.Add(billerRef2Name);
                        valueList.Add(billerRef2);
                    }

                    if (!string.IsNullOrEmpty(billerRef4Name))
                    {
                        // An empty fourth field shows "-" so the row keeps its place in both lists
                        // instead of showing a blank value.
                        if (string.IsNullOrEmpty(billerRef4))
                        {
                            billerRef4 = "-";
                        }
                        labelList.Add(billerRef4Name);
                        valueList.Add(billerRef4);

                        labelList1.Add(billerRef4Name);
                        valueList1.Add(billerRef4);

                    }

                    if (!string.IsNullOrEmpty(ref1Name))
                    {
                        labelList.Add(ref1Name);
                        valueList.Add(ref1);

                        labelList1.Add(ref1Name);
                        valueList1.Add(ref1);

                    }

                    if (!string.IsNullOrEmpty(billerRef1Name))
                    {
                        labelList.Add(billerRef1Name);
                        valueList.Add(billerRef1);

                        labelList1.Add(billerRef1Name);
                        valueList1.Add(billerRef1);
                    }

                    // The result and receipt groups are added separately because their lists
                    // differ by the second completion field.
                    AddEasyPassResultGroupDataRow(labelList.ToArray(), valueList.ToArray(), true);
                    AddEasyPassReceiptGroupDataRow(labelList1.ToArray(), valueList1.ToArray(), true);

                    // The EasyPass layout switch runs after both groups exist.
                    SetLayoutForEasyPass();
                }

                // Bill alert payments list their references with the fixed scan-to-pay labels.
                // Unlike scan payments, this group has no eDonation "0" filter on ref2.
                if (transaction.TransactionType == TransactionType.BillAlertPayment)
                {
                    ref1 = transaction.Ref1;
                    ref2 = transaction.Ref2;
                    ref3 = transaction.Ref3;

                    ref1Name = TransferResources.scantopay_ref1;
                    ref2Name = TransferResources.scantopay_ref2;
                    ref3Name = TransferResources.scantopay_ref3;

                    List<String> labelList = new List<String>();
                    List<String> valueList = new List<String>();

                    if (!string.IsNullOrEmpty(ref1))
                    {
                        labelList.Add(ref1Name);
                        valueList.Add(ref1);

                    }

                    if (!string.IsNullOrEmpty(ref2))
                    {
                        labelList.Add(ref2Name);
                        valueList.Add(ref2);
                    }

                    if (!string.IsNullOrEmpty(ref3))
                    {
                        labelList.Add(ref3Name);
                        valueList.Add(ref3);
                    }

                    if (labelList.Count > 0 && valueList.Count > 0)
                    {
                        AddGroupDataRow(labelList.ToArray(), valueList.ToArray(), true, true);
                    }
                }

                // Loan repayment details appear only for immediate payments; scheduled loan
                // payments show the schedule row instead.
                if (transaction.RecurringType == RecurringType.None || transaction.RecurringType == RecurringType.Now)
                {
                    if (transaction.TransactionType == TransactionType.LoanOwner || transaction.TransactionType == TransactionType.LoanOther)
                    {
                        List<String> labelList = new List<String>();
                        List<String> valueList = new List<String>();

                        labelList.Add(TransferResources.result_label_principal_paid);
                        // GetValueOrDefault turns a missing value into 0, so each of these rows
                        // always appears. Example: a null InterestPaid shows "0.00 THB".
                        valueList.Add(string.Format("{0:N2}", transaction.PrinciplePaid.GetValueOrDefault()) + " THB");

                        labelList.Add(TransferResources.result_label_interest_paid);
                        valueList.Add(string.Format("{0:N2}", transaction.InterestPaid.GetValueOrDefault()) + " THB");

                        labelList.Add(TransferResources.result_label_ltc_fee);
                        valueList.Add(string.Format("{0:N2}", transaction.LTCFee.GetValueOrDefault()) + " THB");

                        labelList.Add(TransferResources.result_label_outstanding_principal);
                        valueList.Add(string.Format("{0:N2}", transaction.OutPrinciple.GetValueOrDefault()) + " THB");

                        labelList.Add(TransferResources.result_label_outstanding_interest);
                        valueList.Add(string.Format("{0:N2}", transaction.OutInterest.GetValueOrDefault()) + " THB");

                        labelList.Add(TransferResources.result_label_receipt_no);
                        // The receipt number falls back to an empty string when missing. The six
                        // pairs above are always added, so this group is always added for these
                        // loan types.
                        valueList.Add(string.Format("{0:N2}", transaction.ReceiptNo.GetValueOrDefault("")));

                        if (labelList.Count > 0 && valueList.Count > 0)
                        {
                            AddGroupDataRow(labelList.ToArray(), valueList.ToArray(), true, true);
                        }
                    }
                }

                // Every recurring type other than None and Now adds a schedule row. StartDate must
                // have a value here, and EndDate as well unless the type is OneTimeSchedule;
                // otherwise .Value throws.
                if (transaction.RecurringType != RecurringType.None && transaction.RecurringType != RecurringType.Now)
                {
                    String type;
                    if (transaction.RecurringType == RecurringType.OneTimeSchedule)
                    {
                        type = TransferResources.schedule_recurring_one_time;
                    }
                    else if (transaction.RecurringType == RecurringType.Daily)
                    {
                        type = TransferResources.schedule_recurring_daily;
                    }
                    else if (transaction.RecurringType == RecurringType.Weekly)
                    {
                        type = TransferResources.schedule_recurring_weekly;
                    }
                    else if (transaction.RecurringType == RecurringType.Monthly)
                    {
                        type = TransferResources.schedule_recurring_monthly;
                    }
                    else
                    {
                        // Recurring types without a resource string show their enum name as is.
                        type = transaction.RecurringType.ToString();
                    }

                    // Example: a weekly schedule shows the start date, " - ", then the end date; a
                    // one-time schedule shows only the start date.
                    String timeDetail = transaction.StartDate.Value.ToDateStringFormat();
                    if (transaction.RecurringType != RecurringType.OneTimeSchedule)
                    {
                        timeDetail = timeDetail + " - " + transaction.EndDate.Value.ToDateStringFormat();
                    }

                    AddDataRow(TransferResources.result_label_schedule, type, new[] { timeDetail }, null, null, null, true, true, null, null, true, false, false);
                }

                // BScanC payments use their own reference-number label; every other type uses the
                // standard one.
                String labelRefNo = TransferResources.result_label_refno;

                if (transaction.TransactionType == TransactionType.BScanCPay || transaction.TransactionType == TransactionType.BScanCPayCrossBorder)
                {
                    labelRefNo = TransferResources.bscanc_result_label_refno;
                }

                // The last flag tells the reference/QR row whether a note row follows it. It is
                // computed with the same Memo test as the note row below, so the two always agree.
                AddRefAndQRCRow(labelRefNo, transaction.RefNo, transaction.QRCimagevalue, TransferResources.scan_for_verify, !string.IsNullOrEmpty(transaction.Memo),true);

                if (!string.IsNullOrEmpty(transaction.Memo))
                {
                    AddDataRow(TransferResources.result_label_note, transaction.Memo, null, null, null, null, true, true, null, null, false, false, false);
                }

                // A transaction already saved as a favorite hides the favorite action. The checks
                // below can only hide it further and never show it again.
                if (isFavorite)
                {
                    FavoriteAction.IsVisible = false;
                }

                // Own-account transfers and own-loan payments never offer a favorite.
                if (transaction.TransactionType == TransactionType.TransferOwner || transaction.TransactionType == TransactionType.LoanOwner)
                {
                    FavoriteAction.IsVisible = false;
                }
                else if (transaction.TransactionType == TransactionType.BillPayment || transaction.TransactionType == TransactionType.BillPaymentQUAVARIA || transaction.TransactionType == TransactionType.MobileTopup)
                {
                    // A bill or top-up can be saved as a favorite only when the biller has both a
                    // category and an ID.
                    if (_biller == null || string.IsNullOrEmpty(_biller.BillerCateE) || string.IsNullOrEmpty(_biller.BillerID))
                    {
                        FavoriteAction.IsVisible = false;
                    }
                }

                if (transaction.TransactionType == TransactionType.ScanToEWallet || transaction.TransactionType == TransactionType.ScanToTransfer || transaction.TransactionType == TransactionType.ScanToPay || 
                    transaction.TransactionType == TransactionType.BScanCPay || transaction.TransactionType == TransactionType.BScanCPayCrossBorder || transaction.TransactionType == TransactionType.BillAlertPayment)
                {
                    // On Android, scan-type results that carry QR data give the receipt the full
                    // page width, automatic height and a minimum height equal to the screen
                    // height.
                    if (!ExtentionStaticClass.IsNullOrEmpty(ExtentionStaticClass.GetValueOrDefault(transaction.QRCimagevalue, "")) && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(Xamarin.Forms.Point.Zero, new Size(1, AbsoluteLayout.AutoSize)));
                        AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                        ReceiptView.MinimumHeightRequest = DeviceInfo.Current.ScreenHeight;
                    }
                }

                // A mini QR view is added to the on-screen content whenever QR data is present and
                // not just whitespace, whatever the transaction type.
                if (!string.IsNullOrWhiteSpace(transaction.QRCimagevalue))
                {
                    MainContent.Children.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
                }

                // Auto-debit applications and cash withdrawals hide the share action.
                if (transaction.TransactionType == TransactionType.ApplyAutoDebit || transaction.TransactionType == TransactionType.LoanWithDraw)
                {
                    ShareAction.IsVisible = false;
                }

                // The eDonation receipt message falls back to the default text. For BScanC a
                // separate copy is added to the on-screen content, since a view can have only
                // one parent.
                if (transaction.EDonation.GetValueOrDefault(false) && !ExtentionStaticClass.IsNullOrEmpty(ExtentionStaticClass.GetValueOrDefault(transaction.EAIBillerServiceType,"")))
                {
                    // The message is built when EDonation is true and EAIBillerServiceType is
                    // non-empty. Unlike the eDonation header override, service type "10" is not
                    // excluded here.
                    StackLayout stackEDonationReceiptMsg = new StackLayout();
                    stackEDonationReceiptMsg.Margin = new Thickness(30,30,28,5);

                    // The label takes the transaction's receipt message, or the default eDonation
                    // receipt text from StringResources when that message is missing.
                    Label labelEDonationReceiptMsg = new Label { Text = ExtentionStaticClass.GetValueOrDefault(transaction.EDonationReceiptMsg, BrasaRex.Resources.StringResources.eDonation_Default_msg_receipt), TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BlackColor"], VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center};
                    labelEDonationReceiptMsg.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                    stackEDonationReceiptMsg.Children.Add(labelEDonationReceiptMsg);

                    ReceiptMainContent.Children.Add(stackEDonationReceiptMsg);

                    // The on-screen copy reuses the receipt label's text, colour and margin, so
                    // both messages look the same.
                    if (transaction.TransactionType == TransactionType.BScanCPay || transaction.TransactionType == TransactionType.BScanCPayCrossBorder)
                    {
                        StackLayout stackEDonationMainMsg = new StackLayout { Margin = stackEDonationReceiptMsg.Margin };
                        Label labelEDonationMainMsg = new Label { Text = labelEDonationReceiptMsg.Text, TextColor = labelEDonationReceiptMsg.TextColor, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
                        labelEDonationMainMsg.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                        stackEDonationMainMsg.Children.Add(labelEDonationMainMsg);
                        MainContent.Children.Add(stackEDonationMainMsg);
                    }
                }

                // EasyPass results show a note in the current language and copy their data into
                // the receipt through AddDataToReceiptEasyPass.
                if (transaction.IsEasyPass == true)
                {
                    RemarkLabel.Text = PrinoMex.Current.Language == "th" ? transaction.EasyPassNoteMsgTH : transaction.EasyPassNoteMsgEN;

                    AddDataToReceiptEasyPass(transaction);
                }

                // _isCheckKYCReview records whether this transaction type is in the app's
                // configured KYC review list. It is set only on this path, not when a callback
                // fills the page.
                _isCheckKYCReview = PrinoMex.Current.KYCReviewTranTypes.Contains<TransactionType>(transaction.TransactionType);

            }

            // Both display-mode flags are cleared after either fill path, so the next result page
            // starts with the default list and mask formats unless a caller sets them again.
            if(PrinoMex.Current.IsListV2 || PrinoMex.Current.IsMaskV2)
            {
                PrinoMex.Current.IsListV2 = false;
                PrinoMex.Current.IsMaskV2 = false;
            }
           
        }
    }
}
