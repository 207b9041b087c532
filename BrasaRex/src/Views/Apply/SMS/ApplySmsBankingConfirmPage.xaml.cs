/*
 * Shows a confirmation screen for an SMS banking package application, then asks for an OTP when
 * the user confirms. The constructor reads the passed result entity and adds rows to MainLayout in
 * a fixed order: source account linked by an arrow to the package, then mobile number, reference
 * number and transaction date. The click handler shows a full-screen waiting sign and sends the
 * OTP request on a background task. It removes the sign as soon as the reply arrives, then
 * branches to an error dialog, the OTP-lock handler, an unsuccessful page or the OTP entry page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.SMS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplySmsBankingConfirmPage : ContentPage
    {
        public ApplySmsBankingConfirmPage(DTO.SMSBankingEntity result)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The current time is the fallback, so the date row is never empty when the entity's
            // date is missing or does not match the expected pattern.
            var transactionDate = DateTime.Now;
            // The pattern needs eight date digits, a space and six time digits, such as "yyyyMMdd
            // HHmmss". Parsing with a fixed en-US culture makes the result independent of the
            // device's culture settings.
            if (result.TransactionDate != null && DateTime.TryParseExact(result.TransactionDate, "yyyyMMdd HHmmss", new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out DateTime date))
            {
                transactionDate = date;
            }
            var transactionDateString = transactionDate.ToDateTimeStringFormat(true, false, 0, false);

            var packageName = result.PackageName;
            var packageDesc = result.PackageDesc;

            var refNo = result.RefNo;
            var mobileNo = result.MobileNo;

            // The arrow joins two views: the source account (its name, with the account number as
            // the single detail line) above the chosen package (its name, with its description as
            // the detail). Each view gets automation IDs so UI tests can find its icon and labels.
            MainLayout.Children.Add(new Custom.SYRORELConfirmArrow(
                new Custom.SYRORELConfirmView(
                    AccountUtils.GetCircleBankImageSource("025"),
                    BrasaRex.Resources.ApplyResources.apply_sms_confirm_from,
                    result.AccountName,
                    new string[] { result.AccountNo },
                    0, 0, false, null, false, 3,
                    new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "imgAccountIcon",
                        LabelHeaderAutomationId = "lblAccountNameHeader",
                        LabelDataAutomationId = "lblAccountName",
                        LabelDetailAutomationId = new string[] { "lblAccountNo" }
                    }
                ),
                new Custom.SYRORELConfirmView(
                    ImageSource.FromResource("BrasaRex.Images.Apply.confirm_sms.png"),
                    BrasaRex.Resources.ApplyResources.apply_sms_confirm_apply_to,
                    packageName,
                    new string[] { packageDesc },
                    0, 0, false, null, false, 3,
                    new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "imgSmsIcon",
                        LabelHeaderAutomationId = "lblPackageNameHeader",
                        LabelDataAutomationId = "lblPackageName",
                        LabelDetailAutomationId = new string[] { "lblPackageDesc" }
                    }
                ),
                0, 15
            ));                        

            // The rows from here down pass null detail lines, so each shows only a header and one
            // data value.
            MainLayout.Children.Add(new Custom.SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png"),
                BrasaRex.Resources.ApplyResources.apply_sms_confirm_mobile_no,
                mobileNo,
                null,
                15, 0, false, null, false, 3,
                new Custom.SYRORELConfirmViewAutomationId
                {
                    IconAutomationId = "imgMobileNoIcon",
                    LabelHeaderAutomationId = "lblMobileNoHeader",
                    LabelDataAutomationId = "lblMobileNo"
                }
            ));            

            MainLayout.Children.Add(new Custom.SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                BrasaRex.Resources.TransferResources.confirm_label_refno,
                refNo,
                null,
                15, 0, false, null, false, 3,
                new Custom.SYRORELConfirmViewAutomationId
                {
                    IconAutomationId = "imgRefNoIcon",
                    LabelHeaderAutomationId = "lblRefNoHeader",
                    LabelDataAutomationId = "lblRefNo"
                }
            ));           
            MainLayout.Children.Add(new Custom.SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                BrasaRex.Resources.TransferResources.confirm_label_transaction_date,
                transactionDateString,
                null,
                15, 0, false, null, false, 3,
                new Custom.SYRORELConfirmViewAutomationId
                {
                    IconAutomationId = "imgTransDateTimeIcon",
                    LabelHeaderAutomationId = "lblTransDateTimeHeader",
                    LabelDataAutomationId = "lblTransDateTime"
                }
            ));
        }

        /// <summary>
        /// The waiting sign is added on the calling UI thread before the work moves to Task.Run, so
        /// the overlay appears before the network call starts.
        /// </summary>
        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                //Get OTP
                var otpResult = await SAL.PrinoMex.Current.Connection.SmsBankingGetOTPApply();
                // The sign is removed before any branch runs, so dialogs and navigation from every
                // outcome appear without the overlay.
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                // A null reply has no error code to inspect, so it goes straight to the error
                // dialog.
                if (otpResult == null)
                {
                    await this.SafeShowErrorDialog(otpResult);
                }
                else if (otpResult.IsError())
                {
                    // This specific code is checked before the unsuccess-page flag, so it takes
                    // the lock handling path even if that flag is set; the Apply flow value tells
                    // the helper which flow it is in.
                    if (otpResult.ErrorCode == "M0293")
                    {
                        await SmsBankingHelper.HandleCaseOTPLock(this, otpResult, Views.Common.SmsBankingFlow.Apply);
                    }
                    else if (otpResult.IsUnsuccessPage == true)
                    {
                        // When the service marks the error as needing a result page, its message
                        // is shown under the unsuccessful title instead of in a dialog.
                        await ExtentionStaticClass.GoToUnsuccessPage(this, 
                            BrasaRex.Resources.ApplyResources.apply_sms_result_title_unsuccessful,
                            otpResult.ErrorMessage,
                            true,
                            1
                        );
                    }
                    else
                    {
                        await this.SafeShowErrorDialog(otpResult);
                    }
                }
                else
                {
                    var callback = new ApplySmsBankingOtpCallback();

                    // The OTP reference and mobile number come from the OTP reply, not from the
                    // confirmed entity. The callback object is handed to the OTP page, which owns
                    // it from here.
                    Common.ConfirmOTPNewPage confirmOTPPage = new Common.ConfirmOTPNewPageBuilder()
                        .SetTitlePageHeader(BrasaRex.Resources.StringResources.OTPPage_header_page)
                        .SetMode(Custom.SyrorelOTPBox.OTPFlow.Normal)
                        .SetOtpReference(otpResult.OTPRefNo)
                        .SetMobileNo(otpResult.MobileNo)
                        .SetCallback(callback)
                        .Build();

                    // Navigation is started from the background task through the Safe wrapper
                    // rather than a direct PushAsync.
                    await this.SafePushAsync(confirmOTPPage);
                }
            });

        }
    }
}
