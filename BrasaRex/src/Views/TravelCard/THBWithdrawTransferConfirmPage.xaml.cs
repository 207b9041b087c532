/*
 * Shows a confirmation screen for a THB fund-out from a travel card to an account, built from a
 * sell inquiry response. The constructor adds rows to MainLayout in display order: the from/to
 * arrow, the amount with its fee line, the reference code, the transaction date, and the note if
 * there is one. The confirm handler checks PIN status for the reference code and then follows the
 * ConfirmFlow the server returns. For -1 it runs the transfer at once and shows a result or error
 * page; for any other value it opens the OTP or PIN page. An isProcessing flag stops a second tap
 * while a request is running.
 */
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.TravelCard.Transaction;
using System;
using System.Collections.Generic;
using System.Linq;
using ZXing.Common;
using ZXing.Mobile;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Common;

namespace BrasaRex.Views.TravelCard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class THBWithdrawTransferConfirmPage : ContentPage
	{
		/// <summary>
		/// Kept for the confirm handler, which fills ToAccNo and QRCimagevalue on this response
		/// before passing it to the result page.
		/// </summary>
		private SellInquiryResponse _response;
		private AccountEntity _toAccount;

		public THBWithdrawTransferConfirmPage(SellInquiryResponse response, AccountEntity toAccount)
		{
			this._response = response;
			this._toAccount = toAccount;
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			// Rows are added in call order, so moving these calls changes the order on screen.
			AddFromToAccount(response, toAccount);
			AddFeeDetail(response);

			MainLayout.Children.Add(new SYRORELConfirmView(
				imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
				txtHeaderData: TransferResources.confirm_label_refno,
				txtData: response.SyrorelRefCode));

			string transDateTime = response.TransactionDateTime.ToDateTimeStringFormat(true, false, 0, false);
			MainLayout.Children.Add(new SYRORELConfirmView(
				imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
				txtHeaderData: TransferResources.confirm_label_transaction_date,
				txtData: transDateTime));

			if (!string.IsNullOrEmpty(response.Note))
			{
				MainLayout.Children.Add(new SYRORELConfirmView(
					imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
					txtHeaderData: TransferResources.confirm_label_note,
					txtData: response.Note));
			}
		}

		private void AddFromToAccount(SellInquiryResponse reponse, AccountEntity toAccount)
		{
			// The card number is shown in full when IsEntryNo is set and masked otherwise. The
			// 15-character check is passed as a flag, so a null number counts as length 0 and
			// passes false.
			SYRORELConfirmView fromView = new SYRORELConfirmView(
					ImageSource.FromResource(TravelCardResources.transfer_icon),
					TransferResources.confirm_label_from,
					TravelCardResources.card_apply_detail_header,
					new[] { PrinoMex.Current.IsEntryNo
						? AccountUtils.GetDisplayAccountNo(reponse.CardNumber, reponse.CardNumber.GetValueOrDefault("").Length == 15)
						: AccountUtils.GetTypeMaskAccount(reponse.CardNumber, reponse.CardNumber.GetValueOrDefault("").Length == 15) },
					0, 0, true);

			string toAccountName;
			if (PrinoMex.Current.Language == "th")
			{
				toAccountName = _response.FrAccName;
			}
			else
			{
				toAccountName = _response.FrAccName;
			}

			SYRORELConfirmView toView = new SYRORELConfirmView(
					AccountUtils.GetCircleAccountImage(toAccount),
					TransferResources.confirm_label_transfer_to,
					toAccountName,
					new[] { AccountUtils.GetTypeMaskAccount(toAccount.AccNo) },
					0, 0, true);

			MainLayout.Children.Add(new SYRORELConfirmArrow(fromView, toView, 0, 15));
		}

		private void AddFeeDetail(SellInquiryResponse reponse)
		{
			// N2 uses the current culture, so 1234.5 becomes "1,234.50 THB" under an en-US
			// culture.
			string amountText = string.Format("{0:N2}", reponse.TotalTHBAmount) + " THB";

			string label = TransferResources.confirm_label_amount;
			Color? additionalFreeColor = null;

			var bodyAdditional = new List<string>();

			// With the fee at 0.00, the detail reads "+" followed by the pattern filled with
			// "0.00" and the THB label, and the colour stays null.
			var serviceFee = 0.00M;

			bodyAdditional.Add("+" + TransferResources.confirm_service_fee_pattern
				.Replace("{amount}", string.Format("{0:N2}", serviceFee))
				.Replace("{currency}", TransferResources.transfer_thb));

			// Only a positive fee switches the detail text to the StrawberryColor resource.
			if (serviceFee > 0.00M)
				additionalFreeColor = (Color)Application.Current.Resources["StrawberryColor"];

			MainLayout.Children.Add(new SYRORELConfirmView(
					imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
					txtHeaderData: label,
					txtData: amountText,
					detail: bodyAdditional.ToArray(),
					detailTextColor: additionalFreeColor));
		}

		/// <summary>
		/// Set before the first await and cleared at the end of the handler, so taps made while it
		/// runs return at once.
		/// </summary>
		private bool isProcessing = false;
		public async void ConfirmButton_Clicked(object sender, EventArgs e)
		{
			if (isProcessing) return;
			isProcessing = true;

			FullWaitingSign.ShowWaitingSign(this);

			var response = await PrinoMex.Current.Connection.BuySellCheckPinStatus(_response.SyrorelRefCode, ActivityType.FundoutTHB);
			// Null or error responses show a dialog and then drop to the cleanup at the end.
			if (response == null || response.IsError())
			{
				await ErrorUtils.ShowErrorDialog(this, response);
			}
			else
			{
				var pinCallback = new WithdrawPINCallback(_response, _toAccount);
				var refcode = _response.SyrorelRefCode;

				// A missing ConfirmFlow counts as 0, so it takes the normal OTP path.
				if (response.ConfirmFlow.GetValueOrDefault(0) == -1)
				{
					// Flow -1 commits the transfer straight away with the reference code and skips
					// the OTP page.
					var confirmResult = await PrinoMex.Current.Connection.SellTransfer("", refcode, ActivityType.FundoutTHB);
					if (confirmResult != null && !confirmResult.IsError())
					{
						_response.ToAccNo = _toAccount.AccNo;
						_response.QRCimagevalue = confirmResult.ResultValue;

						await NavigationUtils.PushAndRemoveNavigationStack(
							this,
							new TravelCardTransferResultPage(_response, TVCTransactionType.TransferOut), 1);
					}
					else
					{
						// A null result has no ErrorMessage, so the generic unexpected-error text
						// tagged X12 is shown.
						var errorModel = new CardApplyErrorPageViewModel(
							message: confirmResult != null ? confirmResult.ErrorMessage : StringResources.error_message_unexpected + " (X12)",
							nextPage: null,
							title: TravelCardResources.transfer_out_thb_error,
							nextButtonText: TravelCardResources.card_apply_retry,
							errorImage: TravelCardResources.card_apply_alert_failed_image,
							nextPageMode: NextPageMode.ToMainPage,
							cardNumber: null,
							index: 1);
						await Navigation.PushAsync(new CardApplyErrorPage(errorModel));
					}
				}
				else
				{
					var headerText = StringResources.OTPPage_header_page;
					SyrorelOTPBox.OTPFlow flowType = SyrorelOTPBox.OTPFlow.Normal;

					// Only flow 1 switches the box to PIN mode with the PIN header; any other
					// value keeps normal OTP.
					if (response.ConfirmFlow.GetValueOrDefault(0) == 1)
					{
						flowType = SyrorelOTPBox.OTPFlow.PIN;
						headerText = StringResources.OTPBox_Pin;
					}

					var confirmOTPNewPage = new ConfirmOTPNewPage(
						backButtonLabel: StringResources.button_back,
						titlePageHeader: headerText,
						otpReference: refcode,
						callback: pinCallback,
						mode: flowType);

					// The OTP page gets the callback that holds the stored response and
					// destination account.
					await NavigationUtils.PushPageWithTabBar(this, confirmOTPNewPage);
				}
			}

			// Every branch reaches this point, so the waiting sign is removed and the button works
			// again after errors too.
			FullWaitingSign.RemoveWaitingSign(this);
			isProcessing = false;
		}
	}
}
