/*
 * Builds a transfer or payment result page as two parallel layouts: on-screen rows in MainContent
 * and a receipt layout in ReceiptMainContent that SaveReceipt later captures from ReceiptView.
 * Tapping save stores the captured image path in savedPath, and share relies on that path, so
 * sharing works only after a successful save. Tapping favorite registers either a transfer
 * favorite or a biller favorite, depending on the transaction type, and then offers an edit
 * shortcut that opens FavoriteEditPage. The saving/manualSaved and adding/added flags stop a tap
 * from starting while its own work is still running, or from repeating after it has succeeded.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Resources.Base;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.Template;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MakeAPay
{
    public partial class MakeAPayTransferResultPage : ContentPage
    {
        #region METHODS
        /// <summary>
        /// Adds one row to the screen, the receipt, or both. The screen view is chosen only by
        /// whether txtData2 is set. The receipt view is chosen in this order: imgSourceHeader, then
        /// detailHeader, then txtData2, then the plain form. For example, with both imgSourceHeader
        /// and txtData2 set, the screen shows both data values, but the receipt uses the image
        /// variant, which receives neither txtHeaderData nor txtData2. detailTextColor reaches only
        /// the screen view, and isIncreaseDatFontSize reaches only the detailHeader variant.
        /// </summary>
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null,string txtData2 =null, bool addScreen = true, bool addReceipt = true
            , ImageSource imgSourceHeader = null ,string[] detailHeader =null ,bool isAddBottomLine = true ,bool isAddHeaderArrowDown = false, bool isIncreaseDatFontSize = false)
        {
            // Neither the screen views nor the receipt views receive the raw detail array, only
            // detailMask, so detail is displayed only when no mask is supplied.
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }
            
            if (txtData2 != null)
            {
                if (addScreen)
                {
                    this.MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor));
                }
            }
            else
            if (addScreen)
            {
                this.MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detailMask, detailTextColor));
            }
            if (addReceipt)
            {
                if (imgSourceHeader != null)
                {
                    this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown, detailMask));

                }else if (detailHeader != null)
                {
                    this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData,txtData, isAddBottomLine, detailHeader, detailMask, null, isIncreaseDatFontSize));
                }
                else if (txtData2 != null)
                {
                    this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData,txtData2: txtData2, isAddBottomLine: isAddBottomLine, detail: detailMask, isIncreaseDatFontSize: false));
                }
                else
                {
                    this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine: isAddBottomLine, detail: detailMask, isIncreaseDatFontSize: false));
                }
                
            }

        }
        /// <summary>
        /// The screen gets one SyrorelResultView per header, while the receipt always gets a single
        /// grouped view holding both arrays. The loop reads aryData at every index of aryHeader, so
        /// aryData must be at least as long as aryHeader.
        /// </summary>
        public void AddGroupDataRow(string[] aryHeader, string[] aryData, bool isAddBottomLine = true, bool isAddResultScreen = true)
        {
            // To Show is default Showing
            if (isAddResultScreen)
            {
                for (int x = 0; x < aryHeader.Length; x++)
                {
                    MainContent.Children.Add(new SyrorelResultView(aryHeader[x], aryData[x]));
                }
            }
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(aryHeader, aryData, isAddBottomLine));
        }

        /// <summary>
        /// When a QR value is present, only the receipt gets the mini QR view; the screen row shows
        /// just the header and reference. When the value is null or empty, the row falls back to
        /// AddDataRow without passing isAddResultScreen or txtQRCDesc, so AddDataRow's default
        /// addScreen of true applies.
        /// </summary>
        public void AddRefAndQRCRow(string txtHeaderData, string txtRef, string QRCImageValue, string txtQRCDesc, bool isAddBottomLine, bool isAddResultScreen = true)
        {
            if(!String.IsNullOrEmpty(QRCImageValue))
            {
                this.ReceiptMainContent.Children.Add(new SyrorelMiniQRView(txtHeaderData, txtRef, QRCImageValue, txtQRCDesc, isAddBottomLine));
                if(isAddResultScreen)
                    this.MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtRef));
            }
            else
            {
                AddDataRow(txtHeaderData, txtRef, isAddBottomLine: isAddBottomLine);
            }
        }
        #endregion

        /// <summary>
        /// Starts a manual save: both SaveReceipt flags are left false, and the returned bool is
        /// discarded.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            await SaveReceipt();
        }

        /// <summary>
        /// Returns whether a receipt has been saved. quietMode suppresses the failure alert, and
        /// autoSave keeps the manual-save action available afterwards.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode = false, bool autoSave = false)
        {
            // While a save is running, or after a manual save has succeeded, no new capture
            // happens and the current saved value is returned. An automatic save does not set
            // manualSaved, so a later tap still captures again.
            if (this.saving || this.manualSaved)
            {
                return saved;
            }

            this.saving = true;
            // The dimmed icon signals that a save is in progress. Because the catch block swallows
            // exceptions, the restore step after the try runs on success and on failure alike.
            this.SaveActionImage.Opacity = 0.6;

            try
            {
                // Captures ReceiptView into the photo album, passing the second argument as given.
                // A null path is treated as a failure and gets the same alert as an exception.
                var filePath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(this.ReceiptView, "Dalviro");
                if (filePath == null)
                {
                    if (!quietMode)
                    {
                        await this.DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
                else
                {
                    // savedPath is what ShareActionImage_Tapped checks before sharing.
                    this.savedPath = filePath;
                    this.saved = true;

                    // if click save manual or edit icon Item
                    if (!autoSave)
                    {
                        // Only a manual save swaps the icon and label and sets manualSaved, which
                        // then blocks further saves through the guard above.
                        this.manualSaved = true;
                        this.SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                        this.SaveActionLabel.Text = TransferResources.result_action_saved;
                    }
                    // DoneButton is enabled only after a successful save, whether manual or
                    // automatic.
                    this.DoneButton.IsEnabled = true;

                    TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt)
                        .AutoHide(5000);
                }
            }
            catch (Exception)
            {
                if (!quietMode)
                {
                    await this.DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                }
            }

            this.SaveActionImage.Opacity = 1;
            this.saving = false;

            return saved;
        }

        /// <summary>
        /// Transfer-type transactions (third-party, ORFT, LoanOther and PromptPay) go to
        /// AddFavoriteTransfer. Bill payment and top-up types go to AddFavoriteBiller. Any other
        /// type changes nothing except a brief dimming of the icon. added is set only on success,
        /// so the user can tap again after an error.
        /// </summary>
        public async void FavoriteActionImage_Tapped(object sender, EventArgs e)
        {
            if (this.adding || this.added)
            {
                return;
            }
            this.adding = true;
            this.FavoriteActionImage.Opacity = 0.6;
            if (_transaction.TransactionType == TransactionType.TransferFenlarex3rd || _transaction.TransactionType == TransactionType.TransferORFT3rd 
                || _transaction.TransactionType == TransactionType.LoanOther 
                || AccountUtils.CheckIsPromptpay(_transaction.TransactionType))
            {
                FavoriteTransferEntity favTransfer = new FavoriteTransferEntity();
                if (AccountUtils.CheckIsPromptpay(_transaction.TransactionType))
                {
                    // For PromptPay the favorite name prefers NameContact and falls back to
                    // ToAccNameTH.
                    string accName = _transaction.NameContact.IsNullOrEmpty() ? 
                                     _transaction.ToAccNameTH 
                                     : _transaction.NameContact;
                    // The PromptPay call passes _isPromptpay as its last argument, whereas the
                    // non-PromptPay call below passes false.
                    favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(_transaction.ToBankCode, _transaction.ToAccNo, accName, null, null, _isPromptpay);
                    if (favTransfer != null)
                    {
                        // Copies the PromptPay image stored at PathimgProptPay into a file named
                        // after the new favorite's AccID. This happens only when the favorite has
                        // an id and the source file exists.
                        if (favTransfer.AccID.HasValue && !_transaction.PathimgProptPay.IsNullOrEmpty() && DependencyService.Get<IFileService>().HasFile(_transaction.PathimgProptPay.GetValueOrDefault("")))
                        {
                            string imageFileName = AccountUtils.GetImageNameFavoriteTransfer(favTransfer.AccID.ToString());
                            var imgData = DependencyService.Get<IFileService>().ReadFile(_transaction.PathimgProptPay);

                            DependencyService.Get<IFileService>().WriteFile(imageFileName, imgData);
                        }
                    }
                }
                else
                {
                    // Non-PromptPay favorites prefer the English account name and fall back to the
                    // Thai name.
                    string accName = _transaction.ToAccNameEN.IsNullOrEmpty() ? _transaction.ToAccNameTH : _transaction.ToAccNameEN;
                    favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(_transaction.ToBankCode, _transaction.ToAccNo, accName, null, null, false);
                }
                
                if (favTransfer.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, favTransfer);
                }
                else
                {
                    this.added = true;
                    this.FavoriteActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");

                    // The edit callback completes the favorite entity before opening the editor.
                    // If the bank list fails, an error is shown and the editor does not open.
                    // Otherwise the first bank with a matching BankCode supplies the English and
                    // Thai bank names.
                    TopNotificationView.ShowTopNotification(this, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
                    {
                        // Change FavEditpage.
                        TransactionFavoriteList data = new TransactionFavoriteList();
                        var item = favTransfer;
                        var bankResult = await PrinoMex.Current.Connection.ListBank();
                        if (bankResult.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, bankResult);
                            return;
                        }
                        if (bankResult.Bank != null)
                            foreach (var item2 in bankResult.Bank)
                            {
                                if (item2.BankCode == item.BankCode)
                                {
                                    item.BankNameEN = item2.BankNameEN;
                                    item.BankNameTH = item2.BankNameTH;
                                    break;
                                }
                            }
                        // A missing id becomes 0 here, as it does for the page constructor below.
                        if (item.AccID.HasValue)
                            data.FavoriteID = item.AccID.Value;
                        else
                            data.FavoriteID = 0;
                        data.FavoriteFlow = FavoriteFlow.Transfer;
                        data.IsPromptPay = _isPromptpay;
                        data.Item = item;

                        if (data.IsPromptPay)
                        {
                            // Account numbers longer than 10 characters give 0, and all others
                            // give 1. For example, a 13-character value gives 0 and a 10-character
                            // value gives 1.
                            int cidOrMobile = 0;
                            if (item.AccNo.GetValueOrDefault("").Length > 10)
                            {
                                cidOrMobile = 0;
                            }
                            else
                            {
                                cidOrMobile = 1;
                            }
                            data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(
                                isPromptPay: true,
                                cid_Or_MOB: cidOrMobile,
                                accno: item.AccNo,
                                mode: (int)ModeTransferPromptpay.Favorite,
                                favID: data.FavoriteID.ToString());
                            data.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));
                            data.FavoriteLine_2 = item.AccNo;
                        }
                        else
                        {
                            data.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));
                            string _formatAccNo = item.AccNo.GetValueOrDefault("").Trim();
                            // A 10-character account number is split with hyphens. The inserts run
                            // from the highest position to the lowest so that each insert does not
                            // shift the positions used after it. For example, "1234567890" becomes
                            // "123456789-0", then "1234-56789-0", then "123-4-56789-0".
                            if (_formatAccNo.Length == 10)
                            {
                                string _accno = item.AccNo.GetValueOrDefault("");
                                _formatAccNo = _accno.Trim().Insert(9, "-").Insert(4, "-");
                                _formatAccNo = _formatAccNo.Insert(3, "-");
                                data.FavoriteLine_2 = _formatAccNo;
                            }
                            else
                            {
                                data.FavoriteLine_2 = item.AccNo;
                            }
                            data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer();
                            // The image source is chosen in order: a local file when LocalFilePath
                            // names an existing file, then the logo for the bank code, then the
                            // default set on the line above. The stream lambda reads the file
                            // again whenever the image source opens it.
                            if (!data.LocalFilePath.IsNullOrEmptyOrWhiteSpace() && DependencyService.Get<IFileService>().HasFile(data.LocalFilePath))
                            {
                                data.ImageFavorite = ImageSource.FromStream(() => new MemoryStream(DependencyService.Get<IFileService>().ReadFile(data.LocalFilePath)));
                            }
                            else if (!item.BankCode.IsNullOrEmptyOrWhiteSpace())
                            {
                                data.ImageFavorite = FavoriteExtention.GetImageFromBankCode(item.BankCode);
                            }
                        }
                        FavoriteEditPage fe = new FavoriteEditPage(FavoriteFlow.Transfer, favTransfer.AccID.GetValueOrDefault(), data);

                        // The push is not awaited, so the callback returns while the modal page is
                        // opening.
                        this.Navigation.PushModalAsync(fe);
                    }).AutoHide(5000);
                }
            }
            else if (_transaction.TransactionType == TransactionType.BillPayment || _transaction.TransactionType == TransactionType.BillPaymentQUAVARIA || _transaction.TransactionType == TransactionType.MobileTopup
                || _transaction.TransactionType == TransactionType.MobileTopupPackage || _transaction.TransactionType == TransactionType.TopupeWallet)
            {
                // The biller favorite is stored under the biller's category, code, the three
                // references and ToAccNameTH. Its id comes back in result.ResultID, which the edit
                // callback converts to int.
                var result = await PrinoMex.Current.Connection.AddFavoriteBiller(_biller.BillerCateE, _transaction.BillerCode, null, _transaction.Ref1, _transaction.Ref2, _transaction.Ref3, _transaction.ToAccNameTH);
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                }
                else
                {
                    this.added = true;
                    this.FavoriteActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");

                    // The edit callback reloads the stored biller by id. If that lookup fails, an
                    // error is shown and the editor does not open.
                    TopNotificationView.ShowTopNotification(this, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
                    {
                        // Change FavEditpage.
                        var item = await PrinoMex.Current.Connection.GetFavoriteBiller(Convert.ToInt32(result.ResultID));
                        if (item.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, item);
                            return;
                        }
                        // Biller logos are fetched from the connection's server URL followed by
                        // its service path.
                        var _bilerIconHost = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
                        TransactionFavoriteList data = new TransactionFavoriteList();
                        data.FavoriteID = item.BillerId;
                        data.FavoriteFlow = FavoriteFlow.Billpay;
                        data.IsPromptPay = false;
                        data.FavoriteLine_1 = item.GetCategoryName(PrinoMex.Current.Language);
                        data.FavoriteLine_2 = item.GetBillerName(PrinoMex.Current.Language);
                        data.FavoriteLine_3 = item.Ref1;
                        data.Item = item;

                        data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                        // A logo path that does not form a valid Uri throws here, and the catch
                        // block falls back to the default bill-payment image.
                        try
                        {
                            if (!item.SYRORELLogoPath.IsNullOrEmptyOrWhiteSpace())
                            {
                                // All leading "~" characters are removed before the path is
                                // appended. For example, "~/logo/a.png" becomes host +
                                // "/logo/a.png".
                                string _iconPath = _bilerIconHost + (item.SYRORELLogoPath.StartsWith("~") ? item.SYRORELLogoPath.TrimStart('~') : item.SYRORELLogoPath);
                                data.ImageFavorite = new UriImageSource() { Uri = new Uri(_iconPath), CachingEnabled = true };
                            }
                        }
                        catch
                        {
                            data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                        }
                        FavoriteEditPage fe = new FavoriteEditPage(FavoriteFlow.Billpay, Convert.ToInt32(result.ResultID), data);

                        await this.Navigation.PushModalAsync(fe);
                    }).AutoHide(5000);
                }
            }

            // Restored after either branch, including after an error dialog, so the action can be
            // tapped again unless added is set.
            this.FavoriteActionImage.Opacity = 1;
            this.adding = false;
        }

        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // Sharing needs the file written by SaveReceipt. The alert is not awaited, and the
            // handler returns immediately.
            if (string.IsNullOrEmpty(this.savedPath))
            {
                this.DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
                return;
            }

            // The share call receives both the live ReceiptView and the saved file path. The icon
            // is then swapped to its edited image.
            DependencyService.Get<ICaptureService>().Share(this.ReceiptView, this.savedPath);
            this.ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms that the back press was handled, so the hardware back
        /// button does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
    
}
