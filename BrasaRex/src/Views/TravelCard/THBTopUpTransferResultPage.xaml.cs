/*
 * Shows the result of a THB top-up to a travel card and saves a receipt image of it. The
 * constructor fills two layouts from a BuyInquiryResponse and the source account: the on-screen
 * list (MainContent plus the from/to grid) and a parallel receipt layout (ReceiptMainContent
 * inside ReceiptView). When the page appears, it sizes ReceiptView and saves it through
 * ICaptureService, retrying up to three times. The Done button stays disabled until a save
 * succeeds or the last retry ends. The flags saving, saved and manualSaved are shared by the
 * automatic attempts and the tap handlers, and sharing needs the path stored by a successful save.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Transfer;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfers;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBTopUpTransferResultPage : ContentPage
    {
        private BuyInquiryResponse _response;

        /// <summary>
        /// saving blocks overlapping SaveReceipt calls. saved becomes true on any successful save
        /// and is never reset here. manualSaved is set only by a user-tapped save, and after that
        /// SaveReceipt makes no new attempt.
        /// </summary>
        private bool saving;
        public bool saved;
        private bool manualSaved;
        /// <summary>
        /// Path returned by the capture service on success; ShareActionImage_Tapped refuses to
        /// share while it is null or empty.
        /// </summary>
        private string savedPath;

        public THBTopUpTransferResultPage(BuyInquiryResponse response, AccountEntity fromAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Done is re-enabled only by OnAppearing (from saved, or after the last retry) or by a
            // successful save.
            DoneButton.IsEnabled = false;

            _response = response;

            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);
            HeaderLabel.Text = TravelCardResources.top_up_thb_result;
            ReceiptHeaderLabel.Text = TravelCardResources.top_up_thb_result;

            // DateTime.MinValue is treated as "no timestamp", so both date labels keep whatever
            // the XAML gave them.
            if (response.TransactionDateTime != DateTime.MinValue)
            {
                TransactionDateLabel.Text = response.TransactionDateTime.ToDateTimeStringFormat(true);
                ReceiptTransactionDateLabel.Text = response.TransactionDateTime.ToDateTimeStringFormat(true);
            }

            string accname, accLabel;
            if (PrinoMex.Current.Language == "th")
            {
                accname = _response.FrAccName;
                accLabel = TravelCardResources.card_apply_detail_header;
            }
            else
            {
                accname = _response.FrAccName;
                accLabel = TravelCardResources.card_apply_detail_header;
            }

            string amountText = null;
            // The amount text is built only for a positive total, for example 1234.5 becomes
            // "1,234.50 THB" in an English culture. For zero or less it stays null and no amount
            // row is added further down.
            if (response.TotalTHBAmount > 0)
            {
                amountText = string.Format("{0:N2}", response.TotalTHBAmount) + " THB";
            }

            Color? totalFeesColor = null;
            List<string> totalFees = new List<string>();
            // A positive penalty fee becomes one "+" detail line: the pattern's {amount} gets the
            // N2 fee (25 gives "25.00") and {currency} gets the THB label. The detail text also
            // switches to the StrawberryColor resource.
            if (response.PenaltyFee > 0)
            {
                totalFees.Add("+" + TransferResources.confirm_service_fee_pattern
                                                     .Replace("{amount}", string.Format("{0:N2}", response.PenaltyFee))
                                                     .Replace("{currency}", TransferResources.transfer_thb));

                totalFeesColor = (Color)Application.Current.Resources["StrawberryColor"];
            }

            var fromAccNoDisplayMask = AccountUtils.GetDisplayAccountNoMask(fromAccount.AccNo, TransactionType.None);

            // addScreen is false, so this row goes only into the receipt, showing the masked
            // account number. The screen shows the source account through SetFromAccountData
            // instead.
            AddDataRow(TransferResources.result_label_from, accname, new[] { AccountUtils.GetTypeMaskAccount(fromAccount.AccNo) },new[] { fromAccNoDisplayMask } , default, null, false);
            SetFromAccountData(TransferResources.result_label_from, accname, AccountUtils.GetTypeMaskAccount(fromAccount.AccNo), AccountUtils.GetCircleAccountImage(fromAccount));

            var toAccNo = string.Empty;
            // IsEntryNo picks between the type-masked and the display format of the card number. A
            // 15-character card number passes true to either call.
            if (!PrinoMex.Current.IsEntryNo)
            {
                toAccNo = AccountUtils.GetTypeMaskAccount(_response.CardNumber, _response.CardNumber.GetValueOrDefault("").Length == 15);
            }
            else
            {
                toAccNo = AccountUtils.GetDisplayAccountNo(_response.CardNumber, _response.CardNumber.GetValueOrDefault("").Length == 15);
            }

            var toAccNoDisplayMask = AccountUtils.GetDisplayAccountNoMaskDigit(_response.CardNumber);
            // The shared flag is cleared once read, so later readers see false unless something
            // sets it again.
            PrinoMex.Current.IsEntryNo = false;

            var transferTo = TransferResources.result_label_transfer_to;
            AddDataRow(transferTo, accLabel, new[] { AccountUtils.GetTypeMaskAccount(toAccNo) }, new[] { toAccNoDisplayMask }, default, null, false);
            SetToAccountData(
                transferTo,
                accLabel,
                AccountUtils.GetTypeMaskAccount(toAccNo),
                ImageSource.FromResource(TravelCardResources.transfer_icon));

            var amountTransfer = TransferResources.result_label_amount;
            if (amountText != null)
            {
                // The amount goes to the receipt only (addScreen false), while AddAmountRow adds
                // the on-screen version with amount and unit in bold.
                AddDataRow(amountTransfer, amountText, totalFees.ToArray(), null, totalFeesColor, null, false);
                AddAmountRow(amountTransfer, string.Format("{0:N2}", response.TotalTHBAmount), "THB", totalFees.ToArray(), totalFeesColor);
            }

            // The reference row and the optional note use the defaults, so each appears both on
            // screen and in the receipt.
            AddDataRow(TransferResources.result_label_refno, response.SyrorelRefCode, null, null);
            if (!string.IsNullOrEmpty(response.Note))
            {
                AddDataRow(TransferResources.result_label_note, response.Note, null, null);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // ReceiptView gets full width and at least the screen height, so the captured image
            // covers all receipt rows. Three saves follow: the first runs at once and the second
            // after 1 s, both quiet. The third comes after a further 2 s and shows an alert on
            // failure, after which Done is enabled anyway. All pass autoSave true, so none of them
            // sets manualSaved.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Update ReceiptView height and save receipt
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(
                    x: 0,
                    y: 0,
                    width: 1,
                    height: Math.Max(
                        ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));

                // If an earlier appearance already saved, Done is enabled at once and no attempt
                // runs.
                DoneButton.IsEnabled = saved;

                if (!saved)
                {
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

        public void AddAmountRow(
            string txtHeaderData,
            string txtAmount,
            string txtUnit,
            string[] detail,
            Color? detailTextColor = null,
            string txtData2 = null)
        {
            // Amount and unit are joined with a space, for example "100.00 THB". txtData2 only
            // selects the SyrorelResultView overload with a second text.
            if (txtData2 != null)
            {
                MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, txtData2, detail, detailTextColor, "Style-Label-MainBodyBold"));
                return;
            }
            else
            {
                MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, detail, detailTextColor, "Style-Label-MainBodyBold"));
                return;
            }
        }

        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            // Either setter makes FromToGrid visible, so calling only one still shows the grid.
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

        public void AddDataRow(
            string txtHeaderData,
            string txtData,
            string[] detail = null,
            string[] detailMask = null,
            Color? detailTextColor = null,
            string txtData2 = null,
            bool addScreen = true,
            bool addReceipt = true)
        {
            // Without a mask, the receipt falls back to the same detail lines as the screen. With
            // one, the screen shows detail and the receipt shows detailMask.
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
            else if (addScreen)
            {
                MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail, detailTextColor, "Style-Label-RoboSubBodyMedium"));
            }

            // Receipt rows are added independently of screen rows, controlled only by addReceipt.
            if (txtData2 != null)
            {
                if (addReceipt)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor));
                }
            }
            else if (addReceipt)
            {
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask, detailTextColor));
            }
        }

        public void AddDataRowMask(
            string txtHeaderData,
            string txtData,
            string detailMask = null)
        {
            // Adds a receipt-only row. A null mask becomes an array holding one null element, not
            // an empty array.
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, new[] { detailMask }));
        }
        #region >> Eventhandler <<

        public async void DoneButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToMainPage();
        }

        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            // A manual save shows an alert on failure (quietMode false). On success it sets
            // manualSaved and switches the save icon and label.
            await SaveReceipt(false, false);
        }

        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            // While a save is running, or after a manual save, nothing is attempted and the
            // current saved value is returned.
            if (!saving && !manualSaved)
            {
                saving = true;
                // The save icon is dimmed for the duration of the attempt.
                SaveActionImage.Opacity = 0.6;
                try
                {
                    string savedResult = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    // A null result means nothing was written; it is handled like an exception,
                    // with an alert only outside quiet mode.
                    if (savedResult == null)
                    {
                        // Cancelled or denied permission
                        if (!quietMode)
                        {
                            await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                        }
                    }
                    else
                    {
                        // Success
                        savedPath = savedResult;
                        saved = true;
                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionLabel.Text = TransferResources.result_action_saved;
                        }
                        // Any success enables Done and shows a notification that hides after 5000
                        // ms.
                        DoneButton.IsEnabled = true;
                        TopNotificationView.ShowTopNotification(this,
                            TransferResources.result_message_saved_receipt)
                            .AutoHide(5000);
                    }
                }
                catch (Exception)
                {
                    if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
                // Reached after success, a null result and a caught exception alike, so the icon
                // and the saving flag are always restored.
                SaveActionImage.Opacity = 1;
                saving = false;
            }

            return saved;
        }

        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // Sharing depends on savedPath from a successful save; until then only an alert is
            // shown.
            if (string.IsNullOrEmpty(savedPath))
            {
                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
            }
            else
            {
                // Passes the receipt view and the saved path to the capture service, then switches
                // the share icon.
                DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
                ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
            }
        }
        #endregion >> Eventhandler <<
    }
}
