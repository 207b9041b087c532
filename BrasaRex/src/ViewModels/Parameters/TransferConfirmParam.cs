/*
 * Builds the rows of a transfer confirmation screen from one transaction. The first constructor
 * derives the source and destination accounts from the transaction's own fields. The second takes
 * both accounts from the caller. PrepareItems appends rows to ResultItems in screen order, and
 * ReloadDataItems clears the list before running it again. Facebook Pay transactions get
 * reference, amount, reference-number, date and note rows. All other types also get from, to and
 * schedule rows.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Parameters
{
    public class TransferConfirmParam : BaseTransferParam
    {
        /// <summary>
        /// เงินโอน
        /// </summary>
        public string Amount { get; set; }

        /// <summary>
        /// หน่วยเงิน THB
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Set by the constructors. DisplayToAccountName replaces ToAccount with an empty account
        /// for MobileAtATM.
        /// </summary>
        public AccountEntity FromAccount { get; private set; }

        public AccountEntity ToAccount { get; private set; }

        /// <summary>
        /// เงื่อนไข กรณี TransferType ไม่เป็น TransferOwner
        /// </summary>
        public TransferConfirmParam(TransactionEntity transactionEntity) : base(transactionEntity)
        {
            // The account name follows the app language: "en" picks the English name and any other
            // language the Thai one. Only the source account gets an available balance here.
            AccountEntity accFr = new AccountEntity();
            accFr.AccNo = transactionEntity.FrAccNo;
            accFr.AccName = PrinoMex.Current.Language == "en" ? transactionEntity.FrAccNameEN : transactionEntity.FrAccNameTH;
            accFr.AvailBal = transactionEntity.FrAvailBal;

            AccountEntity accTo = new AccountEntity();
            accTo.AccNo = transactionEntity.ToAccNo;
            accTo.AccName = PrinoMex.Current.Language == "en" ? transactionEntity.ToAccNameEN : transactionEntity.ToAccNameTH;
            // The destination image comes from the current Facebook Pay entity, whatever the
            // transaction type.
            accTo.ImagePath = PrinoMex.Current.TransFacebookPayEntity.ShopImageUrl;

            this.FromAccount = accFr;
            this.ToAccount = accTo;
        }

        /// <summary>
        /// เงื่อนไข กรณี TransferType เป็น TransferOwner
        /// </summary>
        public TransferConfirmParam(TransactionEntity transactionEntity, AccountEntity fromAcc, AccountEntity toAcc) : base(transactionEntity)
        {
            // The caller's accounts are stored as given; nothing is copied from the transaction.
            this.FromAccount = fromAcc;
            this.ToAccount = toAcc;
        }

        /// <summary>
        /// Adds reference rows only for Facebook Pay transactions. It adds one row for each
        /// non-empty Ref1, Ref2 and Ref3, in that order, each with its localized label.
        /// </summary>
        void DisplayReference()
        {
            if (this.TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                string referenceTitle = null;
                string referenceTitle2 = null;
                string referenceTitle3 = null;
                string reference = null;
                string reference2 = null;
                string reference3 = null;

                reference = TransactionEntity.Ref1;
                reference2 = TransactionEntity.Ref2;
                reference3 = TransactionEntity.Ref3;

                referenceTitle = TransferResources.scantopay_ref1;
                referenceTitle2 = TransferResources.scantopay_ref2;
                referenceTitle3 = TransferResources.scantopay_ref3;

                if (!string.IsNullOrEmpty(reference))
                {
                    // Only this first reference row has an icon. The Ref2 and Ref3 rows use an
                    // empty image path, so when Ref1 is empty the first row shown has no icon.
                    this.ResultItems.Add(new ResultRowItem()
                    {
                        ImagePath = "BrasaRex.Images.Common.transfer_confref.png",
                        Details = new List<ResultDetailItem>() {
                            new ResultDetailItem()
                            {
                                Header = referenceTitle,
                                DetailText = new List<TextItem>()
                                {
                                    new TextItem()
                                    {
                                        Text = reference
                                    }
                                }
                            }
                        }
                    });
                }
                if (!string.IsNullOrEmpty(reference2))
                {
                    this.ResultItems.Add(new ResultRowItem()
                    {
                        ImagePath = "",
                        Details = new List<ResultDetailItem>() {
                            new ResultDetailItem()
                            {
                                Header = referenceTitle2,
                                DetailText = new List<TextItem>()
                                {
                                    new TextItem()
                                    {
                                        Text = reference2
                                    }
                                }
                            }
                        }
                    });
                }
                if (!string.IsNullOrEmpty(reference3))
                {
                    this.ResultItems.Add(new ResultRowItem()
                    {
                        ImagePath = "",
                        Details = new List<ResultDetailItem>() {
                            new ResultDetailItem()
                            {
                                Header = referenceTitle3,
                                DetailText = new List<TextItem>()
                                {
                                    new TextItem()
                                    {
                                        Text = reference3
                                    }
                                }
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Always adds two rows. The first is the reference number, using the Facebook Pay label
        /// for that type. The second is the transaction date, or "-" when TranDateTime has no
        /// value.
        /// </summary>
        void DisplayAdditionalData()
        {
            var refTitle = TransferResources.confirm_label_refno;
            if (TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                refTitle = FBPayResources.result_label_refno;
            }

            this.ResultItems.Add(new ResultRowItem()
            {
                ImagePath = "BrasaRex.Images.Common.transfer_confrefno.png",
                Details = new List<ResultDetailItem>() {
                    new ResultDetailItem()
                    {
                        Header = refTitle,
                        DetailText = new List<TextItem>()
                        {
                            new TextItem()
                            {
                                Text = TransactionEntity.RefNo
                            }
                        }
                    }
                }
            });
            var dateString = this.TransactionEntity.TranDateTime != null ? TransactionEntity.TranDateTime.Value.ToDateTimeStringFormat() : "-";
            this.ResultItems.Add(new ResultRowItem()
            {
                ImagePath = "BrasaRex.Images.Common.transfer_confdate.png",
                Details = new List<ResultDetailItem>() {
                    new ResultDetailItem()
                    {
                        Header = TransferResources.confirm_label_transaction_date,
                        DetailText = new List<TextItem>()
                        {
                            new TextItem()
                            {
                                Text = dateString
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Adds a note row only when Memo has text.
        /// </summary>
        void DisplayNoteData()
        {
            if (!string.IsNullOrEmpty(TransactionEntity.Memo))
            {
                this.ResultItems.Add(new ResultRowItem()
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_ConfNote.png",
                    Details = new List<ResultDetailItem>() {
                        new ResultDetailItem()
                        {
                            Header = TransferResources.confirm_label_note,
                            DetailText = new List<TextItem>()
                            {
                                new TextItem()
                                {
                                    Text = TransactionEntity.Memo
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Builds the schedule text from RecurringType and adds a row only when that text is not
        /// null.
        /// </summary>
        void DisplaySchedule()
        {
            string scheduleString;

            // None and Now leave the text null, so no schedule row is added.
            if (TransactionEntity.RecurringType == RecurringType.None || TransactionEntity.RecurringType == RecurringType.Now)
            {
                scheduleString = null;
            }
            else if (TransactionEntity.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduleString = TransferResources.schedule_recurring_one_time;
                if (TransactionEntity.StartDate != null)
                {
                    scheduleString += ", " + TransactionEntity.StartDate.Value.ToDateStringFormat();
                }
            }
            else
            {
                if (TransactionEntity.RecurringType == RecurringType.Daily)
                {
                    scheduleString = TransferResources.schedule_recurring_daily;
                }
                else if (TransactionEntity.RecurringType == RecurringType.Weekly)
                {
                    scheduleString = TransferResources.schedule_recurring_weekly;
                }
                else if (TransactionEntity.RecurringType == RecurringType.Monthly)
                {
                    scheduleString = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    // Any recurring value without its own label is shown by its enum name.
                    scheduleString = TransactionEntity.RecurringType.ToString();
                }
                // The end date is appended only inside the start-date check, so an end date
                // without a start date is not shown. For example, Daily with both dates gives the
                // daily label, a comma and the start date, then " - " and the end date.
                if (TransactionEntity.StartDate != null)
                {
                    scheduleString += ", " + TransactionEntity.StartDate.Value.ToDateStringFormat();
                    if (TransactionEntity.EndDate != null)
                    {
                        scheduleString += " - " + TransactionEntity.EndDate.Value.ToDateStringFormat();
                    }
                }
            }

            if (scheduleString != null)
            {
                this.ResultItems.Add(new ResultRowItem()
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_ConfSchedule.png",
                    Details = new List<ResultDetailItem>() {
                        new ResultDetailItem()
                        {
                            Header = TransferResources.confirm_label_schedule,
                            DetailText = new List<TextItem>()
                            {
                                new TextItem()
                                {
                                    Text = scheduleString
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Formats the amount with two decimals plus " THB"; for example, 1234.5 gives "1,234.50
        /// THB" under a culture that groups digits with commas. A fee, when present, becomes a
        /// sub-line that starts with "+". That sub-line is the fee pattern with {amount} filled by
        /// the fee to two decimals and {currency} filled by the localized THB text.
        /// </summary>
        void DisplayAmount()
        {
            var amountString = String.Format("{0:N2}", TransactionEntity.Amount) + " THB";
            List<string> subDetail = new List<string>();
            if (TransactionEntity.TransferFee != null)
            {
                subDetail.Add("+" + TransferResources.confirm_service_fee_pattern
                                    .Replace("{amount}", String.Format("{0:N2}", TransactionEntity.TransferFee))
                                    .Replace("{currency}", TransferResources.transfer_thb)
                );
            }
            var amountTitle = TransferResources.confirm_label_amount;
            // Loan withdrawals get a different title. Facebook Pay blanks both the title and the
            // amount, but the icon and any fee sub-line stay.
            if (this.TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                amountTitle = TransferResources.transfer_cash_withdrawal_header_amount;
            }
            else if (TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                amountTitle = "";
                amountString = "";
            }

            this.ResultItems.Add(new ResultRowItem()
            {
                ImagePath = "BrasaRex.Images.Common.transfer_confamount.png",
                Details = new List<ResultDetailItem>() {
                    new ResultDetailItem()
                    {
                        Header = amountTitle,
                        DetailText = new List<TextItem>()
                        {
                            new TextItem()
                            {
                                Text = amountString
                            }
                        },
                        Details = subDetail
                    }
                }
            });
        }

        /// <summary>
        /// Picks the destination's icon, name and detail line by transaction type, then adds one
        /// row.
        /// </summary>
        void DisplayToAccountName()
        {
            // Defaults: "th" gives the Thai name and any other language the English one. The
            // detail is the formatted account number, with the second argument true when ToAccNo
            // has 15 characters.
            string toName = PrinoMex.Current.Language == "th" ? TransactionEntity.ToAccNameTH : TransactionEntity.ToAccNameEN;
            string toDetail = AccountUtils.GetDisplayAccountNo(TransactionEntity.ToAccNo, TransactionEntity.ToAccNo.GetValueOrDefault("").Length == 15);
            ImageSource imageToIcon = null;

            if (TransactionEntity.TransactionType == TransactionType.TransferOwner)
            {
                imageToIcon = AccountUtils.GetCircleAccountImage(ToAccount);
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
                // When the destination has a contact image name and CheckCitiezenID does not flag
                // its number, this copies the contact's image path and name onto the transaction
                // itself. Later users of the same TransactionEntity therefore see them, and a
                // reload copies them again.
                if (!ToAccount.FileNameContact.IsNullOrEmpty() && !AccountUtils.CheckCitiezenID(ToAccount.AccNo))
                {
                    TransactionEntity.PathimgProptPay = ToAccount.FileNameContact;
                    TransactionEntity.NameContact = ToAccount.NameContact;

                    imageToIcon = AccountUtils.GetImagePromptPay(ToAccount, false, false);
                }
                else
                {
                    imageToIcon = AccountUtils.GetImagePromptPay(ToAccount, true, false);
                }

                // These types show the Thai name whatever the language, and the account number
                // unformatted.
                toName = TransactionEntity.ToAccNameTH;
                toDetail = TransactionEntity.ToAccNo;
            }
            else if (TransactionEntity.TransactionType == TransactionType.MobileAtATM)
            {
                // MobileAtATM replaces ToAccount with an empty account, then shows a fixed image
                // and label with an empty detail line.
                ToAccount = new AccountEntity();
                imageToIcon = ImageSource.FromResource("BrasaRex.Images.Transfer.confirmmobileatatm.png");
                toName = TransferResources.mobileatatm_toaccno;
                toDetail = "";
            }
            else
            {
                imageToIcon = AccountUtils.GetCircleAccountImage(ToAccount);
            }

            // Runs after the per-type choice and overrides it for 15-character numbers starting
            // with "025"; a null ToAccNo is left as chosen above.
            if (TransactionEntity.ToAccNo != null && TransactionEntity.ToAccNo.StartsWith("025") && TransactionEntity.ToAccNo.Length == 15)
            {
                toDetail = AccountUtils.GetDisplayAccountNo(TransactionEntity.ToAccNo, false);
            }

            // Enum names that start with "Transfer" get the transfer-to label; the check is
            // ordinal and case-sensitive. For example, TransferOwner gets it, while ScanToTransfer
            // and MobileAtATM get the plain "to" label. LoanWithDraw then overrides either label.
            var toTitle = TransactionEntity.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ? TransferResources.confirm_label_transfer_to : TransferResources.confirm_label_to;
            if (this.TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                toTitle = TransferResources.transfer_cash_withdrawal_To_detail;
            }

            this.ResultItems.Add(new ResultRowItem()
            {
                ImageSource = imageToIcon,
                Details = new List<ResultDetailItem>() {
                    new ResultDetailItem()
                    {
                        Header = toTitle,
                        DetailText = new List<TextItem>()
                        {
                            new TextItem()
                            {
                                Text = toName
                            }
                        },
                        Details = new List<string>() {
                            toDetail
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Adds the source row: the name by language, with the formatted FrAccNo as its detail
        /// line.
        /// </summary>
        void DisplayFromAccountName()
        {
            string fromName = PrinoMex.Current.Language == "th" ? TransactionEntity.FrAccNameTH : TransactionEntity.FrAccNameEN;
            if (this.TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                // For loan withdrawals, the other language's name is passed as the fallback
                // argument. If the result is empty, the account-type text of FromAccount is used
                // instead.
                fromName = PrinoMex.Current.Language == "th" ?
                (TransactionEntity.FrAccNameTH.GetValueOrDefault(TransactionEntity.FrAccNameEN.GetValueOrDefault(""))) :
                (TransactionEntity.FrAccNameEN.GetValueOrDefault(TransactionEntity.FrAccNameTH.GetValueOrDefault("")));
                if (fromName.IsNullOrEmpty())
                {
                    fromName = AccountUtils.GetDisplayAccountType(this.FromAccount);
                }
            }

            var fromTitle = TransferResources.confirm_label_from;
            if (this.TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                fromTitle = TransferResources.transfer_cash_withdrawal_From_detail;
            }

            this.ResultItems.Add(new ResultRowItem()
            {
                ImageSource = AccountUtils.GetCircleAccountImage(this.FromAccount),
                Details = new List<ResultDetailItem>() {
                    new ResultDetailItem()
                    {
                        Header = fromTitle,
                        DetailText = new List<TextItem>()
                        {
                            new TextItem()
                            {
                                Text = fromName
                            }
                        },
                        Details = new List<string>() {
                            AccountUtils.GetDisplayAccountNo(TransactionEntity.FrAccNo)
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Replacing the list rather than appending to it lets the rows be rebuilt without
        /// duplicates.
        /// </summary>
        public void ReloadDataItems()
        {
            this.ResultItems = new List<ResultRowItem>();
            PrepareItems();
        }

        /// <summary>
        /// Rows appear on screen in the order of these calls, so moving a call moves its row. Each
        /// Display method reads the current TransactionEntity and accounts at call time.
        /// </summary>
        protected override void PrepareItems()
        {
            if (this.TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                DisplayReference();
                DisplayAmount();
                DisplayAdditionalData();
                DisplayNoteData();
            }
            else
            {
                DisplayFromAccountName();
                DisplayToAccountName();
                DisplayReference();
                DisplayAmount();
                DisplaySchedule();
                DisplayAdditionalData();
                DisplayNoteData();
            }
        }
    }
}
