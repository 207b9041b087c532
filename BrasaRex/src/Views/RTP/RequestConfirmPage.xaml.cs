/*
 * Shows a confirmation screen for a request-to-pay transaction and submits it once the user
 * confirms. The constructor stores the transaction, requester and payer, loads the XAML, then
 * fills MainContent with confirm rows: a sender-to-receiver arrow, the amount with an optional fee
 * line, due date, reference number, submission date, and the note only when it is non-empty.
 * Confirming calls ConfirmSendRTP off the UI thread. Depending on the response, it shows an error
 * page or dialog, executes the request with no OTP, or opens an OTP or PIN page whose callback
 * carries the stored data. The back bar pops the page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestConfirmPage : ContentPage
    {
        /// <summary>
        /// The page is its own BindingContext, so the setters raise OnPropertyChanged to refresh
        /// any XAML bound to these properties.
        /// </summary>
        private string _pageHeader = "";
        public string Page_Header
        {
            get { return _pageHeader; }
            set { _pageHeader = value; OnPropertyChanged("Page_Header"); }
        }
        private bool _isBtnVisible;
        public bool IsBtnVisible
        {
            get { return _isBtnVisible; }
            set { _isBtnVisible = value; OnPropertyChanged("IsBtnVisible"); }
        }

        /// <summary>
        /// Kept after construction because ConfirmButton_Clicked passes them on to the OTP callback
        /// or to ExecuteRequestSendRTP.
        /// </summary>
        private RTPTransactionEntity _transaction;
        private RTPRegisterInfoEntity _fromAccount;
        private AccountEntity _toAccount;
        /// <summary>
        /// Set only in AfterInitialForms from the proxy ids, then reused by ConfirmButton_Clicked;
        /// if that setup fails early they stay null.
        /// </summary>
        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;
        /// <summary>
        /// Taken from PrinoMex.Current once, when the page is created.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public RequestConfirmPage(RTPTransactionEntity transaction,
            RTPRegisterInfoEntity fromAccount, AccountEntity toAccount)
        {
            // Fields must be set before AfterInitialForms, which reads _transaction, and
            // InitializeComponent must run first so MainContent exists.
            BeforeInitialForms(transaction, fromAccount, toAccount);
            InitializeComponent();
            AfterInitialForms();
        }
        private void BeforeInitialForms(RTPTransactionEntity transaction,
            RTPRegisterInfoEntity fromAccount, AccountEntity toAccount)
        {
            try
            {
                this._transaction = transaction;
                this._fromAccount = fromAccount;
                this._toAccount = toAccount;
            }
            catch (Exception ex)
            {
            }
        }
        private void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                // Binding to the page itself lets XAML bind directly to Page_Header and
                // IsBtnVisible.
                BindingContext = this;

                var view_NoteAdd = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
                    BrasaRex.Resources.RTPResources.transaction_AdditionalNote, _transaction.AdditionNote);

                var view_TransferDate = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                    BrasaRex.Resources.RTPResources.transaction_TransactionDate, _transaction.SubmitDate.ToDateTimeStringFormat());

                var view_DueDate = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.dueDate.png"),
                    BrasaRex.Resources.RTPResources.transaction_DueDate, _transaction.ExpiryDate.ToDateStringFormat());

                var view_Transfer_RefNo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                    BrasaRex.Resources.RTPResources.transaction_RefNo, _transaction.TransCode);;

                _fromAccountImageSource = AccountUtils.GetImagePromptPayDetail(_transaction.SendingProxyId);
                var view_Sender_PayID = new SYRORELConfirmView(_fromAccountImageSource,
                BrasaRex.Resources.RTPResources.transaction_Requester, _fromAccount.ProxyID);

                _toAccountImageSource = AccountUtils.GetImagePromptPayDetail(_transaction.ReceivingProxyId);
                var view_Receiver_PayID = new SYRORELConfirmView(_toAccountImageSource,
                    BrasaRex.Resources.RTPResources.transaction_Payer, _transaction.ReceivingProxyId);

                var view_arrow = new SYRORELConfirmArrow(view_Sender_PayID, view_Receiver_PayID, 0, 15);
                // Added first, so the sender and receiver pair sits above all other rows.
                MainContent.Children.Add(view_arrow);

                // Extra lines shown under the amount; when SenderFee has no value the array passed
                // is empty.
                var view_AmountList = new System.Collections.Generic.List<string>();
                if (_transaction.SenderFee.HasValue)
                {
                    // The placeholders in the resource pattern are filled in. For example, a
                    // SenderFee of 12.5 formats with N2 as "12.50" in {amount}, and {currency}
                    // gets the transfer_thb text, with "+" in front.
                    view_AmountList.Add(("+" + BrasaRex.Resources.RTPResources.transaction_SenderFee_pattern).Replace(
                        "{amount}", string.Format("{0:N2}", _transaction.SenderFee)).Replace("{currency}",
                        BrasaRex.Resources.TransferResources.transfer_thb));
                }
                var view_Amount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                    BrasaRex.Resources.RTPResources.transaction_Amount, _transaction.RequestAmount.ToDisplayAmount() + " THB", view_AmountList.ToArray());

                // Rows appear in the order they are added here.
                MainContent.Children.Add(view_Amount);
                MainContent.Children.Add(view_DueDate);
                MainContent.Children.Add(view_Transfer_RefNo);
                MainContent.Children.Add(view_TransferDate);

                // The note view is always built, but it is shown only when a note exists.
                if (!string.IsNullOrEmpty(_transaction.AdditionNote))
                    MainContent.Children.Add(view_NoteAdd);
            }
            catch (Exception ex)
            {
            }
        }

        private void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Shown on the UI thread before the background call. It is removed as soon as the
                // response arrives, before any branch runs.
                FullWaitingSign.ShowWaitingSign(this);
                // Keeps the network call off the UI thread. Every navigation or dialog below is
                // marshalled back with BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    var response = new RTPTransactionEntity();
                    response = await connection.ConfirmSendRTP();
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (response.IsError())
                    {
                        // The server decides between a full result page and a dialog that leaves
                        // the user on this page.
                        if (response.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new
                                    TransferUnsuccessPage(response), 1);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                            });
                        }
                        return;
                    }

                    var selectTransactionCallback = new MyOTPCallback(this._transaction,
                        this._fromAccount, _toAccount, _fromAccountImageSource, _toAccountImageSource);
                    if (response.ConfirmFlow == -1) // ข้าม OTP ไม่ต้องกรอก OTP
                    {
                        // The OTP argument is an empty string, and the response's OTPReference is
                        // still forwarded.
                        await TransactionUtil.ExecuteRequestSendRTP(this, response.OTPReference, "", 
                            _transaction, _fromAccount, _toAccount, 
                            _fromAccountImageSource, _toAccountImageSource);
                        return;
                    }
                    // A ConfirmFlow of 1 switches to PIN entry with the PIN header. Any value
                    // other than -1 or 1 keeps the normal OTP mode and header.
                    var modeReference = BrasaRex.Resources.StringResources.OTPPage_header_page;
                    var mode_OTP= SyrorelOTPBox.OTPFlow.Normal;
                    if (response.ConfirmFlow == 1)
                    {
                        mode_OTP = SyrorelOTPBox.OTPFlow.PIN;
                        modeReference = BrasaRex.Resources.StringResources.OTPBox_Pin;
                    }
                    var otpPage = new ConfirmOTPNewPage(BrasaRex.Resources.StringResources.button_back,
                        modeReference, response.OTPReference, selectTransactionCallback, mode_OTP);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithTabBar(this, otpPage);
                    });
                    return;
                });
            }
            catch (Exception ex)
            {
            }
        }

        Task<Page> LogOutAndClose()
        {
            // Only pops this page off the navigation stack.
            return Navigation.PopAsync();
        }

        private async void SyrorelBackNavigationBar_Clicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }
    }
}
