/*
 * Shows a confirmation screen for a transfer and submits it when the user confirms. The
 * constructor fills MainLayout with a from/to arrow and rows for amount, reference number and
 * date. It also keeps both account images for reuse later. On confirm, the request runs in the
 * background, and the result returns to the UI thread. From there the screen either moves to the
 * unsuccess or result page or shows an error dialog.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;

using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Widget;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using BrasaRex.Resources;

namespace BrasaRex.Views.NDID.CloseAccount
{
    public partial class NDIDCloseAccountConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept from the constructor so the confirm handler can check its transaction type.
        /// </summary>
        TransactionEntity _transaction;
        /// <summary>
        /// Passed to the result page as its favorite flag.
        /// </summary>
        bool _isFavorite = false;
        public bool _isPromptPay { get; set; }
        public bool _isMobileAtATM { get; set; }
        /// <summary>
        /// Set in the constructor and passed again to the result page after a successful transfer.
        /// </summary>
        ImageSource displayToAccountImage;
        /// <summary>
        /// Set in the constructor to the destination name shown in the to-row.
        /// </summary>
        public string toaccnoPromptPay { get; set; }
        ImageSource displayFromAccountImage;

        public NDIDCloseAccountConfirmPage(TransactionEntity transaction,
            AccountEntity fromAccount, AccountEntity toAccount, bool isPromptPay)
        {
            _transaction = transaction;
            _isPromptPay = isPromptPay;
            // Must run before MainLayout is used below.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // PromptPay destinations get their own image; other destinations get the circle
            // account image.
            if (isPromptPay == false)
            {
                displayToAccountImage = AccountUtils.GetCircleAccountImage(toAccount);
            }
            else
            {
                displayToAccountImage = AccountUtils.GetImagePromptPay(toAccount, false, false);
            }

            string displayFromAccName, displayToAccName;
            // Only the language "th" selects Thai names; any other language uses the English
            // names.
            if (PrinoMex.Current.Language == "th")
            {
                displayFromAccName = transaction.FrAccNameTH;
                displayToAccName = transaction.ToAccNameTH;
            }
            else
            {
                displayFromAccName = transaction.FrAccNameEN;
                displayToAccName = transaction.ToAccNameEN;
            }

            // Amount must hold a value. For example, 1500 formats with N2 as 1,500.00 followed by
            // THB.
            string displayAmount = transaction.Amount.Value.ToString("N2") + " " + "THB";
            Color? displayAmountColor = null;

            List<string> displayAmountSubs = new List<string>();
            // The fee line is added whenever a fee exists, even when it is zero. The amount is
            // recoloured only for a positive fee. For example, a fee of 25 puts 25.00 into the
            // pattern and sets the colour, while a fee of 0 adds the line with the default colour.
            if (transaction.TransferFee != null)
            {
                displayAmountSubs.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", transaction.TransferFee.Value.ToString("N2")).Replace("{currency}", TransferResources.transfer_thb));
                if (transaction.TransferFee > 0)
                {
                    displayAmountColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            string displayTranDateTime;
            if (transaction.TranDateTime != null)
            {
                displayTranDateTime = transaction.TranDateTime.Value.ToDateTimeStringFormat();
            }
            else
            {
                // A missing transaction time is shown as a dash.
                displayTranDateTime = "-";
            }

            string displayFromHeader = TransferResources.confirm_label_from;
            displayFromAccountImage = AccountUtils.GetCircleAccountImage(fromAccount);
            SYRORELConfirmView fromAccountView = new SYRORELConfirmView(
                displayFromAccountImage, displayFromHeader,
                displayFromAccName, new string[] { AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) }
            );

            string displayToHeader = TransferResources.confirm_label_to;
            string displayToAccName1 = displayToAccName;
            // The flag is true only for a 15-character account number; a null number counts as
            // length zero.
            string displayToAccNo1 = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, (transaction.ToAccNo ?? "").Length == 15);

            // For PromptPay, the Thai name is used whatever the language. IsEntryNo decides
            // between the masked number without hyphens and the raw number.
            if (_isPromptPay == true)
            {
                displayToAccName1 = transaction.ToAccNameTH;
                if (PrinoMex.Current.IsEntryNo == false)
                    displayToAccNo1 = AccountUtils.GetTypeMaskAccountNoHyphen(transaction.ToAccNo);
                else
                    displayToAccNo1 = transaction.ToAccNo;
            }
            toaccnoPromptPay = displayToAccName1;

            SYRORELConfirmView toAccountView = new SYRORELConfirmView(
                displayToAccountImage, displayToHeader,
                displayToAccName1, new string[] { displayToAccNo1 }
            );

            // Rows are added in display order: the from/to arrow, then amount, reference and date.
            MainLayout.Children.Add(new SYRORELConfirmArrow(
                fromAccountView, toAccountView, 0, 15
            ));

            string displayAmountHeader = TransferResources.confirm_label_amount;
            MainLayout.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), displayAmountHeader,
                displayAmount, displayAmountSubs.ToArray(), 15, 0, false, displayAmountColor
            ));

            string displayRefHeader = TransferResources.confirm_label_refno;
            MainLayout.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), displayRefHeader,
                transaction.RefNo, null, 15, 0
            ));

            string displayTranDateHeader = TransferResources.confirm_label_transaction_date;
            MainLayout.Children.Add(new SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), displayTranDateHeader,
                displayTranDateTime, null, 15, 0
            ));
        }

        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Prevents a second submit while a request is in flight.
            if (ConfirmButton.IsEnabled == false) return;

            PrinoMex.Current.IsHistory = false;

            // Only owner transfers and owner loan transactions are submitted. Other types leave
            // the page as it is.
            if (_transaction.TransactionType == TransactionType.TransferOwner
                || _transaction.TransactionType == TransactionType.LoanOwner
                )
            {
                ConfirmButton.IsEnabled = false;
                FullWaitingSign.ShowWaitingSign(this);

                // The network call runs off the UI thread, so every page and control change below
                // goes through BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    TransactionEntity jsonResponse = await PrinoMex.Current.Connection.FundTransfer(null, null, null);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (jsonResponse.IsError())
                        {
                            // The unsuccess page leaves the button disabled. Other errors show a
                            // dialog and re-enable the button so the user can try again.
                            if (jsonResponse.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferUnsuccessPage(jsonResponse), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, jsonResponse);
                                ConfirmButton.IsEnabled = true;
                            }
                            return;
                        }

                        // Stored close-account data is cleared only after a successful response,
                        // before moving to the result page.
                        NDIDCloseAccountUtils.ClearCloseAccountData();
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferResultPage(jsonResponse, null, _isFavorite, displayFromAccountImage, displayToAccountImage), 1);

                    });
                });


            }
        }
    }
}
