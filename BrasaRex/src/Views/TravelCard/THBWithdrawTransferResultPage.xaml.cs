/*
 * Shows the result of a THB transfer out of a travel card and saves an image of it as a receipt.
 * The constructor fills two parallel views from the sell-inquiry response and the destination
 * account: on-screen rows in MainContent plus a from/to grid, and a receipt layout in
 * ReceiptMainContent. When the page appears, it sizes ReceiptView and tries to save it to the
 * photo album, retrying twice. The save and share handlers share the saving, saved, manualSaved
 * and savedPath state with that automatic sequence, and sharing works only after a save has stored
 * a path.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBWithdrawTransferResultPage : ContentPage
    {
        BrasaRex.DTO.TravelCard.SellInquiryResponse _response;
        public THBWithdrawTransferResultPage(BrasaRex.DTO.TravelCard.SellInquiryResponse response, BrasaRex.DTO.AccountEntity toAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Done stays disabled until the automatic save in OnAppearing succeeds or its last
            // attempt finishes.
            DoneButton.IsEnabled = false;
            _response = response;
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);
            HeaderLabel.Text = BrasaRex.Resources.TravelCardResources.transfer_out_thb_result;
            ReceiptHeaderLabel.Text = BrasaRex.Resources.TravelCardResources.transfer_out_thb_result;
            // DateTime.MinValue is treated as "no date", so both date labels are left unset.
            if (response.TransactionDateTime != DateTime.MinValue)
            {
                TransactionDateLabel.Text = response.TransactionDateTime.ToDateTimeStringFormat();
                ReceiptTransactionDateLabel.Text = response.TransactionDateTime.ToDateTimeStringFormat();
            }
            // Sender
            string fromLabel; string fromsmallLabel;
            if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
            {
                // fromsmallLabel holds the response's FrAccName and is used below as the name in
                // the receiver row, not the sender row.
                fromsmallLabel = _response.FrAccName; fromLabel = BrasaRex.Resources.TravelCardResources.card_apply_detail_header;
            }
            else
            {
                fromsmallLabel = _response.FrAccName; fromLabel = BrasaRex.Resources.TravelCardResources.card_apply_detail_header;
            }
            // IsEntryNo picks the typed mask or the display format for the card number. The second
            // argument is true only for 15-character numbers, and a null card number counts as
            // length 0.
            var fromAccNo = !SAL.PrinoMex.Current.IsEntryNo ? AccountUtils.GetTypeMaskAccount(_response.CardNumber, (_response.CardNumber ?? "").Length == 15) : AccountUtils.GetDisplayAccountNo(_response.CardNumber, (_response.CardNumber ?? "").Length == 15);
            var fromAccNoMask = AccountUtils.GetDisplayAccountNoMaskDigit(_response.CardNumber);
            // The flag is cleared right after being read here.
            SAL.PrinoMex.Current.IsEntryNo = false;
            var toLabel = BrasaRex.Resources.TransferResources.result_label_transfer_to;
            // With addScreen false, this row goes only to the receipt, which shows the mask-digit
            // form. The screen shows the sender through the from/to grid instead.
            AddDataRow(BrasaRex.Resources.TransferResources.result_label_from, fromLabel, new string[] { fromAccNo }, new string[] { fromAccNoMask }, null, null, false);
            SetFromAccountData(BrasaRex.Resources.TransferResources.result_label_from, fromLabel, fromAccNo, ImageSource.FromResource(BrasaRex.Resources.TravelCardResources.transfer_icon));
            // Receiver
            var toAccNo = AccountUtils.GetDisplayAccountNoMask(toAccount.AccNo, BrasaRex.DTO.TransactionType.None);
            // The screen detail gets the typed mask, while the receipt detail gets the display
            // mask computed above.
            AddDataRow(toLabel, fromsmallLabel, new string[] { AccountUtils.GetTypeMaskAccount(toAccount.AccNo) }, new string[] { toAccNo }, null, null, false);
            SetToAccountData(toLabel, fromsmallLabel, AccountUtils.GetTypeMaskAccount(toAccount.AccNo), AccountUtils.GetCircleAccountImage(toAccount));
            // Transaction Amount
            string sAmtTxn = null;
            // Only a positive total gets an amount row. For example, 1234.5 becomes "1,234.50 THB"
            // under an English culture, and zero or a negative amount adds nothing.
            if (response.TotalTHBAmount > 0) sAmtTxn = String.Format("{0:N2}", response.TotalTHBAmount) + " THB";
            var amountLabel = BrasaRex.Resources.TransferResources.result_label_amount;
            if (sAmtTxn != null)
            {
                // The combined string goes to the receipt only. AddAmountRow then adds the bold
                // on-screen version.
                AddDataRow(amountLabel, sAmtTxn, null, null, null, null, false);
                AddAmountRow(amountLabel, String.Format("{0:N2}", response.TotalTHBAmount), "THB", null);
            }
            // Reference No.
            AddDataRow(BrasaRex.Resources.TransferResources.result_label_refno, response.SyrorelRefCode);
            // Message
            if (!string.IsNullOrEmpty(response.Note))
                AddDataRow(BrasaRex.Resources.TransferResources.result_label_note, response.Note);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This work is queued on the main thread rather than run inline. The receipt's height
            // is set to the larger of its content height and the screen height, so the captured
            // image covers the whole receipt even when it is short.
            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(this.ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(this.ReceiptView, new Rectangle(0, 0, 1, Math.Max(this.ReceiptMainContent.Height, BrasaRex.SAL.DeviceInfo.Current.ScreenHeight)));
                // If a save already succeeded, for example when the page appears again, Done is
                // enabled and no save is attempted.
                DoneButton.IsEnabled = saved;
                if (!saved)
                {
                    // Retry schedule: a quiet attempt, a 1 s wait and another quiet attempt, then
                    // a 2 s wait and a final attempt that alerts on failure. Done is enabled after
                    // the last attempt whether or not it worked.
                    await SaveReceipt(true, true);
                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await SaveReceipt(true, true);
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await SaveReceipt(false, true);
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Adds to the screen only; receipt rows for amounts come from AddDataRow.
        /// </summary>
        public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail, Color? detailTextColor = null, string txtData2 = null)
        {
            if (txtData2 != null)
            {
                MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, txtData2, detail, detailTextColor, "Style-Label-MainBodyBold"));
            }
            else
            {
                MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, detail, detailTextColor, "Style-Label-MainBodyBold"));
            }
        }
        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            FromToGrid.IsVisible = true;
            FromLabel.Text = label;
            FromAccNameLabel.Text = accName;
            FromAccNoLabel.Text = accNo;
            FromAccImage.Source = imageSource;
        }
        public void SetToAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            FromToGrid.IsVisible = true;
            ToLabel.Text = label;
            ToAccNameLabel.Text = accName;
            ToAccNoLabel.Text = accNo;
            ToAccImage.Source = imageSource;
        }
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, string txtData2 = null, bool addScreen = true, bool addReceipt = true)
        {
            // Without a separate mask, the receipt shows the same detail lines as the screen.
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            if (txtData2 != null)
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, txtData2, detail, detailTextColor, "Style-Label-RoboSubBodyMedium"));
                }
            }
            else
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail, detailTextColor, "Style-Label-RoboSubBodyMedium"));
                }
            }

            if (txtData2 != null)
            {
                if (addReceipt)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor));
                }
            }
            else
            {
                if (addReceipt)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask, detailTextColor));
                }
            }
        }
        /// <summary>
        /// Adds to the receipt only, wrapping the single mask string as a one-line detail.
        /// </summary>
        public void AddDataRowMask(string txtHeaderData, string txtData, string detailMask = null)
        {
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, new string[] { detailMask }));
        }

        /// <summary>
        /// Nothing here is awaited, so the waiting sign is shown and removed around the navigation
        /// call in one synchronous pass.
        /// </summary>
        public async void DoneButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            NavigationUtils.GoToMainPage();
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// saving blocks overlapping save attempts. saved becomes true on any successful save, and
        /// manualSaved only on a user-started one.
        /// </summary>
        bool saving = false;
        public bool saved = false;
        bool manualSaved = false;
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            await SaveReceipt(false, false);
        }
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            // After a successful manual save, or while another save is running, this returns the
            // current saved value without trying again.
            if (!saving && !manualSaved)
            {
                saving = true;
                SaveActionImage.Opacity = 0.6;
                try
                {
                    // A null path means the capture service did not save the image.
                    var path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    if (path != null)
                    {
                        savedPath = path;
                        saved = true;
                        // A successful automatic save leaves the save button unchanged, so the
                        // user can still save manually. A manual save marks the button as saved
                        // and blocks later saves.
                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionLabel.Text = BrasaRex.Resources.TransferResources.result_action_saved;
                        }
                        DoneButton.IsEnabled = true;
                        BrasaRex.Views.Common.TopNotificationView.ShowTopNotification(this, BrasaRex.Resources.TransferResources.result_message_saved_receipt).AutoHide(5000);
                    }
                    else if (!quietMode)
                    {
                        await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are silent in quiet mode, so the automatic retries do not raise an
                    // alert each time.
                    if (!quietMode)
                    {
                        await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                    }
                }
                SaveActionImage.Opacity = 1;
                saving = false;
            }
            // This can be true from an earlier save even when this attempt failed.
            return saved;
        }

        string savedPath;
        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // savedPath is set only by a successful SaveReceipt, so sharing needs an earlier save.
            if (string.IsNullOrEmpty(savedPath))
            {
                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", BrasaRex.Resources.StringResources.button_ok);
            }
            else
            {
                DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
                // The icon switches to its used state right after the share call is made.
                ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
            }
        }
    }
}
