/*
 * Builds the confirmation screen for a THB top-up from a bank account to a travel card, then
 * submits the top-up. The constructor adds rows to MainLayout in display order: from/to arrow,
 * amount with fee, reference code, transaction date, an optional note, and a fee warning when
 * there is a penalty fee. On confirm, the handler asks the server whether the reference code needs
 * confirming. A ConfirmFlow of -1 sends the transfer at once and opens the result page. Any other
 * value opens an OTP page, in PIN mode when the value is 1, with a TopUpPINCallback.
 */
using System;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using BrasaRex.Views.TravelCard.Transaction;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Services.TravelCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class THBTopUpTransferConfirmPage : ContentPage
	{
		/// <summary>
		/// Kept for the confirm handler, which reads its reference code, writes FromAccNo and the
		/// QR value into it, and hands it on to the result page.
		/// </summary>
		private BuyInquiryResponse _response;
		private AccountEntity _fromAccount;
		/// <summary>
		/// Blocks repeat taps on confirm while a request is running; it is set before the first
		/// await and cleared only at the end of the handler.
		/// </summary>
		private bool isProcessing;

		#region Constructor

		public THBTopUpTransferConfirmPage(BuyInquiryResponse response, AccountEntity fromAccount)
		{
			_response = response;
			_fromAccount = fromAccount;

			// Must run before any row is added, because MainLayout comes from the XAML.
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			// The order of these calls sets the order of the rows on screen.
			AddFromToAccount(response, fromAccount);

			AddFeeDetail(response);

			MainLayout.Children.Add(new SYRORELConfirmView(
				ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
				TransferResources.confirm_label_refno,
				response.SyrorelRefCode
			));
			MainLayout.Children.Add(new SYRORELConfirmView(
				ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
				TransferResources.confirm_label_transaction_date,
				((DateTime?)response.TransactionDateTime)?.ToDateTimeStringFormat()
			));

			// The note row appears only when the inquiry returned a non-empty note.
			if (!String.IsNullOrEmpty(response.Note))
			{
				MainLayout.Children.Add(new SYRORELConfirmView(
				ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
				TransferResources.confirm_label_note,
				response.Note
				));
			}

			// A zero fee adds no warning; AddExtraNote picks the warning text by size.
			if (response.PenaltyFee > 0)
			{
				AddExtraNote(response.PenaltyFee);
			}
		}

		void AddFromToAccount(BuyInquiryResponse reponse, AccountEntity fromAccount)
		{

			var fromImg = AccountUtils.GetCircleAccountImage(fromAccount);

			string displayName = PrinoMex.Current.Language == "th" ? _response.FrAccName : _response.FrAccName;
			var fromView = new SYRORELConfirmView(fromImg, TransferResources.confirm_label_from, displayName, new string[] { AccountUtils.GetTypeMaskAccount(fromAccount.AccNo) }, 0, 0, true);

			var toImg = ImageSource.FromResource(TravelCardResources.transfer_icon);

			var card_apply_detail_header = TravelCardResources.card_apply_detail_header;
			// Flags a 15-character card number so the masking and display helpers can format that
			// length.
			var isFifteenDigits = reponse.CardNumber.GetValueOrDefault("").Length == 15;
			// When IsEntryNo is false the card number is masked, otherwise it is shown in its
			// display form.
			var cardNumberText = !PrinoMex.Current.IsEntryNo ? AccountUtils.GetTypeMaskAccount(reponse.CardNumber, isFifteenDigits) : AccountUtils.GetDisplayAccountNo(reponse.CardNumber, isFifteenDigits);
			var toView = new SYRORELConfirmView(toImg, TransferResources.confirm_label_transfer_to, card_apply_detail_header, new string[] { cardNumberText }, 0, 0, true);

			MainLayout.Children.Add(new SYRORELConfirmArrow(fromView, toView));
		}

		/// <summary>
		/// Shows TotalTHBAmount to two decimals as the main value, with a "+fee THB" detail line
		/// built from the pattern. For example, a PenaltyFee of 25 fills {amount} with "25.00". The
		/// detail line is coloured only when the fee is above zero.
		/// </summary>
		void AddFeeDetail(BuyInquiryResponse response)
		{
			Color? serviceFeeLabelColor = null;

			var serviceFeeList = new System.Collections.Generic.List<string>();

			serviceFeeList.Add("+" + TransferResources.confirm_service_fee_pattern
			                   .Replace("{amount}", string.Format("{0:N2}", response.PenaltyFee))
			                   .Replace("{currency}", TransferResources.transfer_thb));

			if (response.PenaltyFee > 0)
			{
				serviceFeeLabelColor = (Color)Application.Current.Resources["StrawberryColor"];
			}

			var amount = string.Format("{0:N2}", response.TotalTHBAmount) + " THB";

			MainLayout.Children.Add(new SYRORELConfirmView(
				ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
				TransferResources.confirm_label_amount,
				amount, serviceFeeList.ToArray(),
				detailTextColor: serviceFeeLabelColor
			));
		}

		/// <summary>
		/// Picks at most one warning. A fee of 600 shows the 500 note, 120 shows the 50 note, and
		/// 30 shows nothing.
		/// </summary>
		void AddExtraNote(decimal? transferFee)
		{
			var confirm500Notes = 500;
			var confirm50Notes = 50;

			if (transferFee >= confirm500Notes)
			{
				MainLayout.Children.Add(new Label { Text = TransferResources.confirm_service_fee_notes_500, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], TextColor = (Color)Application.Current.Resources["StrawberryColor"], Margin = new Thickness(20, 20) });
			}
			else if (transferFee >= confirm50Notes)
			{
				MainLayout.Children.Add(new Label { Text = TravelCardResources.confirm_service_fee_notes_50, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], TextColor = (Color)Application.Current.Resources["StrawberryColor"], Margin = new Thickness(20, 20) });
			}
		}
		#endregion

		public async void ConfirmButton_Clicked(object sender, EventArgs e)
		{
			if (isProcessing)
			{
				return;
			}
			// Set before the first await, so a second tap during the server call returns at once.
			isProcessing = true;
			FullWaitingSign.ShowWaitingSign(this);
			// 1.) check tvc come back need PIN ?

			var isPinStatus = await PrinoMex.Current.Connection.BuySellCheckPinStatus(_response.SyrorelRefCode, ActivityType.TopupTHB);

            // On a null or error reply the handler shows an error dialog and the user stays on
            // this page.
            if (isPinStatus == null || isPinStatus.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, isPinStatus);
            }
            else
            {
				// 2.) call callback : TvcPinCallBack need to show / not show ConfirmOTPNewPage

				var tvcPinCallback = new TopUpPINCallback(_response, _fromAccount);

				string confirmRef = _response.SyrorelRefCode;
				#region Check Flow
				// -1 means no OTP or PIN step, so the transfer is sent with an empty first
				// argument and the reference code.
				if (isPinStatus.ConfirmFlow == -1)
				{
	                var buyResult = await PrinoMex.Current.Connection.BuyTransfer(
	                    string.Empty,
	                    confirmRef,
	                    ActivityType.TopupTHB);

	                if (buyResult != null && !buyResult.IsError())
	                {
	                    // Copies the source account and the returned value into the response so
	                    // the result page can show them.
	                    _response.FromAccNo = _fromAccount.AccNo;
	                    _response.QRCimagevalue = buyResult.ResultValue;                    
						var tvcPage = new TravelCardTransferResultPage(_response, TVCTransactionType.TopUp);
	                    await NavigationUtils.PushAndRemoveNavigationStack(this, tvcPage, 1);
	                }
	                else
	                {
	                    // A null result falls back to the generic unexpected-error text with an
	                    // "(X12)" suffix.
	                    var tvcVM = new CardApplyErrorPageViewModel(buyResult != null ? buyResult.ErrorMessage : StringResources.error_message_unexpected + " (X12)", title: TravelCardResources.top_up_thb_error, nextButtonText: TravelCardResources.card_apply_retry, errorImage: TravelCardResources.card_apply_alert_failed_image, nextPageMode: NextPageMode.ToMainPage);

	                    await Navigation.PushAsync(new CardApplyErrorPage(tvcVM));
	                }
				}
				else
				{
					var headerPage = StringResources.OTPPage_header_page;
					var otpFlow = SyrorelOTPBox.OTPFlow.Normal;
					// Only a ConfirmFlow of 1 switches to the PIN flow and its header; other
					// values keep the normal OTP flow.
					if (isPinStatus.ConfirmFlow == 1)
					{
						otpFlow = SyrorelOTPBox.OTPFlow.PIN;
						headerPage = StringResources.OTPBox_Pin;
					}
					var otpPage = new ConfirmOTPNewPage(
						StringResources.button_back, 
						headerPage, 
						confirmRef, 
						tvcPinCallback, 
						otpFlow,
						null);
					
					await NavigationUtils.PushPageWithTabBar(this, otpPage);
				}
				#endregion
            }

			// Reached after every branch, including the error branches, so the waiting sign is
			// removed and the button can be used again.
			FullWaitingSign.RemoveWaitingSign(this);
            isProcessing = false;
        }
	}
}
