/*
 * Shows the outcome of an SMS banking application from a single result entity. The constructor
 * fills the header and the from/to labels, then appends result rows for the mobile number and the
 * reference number. The done button pops this page off the navigation stack.
 */
using System;
using System.Globalization;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.SMS
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApplySmsBankingResultPage : ContentPage
    {
        public ApplySmsBankingResultPage (DTO.SMSBankingEntity result)
		{
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);

            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            // Current local time is the fallback shown when the entity's date is null or does not
            // parse.
            DateTime transactionDateTime = DateTime.Now;
            DateTime transactionDateTimeParsed;

            // The date must be exactly eight date digits, a space and six time digits; anything
            // else keeps the fallback. The fixed en-US culture keeps parsing independent of the
            // device locale.
            if (result.TransactionDate != null && DateTime.TryParseExact(result.TransactionDate, "yyyyMMdd HHmmss", new CultureInfo("en-US"),
                                            DateTimeStyles.None, out transactionDateTimeParsed))
            {
                transactionDateTime = transactionDateTimeParsed;
            }

            string transactionDateTimeStr = transactionDateTime.ToDateTimeStringFormat();

            // The destination side shows the package name and description through these locals.
            // The entity's own account fields go to the source side.
            string AccountName = result.PackageName;
            string AccountNo = result.PackageDesc;
            string refNo = result.RefNo;
            string mobileNo = result.MobileNo;


            TransactionDateLabel.Text = transactionDateTimeStr;
            FromLabel.Text = BrasaRex.Resources.ApplyResources.apply_sms_confirm_from;

            // The source bank image is always looked up with the fixed code "025".
            FromAccImage.Source = AccountUtils.GetCircleBankImageSource("025");
            FromAccNameLabel.Text = result.AccountName;
            FromAccNoLabel.Text = result.AccountNo;


            ToLabel.Text = BrasaRex.Resources.ApplyResources.apply_sms_confirm_apply_to;

            ToAccImage.Source = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_sms.png");
            ToAccNameLabel.Text = AccountName;
            ToAccNoLabel.Text = AccountNo;
            // Automation ids give UI tests stable handles for each row's header and value labels.
            // A fresh object per row keeps the two rows' ids apart.
            SyrorelResultViewAutomationId syrorelResultViewAutomationId = new SyrorelResultViewAutomationId()
            {
                LabelHeaderAutomationId = "lblMobileNoHeader",
                LabelDataAutomationId = "lblMobileNo"
            };
            // Rows appear below the XAML content in the order added: mobile number first, then
            // reference number.
            MainContent.Children.Add(new SyrorelResultView(BrasaRex.Resources.ApplyResources.apply_sms_confirm_mobile_no, mobileNo, null, null, "Style-Label-RoboSubBodyMedium",null, syrorelResultViewAutomationId));

            syrorelResultViewAutomationId = new SyrorelResultViewAutomationId()
            {
                LabelHeaderAutomationId = "lblRefNoHeader",
                LabelDataAutomationId = "lblRefNo"
            };
            MainContent.Children.Add(new SyrorelResultView(BrasaRex.Resources.TransferResources.result_label_refno, refNo, null, null, "Style-Label-RoboSubBodyMedium", null, syrorelResultViewAutomationId));

        }

        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Returns to the previous page.
            this.PopPage();
        }
    }
}
