/*
 * Builds the result screen shown after a travel-card apply transfer. The constructor turns one
 * TransactionEntity into header, date, from/to account, amount-and-fee, reference/QR and optional
 * note rows through the base-class helpers, then appends a mini QR view. Account names follow the
 * current app language and both account numbers are masked for display. The done button opens a
 * success page built from the card-apply resources.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard.Transaction
{
    public class ApplyTransferResultPageViewModel : TransferResultPageViewModelBase
    {
        /// <summary>
        /// Language code captured once in the constructor; AddAmountAndFee reads it to decide the
        /// receipt fee label's capitalisation.
        /// </summary>
        private string appLang;
        public ApplyTransferResultPageViewModel(DTO.TransactionEntity transaction)
        {
            appLang = PrinoMex.Current.Language;

            ResultItems = new ObservableCollection<View>();
            ReceiptItems = new ObservableCollection<View>();
            DoneButtonCommand = new Command(DoneButton_Clicked);

            // The done button starts disabled; the page enables it once the receipt is saved.
            DoneButtonIsEnabled = false;

            FromToGridIsVisible = true;

            DoneButtonLabel = TravelCardResources.card_apply_next;

            SetHeaderData(TravelCardResources.card_apply_transfer_result);
            SetTransactionDateData(transaction.TranDateTime.ToDateTimeStringFormat(true, false, 0));

            string fromAccName, toAccName;
            // Any language other than "th" falls back to the English names, so an unrecognised
            // language code still shows a name.
            if (PrinoMex.Current.Language == "th")
            {
                fromAccName = transaction.FrAccNameTH;
                toAccName = transaction.ToAccNameTH;
            }
            else
            {
                fromAccName = transaction.FrAccNameEN;
                toAccName = transaction.ToAccNameEN;
            }
            string fromAccountNo = AccountUtils.GetDisplayAccountNoMask(transaction.FrAccNo, DTO.TransactionType.None);
            string toAccountNo = AccountUtils.GetDisplayAccountNoMaskDigit(transaction.ToAccNo, DTO.TransactionType.None);

            SetFromAccountData(TransferResources.result_label_from, fromAccName, transaction.FrAccNo, fromAccountNo, ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png"));
            SetToAccountData(TransferResources.result_label_transfer_to, toAccName, transaction.ToAccNo, toAccountNo, ImageSource.FromResource(TravelCardResources.transfer_icon));
            AddAmountAndFee(TransferResources.result_label_amount, TransferResources.confirm_service_fee_pattern, TransferResources.transfer_thb, transaction);
            // The last argument tells the reference row whether a note row follows, using the same
            // memo test as the block below.
            AddRefAndQRCRow(TransferResources.result_label_refno, transaction.RefNo, transaction.QRCimagevalue, TransferResources.scan_for_verify, !string.IsNullOrEmpty(transaction.Memo));

            if (!string.IsNullOrEmpty(transaction.Memo))
            {
                AddDataRow(TransferResources.result_label_note, transaction.Memo, null, null, null, null, true, true, null, null, false, false, false);
            }

            // Added after all the helper calls above, so it follows anything they placed in
            // ResultItems.
            ResultItems.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
        }

        /// <summary>
        /// Adds nothing for ApplyAutoDebit transactions or when Amount is null; otherwise adds one
        /// amount row to the result and one to the receipt. The amount is always labelled THB while
        /// the fee uses feeCcy: with Amount 1500 and TransferFee 25 the amount reads "1,500.00 THB"
        /// and the fee text is "+" plus the pattern filled with 25.00 and the currency, digit
        /// grouping following the current culture.
        /// </summary>
        private void AddAmountAndFee(string label, string feePattern, string feeCcy, DTO.TransactionEntity transaction)
        {
            string amountLabel = label;
            if (transaction.TransactionType != DTO.TransactionType.ApplyAutoDebit)
            {
                if (transaction.Amount != null)
                {
                    string receiptAmountText = string.Format("{0:N2}", transaction.Amount) + " THB";
                    Color? resultFeeTextColor = null;
                    List<string> resultFeeTexts = new List<string>{
                        "+" + feePattern.Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee)).Replace("{currency}", feeCcy)
                    };

                    // The fee text takes the StrawberryColor resource only for a positive fee; a
                    // zero or null fee leaves the colour null. string.Format renders a null fee as
                    // empty text.
                    if (transaction.TransferFee != null && transaction.TransferFee > 0)
                    {
                        resultFeeTextColor = (Color)Application.Current.Resources["StrawberryColor"];
                    }

                    AddAmountRow_Result(amountLabel, receiptAmountText, resultFeeTexts.ToArray(), resultFeeTextColor);

                    // Receipt
                    string receiptFeeText = TransferResources.confirm_service_fee;
                    string receiptFeeAmount = string.Format("{0:N2}", transaction.TransferFee) + " " + feeCcy;
                    // In English the receipt fee label's first letter is upper-cased, so a label
                    // such as "service fee" becomes "Service fee"; other languages keep the
                    // resource text unchanged.
                    if (appLang == "en")
                    {
                        char firstLetter = receiptFeeText.First();
                        receiptFeeText = char.ToUpper(firstLetter) + receiptFeeText.Substring(1);
                    }

                    List<string> feeTexts = new List<string>();
                    List<string> feePrices = new List<string>();
                    feeTexts.Add(receiptFeeText);
                    feePrices.Add(receiptFeeAmount);

                    AddAmountRow_Receipt(label, receiptAmountText, null, true, feeTexts.ToArray(), feePrices.ToArray());
                }
            }
        }

        /// <summary>
        /// Opens CardApplyErrorPage filled with the card-apply success title, message, image and
        /// done label and NextPageMode.ToMyAccount, going through PushAndRemoveNavigationStack from
        /// the current page.
        /// </summary>
        public void DoneButton_Clicked()
        {
            var viewModel = new CardApplyErrorPageViewModel(TravelCardResources.card_apply_alert_success_message, null, TravelCardResources.card_apply_alert_success_title, TravelCardResources.card_apply_done, TravelCardResources.card_apply_alert_success_image, DTO.TravelCard.NextPageMode.ToMyAccount);
            NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new CardApplyErrorPage(viewModel));
        }

    }

}
