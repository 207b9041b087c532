/*
 * Turns one TransactionEntity into the labelled rows of a pre-transfer summary screen, and can
 * also load the customer's eligible source accounts. A constructor or ReloadDataSource sets
 * FromAccount, ToAccount and TransactionEntity first. GetResultRowItems then creates a fresh
 * ResultItems list and calls Display helpers in a fixed order chosen by transaction type. Each
 * helper appends zero or more rows to that shared list, so a helper only works after that list
 * exists. GetDetailText turns strings into styled text lines, keeping at most three of them.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.DataSource
{
    /// <summary>
    /// Concrete summary source for the screen shown before a transfer is submitted. The rows it
    /// builds depend only on TransactionEntity, FromAccount and ToAccount as they stand when
    /// GetResultRowItems runs.
    /// </summary>
    public class PreTransferSummaryDataSource : TransferSummaryDataSource
    {

        /// <summary>
        /// Replaced with a new list on every GetResultRowItems call, so repeated calls do not pile
        /// up rows. Until the first call it is null, and any Display helper called before then
        /// would throw when it adds a row.
        /// </summary>
        public List<ResultRowItem> ResultItems { set; get; }


        /// <summary>
        /// Derives both accounts, Amount and BillerNameTagEN from the entity alone, through
        /// PrepareFromToAcc.
        /// </summary>
        public PreTransferSummaryDataSource(
            TransactionEntity transactionEntity)
        {
            PrepareFromToAcc(transactionEntity);
        }

        /// <summary>
        /// Uses the given accounts as they are. Amount and BillerNameTagEN stay unset on this path,
        /// unlike the one-argument constructor.
        /// </summary>
        public PreTransferSummaryDataSource(TransactionEntity transactionEntity, AccountEntity fromAcc, AccountEntity toAcc)
        {
            this.FromAccount = fromAcc;
            this.ToAccount = toAcc;
            this.TransactionEntity = transactionEntity;
        }

        /// <summary>
        /// Builds display-only accounts from the entity's from and to fields. The names are picked
        /// by comparing the language to "en", so any other language gets the Thai name.
        /// DisplayFromAccountName and DisplayToAccountName instead test for "th", so a third
        /// language gets English there.
        /// </summary>
        private void PrepareFromToAcc(TransactionEntity transactionEntity)
        {
            // Masks the account number according to the transaction type. Only the source account
            // carries balances.
            this.FromAccount = new AccountEntity
            {
                AccNo = transactionEntity.FrAccNo.GetTypeMaskAccountNoHyphen(transactionEntity.TransactionType),
                AccName = "en" == PrinoMex.Current.Language ? transactionEntity.FrAccNameEN : transactionEntity.FrAccNameTH,
                AvailBal = transactionEntity.FrAvailBal,
                LedgerBal = transactionEntity.FrAvailBal

            };

            // The destination account carries a logo path instead of balances.
            this.ToAccount = new AccountEntity
            {
                AccNo = transactionEntity.ToAccNo.GetTypeMaskAccountNoHyphen(transactionEntity.TransactionType),
                AccName = "en" == PrinoMex.Current.Language ? transactionEntity.ToAccNameEN : transactionEntity.ToAccNameTH,
                ImagePath = transactionEntity.SYROREL_LOGO_PATH

            };

            if (transactionEntity.TransactionType == TransactionType.MKP)
            {
                // "{0:N" + 2 + "}" builds "{0:N2}", which gives two decimals with group separators
                // for the current culture. For example, 1234.5 becomes "1,234.50" under en-US.
                this.Amount = string.Format("{0:N" + 2 + "}", Convert.ToDecimal(transactionEntity.Amount));
            }
            else
            {
                this.Amount = string.Format("{0:N" + 2 + "}", Convert.ToDecimal(transactionEntity.Amount));
            }

            // Stored after the accounts are built. Every Display helper reads the transaction from
            // this property.
            this.TransactionEntity = transactionEntity;
            // Always takes the English destination name, whatever the current language.
            this.BillerNameTagEN = transactionEntity.ToAccNameEN;
        }

        /// <summary>
        /// Ignores both parameters and always requests the list with the same fixed arguments. It
        /// returns null when the service reports an error (after showing a dialog), when no account
        /// list comes back, and when any exception is thrown. Callers must handle null. They must
        /// also handle an empty list, which comes back when no account has one of the four kept
        /// types.
        /// </summary>
        public override async Task<List<AccountEntity>> LoadAccounts(int? groupmanagetype, int? groupmanagetypeaccount = null)
        {
            try
            {
                var resul_accList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, 3, false);
                if (resul_accList.IsError())
                {
                    // Shows the error over the application's main page, then falls through to the
                    // final return of null.
                    await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, resul_accList);
                }
                else
                {

                    // Keeps only Saving, Current, eSaving and DSaving accounts, and drops every
                    // other type.
                    if (resul_accList != null && resul_accList.Account != null)
                        return resul_accList.Account.Where(
                            x => x.AccType == AccountType.Saving
                            || x.AccType == AccountType.Current
                            || x.AccType == AccountType.eSaving
                            || x.AccType == AccountType.DSaving
                            ).ToList();
                }
            }
            catch (Exception)
            {

            }
            // Reached after an error dialog, a missing account list, or a caught exception.
            return null;
        }

        /// <summary>
        /// Makes one TextItem for each of the first three strings. When more than three are passed,
        /// the third gets " ..." and the rest are dropped, so ["A","B","C","D"] gives "A", "B", "C
        /// ...". A single null string arrives as a one-element array and becomes "", because
        /// concatenating null gives an empty string. Every item uses the Style-Label-Action style,
        /// and the colour is StrawberryColor when the flag is true, otherwise black.
        /// </summary>
        private List<TextItem> GetDetailText(bool ChangTextcolor, params string[] text)
        {
            var texts = new List<TextItem>();
            // Math.Min caps the loop at three items. An empty array produces an empty list.
            for (var i = 0; i < Math.Min(text.Length, 3); i++)
            {
                var txItem = new TextItem
                {
                    Text = text[i] + ((text.Length > 3 && i == 2) ? " ..." : ""),
                    Style = (Style)Application.Current.Resources["Style-Label-Action"],
                    Color = ChangTextcolor ? (Color)Application.Current.Resources["StrawberryColor"] : Color.Black
                };
                texts.Add(txItem);
            }
            return texts;
        }

        /// <summary>
        /// Rebuilds both accounts from the new entity. This replaces any accounts passed to the
        /// three-argument constructor.
        /// </summary>
        public override void ReloadDataSource(TransactionEntity transactionEntity)
        {
            PrepareFromToAcc(transactionEntity);
        }

        /// <summary>
        /// Starts a fresh list each call. The order of the Display calls below is the order of the
        /// rows on screen.
        /// </summary>
        public override List<ResultRowItem> GetResultRowItems(bool isMaskData)
        {
            ResultItems = new List<ResultRowItem>();

            if (TransactionEntity.TransactionType == TransactionType.MKP)
            {
                // An exact, case-sensitive match on this partner id selects a layout with three
                // fixed reference rows. Here fee and bank reference come before the date.
                if (TransactionEntity.PartnerId == "M008")
                {
                    DisplayAISOrderDescription();
                    DisplayFee();
                    DisplayBankRef();
                    DisplayTransactionDate();
                }
                else
                {
                    // Other marketplace partners show the date before the fee and bank reference.
                    DisplayOrderDescription();
                    DisplayTransactionDate();
                    DisplayFee();
                    DisplayBankRef();
                }

            }
            else if (TransactionEntity.TransactionType == TransactionType.MobileTopup || TransactionEntity.TransactionType == TransactionType.MobileTopupPackage)
            {
                // Both top-up types share one layout: package and references first, then fee, bank
                // reference and date.
                DisplayTopupDescription();
                DisplayFee();
                DisplayBankRef();
                DisplayTransactionDate();
            }
            else
            {
                // Every other type gets the full transfer layout. Reference, schedule and note add
                // rows only when their data is present. From, to, amount, bank reference and date
                // always add a row.
                DisplayFromAccountName();
                DisplayToAccountName();
                DisplayReference();
                DisplayAmount();
                DisplaySchedule();
                DisplayBankRef();
                DisplayTransactionDate();
                DisplayNote();
            }

            return ResultItems;
        }

        /// <summary>
        /// Skipped when the description is null or empty. Otherwise it adds one row whose lines
        /// come from splitting on ';'. For example, "A;B;C;D" shows "A", "B", "C ...".
        /// </summary>
        private void DisplayOrderDescription()
        {
            if (!TransactionEntity.OrderDescription.IsNullOrEmpty())
            {
                var row = new ResultRowItem();

                row.ImagePath = "BrasaRex.Images.Common.transfer_confref.png";
                row.Details = new List<ResultDetailItem>();
                var detailRef = new ResultDetailItem();
                detailRef.Header = TransferResources.marketplace_PreTransfer_header;
                // Trim removes whitespace only from the ends of the whole string. Segments keep
                // their inner spaces, and "A;;B" yields an empty middle line.
                var temp = TransactionEntity.OrderDescription.Trim().Split(';');
                var term1Items = GetDetailText(false, temp);
                detailRef.DetailText = term1Items;
                row.Details.Add(detailRef);


                ResultItems.Add(row);
            }

        }


        /// <summary>
        /// Always adds one amount row. The fee becomes a separate sub-line whenever TransferFee is
        /// not null, so a fee of 0 still shows as "+" followed by the pattern with "0.00".
        /// </summary>
        private void DisplayAmount()
        {
            // Formats the entity's raw Amount, not the Amount property. The currency here is the
            // literal "THB", while the fee line uses the transfer_thb resource.
            var amountText = string.Format("{0:N2}", TransactionEntity.Amount) + " " + "THB";

            var detailTexts = new List<string>();
            if (TransactionEntity.TransferFee != null)
            {

                // The fee pattern's {amount} and {currency} placeholders are filled by plain
                // string replacement. A pattern without them is shown unchanged.
                detailTexts.Add(
                    "+" +
                    TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", string.Format("{0:N2}", TransactionEntity.TransferFee))
                    .Replace("{currency}", TransferResources.transfer_thb)
                    );
            }


            var header = TransferResources.confirm_label_amount;
            // A cash withdrawal gets its own heading. For a marketplace transaction both heading
            // and amount are blanked, but the row and any fee line are still added.
            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                header = TransferResources.transfer_cash_withdrawal_header_amount;
            }
            else if (TransactionEntity.TransactionType == TransactionType.MKP)
            {
                header = "";
                amountText = "";
            }

            ResultItems.Add(new ResultRowItem
            {
                ImagePath = "BrasaRex.Images.Common.transfer_confamount.png",
                Details = new List<ResultDetailItem> {
                    new ResultDetailItem
                    {
                        Header =header,
                        DetailText = GetDetailText(false,amountText),
                        Details = detailTexts
                    }
                }
            });
        }

        /// <summary>
        /// Adds a fee row only when TransferFee is not null. The text is red (StrawberryColor) only
        /// when the fee is above zero. A zero fee shows in black.
        /// </summary>
        private void DisplayFee()
        {
            if (TransactionEntity.TransferFee != null)
            {
                var feeString =
                    "+" +
                    TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", string.Format("{0:N2}", TransactionEntity.TransferFee))
                    .Replace("{currency}", TransferResources.transfer_thb);

                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confamount.png",
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = TransferResources.scantopay_Fee,
                            DetailText = GetDetailText(TransactionEntity.TransferFee > 0, feeString),
                    }
                }
                });
            }
        }
        /// <summary>
        /// Always adds a row, even without a reference. A null RefNo shows as one empty line.
        /// </summary>
        private void DisplayBankRef()
        {
            var header = TransferResources.confirm_label_refno;

            ResultItems.Add(new ResultRowItem
            {
                ImagePath = "BrasaRex.Images.Common.transfer_confrefno.png",
                Details = new List<ResultDetailItem> {
                    new ResultDetailItem
                    {
                        Header =header,
                        DetailText = GetDetailText(false,TransactionEntity.RefNo),
                    }
                }
            });
        }

        /// <summary>
        /// Picks the Thai source name only when the language is exactly "th".
        /// </summary>
        private void DisplayFromAccountName()
        {
            var accountName = PrinoMex.Current.Language == "th" ?
                TransactionEntity.FrAccNameTH :
                TransactionEntity.FrAccNameEN;

            // For a cash withdrawal, the other language's name is passed as the fallback, then "".
            // If the result is still empty, the account type label of FromAccount is used.
            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                accountName = PrinoMex.Current.Language == "th" ?
                    TransactionEntity.FrAccNameTH.GetValueOrDefault(TransactionEntity.FrAccNameEN.GetValueOrDefault("")) :
                    TransactionEntity.FrAccNameEN.GetValueOrDefault(TransactionEntity.FrAccNameTH.GetValueOrDefault(""));


                if (accountName.IsNullOrEmpty())
                {
                    accountName = this.FromAccount.GetDisplayAccountType();
                }
            }
            var header = TransferResources.confirm_label_from;
            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
                header = TransferResources.transfer_cash_withdrawal_From_detail;



            // The second line is the raw FrAccNo formatted for display, not the masked number
            // stored in FromAccount.
            ResultItems.Add(new ResultRowItem
            {
                ImageSource = FromAccount.GetCircleAccountImage(),
                Details = new List<ResultDetailItem> {
                    new ResultDetailItem
                    {
                        Header =header,
                        DetailText = GetDetailText(false,accountName),
                        Details = new List<string>{
                        TransactionEntity.FrAccNo.GetDisplayAccountNo()}
                    }
                }
            });
        }

        private void DisplayNote()
        {
            // The note row appears only when Memo is non-empty.
            if (!string.IsNullOrEmpty(TransactionEntity.Memo))
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_ConfNote.png",
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = TransferResources.confirm_label_note,
                            DetailText = GetDetailText(false,TransactionEntity.Memo),
                        }
                    }
                });
        }
        /// <summary>
        /// Ref คือ เป็น Ref ที่ Scan
        /// จาก เลือก scanToPay หน้าแรก
        /// </summary>
        private void DisplayReference()
        {
            // All three headings start as the same generic reference label. Only ScanToPay fills
            // the references, so for every other type they stay null and no rows are added.
            var wording_ref1 = ResultResources.result_Transfer_rowItem_Reference;
            var wording_ref2 = ResultResources.result_Transfer_rowItem_Reference;
            var wording_ref3 = ResultResources.result_Transfer_rowItem_Reference;

            string ref1 = null;
            string ref2 = null;
            string ref3 = null;

            if (TransactionEntity.TransactionType == TransactionType.ScanToPay)
            {
                ref1 = TransactionEntity.Ref1;
                ref2 = TransactionEntity.Ref2;
                ref3 = TransactionEntity.Ref3;


                wording_ref1 = TransferResources.scantopay_ref1;
                wording_ref2 = TransferResources.scantopay_ref2;
                wording_ref3 = TransferResources.scantopay_ref3;
            }



            // Each reference is tested on its own, so Ref2 or Ref3 can appear without Ref1. Only
            // the Ref1 row carries an icon.
            if (!string.IsNullOrEmpty(ref1))
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confref.png",
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = wording_ref1,
                            DetailText = GetDetailText(false,ref1),
                        }
                    }
                });

            // The empty ImagePath makes this row and the next follow the Ref1 row without their
            // own icon.
            if (!string.IsNullOrEmpty(ref2))
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = "",
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = wording_ref2,
                            DetailText = GetDetailText(false,ref2),
                        }
                    }
                });

            if (!string.IsNullOrEmpty(ref3))
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = "",
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = wording_ref3,
                            DetailText = GetDetailText(false,ref3),
                        }
                    }
                });
        }

        /// <summary>
        /// Unset and Now add no row. A one-time schedule shows its label plus the start date when
        /// present. Other types show a label plus "start - end". For example, Weekly with both
        /// dates gives "&lt;weekly label&gt;, &lt;start&gt; - &lt;end&gt;", and an end date is
        /// dropped when there is no start date.
        /// </summary>
        private void DisplaySchedule()
        {
            // Assigned on every path that reaches the Add below, because the no-schedule cases
            // return early.
            string scheduleText;
            if (TransactionEntity.RecurringType == RecurringType.Unset || TransactionEntity.RecurringType == RecurringType.Now)
                return;
            else if (TransactionEntity.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduleText = TransferResources.schedule_recurring_one_time;
                if (TransactionEntity.StartDate != null)
                    scheduleText += ", " + TransactionEntity.StartDate.Value.ToDateStringFormat(0);
            }
            else
            {
                if (TransactionEntity.RecurringType == RecurringType.Daily)
                    scheduleText = TransferResources.schedule_recurring_daily;
                else if (TransactionEntity.RecurringType == RecurringType.Weekly)
                    scheduleText = TransferResources.schedule_recurring_weekly;
                else if (TransactionEntity.RecurringType == RecurringType.Monthly)
                    scheduleText = TransferResources.schedule_recurring_monthly;
                else
                    scheduleText = TransactionEntity.RecurringType.ToString();
                if (TransactionEntity.StartDate != null)
                {
                    scheduleText += ", " + TransactionEntity.StartDate.Value.ToDateStringFormat(0);
                    if (TransactionEntity.EndDate != null)
                        scheduleText += " - " + TransactionEntity.EndDate.Value.ToDateStringFormat(0);
                }
            }
            ResultItems.Add(new ResultRowItem
            {
                ImagePath = "BrasaRex.Images.Common.transfer_ConfSchedule.png",
                Details = new List<ResultDetailItem> {
                    new ResultDetailItem
                    {
                        Header = TransferResources.confirm_label_schedule,
                        DetailText = GetDetailText(false,scheduleText),
                    }
                }
            });
        }

        /// <summary>
        /// Chooses the destination image, name and number shown under them by transaction type,
        /// then the heading.
        /// </summary>
        private void DisplayToAccountName()
        {
            var accountName = PrinoMex.Current.Language == "th" ?
                TransactionEntity.ToAccNameTH :
                TransactionEntity.ToAccNameEN;
            // A 15-character number passes true to the formatter. GetValueOrDefault("") keeps
            // Length from failing on a null number here.
            var accNoString = TransactionEntity.ToAccNo.GetDisplayAccountNo(TransactionEntity.ToAccNo.GetValueOrDefault("").Length == 15);


            ImageSource accountImage;
            // An own-account transfer reuses the destination account's circle image and keeps the
            // language-based name.
            if (TransactionEntity.TransactionType == TransactionType.TransferOwner)
            {
                accountImage = ToAccount.GetCircleAccountImage();
            }
            else if (TransactionEntity.TransactionType == TransactionType.TransferP2PMobileOnUs ||
                TransactionEntity.TransactionType == TransactionType.TransferP2PCitizenOnUs ||

                TransactionEntity.TransactionType == TransactionType.TransferP2PCitizenOffUs ||
                TransactionEntity.TransactionType == TransactionType.TransferP2PMobileOffUs ||
                TransactionEntity.TransactionType == TransactionType.TransferP2PMobile ||
                TransactionEntity.TransactionType == TransactionType.TransferP2PCitizen ||
                TransactionEntity.TransactionType == TransactionType.ScanToTransfer ||
                TransactionEntity.TransactionType == TransactionType.ScanToEWallet
                )
            {

                // When a contact image exists and the number is not a citizen id, the contact's
                // path and name are copied into TransactionEntity. Building rows therefore changes
                // the entity. The name then becomes the Thai name in every language, and the
                // number is shown unformatted.
                if (!ToAccount.FileNameContact.IsNullOrEmpty() && !ToAccount.AccNo.CheckCitiezenID())
                {
                    TransactionEntity.PathimgProptPay = ToAccount.FileNameContact;
                    TransactionEntity.NameContact = ToAccount.NameContact;
                    accountImage = ToAccount.GetImagePromptPay(false);
                }
                else
                {
                    accountImage = ToAccount.GetImagePromptPay();
                }
                accountName = TransactionEntity.ToAccNameTH;
                accNoString = TransactionEntity.ToAccNo;
            }
            else if (TransactionEntity.TransactionType == TransactionType.MobileAtATM)
            {
                // Replaces ToAccount with an empty account. Later readers of ToAccount see the
                // empty one until ReloadDataSource rebuilds it.
                ToAccount = new AccountEntity();
                accountImage = ImageSource.FromResource("BrasaRex.Images.Transfer.confirmmobileatatm.png");
                accountName = TransferResources.mobileatatm_toaccno;
                accNoString = "";
            }
            else
            {
                accountImage = ToAccount.GetCircleAccountImage();
            }

            // This runs after the type branches. A 15-character number that starts with "025" is
            // therefore reformatted with false for every type, including the PromptPay-style types
            // that set the raw number above. A null ToAccNo is left as chosen above.
            if (TransactionEntity.ToAccNo != null && TransactionEntity.ToAccNo.StartsWith("025") && TransactionEntity.ToAccNo.Length == 15)
            {
                accNoString = TransactionEntity.ToAccNo.GetDisplayAccountNo(false);
            }
            string header;

            // Decided by the enum member's name with an ordinal prefix test. TransferOwner and the
            // P2P types get the transfer-to heading, while ScanToTransfer and ScanToEWallet get
            // the generic one. A cash withdrawal overrides either heading afterwards.
            if (TransactionEntity.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal))
            {
                header = TransferResources.confirm_label_transfer_to;
            }
            else
            {
                header = TransferResources.confirm_label_to;
            }
            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                header = TransferResources.transfer_cash_withdrawal_To_detail;
            }

            ResultItems.Add(new ResultRowItem
            {
                ImageSource = accountImage,
                Details = new List<ResultDetailItem> {
                    new ResultDetailItem
                    {
                        Header = header,
                        DetailText = GetDetailText(false,accountName),
                        Details = new List<string>{
                        accNoString
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Shows "-" when there is no transaction time.
        /// </summary>
        private void DisplayTransactionDate()
        {
            var displayDate = TransactionEntity.TranDateTime == null ? "-" : TransactionEntity.TranDateTime.Value.ToDateTimeStringFormat();

            ResultItems.Add(new ResultRowItem
            {
                ImagePath = "BrasaRex.Images.Common.transfer_confdate.png",
                Details = new List<ResultDetailItem> {
                    new ResultDetailItem
                    {
                        Header = TransferResources.confirm_label_transaction_date,
                        DetailText = GetDetailText(false,displayDate)
                    }
                }
            });
        }

        /// <summary>
        /// Always adds three rows (Ref1, Ref2, order description), even when they are empty. Only
        /// the first row has an icon. The TextItems are built directly, so they get no style or
        /// colour, and the description is not split on ';'.
        /// </summary>
        private void DisplayAISOrderDescription()
        {
            var row = new ResultRowItem();
            row.ImagePath = "BrasaRex.Images.Common.transfer_confref.png";
            row.Details = new List<ResultDetailItem>();

            var detailShopCode = new ResultDetailItem();
            detailShopCode.Header = TransferResources.scantopay_ref1;
            var term1Items = new List<TextItem>();
            term1Items.Add(new TextItem { Text = TransactionEntity.Ref1 });
            detailShopCode.DetailText = term1Items;
            row.Details.Add(detailShopCode);
            ResultItems.Add(row);

            row = new ResultRowItem();
            row.ImagePath = null;
            row.Details = new List<ResultDetailItem>();
            var detailInvoiceNo = new ResultDetailItem();
            detailInvoiceNo.Header = TransferResources.scantopay_ref2;
            var term2Items = new List<TextItem>();
            term2Items.Add(new TextItem { Text = TransactionEntity.Ref2 });
            detailInvoiceNo.DetailText = term2Items;
            row.Details.Add(detailInvoiceNo);
            ResultItems.Add(row);

            row = new ResultRowItem();
            row.ImagePath = null;
            row.Details = new List<ResultDetailItem>();
            var detailRef = new ResultDetailItem();
            detailRef.Header = TransferResources.marketplace_PreTransfer_header;

            var term3Items = new List<TextItem>();
            term3Items.Add(new TextItem { Text = TransactionEntity.OrderDescription });
            detailRef.DetailText = term3Items;

            row.Details.Add(detailRef);
            ResultItems.Add(row);
        }

        /// <summary>
        /// Shows the package row when either language's name exists. The text is then chosen by
        /// language, so it can be empty when only the other language's name is set.
        /// </summary>
        private void DisplayTopupDescription()
        {
            if (!string.IsNullOrEmpty(TransactionEntity.PackageName) || !string.IsNullOrEmpty(TransactionEntity.PackageNameTH))
            {
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confref.png",
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = TransferResources.topup_header,
                            DetailText = new List<TextItem> {
                                new TextItem { Text = PrinoMex.Current.Language == "th"?
                                    TransactionEntity.PackageNameTH :
                                    TransactionEntity.PackageName }
                            },
                        }
                    }
                });
            }

            // The Ref1, Ref2 and description rows that follow are each added only when their value
            // is non-empty. None of them has an icon, and their text is left unstyled.
            if (!string.IsNullOrEmpty(TransactionEntity.Ref1))
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = null,
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = TransferResources.scantopay_ref1,
                            DetailText = new List<TextItem> { new TextItem { Text = TransactionEntity.Ref1 } },
                        }
                    }
                });

            if (!string.IsNullOrEmpty(TransactionEntity.Ref2))
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = null,
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = TransferResources.scantopay_ref2,
                            DetailText = new List<TextItem> { new TextItem { Text = TransactionEntity.Ref2 } },
                        }
                    }
                });

            if (!TransactionEntity.OrderDescription.IsNullOrEmpty())
            {
                ResultItems.Add(new ResultRowItem
                {
                    ImagePath = null,
                    Details = new List<ResultDetailItem> {
                        new ResultDetailItem
                        {
                            Header = TransferResources.marketplace_PreTransfer_header,
                            DetailText = new List<TextItem> { new TextItem { Text = TransactionEntity.OrderDescription } },
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Shared state and entry points for summary screens. A subclass fills the properties and
    /// builds rows from them.
    /// </summary>
    public abstract class TransferSummaryDataSource
    {
        public TransactionEntity TransactionEntity { get; set; }
        public string Amount { get; set; }
        public string Currency { get; set; }
        public AccountEntity FromAccount { get; set; }
        public AccountEntity ToAccount { get; set; }
        public string Fee { get; set; }
        public Color FeetextColor { get; set; }
        public string BillerNameTagEN { get; set; }

        /// <summary>
        /// The base returns a null Task rather than a completed one, so awaiting this on a subclass
        /// that does not override it throws NullReferenceException.
        /// </summary>
        public virtual Task<List<AccountEntity>> LoadAccounts(int? groupmanagetype, int? groupmanagetypeaccount = null) => null;
        public virtual void ReloadDataSource(TransactionEntity transactionEntity) { }
        /// <summary>
        /// The default of false applies only when the call is made through this base type. The
        /// override above declares no default, so calls through the concrete type must pass the
        /// argument.
        /// </summary>
        public abstract List<ResultRowItem> GetResultRowItems(bool isMaskData = false);

    }


}
