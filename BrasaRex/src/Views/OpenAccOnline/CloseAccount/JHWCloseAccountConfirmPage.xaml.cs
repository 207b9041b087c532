/*
 * Shows the confirmation screen for moving money out of an account and sends the transfer once the
 * user confirms. The constructor reads a TransactionEntity and the two accounts and adds rows to
 * MainLayout in this order: a from/to pair joined by an arrow, then the amount with any fee, the
 * reference number and the date. The confirm handler sends the request on a background task and
 * goes back to the UI thread to navigate or show an error. The account images built in the
 * constructor are reused on the result page.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    public partial class JHWCloseAccountConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept as fields so the success branch of ConfirmButton_Clicked can pass the same images
        /// to TransferResultPage.
        /// </summary>
        private ImageSource displayToAccountImage;
        private ImageSource displayFromAccountImage;

        /// <summary>
        /// Stored so the confirm handler can check the transaction type.
        /// </summary>
        private TransactionEntity _transaction;
        public bool _isPromptPay { get; set; }
        public bool _isMobileAtATM { get; set; }
        public bool _haveActivatedDebit { get; set; }
        public string toaccnoPromptPay { get; set; }
        private bool _isFavorite;

        public JHWCloseAccountConfirmPage(TransactionEntity transaction, AccountEntity fromAccount, AccountEntity toAccount,bool isPromptPay)
        {
            _transaction = transaction;
            _isPromptPay = isPromptPay;
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Recipient image: a circle account image normally, or the PromptPay image when
            // isPromptPay is true.
            if (!isPromptPay)
            {
                displayToAccountImage = AccountUtils.GetCircleAccountImage(toAccount);
            }
            else
            {
                displayToAccountImage = AccountUtils.GetImagePromptPay(toAccount, false, false);
            }

            string fromAccountName = "";
            string toAccountName = "";

            // Names come from the Thai fields only when the language is exactly "th"; any other
            // language uses the English fields.
            if (PrinoMex.Current.Language == "th")
            {
                fromAccountName = transaction.FrAccNameTH;
                toAccountName = transaction.ToAccNameTH;
            }
            else
            {
                fromAccountName = transaction.FrAccNameEN;
                toAccountName = transaction.ToAccNameEN;
            }

            // N2 gives two decimals with culture grouping, so 1234.5 becomes "1,234.50 THB" under
            // comma grouping.
            string transactionAmount = string.Format("{0:N2}", transaction.Amount) + " " + "THB";

            Color? additionalColor = null;
            var additionalLines = new List<string>();
            // The fee line is added whenever a fee is present, even a zero fee; the highlight
            // colour is set only when the fee is above zero.
            if (transaction.TransferFee != null)
            {
                // Variables
                string transferFeeAmount = string.Format("{0:N2}", transaction.TransferFee);
                string transferFeeCurrency = TransferResources.transfer_thb;

                // Service Fee
                additionalLines.Add("+" + TransferResources.confirm_service_fee_pattern.
                    Replace("{amount}", transferFeeAmount).
                    Replace("{currency}", transferFeeCurrency)
                    );

                if (transaction.TransferFee > 0)
                {
                    additionalColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            // Transfer Date
            var displayTransactionDateTime = "-";
            // With no transaction time the date row shows "-".
            if (transaction.TranDateTime != null)
            {
                displayTransactionDateTime = transaction.TranDateTime.Value.ToDateTimeStringFormat();
            }
            // Confirm
            var displayFromAccountTitle = TransferResources.confirm_label_from;
            displayFromAccountImage = AccountUtils.GetCircleAccountImage(fromAccount);
            var fromView = new SYRORELConfirmView(displayFromAccountImage,
                displayFromAccountTitle,
                fromAccountName,
                new string[] { AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) });

            // Selection
            var displayToAccountTitle = TransferResources.confirm_label_to;
            var toaccname = toAccountName;
            // The second argument is true only when ToAccNo, or an empty string if it is missing,
            // has exactly 15 characters.
            var toaccno = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, transaction.ToAccNo.GetValueOrDefault("").Length == 15);

            // For PromptPay the Thai name is used whatever the language, and the number is masked
            // unless IsEntryNo is set, in which case it is shown unchanged.
            if (_isPromptPay)
            {
                toaccname = transaction.ToAccNameTH;
                if (!PrinoMex.Current.IsEntryNo)
                {
                    toaccno = AccountUtils.GetTypeMaskAccountNoHyphen(transaction.ToAccNo);
                }
                else
                {
                    toaccno = transaction.ToAccNo;
                }
            }

            // Holds the displayed recipient name.
            toaccnoPromptPay = toaccname;
            var toView = new SYRORELConfirmView(displayToAccountImage,
                displayToAccountTitle,
                toaccname,
                new string[] { toaccno });

            // The from and to views are added together as one arrow row, so they appear above the
            // amount, memo and date rows.
            MainLayout.Children.Add(new SYRORELConfirmArrow(fromView, toView));

            // Amount
            var displayTransactionAmountTitle = TransferResources.confirm_label_amount;
            // Fee lines and the optional colour from above are shown under the amount.
            var amountView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), displayTransactionAmountTitle, transactionAmount, additionalLines.ToArray(), 15, 0, false, additionalColor);
            MainLayout.Children.Add(amountView);

            // Memo
            var displayTransactionMemo = transaction.RefNo;
            // The reference row shows the transaction's RefNo.
            var memoView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, displayTransactionMemo, null, 15, 0, false);
            MainLayout.Children.Add(memoView);
          

            // Transaction Date
            var dateView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, displayTransactionDateTime, null, 15, 0, false);
            MainLayout.Children.Add(dateView);

          
           

        }


        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // The button is disabled while a request is in flight, so repeated taps are ignored
            // until the error path enables it again.
            if (!ConfirmButton.IsEnabled)
                return;

            // Reset stack
            PrinoMex.Current.IsHistory = false;

            // Only TransferOwner and LoanOwner send a request; for any other type the tap does
            // nothing.
            if (_transaction.TransactionType == TransactionType.TransferOwner || _transaction.TransactionType == TransactionType.LoanOwner)
            {
                // Send to the server
                ConfirmButton.IsEnabled = false;
                FullWaitingSign.ShowWaitingSign(this);
                // The request runs off the UI thread, and every page or control update is posted
                // back through BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    var response = await PrinoMex.Current.Connection.FundTransfer(null, null, null);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);

                        if (response.IsError())
                        {
                            // With IsUnsuccessPage true this page is replaced by the failure page;
                            // otherwise an error dialog is shown and the button is enabled again
                            // so the user can retry.
                            if (response.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferUnsuccessPage(response), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                                ConfirmButton.IsEnabled = true;
                            }
                        }
                        else
                        {
                            // On success the result page gets the response, the favourite flag and
                            // both account images.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferResultPage(response, null, _isFavorite, this.displayFromAccountImage, this.displayToAccountImage), 1);
                        }
                    });
                });
            }
        }
    }
}
