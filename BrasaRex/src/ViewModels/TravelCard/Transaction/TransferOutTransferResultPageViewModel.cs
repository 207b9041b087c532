/*
 * Builds the result screen and receipt rows shown after baht leaves the travel card for a bank
 * account. The constructor fills both row collections in a fixed order: header, date, the from and
 * to accounts, the amount block, the reference and QR row, an optional note, and finally the mini
 * QR view. AddAmountAndFee adds the amount block only for a positive TotalTHBAmount, and its fee
 * line is fixed at zero. The language read in the constructor only affects how the receipt fee
 * label is capitalised.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Localization;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.TravelCard;
using System.Linq;

namespace BrasaRex.ViewModels.TravelCard.Transaction
{
    /// <summary>
    /// Result screen after moving baht from the travel card back to a bank account; it reuses
    /// SellInquiryResponse.
    /// </summary>
    public class TransferOutTransferResultPageViewModel : TransferResultPageViewModelBase
    {
        /// <summary>
        /// Read once in the constructor and only compared with "en" when the receipt fee label is
        /// built.
        /// </summary>
        private string appLang;

        public TransferOutTransferResultPageViewModel(SellInquiryResponse transaction)
        {
            appLang = PrinoMex.Current.Language;

            // Both collections are created first, because the constructor later adds the mini QR
            // view directly to ResultItems.
            ResultItems = new System.Collections.ObjectModel.ObservableCollection<View>();
            ReceiptItems = new System.Collections.ObjectModel.ObservableCollection<View>();

            DoneButtonCommand = new Command(DoneButton_Clicked);
            DoneButtonIsEnabled = false;
            FromToGridIsVisible = true;
            DoneButtonLabel = TransferResources.result_button_done;

            SetHeaderData(TravelCardResources.transfer_out_thb_result);
            SetTransactionDateData(transaction.TransactionDateTime.ToDateTimeStringFormat());

            string fromName = TravelCardResources.card_apply_detail_header;

            string fromAccountNoFormatted = AccountUtils.GetDisplayAccountNoMaskDigit(transaction.CardNumber);

            // FrAccName is shown as the receiving account's name, as on the sell screen, because
            // the bank account is the target of this flow.
            string toName = transaction.FrAccName;

            
            string toAccountNoFormatted = AccountUtils.GetDisplayAccountNoMask(transaction.ToAccNo);

            
            ImageSource toImageSource = ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png");

            // The card is the source here, so it gets digit masking and the travel card icon,
            // while the bank side gets ToAccNo with the standard mask and the fixed bank icon.
            SetFromAccountData(TransferResources.result_label_from, fromName, transaction.CardNumber, fromAccountNoFormatted, ImageSource.FromResource(TravelCardResources.transfer_icon));
            SetToAccountData(TransferResources.result_label_transfer_to, toName, transaction.ToAccNo, toAccountNoFormatted, toImageSource);

            AddAmountAndFee(TransferResources.result_label_amount, transaction);

            // The fourth-from-last flag is true only when a note row follows, which matches the
            // check just below.
            AddRefAndQRCRow(TransferResources.result_label_refno, transaction.SyrorelRefCode, transaction.QRCimagevalue, TransferResources.scan_for_verify, !String.IsNullOrEmpty(transaction.Note), true);
            if (!String.IsNullOrEmpty(transaction.Note))
            {
                this.AddDataRow(TransferResources.result_label_note, transaction.Note);
            }

            // The mini QR view is added last, so it sits below the reference row and any note row.
            ResultItems.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
        }

        /// <summary>
        /// Unlike the sell screen, this takes no fee pattern and builds the block from
        /// TotalTHBAmount alone; for example, 1500 with AmountDPS 2 gives "1,500.00 THB" and a
        /// "+0.00 THB" line.
        /// </summary>
        private void AddAmountAndFee(string label, SellInquiryResponse transaction)
        {
            string amountTextLabel = label;
            // No fee is read from the response; the fee line always shows zero baht.
            decimal amt = 0.00M;
            // The currency is fixed at THB because only baht moves in this flow.
            string ccy = "THB";

            // A zero or negative total adds nothing to either the screen or the receipt.
            if (transaction.TotalTHBAmount > 0)
            {
                string totalAmount = string.Format("{0:N2}", transaction.TotalTHBAmount) + " THB";
                Color? labelColor = null;

                List<string> additionalLabels = new List<string>();
                // Zero is formatted with AmountDPS places, for example AmountDPS 2 gives "+0.00
                // THB".
                additionalLabels.Add("+" + string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", amt) + " " + ccy);

                // labelColor stays null, so the amount label is never highlighted here.
                AddAmountRow_Result(amountTextLabel, totalAmount, additionalLabels.ToArray(), labelColor);

                #region Receipt

                var labelTextReceipt = TransferResources.confirm_service_fee;

                var amountTextReceipt = string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", amt) + " " + ccy;

                if (appLang == "en")
                {
                    // First() throws on an empty label, so confirm_service_fee must not be empty
                    // in English; "service fee" becomes "Service fee".
                    var firstChar = labelTextReceipt.First();
                    labelTextReceipt = firstChar.ToString().ToUpper() + labelTextReceipt.Substring(1);
                }

                var labelListReceipt = new List<string>();
                var amtListReceipt = new List<string>();

                labelListReceipt.Add(labelTextReceipt);
                amtListReceipt.Add(amountTextReceipt);

                // Null is passed for the currency line because only baht moves.
                AddAmountRow_Receipt(amountTextLabel, totalAmount, null, true, labelListReceipt.ToArray(), amtListReceipt.ToArray());

                #endregion
            }
        }

        /// <summary>
        /// Bound through DoneButtonCommand, and it only navigates to the main page.
        /// </summary>
        public void DoneButton_Clicked()
        {
            NavigationUtils.GoToMainPage();
        }


    }
}
