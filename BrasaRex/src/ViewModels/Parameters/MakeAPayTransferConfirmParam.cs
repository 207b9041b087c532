/*
 * Builds the ordered rows of a transfer or payment confirmation summary from one
 * TransactionEntity. Either constructor sets up masked display accounts, then the FromAccount and
 * ToAccount entities, then calls PrepareItems. PrepareItems picks a fixed sequence of Display
 * methods by transaction type, and each of them appends zero or more ResultRowItem entries to
 * ResultItems, so the call order in PrepareItems is the on-screen order. Texts are chosen by
 * PrinoMex.Current.Language: the constructors test for "en", while the row builders mostly test
 * for "th". DisplayToAccountName also writes contact details back onto the transaction, and
 * ReloadDataItems rebuilds every row into a fresh list.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Parameters
{
    /// <summary>
    /// Builds the ordered rows of the confirmation summary from the transaction; row order follows
    /// the calls in PrepareItems.
    /// </summary>
    public class MakeAPayTransferConfirmParam : BaseViewParam
    {
        public string Amount { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// FromAccount and ToAccount keep full account numbers, while the display copies hold
        /// masked ones.
        /// </summary>
        public AccountEntity FromAccount { get; private set; }
        public AccountEntity ToAccount { get; private set; }
        /// <summary>
        /// Both display copies have private setters and are filled only by InitDisplayAccount,
        /// which runs first in both constructors.
        /// </summary>
        public AccountEntity displayFromAccount { get; private set; }
        public AccountEntity displayToAccount { get; private set; }
        /// <summary>
        /// The initializer runs before either constructor body, so PrepareItems always appends to
        /// an empty list on first build. ReloadDataItems swaps in a new instance, so anything still
        /// holding the old list reference keeps the old rows.
        /// </summary>
        public List<ResultRowItem> ResultItems { get; protected set; } = new List<ResultRowItem>();

        /// <summary>
        /// Reads PrinoMex.Current.TransMakeAPayEntity.ShopImage twice (here and in
        /// InitDisplayAccount), so that object must be set before this constructor runs or the
        /// member access throws.
        /// </summary>
        public MakeAPayTransferConfirmParam(TransactionEntity transactionEntity)
            : base(transactionEntity)
        {
            // Display accounts are built before the items, but the item builders read
            // TransactionEntity and FromAccount/ToAccount, not the display copies.
            InitDisplayAccount(transactionEntity);

            // The name follows the app language: English only when it is "en", Thai for anything
            // else.
            FromAccount = new AccountEntity()
            {
                AccNo = transactionEntity.FrAccNo,
                AccName = PrinoMex.Current.Language == "en" ? transactionEntity.FrAccNameEN : transactionEntity.FrAccNameTH,
                AvailBal = transactionEntity.FrAvailBal,
            };

            // The to-account gets no balance, and this constructor sets no contact file or contact
            // name; only the three-argument constructor can supply those for the contact-image
            // branch in DisplayToAccountName.
            ToAccount = new AccountEntity()
            {
                AccNo = transactionEntity.ToAccNo,
                AccName = PrinoMex.Current.Language == "en" ? transactionEntity.ToAccNameEN : transactionEntity.ToAccNameTH,
                ImagePath = PrinoMex.Current.TransMakeAPayEntity.ShopImage,
            };

            // Must run after FromAccount and ToAccount are set, since the from/to rows read them.
            PrepareItems();
        }

        /// <summary>
        /// Lets the caller supply ready account entities, such as ones holding contact image data
        /// for the to-account row.
        /// </summary>
        public MakeAPayTransferConfirmParam(TransactionEntity transactionEntity, AccountEntity fromAcc, AccountEntity toAcc)
           : base(transactionEntity)
        {
            // The display copies are still built from the transaction, not from fromAcc and toAcc,
            // so they can differ from the supplied entities.
            InitDisplayAccount(transactionEntity);

            // The entities are stored as given. For P2P and scan transfer types,
            // DisplayToAccountName reads ToAccount members directly, so toAcc must not be null for
            // those types.
            FromAccount = fromAcc;
            ToAccount = toAcc;

            PrepareItems();
        }

        /// <summary>
        /// Both numbers are masked by GetTypeMaskAccountNoHyphen according to the transaction type.
        /// The from copy keeps the available balance, and the to copy takes the shop image,
        /// mirroring the unmasked entities.
        /// </summary>
        private void InitDisplayAccount(TransactionEntity transactionEntity)
        {
            displayFromAccount = new AccountEntity()
            {
                AccNo = AccountUtils.GetTypeMaskAccountNoHyphen(transactionEntity.FrAccNo, transactionEntity.TransactionType),
                AccName = PrinoMex.Current.Language == "en" ? transactionEntity.FrAccNameEN : transactionEntity.FrAccNameTH,
                AvailBal = transactionEntity.FrAvailBal,
            };

            displayToAccount = new AccountEntity()
            {
                AccNo = AccountUtils.GetTypeMaskAccountNoHyphen(transactionEntity.ToAccNo, transactionEntity.TransactionType),
                AccName = PrinoMex.Current.Language == "en" ? transactionEntity.ToAccNameEN : transactionEntity.ToAccNameTH,
                ImagePath = PrinoMex.Current.TransMakeAPayEntity.ShopImage,
            };
        }


        /// <summary>
        /// When it adds rows, they come in this order: ref1, ref2, the online info rows, then the
        /// merchant row.
        /// </summary>
        private void DisplayReference()
        {
            // Reference and biller rows appear only for make-a-pay and push payments; for other
            // types this method adds nothing.
            if (this.TransactionEntity.TransactionType == TransactionType.TransferMakeAPay
                       || this.TransactionEntity.TransactionType == TransactionType.PushPayment)
            {
                var ref1 = this.TransactionEntity.Ref1;
                var ref2 = this.TransactionEntity.Ref2;

                // The row headers come from MakeAPayResources, not from the transaction, so only
                // the values vary per payment.
                var refTitle1 = MakeAPayResources.map_ref1;
                var refTitle2 = MakeAPayResources.map_ref2;

                // Ref1 is skipped only when null or empty, but ref2 also when only whitespace.
                if (!string.IsNullOrEmpty(ref1))
                {
                    // The ref1 row carries the reference icon, while the ref2 row below has an
                    // empty image path.
                    this.ResultItems.Add(new ResultRowItem()
                    {
                        ImagePath = ImageResources.transfer_confref,
                        Details = new List<ResultDetailItem>()
                        {
                            new ResultDetailItem()
                            {
                                Header = refTitle1,
                                DetailText = new List<TextItem>(){ new TextItem(){ Text = ref1 } },
                            },
                        },
                    });
                }

                if (!string.IsNullOrWhiteSpace(ref2))
                {
                    this.ResultItems.Add(new ResultRowItem()
                    {
                        ImagePath = "",
                        Details = new List<ResultDetailItem>()
                        {
                            new ResultDetailItem()
                            {
                                Header = refTitle2,
                                DetailText = new List<TextItem>(){ new TextItem(){ Text = ref2 } },
                            },
                        },
                    });
                }

                // Info
                var isThai = PrinoMex.Current.Language == "th";
                // All five label/value pairs are read for both languages up front. isThai is true
                // only for "th", so any other language, including "en", takes the English label
                // and value.
                var label1th = TransactionEntity.BillerInfoLabelTh1;
                var value1th = TransactionEntity.BillerInfoValueTh1;
                var label1en = TransactionEntity.BillerInfoLabelEn1;
                var value1en = TransactionEntity.BillerInfoValueEn1;
                var label2th = TransactionEntity.BillerInfoLabelTh2;
                var value2th = TransactionEntity.BillerInfoValueTh2;
                var label2en = TransactionEntity.BillerInfoLabelEn2;
                var value2en = TransactionEntity.BillerInfoValueEn2;
                var label3th = TransactionEntity.BillerInfoLabelTh3;
                var value3th = TransactionEntity.BillerInfoValueTh3;
                var label3en = TransactionEntity.BillerInfoLabelEn3;
                var value3en = TransactionEntity.BillerInfoValueEn3;
                var label4th = TransactionEntity.BillerInfoLabelTh4;
                var value4th = TransactionEntity.BillerInfoValueTh4;
                var label4en = TransactionEntity.BillerInfoLabelEn4;
                var value4en = TransactionEntity.BillerInfoValueEn4;
                var label5th = TransactionEntity.BillerInfoLabelTh5;
                var value5th = TransactionEntity.BillerInfoValueTh5;
                var label5en = TransactionEntity.BillerInfoLabelEn5;
                var value5en = TransactionEntity.BillerInfoValueEn5;

                // The first two values are cleared after reading, so those two rows are never
                // added; only info rows 3 to 5 can appear.
                value1th = "";
                value2th = "";
                value1en = "";
                value2en = "";

                // Each info row needs online info and a non-empty value in the chosen language;
                // the label is not checked.
                if (this.TransactionEntity.HaveOnlineInfo)
                {
                    if (!string.IsNullOrEmpty(isThai ? value1th : value1en))
                    {
                        this.ResultItems.Add(new ResultRowItem()
                        {
                            ImagePath = "",
                            Details = new List<ResultDetailItem>()
                                {
                                    new ResultDetailItem()
                                    {
                                        Header = isThai ? label1th : label1en,
                                        DetailText = new List<TextItem>(){ new TextItem(){ Text = isThai ? value1th : value1en } },
                                    },
                                },
                        });
                    }
                }

                // Each info row repeats the HaveOnlineInfo test on its own. Rows are appended in
                // order 1 to 5, and an empty value skips just that row without affecting the
                // others.
                if (this.TransactionEntity.HaveOnlineInfo)
                {
                    if (!string.IsNullOrEmpty(isThai ? value2th : value2en))
                    {
                        this.ResultItems.Add(new ResultRowItem()
                        {
                            ImagePath = "",
                            Details = new List<ResultDetailItem>()
                            {
                                new ResultDetailItem()
                                {
                                    Header = isThai ? label2th : label2en,
                                    DetailText = new List<TextItem>(){ new TextItem(){ Text = isThai ? value2th : value2en } },
                                },
                            },
                        });
                    }
                }

                if (this.TransactionEntity.HaveOnlineInfo)
                {
                    // Example: in a Thai app with HaveOnlineInfo set, value3th "A" and an empty
                    // label3th, a row is still added with an empty header showing "A".
                    if (!string.IsNullOrEmpty(isThai ? value3th : value3en))
                    {
                        this.ResultItems.Add(new ResultRowItem()
                        {
                            ImagePath = "",
                            Details = new List<ResultDetailItem>()
                        {
                                    new ResultDetailItem()
                                    {
                                        Header = isThai ? label3th : label3en,
                                        DetailText = new List<TextItem>(){ new TextItem(){ Text = isThai ? value3th : value3en } },
                                    },
                                },
                        });
                    }
                }

                if (this.TransactionEntity.HaveOnlineInfo)
                {
                    if (!string.IsNullOrEmpty(isThai ? value4th : value4en))
                    {
                        this.ResultItems.Add(new ResultRowItem()
                        {
                            ImagePath = "",
                            Details = new List<ResultDetailItem>()
                            {
                                    new ResultDetailItem()
                                    {
                                        Header = isThai ? label4th : label4en,
                                        DetailText = new List<TextItem>(){ new TextItem(){ Text = isThai ? value4th : value4en } },
                                    },
                                },
                        });
                    }
                }

                if (this.TransactionEntity.HaveOnlineInfo)
                {
                    if (!string.IsNullOrEmpty(isThai ? value5th : value5en))
                    {
                        this.ResultItems.Add(new ResultRowItem()
                        {
                            ImagePath = "",
                            Details = new List<ResultDetailItem>()
                            {
                                    new ResultDetailItem()
                                    {
                                        Header = isThai ? label5th : label5en,
                                        DetailText = new List<TextItem>(){ new TextItem(){ Text = isThai ? value5th : value5en } },
                                    },
                                },
                        });
                    }
                }

                // The merchant row needs the flag plus both a label and a value that are not
                // blank.
                if (TransactionEntity.IsMerchantInfoDisplay && !string.IsNullOrWhiteSpace(TransactionEntity.MerchantInfoLabel(PrinoMex.Current.Language))
                    && !string.IsNullOrWhiteSpace(TransactionEntity.MerchantInfo(PrinoMex.Current.Language)))
                {
                    // Language-dependent label and text both come from TransactionEntity methods
                    // that take the raw language code, and these are called again here after the
                    // blank checks.
                    this.ResultItems.Add(new ResultRowItem()
                    {
                        ImagePath = "",
                        Details = new List<ResultDetailItem>()
                        {
                            new ResultDetailItem()
                            {
                                Header = TransactionEntity.MerchantInfoLabel(PrinoMex.Current.Language),
                                DetailText = new List<TextItem>(){ new TextItem(){ Text = TransactionEntity.MerchantInfo(PrinoMex.Current.Language) } },
                            },
                        },
                    });
                }
            }
        }

        /// <summary>
        /// Called only in the make-a-pay and push payment sequence of PrepareItems, so other
        /// transaction types never show a due date.
        /// </summary>
        private void DisplayDueDate()
        {
            // A missing due date shows as "-" and the row is still added.
            var dueDate = this.TransactionEntity.DueDate.HasValue ? TransactionEntity.DueDate.Value.ToDateTimeStringFormat(true) : "-";
            // This icon is an embedded resource path written inline, unlike the other rows, which
            // take their icons from ImageResources.
            this.ResultItems.Add(new ResultRowItem()
            {
                ImagePath = "BrasaRex.Images.Common.dueDate.png",
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem()
                    {
                        Header = MakeAPayResources.result_label_dueDate,
                        DetailText = new List<TextItem>(){ new TextItem(){ Text = dueDate } },
                    },
                },
            });
        }

        /// <summary>
        /// Always appends exactly two rows, in this order: reference number first, then transaction
        /// date.
        /// </summary>
        private void DisplayAdditionalData()
        {
            var refNoTitle = MakeAPayResources.result_label_refno;
            this.ResultItems.Add(new ResultRowItem()
            {
                ImagePath = ImageResources.transfer_confrefno,
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem()
                    {
                        // RefNo is shown as it stands, with no "-" fallback, unlike the two date
                        // rows.
                        Header = refNoTitle,
                        DetailText = new List<TextItem>(){ new TextItem(){ Text = TransactionEntity.RefNo } },
                    },
                },
            });


            // A missing transaction date also shows "-"; the reference number row is added even
            // when it is empty.
            var date = this.TransactionEntity.TranDateTime.HasValue ? TransactionEntity.TranDateTime.Value.ToDateTimeStringFormat(true) : "-";
            this.ResultItems.Add(new ResultRowItem()
            {
                ImagePath = ImageResources.transfer_confdate,
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem()
                    {
                        Header = MakeAPayResources.result_label_transactionDate,
                        DetailText = new List<TextItem>(){ new TextItem(){ Text = date } },
                    },
                },
            });
        }

        private void DisplayNoteData()
        {
            // Only null or empty memos are skipped, so a memo of spaces still produces a note row.
            if (!string.IsNullOrEmpty(this.TransactionEntity.Memo))
            {
                this.ResultItems.Add(new ResultRowItem()
                {
                    ImagePath = ImageResources.transfer_ConfNote,
                    Details = new List<ResultDetailItem>()
                    {
                        new ResultDetailItem()
                        {
                            Header = TransferResources.confirm_label_note,
                            DetailText = new List<TextItem>(){ new TextItem(){ Text = TransactionEntity.Memo } },
                        },
                    },
                });
            }
        }

        /// <summary>
        /// Builds one schedule line such as "&lt;type text&gt;, &lt;start&gt; - &lt;end&gt;" and
        /// adds it as a single row, or adds nothing.
        /// </summary>
        private void DisplaySchedule()
        {
            string recurringStr = null;

            // Undefined and Now give no schedule row, because the row is added only when the text
            // is not null.
            if (this.TransactionEntity.RecurringType == RecurringType.Undefined || this.TransactionEntity.RecurringType == RecurringType.Now)
            {
                recurringStr = null;
            }
            else if (this.TransactionEntity.RecurringType == RecurringType.OneTimeSchedule)
            {
                // A one-time schedule shows at most "<one-time text>, <start>"; the end date is
                // never appended for this type.
                recurringStr = TransferResources.schedule_recurring_one_time;
                if (TransactionEntity.StartDate.HasValue)
                    recurringStr += ", " + this.TransactionEntity.StartDate.Value.ToDateStringFormat2DisplayOnlyAD();
            }
            else if (this.TransactionEntity.RecurringType == RecurringType.Daily)
            {
                recurringStr = TransferResources.schedule_recurring_daily;
            }
            else if (this.TransactionEntity.RecurringType == RecurringType.Weekly)
            {
                recurringStr = TransferResources.schedule_recurring_weekly;
            }
            else if (this.TransactionEntity.RecurringType == RecurringType.Monthly)
            {
                recurringStr = TransferResources.schedule_recurring_monthly;
            }
            else
            {
                // Unlisted recurring types show their enum name, so a new type still gets a row.
                recurringStr = TransactionEntity.RecurringType.ToString();
            }

            // One-time schedules got their start date above, so they are left out here to avoid
            // adding it twice.
            if (this.TransactionEntity.RecurringType != RecurringType.Undefined
                && this.TransactionEntity.RecurringType != RecurringType.Now
                && this.TransactionEntity.RecurringType != RecurringType.OneTimeSchedule)
            {
                // Example: Weekly with a start date and no end date gives "<weekly text>,
                // <start>"; Weekly with no start date gives just the weekly text, even if an end
                // date exists.
                if (TransactionEntity.StartDate.HasValue)
                {
                    recurringStr += ", " + this.TransactionEntity.StartDate.Value.ToDateStringFormat2DisplayOnlyAD();

                    // An end date is appended only when there is a start date, e.g. "Monthly,
                    // start - end".
                    if (TransactionEntity.EndDate.HasValue)
                        recurringStr += " - " + this.TransactionEntity.EndDate.Value.ToDateStringFormat2DisplayOnlyAD();
                }
            }

            // recurringStr stays null only for Undefined and Now, so every other type, including
            // unlisted ones, gets a row.
            if (recurringStr != null)
            {
                this.ResultItems.Add(new ResultRowItem()
                {
                    ImagePath = ImageResources.transfer_ConfSchedule,
                    Details = new List<ResultDetailItem>()
                    {
                        new ResultDetailItem()
                        {
                            Header = TransferResources.confirm_label_schedule,
                            DetailText = new List<TextItem>(){ new TextItem(){ Text = recurringStr } },
                        },
                    },
                });
            }
        }

        /// <summary>
        /// Adds one amount row whose only detail text is the fee line, so the row appears even when
        /// there is no fee.
        /// </summary>
        private void DisplayAmount()
        {
            // This amount text is built but never placed in a row; only the fee line is shown.
            var amountStr = $"{this.TransactionEntity.Amount:N2} THB";

            var serviceFeeHeader = "";
            // When TransferFee is null, the detail text stays the empty string set above.
            if (this.TransactionEntity.TransferFee.HasValue)
            {
                // The fee fills the resource pattern, e.g. a fee of 25 gives "+" and the pattern
                // with "25.00" and the baht label.
                serviceFeeHeader = "+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", $"{this.TransactionEntity.TransferFee:N2}").Replace("{currency}", TransferResources.transfer_thb);
            }

            var amountTitle = TransferResources.confirm_label_amount;

            // Loan withdrawals use the cash-withdrawal amount header, and every type not matched
            // below keeps the default amount label.
            if (this.TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                amountTitle = TransferResources.transfer_cash_withdrawal_header_amount;
            }
            else if(this.TransactionEntity.TransactionType == TransactionType.TransferMakeAPay || this.TransactionEntity.TransactionType == TransactionType.PushPayment)
            {
                // Make-a-pay and push payments show the amount row without a header.
                amountTitle = "";
            }

            this.ResultItems.Add(new ResultRowItem()
            {
                ImagePath = ImageResources.transfer_confamount,
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem()
                    {
                        Header = amountTitle,
                        DetailText = new List<TextItem>() {
                            new TextItem()
                            {
                                // The fee text uses the SubBody style from the application
                                // resources, so that key must exist when this runs.
                                Text = serviceFeeHeader,
                                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                                Color = TransactionEntity.TransferFee > 0 ? (Color)Application.Current.Resources["StrawberryColor"]: (Color)Application.Current.Resources["BrownishGrayColor"],
                            },

                        },
                    },
                },
            });
        }

        /// <summary>
        /// Chooses the icon, name and account text for the to-account row by transaction type, then
        /// adds the row with the account text as a secondary detail line.
        /// </summary>
        private void DisplayToAccountName()
        {
            var name = PrinoMex.Current.Language == "th" ? TransactionEntity.ToAccNameTH : TransactionEntity.ToAccNameEN;
            // A 15-character to-account number is passed as the special case to the masking
            // helper.
            var account = AccountUtils.GetTypeMaskAccount(TransactionEntity.ToAccNo, TransactionEntity.ToAccNo.GetValueOrDefault("").Length == 15);

            // Every branch below assigns the image, so it is never left null by this method's own
            // logic.
            ImageSource image = null;
            if (TransactionEntity.TransactionType == TransactionType.TransferOwner)
            {
                // Own-account transfers use the round account image of ToAccount, the same as the
                // final else branch.
                image = AccountUtils.GetCircleAccountImage(ToAccount);
            }
            else if (TransactionEntity.TransactionType == TransactionType.TransferP2PMobileOnUs
                || TransactionEntity.TransactionType == TransactionType.TransferP2PCitizenOnUs
                || TransactionEntity.TransactionType == TransactionType.TransferP2PCitizenOffUs
                || TransactionEntity.TransactionType == TransactionType.TransferP2PMobileOffUs
                || TransactionEntity.TransactionType == TransactionType.TransferP2PMobile
                || TransactionEntity.TransactionType == TransactionType.TransferP2PCitizen
                || TransactionEntity.TransactionType == TransactionType.ScanToTransfer
                || TransactionEntity.TransactionType == TransactionType.ScanToEWallet)
            {
                var ImagePath = ToAccount.FileNameContact;
                // The contact image is used only when a file exists and the number is not a
                // citizen ID; its path and name are copied to the transaction for later screens.
                if (!ImagePath.IsNullOrEmpty() && !AccountUtils.CheckCitiezenID(ToAccount.AccNo))
                {
                    // Writes to the shared transaction, so later screens see the contact path and
                    // name; each rebuild through ReloadDataItems writes them again.
                    this.TransactionEntity.PathimgProptPay = ToAccount.FileNameContact;
                    this.TransactionEntity.NameContact = ToAccount.NameContact;

                    image = AccountUtils.GetImagePromptPay(ToAccount, isCircleImage: false);
                }
                else
                {
                    // When there is no contact file, or the number passes the citizen-ID check,
                    // the confirm variant of the prompt-pay image is used instead.
                    image = AccountUtils.GetImagePromptPay(ToAccount, isConfirm: true, isCircleImage: false);
                }
                // Prompt-pay style transfers always show the Thai name and the unmasked number,
                // whatever the app language.
                name = TransactionEntity.ToAccNameTH;
                account = TransactionEntity.ToAccNo;
            }
            else
            {
                // All remaining types, such as loan withdrawals and make-a-pay, fall back to the
                // round account image.
                image = AccountUtils.GetCircleAccountImage(ToAccount);
            }
            // A 15-digit number starting with "025" overrides the earlier account text, including
            // the unmasked prompt-pay one.
            if (TransactionEntity.ToAccNo.StartsWith("025") && TransactionEntity.ToAccNo.Length == 15)
            {
                // Replaces whatever account text the branches above produced with the
                // GetDisplayAccountNo format.
                account = AccountUtils.GetDisplayAccountNo(this.TransactionEntity.ToAccNo);
            }
            // The title depends on the enum name starting with "Transfer", so renaming a type
            // changes its title.
            var transTitle = TransactionEntity.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ? TransferResources.confirm_label_transfer_to : TransferResources.confirm_label_to;

            // Example: TransferOwner starts with "Transfer" and gets the transfer-to label,
            // ScanToTransfer gets the plain to label, and LoanWithDraw is then overridden here to
            // the cash-withdrawal label.
            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                transTitle = TransferResources.transfer_cash_withdrawal_To_detail;
            }

            this.ResultItems.Add(new ResultRowItem()
            {
                ImageSource = image,
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem()
                    {
                        // The name goes in the styled text list and the account number in the
                        // plain Details list, so they render as two lines under one header.
                        Header = transTitle,
                        DetailText = new List<TextItem>() {  new TextItem() { Text = name  } },
                        Details = new List<string>(){ account },
                    },
                },
            });
        }

        /// <summary>
        /// Builds the single from-account row: the name in the app language, a round account image
        /// and the masked from number.
        /// </summary>
        private void DisplayFromAccountName()
        {
            var name = PrinoMex.Current.Language == "th" ? TransactionEntity.FrAccNameTH : TransactionEntity.FrAccNameEN;

            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                // For loan withdrawals the name falls back to the other language, and then to the
                // account type when both are empty.
                name = PrinoMex.Current.Language == "th" ? TransactionEntity.FrAccNameTH.GetValueOrDefault(TransactionEntity.FrAccNameEN.GetValueOrDefault("")) : TransactionEntity.FrAccNameEN.GetValueOrDefault(TransactionEntity.FrAccNameTH.GetValueOrDefault(""));
                if (name.IsNullOrEmpty())
                {
                    // The account-type text comes from FromAccount, so with the three-argument
                    // constructor it reflects the caller's fromAcc, not the transaction.
                    name = AccountUtils.GetDisplayAccountType(this.FromAccount);
                }
            }

            // Every type except loan withdrawal uses the plain from label.
            var accTitle = TransferResources.confirm_label_from;

            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                accTitle = TransferResources.transfer_cash_withdrawal_From_detail;
            }

            this.ResultItems.Add(new ResultRowItem()
            {
                ImageSource = AccountUtils.GetCircleAccountImage(this.FromAccount),
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem()
                    {
                        Header = accTitle,
                        DetailText = new List<TextItem>() { new TextItem() {  Text = name } },
                        Details = new List<string>(){ AccountUtils.GetTypeMaskAccount(TransactionEntity.FrAccNo) },
                    },
                },
            });
        }

        /// <summary>
        /// A new list is needed because items are only ever added; calling PrepareItems again on
        /// the old list would duplicate rows.
        /// </summary>
        public void ReloadDataItems()
        {
            ResultItems = new List<ResultRowItem>();
            // PrepareItems reads the transaction again at call time, so a reload picks up changes
            // made since the last build, such as the contact fields written by
            // DisplayToAccountName.
            PrepareItems();
        }

        /// <summary>
        /// Chooses between two fixed row sequences. Every Display method only appends, so this must
        /// run on an empty ResultItems list.
        /// </summary>
        private void PrepareItems()
        {
            // Make-a-pay and push payments leave out the from/to and schedule rows, because the
            // summary shows accounts elsewhere.
            if (this.TransactionEntity.TransactionType == TransactionType.TransferMakeAPay 
                || TransactionEntity.TransactionType == TransactionType.PushPayment)
            {
                // Order for make-a-pay and push payments: reference and info rows, amount, due
                // date, reference number and date, then the note.
                this.DisplayReference();
                this.DisplayAmount();
                this.DisplayDueDate();
                this.DisplayAdditionalData();
                this.DisplayNoteData();
            }
            else
            {
                // Order for all other types: from, to, reference, amount, schedule, reference
                // number and date, then the note.
                this.DisplayFromAccountName();
                this.DisplayToAccountName();
                // In this branch the type is neither make-a-pay nor push payment, so
                // DisplayReference returns without adding rows.
                this.DisplayReference();
                this.DisplayAmount();
                // The schedule row can appear only in this sequence; make-a-pay and push payments
                // never reach DisplaySchedule.
                this.DisplaySchedule();
                this.DisplayAdditionalData();
                this.DisplayNoteData();
            }
        }
    }
}
