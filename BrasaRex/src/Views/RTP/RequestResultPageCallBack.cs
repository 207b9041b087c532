/*
 * Fills a transfer result page after a request-to-pay has been sent. The page's source data is
 * cast to an RTP transaction, and rows are added for the requester, payer, amount, due date,
 * reference and an optional note. AddDataRow writes each row into the on-screen content, the
 * receipt content, or both. The requester, payer and amount rows go only to the receipt, because
 * the page's own setter methods draw them on screen. The two accounts and their images come
 * through the constructor; the transaction is set only when OnLoadFormAction runs.
 */
using BrasaRex.DTO;
using BrasaRex.IServices;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RTP
{
    public class RequestResultPageCallBack : ITransferResultPage
    {
        RTPRegisterInfoEntity FromAccount;
        AccountEntity ToAccount;
        RTPTransactionEntity Transaction;
        ImageSource _fromAccountImageSource;
        ImageSource _toAccountImageSource;

        public RequestResultPageCallBack(RTPRegisterInfoEntity __fromAccount, AccountEntity __toAccount,ImageSource fromAccountImageSource,ImageSource toAccountImageSource)
        {
            this.FromAccount = __fromAccount;
            this.ToAccount = __toAccount;
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }

        public void OnLoadFormAction(TransferResultPage page, AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel, CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel, AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction)
        {
            // The cast throws InvalidCastException if the page was opened with source data of
            // another type.
            this.Transaction = (RTPTransactionEntity)page._sourceData;

            MainHeaderLabel.Text = RTPResources.transaction_Request_Successful;
            ReceiptHeaderLabel.Text = RTPResources.transaction_receipt_Request_Successful;

            MainAction.IsVisible = true;
            FavoriteAction.IsVisible = false;

            MainTransactionDateLabel.Text = Transaction.SubmitDate.ToDateTimeStringFormat(true, false);
            ReceiptTransactionDateLabel.Text = Transaction.SubmitDate.ToDateTimeStringFormat(true, false);

            // The receipt shows the masked proxy ID, while the page's from-account panel gets the
            // unmasked PromptPay text.
            var maskAccountFrom = AccountUtils.GetDisplayAccountNoMask(FromAccount.ProxyID, TransactionType.TransferP2PCitizen);
            // The eighth argument is addScreen=false, so this row goes only into the receipt; the
            // next line fills the screen instead.
            AddDataRow(ReceiptMainContent, MainContent, RTPResources.transaction_Requester, Transaction.SendingAccountName, new string[] { AccountUtils.GetFormatPromptPayRTP(FromAccount) }, new string[] { maskAccountFrom }, new Thickness(40, 17, 20, 0), false);
            page.SetFromAccountData(RTPResources.transaction_Requester, Transaction.SendingAccountName, AccountUtils.GetFormatPromptPayRTP(FromAccount), _fromAccountImageSource);

            string maskAccountTo = AccountUtils.GetDisplayAccountNoMask(Transaction.ReceivingProxyId, TransactionType.TransferP2PCitizen);
            // The payer has no register entity of its own, so a temporary one is built from the
            // transaction's receiving proxy ID and type, only for formatting.
            AddDataRow(ReceiptMainContent, MainContent, RTPResources.transaction_Payer, Transaction.ReceivingAccountName, new string[] { AccountUtils.GetFormatPromptPayRTP(new RTPRegisterInfoEntity() { ProxyID = Transaction.ReceivingProxyId, ProxyType = Transaction.ReceivingProxyType }) }, new string[] { maskAccountTo }, new Thickness(40, 17, 20, 0), false);
            page.SetToAccountData(RTPResources.transaction_Payer, Transaction.ReceivingAccountName, AccountUtils.GetFormatPromptPayRTP(new RTPRegisterInfoEntity() { ProxyID = Transaction.ReceivingProxyId, ProxyType = Transaction.ReceivingProxyType }), _toAccountImageSource);


            List<string> details = new List<string>();
            if (Transaction.SenderFee.HasValue)
            {
                // The sender fee is formatted with two decimals, so 15 becomes "15.00", and placed
                // into the {amount} and {currency} placeholders of the pattern, with a leading
                // "+".
                details.Add("+" + RTPResources.transaction_SenderFee_pattern.Replace("{amount}", string.Format("{0:N2}", Transaction.SenderFee)).Replace("{currency}", TransferResources.transfer_thb));
            }
            // If there is no sender fee, the details array is empty rather than null, so the
            // amount row shows no detail lines.
            AddDataRow(ReceiptMainContent, MainContent, RTPResources.transaction_Amount, ExtentionStaticClass.ToDisplayAmount(Transaction.RequestAmount) + " THB", details.ToArray(), null, new Thickness(40, 17, 20, 0), false);
            page.AddAmountRow(RTPResources.transaction_Amount, ExtentionStaticClass.ToDisplayAmount(Transaction.RequestAmount), StringResources.default_currency_THB, details.ToArray());

            // Unlike the rows above, this row keeps addScreen true, so it appears on screen and on
            // the receipt with the wider top margin.
            AddDataRow(ReceiptMainContent, MainContent, RTPResources.transaction_DueDate, Transaction.ExpiryDate.ToDateStringFormat(0), null, null, new Thickness(40, 17, 20, 0));

            // With no margin given, the on-screen row uses the default top margin of 10.
            AddDataRow(ReceiptMainContent, MainContent, RTPResources.transaction_RefNo, Transaction.TransCode);

            // The note row is added only when the note is non-empty.
            if (!string.IsNullOrEmpty(Transaction.AdditionNote))
                AddDataRow(ReceiptMainContent, MainContent, RTPResources.transaction_AdditionalNote, Transaction.AdditionNote);
        }


        /// <summary>
        /// No work is done on appearing; an already-completed task is returned.
        /// </summary>
        public Task OnAppearing(TransferResultPage page, AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel, CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel, AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction)
        {
            return Task.FromResult(true);
        }

        void AddDataRow(StackLayout ReceiptMainContent, StackLayout MainContent, string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, object objData = null, bool addScreen = true, bool addReceipt = true)
        {
            // If no separate masked details are given, the receipt shows the same details as the
            // screen.
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }
            if (addScreen)
            {
                Thickness margin = new Thickness(40, 10, 20, 0);
                // Only a Thickness passed in objData replaces the default margin; any other object
                // is ignored, and the row is added without setting a margin.
                if (objData != null && objData is Thickness)
                {
                    margin = ((Thickness)objData);
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail, null, "Style-Label-RoboSubBodyMedium")
                    {
                        Margin = margin
                    });
                }
                else
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail, null, "Style-Label-RoboSubBodyMedium"));
            }
            // Receipt rows never take a margin and always use the masked details.
            if (addReceipt)
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask));
        }
        /// <summary>
        /// Adds the same text to both contents: centered with the SubBody style on screen, and with
        /// the MainBody style on the receipt.
        /// </summary>
        void AddDataRowHeader(StackLayout ReceiptMainContent, StackLayout MainContent, string txtData, Thickness margin)
        {
            MainContent.Children.Add(new Label()
            {
                Text = txtData,
                Style = ((Style)Application.Current.Resources["Style-Label-SubBody"]),
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = margin
            });
            ReceiptMainContent.Children.Add(new Label()
            {
                Text = txtData,
                Style = ((Style)Application.Current.Resources["Style-Label-MainBody"]),
                Margin = margin
            });
        }

    }
}
