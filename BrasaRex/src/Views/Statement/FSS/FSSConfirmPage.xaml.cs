/*
 * Shows a read-only summary of a pending FSS request and lets the user either back out or confirm
 * it. The constructor builds its rows from an FSSResultEntity and the fee account, placing them
 * under layoutMain. The Next handler sends the confirmation through PrinoMex.Current.Connection.
 * On success it hands the new result and the same fee account to FSSResultPage. Back navigation
 * from either the hardware button or the on-screen button goes through FSSHelper.PopFSSPage.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Statement.FSS;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS.Model;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Statement.FSS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FSSConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept after construction so the confirm step can pass the same account on to
        /// FSSResultPage.
        /// </summary>
        private readonly AccountEntity feeAccount;


        public FSSConfirmPage(FSSResultEntity fssResult, AccountEntity feeAccount)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            this.feeAccount = feeAccount;

            // The image comes from the feeAccount parameter, while the name and number below come
            // from fssResult.FeeAccount.
            ImageSource bankImage = AccountUtils.GetCircleAccountImage(feeAccount);
            // Both stay empty strings when the result carries no fee account, so the "from" row
            // still renders without a name or number.
            string fromName = "";
            string fromAccountNumber = "";
            if (fssResult.FeeAccount != null)
            {
                fromName = fssResult.FeeAccount.AccountName;
                fromAccountNumber = AccountUtils.GetTypeMaskAccount(fssResult.FeeAccount.AccountNumber, TransactionType.None);
            }
            string toAccountNumber = fssResult.ToAccount;
            string copyString = fssResult.Copy.ToString();
            // Formatted with the current culture, so a FeeAmount of 1234.5 shows as "1,234.50 THB"
            // under en-US.
            string feeString = string.Format("{0:N2}", fssResult.FeeAmount) + " THB";
            string refNo = fssResult.RefNo;
            // Falls back to the device's current time when TransDate is null or does not exactly
            // match an eight-digit date, a space and a six-digit time.
            DateTime transactionDate = DateTime.Now;
            if (fssResult.TransDate != null && DateTime.TryParseExact(fssResult.TransDate, "yyyyMMdd HHmmss", FSSModel.DatetimeDefaultCulture, DateTimeStyles.None, out DateTime df))
            {
                transactionDate = df;
            }
            string dateString = transactionDate.ToDateTimeStringFormat();

            SYRORELConfirmView fromAccountView = new SYRORELConfirmView(bankImage, BrasaRex.Resources.TransferResources.confirm_label_from, fromName, new string[]{ fromAccountNumber });
            SYRORELConfirmView toFSSView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.FSS.fss_confirm_icon.png"), 
                BrasaRex.Resources.FSSResources.for_fss, 
                toAccountNumber,
                null, 0, 10, true
                );
            // The from and to views are added only through the arrow that wraps them, not as
            // separate children.
            layoutMain.Children.Add(
                new SYRORELConfirmArrow(fromAccountView, toFSSView, 0, 10));
            layoutMain.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                BrasaRex.Resources.FSSResources.number_of_copies_required, copyString,
                null, 15, 0, false));

            layoutMain.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                BrasaRex.Resources.FSSResources.fee, feeString,
                null, 15, 0, false));

            layoutMain.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                BrasaRex.Resources.TransferResources.confirm_label_refno, refNo,
                null, 15, 0, false));

            layoutMain.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                BrasaRex.Resources.TransferResources.confirm_label_transaction_date, dateString,
                null, 15, 0, false));

            // Style and colors are looked up from application resources by key, so those keys must
            // exist in Application.Current.Resources.
            layoutMain.Children.Add(new Label()
            {
                Text = BrasaRex.Resources.FSSResources.confirm_note_1,
                Style = (Xamarin.Forms.Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20,20,20,0),
            });
            layoutMain.Children.Add(new Label()
            {
                Text = BrasaRex.Resources.FSSResources.confirm_note_2,
                Style = (Xamarin.Forms.Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20,10,20,20),
            });
        }

        /// <summary>
        /// Returning true consumes the back press, so FSSHelper alone decides where navigation
        /// goes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            FSSHelper.PopFSSPage(this);
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Routes the on-screen back button through the same path as the hardware back button.
            OnBackButtonPressed();
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // The waiting sign covers the request and is removed after either the error branch or
            // the success branch finishes.
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            var fssResult = await PrinoMex.Current.Connection.FSSConfirmRequest();
            // A null response is treated as an error and is still passed to ShowErrorDialog.
            if(fssResult == null || fssResult.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, fssResult);
            }
            else
            {
                // The result page receives the fresh confirm response, not the entity this page
                // was built from, and NavigationUtils is given 1 for trimming the stack.
                await NavigationUtils.PushAndRemoveNavigationStack(this, new FSSResultPage(fssResult, feeAccount), 1);
            }
            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
