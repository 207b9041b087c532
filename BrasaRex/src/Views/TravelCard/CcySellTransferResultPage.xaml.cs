/*
 * Builds a result screen and a matching receipt image for a currency sell transfer from a
 * SellInquiryResponse and the destination account, then tries to save that receipt to the photo
 * album. The constructor fills two parallel containers through AddDataRow and AddAmountRow:
 * MainContent for the on-screen rows and ReceiptMainContent inside ReceiptView for the captured
 * image. It also fills the from/to grid. OnAppearing sizes ReceiptView and makes up to three save
 * attempts through SaveReceipt, which the saving and manualSaved flags stop from running twice at
 * once or again after a manual save. Sharing needs savedPath, which only a successful save sets,
 * and Done stays disabled until a save succeeds or the last attempt ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcySellTransferResultPage : ContentPage
    {

        DTO.TravelCard.SellInquiryResponse _response;
        /// <summary>
        /// Set true by any successful save, automatic or manual; OnAppearing reads it to decide
        /// whether to retry and whether Done starts enabled.
        /// </summary>
        public bool saved = false;
        /// <summary>
        /// Stops SaveReceipt from running twice at once, e.g. a tap on the save image while an
        /// automatic attempt is still awaiting the capture service.
        /// </summary>
        bool saving = false;
        /// <summary>
        /// Set only by a save started from the save image; once true, SaveReceipt does nothing, so
        /// later automatic attempts and repeat taps are skipped.
        /// </summary>
        bool manualSaved = false;
        /// <summary>
        /// File path returned by the capture service; sharing is refused while it is null or empty.
        /// </summary>
        string savedPath = null;
        public CcySellTransferResultPage(DTO.TravelCard.SellInquiryResponse response, DTO.AccountEntity toAccount)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Done stays disabled until a receipt save succeeds or OnAppearing has used up its
            // retries.
            DoneButton.IsEnabled = false;


            _response = response;


            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            string headerText = TravelCardResources.ccy_sell_result_title;
            HeaderLabel.Text = headerText;
            ReceiptHeaderLabel.Text = headerText;

            // A MinValue timestamp is treated as missing, leaving both date labels as the XAML set
            // them.
            if (_response.TransactionDateTime != DateTime.MinValue)
            {
                TransactionDateLabel.Text = _response.TransactionDateTime.ToDateTimeStringFormat();

                ReceiptTransactionDateLabel.Text = _response.TransactionDateTime.ToDateTimeStringFormat();
            }

            string amount = null;
            // The amount row is added only when the gross THB total is positive; otherwise amount
            // stays null and the row is skipped further down.
            if (_response.TotalTHBAmount > 0)
            {
                amount = $"{response.TotalNetTHBAmount:N2}" + " THB";
            }

            Color? detailTextColor = null;

            List<string> detail = new List<string>();
            // The format string is built at run time so the foreign amount shows AmountDPS
            // decimals: with AmountDPS 2, Ccy USD and 100 the line reads "(100.00 USD)".
            detail.Add(string.Format("({0:N" + response.AmountDPS.ToString() + "} {1})", response.TotalNetCcyAmount, response.Ccy));
            detail.Add(TravelCardResources.ccy_sell_confirm_total_sell);
            // Gross line: THB always with two decimals and the currency amount with AmountDPS
            // decimals, e.g. "3,500.00 THB (100.00 USD)".
            detail.Add(string.Format("{0:N2} THB ({1:N" + response.AmountDPS.ToString() + "} {2})", response.TotalTHBAmount, response.TotalCcyAmount, response.Ccy));
            if (response.TransactionFeeCcy > 0)
            {
                // The fee text comes from a resource template whose {Amount} and {Currency}
                // placeholders are filled by plain string replacement, not string.Format.
                detail.Add(TravelCardResources.ccy_sell_confirm_fee.Replace("{Amount}", string.Format("{0:N" + response.AmountDPS.ToString() + "}", response.TransactionFeeCcy)).Replace("{Currency}", _response.Ccy));
                if (response.TransactionFeeCcy > 0)
                {
                    // When a fee is listed, the amount detail lines get the StrawberryColor
                    // resource; without a fee null is passed on.
                    detailTextColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            string accountTypeName, accountName;

            if (PrinoMex.Current.Language == "th")
            {
                accountTypeName = _response.FrAccName;
                accountName = TravelCardResources.card_apply_detail_header;
            }
            else
            {
                accountTypeName = _response.FrAccName;
                accountName = TravelCardResources.card_apply_detail_header;
            }
            string typeAcc, maskAccountNo;
            // IsEntryNo picks the helper for the card line, and the second argument is true only
            // when CardNumber, read with an empty default, has 15 characters.
            if (!PrinoMex.Current.IsEntryNo)
            {
                typeAcc = AccountUtils.GetTypeMaskAccount(_response.CardNumber, _response.CardNumber.GetValueOrDefault("").Length == 15);
            }
            else
            {
                typeAcc = AccountUtils.GetDisplayAccountNo(_response.CardNumber, _response.CardNumber.GetValueOrDefault("").Length == 15);
            }
            maskAccountNo = AccountUtils.GetDisplayAccountNoMaskDigit(_response.CardNumber);
            // The shared flag is reset right after use, so a later page reading it sees false
            // unless something sets it again.
            PrinoMex.Current.IsEntryNo = false;


            string fromLabel = TransferResources.result_label_from;
            // addScreen is false, so this row goes only into the receipt, where the masked number
            // is shown as its detail; the screen shows the same account through the from/to grid
            // set next.
            AddDataRow(fromLabel, accountName, new string[] { typeAcc }, new string[] { maskAccountNo }, null, null, false, true);
            SetFromAccountData(TransferResources.result_label_from, accountName, typeAcc, ImageSource.FromResource(TravelCardResources.transfer_icon));


            string newToAccName = accountTypeName;

            string maskToNo = AccountUtils.GetDisplayAccountNoMask(toAccount.AccNo);
            string toLabel = TransferResources.result_label_transfer_to;
            // Same split as the from side: the receipt gets the masked destination number, the
            // screen gets the grid with the account's circle image.
            AddDataRow(toLabel, newToAccName, new string[] { AccountUtils.GetTypeMaskAccount(toAccount.AccNo) }, new string[] { maskToNo }, null, null, false, true);
            SetToAccountData(toLabel, newToAccName, AccountUtils.GetTypeMaskAccount(toAccount.AccNo), AccountUtils.GetCircleAccountImage(toAccount));

            // ------ display from-to unit end ------

            string txtAmount = TransferResources.result_label_amount;
            if (amount != null)
            {
                AddAmountRow(txtAmount, amount, detail.ToArray(), detailTextColor);
            }
            string accNo = _response.SyrorelRefCode;
            // Reference and note rows go to both the screen and the receipt, with no detail lines.
            AddDataRow(TransferResources.result_label_refno, accNo, null, null, null, null, true, true);

            // Note

            if (!String.IsNullOrEmpty(_response.Note))
            {
                AddDataRow(TransferResources.result_label_note, _response.Note, null, null, null, null, true, true);
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // make sure MainContent is rendered before calculating its Height
            // otherwise we'll get a zero height, grrr...
            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView,
                    AbsoluteLayoutFlags.WidthProportional);
                // Height is the larger of the rendered receipt content and the screen height, e.g.
                // 900 of content on a 1280 screen gives 1280, so the captured image is never
                // shorter than the screen.
                AbsoluteLayout.SetLayoutBounds(ReceiptView,
                    new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));

                // If an earlier appearance already saved, Done is enabled at once and no save runs
                // again.
                DoneButton.IsEnabled = saved;
                if (!saved)
                {
                    // attempt to save the receipt quietly
                    await SaveReceipt(true, true);
                    if (!saved)
                    {
                        // Retries wait 1 s, then 2 s; all three attempts pass autoSave true, so
                        // none of them marks the save as manual.
                        await Task.Delay(1000);
                        await SaveReceipt(true, true);
                        if (!saved)
                        {
                            // try to save again, this time telling the user if it fails
                            await Task.Delay(2000);
                            await SaveReceipt(false, true);

                            // lastly, if still cannot save, enable the button and let the user try
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Adds the amount to both the on-screen list and the receipt; the receipt view gets an
        /// extra true argument.
        /// </summary>
        public void AddAmountRow(string txtHeaderData, string txtData, string[] detail = null, Color? detailTextColor = null)
        {
            MainContent.Children.Add(new ResultAmountView(txtHeaderData, txtData, detail, detailTextColor));
            this.ReceiptMainContent.Children.Add(new ReceiptAmountView(txtHeaderData, txtData, detail, detailTextColor, true));
        }

        /// <summary>
        /// Both this and SetToAccountData make FromToGrid visible, so calling either one shows the
        /// whole grid.
        /// </summary>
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

        /// <summary>
        /// Routes one labelled value into the screen list, the receipt list or both. When only
        /// detail is given, the receipt reuses it as its mask, so callers pass detailMask only when
        /// the receipt must show different text, as the account rows do. txtData2 selects the
        /// two-value view constructors, and detailTextColor reaches only the screen view.
        /// </summary>
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, string txtData2 = null, bool addScreen = true, bool addReceipt = true)
        {
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            if (txtData2 != null)
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, txtData2, detail, detailTextColor));
                }
            }
            else
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail, detailTextColor));
                }
            }

            if (txtData2 != null)
            {
                if (addReceipt)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, detailMask));
                }
            }
            else
            {
                if (addReceipt)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask));
                }
            }
        }

        /// <summary>
        /// Receipt-only row with a single mask line; a null detailMask still yields a one-element
        /// array holding null.
        /// </summary>
        public void AddDataRowMask(string txtHeaderData, string txtData, string detailMask = null)
        {
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, new string[] { detailMask }));
        }

        /// <summary>
        /// Shows the waiting sign, navigates to the main page, then removes the sign; nothing here
        /// is awaited.
        /// </summary>
        public async void DoneButton_Clicked(object sender, EventArgs e)
        {
            Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            NavigationUtils.GoToMainPage();

            Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
        }

        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            if (!manualSaved)
            {
                // A tap saves with alerts on and autoSave false, so on success further saves are
                // blocked.
                await SaveReceipt(false, false);
            }
        }

        /// <summary>
        /// Returns the shared saved flag, not this run's outcome: a call skipped because a save is
        /// in progress or a manual save already happened returns whatever saved already holds.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (!saving && !manualSaved)
            {
                saving = true;

                // The dimmed save image marks work in progress; opacity is restored after the try
                // block whether the save succeeded, returned null or threw.
                SaveActionImage.Opacity = 0.6;

                try
                {
                    string path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    // A null path from the capture service is handled like a failure: saved keeps
                    // its value and an alert appears only outside quiet mode.
                    if (path == null)
                    {
                        if (!quietMode)
                        {
                            await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                        }
                    }
                    else
                    {
                        savedPath = path;
                        saved = true;
                        // Only a save started by the user switches the icon and label to the saved
                        // state; automatic saves leave the save image usable.
                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionLabel.Text = TransferResources.result_action_saved;
                        }
                        DoneButton.IsEnabled = true;
                        // Every successful save, automatic ones included, shows a top notification
                        // that hides after 5000 ms.
                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt, null).AutoHide(5000);
                    }
                }
                catch (Exception)
                {
                    // Exceptions are handled like a null path: an alert only outside quiet mode,
                    // and saved keeps its previous value.
                    if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }

                SaveActionImage.Opacity = 1;

                saving = false;
            }
            return saved;
        }

        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // Sharing needs the file from an earlier successful save.
            if (String.IsNullOrEmpty(savedPath))
            {
                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
                return;
            }

            DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
            // The share icon switches to its edited image once the share call returns.
            ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
        }
    }
}
