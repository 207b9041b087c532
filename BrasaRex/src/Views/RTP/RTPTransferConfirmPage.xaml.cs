/*
 * Shows a confirmation summary for a request-to-pay transaction and, when the user confirms, sends
 * the confirmation to the server and routes the result. The constructor stores the mode and the
 * entity. Each OnAppearing rebuilds the summary rows and saves the payer and receiver icons in
 * fields. The button handler reads those fields and the mode, then either runs the payment at once
 * or pushes an OTP or PIN page whose nested callback runs the payment with the code the user
 * enters.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using BrasaRex.Services;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RTPTransferConfirmPage : ContentPage
    {
        /// <summary>
        /// Backing field for Page_Header; the setter raises a change notification so a bound header
        /// updates.
        /// </summary>
        string _pageHeader = "";
        public string Page_Header
        {
            get { return _pageHeader; }
            set
            {
                _pageHeader = value; OnPropertyChanged("Page_Header");
            }
        }

        public ImageSource iconresult { get; set; }
        public TransactionEntity _rtp { get; set; }

        /// <summary>
        /// Mode given by the caller. It switches the receiver label and the bill reference rows,
        /// and it is passed on to the payment call.
        /// </summary>
        RTPRequest currentMode;

        /// <summary>
        /// Filled in AfterInitialForms and passed on to the payment and OTP steps so later pages
        /// reuse the same icons; it stays null until the page has appeared once.
        /// </summary>
        ImageSource _fromAccountImageSource;
        ImageSource _toAccountImageSource;

        public RTPTransferConfirmPage(RTPRequest mode, TransactionEntity rtp)
        {
            _rtp = rtp;
            // Sets currentMode and the header text before the XAML elements are created.
            BeforeInitialForms(mode);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML bind to Page_Header and iconresult.
            BindingContext = this;
        }

        void RepeatButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The waiting sign is shown on the UI thread, and the server call then runs on a
            // background task.
            FullWaitingSign.ShowWaitingSign(this);
            System.Threading.Tasks.Task.Run(async () =>
            {
                // The returned entity's ConfirmFlow picks the next step: -1 pays directly, 1 asks
                // for a PIN, and any other value asks for an OTP.
                TransactionEntity transEntity = await PrinoMex.Current.Connection.ConfirmPaymentRTP();
                FullWaitingSign.RemoveWaitingSign(this);

                if (transEntity.IsError())
                {
                    // The handler is running inside Task.Run, so the error dialog is marshalled to
                    // the main thread.
                    Device.BeginInvokeOnMainThread (async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this,transEntity);
                    });
                    return;
                }

                // Built before the branch but used only by the OTP/PIN page; it captures the icon
                // fields as they are at this moment.
                var myOTPCallback = new MyOTPCallback(transEntity, currentMode, _fromAccountImageSource, _toAccountImageSource);
                if (transEntity.ConfirmFlow == -1)
                {
                    // No code is required in this flow, so the payment runs with the entity's OTP
                    // reference and an empty password.
                    await TransactionUtil.ExecuteRequestPaymentRTP(this, transEntity.OTPRef, "", transEntity, currentMode, _fromAccountImageSource, _toAccountImageSource);
                    return;
                }
                else
                {
                    var _header = StringResources.OTPPage_header_page;
                    // Defaults to the normal OTP flow and header; ConfirmFlow 1 switches both to
                    // the PIN variant.
                    var flow = BrasaRex.Views.Custom.SyrorelOTPBox.OTPFlow.Normal;
                    if (transEntity.ConfirmFlow == 1)
                    {
                        flow = BrasaRex.Views.Custom.SyrorelOTPBox.OTPFlow.PIN;
                        _header = StringResources.OTPBox_Pin;
                    }

                    ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(StringResources.button_back, _header, transEntity.OTPRef, myOTPCallback,flow);

                    // Page navigation must happen on the main thread.
                    Device.BeginInvokeOnMainThread (async delegate
                    {
                        await NavigationUtils.PushPageWithTabBar(this,otpPage);

                    });
                }
            });
        }

        void BeforeInitialForms(RTPRequest mode)
        {
            try
            {
                currentMode = mode;
                Page_Header = BrasaRex.Resources.RTPResources.RTP_Confrim;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs on every appearance. Clearing MainContent first stops rows from being duplicated
        /// when the page shows again, for example after the OTP page is popped.
        /// </summary>
        void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                if (_rtp != null)
                {
                    if(MainContent.Children.Count > 0)
                    {
                        MainContent.Children.Clear();
                    }

                    // The memo row is always built but is added only when Memo is non-empty.
                    var memoConfView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), BrasaRex.Resources.TransferResources.history_detail_note, _rtp.Memo);
                    var dateConfView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), BrasaRex.Resources.TransferResources.history_detail_transaction_dete, _rtp.TranDateTime.ToDateTimeStringFormat(true, false, 0));
                    var dueDateConfView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.dueDate.png"), BrasaRex.Resources.RTPResources.RTP_DueDate, _rtp.EndDate.ToDateStringFormat(0));
                    var rtpRefIDConfView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.rtpRefNo.png"), BrasaRex.Resources.RTPResources.RTP_RefNo, _rtp.RTPReferenceID);
                    var refConfView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), BrasaRex.Resources.TransferResources.history_detail_ref_no, _rtp.RefNo);

                    // The account number is trimmed before it is used for the icon lookup.
                    _fromAccountImageSource = AccountUtils.GetImagePromptPayDetail(_rtp.FrAccNo.Trim());
                    var payerConfView = new SYRORELConfirmView(_fromAccountImageSource, BrasaRex.Resources.RTPResources.RTP_Payer, _rtp.FrAccNameTH, new string[] { _rtp.FrAccNo });

                    var image_prompt = AccountUtils.GetImagePromptPayDetail(_rtp.ToAccNo.Trim());
                    var toAccountString = BrasaRex.Resources.RTPResources.RTP_Requester;
                    // For bill payments the receiver is labelled as the biller and gets a fixed
                    // reference icon instead of the looked-up one.
                    if(currentMode == RTPRequest.BillPayment)
                    {
                        toAccountString = BrasaRex.Resources.RTPResources.RTP_Biller;
                        image_prompt = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png");
                    }

                    _toAccountImageSource = image_prompt;
                    var receiverConfView = new SYRORELConfirmView(image_prompt, toAccountString, _rtp.ToAccNameTH, new string[] { _rtp.ToAccNo });

                    // Payer and receiver are paired in one arrow container, which is always the
                    // first row.
                    SYRORELConfirmArrow accountDetailViewContainer = new SYRORELConfirmArrow(payerConfView, receiverConfView);

                    MainContent.Children.Add(accountDetailViewContainer);

                    // Bill references appear only for bill payments, and each only when non-empty;
                    // only the Ref1 row carries an icon.
                    if (currentMode == RTPRequest.BillPayment)
                    {
                        if (!String.IsNullOrEmpty(_rtp.Ref1))
                        {
                            MainContent.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), BrasaRex.Resources.TransferResources.result_label_ref1, _rtp.Ref1, null, 15));
                        }
                        if (!String.IsNullOrEmpty(_rtp.Ref2))
                        {
                            MainContent.Children.Add(new SYRORELConfirmView(null, BrasaRex.Resources.TransferResources.result_label_ref2, _rtp.Ref2, null, 15));
                        }
                        if (!String.IsNullOrEmpty(_rtp.Ref3))
                        {
                            MainContent.Children.Add(new SYRORELConfirmView(null, BrasaRex.Resources.TransferResources.result_label_ref3, _rtp.Ref3, null, 15));
                        }
                    }

                    List<string> extraThirdRowView = new List<string>();

                    // A non-null fee adds one extra formatted line under the amount; with a null
                    // fee the amount row has no extra lines.
                    if (_rtp.TransferFee != null)
                    {
                        extraThirdRowView.Add(String.Format(BrasaRex.DTO.Struct.Amount.FormatAmountServiceFee, _rtp.TransferFee, "THB", BrasaRex.Resources.TransferResources.history_detail_service_fee));
                    };

                    var amountConfView = new SYRORELConfirmView
                        (ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                            BrasaRex.Resources.TransferResources.history_detail_amount,
                            _rtp.Amount.ToDisplayAmount() + " THB",
                            extraThirdRowView.ToArray());

                    // Rows are added in this order: accounts, references, amount, due date,
                    // reference number, date, memo.
                    MainContent.Children.Add(amountConfView);

                    MainContent.Children.Add(dueDateConfView);
                    MainContent.Children.Add(refConfView);
                    MainContent.Children.Add(dateConfView);
                    if (!String.IsNullOrEmpty(_rtp.Memo))
                    {
                        MainContent.Children.Add(memoConfView);
                    }
                }

                BindingContext = this;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The summary is rebuilt every time the page appears, not only once.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            AfterInitialForms();
        }

        /// <summary>
        /// The waiting sign stays up while the page is being popped.
        /// </summary>
        async void SyrorelBackNavigationBar_Clicked(System.Object sender, System.EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PopPage (this);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Receives back and confirm events from the OTP page and holds the data the payment call
        /// needs.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            TransactionEntity _transaction;
            RTPRequest current;

            ImageSource _fromAccountImageSource;
            ImageSource _toAccountImageSource;

            public MyOTPCallback(TransactionEntity transaction,RTPRequest mode, ImageSource fromAccountImageSource, ImageSource toAccountImageSource) : base()
            {
                _transaction = transaction;
                current = mode;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // Returns to the confirmation page, whose OnAppearing then rebuilds the summary.
                page.Navigation.PopAsync();
            }

            public async override System.Threading.Tasks.Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                // Uses the OTP reference supplied by the page rather than the one stored on the
                // transaction.
                bool executeResult = await TransactionUtil.ExecuteRequestPaymentRTP(page, otpReferenceNo, otpPasword, _transaction, current, _fromAccountImageSource, _toAccountImageSource);

                if (!executeResult)
                {
                    // On failure the entered code is cleared so the user can try again, and false
                    // is returned to the page.
                    page.ClearOTP();
                }
                return executeResult;
            }
        }



    }
}
