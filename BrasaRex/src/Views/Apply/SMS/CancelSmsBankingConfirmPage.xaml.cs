/*
 * Shows a confirmation screen for cancelling SMS banking, built from an SMSBankingEntity, and
 * starts the OTP step when the user confirms. The constructor stacks three confirm rows into
 * MainLayout: account, reference number, then transaction date. Clicking confirm shows a waiting
 * sign and requests a cancellation OTP on a background task. The result then decides the route: an
 * error dialog, OTP-lock handling, an unsuccessful-result page, or an OTP entry page with a
 * cancellation callback.
 */
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.SMS
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CancelSmsBankingConfirmPage : ContentPage
	{
		public CancelSmsBankingConfirmPage(SMSBankingEntity result)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			// The current time is the fallback when TransactionDate is null or doesn't match the
			// expected format, so the date row always has a value.
			DateTime transDateTimeTemp = DateTime.Now;
			if (result.TransactionDate != null) 
			{
				DateTime tmp;
				// The exact pattern is a four-digit year, month and day, a space, then 24-hour
				// hours, minutes and seconds; the fixed culture keeps parsing independent of
				// device settings.
				if (DateTime.TryParseExact(result.TransactionDate, "yyyyMMdd HHmmss", new CultureInfo("en-US"), DateTimeStyles.None, out tmp))
				{
					transDateTimeTemp = tmp;
				}
			}
			var transDateTime = transDateTimeTemp.ToDateTimeStringFormat(true);
			var refNo = result.RefNo;

			SYRORELConfirmViewAutomationId accountAutomationId = new SYRORELConfirmViewAutomationId()
			{
				IconAutomationId = "imgAccountIcon",
				LabelHeaderAutomationId = "lblAccountNameHeader",
				LabelDataAutomationId = "lblAccountName",
				LabelDetailAutomationId = new string[] { "lblAccountNo" }
			};
			// The account number is this row's only detail line, which matches the single entry in
			// LabelDetailAutomationId.
			this.MainLayout.Children.Add(new SYRORELConfirmView(
				imgPath: AccountUtils.GetCircleBankImageSource("025"),
				txtHeaderData: ApplyResources.apply_sms_confirm_from,
				txtData: result.AccountName,
				detail: new string[] { result.AccountNo },
				marginTop: 0,
				marginBotton: 0,
			   automationId: accountAutomationId)
			);

			SYRORELConfirmViewAutomationId refNoDataAutomationId = new SYRORELConfirmViewAutomationId()
			{
				IconAutomationId = "imgRefNoIcon",
				LabelHeaderAutomationId = "lblRefNoHeader",
				LabelDataAutomationId = "lblRefNo"
			};
			// The reference number and date rows have no detail lines and a top margin of 15 to
			// sit below the row before them.
			this.MainLayout.Children.Add(new SYRORELConfirmView(
				imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
				txtHeaderData: TransferResources.confirm_label_refno,
				txtData: refNo,
				detail: null,
				marginTop: 15.0,
				marginBotton: 0.0,
			   automationId: refNoDataAutomationId)
			);

			SYRORELConfirmViewAutomationId transDateTimeAutomationId = new SYRORELConfirmViewAutomationId()
			{
				IconAutomationId = "imgTransDateTimeIcon",
				LabelHeaderAutomationId = "lblTransDateTimeHeader",
				LabelDataAutomationId = "lblTransDateTime"
			};
			this.MainLayout.Children.Add(new SYRORELConfirmView(
				imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
				txtHeaderData: TransferResources.confirm_label_transaction_date,
				txtData: transDateTime,
				detail: null,
				marginTop: 15.0,
				marginBotton: 0.0,
			   automationId: transDateTimeAutomationId)
			);
		}
		public void ConfirmButton_Clicked(object sender, EventArgs e)
		{
			FullWaitingSign.ShowWaitingSign(this);
			Task.Run(async () =>
			{
				var otpEntity = await PrinoMex.Current.Connection.SmsBankingGetOTPCancel();

				// The sign is removed as soon as the request returns, before any branch, so each
				// returned outcome clears it.
				FullWaitingSign.RemoveWaitingSign(this);

				if (otpEntity == null)
				{
					// A null response is still passed to the error dialog helper.
					await this.SafeShowErrorDialog(otpEntity);
				}
				else if (otpEntity.IsError())
				{
					if (otpEntity.ErrorCode == "M0293")
					{
						// tài khoản bị khóa OTP
						await SmsBankingHelper.HandleCaseOTPLock(this, otpEntity, Common.SmsBankingFlow.Cancel);
					}
					else
					{
						// Other errors go to the unsuccessful page only when the response asks for
						// it; otherwise they show a dialog.
						if (otpEntity.IsUnsuccessPage == true)
						{
							await this.GoToUnsuccessPage(ApplyResources.apply_sms_cancel_result_title_unsuccessful, otpEntity.ErrorMessage, true, 1);
						}
						else
						{
							await this.SafeShowErrorDialog(otpEntity);
						}
					}
				}
				else
				{
					var callback = new CancelSmsBankingOtpCallback();
					// On success, the OTP page takes its reference and mobile number from the
					// response.
					var nextPage = new ConfirmOTPNewPageBuilder()
						.SetTitlePageHeader(StringResources.OTPPage_header_page)
						.SetMode(SyrorelOTPBox.OTPFlow.Normal)
						.SetOtpReference(otpEntity.OTPRefNo)
						.SetMobileNo(otpEntity.MobileNo)
						.SetCallback(callback)
						.Build();

					await this.SafePushAsync(nextPage);
				}
			});
		}
	}
}
