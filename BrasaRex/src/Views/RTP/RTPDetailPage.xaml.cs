/*
 * Shows the details of one request-to-pay entry and lets the user act on it. The constructor
 * stores the entry and a mode, and BeforeInitialForms sets the header from that mode. On each
 * OnAppearing the entry is reloaded from the connection on a background task, then
 * AfterInitialForms rebuilds the detail rows and button visibility on the main thread. The repeat
 * and pay buttons call PrePaymentRTP and route the result to a limit page, a failure page, an
 * error dialog or RTPTransferConfirmPage. The edit button opens a TransferPage pre-filled from the
 * entry, and the back button either goes to the overview page or pops this page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Struct;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Maintenance;
using BrasaRex.Views.TransactionLimit;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RTPDetailPage : ContentPage
    {
        /// <summary>
        /// Holds the TransferPage built by EditButton_Clicked, so it is null until the edit button
        /// has been pressed once.
        /// </summary>
        private Transfer.TransferPage page = null;

        /// <summary>
        /// Stays NotSet until BeforeInitialForms runs in the constructor, and afterwards drives the
        /// header, which buttons show, which rows are built and the mode handed to the confirm and
        /// callback objects.
        /// </summary>
        private RTPRequest currentMode = RTPRequest.NotSet;
        /// <summary>
        /// Filled from the part of a PrePaymentRTP error message after the first colon, then passed
        /// on to TransactionLimitMain.
        /// </summary>
        public string Available { get; set; } = null;
        /// <summary>
        /// Filled from the part of a PrePaymentRTP error message before the first colon, and shown
        /// as the alert text when the code is M0520.
        /// </summary>
        public string Message { get; set; } = null;
        private string _pageHeader = "";
        /// <summary>
        /// Bound header text; the setter raises the change notification only when the value really
        /// changes, so setting the same text twice fires nothing.
        /// </summary>
        public string Page_Header
        {
            set
            {
                if (_pageHeader != value)
                {
                    _pageHeader = value;
                    OnPropertyChanged(nameof(Page_Header));
                }
            }
            get
            {
                return _pageHeader;
            }
        }

        private bool _isBtnVisible;
        /// <summary>
        /// Bindable flag that follows the same compare-then-notify pattern as Page_Header.
        /// </summary>
        public bool IsBtnVisible
        {
            set
            {
                if(_isBtnVisible != value)
                {
                    _isBtnVisible = value;
                    OnPropertyChanged(nameof(IsBtnVisible));
                }
            }
            get
            {
                return _isBtnVisible;
            }
        }
        private ImageSource _iconresult;

        /// <summary>
        /// Status icon for the bound view, set from the reloaded entry's imgStatus each time
        /// AfterInitialForms runs.
        /// </summary>
        public ImageSource iconresult
        {
            set
            {
                if(_iconresult != value)
                {
                    _iconresult = value;
                    OnPropertyChanged(nameof(iconresult));
                }
            }
            get
            {
                return _iconresult; 
            }
        }

        /// <summary>
        /// Current entry; OnAppearing replaces it with the entry returned by GetTransactionRTP, so
        /// after loading it is no longer the object passed to the constructor.
        /// </summary>
        public RTPTransactionEntity _rtp { set; get; }
        /// <summary>
        /// Keeps the entry passed to the constructor even after _rtp is replaced by the reload;
        /// AfterInitialForms reads IsBlackList from this one, not from the reloaded entry.
        /// </summary>
        public RTPTransactionEntity _rtpOriginal { set; get; }

        private bool _isBtnTransferVisible;

        /// <summary>
        /// Controls the bill-payment button; AfterInitialForms sets it true only in BillPayment
        /// mode and clears it again for closed or blacklisted entries.
        /// </summary>
        public bool IsBtnBillpayVisible
        {
            set
            {
                if (_isBtnBillpayVisible != value)
                {
                    _isBtnBillpayVisible = value;
                    OnPropertyChanged(nameof(IsBtnBillpayVisible));
                }
            }
            get
            {
                return _isBtnBillpayVisible;
            }
        }

        private bool _isBtnBillpayVisible;

        /// <summary>
        /// Controls the transfer button; AfterInitialForms sets it true only in BillTransfer mode,
        /// with the same status checks as the bill-payment flag.
        /// </summary>
        public bool IsBtnTransferVisible
        {
            set
            {
                if (_isBtnTransferVisible != value)
                {
                    _isBtnTransferVisible = value;
                    OnPropertyChanged(nameof(IsBtnTransferVisible));
                }
            }
            get
            {
                return _isBtnTransferVisible;
            }
        }

        /// <summary>
        /// Both entry fields start as the same object. The mode is applied before
        /// InitializeComponent so the header value is already set when the XAML is built, and
        /// BindingContext is set to the page itself so the XAML binds to the properties above.
        /// </summary>
        public RTPDetailPage(RTPRequest mode, RTPTransactionEntity rtp)
        {
            _rtp = rtp;
            _rtpOriginal = rtp;
            BeforeInitialForms(mode);
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            
        }

        /// <summary>
        /// Does something only in BillTransfer mode; in any other mode the waiting sign is shown
        /// and nothing else happens. The PrePaymentRTP call and the handling of its result match
        /// PayButton_Clicked, except that Available goes into the second argument of
        /// TransactionLimitMain.
        /// </summary>
        private void RepeatButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            if (currentMode == RTPRequest.BillTransfer)
            {
                // Uses the transfer type unless the entry itself is a bill payment, so the type
                // sent follows the entry's RTPType rather than the page mode.
                TransactionType tranType = TransactionType.TransferRequestRTP;

                if (_rtp.RTPType == RTPType.BillPayment)
                {
                    tranType = TransactionType.PaymentRequestRTP;
                }

                // The call runs on a worker thread, so every UI change below is queued through
                // Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    // A null RequestAmount is sent as 0 and formatted with ToDisplayAmount.
                    var result = await PrinoMex.Current.Connection.PrePaymentRTP(
                        tranType.ToString(),
                        _rtp.RTPreferenceid,
                        _rtp.SendingProxyId,
                        _rtp.RequestAmount.GetValueOrDefault(0M).ToDisplayAmount()
                        );

                    // Only codes M0520, M0521 and M0522 with a non-blank message are split into
                    // Message and Available; any other code skips straight to the branches below.
                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage)
                        && (result.ErrorCode == "M0520" || result.ErrorCode == "M0521" || result.ErrorCode == "M0522"))
                    {
                        // For a message "Text:500.00" this gives Message "Text" and a second part
                        // "500.00"; any parts after a second colon are ignored.
                        string[] arrList = result.ErrorMessage.Split(':');

                        Message = arrList[0];

                        if (arrList.Length > 1)
                        {
                            if (result.ErrorCode == "M0520")
                            {
                                Available = arrList[1];
                            }
                            else
                            {
                                // For M0521 and M0522 the amount is stored with a leading ": ", so
                                // "500.00" becomes ": 500.00", while "0.00" becomes "0".
                                Available = arrList[1] != "0.00" ? $": {arrList[1]}" : "0";
                            }
                        }
                        else
                        {
                            // A message with no colon cannot be split into text and amount, so the
                            // raw result is shown as an error dialog and processing stops.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);

                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                            
                            return;
                        }
                    }

                    // M0520 asks the user to confirm, and on OK opens TransactionLimitMain from
                    // this page with the parsed Available value.
                    if (result.ErrorCode == "M0520")
                    {
                        FullWaitingSign.RemoveWaitingSign(this);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await this.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new TransactionLimitMain("RTPDetailPage", Available, null));
                            }
                        });
                    }
                    else if (result.ErrorCode == "M0537" || result.ErrorCode == "M0522")
                    {
                        // M0537 and M0522 go to a failure page that shows the full server message,
                        // not the parsed Message.
                        Device.BeginInvokeOnMainThread
                        (
                            async () =>
                            {
                                string titile = TransactionLimitResources.content_unsuccessful_transaction;
                                string detail = result.ErrorMessage;
                                ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                                FullWaitingSign.RemoveWaitingSign(this);

                                await NavigationUtils.PushAndRemoveNavigationStack(
                                    this,
                                    new TransactionCorrectPage(
                                        titile,
                                        detail,
                                        image
                                        ),
                                    1
                                    );
                            }
                        );
                    }
                    else
                    {
                        //Check have error or not
                        FullWaitingSign.RemoveWaitingSign(this);
                        // This branch also receives M0521 and every other code, so IsError decides
                        // between the error dialog and the confirm page.
                        if (result.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                            return;
                        }

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The confirm page receives the page mode and the whole PrePaymentRTP
                            // result.
                            Page page = new RTPTransferConfirmPage(currentMode, result);
                            await NavigationUtils.PushPageWithTabBar(this, page);
                        });
                        
                    }
                });

            }
        }

        /// <summary>
        /// Runs in any mode, unlike RepeatButton_Clicked. It picks the transaction type from the
        /// entry's RTPType, calls PrePaymentRTP on a worker thread and sorts the result by error
        /// code in the same order as the repeat handler.
        /// </summary>
        private void PayButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            var tranType = TransactionType.TransferRequestRTP;
            if (_rtp.RTPType == RTPType.BillPayment)
            {
                tranType = TransactionType.PaymentRequestRTP;
            }

            Task.Run(async () =>
            {
                // The amount sent is RequestAmount formatted for display, with 0 used when it has
                // no value.
                var result = await PrinoMex.Current.Connection.PrePaymentRTP(
                        tranType.ToString(),
                        _rtp.RTPreferenceid,
                        _rtp.SendingProxyId,
                         _rtp.RequestAmount.GetValueOrDefault(0M).ToDisplayAmount()
                        );

                // Only M0520, M0521 and M0522 messages are split on ':'; "Text:1,000.00" yields
                // Message "Text" and Available "1,000.00" for M0520, or ": 1,000.00" for the other
                // two codes.
                if (!string.IsNullOrWhiteSpace(result.ErrorMessage)
                    && (result.ErrorCode == "M0520" || result.ErrorCode == "M0521" || result.ErrorCode == "M0522"))
                {
                    string[] arrList = result.ErrorMessage.Split(':');

                    Message = arrList[0];

                    if (arrList.Length > 1)
                    {
                        if (result.ErrorCode == "M0520")
                        {
                            Available = arrList[1];
                        }
                        else
                        {
                            Available = arrList[1] != "0.00" ? $": {arrList[1]}" : "0";
                        }
                    }
                    else
                    {
                        // With no colon there is no amount to show, so the result goes straight to
                        // the error dialog and the handler returns before any later branch.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);

                            await ErrorUtils.ShowErrorDialog(this, result);
                        });

                        return;
                    }
                }

                // Here Available is passed as the third argument of TransactionLimitMain, where
                // the repeat handler passes it as the second.
                if (result.ErrorCode == "M0520")
                {
                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (await this.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new TransactionLimitMain("RTPDetailPage", null, Available));
                        }
                    });
                }
                else if (result.ErrorCode == "M0537" || result.ErrorCode == "M0522")
                {
                    // Failure page built from the fixed unsuccessful-transaction title, the server
                    // message and a failure image.
                    Device.BeginInvokeOnMainThread
                    (
                        async () =>
                        {
                            string titile = TransactionLimitResources.content_unsuccessful_transaction;
                            string detail = result.ErrorMessage;
                            ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                            FullWaitingSign.RemoveWaitingSign(this);

                            await NavigationUtils.PushAndRemoveNavigationStack(
                                this,
                                new TransactionCorrectPage(
                                    titile,
                                    detail,
                                    image
                                    ),
                                1
                                );
                        }
                    );
                }
                else
                {
                    //Check have error or not
                    FullWaitingSign.RemoveWaitingSign(this);
                    // Codes that reach this branch, M0521 included, show the error dialog whenever
                    // IsError reports an error; otherwise the result opens the confirm page.
                    if (result.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        });
                        return;
                    }
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Page page = new RTPTransferConfirmPage(currentMode, result);
                        await NavigationUtils.PushPageWithTabBar(this, page);
                    });
                }
            });
        }

        /// <summary>
        /// Opens a TransferPage pre-filled from the entry, with an RTPPaymentCallback carrying the
        /// entry and the mode. The waiting sign is removed only after the push has been awaited.
        /// </summary>
        private async void EditButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            // The callback gets the entry and the mode, so TransferPage can report back against
            // this request.
            RTPPaymentCallback paymentResult = new RTPPaymentCallback(_rtp, currentMode);

            var toAccount = new AccountEntity();
            // The receiving side of the entry becomes the transfer target, keyed by its proxy id.
            toAccount.AccNo = _rtp.ReceivingProxyId;
            toAccount.AccName = _rtp.ReceivingAccountName;

            var fromAccount = new AccountEntity();
            fromAccount.AccNo = _rtp.SendingProxyId;
            // The from-account name is filled from SendingAccountNo, not from SendingAccountName.
            fromAccount.AccName = _rtp.SendingAccountNo;
            // A null RequestAmount turns into an empty string through Nullable ToString. Both page
            // states are EnterAmount, so the transfer page starts and stays on amount entry.
            page = new TransferPage("", StringResources.button_back, toAccount, fromAccount, _rtp.RequestAmount.ToString(), paymentResult, TransferPage.TransferPageState.EnterAmount, TransferPage.TransferPageState.EnterAmount, null, true);
            // Both accounts are marked fixed after construction, so the user can only change the
            // amount.
            page.ForceAllowChangeFromAccount = true;
            page.FixedToAccount = true;
            page.FixedFromAccount = true;

            await NavigationUtils.PushPageWithTabBar(this, page);
            FullWaitingSign.RemoveWaitingSign(this);

        }

        /// <summary>
        /// Stores the mode and picks the header text for the three known modes; any other mode,
        /// NotSet included, leaves the header empty. An exception is caught and ignored, which
        /// would leave the header unset.
        /// </summary>
        private void BeforeInitialForms(RTPRequest mode)
        {
            try
            {
                currentMode = mode;
                switch (mode)
                {
                    case RTPRequest.SendRequestTransferList:
                        {
                            Page_Header = RTPResources.Menu3Detail;
                            break;
                        }
                    case RTPRequest.BillTransfer:
                        {
                            Page_Header = RTPResources.Menu4Detail;
                            break;
                        }
                    case RTPRequest.BillPayment:
                        {
                            Page_Header = RTPResources.Menu5Detail;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds the detail rows from the reloaded entry. Rows are added to MainContent in this
        /// order: requester/payer arrow, bill references, amount, due date, transaction date,
        /// optional note, status. Button flags are set from the mode first and then cleared for
        /// closed entries. Nothing is built when _rtp is null, and any exception stops the build
        /// where it is, keeping the rows added so far.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                if (_rtp != null)
                {
                    iconresult = _rtp.imgStatus;

                    //Remove all view craete again
                    MainContent.Children.Clear();
                    // First pass at the buttons from the mode alone: only BillPayment shows the
                    // bill-pay button and only BillTransfer shows the transfer button.
                    if (currentMode == RTPRequest.BillPayment)
                    {
                        IsBtnTransferVisible = false;
                        IsBtnBillpayVisible = true;
                    }
                    else if (currentMode == RTPRequest.BillTransfer)
                    {
                        IsBtnTransferVisible = true;
                        IsBtnBillpayVisible = false;
                    }
                    else
                    {
                        IsBtnTransferVisible = false;
                        IsBtnBillpayVisible = false;
                    }

                    // The note row is built here but added near the end, and only when
                    // AdditionNote is not empty.
                    var AdditionNoteView = new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), //Icon
                        TransferResources.history_detail_note,                                     //Label
                        _rtp.AdditionNote,                                                  //Value                            
                        null, //Fee 
                        0, //Left Padding
                        0//Right Padding
                        );

                    var TimeConVertView = new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), //Icon
                        TransferResources.history_detail_transaction_dete,                                     //Label
                        _rtp.TransDateTimeDisplay,                                                 //Value                            
                        null, //Fee 
                        0, //Left Padding
                        0//Right Padding
                        );
                    // ToDateStringFormat(0) is applied to ExpiryDate for the due-date row.
                    var DueDateView = new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.dueDate.png"), //Icon
                       RTPResources.RTP_DueDate,                                     //Label
                        _rtp.ExpiryDate.ToDateStringFormat(0),                                                 //Value                            
                        null, //Fee 
                        0, //Left Padding
                        0//Right Padding
                        );
                    var labelText = TransferResources.history_detail_ref_no;
                    var img = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png");
                    // The two bill modes use the RTP reference label and icon; other modes keep
                    // the history reference label.
                    if (currentMode == RTPRequest.BillTransfer || currentMode == RTPRequest.BillPayment)
                    {
                        labelText = RTPResources.RTP_RefNo;
                        img = ImageSource.FromResource("BrasaRex.Images.Transfer.rtpRefNo.png");
                    }
                    // This reference row is built but never added to MainContent, so it does not
                    // appear in the list.
                    var refView = new SYRORELConfirmView(
                        img, //Icon
                        labelText,                                     //Label
                        _rtp.RTPreferenceid,                                                 //Value                            
                        null, //Fee 
                        0, //Left Padding
                        0//Right Padding
                        );
                    var statusView = new SYRORELConfirmView(
                    _rtp.imgStatusDetail, //Icon
                    RTPResources.Status,                                     //Label
                    _rtp.StatusConfirm,                                                 //Value                            
                    null, //Fee 
                    0, //Left Padding
                    0//Right Padding
                    );

                   

                    // The status text is compared against RTP_Status formatted with each final
                    // state. A match, a PARTIAL_PAID or PAID_OVER status, or a blacklist flag on
                    // the original entry hides both action buttons, overriding the mode-based
                    // choice above.
                    if (_rtp.Status == string.Format(RTPResources.RTP_Status, RTPResources.RTP_Expire) ||
                        _rtp.Status == string.Format(RTPResources.RTP_Status, RTPResources.RTP_Success) ||
                        _rtp.Status == string.Format(RTPResources.RTP_Status, RTPResources.RTP_UnSuccess) ||
                        _rtp.RTPStatus == RTPSendStatus.PARTIAL_PAID ||
                        _rtp.RTPStatus == RTPSendStatus.PAID_OVER ||
                        _rtpOriginal.IsBlackList.GetValueOrDefault(false))
                    {
                        IsBtnTransferVisible = false;
                        IsBtnBillpayVisible = false;
                    }

                    // The left side of the arrow shows the requester's proxy image, or a fixed
                    // reference icon and the Biller label in BillPayment mode.
                    var imageFrom = AccountUtils.GetImagePromptPayDetail(_rtp.SendingProxyId);
                    var titleFrom = RTPResources.RTP_Requester;
                    if (currentMode == RTPRequest.BillPayment)
                    {
                        imageFrom = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png");
                        titleFrom = RTPResources.RTP_Biller;
                    }

                    // The proxy id is passed as a one-item sub-line under the account name.
                    var accountFrom = new SYRORELConfirmView(
                    imageFrom, //Icon
                    titleFrom,                                     //Label
                    _rtp.SendingAccountName,                                                 //Value  
                    new string[] { _rtp.SendingProxyId },
                    0, //Left Padding
                    0//Right Padding
                    );
                    var accountTo = new SYRORELConfirmView(
                    AccountUtils.GetImagePromptPayDetail(_rtp.ReceivingProxyId), //Icon
                    RTPResources.RTP_Payer,                                     //Label
                    _rtp.ReceivingAccountName,                                                 //Value 
                    new string[] { _rtp.ReceivingProxyId },
                    0, //Left Padding
                    0//Right Padding
                    );

                    // The arrow view is added first so the from/to pair heads the list.
                    var arrowView = new SYRORELConfirmArrow(accountFrom, accountTo, 0, 15);

                    //arrowView -AccountFrom/AccountTo
                    MainContent.Children.Add(arrowView);
                    // Each non-empty bill reference adds one indented row (left padding 15); only
                    // the first one carries an icon.
                    if (currentMode == RTPRequest.BillPayment)
                    {
                        if (!string.IsNullOrEmpty(_rtp.BillReference1))
                        {
                            var ref1 = new SYRORELConfirmView(
                           ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), //Icon
                           TransferResources.result_label_ref1,                                     //Label
                           _rtp.BillReference1,                                                 //Value  
                           null,
                           15, //Left Padding
                           0//Right Padding
                           );
                            MainContent.Children.Add(ref1);
                        }
                        if (!string.IsNullOrEmpty(_rtp.BillReference2))
                        {
                            var ref1 = new SYRORELConfirmView(
                           null, //Icon
                           TransferResources.result_label_ref2,                                     //Label
                           _rtp.BillReference2,                                                 //Value  
                           null,
                           15, //Left Padding
                           0//Right Padding
                           );
                            MainContent.Children.Add(ref1);
                        }
                        if (!string.IsNullOrEmpty(_rtp.BillReference3))
                        {
                            var ref1 = new SYRORELConfirmView(
                           null, //Icon
                           TransferResources.result_label_ref3,                                     //Label
                           _rtp.BillReference3,                                                 //Value  
                           null,
                           15, //Left Padding
                           0//Right Padding
                           );
                            MainContent.Children.Add(ref1);
                        }

                    }
                    //Amount
                    var feeListView = new List<string>();
                    // Other modes show FeeDisplay; bill modes sum the receiver and requester fees,
                    // treating a missing one as 0, so 5 and 2.50 give 7.50 formatted by
                    // ToDisplayAmount.
                    var feeDisplay = _rtp.FeeDisplay;
                    if (currentMode == RTPRequest.BillPayment || currentMode == RTPRequest.BillTransfer)
                    {
                        feeDisplay = (_rtp.TransfereeFeeReceiver.GetValueOrDefault(0)
                            + _rtp.TransfereeFeeRequester.GetValueOrDefault(0)).ToDisplayAmount();
                    }
                    // The single fee line is built from Amount.FormatAmountServiceFee with the
                    // fee, the currency text and the service-fee label.
                    feeListView.Add($"{string.Format(Amount.FormatAmountServiceFee, (feeDisplay), TransferResources.transfer_thb, TransferResources.history_detail_service_fee)}");

                    var AmountView = new SYRORELConfirmView(
                         ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), //Icon
                        TransferResources.history_detail_amount,                                     //Label
                      _rtp.AmountDisplay + " THB",                                                 //Value                            
                        feeListView.ToArray(), //Fee 
                        0, //Left Padding
                        0//Right Padding
                        );
                    // For the two bill modes the amount row is replaced by one with no fee lines,
                    // so the fee worked out above is shown only in the other modes.
                    if (currentMode == RTPRequest.BillPayment || currentMode == RTPRequest.BillTransfer)
                    {
                        AmountView = new SYRORELConfirmView(
                         ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), //Icon
                        TransferResources.history_detail_amount,                                     //Label
                      _rtp.AmountDisplay + " THB",                                                 //Value                            
                        null, //Fee 
                        0, //Left Padding
                        0//Right Padding
                        );
                    }

                    MainContent.Children.Add(AmountView);

                    //Time
                    MainContent.Children.Add(DueDateView);
                    MainContent.Children.Add(TimeConVertView);

                    //AdditionNote
                    if (!string.IsNullOrEmpty(_rtp.AdditionNote))
                    {
                        MainContent.Children.Add(AdditionNoteView);
                    }

                    MainContent.Children.Add(statusView);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each time the page appears the entry is fetched again and the rows are rebuilt. The
        /// fetch runs on a background task, and its errors or exceptions show a dialog and then pop
        /// the page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            //Waiting for geting Data
            Task.Run(async () =>
            {
                // The waiting sign is shown from inside the background task and removed by
                // whichever main-thread path finishes.
                FullWaitingSign.ShowWaitingSign(this);
                try
                {
                    // StartNew with an async lambda returns the outer task; awaiting it yields the
                    // inner task, which WaitAll then blocks on until the fetch has finished and
                    // _rtp has been replaced.
                    Task taskNotTran = await Task.Factory.StartNew(async () =>
                    {
                        // The lookup uses the sending proxy when this user is the requester and
                        // the receiving proxy otherwise, always with the same reference id.
                        if(_rtp.Txntype == RTPTxnType.REQUESTER)
                        {
                            _rtp = await PrinoMex.Current.Connection.GetTransactionRTP(_rtp.RTPreferenceid, _rtp.SendingProxyId);
                        }
                        else
                        {
                            _rtp = await PrinoMex.Current.Connection.GetTransactionRTP(_rtp.RTPreferenceid, _rtp.ReceivingProxyId);
                        }
                    });

                    Task.WaitAll(taskNotTran);

                    //Check have error or not
                    if (_rtp.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            await ErrorUtils.ShowErrorDialog(this, _rtp);

                            await LogOutAndClose();
                        });

                        return;
                    }
                   
                    // Rows are built on the main thread because they add views to MainContent.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //Set another more data
                        AfterInitialForms();
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                catch (Exception ex)
                {
                    // Any exception during the fetch shows its message and then pops the page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await this.DisplayAlert(null, ex.Message, StringResources.button_ok);

                        await LogOutAndClose();
                    });
                }
            });
            // Runs right after the task is started, not after loading finishes, so the
            // notification info is cleared whether or not the fetch succeeds.
            PushNotificationInfo.Current = null;
        }

        /// <summary>
        /// Only pops this page off the navigation stack and returns the popped page.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return this.Navigation.PopAsync();
        }

        /// <summary>
        /// When the app flag IsNewOverviewGridPage is set the back bar goes to the overview page;
        /// otherwise it pops this page.
        /// </summary>
        private async void SyrorelBackNavigationBar_Clicked(object sender, EventArgs e)
        {
            if (PrinoMex.Current.IsNewOverviewGridPage)
            {
                NavigationUtils.GoToOverviewPage();
            }
            else
            {
                await LogOutAndClose();
            }
        }



        


    }
}
