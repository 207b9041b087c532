/*
 * Builds a confirmation screen for buying foreign currency onto a travel card from an account,
 * then submits the purchase. The constructor stores the inquiry response and source account, then
 * appends rows to MainLayout in display order: from/to accounts, amount with its fee breakdown,
 * reference number, transaction date, an optional note and an optional fee warning. The confirm
 * handler checks PIN status for the response's reference code. It then either runs the transfer
 * directly or opens an OTP/PIN page whose callback carries the same response and account.
 */
using BrasaRex.Resources;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO.TravelCard;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcyBuyTransferConfirmPage : ContentPage
    {
        /// <summary>
        /// Shared with the confirm handler, which writes FromAccNo and QRCimagevalue into it before
        /// opening the result page.
        /// </summary>
        private BuyInquiryResponse _response;
        private AccountEntity _fromAccount;
        /// <summary>
        /// True while ConfirmButton_Clicked is running, so repeated taps during the awaits are
        /// ignored.
        /// </summary>
        private bool isProcessing = false;
        public CcyBuyTransferConfirmPage(AccountEntity fromAccount, BuyInquiryResponse buyInquiryResponse)
        {
            // Both fields must be set before AddFromToAccount runs, because it reads _response.
            _response = buyInquiryResponse;
            _fromAccount = fromAccount;
            // MainLayout exists only after InitializeComponent, so the rows below must be added
            // after it.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Rows appear in the order they are added to MainLayout.
            AddFromToAccount(fromAccount, buyInquiryResponse.CardNumber);
            AddFeeDetail(buyInquiryResponse);

            this.MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png")
                                   , BrasaRex.Resources.TransferResources.confirm_label_refno, buyInquiryResponse.SyrorelRefCode));
            this.MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), 
                                      BrasaRex.Resources.TransferResources.confirm_label_transaction_date, buyInquiryResponse.TransactionDateTime.ToDateTimeStringFormat()));
            // The note row is added only for a non-empty note.
            if(!string.IsNullOrEmpty(buyInquiryResponse.Note))
            {
                this.MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png")
                                       , BrasaRex.Resources.TransferResources.confirm_label_note, buyInquiryResponse.Note));
            }
            // AddExtraNote adds a warning only for fees of 50 or more, so smaller positive fees
            // show no note.
            if(buyInquiryResponse.PenaltyFee > 0)
            {
                AddExtraNote(buyInquiryResponse.PenaltyFee);
            }
        }
        private void AddFromToAccount(AccountEntity fromAccount, string cardNo)
        {
            var arrowImgSrc = ImageSource.FromResource(TravelCardResources.transfer_icon);
            var toAccountName = TravelCardResources.card_apply_detail_header;
            var fromAccountName = SAL.PrinoMex.Current.Language == "th"
                ? _response.FrAccName : _response.FrAccName;

            var fromAccLabel = TransferResources.confirm_label_from;
            var viewFrom = new SYRORELConfirmView(AccountUtils.GetCircleAccountImage(fromAccount), fromAccLabel
                                    , fromAccountName, new string[] { AccountUtils.GetTypeMaskAccount(fromAccount.AccNo) }, marginTop: 0);

            var toAccLabel = BrasaRex.Resources.TransferResources.confirm_label_transfer_to;

            // The card number is masked unless IsEntryNo is set, and then it is formatted for
            // display instead; the second argument is true only for a 15-character number.
            var viewTo = new SYRORELConfirmView(arrowImgSrc, toAccLabel, AccountUtils.GetTypeMaskAccount(toAccountName),
                                            new string[] { !PrinoMex.Current.IsEntryNo
                                                ? AccountUtils.GetTypeMaskAccount(cardNo, cardNo.GetValueOrDefault("").Length == 15)
                                                : AccountUtils.GetDisplayAccountNo(cardNo, cardNo.GetValueOrDefault("").Length == 15)}, marginTop: 0);

            this.MainLayout.Children.Add(new SYRORELConfirmArrow(viewFrom, viewTo, 0, 15));
        }
        private void AddFeeDetail(BuyInquiryResponse response)
        {
            // One colour per detail line: index 0 is always black, and index 1 stays null unless a
            // penalty fee applies.
            Color?[] colors = new Color?[2];
            colors[0] = (Color?)Application.Current.Resources["BlackColor"];
            List<string> totalFeeDetailList = new List<string>();
            // The format string is built at run time from AmountDPS, so a value of 2 gives
            // "{0:N2}" and 1234.5 USD becomes "(1,234.50 USD)".
            totalFeeDetailList.Add("(" + string.Format($"{{0:N{response.AmountDPS.ToString()}}}", response.TotalCcyAmount) 
                + " " + response.Ccy + ")");
            // The fee line is added even when the fee is zero, always with two decimals and the
            // transfer_thb currency label.
            totalFeeDetailList.Add("+" + BrasaRex.Resources.TransferResources.confirm_service_fee_pattern
                                                .Replace("{amount}", string.Format("{0:N2}", response.PenaltyFee))
                                                .Replace("{currency}", BrasaRex.Resources.TransferResources.transfer_thb));

            if(response.PenaltyFee > 0)
            {
                colors[1] = (Color?)Application.Current.Resources["StrawberryColor"];
            }
            // The headline total is the THB amount with two decimals, not the foreign-currency
            // amount.
            var totalFeeStr = string.Format("{0:N2}", response.TotalTHBAmount) + " THB";
            var totalFeeTitle = BrasaRex.Resources.TransferResources.confirm_label_amount;

            this.MainLayout.Children.Add(new SYRORELFeeView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), totalFeeTitle, totalFeeStr,
                               totalFeeDetailList.ToArray(), 30, 0, false, colors));
        }
        private void AddExtraNote(decimal transferFee)
        {
            // A fee of 500 or more gets the 500 note, a fee from 50 up to 500 gets the 50 note
            // (120 gives the 50 note), and a fee below 50 adds nothing.
            if (transferFee >= 500)
            {
                this.MainLayout.Children.Add(new Label
                {
                    Text = BrasaRex.Resources.TransferResources.confirm_service_fee_notes_500,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20)
                });
            }
            else if (transferFee >= 50)
            {
                this.MainLayout.Children.Add(new Label
                {
                    Text = TravelCardResources.confirm_service_fee_notes_50,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20)
                });
            }
        }
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Checked before the first await, so a second tap returns while a request is still in
            // flight.
            if (isProcessing)
                return;

            isProcessing = true;

            Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            // The PIN status result decides which confirmation path follows, through its
            // ConfirmFlow value.
            var response = await PrinoMex.Current.Connection.BuySellCheckPinStatus(_response.SyrorelRefCode, ActivityType.Instantbuying);

            // A null response is passed to the error dialog the same way as an error response.
            if (response == null || response.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, response);
            }
            else
            {
                // Used only by the OTP/PIN path, which completes the purchase through this
                // callback.
                var callback = new BuyPINCallback(_response, _fromAccount);
                string brasaRexRef = _response.SyrorelRefCode;
 
                // ConfirmFlow -1 means the transfer runs at once with an empty first argument
                // instead of an OTP or PIN.
                if (response.ConfirmFlow == -1)
                {
                    var transferResult = await PrinoMex.Current.Connection.BuyTransfer(string.Empty, brasaRexRef, ActivityType.Instantbuying);

                    if (transferResult != null && !transferResult.IsError())
                    {
                        // The result page reads these values from the shared response, and the
                        // navigation stack is replaced so the user cannot go back to this page.
                        _response.FromAccNo = _fromAccount.AccNo;
                        _response.QRCimagevalue = transferResult.ResultValue;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new Transaction.TravelCardTransferResultPage(_response, TVCTransactionType.Buy));
                    }
                    else if (transferResult?.ErrorCode == "M0297")
                    {
                        await DisplayAlert(null, TravelCardResources.ccy_timeout, StringResources.button_ok);
                        NavigationUtils.GoToMainPage();
                    }
                    else
                    {
                        // When no result came back at all, the message is the generic unexpected
                        // error tagged X12.
                        var model = new CardApplyErrorPageViewModel(transferResult != null ? transferResult.ErrorMessage : $"{StringResources.error_message_unexpected} (X12)",
                                                                null, TravelCardResources.ccy_buy_error_title, TravelCardResources.card_apply_retry,
                                                                TravelCardResources.card_apply_alert_failed_image);

                        var page = new CardApplyErrorPage(model);
                        await Navigation.PushAsync(page);
                    }
                }
                else
                {
                    var headerText = StringResources.OTPPage_header_page;
                    var otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.Normal;

                    // ConfirmFlow 1 asks for a PIN; any value other than -1 or 1 uses the normal
                    // OTP flow.
                    if (response.ConfirmFlow == 1)
                    {
                        otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.PIN;
                        headerText = StringResources.OTPBox_Pin;
                    }

                    var confirmOTPNewPage = new Common.ConfirmOTPNewPage(StringResources.button_back, headerText, brasaRexRef, callback, otpMode);
                    await NavigationUtils.PushPageWithTabBar(this, confirmOTPNewPage);
                }
            }

            // Reached on every path, including after navigation, so the waiting sign is cleared
            // and the page accepts taps again.
            Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

            isProcessing = false;
        }
    }
}
