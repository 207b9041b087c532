/*
 * Shows the result page after a marketplace payment and stores an image of its receipt in the
 * device photo album. On the first appearance, OnAppearing fills the header labels and builds two
 * sets of rows: a summary in MainContent and a receipt layout in ReceiptMainContent inside
 * ReceiptView. It then calls SaveReceipt up to three times to capture ReceiptView, so the receipt
 * rows must be added before the first capture. SaveReceipt and OnAppearing share the saved, saving
 * and manualSaved flags to decide whether to retry and when to enable DoneButton.
 * DoneButton_Clicked posts analytics and replaces the page with the main page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Application = Xamarin.Forms.Application;

namespace BrasaRex.Views.MarketPlace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MKPNewConfirmMKPPaymentPage : ContentPage
    {
        /// <summary>
        /// saved becomes true after any successful capture, saving blocks overlapping captures
        /// while one is running, and manualSaved blocks all later captures once a non-automatic
        /// save succeeds.
        /// </summary>
        private bool saved = false;
        private bool saving = false;
        private bool manualSaved = false;
        /// <summary>
        /// Guards against adding the rows twice when the page appears again; it is set only after
        /// the save attempts finish.
        /// </summary>
        private bool isViewBinded = false;
        /// <summary>
        /// Holds the path returned by the capture service after a successful save.
        /// </summary>
        private string savedPath = null;

        private TransactionEntity _transaction;
        private AccountEntity _fromAccount;
        private bool isSendTagAnalytic;

        public MKPNewConfirmMKPPaymentPage(TransactionEntity transaction, AccountEntity fromAccount)
        {
            _transaction = transaction;
            _fromAccount = fromAccount;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // ReceiptView takes the full page width and gets an absolute height: with content
                // 900 high on an 800 high screen it gets 900, otherwise the screen height.
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));
                if (!this.isSendTagAnalytic)
                {
                    // The English name of the destination account is appended to the page-view
                    // tag.
                    PrinoMex.Current.PostPageViewIFin("PaymentComplete" + this._transaction.ToAccNameEN, "MarketPlacePAPlus");
                }
                if (isViewBinded == false)
                {
                    // Account names use the English fields when the language is "en" and the Thai
                    // fields otherwise.
                    string fromName = PrinoMex.Current.Language == "en" ? _transaction.FrAccNameEN : _transaction.FrAccNameTH;
                    string toName = PrinoMex.Current.Language == "en" ? _transaction.ToAccNameEN : _transaction.ToAccNameTH;
                    string fromAccount = AccountUtils.GetTypeMaskAccount(_transaction.FrAccNo, false);
                    string toAccount = AccountUtils.GetTypeMaskAccount(_transaction.ToAccNo, false);
                    var fromImage = _fromAccount.AccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountCreditCardImage(_fromAccount, false, false) : AccountUtils.GetCircleAccountImage(_fromAccount);
                    var toImage = ImageSource.FromResource($"BrasaRex.Images.Insurance.protect_round.png"); ;
                    string result_amount = $"{_transaction.Amount:N2}" + " THB";
                    // A missing fee shows as "0 THB" here, while transferFeeText below formats it
                    // as 0.00 through GetValueOrDefault.
                    string result_transfer_fee = _transaction.TransferFee != null ? $"{_transaction.TransferFee.Value:N2}" + " THB" : "0 THB";
                    // Fills the service-fee pattern's {amount} and {currency} placeholders and
                    // prefixes a plus sign.
                    string transferFeeText = "+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", $"{_transaction.TransferFee.GetValueOrDefault():N2}")
                        .Replace("{currency}", TransferResources.transfer_thb);
                    CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

                    HeaderLabel.Text = PrinoMex.Current.Language == "en" ? $"Payment Successful" : $"จ่ายเงินค่าประกันภัยสำเร็จ";
                    ReceiptHeaderLabel.Text = PrinoMex.Current.Language == "en" ? $"Payment Successful" : $"ชำระเงินสำเร็จ";
                    // A missing transaction time shows as "-" on both the page and the receipt.
                    TransactionDateLabel.Text = _transaction.TranDateTime != null ? _transaction.TranDateTime.Value.ToDateTimeStringFormat() : "-";
                    ReceiptTransactionDateLabel.Text = _transaction.TranDateTime != null ? _transaction.TranDateTime.Value.ToDateTimeStringFormat() : "-";
                    FromAccImage.Source = fromImage;
                    ToAccImage.Source = toImage;
                    FromAccNameLabel.Text = fromName;
                    ToAccNameLabel.Text = toName;
                    FromAccNoLabel.Text = fromAccount;
                    ToAccNoLabel.Text = toAccount;

                    // The receipt lists the source account first and then the destination account;
                    // both use the images chosen above.
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(fromImage, fromName, false, true, new string[] { fromAccount }, null));
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(toImage, toName, true, false, new string[] { toAccount }, null));

                    // The fee line gets the StrawberryColor resource only when the fee is present
                    // and above zero. A null fee or a zero fee passes null instead.
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_amount, result_amount, true, new string[] { TransferResources.confirm_service_fee },
                        new string[] { result_transfer_fee }, (_transaction.TransferFee.HasValue ? _transaction.TransferFee.Value > 0 : false) ? (Color?)Application.Current.Resources["StrawberryColor"] : null, true));
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(PrinoMex.Current.Language == "en" ? "Order No." : "หมายเลขสั่งซื้อ", _transaction.Ref2, true, null, null, null, false));
                    ReceiptMainContent.Children.Add(new SyrorelMiniQRView(TransferResources.confirm_label_refno, _transaction.RefNo, _transaction.QRCimagevalue, TransferResources.scan_for_verify, true, false));

                    // "-" is the default passed for the memo on both the receipt and the page.
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.transfer_label_note, _transaction.Memo.GetValueOrDefault("-"), true, null, null, null, false));
                    ReceiptMainContent.Children.Add(new AAGIView());

                    // The on-screen summary repeats the amount, order number, reference and note
                    // in a shorter form, using the fee text built with the plus sign.
                    MainContent.Children.Add(new SyrorelResultView(TransferResources.result_label_amount, result_amount, new string[] { transferFeeText }, null, "Style-Label-RoboSubBodyMedium", null, null));
                    MainContent.Children.Add(new SyrorelResultView(PrinoMex.Current.Language == "en" ? "Order No." : "หมายเลขสั่งซื้อ", _transaction.Ref2, null, null, "Style-Label-RoboSubBodyMedium", null, null));
                    MainContent.Children.Add(new SyrorelResultView(TransferResources.confirm_label_refno, _transaction.RefNo, null, null, "Style-Label-RoboSubBodyMedium"));
                    MainContent.Children.Add(new SyrorelResultView(TransferResources.transfer_label_note, _transaction.Memo.GetValueOrDefault("-"), null, null, "Style-Label-RoboSubBodyMedium"));
                    MainContent.Children.Add(new AAGIView() { SetMargin = new Thickness(40, 10, 30, 10), SetLabelAlignment = TextAlignment.Start });
                    result_detail1.Text = PrinoMex.Current.Language == "en" ? $"* The policy and payment receipt will be delivered to you via the selected delivery method" : $"* กรมธรรม์และใบเสร็จ จะจัดส่งตามช่องทางที่ท่านเลือกไว้";
                    result_detail2.Text = PrinoMex.Current.Language == "en" ? $"* For more information and claim assistance, please contact Allianz Ayudhya General Insurance at 1290 press 2 (24/7 service)" : $"* สอบถามข้อมูลประกันภัยและการเคลมเบื้องต้น ที่ บมจ.อลิอันซ์ อยุธยา ประกันภัย โทร. 1292 กด 2  ทุกวัน 24 ชั่วโมง";

                    // Auto-save is tried up to three times, after 1 s, 1 s and 2 s, so the receipt
                    // layout has time to render before capture. The first two tries are quiet. The
                    // third may show a failure alert, and DoneButton is enabled after it whether
                    // or not it succeeded.
                    if (!saved)
                    {
                        await Task.Delay(1000);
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
                    isViewBinded = true;
                }
            }
            catch (Exception e)
            {
                // Errors from binding or saving are shown in a dialog, dispatched to the main
                // thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, e);
                });
            }
        }

        /// <summary>
        /// Captures ReceiptView once and returns whether any save has succeeded so far. If a
        /// capture is running or a manual save already succeeded, it does nothing and returns the
        /// current saved flag. quietMode suppresses the failure alert. Every call on this page
        /// passes autoSave true, so manualSaved stays false.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (!saving && !manualSaved)
            {
                saving = true;
                try
                {
                    // A null result from the capture service is treated as a failed save.
                    string t = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    if (t != null)
                    {
                        savedPath = t;
                        saved = true;
                        // Only a non-automatic success sets manualSaved, which stops all later
                        // captures.
                        if (!autoSave)
                        {
                            manualSaved = true;
                        }
                        // A success enables DoneButton and shows a notification that hides after
                        // 5000 ms.
                        DoneButton.IsEnabled = true;

                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt)
                            .AutoHide(5000);
                    }
                    else if(!quietMode) await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                }
                catch (Exception)
                {
                    if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
                // saving is cleared after both success and failure, because the catch above does
                // not rethrow.
                saving = false;
            }
            return saved;
        }

        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Analytics records the finish click, the kind of source account, the order number
                // and the amount, with "0" when the amount is null.
                PrinoMex.Current.PostEvent("MarketPlacePAPlus", "ClickPaymentFinish", "Y");
                PrinoMex.Current.PostElement("MarketPlacePAPlus", "PAPlusPaymentFromAcc",
                    _fromAccount.AccType == BrasaRex.DTO.AccountType.CreditCard ? BrasaRex.DTO.AccountType.CreditCard.ToString() : "Back Account");
                PrinoMex.Current.PostElement("MarketPlacePAPlus", "PAPlusPaymentOrderNo",
                    _transaction.Ref2);
                PrinoMex.Current.PostElement("MarketPlacePAPlus", "PAPlusPaymentAmount",
                    _transaction.Amount != null ? _transaction.Amount.Value.ToString() : "0");

                // Navigation is queued on the main thread, so the finally block removes the
                // waiting sign as soon as the navigation is queued, before it completes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), NavigationUtils.CreateMainPage(), 1);
                });
                return;
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
