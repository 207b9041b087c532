/*
 * Builds the result screen for topping up a travel card from the customer's account, using the
 * same BuyInquiryResponse type as the buy screen. The constructor fills the header and date, the
 * account panels, the amount section, the reference/QR row, an optional note and a trailing mini
 * QR view. Unlike the buy screen, the amount section has no foreign-currency line, only the THB
 * total and a fee line. The receipt is given null in place of a bracketed foreign amount.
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
    public class TopUpTransferResultPageViewModel : TransferResultPageViewModelBase
    {
        /// <summary>
        /// Read once, in the constructor, and used only to capitalise the receipt fee label for
        /// English.
        /// </summary>
        private string appLang;

        public TopUpTransferResultPageViewModel(BuyInquiryResponse transaction)
        {
            appLang = PrinoMex.Current.Language;
            ResultItems = new System.Collections.ObjectModel.ObservableCollection<View>();
            ReceiptItems = new System.Collections.ObjectModel.ObservableCollection<View>();

            DoneButtonCommand = new Command(DoneButton_Clicked);
            DoneButtonIsEnabled = false;
            FromToGridIsVisible = true;
            DoneButtonLabel = TransferResources.result_button_done;

            // Only the header resource differs from the buy screen here; the accounts and icons
            // are set up the same way.
            SetHeaderData(TravelCardResources.top_up_thb_result);
            SetTransactionDateData(transaction.TransactionDateTime.ToDateTimeStringFormat());

            string fromName = transaction.FrAccName;

            string fromAccountNoFormatted = AccountUtils.GetDisplayAccountNoMask(transaction.FromAccNo);

            string toName = TravelCardResources.card_apply_detail_header;
            string toAccountNoFormatted = AccountUtils.GetDisplayAccountNoMaskDigit(transaction.CardNumber);


            ImageSource fromImageSource = ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png");

            SetFromAccountData(TransferResources.result_label_from, fromName, transaction.FromAccNo, fromAccountNoFormatted, fromImageSource);
            SetToAccountData(TransferResources.result_label_transfer_to, toName, transaction.CardNumber, toAccountNoFormatted, ImageSource.FromResource(TravelCardResources.transfer_icon));

            // The fee pattern and fee currency arguments are the same as on the buy screen.
            AddAmountAndFee(TransferResources.result_label_amount, TransferResources.confirm_service_fee_pattern, TransferResources.transfer_thb, transaction);

            // The fifth argument is the same note-present test as the if below.
            AddRefAndQRCRow(TransferResources.result_label_refno, transaction.SyrorelRefCode, transaction.QRCimagevalue, TransferResources.scan_for_verify, !String.IsNullOrEmpty(transaction.Note), true);
            if (!String.IsNullOrEmpty(transaction.Note))
            {
                this.AddDataRow(TransferResources.result_label_note, transaction.Note);
            }

            ResultItems.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
        }

        /// <summary>
        /// Runs only when TotalTHBAmount is positive. The only extra label under the THB headline
        /// is the fee line.
        /// </summary>
        private void AddAmountAndFee(string label, string penaltyfeePattern, string feeCcy, BuyInquiryResponse transaction)
        {
            string amountTextLabel = label;
            if (transaction.TotalTHBAmount > 0)
            {
                string totalAmount = string.Format("{0:N2}", transaction.TotalTHBAmount) + " THB";
                Color? labelColor = null;

                List<string> additionalLabels = new List<string>();
                // The placeholders are lower-case, and the fee is always formatted with two
                // decimals here.
                additionalLabels.Add("+" + penaltyfeePattern.Replace("{amount}", string.Format("{0:N2}", transaction.PenaltyFee)).Replace("{currency}", feeCcy));

                // The highlight colour is passed only for a positive PenaltyFee.
                if (transaction.PenaltyFee > 0)
                {
                    labelColor = (Color)Application.Current.Resources["StrawberryColor"];
                }

                // An extra true argument is passed here, which the buy screen's call leaves out.
                AddAmountRow_Result(amountTextLabel, totalAmount, additionalLabels.ToArray(), labelColor, true);

                #region Receipt

                var labelTextReceipt = TransferResources.confirm_service_fee;
                // The receipt fee uses AmountDPS decimals, while the result row above uses two.
                // With AmountDPS 0, a fee of 25.25 shows as "25.25" on screen and "25" on the
                // receipt.
                var amountTextReceipt = string.Format("{0:N" + @transaction.AmountDPS.ToString() + "}", transaction.PenaltyFee) + " " + feeCcy;

                // For English, the first character of the fee label is upper-cased; the resource
                // string must be non-empty for First to succeed.
                if (appLang == "en")
                {
                    var firstChar = labelTextReceipt.First();
                    labelTextReceipt = firstChar.ToString().ToUpper() + labelTextReceipt.Substring(1);
                }

                var labelListReceipt = new List<string>();
                var amtListReceipt = new List<string>();

                labelListReceipt.Add(labelTextReceipt);
                amtListReceipt.Add(amountTextReceipt);

                // Null takes the place of the bracketed foreign-currency line that the buy screen
                // passes.
                AddAmountRow_Receipt(amountTextLabel, totalAmount, null, true, labelListReceipt.ToArray(), amtListReceipt.ToArray());

                #endregion
            }
        }

        /// <summary>
        /// The Done command's handler, which navigates to the main page.
        /// </summary>
        public void DoneButton_Clicked()
        {
            NavigationUtils.GoToMainPage();
        }


    }
}
