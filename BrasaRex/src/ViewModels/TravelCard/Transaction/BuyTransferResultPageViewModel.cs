/*
 * Builds the result screen for buying foreign currency onto a travel card. The constructor fills
 * the header and date, then the from/to account panels, the amount section, the reference/QR row,
 * an optional note and a trailing mini QR view. Money goes from the customer's account, masked
 * with GetDisplayAccountNoMask, to the card, masked with GetDisplayAccountNoMaskDigit.
 * AddAmountAndFee builds the on-screen amount row and the receipt row from the same
 * BuyInquiryResponse, so their totals match. The Done command only navigates to the main page.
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
    public class BuyTransferResultPageViewModel : TransferResultPageViewModelBase
    {
        /// <summary>
        /// Read once, in the constructor; used later only to decide whether the receipt fee label
        /// gets an upper-case first letter.
        /// </summary>
        private string appLang;

        public BuyTransferResultPageViewModel(BuyInquiryResponse transaction)
        {
            appLang = PrinoMex.Current.Language;
            // Both collections are created before anything else runs; ResultItems must exist for
            // the Add at the end of the constructor.
            ResultItems = new System.Collections.ObjectModel.ObservableCollection<View>();
            ReceiptItems = new System.Collections.ObjectModel.ObservableCollection<View>();

            DoneButtonCommand = new Command(DoneButton_Clicked);
            // Set to false here, and nothing in this class sets it back to true.
            DoneButtonIsEnabled = false;
            FromToGridIsVisible = true;
            DoneButtonLabel = TransferResources.result_button_done;

            SetHeaderData(TravelCardResources.ccy_buy_result_title);
            SetTransactionDateData(transaction.TransactionDateTime.ToDateTimeStringFormat());

            string fromName = transaction.FrAccName;
           
            string fromAccountNoFormatted = AccountUtils.GetDisplayAccountNoMask(transaction.FromAccNo);

            string toName = TravelCardResources.card_apply_detail_header;
            string toAccountNoFormatted = AccountUtils.GetDisplayAccountNoMaskDigit(transaction.CardNumber);

           
            // The source side always uses this one embedded bank icon, whatever FromAccNo is; the
            // card side uses the travel-card transfer icon.
            ImageSource fromImageSource = ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png");

            SetFromAccountData(TransferResources.result_label_from, fromName, transaction.FromAccNo, fromAccountNoFormatted, fromImageSource);
            SetToAccountData(TransferResources.result_label_transfer_to, toName, transaction.CardNumber, toAccountNoFormatted, ImageSource.FromResource(TravelCardResources.transfer_icon));

            AddAmountAndFee(TransferResources.result_label_amount, TransferResources.confirm_service_fee_pattern, TransferResources.transfer_thb, transaction);

            // The fifth argument is the same note-present test as the if below, so it matches
            // whether a note row follows.
            AddRefAndQRCRow(TransferResources.result_label_refno, transaction.SyrorelRefCode, transaction.QRCimagevalue, TransferResources.scan_for_verify, !String.IsNullOrEmpty(transaction.Note), true);
            if (!String.IsNullOrEmpty(transaction.Note))
            {
                this.AddDataRow(TransferResources.result_label_note, transaction.Note);
            }

            // Appended after every row added above, so it is the last item this constructor adds
            // to ResultItems.
            ResultItems.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
        }

        /// <summary>
        /// Adds the result amount row and its receipt counterpart only when TotalTHBAmount is
        /// positive; a zero or negative total leaves both sections without an amount row. The
        /// headline is the THB total with two decimals, and the extra labels below it are the
        /// bracketed foreign amount and the fee line.
        /// </summary>
        private void AddAmountAndFee(string label, string penaltyfeePattern, string feeCcy, BuyInquiryResponse transaction)
        {
            string amountTextLabel = label;
            if (transaction.TotalTHBAmount > 0)
            {
                string totalAmount = string.Format("{0:N2}", transaction.TotalTHBAmount) + " THB";
                Color? labelColor = null;

                List<string> additionalLabels = new List<string>();
                // The decimal places for the foreign amount come from AmountDPS. For example, with
                // AmountDPS 2 and a TotalCcyAmount of 100 in USD, this gives "(100.00 USD)" under
                // en-US formatting; with 0 it gives "(100 USD)".
                additionalLabels.Add("(" + string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.TotalCcyAmount) + " " + transaction.Ccy + ")");
                // The fee is formatted with two decimal places and labelled with feeCcy; the
                // pattern's {amount} and {currency} placeholders are lower-case here.
                additionalLabels.Add("+" + penaltyfeePattern.Replace("{amount}", string.Format("{0:N2}", transaction.PenaltyFee)).Replace("{currency}", feeCcy));

                // Only a positive PenaltyFee passes StrawberryColor; otherwise labelColor stays
                // null.
                if (transaction.PenaltyFee > 0)
                {
                    labelColor = (Color)Application.Current.Resources["StrawberryColor"];
                }

                AddAmountRow_Result(amountTextLabel, totalAmount, additionalLabels.ToArray(), labelColor);

                #region Receipt

                var labelTextReceipt = TransferResources.confirm_service_fee;
                var amountTextReceipt = string.Format("{0:N2}", transaction.PenaltyFee) + " " + feeCcy;

                // For English, the fee label's first character is upper-cased, so "service fee"
                // becomes "Service fee"; other languages keep the resource text as it is. First
                // needs the resource string to be non-empty.
                if (appLang == "en")
                {
                    var firstChar = labelTextReceipt.First();
                    labelTextReceipt = firstChar.ToString().ToUpper() + labelTextReceipt.Substring(1);
                }

                var labelListReceipt = new List<string>();
                var amtListReceipt = new List<string>();

                labelListReceipt.Add(labelTextReceipt);
                amtListReceipt.Add(amountTextReceipt);

                // The receipt repeats the bracketed foreign amount in the same format as on
                // screen, and lists the fee as a single label/amount pair.
                AddAmountRow_Receipt(amountTextLabel, totalAmount, "(" + string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.TotalCcyAmount) + " " + transaction.Ccy + ")", true, labelListReceipt.ToArray(), amtListReceipt.ToArray());

                #endregion
            }
        }

        public void DoneButton_Clicked()
        {
            NavigationUtils.GoToMainPage();
        }


    }
}
