/*
 * Builds the result screen for a finished transaction, and all of that work happens in this
 * constructor. It reads the TransactionEntity, the optional BillerEntity and the shared
 * PrinoMex.Current and TADetailModel.Current state. It sets the header labels, then appends rows
 * through AddAmountRow, AddDataRow, AddGroupDataRow and AddRefAndQRCRow, which appear in call
 * order: amount, from, to, biller references, completion fields, scan references, amount with
 * fees, loan breakdown, schedule, reference and QR, memo, then the travel details. It also writes
 * back to shared state: it clears PrinoMex.Current.IsEntryNo and stamps the contract held by
 * TADetailModel.Current. Finally it shows or hides the detail, save, favorite and share actions by
 * transaction type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TransferList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TAResult : ContentPage
    {
        #region Constructors
        /// <summary>
        /// The fields are set before InitializeComponent so every later step can read them. biller
        /// may be null and is checked before it is used. The two image sources default to null and
        /// are handed unchanged to the from and to rows.
        /// </summary>
        public TAResult(TransactionEntity transaction, BillerEntity biller, bool isFavorite, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null)
        {
            _transaction = transaction;
            _biller = biller;
            _isFavorite = isFavorite;

            // Must run before any named element such as HeaderLabel, DoneButton or MainContent is
            // touched, since those references are only assigned by the generated XAML loader.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // Starts disabled, and nothing in this constructor turns it back on.
            DoneButton.IsEnabled = false;

            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            // Chooses the header text by transaction type and writes the same string to
            // HeaderLabel and ReceiptHeaderLabel so the screen and the receipt agree. Any type not
            // matched here, such as TransferOwner, falls through to the generic transfer text.
            if (transaction.TransactionType == TransactionType.BillPayment)
            {
                HeaderLabel.Text = TransferResources.result_payment_successful;
                ReceiptHeaderLabel.Text = TransferResources.result_payment_successful;
            }
            else if (transaction.TransactionType == TransactionType.MobileTopup || transaction.TransactionType == TransactionType.TopupeWallet)
            {
                HeaderLabel.Text = TransferResources.result_topup_successful;
                ReceiptHeaderLabel.Text = TransferResources.result_topup_successful;
            }
            else if (transaction.TransactionType == TransactionType.BillPaymentQUAVARIA)
            {
                HeaderLabel.Text = TransferResources.result_payment_quavaria_successful;
                ReceiptHeaderLabel.Text = TransferResources.result_payment_quavaria_successful;
            }
            else if (transaction.TransactionType == TransactionType.ApplyAutoDebit)
            {
                HeaderLabel.Text = ApplyResources.apply_autopay_result_title;
                ReceiptHeaderLabel.Text = ApplyResources.apply_autopay_result_title;
            }
            else if (transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                // The cash-withdrawal account text is inserted into the Successful format string
                // rather than using a ready-made resource.
                HeaderLabel.Text = string.Format(StringResources.Successful, TransferResources.transfer_cash_withdrawal_detail_account);
                ReceiptHeaderLabel.Text = string.Format(StringResources.Successful, TransferResources.transfer_cash_withdrawal_detail_account);
            }
            else if (transaction.TransactionType == TransactionType.ScanToEWallet || transaction.TransactionType == TransactionType.ScanToTransfer)
            {
                HeaderLabel.Text = TransferResources.transfer_scantopay_result;
                ReceiptHeaderLabel.Text = TransferResources.transfer_scantopay_result;
            }
            else if (transaction.TransactionType == TransactionType.ScanToPay)
            {
                HeaderLabel.Text = TransferResources.scantopay_tag30_Success;
                ReceiptHeaderLabel.Text = TransferResources.scantopay_tag30_Success;
            }
            else if(transaction.TransactionType == TransactionType.ApplyTravelInsurance)
            {
                HeaderLabel.Text = TransferResources.result_insurance_successful;
                ReceiptHeaderLabel.Text = TransferResources.result_insurance_successful;
            }
            else
            {
                HeaderLabel.Text = TransferResources.result_transfer_successful;
                ReceiptHeaderLabel.Text = TransferResources.result_transfer_successful;
            }

            // Runs after the type chain, so for an e-donation it replaces whichever header was
            // chosen above. The exception is an EAIBillerServiceType equal to "10" under a
            // case-insensitive compare, which keeps the type-based header. A null EDonation counts
            // as false here.
            if (transaction.EDonation == true && !string.Equals(transaction.EAIBillerServiceType, "10", StringComparison.OrdinalIgnoreCase))
            {
                HeaderLabel.Text = TransferResources.eDonation_Success;
                ReceiptHeaderLabel.Text = TransferResources.eDonation_Success;
            }

            // Transaction date
            if (transaction.TranDateTime != null)
            {
                // Both date labels are filled only when a date is present; otherwise they keep
                // whatever text they already had.
                TransactionDateLabel.Text = transaction.TranDateTime.Value.ToDateTimeStringFormat(true);
                ReceiptTransactionDateLabel.Text = transaction.TranDateTime.Value.ToDateTimeStringFormat(true);
            }

            // Account Name
            string fromAccountName, toAccountName;
            // Only the exact code "th" selects the Thai names; every other language value falls
            // back to the English names.
            if (PrinoMex.Current.Language == "th")
            {
                fromAccountName = transaction.FrAccNameTH;
                toAccountName = transaction.ToAccNameTH;
            }
            else
            {
                fromAccountName = transaction.FrAccNameEN;
                toAccountName = transaction.ToAccNameEN;
            }

            // For these application-style transactions, the source name is replaced by the
            // customer's full name whatever the language.
            if (transaction.TransactionType == TransactionType.ApplyAutoDebit || transaction.TransactionType == TransactionType.ApplySMSBanking || transaction.TransactionType == TransactionType.RequestCreditBureau)
            {
                fromAccountName = PrinoMex.Current.CustomerFullName;
            }

            string amount = null;
            string amountForReceipt = null;
            string amountCurrency = null;

            // N2 always gives two decimals with group separators. For example, 1500 becomes
            // "1,500.00 THB" under a culture that uses commas. The receipt copy leaves out the
            // currency because AddAmountRow takes the currency separately.
            amount = $"{transaction.Amount:N2} THB";
            amountForReceipt = $"{transaction.Amount:N2}";
            amountCurrency = "THB";

            // Clearing all three makes every later amount != null test false, so an auto-debit
            // result shows no amount rows at all.
            if (transaction.TransactionType == TransactionType.ApplyAutoDebit)
            {
                amount = null;
                amountForReceipt = null;
                amountCurrency = null;
            }

            string localAmount = null;

            if (transaction.LocalAmount != null && transaction.LocalCurrencyCode != null)
            {
                // Both local values must be present. The format keeps up to four decimals and
                // drops trailing zeros: 12.50 with code EUR gives "12.5 EUR", and 1234.56789 gives
                // "1,234.5679".
                localAmount = $"{transaction.LocalAmount:#,0.####} {transaction.LocalCurrencyCode}";
            }

            // Remains null unless a positive fee is charged; it is then passed to both amount
            // rows.
            Color? amountLabelColor = null;

            var feeLabels = new List<string>();
            var feeValues = new List<string>();
            var feeForReceiptValues = new List<string>();
            // A missing fee becomes 0, so the block below runs for every transaction and shows a
            // fee line such as "0.00 THB".
            transaction.TransferFee = transaction.TransferFee ?? 0;
            if (transaction.TransferFee != null)
            {
                feeLabels.Add(TransferResources.confirm_service_fee);
                feeValues.Add($"{transaction.TransferFee:N2} {TransferResources.transfer_thb}");
                // The receipt fee text is built by replacing the {amount} and {currency} tokens in
                // the resource pattern and prefixing "+". A fee of 25 puts "25.00" in place of
                // {amount}.
                feeForReceiptValues.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee)).Replace("{currency}", TransferResources.transfer_thb));
                if (transaction.TransferFee > 0)
                {
                    // A positive fee recolours both amount rows with the StrawberryColor
                    // application resource; a zero fee leaves the colour null.
                    amountLabelColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            if (amount != null)
            {
                // This is the first row added. The amount, the currency and the receipt fee lines
                // are passed separately so the row can lay them out.
                AddAmountRow(TransferResources.result_label_amount, amountForReceipt, amountCurrency, feeForReceiptValues.ToArray(), amountLabelColor);
            }

            string fromAccountNo = null;
            // The source is masked with TransactionType.None rather than the transaction's own
            // type, unlike the destination mask computed below.
            fromAccountNo = AccountUtils.GetDisplayAccountNoMask(transaction.FrAccNo, TransactionType.None);

            // The same from-account name and type-masked number go to both the row and
            // SetFromAccountData, so the two stay in step.
            AddDataRow(TransferResources.result_label_from, fromAccountName, new[] { AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) }, new[] { fromAccountNo }, null, null, false, true, fromAccountImageSource, null, false, true);
            SetFromAccountData(TransferResources.result_label_from, fromAccountName, AccountUtils.GetTypeMaskAccount(transaction.FrAccNo), fromAccountImageSource);

            string toAccountNo = null;
            // IsEntryNo chooses between the typed-mask form and the display form of the
            // destination. The extra argument is true only when ToAccNo is exactly 15 characters
            // long.
            if (!PrinoMex.Current.IsEntryNo)
            {
                toAccountNo = AccountUtils.GetTypeMaskAccount(transaction.ToAccNo, transaction.ToAccNo.GetValueOrDefault("").Length == 15);
            }
            else
            {
                toAccountNo = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, transaction.ToAccNo.GetValueOrDefault("").Length == 15);
            }
            // Unlike the source, this mask is computed with the transaction's actual type.
            string toAccountNomask = AccountUtils.GetDisplayAccountNoMask(transaction.ToAccNo, transaction.TransactionType);

            // PromptPay and scan transfers record true in _isPromptpay, which is set on both
            // branches. They then replace the number with the hyphen-free mask, or with the raw
            // ToAccNo when IsEntryNo is set.
            if (AccountUtils.CheckIsPromptpay(transaction.TransactionType) || transaction.TransactionType == TransactionType.ScanToEWallet || transaction.TransactionType == TransactionType.ScanToTransfer)
            {
                _isPromptpay = true;
                if (!PrinoMex.Current.IsEntryNo)
                {
                    toAccountNo = AccountUtils.GetTypeMaskAccountNoHyphen(transaction.ToAccNo);
                }
                else
                {
                    toAccountNo = transaction.ToAccNo;
                }
            }
            else
            {
                _isPromptpay = false;
            }

            // Top-up to e-wallet shows no destination number.
            if (transaction.TransactionType == TransactionType.TopupeWallet)
            {
                toAccountNo = "";
            }

            // Checked after the PromptPay and top-up overrides, so a 15-character number starting
            // with "025" replaces any earlier choice, including the blank set for TopupeWallet.
            // The null test keeps StartsWith from being called on a missing number.
            if (transaction.ToAccNo != null && transaction.ToAccNo.StartsWith("025") && transaction.ToAccNo.Length == 15)
            {
                if (!PrinoMex.Current.IsEntryNo)
                {
                    toAccountNo = AccountUtils.GetTypeMaskAccount(transaction.ToAccNo);
                }
                else
                {
                    toAccountNo = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo);
                }
            }

            // For travel insurance the destination row shows the plan name from
            // TADetailModel.Current in place of a number, shows a fixed insurance name and has no
            // mask.
            if (transaction.TransactionType == TransactionType.ApplyTravelInsurance)
            {
                toAccountNo = TADetailModel.Current.Planname;
                toAccountName = TAResources.Insurance;
                toAccountNomask = null;
            }

            // Reset only after every read of IsEntryNo above, so the next screen starts with the
            // flag false. Moving this line earlier would change the destination formatting.
            PrinoMex.Current.IsEntryNo = false;

            var toFieldLabel = TransferResources.result_label_to;
            // Compares against the enum's name text, so any type whose name begins with
            // "Transfer", such as TransferOwner, gets the transfer-to label. LoanWithDraw is then
            // overridden with its own label.
            if ((transaction.TransactionType.ToString()).StartsWith("Transfer", StringComparison.Ordinal))
            {
                toFieldLabel = TransferResources.result_label_transfer_to;
            }
            if (transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                toFieldLabel = TransferResources.transfer_cash_withdrawal_To_detail;
            }
            AddDataRow(toFieldLabel, toAccountName, new[] { toAccountNo }, new[] { toAccountNomask }, null, null, imgSourceHeader: toAccountImageSource);

            SetToAccountData(toFieldLabel, toAccountName, toAccountNo, toAccountImageSource);
            // For biller and top-up types this adds up to two grouped rows: the reference fields
            // named by the biller, then up to five completion fields returned with the response.
            if (transaction.TransactionType == TransactionType.BillPayment || transaction.TransactionType == TransactionType.BillPaymentQUAVARIA || transaction.TransactionType == TransactionType.ApplyAutoDebit || transaction.TransactionType == TransactionType.MobileTopup || transaction.TransactionType == TransactionType.TopupeWallet)
            {

                string fielRef1 = null;
                string fielRef2 = null;
                string fielRef3 = null;
                string valueRef1 = null;
                string valueRef2 = null;
                string valueRef3 = null;
                // The completion labels start empty, so any pair the biller does not define is
                // skipped by the IsNullOrEmpty tests further down.
                string CompleteField1 = "";
                string CompleteField2 = "";
                string CompleteField3 = "";
                string CompleteField4 = "";
                string CompleteField5 = "";
                string valueCompleteField1 = "";
                string valueCompleteField2 = "";
                string valueCompleteField3 = "";
                string valueCompleteField4 = "";
                string valueCompleteField5 = "";

                // With no biller every label stays unset and no reference or completion rows
                // appear. The e-donation Ref2 branch below is the one exception, because it falls
                // back to the scantopay_ref2 label.
                if (biller != null)
                {
                    if (_transaction != null)
                    {
                        valueRef1 = _transaction.Ref1;
                        valueRef2 = _transaction.Ref2;
                        valueRef3 = _transaction.Ref3;
                    }

                    if (PrinoMex.Current.Language == "th")
                    {
                        fielRef1 = biller.Ref1Thai;
                        fielRef2 = biller.Ref2Thai;
                        fielRef3 = biller.Ref3Thai;
                    }
                    else
                    {
                        fielRef1 = biller.Ref1Eng;
                        fielRef2 = biller.Ref2Eng;
                        fielRef3 = biller.Ref3Eng;
                    }

                    // A completion field is used only when both its Thai and English labels are
                    // non-empty. The language picks which label to show, and the value comes from
                    // the matching ResponseComplete property.
                    if (!string.IsNullOrEmpty(biller.SpFLDCompleteTH1) && !string.IsNullOrEmpty(biller.SpFLDCompleteEN1))
                    {
                        CompleteField1 = (PrinoMex.Current.Language == "th") ? biller.SpFLDCompleteTH1 : biller.SpFLDCompleteEN1;
                        valueCompleteField1 = _transaction.ResponseComplete1;
                        // For TopupeWallet, a value containing '|' is read as English before the
                        // bar and Thai after it. So "A|B" shows B in Thai and A otherwise, and
                        // "A|" shows an empty Thai value. A value without '|' is kept as it is. An
                        // empty value falls back to Ref3 for Thai and Ref2 for other languages.
                        if (_transaction.TransactionType == TransactionType.TopupeWallet)
                        {
                            if (!string.IsNullOrEmpty(_transaction.ResponseComplete1))
                            {
                                if (_transaction.ResponseComplete1.Contains("|"))
                                {
                                    string[] Diplaylst = _transaction.ResponseComplete1.Split('|');
                                    string ValueTha = "";
                                    string ValueENG = "";
                                    if (Diplaylst.Length > 0)
                                        ValueENG = Diplaylst[0];
                                    if (Diplaylst.Length > 1)
                                        ValueTha = Diplaylst[1];
                                    valueCompleteField1 = (PrinoMex.Current.Language == "th") ? ValueTha : ValueENG;
                                }
                            }
                            else
                            {
                                valueCompleteField1 = (PrinoMex.Current.Language == "th") ? _transaction.Ref3 : _transaction.Ref2;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDCompleteTH2) && !string.IsNullOrEmpty(biller.SpFLDCompleteEN2))
                    {
                        CompleteField2 = (PrinoMex.Current.Language == "th") ? biller.SpFLDCompleteTH2 : biller.SpFLDCompleteEN2;
                        valueCompleteField2 = _transaction.ResponseComplete2;
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDCompleteTH3) && !string.IsNullOrEmpty(biller.SpFLDCompleteEN3))
                    {
                        CompleteField3 = (PrinoMex.Current.Language == "th") ? biller.SpFLDCompleteTH3 : biller.SpFLDCompleteEN3;
                        valueCompleteField3 = _transaction.ResponseComplete3;
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDCompleteTH4) && !string.IsNullOrEmpty(biller.SpFLDCompleteEN4))
                    {
                        CompleteField4 = (PrinoMex.Current.Language == "th") ? biller.SpFLDCompleteTH4 : biller.SpFLDCompleteEN4;
                        valueCompleteField4 = _transaction.ResponseComplete4;
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDCompleteTH5) && !string.IsNullOrEmpty(biller.SpFLDCompleteEN5))
                    {
                        CompleteField5 = (PrinoMex.Current.Language == "th") ? biller.SpFLDCompleteTH5 : biller.SpFLDCompleteEN5;
                        valueCompleteField5 = _transaction.ResponseComplete5;
                    }
                }

                var feeLabel = new List<string>();
                var viewFilelValue = new List<string>();
                // Each reference row is added only when its label is set. Its value is translated
                // through the biller's selection list so a stored code can be shown as its display
                // text.
                if (!string.IsNullOrEmpty(fielRef1))
                {
                    if (biller != null)
                    {
                        valueRef1 = AccountUtils.GetDisplayRefValue(biller.Ref1SelectionList, valueRef1);
                    }
                    feeLabel.Add(fielRef1);
                    viewFilelValue.Add(valueRef1);
                }
                // For an e-donation the normal Ref2 path is skipped. The else branch instead shows
                // the raw Ref2 only when it is non-empty and not "0", labelled with the biller's
                // label or the scantopay_ref2 default. For example, Ref2 "0" adds no row.
                if (!string.IsNullOrEmpty(fielRef2) && !(transaction.EDonation == true))
                {
                    if (biller != null)
                    {
                        valueRef2 = AccountUtils.GetDisplayRefValue(biller.Ref2SelectionList, valueRef2);
                    }
                    feeLabel.Add(fielRef2);
                    viewFilelValue.Add(valueRef2);
                }
                else if (transaction.EDonation == true && !ExtentionStaticClass.IsNullOrEmpty(transaction.Ref2) && transaction.Ref2 != "0")
                {
                    string showTXT = fielRef2;
                    if (ExtentionStaticClass.IsNullOrEmpty(fielRef2))
                    {
                        showTXT = TransferResources.scantopay_ref2;
                    }
                    feeLabel.Add(showTXT);
                    viewFilelValue.Add(transaction.Ref2);
                }

                if (!string.IsNullOrEmpty(fielRef3))
                {
                    if (biller != null)
                    {
                        valueRef3 = AccountUtils.GetDisplayRefValue(biller.Ref3SelectionList, valueRef3);
                    }
                    feeLabel.Add(fielRef3);
                    viewFilelValue.Add(valueRef3);
                }

                // Labels and values are always added in pairs, so this only stops an empty group
                // from being added.
                if (feeLabel.Count > 0 && viewFilelValue.Count > 0)
                {
                    AddGroupDataRow(feeLabel.ToArray(), viewFilelValue.ToArray());
                }

                // The completion fields are gathered in the fixed order 1 to 5 into a second
                // group, kept separate from the references.
                var feeLabelObj = new List<string>();
                var feeObjValues = new List<string>();
                if (!string.IsNullOrEmpty(CompleteField1))
                {
                    feeLabelObj.Add(CompleteField1);
                    feeObjValues.Add(valueCompleteField1);
                }
                if (!string.IsNullOrEmpty(CompleteField2))
                {
                    feeLabelObj.Add(CompleteField2);
                    feeObjValues.Add(valueCompleteField2);
                }
                if (!string.IsNullOrEmpty(CompleteField3))
                {
                    feeLabelObj.Add(CompleteField3);
                    feeObjValues.Add(valueCompleteField3);
                }

                if (!string.IsNullOrEmpty(CompleteField4))
                {
                    feeLabelObj.Add(CompleteField4);
                    feeObjValues.Add(valueCompleteField4);
                }
                if (!string.IsNullOrEmpty(CompleteField5))
                {
                    feeLabelObj.Add(CompleteField5);
                    feeObjValues.Add(valueCompleteField5);
                }

                if (feeLabelObj.Count > 0 && feeObjValues.Count > 0)
                {
                    AddGroupDataRow(feeLabelObj.ToArray(), feeObjValues.ToArray());
                }
            }

            var amountLabel = TransferResources.result_label_amount;
            // Scan-to-pay references always use the fixed scan-to-pay labels rather than biller
            // labels. Ref2 is dropped only for an e-donation whose Ref2 is "0".
            if (transaction.TransactionType == TransactionType.ScanToPay)
            {
                string ref1 = transaction.Ref1;
                string ref2 = transaction.Ref2;
                string ref3 = transaction.Ref3;
                string fiedlRef1 = TransferResources.scantopay_ref1;
                string fiedlRef2 = TransferResources.scantopay_ref2;
                string fiedlRef3 = TransferResources.scantopay_ref3;

                var feeLabel = new List<string>();
                var feeValue = new List<string>();
                if (!string.IsNullOrEmpty(ref1))
                {
                    feeLabel.Add(fiedlRef1);
                    feeValue.Add(ref1);
                }
                if (!string.IsNullOrEmpty(ref2) && !(transaction.EDonation == true && transaction.Ref2 == "0"))
                {
                    feeLabel.Add(fiedlRef2);
                    feeValue.Add(ref2);
                }
                if (!string.IsNullOrEmpty(ref3))
                {
                    feeLabel.Add(fiedlRef3);
                    feeValue.Add(ref3);
                }

                if (feeLabel.Count > 0 && feeValue.Count > 0)
                {
                    AddGroupDataRow(feeLabel.ToArray(), feeValue.ToArray());
                }
            }

            // The second amount row carries the fee labels and values, and includes the
            // local-currency text only when both local fields were present. When the amount was
            // cleared for auto-debit, neither branch runs.
            if (amount != null && localAmount != null)
            {
                AddDataRow(amountLabel, amount, feeValues.ToArray(), null, amountLabelColor, localAmount, detailHeader: feeLabels.ToArray());
            }
            else if (amount != null)
            {
                AddDataRow(amountLabel, amount, feeValues.ToArray(), null, amountLabelColor, null, detailHeader: feeLabels.ToArray());
            }

            // The loan breakdown appears only for immediate (None or Now) payments of either loan
            // type. It always adds six rows, and each missing amount shows as "0.00 THB".
            if (transaction.RecurringType == RecurringType.None || transaction.RecurringType == RecurringType.Now)
            {
                if (transaction.TransactionType == TransactionType.LoanOwner ||
                    transaction.TransactionType == TransactionType.LoanOther)
                {

                    var feeLabel = new List<string>();
                    var feeValue = new List<string>();

                    feeLabel.Add(TransferResources.result_label_principal_paid);
                    feeValue.Add($"{transaction.PrinciplePaid ?? 0:N2} THB");

                    feeLabel.Add(TransferResources.result_label_interest_paid);
                    feeValue.Add($"{transaction.InterestPaid ?? 0:N2} THB");

                    feeLabel.Add(TransferResources.result_label_ltc_fee);
                    feeValue.Add($"{transaction.LTCFee ?? 0:N2} THB");

                    feeLabel.Add(TransferResources.result_label_outstanding_principal);
                    feeValue.Add($"{transaction.OutPrinciple ?? 0:N2} THB");

                    feeLabel.Add(TransferResources.result_label_outstanding_interest);
                    feeValue.Add($"{transaction.OutInterest ?? 0:N2} THB");

                    feeLabel.Add(TransferResources.result_label_receipt_no);
                    feeValue.Add($"{transaction.ReceiptNo.GetValueOrDefault(""):N2}");

                    if (feeLabel.Count > 0 && feeValue.Count > 0)
                    {
                        AddGroupDataRow(feeLabel.ToArray(), feeValue.ToArray());
                    }

                }
            }

            // This is the exact complement of the test above: scheduled transactions get a
            // schedule row instead of a loan breakdown. An unlisted recurring type is shown by its
            // enum name.
            if (transaction.RecurringType != RecurringType.None && transaction.RecurringType != RecurringType.Now)
            {
                string scheduleText;

                if (transaction.RecurringType == RecurringType.OneTimeSchedule)
                {
                    scheduleText = TransferResources.schedule_recurring_one_time;
                }
                else if (transaction.RecurringType == RecurringType.Daily)
                {
                    scheduleText = TransferResources.schedule_recurring_daily;
                }
                else if (transaction.RecurringType == RecurringType.Weekly)
                {
                    scheduleText = TransferResources.schedule_recurring_weekly;
                }
                else if (transaction.RecurringType == RecurringType.Monthly)
                {
                    scheduleText = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    scheduleText = transaction.RecurringType.ToString();
                }

                // StartDate must have a value for any scheduled type. A one-time schedule shows
                // only the start date, while every other type shows "start - end" and so also
                // needs EndDate.
                var scheduleValue = transaction.StartDate.Value.ToDateStringFormat();
                if (transaction.RecurringType != RecurringType.OneTimeSchedule)
                {
                    scheduleValue = $"{scheduleValue} - {transaction.EndDate.Value.ToDateStringFormat()}";
                }

                AddDataRow(TransferResources.result_label_schedule, scheduleText, new[] { scheduleValue }, null, null, null, true, true, null);
            }

            // The last argument tells the reference row whether a memo row follows it.
            AddRefAndQRCRow(TransferResources.result_label_refno, transaction.RefNo, transaction.QRCimagevalue, TransferResources.scan_for_verify, !string.IsNullOrEmpty(transaction.Memo));
            if (!string.IsNullOrEmpty(transaction.Memo))
            {
                AddDataRow(TransferResources.result_label_note, transaction.Memo, null, null, null, null, true, true, null, null, false);
            }

            // The mini QR view is appended to MainContent only when the QR value has
            // non-whitespace text.
            if (!string.IsNullOrWhiteSpace(transaction.QRCimagevalue))
            {
                MainContent.Children.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
            }


            // A heading row with an empty value and BlackColor opens the travel block. This block
            // runs for every transaction type and reads TADetailModel.Current unconditionally, so
            // the shared model must already hold the contract and traveller data.
            AddDataRow(TAResources.Travel_Information, "", null, null, (Color)Application.Current.Resources["BlackColor"], null, true, true, null);

            // Writes back into the shared contract: the sign date in yyyy-MM-dd form and the
            // source account as the payment reference. Unlike the date labels above, this line
            // needs TranDateTime to have a value.
            TADetailModel.Current.alvavikEntity.Contract.SignDate = transaction.TranDateTime.Value.ToString("yyyy-MM-dd");
            TADetailModel.Current.alvavikEntity.Contract.PaymentReference = transaction.FrAccNo;
            // The contract dates are parsed with DateTime.Parse under the current culture, and
            // text that does not parse throws FormatException.
            DateTime effectiveDate = DateTime.Parse(TADetailModel.Current.alvavikEntity.Contract.EffectiveDate);
            DateTime expirationDate = DateTime.Parse(TADetailModel.Current.alvavikEntity.Contract.ExpirationDate);
            string startDateString = ExtentionStaticClass.ToDateStringFormat(DateTime.Parse(TADetailModel.Current.alvavikEntity.Contract.EffectiveDate));
            string endDateString = ExtentionStaticClass.ToDateStringFormat(DateTime.Parse(TADetailModel.Current.alvavikEntity.Contract.ExpirationDate));

            // The duration counts both end days. An effective date on the 1st and an expiration on
            // the 10th give a span of 9 days, plus 1 for 10. Both policy branches compute it the
            // same way; only the trip-type text differs.
            TimeSpan tripType = expirationDate.Subtract(effectiveDate);
            int duration = 0;
            string typeTR = "";

            if (TADetailModel.Current.alvavikEntity.Contract.PolicyType == "P")//Single
            {
                typeTR = TAResources.Single_Trip;
                duration = tripType.Days + 1;
            }
            else
            {
                typeTR = TAResources.Annual_Multi_Trip;
                duration = tripType.Days + 1;
            }

            AddDataRow(TAResources.Trip_Type, typeTR, null, null, null, null, true, true);
            AddDataRow(TAResources.Departure_from, TAResources.Thailand, null, null, null, null, true, true);
            AddDataRow(TAResources.selected_country, TADetailModel.Current.Country, null, null, null, null, true, true);
            // The traveller count is NumOfTraveler parsed as an integer minus the number of
            // entries in Submit.ResultPre. For example, "4" with one entry shows 3. A non-numeric
            // count makes int.Parse throw.
            AddDataRow(TAResources.Num_Travel, (int.Parse(TADetailModel.Current.TAInfo.NumOfTraveler) - TADetailModel.Current.alvavikEntity.Submit.ResultPre.Length).ToString() + " " + TAResources.person, null, null, null, null, true, true);
            AddDataRow(TAResources.Duration, duration.ToString() + " " + TAResources.day, null, null, null, null, true, true);
            AddDataRow(TAResources.Departure_Date, startDateString, null, null, null, null, true, true);
            AddDataRow(TAResources.Arrival_Date, endDateString, null, null, null, null, true, true);

            // A travel-insurance result shows the Detail element and hides the save and favorite
            // actions.
            if (transaction.TransactionType == TransactionType.ApplyTravelInsurance)
            {
                Detail.IsVisible = true;
                SaveAction.IsVisible = false;
                FavoriteAction.IsVisible = false;

            }

            // The later checks can only hide the favorite action further; nothing in this
            // constructor makes it visible again.
            if (isFavorite)
            {
                FavoriteAction.IsVisible = false;
            }
            if (transaction.TransactionType == TransactionType.TransferOwner || transaction.TransactionType == TransactionType.LoanOwner)
            {
                FavoriteAction.IsVisible = false;
            }
            else if (transaction.TransactionType == TransactionType.BillPayment || transaction.TransactionType == TransactionType.BillPaymentQUAVARIA || transaction.TransactionType == TransactionType.MobileTopup || transaction.TransactionType == TransactionType.MobileTopupPackage)
            {
                // For bill and top-up types, the favorite action is hidden when the biller, its
                // English category or its ID is missing.
                if (biller == null || string.IsNullOrEmpty(biller.BillerCateE) || string.IsNullOrEmpty(biller.BillerID))
                {
                    FavoriteAction.IsVisible = false;
                }
            }

            if (transaction.TransactionType == TransactionType.ApplyAutoDebit || transaction.TransactionType == TransactionType.LoanWithDraw || transaction.TransactionType == TransactionType.ApplyTravelInsurance)
            {
                ShareAction.IsVisible = false;
            }

            // Unlike the header rule, this receipt message also appears when EAIBillerServiceType
            // is "10"; it only needs a non-empty service type. The text falls back to the
            // eDonation_Default_msg_receipt resource. The margin is 30 left, 30 top, 28 right and
            // 5 bottom.
            if ((transaction.EDonation ?? false) && !transaction.EAIBillerServiceType.GetValueOrDefault("").IsNullOrEmpty())
            {
                var edonationContentLayout = new StackLayout
                {
                    Margin = new Thickness(30, 30, 28, 5)
                };
                var edonationDetailLbl = new Label
                {
                    Text = transaction.EDonationReceiptMsg.GetValueOrDefault(StringResources.eDonation_Default_msg_receipt),
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource binding lets the label pick up changes to the named style at
                // runtime.
                edonationDetailLbl.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                edonationContentLayout.Children.Add(edonationDetailLbl);
                ReceiptMainContent.Children.Add(edonationContentLayout);
            }
        }
        #endregion
    }
}
