/*
 * Builds the result screen for selling foreign currency from a travel card, the reverse of the buy
 * screen: the card is the source and the customer's account is the destination. The constructor
 * sets the header and date, both account panels, the amount section, the reference/QR row, an
 * optional note and a final mini QR view. AddAmountAndFee makes the net THB amount the headline.
 * Under it go the gross amounts and a fee charged in the card currency. A receipt row is then
 * built from the same figures.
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

namespace BrasaRex.ViewModels.TravelCard.Transaction
{
    public class SellTransferResultPageViewModel : TransferResultPageViewModelBase
    {
        public SellTransferResultPageViewModel(SellInquiryResponse transaction)
        {
            ResultItems = new System.Collections.ObjectModel.ObservableCollection<View>();
            ReceiptItems = new System.Collections.ObjectModel.ObservableCollection<View>();

            DoneButtonCommand = new Command(DoneButton_Clicked);
            DoneButtonIsEnabled = false;
            FromToGridIsVisible = true;
            DoneButtonLabel = TransferResources.result_button_done;

            SetHeaderData(TravelCardResources.ccy_sell_result_title);
            SetTransactionDateData(transaction.TransactionDateTime.ToDateTimeStringFormat());

            // The source panel names the card with a fixed resource label and masks its number
            // digit-style, while the destination uses the customer's account name and account
            // mask.
            string fromName = TravelCardResources.card_apply_detail_header;
            string fromAccountNoFormatted = AccountUtils.GetDisplayAccountNoMaskDigit(transaction.CardNumber);

            string toName = transaction.FrAccName;

            string toAccountNoFormatted = AccountUtils.GetDisplayAccountNoMask(transaction.ToAccNo);

            // The destination account gets the fixed embedded bank icon; the card side gets the
            // travel-card transfer icon.
            ImageSource toImageSource = ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png");

            SetFromAccountData(TransferResources.result_label_from, fromName, transaction.CardNumber, fromAccountNoFormatted, ImageSource.FromResource(TravelCardResources.transfer_icon));
            SetToAccountData(TransferResources.result_label_transfer_to, toName, transaction.ToAccNo, toAccountNoFormatted, toImageSource);

            // Unlike the buy screen, the second and third arguments are a total label and a fee
            // pattern rather than a fee pattern and a currency.
            AddAmountAndFee(TransferResources.result_label_amount, TravelCardResources.ccy_sell_confirm_total_sell, TravelCardResources.ccy_sell_confirm_fee, transaction);


            // The fifth argument repeats the note-present test used by the if below.
            AddRefAndQRCRow(TransferResources.result_label_refno, transaction.SyrorelRefCode, transaction.QRCimagevalue, TransferResources.scan_for_verify, !String.IsNullOrEmpty(transaction.Note), true);
            if (!String.IsNullOrEmpty(transaction.Note))
            {
                this.AddDataRow(TransferResources.result_label_note, transaction.Note);
            }

            ResultItems.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
        }

        /// <summary>
        /// The guard tests the gross TotalTHBAmount, while the headline shows TotalNetTHBAmount.
        /// For example, a gross of 3000 with a net of 2950 gives the headline "2,950.00 THB". A
        /// zero or negative gross adds no amount rows at all.
        /// </summary>
        private void AddAmountAndFee(string label, string totalAmountLabel, string feePattern, SellInquiryResponse transaction)
        {
            string amountTextLabel = label;

            if (transaction.TotalTHBAmount > 0)
            {
                string totalAmount = string.Format("{0:N2}", transaction.TotalNetTHBAmount) + " THB";
                Color? labelColor = null;

                List<string> additionalLabels = new List<string>();
                // Built once and reused as the receipt's bracketed foreign-currency line.
                var totalCcyAmountLabel = "(" + string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.TotalNetCcyAmount) + " " + transaction.Ccy + ")";

                additionalLabels.Add(totalCcyAmountLabel);

                additionalLabels.Add(totalAmountLabel);

                // Puts the gross THB and gross foreign amounts on one line, for example "3,000.00
                // THB (100.00 USD)" with AmountDPS 2.
                additionalLabels.Add(string.Format("{0:N2}", transaction.TotalTHBAmount) + " THB" + " " + "(" + string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.TotalCcyAmount) + " " + transaction.Ccy + ")");
                // This pattern uses capitalised {Amount} and {Currency} placeholders. The fee is
                // shown in the card currency with AmountDPS decimals, not in THB with two.
                additionalLabels.Add(feePattern.Replace("{Amount}", string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.TransactionFeeCcy)).Replace("{Currency}", transaction.Ccy));

                // The highlight colour depends on the foreign-currency fee, TransactionFeeCcy,
                // being positive.
                if (transaction.TransactionFeeCcy > 0)
                {
                    labelColor = (Color)Application.Current.Resources["StrawberryColor"];
                }

                AddAmountRow_Result(amountTextLabel, totalAmount, additionalLabels.ToArray(), labelColor);

                #region Receipt

                // The receipt fee label comes from a slip-specific resource, and no language-based
                // capitalisation is applied.
                var labelTextReceipt = TravelCardResources.ccy_sell_confirm_fee_in_slip; ;
                var amountTextReceipt = string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.TransactionFeeCcy) + " " + transaction.Ccy;

                var labelListReceipt = new List<string>();
                var amtListReceipt = new List<string>();


                // The receipt lists the gross total first and the fee second. Both lists are
                // filled in the same order, so each label lines up with its amount when they are
                // passed as parallel arrays.
                labelListReceipt.Add(totalAmountLabel);
                amtListReceipt.Add(string.Format("{0:N2}", transaction.TotalTHBAmount) + " THB" + " " + "(" + string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.TotalCcyAmount) + " " + transaction.Ccy + ")");


                labelListReceipt.Add(labelTextReceipt);
                amtListReceipt.Add(amountTextReceipt);

                AddAmountRow_Receipt(amountTextLabel, totalAmount, totalCcyAmountLabel, true, labelListReceipt.ToArray(), amtListReceipt.ToArray());

                #endregion
            }
        }

        /// <summary>
        /// The only action of the Done command: it returns to the main page.
        /// </summary>
        public void DoneButton_Clicked()
        {
            NavigationUtils.GoToMainPage();
        }

      
    }
}
