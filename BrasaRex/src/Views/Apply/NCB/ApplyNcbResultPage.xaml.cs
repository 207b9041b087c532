/*
 * Shows the outcome of an NCB application transaction. The constructor fills the header, date and
 * from/to blocks from the request and transaction, then appends rows to MainContent in a fixed
 * order: amount, name, address, mobile number, reference number and an optional note. If the
 * transaction reports an error, a red message is added before those rows, and the title and main
 * image switch to the unsuccessful versions. DoneButton_Clicked leaves the page and goes to the
 * overview.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;

namespace BrasaRex.Views.Apply.NCB
{
    public partial class ApplyNcbResultPage : ContentPage
	{
		public ApplyNcbResultPage (NCBRequest request, TransactionEntity transaction, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

			string ncbName = "";

            // Only "th" selects the Thai NCB name; every other language falls back to the English
            // one.
            if (PrinoMex.Current.Language == "th")
			{
				ncbName = request.NCB.NCBThai;
			}
            else
			{
				ncbName = request.NCB.NCBEnglish;
			}

            string refNo = transaction.RefNo;
            // TranDateTime must hold a value here, because .Value on an empty nullable throws.
            string tranDateTime = transaction.TranDateTime.Value.ToDateTimeStringFormat();
            string mobileNoDisplay = AccountUtils.GetDisplayMobileNo(request.MobileNo);
            string nameDisplay = AccountUtils.GetDisplayAccountName(request.Account);

			TransactionDateLabel.Text = tranDateTime;

			// Children are appended in order, so adding the error label here places it above the
			// amount and detail rows added below.
			if (transaction.IsError())
			{
				MainContent.Children.Add(new Label
				{
					Text = ApplyResources.apply_ncb_result_error_message + " " + transaction.ErrorMessage,
					Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
					TextColor = (Color)Application.Current.Resources["StrawberryColor"],
					Margin = new Thickness(20, 10, 20, 0)
				});

				HeaderLabel.Text = ApplyResources.apply_ncb_result_title_unsuccessful;
				MainImageTransaction.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_fail.png");
			}
           
            FromLabel.Text = ApplyResources.apply_ncb_confirm_from;
            FromAccImage.Source = fromAccountImageSource;
            FromAccNameLabel.Text = nameDisplay;
            FromAccNoLabel.Text = AccountUtils.GetDisplayAccountNo(transaction.FrAccNo);
            ToLabel.Text = ApplyResources.apply_ncb_confirm_to;
            ToAccImage.Source = toAccountImageSource;
            ToAccNameLabel.Text = ncbName;
            // The NCB destination has no account number, so the label is cleared.
            ToAccNoLabel.Text = "";

            // N2 gives thousands separators and two decimals (1234.5 becomes "1,234.50" under an
            // en-US culture), followed by a space and the currency unit from AddAmountRow.
            AddAmountRow(TransferResources.result_label_amount, String.Format("{0:N2}", transaction.Amount), StringResources.default_currency_THB, null);
            MainContent.Children.Add(new SyrorelResultView(ApplyResources.apply_ncb_confirm_name, request.Name));
            MainContent.Children.Add(new SyrorelResultView(ApplyResources.apply_ncb_confirm_address, request.Address));
            MainContent.Children.Add(new SyrorelResultView(ApplyResources.apply_ncb_confirm_mobile_no, mobileNoDisplay));
            MainContent.Children.Add(new SyrorelResultView(TransferResources.result_label_refno, refNo));
            // The note row is added only when a memo is present.
            if (!String.IsNullOrEmpty(transaction.Memo))
            {
                MainContent.Children.Add(new SyrorelResultView(TransferResources.result_label_note, transaction.Memo));
            }
        }

        public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail, Color? detailTextColor = null)
        {
            MainContent.Children.Add(new SyrorelResultView(
                txtHeaderData,
                txtAmount + " " + txtUnit,
                detail,
                detailTextColor,
                "Style-Label-MainBodyBold"));
        }

        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Removes this page first, then navigates to the overview.
            NavigationUtils.PopPage(this);
            NavigationUtils.GoToOverviewPage();
        }
    }
}
