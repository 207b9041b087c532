/*
 * Shared base for transfer result pages that builds two parallel row lists: ResultItems for the
 * on-screen result and ReceiptItems for the receipt. The Set methods fill the bindable header,
 * date and from/to account properties. Header and date are copied into both the screen and receipt
 * labels, while the account rows go to the receipt only. The Add helpers create SyrorelResultView,
 * SyrorelReceiptView, SyrorelMiniQRView or amount views and append them, so row order equals call
 * order. Both collections must be assigned before any Add helper or account setter runs, since
 * none of these methods creates them.
 */
using System.Collections.ObjectModel;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using Xamarin.Forms;
using BrasaRex.Views.TravelCard;

namespace BrasaRex.ViewModels.TravelCard.Transaction
{
    public class TransferResultPageViewModelBase : ViewModelBase
    {
        private bool _doneButtonIsEnabled;
        private bool _fromToGridIsVisible;
        private string _headerLabel;
        private string _transactionDateLabel;
        private string _receiptHeaderLabel;
        private string _receiptTransactionDateLabel;
        private string _doneButtonLabel;
        private string _fromLabel;
        private string _fromAccName;
        private string _fromAccNo;
        private ImageSource _fromAccImage;
        private string _toLabel;
        private string _toAccName;
        private string _toAccNo;
        private ImageSource _toAccImage;

        public bool DoneButtonIsEnabled
        {
            get => _doneButtonIsEnabled;
            set
            {
                _doneButtonIsEnabled = value;
                OnPropertyChanged(nameof(DoneButtonIsEnabled));
            }
        }

        public bool FromToGridIsVisible
        {
            get => _fromToGridIsVisible;
            set
            {
                _fromToGridIsVisible = value;
                OnPropertyChanged(nameof(FromToGridIsVisible));
            }
        }

        public string HeaderLabel
        {
            get => _headerLabel;
            set
            {
                _headerLabel = value;
                OnPropertyChanged(nameof(HeaderLabel));
            }
        }

        public string TransactionDateLabel
        {
            get => _transactionDateLabel;
            set
            {
                _transactionDateLabel = value;
                OnPropertyChanged(nameof(TransactionDateLabel));
            }
        }

        public string ReceiptHeaderLabel
        {
            get => _receiptHeaderLabel;
            set
            {
                _receiptHeaderLabel = value;
                OnPropertyChanged(nameof(ReceiptHeaderLabel));
            }
        }

        public string ReceiptTransactionDateLabel
        {
            get => _receiptTransactionDateLabel;
            set
            {
                _receiptTransactionDateLabel = value;
                OnPropertyChanged(nameof(ReceiptTransactionDateLabel));
            }
        }

        public string DoneButtonLabel
        {
            get => _doneButtonLabel;
            set
            {
                _doneButtonLabel = value;
                OnPropertyChanged(nameof(DoneButtonLabel));
            }
        }

        public string FromLabel
        {
            get => _fromLabel;
            set
            {
                _fromLabel = value;
                OnPropertyChanged(nameof(FromLabel));
            }
        }

        public string FromAccName
        {
            get => _fromAccName;
            set
            {
                _fromAccName = value;
                OnPropertyChanged(nameof(FromAccName));
            }
        }

        public string FromAccNo
        {
            get => _fromAccNo;
            set
            {
                _fromAccNo = value;
                OnPropertyChanged(nameof(FromAccNo));
            }
        }

        public ImageSource FromAccImage
        {
            get => _fromAccImage;
            set
            {
                _fromAccImage = value;
                OnPropertyChanged(nameof(FromAccImage));
            }
        }

        public string ToLabel
        {
            get => _toLabel;
            set
            {
                _toLabel = value;
                OnPropertyChanged(nameof(ToLabel));
            }
        }

        public string ToAccName
        {
            get => _toAccName;
            set
            {
                _toAccName = value;
                OnPropertyChanged(nameof(ToAccName));
            }
        }

        public string ToAccNo
        {
            get => _toAccNo;
            set
            {
                _toAccNo = value;
                OnPropertyChanged(nameof(ToAccNo));
            }
        }

        public ImageSource ToAccImage
        {
            get => _toAccImage;
            set
            {
                _toAccImage = value;
                OnPropertyChanged(nameof(ToAccImage));
            }
        }

        public Command DoneButtonCommand { get; set; }

        /// <summary>
        /// Screen rows are appended in call order and never removed here.
        /// </summary>
        public ObservableCollection<View> ResultItems { get; set; }
        /// <summary>
        /// Receipt rows; each helper's flags decide whether a row lands here, on screen, or in
        /// both.
        /// </summary>
        public ObservableCollection<View> ReceiptItems { get; set; }

