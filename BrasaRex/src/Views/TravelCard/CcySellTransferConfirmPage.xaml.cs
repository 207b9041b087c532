/*
 * Builds a confirmation screen for selling foreign currency from a travel card, then submits the
 * sale when the user confirms. The constructor stacks confirm views into MainLayout from the
 * inquiry response: the card-to-account arrow, the fee breakdown, the reference code, the date, an
 * optional note and an optional fee warning. On confirm, the server's PIN status decides the next
 * step. The user either goes to an OTP or PIN page that carries a SellPINCallback, or the sale is
 * sent at once and the page routes to a result, timeout or error screen.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.DTO.TravelCard;
using BrasaRex.DTO;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.TravelCard.Transaction;
using BrasaRex.Views.TransactionHistory;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CcySellTransferConfirmPage : ContentPage
    {
        /// <summary>
        /// Inquiry result that every builder and the confirm handler read from. The handler also
        /// writes ToAccNo and QRCimagevalue into it before it is passed to the result page.
        /// </summary>
        private SellInquiryResponse _response;
        private AccountEntity _fromAccount;
        /// <summary>
        /// Set while a confirm request runs, so repeated taps are ignored until the handler
        /// finishes.
        /// </summary>
        private bool isProcessing;

        public CcySellTransferConfirmPage(AccountEntity fromAccount, SellInquiryResponse sellInquiryResponse)
        {
            // Both fields are assigned before the builders run, because AddFromToAccount,
            // AddFeeDetail and AddExtraNote read _response.
            _response = sellInquiryResponse;
            _fromAccount = fromAccount;
            // Must come before any MainLayout.Children.Add, since MainLayout is created from the
            // XAML here.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            AddFromToAccount(fromAccount, sellInquiryResponse.CardNumber);
            AddFeeDetail(sellInquiryResponse);

            // Views appear in the order they are added, so this sequence is the on-screen order.
            MainLayout.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                TransferResources.confirm_label_refno,
                sellInquiryResponse.SyrorelRefCode));

            MainLayout.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                TransferResources.confirm_label_transaction_date,
                sellInquiryResponse.TransactionDateTime.ToDateTimeStringFormat(true, false, 0, false)));

            if (!string.IsNullOrEmpty(sellInquiryResponse.Note))
            {
                MainLayout.Children.Add(new SYRORELConfirmView(
                    ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
                    TransferResources.confirm_label_note,
                    sellInquiryResponse.Note));
            }

            // AddExtraNote repeats this check, so the note is only added for a positive fee.
            if (sellInquiryResponse.TransactionFeeCcy > 0)
            {
                AddExtraNote(sellInquiryResponse.TransactionFeeCcy);
            }
        }

        /// <summary>
        /// Upper box: the card, with its icon, card header title and formatted card number. Lower
        /// box: the passed account, with its circle image, the response's FrAccName and its masked
        /// AccNo.
        /// </summary>
        private void AddFromToAccount(AccountEntity toAccount, string cardNo)
        {
            var toAccountImage = ImageSource.FromResource(TravelCardResources.transfer_icon);
            var toAccountTitle = TravelCardResources.card_apply_detail_header;
            var toAccountName = PrinoMex.Current.Language == "th" ? _response.FrAccName : _response.FrAccName;
            var fromAccountTitle1 = TransferResources.confirm_label_from;

            var toAccountTitle1 = TransferResources.confirm_label_transfer_to;
            var fromAccountImage = toAccountImage;
            var fromAccountName = toAccountTitle;
            // The card number's length decides the last argument: true only for exactly 15
            // characters. IsEntryNo picks the display format over the masked one.
            var toAccountNo = PrinoMex.Current.IsEntryNo ? AccountUtils.GetDisplayAccountNo(cardNo, cardNo.GetValueOrDefault("").Length == 15) : AccountUtils.GetTypeMaskAccount(cardNo, cardNo.GetValueOrDefault("").Length == 15);

            var fromAccount = new SYRORELConfirmView(fromAccountImage, fromAccountTitle1, fromAccountName, new string[] { toAccountNo }, 0, -10, true);
            var toAccountConf = new SYRORELConfirmView(AccountUtils.GetCircleAccountImage(toAccount), toAccountTitle1, toAccountName, new string[] { AccountUtils.GetTypeMaskAccount(toAccount.AccNo) }, 0, 0, true);

            // Wraps both boxes in one arrow view, upper box first, with 0 and 15 as the final
            // arguments.
            MainLayout.Children.Add(new SYRORELConfirmArrow(fromAccount, toAccountConf, 0, 15));
        }

        /// <summary>
        /// Headline is the net THB amount. The four detail lines are the net currency amount in
        /// brackets, the total-sell caption, the total THB and currency amounts, and the fee text.
        /// </summary>
        private void AddFeeDetail(SellInquiryResponse response)
        {
            // Index 0 is always black. Index 1 stays null unless there is a fee.
            Color?[] colors = new Color?[2];
            colors[0] = (Color)Application.Current.Resources["BlackColor"];
            var array = new System.Collections.Generic.List<string>();

            // AmountDPS sets the decimal places: with AmountDPS 2, 1234.5 becomes "{0:N2}" and
            // prints as 1,234.50 in group-separated form.
            array.Add(string.Format("({0:N" + response.AmountDPS.ToString() + "} {1})", response.TotalNetCcyAmount, response.Ccy));
            array.Add(TravelCardResources.ccy_sell_confirm_total_sell);
            // THB is always fixed at two decimals, and the currency amount uses AmountDPS.
            array.Add(string.Format("{0:N2} THB ({1:N" + response.AmountDPS.ToString() + "} {2})", response.TotalTHBAmount, response.TotalCcyAmount, response.Ccy));
            // The {Amount} and {Currency} placeholders in the resource text are filled with the
            // fee and currency code.
            array.Add(TravelCardResources.ccy_sell_confirm_fee.Replace("{Amount}", string.Format("{0:N" + response.AmountDPS.ToString() + "}", response.TransactionFeeCcy)).Replace("{Currency}", _response.Ccy));

            if (response.TransactionFeeCcy > 0)
            {
                colors[1] = (Color)Application.Current.Resources["StrawberryColor"];
            }

            var label = string.Format("{0:N2}", response.TotalNetTHBAmount) + " THB";
            var header = TravelCardResources.ccy_sell_confirm_total_transfer;

            MainLayout.Children.Add(new SYRORELFeeView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                header, label, array.ToArray(), 30, 0, false, colors));
        }

        /// <summary>
        /// Shows the fee in red below the details. The text uses _response's fee rather than the
        /// transferFee argument.
        /// </summary>
        private void AddExtraNote(decimal transferFee)
        {
            if (transferFee > 0)
            {
                var extraNote = new Label()
                {
                    Text = TravelCardResources.ccy_sell_confirm_extra_fee.Replace("{Amount}", string.Format("{0:N" + _response.AmountDPS.ToString() + "}", _response.TransactionFeeCcy)).Replace("{Currency}", _response.Ccy),
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20)
                };
                MainLayout.Children.Add(extraNote);
            }
        }

        /// <summary>
        /// Checks the PIN status for the reference code, then routes the user. ConfirmFlow -1 sends
        /// the sale directly. Any other value, including null (read as 0), opens the OTP page.
        /// </summary>
        public async void ConfirmButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (isProcessing) return;
            isProcessing = true;
            FullWaitingSign.ShowWaitingSign(this);
            // The waiting sign stays up through every branch until the end of the handler.
            var checkResult = await PrinoMex.Current.Connection.BuySellCheckPinStatus(_response.SyrorelRefCode, ActivityType.SellCCY);

            // A null result is passed on to ShowErrorDialog unchanged.
            if (checkResult == null || checkResult.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, checkResult);
            }
            else
            {
                SellPINCallback callback = new SellPINCallback(_response, _fromAccount);
                var syrorelRef = _response.SyrorelRefCode;
                if (checkResult.ConfirmFlow.GetValueOrDefault(0) != -1) // PIN
                {
                    string header = StringResources.OTPPage_header_page;
                    SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.Normal;
                    // A flow of 1 switches to PIN entry with the PIN header. Other non -1 values
                    // keep the normal OTP flow and header.
                    if (checkResult.ConfirmFlow == 1)
                    {
                        otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                        header = StringResources.OTPBox_Pin;
                    }

                    // The callback holds the response and account, so the sale can be finished
                    // after the code is entered.
                    var confirmOTPPage = new ConfirmOTPNewPage(StringResources.button_back, header, syrorelRef, callback, otpFlow);
                    await NavigationUtils.PushPageWithTabBar(this, confirmOTPPage);
                }
                else
                {
                    // An empty string is sent in place of a code, since this flow has no OTP or
                    // PIN.
                    var result = await PrinoMex.Current.Connection.SellTransfer(string.Empty, syrorelRef, ActivityType.SellCCY);
                    if (result != null && !result.IsError())
                    {
                        // The result page reads the destination account and the image value from
                        // the response object.
                        _response.ToAccNo = _fromAccount.AccNo;
                        _response.QRCimagevalue = result.ResultValue;
                        // Replaces this page with the result page, with 1 as the removal count.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new TravelCardTransferResultPage(_response, TVCTransactionType.Sell), 1);
                    }
                    else if (result?.ErrorCode == "M0297") // Sell Timeout
                    {
                        // Error code M0297 means a sell timeout: an alert, then a return to the
                        // main page.
                        await DisplayAlert(null, TravelCardResources.ccy_timeout, StringResources.button_ok);
                        NavigationUtils.GoToMainPage();
                    }
                    else
                    {
                        // A null result shows the generic message tagged X12. Otherwise the
                        // server's ErrorMessage is shown.
                        var errorVM = new CardApplyErrorPageViewModel(
                            result != null ? result.ErrorMessage : $"{StringResources.error_message_unexpected} (X12)",
                            null,
                            TravelCardResources.ccy_sell_error_title,
                            TravelCardResources.card_apply_retry,
                            TravelCardResources.card_apply_alert_failed_image,
                            NextPageMode.ToMainPage
                            );
                        await Navigation.PushAsync(new CardApplyErrorPage(errorVM));
                    }
                }
            }
            // Runs after every branch that completes, freeing the button for another try.
            FullWaitingSign.RemoveWaitingSign(this);

            isProcessing = false;
        }
    }
}
