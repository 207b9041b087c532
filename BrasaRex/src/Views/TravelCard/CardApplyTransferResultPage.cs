/*
 * Shows the outcome of a travel card application transfer and builds a matching receipt that can
 * be saved as an image and shared. The constructor reads a transaction entity, formats names,
 * amounts, fees and account numbers, and adds rows to the on-screen list, the receipt layout, or
 * both. When the page appears, it sizes the receipt view and tries to save the receipt image up to
 * three times. The saving, saved and manualSaved flags and savedPath are shared by automatic
 * saving, the save action, the Done button and sharing; sharing needs a saved path first.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using System.Reflection;
using Xamarin.Forms.Internals;

using BrasaRex.ViewModels;
using BrasaRex.DTO;
 
using Color = Xamarin.Forms.Color;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO.TravelCard;
using BrasaRex.ViewModels.TravelCard;
using System.Linq;
namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardApplyTransferResultPage : ContentPage
    {
        private ApplyCardResponseEntity _response;

        /// <summary>
        /// Keeps SaveReceipt from starting a second capture while one is still running.
        /// </summary>
        private bool saving = false;

        /// <summary>
        /// Set by any successful save, automatic or manual; OnAppearing reads it to skip the
        /// retries and to enable Done.
        /// </summary>
        public bool saved = false;

        /// <summary>
        /// Set only by a successful save that is not automatic; once it is true, SaveReceipt does
        /// nothing and just returns saved.
        /// </summary>
        private bool manualSaved = false;

        /// <summary>
        /// The path returned by the capture service; ShareActionImage_Tapped refuses to share while
        /// it is null or empty.
        /// </summary>
        private string savedPath;

        /// <summary>
        /// Only a TransactionEntity in sourceData is used; fromAccount only supplies the image for
        /// the source account.
        /// </summary>
        public CardApplyTransferResultPage(object sourceData, ApplyCardResponseEntity response, AccountEntity fromAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Done stays disabled until a receipt save succeeds or the last automatic attempt in
            // OnAppearing finishes.
            DoneButton.IsEnabled = false;
            DoneButton.Text = TravelCardResources.card_apply_next;
            _response = response;

            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            // Any other sourceData falls back to an empty entity, so the rows below get null
            // values rather than throwing.
            TransactionEntity entity = new TransactionEntity();
            if (sourceData is TransactionEntity transactionInfo) 
            {
                entity = transactionInfo;
            };

            HeaderLabel.Text = TravelCardResources.card_apply_transfer_result; ;
            ReceiptHeaderLabel.Text = TravelCardResources.card_apply_transfer_result;

            // With no date, the date labels keep the text set in XAML.
            if (entity.TranDateTime != null)
            {
                TransactionDateLabel.Text = entity.TranDateTime.Value.ToDateTimeStringFormat(true);
                ReceiptTransactionDateLabel.Text = entity.TranDateTime.Value.ToDateTimeStringFormat(true);
            }

            string accNameFrom;
            string accNameTo;

            // Thai account names are used when the language is "th"; English names are used for
            // any other language.
            if (PrinoMex.Current.Language == "th")
            {
                accNameFrom = entity.FrAccNameTH;
                accNameTo = entity.ToAccNameTH;
            }
            else
            {
                accNameFrom = entity.FrAccNameEN;
                accNameTo = entity.ToAccNameEN;
            }

            string txtAmount = null;
            if (entity.Amount != null)
            {
                // For example, an Amount of 1234.5 becomes "1,234.50 THB".
                txtAmount = $"{entity.Amount:N2}" + " THB";
            }

            //for Auto Debit only
            if (entity.TransactionType == TransactionType.ApplyAutoDebit)
            {
                // With no amount, neither amount branch further down runs, so no amount row is
                // added.
                txtAmount = null;
            }

            string txtLocalAmount = null;
            if (entity.LocalAmount != null && entity.LocalCurrencyCode != null)
            {
                // The format keeps up to four decimals and drops trailing zeros, so 12.5 with USD
                // gives "12.5 USD" and 1000 gives "1,000".
                txtLocalAmount = $"{entity.LocalAmount:#,0.####}" + " " + entity.LocalCurrencyCode;
            }

            Color? txtColor = null;
            List<string> details = new List<string>();
            if (entity.TransferFee != null)
            {
                // The fee placeholders are filled in and the line is prefixed with "+"; a fee of
                // 25 fills {amount} with "25.00".
                details.Add(
                    "+" +
                    TransferResources.confirm_service_fee_pattern
                            .Replace("{amount}", $"{entity.TransferFee:N2}")
                            .Replace("{currency}", TransferResources.transfer_thb)
                );
                // Only a positive fee turns the detail red; a zero fee still adds the line in the
                // default color.
                if (entity.TransferFee > 0)
                {
                    txtColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            var maskAccountNoFrom = AccountUtils.GetDisplayAccountNoMask(entity.FrAccNo);
            // This row goes to the receipt only; the screen shows the source account in FromToGrid
            // instead.
            AddDataRow(TransferResources.result_label_from,
                       accNameFrom,
                       new string[] { AccountUtils.GetTypeMaskAccount(entity.FrAccNo) },
                       new string[] { maskAccountNoFrom },
                       null,
                       null,
                       false);
            SetFromAccountData(TransferResources.result_label_from,
                               accNameFrom,
                               AccountUtils.GetTypeMaskAccount(entity.FrAccNo),
                               AccountUtils.GetCircleAccountImage(fromAccount));

            string toAccountNoType;
            // IsEntryNo decides between the masked type form and the display form of the
            // destination number; the second argument is true when the number has exactly 15
            // characters.
            if (!PrinoMex.Current.IsEntryNo)
            {
                toAccountNoType = AccountUtils.GetTypeMaskAccount(entity.ToAccNo, (entity.ToAccNo ?? string.Empty).Length == 15);
            }
            else
            {
                toAccountNoType = AccountUtils.GetDisplayAccountNo(entity.ToAccNo, (entity.ToAccNo ?? string.Empty).Length == 15);
            }
            var maskAccountNoTo = AccountUtils.GetDisplayAccountNoMask(entity.ToAccNo, entity.TransactionType);
            // The shared flag is reset after it is read, so it affects only this page.
            PrinoMex.Current.IsEntryNo = false;


            // Transaction types whose enum name starts with "Transfer" get the transfer-to label;
            // all others get the plain label.
            var toLabelText = entity.TransactionType.ToString().StartsWith("Transfer", System.StringComparison.Ordinal) ? TransferResources.result_label_transfer_to : TransferResources.result_label_to;
            AddDataRow(toLabelText,
                       accNameTo,
                        new string[] { toAccountNoType },
                        new string[] { maskAccountNoTo },
                        null,
                        null,
                        false);
            SetToAccountData(toLabelText,
                             accNameTo,
                             toAccountNoType,
                             ImageSource.FromResource(TravelCardResources.transfer_icon, Assembly.GetExecutingAssembly()));

            string amountLabel = TransferResources.result_label_amount;
            // With both amounts, one row shows both on screen and receipt. With THB only, the
            // receipt gets the data row and the screen gets the bold amount row.
            if (txtAmount != null && txtLocalAmount != null)
            {
                AddDataRow(amountLabel, txtAmount, details.ToArray(), null, txtColor, txtLocalAmount);
            }
            else if (txtAmount != null)
            {
                AddDataRow(amountLabel, txtAmount, details.ToArray(), null, txtColor, null, false);
                AddAmountRow(amountLabel, $"{entity.Amount:N2}", "THB", details.ToArray(), txtColor);
            }


            // The reference number row is added to both the screen and the receipt.
            AddDataRow(TransferResources.result_label_refno, entity.RefNo);

            if (!string.IsNullOrEmpty(entity.Memo))
            {
                AddDataRow(TransferResources.result_label_note, $"{entity.Memo}");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The receipt is sized to full width and to the taller of its content and the screen
            // before it is captured.
            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, System.Math.Max(ReceiptMainContent.Height, BrasaRex.SAL.DeviceInfo.Current.ScreenHeight)));

                // The first two attempts are quiet, with 1 s and then 2 s waits after failures;
                // the third shows an alert if it fails. Done is enabled after the third attempt
                // whatever its result.
                DoneButton.IsEnabled = saved;
                if (!saved)
                {
                    await SaveReceipt(true, true); // 1st Save
                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await SaveReceipt(true, true); // 2nd Save
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await SaveReceipt(false, true); // try Save and show error
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }


        /// <summary>
        /// Adds to the screen only, joining the amount and unit with a space in bold style;
        /// txtData2 selects the constructor that takes a second value.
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

        /// <summary>
        /// When no mask is given, the receipt shows the same detail as the screen; otherwise the
        /// screen shows detail and the receipt shows detailMask. addScreen and addReceipt choose
        /// which list gets a row.
        /// </summary>
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, string txtData2 = null, bool addScreen = true, bool addReceipt = true)
        {
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            if (txtData2 != null)
            {
                if (addScreen) MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, txtData2, detail, detailTextColor));
            }
            else
            {
                if (addScreen) MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail, detailTextColor));
            }
            if (txtData2 != null)
            {
                if (addReceipt) ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor));
            }
            else
            {
                if (addReceipt) ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask, detailTextColor));
            }
        }

        /// <summary>
        /// Receipt only; a null mask still becomes a one-element array holding null.
        /// </summary>
        public void AddDataRowMask(string txtHeaderData, string txtData, string detailMask = null)
        {
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, new string[] { detailMask }));
        }

        #region Image tapped methods

        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            // The waiting sign is removed right after PushAsync starts, because the push is not
            // awaited.
            FullWaitingSign.ShowWaitingSign(this);

            // The success page is built with no next page and sends the user on to the account
            // screen.
            var navPage = new CardApplyErrorPage(
               new CardApplyErrorPageViewModel(
                   message: TravelCardResources.card_apply_alert_success_message,
                   nextPage: null,
                   title: TravelCardResources.card_apply_alert_success_title,
                   nextButtonText: TravelCardResources.card_apply_done,
                   errorImage: TravelCardResources.card_apply_alert_success_image,
                   nextPageMode: NextPageMode.ToMyAccount
               )
               {

               }
            );

            Navigation.PushAsync(navPage);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// This is a manual save, so failures show an alert and a success marks the receipt as
        /// manually saved.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            await SaveReceipt();
        }

        /// <summary>
        /// Captures ReceiptView into the photo album. A null path or any exception counts as
        /// failure, with an alert unless quietMode is set. It returns saved even when the call was
        /// skipped.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode = false, bool autoSave = false)
        {
            if (!saving && !manualSaved)
            {
                saving = true;
                SaveActionImage.Opacity = 0.6;
              
                try
                {
                    var path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    if (path == null)
                    {
                        if (!quietMode) await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                    else
                    {
                        savedPath = path;

                        saved = true;
                        // Only a manual save changes the save icon and label and blocks later
                        // saves; automatic saves leave the action available.
                        if (!autoSave)
                        {                           
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png", Assembly.GetExecutingAssembly());
                            SaveActionLabel.Text = TransferResources.result_action_saved;
                        }
                        // Any successful save enables Done, even while OnAppearing's retry
                        // sequence is still running.
                        DoneButton.IsEnabled = true;

                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt).AutoHide();
                    }
                }
                catch
                {
                    if (!quietMode) await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                }
                
                // The catch swallows every exception, so opacity and the saving flag are always
                // restored here.
                SaveActionImage.Opacity = 1;
                saving = false;
            }

            return saved;
        }

        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // Sharing works from the saved file, so it is refused until a save has stored a path;
            // this alert is not awaited.
            if (string.IsNullOrEmpty(savedPath))
            {
                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
                return;
            }

            // The share call receives both the receipt view and the saved path, and then the share
            // icon changes.
            DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
            ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png", Assembly.GetExecutingAssembly());
        }
        #endregion
    }
}
