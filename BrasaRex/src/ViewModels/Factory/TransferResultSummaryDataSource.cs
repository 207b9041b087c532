/*
 * Turns one TransactionEntity, and optionally a BillerEntity, into label/value rows for a transfer
 * result screen and its receipt. The constructor fills the inherited FromAccount, ToAccount,
 * Amount and Fee display values. GetResultRowItems then rebuilds two lists: ResultItems, the
 * styled on-screen rows, and ReceiptResultItems, the receipt rows with images, arrows and bottom
 * lines. It picks the private Display… helpers by transaction type and returns the receipt list
 * when isMaskData is true. Every row helper appends to these lists, so they only work after
 * GetResultRowItems has created them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.Constants;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.DataSource;
using Xamarin.Forms;
using System;
using BrasaRex.SAL;
using System.Linq;
using BrasaRex.ViewModels.VirtualAccount;
using BrasaRex.Cache.V3;

/// This class is use for display data in Transfer Result view and Transfer service
namespace BrasaRex.ViewModels.Factory
{
    /// <summary>
    /// Inherits its display properties from TransferSummaryDataSource and overrides only
    /// GetResultRowItems; the other members here are helpers that append rows.
    /// </summary>
    public class TransferResultSummaryDataSource : TransferSummaryDataSource
    {
        /// <summary>
        /// True only when the app language code is exactly "th", captured once in the constructor,
        /// so a later language switch does not change it.
        /// </summary>
        private bool isThLang;
        /// <summary>
        /// Optional biller that supplies per-language reference labels, completion-field labels and
        /// selection lists to DisplayReferenceData; when null, no biller-driven rows are produced.
        /// </summary>
        public BillerEntity Biller { get; }
        /// <summary>
        /// Stays false until DisplayToAccountName runs, which sets it on every call from the
        /// transaction type.
        /// </summary>
        public bool IsPrompPay { get; private set; }

        /// <summary>
        /// Rows for the on-screen result list; replaced with a new empty list at the start of each
        /// GetResultRowItems call.
        /// </summary>
        public List<ResultRowItem> ResultItems { get; private set; }
        /// <summary>
        /// Rows for the receipt layout, filled by AddReceipt and AddItemMask and returned when
        /// GetResultRowItems is called with isMaskData true.
        /// </summary>
        public List<ResultRowItem> ReceiptResultItems { get; private set; }
        /// <summary>
        /// Picks English names only when the language is "en"; any other language, including "th",
        /// takes the Thai names. The Amount fallback and fee colour are the only derived values;
        /// everything else is copied from the entity.
        /// </summary>
        public TransferResultSummaryDataSource(TransactionEntity transactionEntity, BillerEntity biller = null)
        {
            this.isThLang = PrinoMex.Current.Language.Equals("th");
            this.FromAccount = new AccountEntity()
            {
                AccNo = transactionEntity.FrAccNo,
                AccName = "en" == PrinoMex.Current.Language ? transactionEntity.FrAccNameEN : transactionEntity.FrAccNameTH
            };

            this.ToAccount = new AccountEntity()
            {
                AccNo = transactionEntity.ToAccNo,
                AccName = "en" == PrinoMex.Current.Language ? transactionEntity.ToAccNameEN : transactionEntity.ToAccNameTH,
                ImagePath = transactionEntity.SYROREL_LOGO_PATH
            };
            
            // Amount is shown with two decimals under the current culture, e.g. 1234.5 becomes
            // "1,234.50" where commas group digits; a null amount gives "0.00" because
            // Convert.ToDecimal returns zero for null.
            if (transactionEntity.TransactionType == BrasaRex.DTO.TransactionType.MKP)
            {
                this.Amount = string.Format("{0:N2}", Convert.ToDecimal(transactionEntity.Amount));
            }
            else
            {
                this.Amount = string.Format("{0:N2}", Convert.ToDecimal(transactionEntity.Amount));
            }

            // A null fee leaves Fee unset. Otherwise the resource pattern's {amount} and
            // {currency} placeholders are filled, e.g. a fee of 10 puts "10.00" and the THB
            // resource text into the pattern, prefixed with "+".
            if (transactionEntity.TransferFee != null)
            {
                this.Fee = "+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", transactionEntity.TransferFee)).Replace("{currency}", TransferResources.transfer_thb);
                // Only a strictly positive fee is recoloured, so a fee of 0.00 is shown but keeps
                // the base class's colour.
                if (transactionEntity.TransferFee > default(decimal))
                {
                    this.FeetextColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }
            
            this.TransactionEntity = transactionEntity;

            this.Biller = biller;
            // The biller tag always takes the English recipient name, whatever the current
            // language.
            this.BillerNameTagEN = transactionEntity.ToAccNameEN;
        }
        /// <summary>
        /// Wraps each string in its own TextItem, in argument order; one argument gives a
        /// one-element list even when that string is null or empty.
        /// </summary>
        private List<TextItem> GetDetailText(params string[] text)
        {
            var enumerable = new List<TextItem>();
            for (var i = 0; i < text.Length; i++)
            {
                var item = new TextItem()
                {
                    Text = text[i],
                };
                enumerable.Add(item);
            }
            return enumerable;
        }

        /// <summary>
        /// Appends one on-screen row whose single detail block holds detailText and the sub-detail
        /// lines. Because QRCimagevalue sits before the params array, callers that want sub-details
        /// pass null for it first, as in AddItem(title, name, null, accountNumber).
        /// </summary>
        private void AddItem(string title, string detailText, string QRCimagevalue = null, params string[] subDetailText)
        {
            this.ResultItems.Add(new ResultRowItem()
            {
                Title = title,
                QRCimagevalue = QRCimagevalue,
                Details = new List<ResultDetailItem>(new[]
                {
                    new ResultDetailItem()
                    {
                        DetailText = GetDetailText(detailText),
                        Details = new List<string>(subDetailText),
                    }
                })
            });
        }
        /// <summary>
        /// Same row shape as AddItem, but appended to the receipt list and without a QR value, so
        /// the pair AddItem plus AddItemMask mirrors one value into both lists.
        /// </summary>
        private void AddItemMask(string title, string detailText, params string[] subDetailText)
        {
            this.ReceiptResultItems.Add(new ResultRowItem()
            {
                Title = title,
                Details = new List<ResultDetailItem>(new[]
                {
                    new ResultDetailItem()
                    {
                        DetailText = GetDetailText(detailText),
                        Details = new List<string>(subDetailText),
                    }
                })
            });
        }
        /// <summary>
        /// Like GetDetailText, but stamps each TextItem with the given style; a null style leaves
        /// Style at its default so the label's own look applies.
        /// </summary>
        private List<TextItem> GetDetailTextWithStyle(Style style, params string[] text)
        {
            var enumerable = new List<TextItem>();
            for (var i = 0; i < text.Length; i++)
            {
                var item = new TextItem()
                {
                    Text = text[i],
                };

                if (style != null)
                {
                    item.Style = style;
                }
                enumerable.Add(item);
            }
            return enumerable;
        }
        /// <summary>
        /// Styled version of AddItem used for on-screen rows; the style applies only to the main
        /// detail text, not to the sub-detail lines.
        /// </summary>
        private void AddItemWithStyle(string title, string detailText, Style style, string QRCimagevalue = null, params string[] subDetailText)
        {
            this.ResultItems.Add(new ResultRowItem()
            {
                Title = title,
                QRCimagevalue = QRCimagevalue,
                Details = new List<ResultDetailItem>(new[]
                {
                    new ResultDetailItem()
                    {
                        DetailText = GetDetailTextWithStyle(style, detailText),
                        Details = new List<string>(subDetailText),
                    }
                })
            });
        }
        /// <summary>
        /// Builds a receipt row from positional flags, so argument order in calls matters. Title
        /// and detailText go to Title and Data, and detailText also becomes the single TextItem.
        /// subDetailText is stored both as AryDetail and as the Details list. AryTitle/AryData
        /// carry parallel label/value pairs, AryDetailHeader labels the sub-detail values, and the
        /// bottom line is drawn unless IsAddBottomLine is passed false.
        /// </summary>
        private void AddReceipt(string title, string detailText, string QCRimageValue = null,string txtQRCDesc = null, ImageSource imageSource = null, string[] AryTitle = null, string[] AryData = null, string[] AryDetailHeader = null, bool IsAddArrow = false, bool IsAddBottomLine = true, bool IsIncreaseSize = false, params string[] subDetailText)
        {

            this.ReceiptResultItems.Add(new ResultRowItem()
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
                IsIncreaseDatFontSize=IsIncreaseSize,
                Details = new List<ResultDetailItem>(new[]
                {
                    new ResultDetailItem()
                    {
                        DetailText = new List<TextItem>() {
                            new TextItem() { Text = detailText }
                        },
                        Details = new List<string>(subDetailText),
                    }
                })
            });
        }
        /// <summary>
        /// Clears both lists, then builds rows for MKP and CovidInsurance, or for MobileTopup and
        /// MobileTopupPackage. Any other transaction type returns an empty list. The same
        /// isMaskData flag decides whether receipt rows are built and which list comes back.
        /// </summary>
        public override List<ResultRowItem> GetResultRowItems(bool isMaskData = false)
        {
            ResultItems = new List<ResultRowItem>();
            ReceiptResultItems = new List<ResultRowItem>();
            // MKP and CovidInsurance share one layout of from/to, amount, optional policy number,
            // order number and reference number, in that display order.
            if (this.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.MKP || this.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.CovidInsurance)
            {
                // The account rows appear only in masked mode, where withStyle is true, so the
                // on-screen rows get the medium style and each helper also adds its receipt row.
                if ( isMaskData)
                {
                    DisplayFromAccountName(isMaskData);
                }

                if (isMaskData)
                {
                    DisplayToAccountName(isMaskData);
                }
                // DisplayAmount always adds the on-screen amount row when an amount exists; it
                // adds the receipt amount row only when isMaskData is true.
                DisplayAmount(isMaskData);

                // Only CovidInsurance gets a policy-number row, placed between the amount and the
                // order number.
                if (TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.CovidInsurance)
                {
                    DisplayLicenseNo(isMaskData);
                }
                
                DisplayOrderDescription(isMaskData);
                
                DisplayBankRef(isMaskData);
            }
            else if (this.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.MobileTopup || this.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.MobileTopupPackage)
            {
                // Both styles are read from application resources by key, once per call, and
                // reused for every top-up row below.
                var mTruemoneyBoldStyle = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
                var mSubBodyStyle = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"];
                // Masked top-up builds receipt rows directly instead of through the Display…
                // helpers, so ResultItems stays empty in this path.
                if (isMaskData)
                {
                    var accountName = PrinoMex.Current.Language == "th" ? this.TransactionEntity.FrAccNameTH : this.TransactionEntity.FrAccNameEN;
                    var accountNumber = AccountUtils.GetDisplayAccountNoMask(this.TransactionEntity.FrAccNo, TransactionType.None);
                    // The circle image is derived from the from-account number with dashes
                    // removed, e.g. "123-4-56789-0" becomes "1234567890", plus the bank code;
                    // GetValueOrDefault supplies an empty fallback before the Replace.
                    ImageSource crclAccountImage = Services.AccountUtils.GetCircleAccountImage(new AccountEntity()
                    {
                        DisplayAccountNo = ExtentionStaticClass.GetValueOrDefault(this.TransactionEntity.FrAccNo, "").Replace("-", ""),
                        BankCode = this.TransactionEntity.FrBankCode
                    });
                    // From row: circle image, arrow shown, no bottom line, masked account number
                    // as the single sub-detail.
                    AddReceipt(TransferResources.result_label_from, accountName, null, null, crclAccountImage, null, null, null, true, false, false, accountNumber);

                    string billerName = PrinoMex.Current.Language == "th" ? this.TransactionEntity.ToAccNameTH : this.TransactionEntity.ToAccNameEN;
                    var _billerResult = AccountUtils.GetDisplayAccountNoMask(this.TransactionEntity.ToAccNo, this.TransactionEntity.TransactionType);
                    // Only MobileTopup and MobileTopupPackage reach this point, and neither name
                    // starts with "Transfer", so the title here is result_label_to.
                    var billerAccountNumberTitle = this.TransactionEntity.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ? TransferResources.result_label_transfer_to : TransferResources.result_label_to;
                    // Uses the logo URL stored from SYROREL_LOGO_PATH when present; a null path
                    // falls back to the bundled default biller image.
                    var _billerSource = this.ToAccount.ImagePath != null ? ImageUtils.GetImageResourceFromUrl(this.ToAccount.ImagePath) : ImageSource.FromResource("BrasaRex.Images.Transfer.result_biller_default.png");

                    AddReceipt(billerAccountNumberTitle, billerName, null, null, _billerSource, null, null, null, false, true, false, _billerResult);

                    string _amount = null;
                    if (this.TransactionEntity.Amount != null)
                    {
                        // The currency suffix here is the literal "THB", e.g. 250 gives "250.00
                        // THB"; a null amount leaves the row's data null.
                        _amount = string.Format("{0:N2}", TransactionEntity.Amount) + " " + "THB";
                    }
                    var feeTitle = new List<string>();
                    var feeData = new List<string>();
                    // Fee label and value are kept as parallel lists of at most one entry each, so
                    // a null fee yields two empty arrays and no fee line under the amount.
                    if (this.TransactionEntity.TransferFee != null)
                    {
                        feeTitle.Add(TransferResources.confirm_service_fee);
                        feeData.Add(string.Format("{0:N2}", TransactionEntity.TransferFee) + " " + TransferResources.transfer_thb);
                    }
                    // Amount row: fee labels as AryDetailHeader, fee values as sub-details, bottom
                    // line drawn, and the IsIncreaseSize flag set to enlarge the amount.
                    AddReceipt(TransferResources.result_label_amount, _amount, null, null, null, null, null, feeTitle.ToArray(), false, true, true, feeData.ToArray());

                    // Thai uses PackageNameTH; any other language uses PackageName.
                    var topupHeader = PrinoMex.Current.Language == "th" ? this.TransactionEntity.PackageNameTH : this.TransactionEntity.PackageName;
                    AddReceipt(TransferResources.topup_header, topupHeader, null, null, null, null, null, null, false, true, false);
                    var arrTitle = new List<string>();
                    var arrData = new List<string>();

                    // Only non-empty references are collected. Labels and values are always added
                    // together, so both lists have equal length, e.g. Ref1 only gives one pair.
                    if (!string.IsNullOrEmpty(this.TransactionEntity.Ref1))
                    {
                        arrTitle.Add(TransferResources.scantopay_ref1);
                        arrData.Add(this.TransactionEntity.Ref1);
                    }
                    if (!string.IsNullOrEmpty(this.TransactionEntity.Ref2))
                    {
                        arrTitle.Add(TransferResources.scantopay_ref2);
                        arrData.Add(this.TransactionEntity.Ref2);
                    }
                    // When neither reference is set, no row is added; otherwise one row with empty
                    // title and data carries all pairs through AryTitle/AryData.
                    if (arrTitle.Count > 0 && arrData.Count > 0)
                    {
                        AddReceipt("", "", null, null, null, arrTitle.ToArray(), arrData.ToArray(), null, false, true, false);
                    }

                    // Ref1 is shown again under the mobile-number label, even when empty.
                    AddReceipt(DebentureResources.customer_form_mobilenumber, this.TransactionEntity.Ref1, null, null, null, null, null, null, false, true, false);
                    // Reference-number row carries the transaction's QR value and the verify
                    // caption, and draws its bottom line only when a memo is present.
                    AddReceipt(TransferResources.result_label_refno, this.TransactionEntity.RefNo, this.TransactionEntity.QRCimagevalue, TransferResources.scan_for_verify, null, null, null, null, false, !string.IsNullOrEmpty(TransactionEntity.Memo), false);
                }
                else
                {
                    // On-screen top-up rows: the amount is bold and every other row uses the
                    // sub-body style.
                    string _amount = null;
                    if (this.TransactionEntity.Amount != null)
                    {
                        _amount = string.Format("{0:N2}", TransactionEntity.Amount) + " " + "THB";
                    }
                    var feeData = new List<string>();
                    if (this.TransactionEntity.TransferFee != null)
                    {
                        // Same "+" fee text as the constructor builds for Fee, placed as a
                        // sub-detail line under the amount.
                        feeData.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", TransactionEntity.TransferFee)).Replace("{currency}", TransferResources.transfer_thb));
                    }
                    AddItemWithStyle(TransferResources.result_label_amount, _amount, mTruemoneyBoldStyle, null, feeData.ToArray());


                    var topupHeader = PrinoMex.Current.Language == "th" ? this.TransactionEntity.PackageNameTH : this.TransactionEntity.PackageName;
                    AddItemWithStyle(TransferResources.topup_header, topupHeader, mSubBodyStyle);

                    // Unlike the masked path, Ref1 and Ref2 rows are added even when the values
                    // are null or empty.
                    string _ref1Value = this.TransactionEntity.Ref1;
                    AddItemWithStyle(TransferResources.scantopay_ref1, _ref1Value, mSubBodyStyle);

                    string _ref2Value = this.TransactionEntity.Ref2;
                    AddItemWithStyle(TransferResources.scantopay_ref2, _ref2Value, mSubBodyStyle);
                    
                    // The QR value goes into the row's QRCimagevalue through the fourth argument,
                    // so the reference row can show the code.
                    AddItemWithStyle(TransferResources.result_label_refno, this.TransactionEntity.RefNo, mSubBodyStyle, this.TransactionEntity.QRCimagevalue);
                }

            }

            // Both lists were built during this call, but only one is returned; the other stays
            // reachable through its property until the next call.
            if (isMaskData)
            {
                return this.ReceiptResultItems;
            }
            else
            {
                return this.ResultItems;
            }
        }

        /// <summary>
        /// Reads the policy number from OrderDescription: take the text before the first ';', then
        /// the part after the first '|'. For example "A|P123;X" gives "P123". A null description or
        /// a segment without '|' throws inside the try and leaves the number empty.
        /// </summary>
        private void DisplayLicenseNo(bool withStyle = false)
        {
            string licenseNo = "";
            try
            {
                licenseNo = TransactionEntity.OrderDescription.Split(';')[0].Split('|')[1];
            }
            catch (Exception)
            {
            }

            // The label is fixed text rather than a resource: English only for "en", Thai for any
            // other language.
            string str = PrinoMex.Current.Language == "en" ? "Policy No." : "หมายเลขกรมธรรม์";
            var mTruemoneyBoldStyle = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"];
            // The on-screen row is always added; the receipt row is added only when withStyle is
            // true.
            AddItemWithStyle(str, licenseNo, mTruemoneyBoldStyle);
            if (withStyle)
            {
               AddReceipt(str, licenseNo, null, null, null, null, null, null, false, true);
            }
        }

        /// <summary>
        /// Adds the order reference under the marketplace order-number label: always on screen, and
        /// on the receipt only when withStyle is true.
        /// </summary>
        private void DisplayOrderDescription(bool withStyle = false)
        {
            var mSubBodyStyle = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"];
            AddItemWithStyle(TransferResources.marketplace_PreTransfer_Order_number, this.TransactionEntity.OrderRefNo, mSubBodyStyle);
            if (withStyle)
            {
                AddReceipt(TransferResources.marketplace_PreTransfer_Order_number, this.TransactionEntity.OrderRefNo, null, null, null, null, null, null, false, true);
            }
        }
        
        /// <summary>
        /// Adds the sender row to the screen list, styled or plain by withStyle, and always adds a
        /// receipt row with the circle image and arrow. The account number is masked with
        /// TransactionType.None, so masking does not depend on this transaction's type.
        /// </summary>
        private void DisplayFromAccountName(bool withStyle = false)
        {
            var accountName = PrinoMex.Current.Language == "th" ? TransactionEntity.FrAccNameTH : TransactionEntity.FrAccNameEN;
            // For these three application-style types, the signed-in customer's full name replaces
            // the account name.
            if (TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.ApplyAutoDebit || TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.ApplySMSBanking
                || TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.RequestCreditBureau)
            {
                accountName = PrinoMex.Current.CustomerFullName;
            }
            var accountNumber = AccountUtils.GetDisplayAccountNoMask(this.TransactionEntity.FrAccNo, TransactionType.None);
            if (withStyle)
            {
                var mTruemoneyStyle = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"];
                AddItemWithStyle(TransferResources.result_label_from, accountName, mTruemoneyStyle, null, accountNumber);
            }
            else
            {
                AddItem(TransferResources.result_label_from, accountName, null, accountNumber);
            }

            ImageSource m_imageSource = AccountUtils.GetCircleAccountImage(new AccountEntity()
            {
                DisplayAccountNo = ExtentionStaticClass.GetValueOrDefault(this.TransactionEntity.FrAccNo, "").Replace("-", ""),
                BankCode = this.TransactionEntity.FrBankCode
            });
            string title = TransferResources.result_label_from;
            AddReceipt(title, accountName, null, null, m_imageSource, null, null, null, true, false, false, accountNumber);
        }
        
        /// <summary>
        /// Adds the recipient row to the screen list, styled when withStyle is true, and always to
        /// the receipt, and sets IsPrompPay as a side effect. ToAccNo is read directly further
        /// down, so it must be set before this runs.
        /// </summary>
        private void DisplayToAccountName(bool withStyle = false)
        {
            var accountName = PrinoMex.Current.Language == "th" ? TransactionEntity.ToAccNameTH : TransactionEntity.ToAccNameEN;
            // A recipient number of exactly 15 characters, after an empty fallback for null, is
            // treated as the all-digit form when formatting storeNumber.
            var isAllTwslve = ExtentionStaticClass.GetValueOrDefault(this.TransactionEntity.ToAccNo, "").Length == 15;
            var storeNumber = AccountUtils.GetDisplayAccountNo(this.TransactionEntity.ToAccNo, isAllTwslve);
            var accountNumber = AccountUtils.GetDisplayAccountNoMask(this.TransactionEntity.ToAccNo, TransactionEntity.TransactionType);
            // PromptPay types, as decided by AccountUtils, plus ScanToEWallet and ScanToTransfer
            // count as PromptPay; every other type resets the flag to false.
            if (AccountUtils.CheckIsPromptpay(this.TransactionEntity.TransactionType) || TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.ScanToEWallet || TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.ScanToTransfer)
            {
                IsPrompPay = true;
            }
            else
            {
                IsPrompPay = false;
            }
            if (TransactionEntity.ToAccNo.StartsWith("025") && TransactionEntity.ToAccNo.Length == 15)
            {
                var promotagintail = AccountUtils.GetDisplayAccountNo(TransactionEntity.ToAccNo);
            }
            
            // The title depends on the enum name: a type whose name starts with "Transfer" gets
            // the transfer-to label, while LoanWithDraw gets the cash-withdrawal label instead.
            var title = this.TransactionEntity.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ? TransferResources.result_label_transfer_to : TransferResources.result_label_to;
            if(TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.LoanWithDraw)
            {
                title = TransferResources.transfer_cash_withdrawal_To_detail;
            }
            if (withStyle)
            {
                var mTruemoneyStyle = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"];
                AddItemWithStyle(title, accountName, mTruemoneyStyle, null, accountNumber);
            }
            else
            {
                AddItem(title, accountName, null, accountNumber);
            }
            
            // Unlike the top-up receipt, there is no default image here; without a logo path the
            // receipt row has no image.
            var m_imageSource = this.ToAccount.ImagePath != null ? ImageUtils.GetImageResourceFromUrl(this.ToAccount.ImagePath) : null;
            AddReceipt(title, accountName, null, null, m_imageSource, null, null, null, false, true, false, accountNumber);
        }
        
        /// <summary>
        /// Adds the amount row with fee text to the screen list and, when withStyle is true, a
        /// receipt amount row with fee label and value. With no amount, no rows at all are added,
        /// fee included.
        /// </summary>
        private void DisplayAmount(bool withStyle = false)
        {
            string _amount = null;
            if (TransactionEntity.Amount != null)
            {
                _amount = string.Format("{0:N2}", TransactionEntity.Amount) + " " + "THB" ;
            }
            // ApplyAutoDebit never shows an amount, so the row is skipped even when an amount is
            // stored.
            if(TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.ApplyAutoDebit)
            {
                _amount = null;
            }
            var feeTitle = new List<string>();
            var feeData = new List<string>();
            var feeDetails = new List<string>();
            // Fee text is built in two forms: a label plus "15.00 THB"-style value for the
            // receipt, and a "+"-prefixed pattern string for the screen, e.g. a fee of 15 gives
            // both from "15.00".
            if (this.TransactionEntity.TransferFee != null)
            {
                feeTitle.Add(TransferResources.confirm_service_fee);
                feeData.Add(string.Format("{0:N2}", TransactionEntity.TransferFee) + " " + TransferResources.transfer_thb);
                feeDetails.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", TransactionEntity.TransferFee)).Replace("{currency}", TransferResources.transfer_thb));
            }
            if (_amount != null)
            {
                var mTruemoneyBoldStyle = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
                AddItemWithStyle(TransferResources.result_label_amount, _amount, mTruemoneyBoldStyle, null, feeDetails.ToArray());
                if (withStyle)
                {
                    AddReceipt(TransferResources.result_label_amount, _amount, null, null, null, null, null, feeTitle.ToArray(), false, true, true, feeData.ToArray());
                }
                
            }
            
            
        }
        
        /// <summary>
        /// Adds reference rows to both lists. Biller-type transactions take labels from the biller,
        /// while ScanToPay and MKP use fixed labels. A row appears when its label is non-empty in
        /// the biller case, but only when its value is non-empty in the fixed-label case.
        /// </summary>
        private void DisplayReferenceData()
        {
            if ((TransactionEntity.TransactionType == DTO.TransactionType.BillPayment
                || TransactionEntity.TransactionType == DTO.TransactionType.BillPaymentQUAVARIA
                || TransactionEntity.TransactionType == DTO.TransactionType.ApplyAutoDebit
                || TransactionEntity.TransactionType == DTO.TransactionType.MobileTopup
                || TransactionEntity.TransactionType == DTO.TransactionType.MobileTopupPackage
                || TransactionEntity.TransactionType == DTO.TransactionType.TopupeWallet))
            {

                // The local names are offset from what they hold: ref0Description labels Ref1's
                // value, ref1Description labels Ref2, and ref2Description labels Ref3.
                string ref0Description = null, ref1Description = null, ref2Description = null, ref1Value = null, ref2Value = null, ref3Value = null;
                string ref0Text = "", ref1Text = "", ref2Text = "", ref3Text = "", ref4Text = "";
                string ref0 = "", ref1 = "", ref2 = "", ref3 = "", ref4 = "";

                if (this.Biller != null)
                {
                    if (this.TransactionEntity != null)
                    {
                        ref1Value = this.TransactionEntity.Ref1;
                        ref2Value = this.TransactionEntity.Ref2;
                        ref3Value = this.TransactionEntity.Ref3;
                    }

                    // Thai takes the biller's Thai reference labels; every other language takes
                    // the English ones.
                    if (PrinoMex.Current.Language == "th")
                    {
                        ref0Description = this.Biller.Ref1Thai;
                        ref1Description = this.Biller.Ref2Thai;
                        ref2Description = this.Biller.Ref3Thai;
                    }
                    else
                    {
                        ref0Description = this.Biller.Ref1Eng;
                        ref1Description = this.Biller.Ref2Eng;
                        ref2Description = this.Biller.Ref3Eng;
                    }

                    // Each of the five completion fields is shown only if both its Thai and
                    // English labels are set. Field 1 pairs with ResponseComplete1 (in ref3), 2
                    // with ResponseComplete2 (ref2), 3 with ResponseComplete3 (ref4), 4 with
                    // ResponseComplete4 (ref1), and 5 with ResponseComplete5 (ref0).
                    if (!string.IsNullOrEmpty(this.Biller.SpFLDCompleteTH1) && !string.IsNullOrEmpty(this.Biller.SpFLDCompleteEN1))
                    {
                        ref0Text = PrinoMex.Current.Language == "th" ? this.Biller.SpFLDCompleteTH1 : this.Biller.SpFLDCompleteEN1;
                        ref3 = this.TransactionEntity.ResponseComplete1;
                        // For TopupeWallet, ResponseComplete1 may hold "English|Thai", e.g. "A|B"
                        // shows A in English and B in Thai. A value without '|' is shown as is,
                        // and an empty value falls back to Ref3 in Thai or Ref2 otherwise.
                        if (TransactionEntity.TransactionType == TransactionType.TopupeWallet)
                        {
                            if (!string.IsNullOrEmpty(TransactionEntity.ResponseComplete1))
                            {
                                if (TransactionEntity.ResponseComplete1.Contains("|"))
                                {
                                    var loanStatusValue = TransactionEntity.ResponseComplete1.Split('|');
                                    string loanStatusTextEN = "";
                                    string loanStatusTextTH = "";
                                    if (loanStatusValue.Length > 0)
                                    {
                                        loanStatusTextEN = loanStatusValue[0];
                                    }
                                    if (loanStatusValue.Length > 1)
                                    {
                                        loanStatusTextTH = loanStatusValue[1];
                                    }
                                    ref3 = PrinoMex.Current.Language == "th" ? loanStatusTextTH : loanStatusTextEN;
                                }
                            }
                            else
                            {
                                ref3 = PrinoMex.Current.Language == "th" ? this.TransactionEntity.Ref3 : this.TransactionEntity.Ref2;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(this.Biller.SpFLDCompleteTH2) && !string.IsNullOrEmpty(this.Biller.SpFLDCompleteEN2))
                    {
                        ref1Text = PrinoMex.Current.Language == "th" ? this.Biller.SpFLDCompleteTH2 : this.Biller.SpFLDCompleteEN2;
                        ref2 = this.TransactionEntity.ResponseComplete2;
                    }
                    if (!string.IsNullOrEmpty(this.Biller.SpFLDCompleteTH3) && !string.IsNullOrEmpty(this.Biller.SpFLDCompleteEN3))
                    {
                        ref2Text = PrinoMex.Current.Language == "th" ? this.Biller.SpFLDCompleteTH3 : this.Biller.SpFLDCompleteEN3;
                        ref4 = this.TransactionEntity.ResponseComplete3;
                    }
                    if (!string.IsNullOrEmpty(this.Biller.SpFLDCompleteTH4) && !string.IsNullOrEmpty(this.Biller.SpFLDCompleteEN4))
                    {
                        ref3Text = PrinoMex.Current.Language == "th" ? this.Biller.SpFLDCompleteTH4 : this.Biller.SpFLDCompleteEN4;
                        ref1 = this.TransactionEntity.ResponseComplete4;
                    }
                    if (!string.IsNullOrEmpty(this.Biller.SpFLDCompleteTH5) && !string.IsNullOrEmpty(this.Biller.SpFLDCompleteEN5))
                    {
                        ref4Text = PrinoMex.Current.Language == "th" ? this.Biller.SpFLDCompleteTH5 : this.Biller.SpFLDCompleteEN5;
                        ref0 = this.TransactionEntity.ResponseComplete5;
                    }
                }

                // Each biller reference value is mapped through its selection list by
                // GetDisplayRefValue before display, and the row is added even if the value is
                // empty.
                if (!string.IsNullOrEmpty(ref0Description))
                {
                    if (this.Biller != null)
                    {
                        ref1Value = AccountUtils.GetDisplayRefValue(this.Biller.Ref1SelectionList, ref1Value);
                    }
                    AddItem(ref0Description, ref1Value);
                    AddItemMask(ref0Description, ref1Value);
                }
                if (!string.IsNullOrEmpty(ref1Description))
                {
                    if (this.Biller != null)
                    {
                        ref2Value = AccountUtils.GetDisplayRefValue(this.Biller.Ref2SelectionList, ref2Value);
                    }
                    AddItem(ref1Description, ref2Value);
                    AddItemMask(ref1Description, ref2Value);
                }
                if (!string.IsNullOrEmpty(ref2Description))
                {
                    if (this.Biller != null)
                    {
                        ref3Value = AccountUtils.GetDisplayRefValue(this.Biller.Ref3SelectionList, ref3Value);
                    }
                    AddItem(ref2Description, ref3Value);
                    AddItemMask(ref2Description, ref3Value);
                }
                // Completion rows follow the reference rows, in field order 1 to 5, each label
                // with its matching response value.
                if (!string.IsNullOrEmpty(ref0Text))
                {
                    AddItem(ref0Text, ref3);
                    AddItemMask(ref0Text, ref3);
                }
                if (!string.IsNullOrEmpty(ref1Text))
                {
                    AddItem(ref1Text, ref2);
                    AddItemMask(ref1Text, ref2);
                }
                if (!string.IsNullOrEmpty(ref2Text))
                {
                    AddItem(ref2Text, ref4);
                    AddItemMask(ref2Text, ref4);
                }
                if (!string.IsNullOrEmpty(ref3Text))
                {
                    AddItem(ref3Text, ref1);
                    AddItemMask(ref3Text, ref1);
                }
                if (!string.IsNullOrEmpty(ref4Text))
                {
                    AddItem(ref4Text, ref0);
                    AddItemMask(ref4Text, ref0);
                }

            }
            else if (TransactionEntity.TransactionType == DTO.TransactionType.ScanToPay
                || TransactionEntity.TransactionType == DTO.TransactionType.MKP)
            {
                // Fixed scan-to-pay labels for Ref1 to Ref3; rows are added in that order and only
                // for non-empty values.
                string ref1Description = null, ref2Description = null, ref3Description = null, ref1Value = null, ref2Value = null, ref3Value = null;
                ref1Value = TransactionEntity.Ref1;
                ref2Value = TransactionEntity.Ref2;
                ref3Value = TransactionEntity.Ref3;
                ref1Description = TransferResources.scantopay_ref1;
                ref2Description = TransferResources.scantopay_ref2;
                ref3Description = TransferResources.scantopay_ref3;

                if (!string.IsNullOrEmpty(ref1Value))
                {
                    AddItem(ref1Description, ref1Value);
                    AddItemMask(ref1Description, ref1Value);
                }
                if (!string.IsNullOrEmpty(ref2Value))
                {
                    AddItem(ref2Description, ref2Value);
                    AddItemMask(ref2Description, ref2Value);
                }
                if (!string.IsNullOrEmpty(ref3Value))
                {
                    AddItem(ref3Description, ref3Value);
                    AddItemMask(ref3Description, ref3Value);
                }
            }
        }
        /// <summary>
        /// Adds loan repayment rows to both lists, only for immediate or one-time payments on
        /// LoanOwner or LoanOther. Missing amounts show as "0.00 THB" because GetValueOrDefault
        /// yields zero.
        /// </summary>
        private void LoanDetailData()
        {
            if (this.TransactionEntity.RecurringType == DTO.RecurringType.OneTime || this.TransactionEntity.RecurringType == DTO.RecurringType.Now)
            {
                if (TransactionEntity.TransactionType == DTO.TransactionType.LoanOwner || TransactionEntity.TransactionType == DTO.TransactionType.LoanOther)
                {
                    string _principePaid = string.Format("{0:N2}", TransactionEntity.PrinciplePaid.GetValueOrDefault()) + " " + "THB";
                    AddItem(TransferResources.result_label_principal_paid, _principePaid);
                    AddItemMask(TransferResources.result_label_principal_paid, _principePaid);

                    string _interestPiad = string.Format("{0:N2}", TransactionEntity.InterestPaid.GetValueOrDefault()) + " " + "THB";
                    AddItem(TransferResources.result_label_interest_paid, _interestPiad);
                    AddItemMask(TransferResources.result_label_interest_paid, _interestPiad);

                    string _LTCFee = string.Format("{0:N2}", TransactionEntity.LTCFee.GetValueOrDefault()) + " " + "THB";
                    AddItem(TransferResources.result_label_interest_paid, _LTCFee);
                    AddItemMask(TransferResources.result_label_interest_paid, _LTCFee);

                    string _outPrinciple = string.Format("{0:N2}", TransactionEntity.OutPrinciple.GetValueOrDefault()) + " " + "THB";
                    AddItem(TransferResources.result_label_outstanding_principal, _outPrinciple);
                    AddItemMask(TransferResources.result_label_outstanding_principal, _outPrinciple);

                    string _outInterest = string.Format("{0:N2}", TransactionEntity.OutInterest.GetValueOrDefault()) + " " + "THB";
                    AddItem(TransferResources.result_label_outstanding_interest, _outInterest);
                    AddItemMask(TransferResources.result_label_outstanding_interest, _outInterest);

                    // ReceiptNo is a string, so the N2 format has no effect and the receipt number
                    // appears unchanged, or empty when absent.
                    string _ReceiptNo = string.Format("{0:N2}", TransactionEntity.ReceiptNo.GetValueOrDefault(""));
                    AddItem(TransferResources.result_label_receipt_no, _ReceiptNo);
                    AddItemMask(TransferResources.result_label_receipt_no, _ReceiptNo);
                }
            }
        }
        /// <summary>
        /// Adds a schedule row for every recurrence other than OneTime and Now. Known recurrences
        /// get a localized label, and any other value shows its enum name. StartDate must have a
        /// value, and so must EndDate for anything but OneTimeSchedule, or .Value throws.
        /// </summary>
        private void DisplayScheduleData()
        {
            if (this.TransactionEntity.RecurringType != DTO.RecurringType.OneTime && this.TransactionEntity.RecurringType != DTO.RecurringType.Now)
            {
                string scheduleType;
                if (this.TransactionEntity.RecurringType == DTO.RecurringType.OneTimeSchedule)
                {
                    scheduleType = TransferResources.schedule_recurring_one_time;
                }
                else if (this.TransactionEntity.RecurringType == DTO.RecurringType.Daily)
                {
                    scheduleType = TransferResources.schedule_recurring_daily;
                }
                else if (this.TransactionEntity.RecurringType == DTO.RecurringType.Weekly)
                {
                    scheduleType = TransferResources.schedule_recurring_weekly;
                }
                else if (this.TransactionEntity.RecurringType == DTO.RecurringType.Monthly)
                {
                    scheduleType = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    scheduleType = this.TransactionEntity.RecurringType.ToString();
                }

                // A one-time schedule shows a single start date; a repeating schedule shows "start
                // - end" using ToDateStringFormat for both dates.
                var date = this.TransactionEntity.StartDate.Value.ToDateStringFormat();
                if (this.TransactionEntity.RecurringType != DTO.RecurringType.OneTimeSchedule)
                {
                    date += " - " + this.TransactionEntity.EndDate.Value.ToDateStringFormat();
                }

                AddItem(TransferResources.result_label_schedule, scheduleType, date);

                // The receipt row puts the schedule label in the data and the date text as its
                // sub-detail.
                AddReceipt(TransferResources.result_label_schedule, scheduleType, null, null, null, null, null, null, false, true, false, date);
            }
        }

        /// <summary>
        /// Adds the bank reference number as a sub-body-styled screen row, and as a receipt row
        /// with bottom line only when withStyle is true.
        /// </summary>
        private void DisplayBankRef(bool withStyle = false)
        {
            var mSubBodyStyle = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"];
            AddItemWithStyle(TransferResources.result_label_refno, this.TransactionEntity.RefNo, mSubBodyStyle);
          
            if (withStyle)
            {
                AddReceipt(TransferResources.result_label_refno, this.TransactionEntity.RefNo, null, null, null, null, null, null, false, true);
            }
        }
        /// <summary>
        /// A memo appears only when non-empty, added as a plain screen row and a receipt row with
        /// bottom line.
        /// </summary>
        private void DisplayNote()
        {
            if (!string.IsNullOrEmpty(this.TransactionEntity.Memo))
            {
                AddItem(TransferResources.result_label_note, this.TransactionEntity.Memo);
                AddReceipt(TransferResources.result_label_note, this.TransactionEntity.Memo, null, null, null, null, null, null, false, true);
            }
        }
        /// <summary>
        /// Adds the reference-number row to both lists for every type except MKP, with no QR value
        /// attached.
        /// </summary>
        private void AdditionalData()
        {
            if (this.TransactionEntity.TransactionType != BrasaRex.DTO.TransactionType.MKP)
            {
                AddItem(TransferResources.result_label_refno, this.TransactionEntity.RefNo);
                AddReceipt(TransferResources.result_label_refno, this.TransactionEntity.RefNo, null, null,  null, null, null, null, false, true);
            }
        }
        

    }
}
