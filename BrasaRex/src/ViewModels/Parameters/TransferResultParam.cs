/*
 * Builds the success screen and the receipt for a finished transaction from its TransactionEntity,
 * and optionally a BillerEntity. Constructor helpers pick the header, date and button texts by
 * TransactionType. PrepareItems then fills two row lists in a fixed order: ResultItems through
 * AddItem and ReceiptItems through AddItemMask. Most sections add the same title and value to both
 * lists. For TransferFacebookPay some ReceiptItems rows are instead gathered into one grouped row,
 * and a QR row is added to ResultItems only. DoneExecute is the exit path and leaves either for
 * the marketplace order page or for a fresh main page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System.Linq;
using SAL = BrasaRex.SAL;
using BrasaRex.Views.MarketPlace;
using BrasaRex.ViewModels.DataSource;

namespace BrasaRex.ViewModels.Parameters
{
    /// <summary>
    /// Most settable text properties are filled by the private helpers below rather than by
    /// callers. HeaderText and ReceiptHeaderText always receive the same value, and so do the two
    /// date texts; they are kept apart so the screen and the receipt can be bound separately.
    /// </summary>
    public class TransferResultParam : BaseTransferParam
    {
        public String HeaderText { get; set; }
        public String ReceiptHeaderText { get; set; }
        public String TransactionDateText { get; set; }
        public String ReceiptTransactionDateText { get; set; }
        public String FromAccTitle { get; set; }
        public String ToAccTitle { get; set; }
        /// <summary>
        /// Has a value only after ToAccountName runs as part of PrepareItems. Until then it keeps
        /// its false default, whichever constructor is used.
        /// </summary>
        public Boolean IsPrompPay { get; private set; } = false;

        public String AmountTitle { get; set; }

        public String DoneButtonTitle { get; set; }

        /// <summary>
        /// Set only by the data-source constructor. After the TransactionEntity-only constructor it
        /// stays null, and Init, which reads it, is never run on that path.
        /// </summary>
        public TransferSummaryDataSource DataSource { get; }

        public BillerEntity Biller { get; private set; }

        /// <summary>
        /// The receipt-layout list, filled only by AddItemMask. Nothing in this class clears it, so
        /// each PrepareItems call appends a further full set of rows.
        /// </summary>
        public List<ResultRowItem> ReceiptItems { get; } = new List<ResultRowItem>();

        /// <summary>
        /// Header and TransactionDate are run here so their texts exist before PrepareItems is
        /// called. PrepareItems runs both again, which gives the same values for an unchanged
        /// entity. Init comes last and reads DataSource, so DataSource must be assigned before it.
        /// </summary>
        public TransferResultParam(TransferSummaryDataSource dataSource, BillerEntity biller = null) : base(dataSource.TransactionEntity)
        {
            Biller = biller;
            DataSource = dataSource;
            Header();
            TransactionDate();
            Init();
        }

        /// <summary>
        /// NextButtonTitle is set for every type. DoneButtonTitle is set only for the mobile
        /// top-up, MKP and CovidInsurance cases, and every other type leaves it null.
        /// </summary>
        void Init()
        {
            AmountTitle = TransferResources.result_label_amount;
            NextButtonTitle = TransferResources.marketplace_PreTransfer_Button_payment;
            switch (DataSource.TransactionEntity.TransactionType)
            {
                case TransactionType.MobileTopup:
                case TransactionType.MobileTopupPackage:
                    DoneButtonTitle = TransferResources.result_button_done;
                    break;
                case TransactionType.MKP:
                    // Partner M008 gets the same done text as QUAVARIA bill payment and goes to the
                    // overview page in DoneExecute. Other marketplace partners are offered the
                    // order detail page.
                    if (!String.IsNullOrEmpty(DataSource.TransactionEntity.PartnerId) && DataSource.TransactionEntity.PartnerId.Equals("M008", StringComparison.OrdinalIgnoreCase))
                    {
                        DoneButtonTitle = TransferResources.result_payment_quavaria_successful;
                    }
                    else
                    {
                        DoneButtonTitle = TransferResources.marketplace_PreTransfer_Button_view_order_detail;
                    }
                    break;
                case TransactionType.CovidInsurance:
                    DoneButtonTitle = TransferResources.result_payment_quavaria_successful;
                    break;
            }
        }
        /// <summary>
        /// This lighter constructor sets only the biller. Header, date and button texts remain null
        /// until PrepareItems runs, and DataSource stays null.
        /// </summary>
        public TransferResultParam(TransactionEntity transactionEntity, BillerEntity biller = null) : base(transactionEntity)
        {
            Biller = biller;
        }

        /// <summary>
        /// Adds one screen row to the base ResultItems list. The row holds a single detail entry
        /// whose text is detailText and whose sub-lines are subDetailText. The params array is
        /// copied into a new list, so passing no extra strings gives an empty list and no
        /// sub-lines.
        /// </summary>
        void AddItem(String title, String detailText, String QCRimageValue = null, params String[] subDetailText)
        {
            ResultItems.Add(new ResultRowItem()
            {
                Title = title,
                QRCimagevalue = QCRimageValue,
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem(){ DetailText= new List<TextItem>{ new TextItem{ Text = detailText }}, Details = new List<String>(subDetailText) }
                }
            });
        }
        /// <summary>
        /// Adds one receipt row. Data holds the main value and AryDetail holds the sub-lines.
        /// AryTitle and AryData give a grouped two-column block, and AryDetailHeader gives labels
        /// for the sub-lines. The booleans turn on the row arrow, the bottom divider and the larger
        /// data font. The same Details structure as in AddItem is also filled.
        /// </summary>
        void AddItemMask(String title, String detailText, String QCRimageValue = null, String txtQRCDesc = null, ImageSource imageSource = null, String[] AryTitle = null, String[] AryData = null, String[] AryDetailHeader = null,
            Boolean IsAddArrow = false, Boolean IsAddBottomLine = true, Boolean IsIncreaseSize = false, params String[] subDetailText)
        {
            ReceiptItems.Add(new ResultRowItem()
            {
                ImageSource = imageSource,
                Title = title,
                Data = detailText,
                AryTitle = AryTitle,
                AryData = AryData,
                AryDetailHeader = AryDetailHeader,
                AryDetail = subDetailText,
                QRCimagevalue = QCRimageValue,
                txtQRCDesc = txtQRCDesc,
                AddRowArrow = IsAddArrow,
                IsAddBottomLine = IsAddBottomLine,
                IsIncreaseDatFontSize = IsIncreaseSize,
                Details = new List<ResultDetailItem>()
                {
                    new ResultDetailItem(){ DetailText= new List<TextItem>{ new TextItem{ Text = detailText }}, Details = new List<String>(subDetailText)}
                },
            });
        }

        /// <summary>
        /// Picks one success header per type, checking the branches in order. Any type not listed,
        /// including plain transfers and loan payments, falls through to the generic
        /// transfer-success text.
        /// </summary>
        void Header()
        {
            if (TransactionEntity.TransactionType == TransactionType.BillPayment)
            {
                HeaderText = TransferResources.result_payment_successful;
                ReceiptHeaderText = TransferResources.result_payment_successful;
            }
            else if (TransactionEntity.TransactionType == TransactionType.MobileTopup || TransactionEntity.TransactionType == TransactionType.MobileTopupPackage || TransactionEntity.TransactionType == TransactionType.TopupeWallet)
            {
                HeaderText = TransferResources.result_topup_successful;
                ReceiptHeaderText = TransferResources.result_topup_successful;
            }
            else if (TransactionEntity.TransactionType == TransactionType.BillPaymentQUAVARIA)
            {
                HeaderText = TransferResources.result_payment_quavaria_successful;
                ReceiptHeaderText = TransferResources.result_payment_quavaria_successful;
            }
            else if (TransactionEntity.TransactionType == TransactionType.ApplyAutoDebit)
            {
                HeaderText = ApplyResources.apply_autopay_result_title;
                ReceiptHeaderText = ApplyResources.apply_autopay_result_title;
            }
            else if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                // The withdrawal label is inserted into the Successful pattern through
                // String.Format, so that pattern needs a {0} placeholder.
                HeaderText = String.Format(StringResources.Successful, TransferResources.transfer_cash_withdrawal_detail_account);
                ReceiptHeaderText = String.Format(StringResources.Successful, TransferResources.transfer_cash_withdrawal_detail_account);
            }
            else if (TransactionEntity.TransactionType == TransactionType.ScanToEWallet || TransactionEntity.TransactionType == TransactionType.ScanToTransfer)
            {
                HeaderText = TransferResources.transfer_scantopay_result;
                ReceiptHeaderText = TransferResources.transfer_scantopay_result;
            }
            else if (TransactionEntity.TransactionType == TransactionType.ScanToPay)
            {
                HeaderText = TransferResources.scantopay_tag30_Success;
                ReceiptHeaderText = TransferResources.scantopay_tag30_Success;
            }
            else if (TransactionEntity.TransactionType == TransactionType.MKP || TransactionEntity.TransactionType == TransactionType.CovidInsurance)
            {
                HeaderText = TransferResources.marketplace_result_payment_successful;
                ReceiptHeaderText = TransferResources.marketplace_result_payment_successful;
            }
            else if (TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                HeaderText = TransferResources.result_payment_quavaria_successful;
                ReceiptHeaderText = TransferResources.result_payment_quavaria_successful;
            }
            else
            {
                HeaderText = TransferResources.result_transfer_successful;
                ReceiptHeaderText = TransferResources.result_transfer_successful;
            }
        }

        /// <summary>
        /// When TranDateTime is null both date texts are left untouched. With the data-source
        /// constructor that means null, or whatever an earlier call had set.
        /// </summary>
        void TransactionDate()
        {
            if (TransactionEntity.TranDateTime != null)
            {
                TransactionDateText = TransactionEntity.TranDateTime.Value.ToDateTimeStringFormat();
                ReceiptTransactionDateText = TransactionEntity.TranDateTime.Value.ToDateTimeStringFormat();
            }

        }

        /// <summary>
        /// MKP results with partner M008 go back to the overview like every other type. Other MKP
        /// results open the marketplace order page in place of this one.
        /// </summary>
        public async void DoneExecute()
        {
            if (TransactionEntity.TransactionType == TransactionType.MKP)
            {
                if (TransactionEntity.PartnerId == ("M008"))
                {
                    GoToOverviewPage();
                }
                else
                {
                    var mkPViewAllPage = new MKPViewAllPage(TransactionEntity);
                    // The current page is captured before the push. After PushAsync the result
                    // page is removed, so pressing back on the order page skips over it.
                    var currentPage = NavigationUtils.GetCurrentPage();
                    await Application.Current.MainPage.Navigation.PushAsync(mkPViewAllPage);
                    Application.Current.MainPage.Navigation.RemovePage(currentPage);
                }
            }
            else
            {
                GoToOverviewPage();
            }
        }

        /// <summary>
        /// A waiting indicator is shown on the current page first. The stack change is then queued
        /// on the UI thread, where the current page is swapped for a newly created main page.
        /// </summary>
        void GoToOverviewPage()
        {
            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetCurrentPage());

            Device.BeginInvokeOnMainThread(async () =>
            {
                await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), NavigationUtils.CreateMainPage());
            });

        }

        /// <summary>
        /// Builds the "from" row. The name comes from the Thai or English field depending on
        /// whether the app language is "th". For the apply and credit-bureau types the customer's
        /// own full name is used instead.
        /// </summary>
        void FromAccountName()
        {
            var name = SAL.PrinoMex.Current.Language == "th" ? TransactionEntity.FrAccNameTH : TransactionEntity.FrAccNameEN;
            if (TransactionEntity.TransactionType == TransactionType.ApplyAutoDebit ||
                TransactionEntity.TransactionType == TransactionType.ApplySMSBanking ||
                TransactionEntity.TransactionType == TransactionType.RequestCreditBureau
                )
            {
                name = SAL.PrinoMex.Current.CustomerFullName;
            }
            var account = AccountUtils.GetDisplayAccountNoMask(TransactionEntity.FrAccNo);
            // The default avatar is looked up from the account number with hyphens stripped; for
            // example "123-4-56789-0" becomes "1234567890". A null number is treated as "" so
            // Replace cannot throw.
            ImageSource fromImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
            {
                DisplayAccountNo = (TransactionEntity.FrAccNo ?? "").Replace("-" , ""),
                BankCode = TransactionEntity.FrBankCode
            });
            // FrAccType values 100 to 103 swap in a fixed embedded image, 104 clears the image,
            // and any other value recomputes the default avatar. When FrAccType is null the
            // default set above is kept.
            if (TransactionEntity.FrAccType != null)
            {
                if (TransactionEntity.FrAccType.Value == 100)
                {
                    fromImage = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                }
                else if (TransactionEntity.FrAccType.Value == 101)
                {
                    fromImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                }
                else if (TransactionEntity.FrAccType.Value == 102)
                {
                    fromImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                }
                else if (TransactionEntity.FrAccType.Value == 103)
                {
                    fromImage = ImageSource.FromResource("BrasaRex.Images.Transfer.confirm_ewallet.png");
                }
                else if (TransactionEntity.FrAccType.Value == 104)
                {
                    fromImage = null;
                }
                else
                {
                    fromImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
                    {
                        DisplayAccountNo = (TransactionEntity.FrAccNo ?? "").Replace("-", ""),
                        BankCode = TransactionEntity.FrBankCode
                    });
                }
            }
            // The from row is the only receipt row with the arrow turned on. Its bottom divider is
            // off, so it runs straight into the "to" row.
            AddItem(TransferResources.result_label_from, name, null, account);
            AddItemMask(TransferResources.result_label_from, name, null, null, fromImage, null, null, null, true, false, false, account);
        }

        /// <summary>
        /// Builds the "to" row in the same way as FromAccountName, using the To fields. The account
        /// mask here also takes the transaction type into account. This method also sets
        /// IsPrompPay, for PromptPay types and both scan-to types.
        /// </summary>
        void ToAccountName()
        {
            var name = SAL.PrinoMex.Current.Language == "th" ? TransactionEntity.ToAccNameTH : TransactionEntity.ToAccNameEN;
            var account = AccountUtils.GetDisplayAccountNoMask(TransactionEntity.ToAccNo, TransactionEntity.TransactionType);
            if (AccountUtils.CheckIsPromptpay(TransactionEntity.TransactionType) || TransactionEntity.TransactionType == TransactionType.ScanToEWallet || TransactionEntity.TransactionType == TransactionType.ScanToTransfer)
            {
                IsPrompPay = true;
            }
            else
            {
                IsPrompPay = false;
            }
            // The label depends on the enum name. A type whose name starts with "Transfer", such
            // as TransferFacebookPay, gets the transfer-to label and every other type gets the
            // plain "to" label. LoanWithDraw then overrides this with its own label.
            var labelTo = TransactionEntity.TransactionType.ToString().StartsWith("Transfer", StringComparison.OrdinalIgnoreCase) ? TransferResources.result_label_transfer_to: TransferResources.result_label_to;
            if (TransactionEntity.TransactionType == TransactionType.LoanWithDraw)
            {
                labelTo = TransferResources.transfer_cash_withdrawal_To_detail;
            }
            ImageSource toImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
            {
                DisplayAccountNo = (TransactionEntity.ToAccNo ?? "").Replace("-", ""),
                BankCode = TransactionEntity.ToBankCode
            });
            // Uses the same ToAccType mapping as FromAccountName: values 100 to 103 give fixed
            // images, 104 gives none, and other values give the default avatar.
            if (TransactionEntity.ToAccType != null)
            {
                if (TransactionEntity.ToAccType.Value == 100)
                {
                    toImage = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                }
                else if (TransactionEntity.ToAccType.Value == 101)
                {
                    toImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                }
                else if (TransactionEntity.ToAccType.Value == 102)
                {
                    toImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                }
                else if (TransactionEntity.ToAccType.Value == 103)
                {
                    toImage = ImageSource.FromResource("BrasaRex.Images.Transfer.confirm_ewallet.png");
                }
                else if (TransactionEntity.ToAccType.Value == 104)
                {
                    toImage = null;
                }
                else
                {
                    toImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
                    {
                        DisplayAccountNo = (TransactionEntity.ToAccNo ?? "").Replace("-", ""),
                        BankCode = TransactionEntity.ToBankCode
                    });
                }
            }
            AddItem(labelTo, name, null, account);
            AddItemMask(labelTo, name, null, null, toImage, null, null, null, false, true, false, account);
        }

        /// <summary>
        /// Formats the amount to two decimals followed by " THB". For example, 1234.5 becomes
        /// "1,234.50 THB" under a culture that uses comma grouping. ApplyAutoDebit never shows an
        /// amount, and a null Amount also adds no row, fee included.
        /// </summary>
        void DisplayAmount()
        {
            String amount = null;

            if (TransactionEntity.Amount != null)
            {
                amount = $"{TransactionEntity.Amount:N2}" + " THB";
            }
            if (TransactionEntity.TransactionType == TransactionType.ApplyAutoDebit)
            {
                amount = null;
            }
            // The three lists hold the fee label, the plain fee value and the "+fee" sub-line.
            // Each holds at most one entry, added only when TransferFee is not null.
            var SubDetailAryText = new List<string>();
            var MulDetailAry1Text = new List<string>();
            var MulDetailAry2Text = new List<string>();

            if (TransactionEntity.TransferFee != null)
            {
                SubDetailAryText.Add(TransferResources.confirm_service_fee);
                MulDetailAry1Text.Add($"{TransactionEntity.TransferFee:N2}" + " " + TransferResources.transfer_thb);
                // The {amount} and {currency} tokens in the fee pattern are replaced by plain
                // string replacement. For example, with a fee of 10 the sub-line becomes "+"
                // followed by the pattern with "10.00" and the THB text filled in.
                MulDetailAry2Text.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", $"{TransactionEntity.TransferFee:N2}").Replace("{currency}", TransferResources.transfer_thb));
            }
            if (amount != null)
            {
                AddItem(TransferResources.result_label_amount, amount, null, MulDetailAry2Text.ToArray());
                // The screen row always gets the "+fee" sub-line. On the receipt,
                // TransferFacebookPay instead shows the fee label and the plain fee value as a
                // labelled sub-line and uses the larger data font.
                if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                {
                    AddItemMask(TransferResources.result_label_amount, amount, null, null, null, null, null, null, false, true, false, MulDetailAry2Text.ToArray());
                }
                else
                {
                    AddItemMask(TransferResources.result_label_amount, amount, null, null, null, null, null, SubDetailAryText.ToArray(), false, true, true, MulDetailAry1Text.ToArray());
                }
            }
        }

        /// <summary>
        /// Adds the reference rows. Bill, top-up and auto-debit types use the biller's labels and
        /// the biller's completion fields. ScanToPay and TransferFacebookPay use fixed scan-to-pay
        /// labels together with the entity's Ref1 to Ref3. Other types add nothing.
        /// </summary>
        void ReferenceData()
        {

            if (TransactionEntity.TransactionType == TransactionType.BillPayment ||
                TransactionEntity.TransactionType == TransactionType.BillPaymentQUAVARIA ||
                TransactionEntity.TransactionType == TransactionType.ApplyAutoDebit ||
                TransactionEntity.TransactionType == TransactionType.MobileTopup ||
                TransactionEntity.TransactionType == TransactionType.MobileTopupPackage ||
                TransactionEntity.TransactionType == TransactionType.TopupeWallet)
            {
                String ref1 = null;
                String ref2 = null;
                String ref3 = null;
                var Ref1Data = String.Empty;
                var Ref2Data = String.Empty;
                var Ref3Data = String.Empty;

                var ResComp1Data = String.Empty;
                var ResComp2Data = String.Empty;
                var ResComp3Data = String.Empty;
                var ResComp4Data = String.Empty;
                var ResComp5Data = String.Empty;

                var ResComp1Value = String.Empty;
                var ResComp2Value = String.Empty;
                var ResComp3Value = String.Empty;
                var ResComp4Value = String.Empty;
                var ResComp5Value = String.Empty;

                // All labels come from the biller. With no biller, ref1 to ref3 stay null and the
                // completion labels stay empty, so this branch adds no rows at all.
                if (Biller != null)
                {
                    if (TransactionEntity != null)
                    {
                        Ref1Data = TransactionEntity.Ref1;
                        Ref2Data = TransactionEntity.Ref2;
                        Ref3Data = TransactionEntity.Ref3;
                    }

                    if (SAL.PrinoMex.Current.Language == "th")
                    {
                        ref1 = Biller.Ref1Thai;
                        ref2 = Biller.Ref2Thai;
                        ref3 = Biller.Ref3Thai;
                    }
                    else
                    {
                        ref1 = Biller.Ref1Eng;
                        ref2 = Biller.Ref2Eng;
                        ref3 = Biller.Ref3Eng;
                    }

                    // A completion field is shown only when the biller has both a Thai and an
                    // English label for it. The label language follows the app language, and the
                    // value comes from the matching ResponseComplete field.
                    if (!string.IsNullOrEmpty(Biller.SpFLDCompleteTH1) && !string.IsNullOrEmpty(Biller.SpFLDCompleteEN1))
                    {
                        ResComp1Data = SAL.PrinoMex.Current.Language == "th" ? Biller.SpFLDCompleteTH1 : Biller.SpFLDCompleteEN1;
                        ResComp1Value = TransactionEntity.ResponseComplete1;

                        // For TopupeWallet, a ResponseComplete1 value that contains '|' is split.
                        // One of its first two segments is shown, depending on the language, and a
                        // missing segment gives "". A value without '|' stays as set above. An
                        // empty value is replaced by Ref3 or Ref2, depending on the language.
                        if (TransactionEntity.TransactionType == TransactionType.TopupeWallet){

                            if (!string.IsNullOrEmpty(TransactionEntity.ResponseComplete1))
                            {
                                if (TransactionEntity.ResponseComplete1.Contains("|"))
                                {
                                    string[] words = TransactionEntity.ResponseComplete1.Split('|');
                                    var ResEN = "";
                                    var ResTH = "";
                                    if (words.Length >0)
                                    {
                                        ResTH = words[0];
                                    }

                                    if (words.Length > 1)
                                    {
                                        ResEN = words[1];
                                    }

                                    ResComp1Value = SAL.PrinoMex.Current.Language == "th" ? ResEN : ResTH;
                                }
                            }
                            else 
                            {
                                ResComp1Value = SAL.PrinoMex.Current.Language == "th" ? TransactionEntity.Ref3 : TransactionEntity.Ref2;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(Biller.SpFLDCompleteTH2) && !string.IsNullOrEmpty(Biller.SpFLDCompleteEN2))
                    {
                        ResComp2Data = SAL.PrinoMex.Current.Language == "th" ? Biller.SpFLDCompleteTH2 : Biller.SpFLDCompleteEN2;
                        ResComp2Value = TransactionEntity.ResponseComplete2;
                    }

                    if (!string.IsNullOrEmpty(Biller.SpFLDCompleteTH3) && !string.IsNullOrEmpty(Biller.SpFLDCompleteEN3))
                    {
                        ResComp3Data = SAL.PrinoMex.Current.Language == "th" ? Biller.SpFLDCompleteTH3 : Biller.SpFLDCompleteEN3;
                        ResComp3Value = TransactionEntity.ResponseComplete3;
                    }

                    if (!string.IsNullOrEmpty(Biller.SpFLDCompleteTH4) && !string.IsNullOrEmpty(Biller.SpFLDCompleteEN4))
                    {
                        ResComp4Data = SAL.PrinoMex.Current.Language == "th" ? Biller.SpFLDCompleteTH4 : Biller.SpFLDCompleteEN4;
                        ResComp4Value = TransactionEntity.ResponseComplete4;
                    }

                    if (!string.IsNullOrEmpty(Biller.SpFLDCompleteTH5) && !string.IsNullOrEmpty(Biller.SpFLDCompleteEN5))
                    {
                        ResComp5Data = SAL.PrinoMex.Current.Language == "th" ? Biller.SpFLDCompleteTH5 : Biller.SpFLDCompleteEN5;
                        ResComp5Value = TransactionEntity.ResponseComplete5;
                    }
                }

                var MulDetailAryTitle = new List<string>();
                var MulDetailAry1Text = new List<string>();


                // A reference row appears only when the biller label for the current language is
                // non-empty. The raw value is first passed through GetDisplayRefValue with that
                // reference's selection list.
                if (!String.IsNullOrEmpty(ref1))
                {
                    if (Biller != null)
                    {
                        Ref1Data = AccountUtils.GetDisplayRefValue(Biller.Ref1SelectionList, Ref1Data);
                    }
                    AddItem(ref1, Ref1Data);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ref1, Ref1Data, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAryTitle.Add(ref1);
                        MulDetailAry1Text.Add(Ref1Data);
                    }
                }

                if (!String.IsNullOrEmpty(ref2))
                {
                    if (Biller != null)
                    {
                        Ref2Data = AccountUtils.GetDisplayRefValue(Biller.Ref2SelectionList, Ref2Data);
                    }
                    AddItem(ref2, Ref2Data);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ref2, Ref2Data, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAryTitle.Add(ref2);
                        MulDetailAry1Text.Add(Ref2Data);
                    }
                }

                if (!String.IsNullOrEmpty(ref3))
                {
                    if (Biller != null)
                    {
                        Ref3Data = AccountUtils.GetDisplayRefValue(Biller.Ref3SelectionList, Ref3Data);
                    }
                    AddItem(ref3, Ref3Data);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ref3, Ref3Data, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAryTitle.Add(ref3);
                        MulDetailAry1Text.Add(Ref3Data);
                    }
                }
                // Grouped receipt row: the titles and values collected for TransferFacebookPay are
                // added as one two-column block with an empty title.
                if (MulDetailAryTitle.Count > 0 && MulDetailAry1Text.Count > 0) 
                {
                    AddItemMask("", "", null, null, null, MulDetailAryTitle.ToArray(), MulDetailAry1Text.ToArray(), null, false, true, false, new String[] { });
                }

                var MulDetailAry2Name = new List<string>();
                var MulDetailAry2Text = new List<string>();


                // The completion rows follow the same pattern as the references and keep the order
                // 1 to 5, so receipt rows appear in the biller's field order.
                if (!String.IsNullOrEmpty(ResComp1Data))
                {
                    AddItem(ResComp1Data, ResComp1Value);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ResComp1Data, ResComp1Value, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAry2Name.Add(ResComp1Data);
                        MulDetailAry2Text.Add(ResComp1Value);
                    }
                }

                if (!String.IsNullOrEmpty(ResComp2Data))
                {
                    AddItem(ResComp2Data, ResComp2Value);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ResComp2Data, ResComp2Value, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAry2Name.Add(ResComp2Data);
                        MulDetailAry2Text.Add(ResComp2Value);
                    }
                }

                if (!String.IsNullOrEmpty(ResComp3Data))
                {
                    AddItem(ResComp3Data, ResComp3Value);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ResComp3Data, ResComp3Value, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAry2Name.Add(ResComp3Data);
                        MulDetailAry2Text.Add(ResComp3Value);
                    }
                }

                if (!String.IsNullOrEmpty(ResComp4Data))
                {
                    AddItem(ResComp4Data, ResComp4Value);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ResComp4Data, ResComp4Value, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAry2Name.Add(ResComp4Data);
                        MulDetailAry2Text.Add(ResComp4Value);
                    }
                }
                if (!String.IsNullOrEmpty(ResComp5Data))
                {
                    AddItem(ResComp5Data, ResComp5Value);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(ResComp5Data, ResComp5Value, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAry2Name.Add(ResComp5Data);
                        MulDetailAry2Text.Add(ResComp5Value);
                    }
                }

                if (MulDetailAry2Name.Count > 0 && MulDetailAry2Text.Count > 0)
                {
                    AddItemMask("", "", null, null, null, MulDetailAry2Name.ToArray(), MulDetailAry2Text.ToArray(), null, false, true, false, new String[] { });
                }
            }
            else if (TransactionEntity.TransactionType == TransactionType.ScanToPay || TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                String ref1 = TransactionEntity.Ref1;
                String ref2 = TransactionEntity.Ref2;
                String ref3 = TransactionEntity.Ref3;
                var Ref1Name = TransferResources.scantopay_ref1;
                var Ref2Name = TransferResources.scantopay_ref2;
                var Ref3Name = TransferResources.scantopay_ref3;

                var MulDetailAryTitle = new List<string>();
                var MulDetailAry1Text = new List<string>();

                if (!String.IsNullOrEmpty(ref1))
                {
                    AddItem(Ref1Name, ref1);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(Ref1Name, ref1, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAryTitle.Add(Ref1Name);
                        MulDetailAry1Text.Add(ref1);
                    }
                }

                if (!String.IsNullOrEmpty(ref2))
                {
                    AddItem(Ref2Name, ref2);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(Ref2Name, ref2, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAryTitle.Add(Ref2Name);
                        MulDetailAry1Text.Add(ref2);
                    }
                }
                if (!String.IsNullOrEmpty(ref3))
                {
                    AddItem(Ref3Name, ref3);
                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItemMask(Ref3Name, ref3, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        MulDetailAryTitle.Add(Ref3Name);
                        MulDetailAry1Text.Add(ref3);
                    }
                }
                if (MulDetailAryTitle.Count > 0 && MulDetailAry1Text.Count > 0)
                {
                    AddItemMask("", "", null, null, null, MulDetailAryTitle.ToArray(), MulDetailAry1Text.ToArray(), null, false, true, false, new String[] { });
                }
            }
        }

        /// <summary>
        /// Loan breakdown rows are added only for immediate LoanOwner and LoanOther payments;
        /// scheduled payments are left to ScheduleData. Null amounts are shown as 0.00 THB rather
        /// than left out.
        /// </summary>
        void LoanDetailData()
        {
            if (TransactionEntity.RecurringType == RecurringType.None || TransactionEntity.RecurringType == RecurringType.Now)
            {
                if (TransactionEntity.TransactionType == TransactionType.LoanOwner ||
                   TransactionEntity.TransactionType == TransactionType.LoanOther)
                {
                    var principalPaid = $"{(TransactionEntity.PrinciplePaid ?? 0):N2}" + " THB";
                    var interestPaid = $"{(TransactionEntity.InterestPaid ?? 0):N2}" + " THB";
                    var FeePaid = $"{(TransactionEntity.LTCFee ?? 0):N2}" + " THB";
                    var outPrinciple = $"{(TransactionEntity.OutPrinciple ?? 0):N2}" + " THB";
                    var outInterest = $"{(TransactionEntity.OutInterest ?? 0):N2}" + " THB";
                    var receiptNo = $"{(TransactionEntity.ReceiptNo ?? "" ):N2}";

                    if (TransactionEntity.TransactionType != TransactionType.TransferFacebookPay)
                    {
                        AddItem(TransferResources.result_label_principal_paid, principalPaid);
                        AddItemMask(TransferResources.result_label_principal_paid, principalPaid, null, null, null, null, null, null, false, true, false, new String[] { });

                        AddItem(TransferResources.result_label_interest_paid, interestPaid);
                        AddItemMask(TransferResources.result_label_interest_paid, interestPaid, null, null, null, null, null, null, false, true, false, new String[] { });

                        AddItem(TransferResources.result_label_ltc_fee, FeePaid);
                        AddItemMask(TransferResources.result_label_ltc_fee, FeePaid, null, null, null, null, null, null, false, true, false, new String[] { });

                        AddItem(TransferResources.result_label_outstanding_principal, outPrinciple);
                        AddItemMask(TransferResources.result_label_outstanding_principal, outPrinciple, null, null, null, null, null, null, false, true, false, new String[] { });

                        AddItem(TransferResources.result_label_outstanding_interest, outInterest);
                        AddItemMask(TransferResources.result_label_outstanding_interest, outInterest, null, null, null, null, null, null, false, true, false, new String[] { });

                        AddItem(TransferResources.result_label_receipt_no, receiptNo);
                        AddItemMask(TransferResources.result_label_receipt_no, receiptNo, null, null, null, null, null, null, false, true, false, new String[] { });
                    }
                    else
                    {
                        var MulDetailAryTitle = new List<string>();
                        var MulDetailAry1Text = new List<string>();

                        MulDetailAryTitle.Add(TransferResources.result_label_principal_paid);
                        MulDetailAry1Text.Add(principalPaid);

                        MulDetailAryTitle.Add(TransferResources.result_label_interest_paid);
                        MulDetailAry1Text.Add(interestPaid);

                        MulDetailAryTitle.Add(TransferResources.result_label_ltc_fee);
                        MulDetailAry1Text.Add(FeePaid);

                        MulDetailAryTitle.Add(TransferResources.result_label_outstanding_principal);
                        MulDetailAry1Text.Add(outPrinciple);

                        MulDetailAryTitle.Add(TransferResources.result_label_outstanding_interest);
                        MulDetailAry1Text.Add(outInterest);

                        MulDetailAryTitle.Add(TransferResources.result_label_receipt_no);
                        MulDetailAry1Text.Add(receiptNo);


                        if (MulDetailAryTitle.Count > 0 && MulDetailAry1Text.Count > 0)
                        {
                            AddItemMask("", "", null, null, null, MulDetailAryTitle.ToArray(), MulDetailAry1Text.ToArray(), null, false, true, false, new String[] { });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for scheduled or recurring transactions, so it is the counterpart of the
        /// RecurringType check in LoanDetailData. RecurringType values without a resource text are
        /// shown by their enum name.
        /// </summary>
        void ScheduleData()
        {
            if (TransactionEntity.RecurringType != RecurringType.None && TransactionEntity.RecurringType != RecurringType.Now)
            {
                String typeText;

                if (TransactionEntity.RecurringType == RecurringType.OneTimeSchedule)
                {
                    typeText = TransferResources.schedule_recurring_one_time;
                }
                else if (TransactionEntity.RecurringType == RecurringType.Daily)
                {
                    typeText = TransferResources.schedule_recurring_daily;
                }
                else if (TransactionEntity.RecurringType == RecurringType.Weekly)
                {
                    typeText = TransferResources.schedule_recurring_weekly;
                }
                else if (TransactionEntity.RecurringType == RecurringType.Monthly)
                {
                    typeText = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    typeText = TransactionEntity.RecurringType.ToString();
                }

                // StartDate must be set here, and EndDate too for every type except
                // OneTimeSchedule, because .Value on a null throws InvalidOperationException. A
                // one-time schedule shows a single date; the others show "start - end".
                var scheduleText = TransactionEntity.StartDate.Value.ToDateStringFormat();
                if (TransactionEntity.RecurringType != RecurringType.OneTimeSchedule)
                {
                    scheduleText += " - " + TransactionEntity.EndDate.Value.ToDateStringFormat();
                }

                AddItem(TransferResources.result_label_schedule, typeText, null, scheduleText);
                AddItemMask(TransferResources.result_label_schedule, typeText, null, null, null, null, null, null, false, true, false, scheduleText);
            }
        }

        /// <summary>
        /// Always adds the reference-number row and passes the QR value and its caption to the
        /// receipt row. The bottom divider under that row is drawn only when a memo row follows it.
        /// TransferFacebookPay differs only in taking its label from FBPayResources.
        /// </summary>
        void AdditionalData()
        {
            if (TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                AddItem(FBPayResources.result_label_refno, TransactionEntity.RefNo);
                AddItemMask(FBPayResources.result_label_refno, TransactionEntity.RefNo, TransactionEntity.QRCimagevalue, TransferResources.scan_for_verify, null, null, null, null, false, !String.IsNullOrEmpty(TransactionEntity.Memo), false, new String[] { });
            }
            else
            {
                AddItem(TransferResources.result_label_refno, TransactionEntity.RefNo);
                AddItemMask(TransferResources.result_label_refno, TransactionEntity.RefNo, TransactionEntity.QRCimagevalue, TransferResources.scan_for_verify, null, null, null, null, false, !String.IsNullOrEmpty(TransactionEntity.Memo), false, new String[] { });
            }
            if (!String.IsNullOrEmpty(TransactionEntity.Memo))
            {
                AddItem(TransferResources.result_label_note, TransactionEntity.Memo);
                AddItemMask(TransferResources.result_label_note, TransactionEntity.Memo, null, null, null, null, null, null, false, false, false, new String[] { });
            }
            // For TransferFacebookPay with a QR value, an extra row holding only the QR is added
            // to ResultItems; ReceiptItems gets no such row.
            if (!String.IsNullOrEmpty(TransactionEntity.QRCimagevalue) && TransactionEntity.TransactionType == TransactionType.TransferFacebookPay)
            {
                AddItem("", "", TransactionEntity.QRCimagevalue, new String[] { });
            }

        }
        void ShowHideActionButton()
        {
            if (TransactionEntity.TransactionType != TransactionType.TransferOwner &&
                TransactionEntity.TransactionType != TransactionType.LoanOwner)
            {
                if (TransactionEntity.TransactionType == TransactionType.BillPayment ||
                    TransactionEntity.TransactionType == TransactionType.BillPaymentQUAVARIA ||
                    TransactionEntity.TransactionType == TransactionType.MobileTopup ||
                    TransactionEntity.TransactionType == TransactionType.MobileTopupPackage)
                {
                    if (Biller != null && !string.IsNullOrEmpty(Biller.BillerCateE))
                    {
                        if (!string.IsNullOrEmpty(Biller.BillerID))
                        {
                        }
                    }
                }
            }

            if (TransactionEntity.TransactionType != TransactionType.ApplyAutoDebit)
            {
                if (TransactionEntity.TransactionType == TransactionType.TopupeWallet)
                {

                }
            }
        }
        /// <summary>
        /// The call order sets the row order on both lists: from, to, references, amount, loan
        /// details, schedule, then reference number and memo. Header and TransactionDate run again
        /// so that an instance built with the entity-only constructor also gets its texts. Init
        /// does not run here.
        /// </summary>
        protected override void PrepareItems()
        {
            Header();
            TransactionDate();
            FromAccountName();
            ToAccountName();
            ReferenceData();
            DisplayAmount();
            LoanDetailData();
            ScheduleData();
            AdditionalData();
            ShowHideActionButton();
        }
    }
}