        /// <summary>
        /// Header and date go to both label pairs, so the screen and the receipt show the same
        /// values.
        /// </summary>
        public void SetHeaderData(string header)
        {
            HeaderLabel = header;
            ReceiptHeaderLabel = header;
        }

        public void SetTransactionDateData(string date)
        {
            TransactionDateLabel = date;
            ReceiptTransactionDateLabel = date;
        }

        /// <summary>
        /// Sets the from-account labels and adds a receipt-only row. FromAccNo is the
        /// GetTypeMaskAccount form of accNo, while the receipt row shows accNoMask instead.
        /// </summary>
        public void SetFromAccountData(string label, string accName, string accNo, string accNoMask,
            ImageSource imageSource)
        {
            FromLabel = label;
            FromAccName = accName;
            FromAccNo = AccountUtils.GetTypeMaskAccount(accNo);
            FromAccImage = imageSource;

            // Named locals label the positional AddDataRow arguments. detailMask is a one-element
            // array even when accNoMask is null, so AddDataRow never falls back to detail here.
            var labelData = label;
            var data = accName;
            var detail = new[] { FromAccNo };
            var detailMask = new[] { accNoMask };
            var detailTextColor = default(Color?);
            var data2 = default(string);
            // addScreen false: the from-account row goes to the receipt only.
            var addScreen = false;
            var addReceipt = true;
            var imgSoure = FromAccImage;
            var detailHeader = default(string[]);
            var isAddBottomLine = false;
            // From row: header arrow and no bottom line; SetToAccountData uses the opposite pair.
            var isAddHeaderArrowDown = true;
            var iisIncreaseDatFontSize = false;

            // A non-null imageSource takes AddDataRow's image branch, which does not pass label
            // on. A null image falls through to the plain receipt row, which does show label.
            AddDataRow(labelData, data, detail, detailMask, detailTextColor, data2, addScreen, addReceipt, imgSoure, detailHeader, isAddBottomLine, isAddHeaderArrowDown, iisIncreaseDatFontSize);
        }

        /// <summary>
        /// Counterpart of SetFromAccountData for the destination account; only the bottom-line and
        /// arrow flags differ.
        /// </summary>
        public void SetToAccountData(string label, string accName, string accNo, string accNoMask,
            ImageSource imageSource)
        {
            ToLabel = label;
            ToAccName = accName;
            ToAccNo = AccountUtils.GetTypeMaskAccount(accNo);
            ToAccImage = imageSource;

            var labelData = label;
            var data = accName;
            var detail = new[] { ToAccNo };
            var detailMask = new[] { accNoMask };
            var detailTextColor = default(Color?);
            var data2 = default(string);
            var addScreen = false;
            var addReceipt = true;
            var imgSoure = ToAccImage;
            var detailHeader = default(string[]);
            var isAddBottomLine = true;
            var isAddHeaderArrowDown = false;
            var isIncreaseDatFontSize = false;

            AddDataRow(labelData, data, detail, detailMask, detailTextColor, data2, addScreen, addReceipt, imgSoure, detailHeader, isAddBottomLine, isAddHeaderArrowDown, isIncreaseDatFontSize);
        }

