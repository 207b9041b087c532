/*
 * Shows the result of cancelling SMS banking, filling the page from an SMSBankingEntity with the
 * transaction time, source account and reference number. The time is parsed from the entity's
 * "yyyyMMdd HHmmss" text with en-US culture. It falls back to the current local time when that
 * text is null or doesn't match.
 */
using System;
using System.Globalization;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.SMS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelSmsBankingResultPage : ContentPage
    {
        public CancelSmsBankingResultPage(SMSBankingEntity result)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);
            var transactionDate = DateTime.Now;

            // TryParseExact needs the exact pattern, so a string with a missing time part or other
            // separators fails and leaves DateTime.Now in place.
            if (result.TransactionDate != null && DateTime.TryParseExact(result.TransactionDate, "yyyyMMdd HHmmss",
                new CultureInfo("en-US"),
                DateTimeStyles.None, out var parsedDate))
            {
                transactionDate = parsedDate;
            }


            string transDate = transactionDate.ToDateString_FullMonthFormat() + " " + transactionDate.ToTimeStringFormat();
            string refNo = result.RefNo;

            TransactionDateLabel.Text = transDate;
            FromLabel.Text = ApplyResources.apply_sms_confirm_from;


            // The bank image uses a fixed code, not a value from the result, so every account
            // shows the same image.
            FromAccImage.Source = AccountUtils.GetCircleBankImageSource("025");
            FromAccNameLabel.Text = result.AccountName;
            FromAccNoLabel.Text = result.AccountNo;
            MainContent.Children.Add(
                new SyrorelResultView(
                    txtHeaderData: TransferResources.result_label_refno,
                    txtData: refNo,
                    null,
                    null,
                    "Style-Label-RoboSubBodyMedium",
                    null,
                    new SyrorelResultViewAutomationId
                    {
                        LabelHeaderAutomationId = "lblRefNoHeader", LabelDataAutomationId = "lblRefNo"
                    }));
        }

        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            // The navigation bar is hidden, so this button is the page's own way back.
            this.PopPage();
        }
    }
}
