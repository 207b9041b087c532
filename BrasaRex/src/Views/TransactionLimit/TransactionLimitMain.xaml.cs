/*
 * Holds the control references and bindable state for a page with a transfer section and a
 * bill-pay section. Each section has its own box, entries, minus, plus and save images, tap
 * recognizer and expanded flag. The two totals and the fraction-digit limit raise change
 * notifications, and the fraction-digit limit is also copied into a converter resource.
 */
using Xamarin.Forms;
using BrasaRex.Helpers;
using BrasaRex.Enums;
using BrasaRex.Maintenance;
using BrasaRex.Authentications;
using BrasaRex.Base;
using BrasaRex.BaseViews;
using BrasaRex.Views.Common;
using BrasaRex.Views.Download;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        #region Controls
        /// <summary>
        /// Transfer section controls; the bill-pay fields below mirror this set one for one.
        /// </summary>
        private Image Transferminus;
        private Image Transferplus;
        private Image buttonTransferSave;
        private AbsoluteLayout TransferBox;
        private SyrorelEntryLineColor TransferEntry;
        private EntryLineTransaction TransferLimitEntry;
        private SyrorelEntryLineColor BillPayEntry;
        private AbsoluteLayout BillPayBox;
        private EntryLineTransaction BillPayLimitEntry;
        private Image BillPayminus;
        private Image BillPayplus;
        private Image buttonBillPaySave;
        /// <summary>
        /// One tap recognizer per section.
        /// </summary>
        private TapGestureRecognizer transferTgr;
        private TapGestureRecognizer BillPayTgr;
        #endregion
        #region Properties(Variables)
        public string IntoPage
        {
            get
            {
                return _intoPage;
            }
            set
            {
                _intoPage = value;
            }
        }
        private bool TransferExpanded = false;
        private bool BillPayExpanded = false;
        /// <summary>
        /// The notification uses a literal property name, so renaming this property without
        /// changing the string stops bound views from updating.
        /// </summary>
        public decimal TotalTransaction
            {
                get
                {
                    return _dataTransaction;
                }
                set
                {
                    _dataTransaction = value;
                    OnPropertyChanged("TotalTransaction");
                }
            }
        
        public decimal TotalBillPay
        {
            get
            {
                return _dataBillPay;
            }
            set
            {
                _dataBillPay = value;
                OnPropertyChanged("TotalBillPay");
            }
        }
        public int MaximumFractionDigits
        {
            get
            {
                return _maximumFractionDigits;
            }
            set
            {
                _maximumFractionDigits = value;
                OnPropertyChanged("MaximumFractionDigits");
                // The converter only gets the value when the page resources hold this key and the
                // entry is a TransferAmountConverter. Otherwise the value is stored and notified
                // but never reaches the converter, and this setter does not copy it there later.
                if (Resources.ContainsKey("TransferAmountConverter"))
                {
                    var control = Resources["TransferAmountConverter"] as TransferAmountConverter;
                    if (control != null)
                    {
                        control.MaximumFractionDigits = value;
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the fraction-digit limit, this raises no notification and is not passed to the
        /// converter.
        /// </summary>
        public int MaximumIntegerDigits { get; set; }
        BrasaRex.DTO.PersonnelLimitEntity objective { get; set; }
        #endregion
        #region Properties(Others)
        private bool Backbutton = false;
        private bool DisaplayOverLimit = false;
        private bool BlockDigits = false;
        /// <summary>
        /// Both totals start at zero until their setters run.
        /// </summary>
        private decimal _dataTransaction = 0;
        private decimal _dataBillPay = 0;
        private int _maximumFractionDigits;
        private string _intoPage;
        /// <summary>
        /// Both strings start null.
        /// </summary>
        public string _AmoutShouldBeTransfer = null;
        public string _AmoutShouldBeBillPay = null;
        #endregion
    }
}