        /// <summary>
        /// Screen-only amount row in bold style. Amount and unit are joined with one space, e.g.
        /// "250.00" and "USD" give "250.00 USD". A non-null txtData2 selects the view constructor
        /// that takes it. A call with only two strings binds to the other AddAmountRow overload,
        /// whose parameters after txtData all have defaults.
        /// </summary>
        public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail,
            Color? detailTextColor = null, string txtData2 = null)
        {
            if (txtData2 != null)
            {
                ResultItems.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, txtData2, detail,
                    detailTextColor, "Style-Label-MainBodyBold"));
            }
            else
            {
                ResultItems.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, detail, detailTextColor,
                    "Style-Label-MainBodyBold"));
            }
        }

        /// <summary>
        /// General row builder. addScreen and addReceipt choose the targets independently, and a
        /// null detailMask takes detail's values.
        /// </summary>
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null,
            Color? detailTextColor = null, string txtData2 = null, bool addScreen = true, bool addReceipt = true,
            ImageSource imgSourceHeader = null, string[] detailHeader = null, bool isAddBottomLine = true,
            bool isAddHeaderArrowDown = false, bool isIncreaseDatFontSize = false)
        {
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            // On screen, only txtData2 selects the constructor; the image and detailHeader
            // arguments play no part there.
            if (txtData2 != null)
            {
                if (addScreen)
                {
                    ResultItems.Add(new SyrorelResultView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor,
                        "Style-Label-RoboSubBodyMedium"));
                }
            }
            else
            {
                if (addScreen)
                {
                    ResultItems.Add(new SyrorelResultView(txtHeaderData, txtData, detailMask, detailTextColor,
                        "Style-Label-RoboSubBodyMedium"));
                }
            }

            // Receipt constructor priority: image header first, then detailHeader, then the
            // txtData2 form, then the plain form. Example: an image plus txtData2 yields the image
            // row, leaving txtHeaderData and txtData2 unused. isIncreaseDatFontSize only reaches
            // the detailHeader form.
            if (addReceipt)
            {
                if (imgSourceHeader != null)
                {
                    ReceiptItems.Add(new SyrorelReceiptView(imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown,
                        detailMask));
                }
                else if (detailHeader != null)
                {
                    ReceiptItems.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, detailHeader,
                        detailMask, isIncreaseDatFontSize: isIncreaseDatFontSize));
                }
                else
                {
                    if (txtData2 != null)
                    {
                        ReceiptItems.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, isAddBottomLine, null,
                            detailMask));
                    }
                    else
                    {
                        ReceiptItems.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, null, detailMask));
                    }
                }
            }
        }

        /// <summary>
        /// aryData is read at aryHeader's indexes, so it needs at least as many entries, or an
        /// IndexOutOfRangeException is thrown. The screen gets one row per header without detail.
        /// The receipt gets one grouped view of both arrays whatever isAddResultScreen is.
        /// </summary>
        public void AddGroupDataRow(string[] aryHeader, string[] aryData, bool isAddBottomLine = true,
            bool isAddResultScreen = true)
        {
              if (isAddResultScreen)
              {
                  for (int i = 0; i < aryHeader.Length; i++)
                  {
                      ResultItems.Add(new SyrorelResultView(aryHeader[i], aryData[i], null, null,
                          "Style-Label-RoboSubBodyMedium"));
                  }
              }

              ReceiptItems.Add(new SyrorelReceiptView(aryHeader, aryData, isAddBottomLine));
        }

        /// <summary>
        /// Either branch adds exactly one receipt row and at most one screen row.
        /// </summary>
        public void AddRefAndQRCRow(string txtHeaderData, string txtRef, string QRCImageValue, string txtQRCDesc,
            bool isAddBottomLine, bool isAddResultScreen = true)
        {
            // With a QR value the receipt shows the mini QR view and the screen shows only the
            // reference text. With a null or empty value the row falls back to a plain data row on
            // the receipt, and on the screen when isAddResultScreen is true.
            if (!string.IsNullOrEmpty(QRCImageValue))
            {
                ReceiptItems.Add(
                    new SyrorelMiniQRView(txtHeaderData, txtRef, QRCImageValue, txtQRCDesc, isAddBottomLine));

                if (isAddResultScreen)
                {
                    ResultItems.Add(new SyrorelResultView(txtHeaderData, txtRef, null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }
            else
            {
                var isAddHeaderArrowDown = false;
                // The fallback keeps AddDataRow's default addReceipt of true, so the reference
                // still reaches the receipt as a plain row with no detail and no arrow.
                AddDataRow(txtHeaderData, txtRef, addScreen: isAddResultScreen, isAddBottomLine: isAddBottomLine,
                    isAddHeaderArrowDown: isAddHeaderArrowDown);
            }
        }

        /// <summary>
        /// Adds the same header, data, detail and colour to both screen and receipt; the receipt
        /// view is passed true as its fifth argument.
        /// </summary>
        public void AddAmountRow(string txtHeaderData, string txtData, string[] detail = null,
            Color? detailTextColor = null, bool hasOneFee = false)
        {
            ResultItems.Add(new ResultAmountView(txtHeaderData, txtData, detail, detailTextColor, hasOneFee));
            ReceiptItems.Add(new ReceiptAmountView(txtHeaderData, txtData, detail, detailTextColor, true, hasOneFee));
        }

        /// <summary>
        /// Screen-only counterpart of the AddAmountRow above; AddAmountRow_Receipt adds a receipt
        /// side with its own second data line and detail header.
        /// </summary>
        public void AddAmountRow_Result(string txtHeaderData, string txtData, string[] detail = null,
            Color? detailTextColor = null, bool hasOneFee = false)
        {
            ResultItems.Add(new ResultAmountView(txtHeaderData, txtData, detail, detailTextColor, hasOneFee));
        }

        /// <summary>
        /// Receipt-only amount row; nothing is added to ResultItems.
        /// </summary>
        public void AddAmountRow_Receipt(string txtHeaderData, string txtData, string txtData2,
            bool isAddBottomLine, string[] detailHeader = null, string[] detail = null, Color? detailTextColor = null, bool isIncreaseDatFontSize = false)
        {
            ReceiptItems.Add(new ReceiptAmountView(txtHeaderData, txtData, txtData2, isAddBottomLine, detailHeader, detail, detailTextColor, isIncreaseDatFontSize));
        }

    }
}
