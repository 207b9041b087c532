/*
 * Shows a transaction result and renders a matching receipt layout that is saved as an image.
 * Callers fill the page through the Add/Set methods, each of which adds a row to the on-screen
 * list (MainContent), the receipt (ReceiptMainContent inside ReceiptView), or both. When the page
 * appears it sizes the receipt and tries up to three times to save it to the photo album, keeping
 * Done disabled until a save succeeds or the last attempt ends. Sharing needs the path that a
 * successful save stores. The favorite action registers the recipient or biller with the server
 * and offers a notification that opens an edit page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TAResult : ContentPage
    {
        /// <summary>
        /// Its TransactionType chooses the favorite branch, and its recipient and reference fields
        /// are sent to the server, so it must be set before the favorite icon is tapped. _biller is
        /// read only in the bill and top-up branch.
        /// </summary>
        public TransactionEntity _transaction;
        public BillerEntity _biller;
        private bool _isFavorite;

        /// <summary>
        /// Passed as the PromptPay flag to the transfer favorite call and copied into the edit-page
        /// item. The branch itself is chosen by the PromptPay transaction-type check, not by this
        /// field.
        /// </summary>
        bool _isPromptpay = false;

        /// <summary>
        /// saving blocks overlapping save attempts. saved records any successful save, automatic or
        /// manual. manualSaved is set only by a successful save the user tapped for, and after that
        /// SaveReceipt does nothing. savedPath holds the file path that sharing needs.
        /// </summary>
        bool saving = false;
        public bool saved = false;
        bool manualSaved = false;
        string savedPath;

        /// <summary>
        /// adding blocks a second tap while a favorite request is running. added blocks any further
        /// request once one has succeeded.
        /// </summary>
        bool adding = false;
        bool added = false;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                // Width is proportional, so 1 means the full width. Height is the larger of the
                // receipt content and the screen: for example, content of 900 on a 1200 screen
                // gives 1200.
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));
                // Done stays disabled until a save succeeds. The attempts below enable it either
                // through a successful save or after the final attempt.
                DoneButton.IsEnabled = saved;

                if (!saved)
                {
                    // Attempts run after waits of 1 s, 1 s and 2 s. The first two are quiet, so
                    // failures show no alert. The third is not quiet, so a failure alerts the
                    // user. Each later attempt runs only if no earlier one set saved. If a manual
                    // save is in progress, an attempt returns at once without trying.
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

                            // Enabled whether or not the last attempt succeeded, so the user can
                            // always leave the page.
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }

        #region AddRowDetail

        /// <summary>
        /// Adds to the screen only, never to the receipt. The amount and unit are joined with one
        /// space, for example "100.00" and "THB" give "100.00 THB".
        /// </summary>
        public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail, Color? detailTextColor = null)
        {
            MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, "", detail, detailTextColor, "Style-Label-RoboSubBodyMedium"));
        }

        /// <summary>
        /// Either this or SetToAccountData alone makes the whole from/to grid visible, so the other
        /// side keeps whatever the XAML sets if it is never called.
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
        /// detail is used only as a fallback for detailMask, so the masked values are what both
        /// views show. txtData2 picks the screen view's constructor. The receipt view follows a
        /// fixed order: image header, then detailHeader, then txtData2, then the plain form. For
        /// example, passing both an image and detailHeader produces the image form, and
        /// txtHeaderData and txtData2 do not reach the receipt. isIncreaseDatFontSize affects only
        /// the detailHeader form.
        /// </summary>
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, String txtData2 = null, Boolean addScreen = true, Boolean addReceipt = true, ImageSource imgSourceHeader = null, string[] detailHeader = null, Boolean isAddBottomLine = true, Boolean isAddHeaderArrowDown = false, Boolean isIncreaseDatFontSize = false)
        {
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            if (txtData2 != null)
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor, "Style-Label-RoboSubBodyMedium"));
                }
            }
            else
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detailMask, detailTextColor, "Style-Label-RoboSubBodyMedium"));
                }
            }

            if (addReceipt)
            {
                if (imgSourceHeader != null)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown, detailMask));
                }
                else if (detailHeader != null)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, detailHeader, detailMask, null, isIncreaseDatFontSize));
                }
                else if (txtData2 != null)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, isAddBottomLine, null, detailMask));
                }
                else
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, null, detailMask));
                }
            }
        }

        /// <summary>
        /// Headers and data are paired by index, so aryData must be at least as long as aryHeader,
        /// or indexing throws. The receipt always gets the whole group as a single view, even when
        /// the screen rows are skipped.
        /// </summary>
        public void AddGroupDataRow(string[] aryHeader, string[] aryData, Boolean isAddBottomLine = true, Boolean isAddResultScreen = true)
        {
            if (isAddResultScreen)
            {
                for (int i = 0; i < aryHeader.Length; i++)
                {
                    MainContent.Children.Add(new SyrorelResultView(aryHeader[i], aryData[i], null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }

            ReceiptMainContent.Children.Add(new SyrorelReceiptView(aryHeader, aryData, isAddBottomLine));
        }

        /// <summary>
        /// With a QR value, the receipt gets a mini QR view and the screen optionally gets a plain
        /// row. Without one, it falls back to AddDataRow, which adds to both screen and receipt
        /// whatever isAddResultScreen says, and txtQRCDesc is not used.
        /// </summary>
        public void AddRefAndQRCRow(string txtHeaderData, string txtRef, string QRCImageValue, string txtQRCDesc, Boolean isAddBottomLine, Boolean isAddResultScreen = true)
        {
            if (!string.IsNullOrEmpty(QRCImageValue))
            {
                ReceiptMainContent.Children.Add(new SyrorelMiniQRView(txtHeaderData, txtRef, QRCImageValue, txtQRCDesc, isAddBottomLine));
                if (isAddResultScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtRef, null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }
            else
            {
                AddDataRow(txtHeaderData, txtRef, null, null, null, null, true, true, null, null, isAddBottomLine);
            }
        }

        #endregion AddRowDetail

        #region Event

        /// <summary>
        /// Clears the shared detail model before leaving, then pops this page and goes to the
        /// overview page. PopAsync is not awaited.
        /// </summary>
        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            TADetailModel.Current = null;
            Navigation.PopAsync();
            NavigationUtils.GoToOverviewPage();
        }

        /// <summary>
        /// A manual save is neither quiet nor automatic, so a failure alerts the user and a success
        /// sets manualSaved.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            await SaveReceipt(false, false);
        }

        /// <summary>
        /// Returns the saved flag, not the result of this call: if a save is already running or a
        /// manual save has succeeded, it returns at once. A null path from the capture service
        /// counts as failure. Automatic saves do not set manualSaved, so tapping save after an
        /// automatic save captures the receipt again.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (!saving && !manualSaved)
            {
                saving = true;
                // Dimmed while the capture runs. The opacity is restored after both success and
                // failure because the catch swallows the exception.
                SaveActionImage.Opacity = 0.6;

                try
                {
                    var filePath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");

                    if (filePath != null)
                    {
                        // The path is kept for ShareActionImage_Tapped. Only manual saves change
                        // the save icon and label.
                        savedPath = filePath;
                        saved = true;

                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionLabel.Text = TransferResources.result_action_saved;
                        }

                        DoneButton.IsEnabled = true;

                        // The confirmation shows for both automatic and manual saves and hides
                        // after 5000 ms.
                        Views.Common.TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt).AutoHide(5000);
                    }
                    else if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
                catch (Exception ex)
                {
                    // An exception is logged and handled like a null path: an alert appears only
                    // when not in quiet mode.
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);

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

        /// <summary>
        /// adding stops re-entry while a request is running, and added stops repeats after success.
        /// Transfer types (the two third-party types, LoanOther and PromptPay) create a transfer
        /// favorite. Bill, QUAVARIA bill and top-up types create a biller favorite. Any other type
        /// changes nothing except briefly dimming the icon.
        /// </summary>
        public async void FavoriteActionImage_Tapped(object sender, EventArgs e)
        {
            if (adding || added)
                return;

            adding = true;
            FavoriteActionImage.Opacity = 0.6;

            if (_transaction.TransactionType == TransactionType.TransferFenlarex3rd
                || _transaction.TransactionType == TransactionType.TransferORFT3rd
                || _transaction.TransactionType == TransactionType.LoanOther
                || AccountUtils.CheckIsPromptpay(_transaction.TransactionType))
            {
                var favTransfer = new FavoriteTransferEntity();

                if (AccountUtils.CheckIsPromptpay(_transaction.TransactionType))
                {
                    // For PromptPay, the contact name is preferred and the Thai account name is
                    // the fallback.
                    var toname = ExtentionStaticClass.IsNullOrEmpty(_transaction.NameContact) ? _transaction.ToAccNameTH : _transaction.NameContact;

                    var result = await PrinoMex.Current.Connection.AddFavoriteTransfer(_transaction.ToBankCode, _transaction.ToAccNo, toname, null, null, this._isPromptpay);
                    favTransfer = result;

                    #region NewResult
                    // Copies the transaction's local PromptPay image to the image path for the new
                    // favorite's AccID. This happens only when the server returned an ID and the
                    // source file exists.
                    if (favTransfer != null && favTransfer.AccID != null && !ExtentionStaticClass.IsNullOrEmpty(_transaction.PathimgProptPay) && DependencyService.Get<IFileService>().HasFile(_transaction.PathimgProptPay.GetValueOrDefault("")))
                    {
                        //set image to new local
                        string ppImageFullPath = AccountUtils.GetImageNameFavoriteTransfer(favTransfer.AccID.ToString());

                        //move img
                        var bytes = DependencyService.Get<IFileService>().ReadFile(_transaction.PathimgProptPay);
                        DependencyService.Get<IFileService>().WriteFile(ppImageFullPath, bytes);
                    }
                    #endregion
                }
                else
                {
                    // For other transfers, the English account name is preferred and the Thai name
                    // is the fallback.
                    var toname = ExtentionStaticClass.IsNullOrEmpty(_transaction.ToAccNameEN) ? _transaction.ToAccNameTH : _transaction.ToAccNameEN;

                    var result = await PrinoMex.Current.Connection.AddFavoriteTransfer(_transaction.ToBankCode, _transaction.ToAccNo, toname, null, null, false);
                    favTransfer = result;
                }

                // On error, added stays false, so the user can tap again once the dialog closes.
                if (favTransfer.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, favTransfer);
                }
                else
                {
                    added = true;
                    FavoriteActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");

                    // The notification's edit action turns the returned favorite into a list item
                    // and opens the edit page modally. The item is built when the action is
                    // tapped, not when the favorite is added.
                    var snackbar = TopNotificationView.ShowTopNotification(this, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
                    {
                        TransactionFavoriteList a_FavoriteList = new TransactionFavoriteList();

                        #region Trans
                        //get bank name from code
                        var _item = favTransfer;
                        // The bank list is fetched when the action is tapped, to fill in the bank
                        // names. The first bank whose code matches wins, and if none matches the
                        // names stay as returned.
                        var alBank = await PrinoMex.Current.Connection.ListBank();
                        if (alBank.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, alBank);
                            return;
                        }
                        if (alBank.Bank != null)
                        {
                            foreach (BankEntity B in alBank.Bank)
                            {
                                if (B.BankCode == _item.BankCode)
                                {
                                    _item.BankNameEN = B.BankNameEN;
                                    _item.BankNameTH = B.BankNameTH;
                                    break;
                                }
                            }
                        }
                        #endregion

                        // A favorite without an AccID gets ID 0 in the list item.
                        if (_item.AccID.HasValue)
                            a_FavoriteList.FavoriteID = _item.AccID.Value;
                        else
                            a_FavoriteList.FavoriteID = 0;

                        a_FavoriteList.FavoriteFlow = FavoriteFlow.Transfer;
                        a_FavoriteList.IsPromptPay = _isPromptpay;

                        a_FavoriteList.Item = _item;

                        if (a_FavoriteList.IsPromptPay)
                        {
                            #region Promptpay
                            int intPromptPayType = 0;
                            // A number longer than 10 characters selects type 0, otherwise type 1.
                            // For example, 13 digits give 0 and 10 digits give 1.
                            if ((_item.AccNo.GetValueOrDefault("").Length > 10))
                                intPromptPayType = 0;
                            else
                                intPromptPayType = 1;

                            a_FavoriteList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(_isPromptpay, intPromptPayType, _item.AccNo, ModeTransferPromptpay.Favorite.GetHashCode(), a_FavoriteList.FavoriteID.ToString());
                            // The first line falls back from nickname, to account name, to the raw
                            // number.
                            a_FavoriteList.FavoriteLine_1 = _item.AccNickName.GetValueOrDefault(_item.AccName.GetValueOrDefault(_item.AccNo));

                            a_FavoriteList.FavoriteLine_2 = _item.AccNo;
                            #endregion
                        }
                        else
                        {
                            a_FavoriteList.FavoriteLine_1 = _item.AccNickName.GetValueOrDefault(_item.AccName.GetValueOrDefault(_item.AccNo));
                            // A trimmed 10-character number gets dashes inserted from the right,
                            // so earlier positions do not shift. "1234567890" becomes
                            // "123456789-0", then "1234-56789-0", then "123-4-56789-0".
                            if (_item.AccNo.GetValueOrDefault("").Trim().Length == 10)
                                a_FavoriteList.FavoriteLine_2 = _item.AccNo.GetValueOrDefault("").Trim().Insert(9, "-").Insert(4, "-").Insert(3, "-");
                            else
                                a_FavoriteList.FavoriteLine_2 = _item.AccNo;

                            // The image starts as the default, is replaced by a local file if one
                            // exists, and otherwise by the bank-code image.
                            a_FavoriteList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(false, 0, null, 0, null);

                            #region CheckBankImage
                            // Check Local Image -----------------//
                            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(a_FavoriteList.LocalFilePath)
                                && DependencyService.Get<IFileService>().HasFile(a_FavoriteList.LocalFilePath))
                            {
                                a_FavoriteList.ImageFavorite = ImageSource.FromStream(() => new MemoryStream(DependencyService.Get<IFileService>().ReadFile(a_FavoriteList.LocalFilePath)));
                            }
                            else if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_item.BankCode))
                            {
                                a_FavoriteList.ImageFavorite = FavoriteExtention.GetImageFromBankCode(_item.BankCode);
                            }
                            #endregion
                        }

                        FavoriteEditPage formFavAdd = new FavoriteEditPage(FavoriteFlow.Transfer, favTransfer.AccID.GetValueOrDefault(), a_FavoriteList);
                        Navigation.PushModalAsync(formFavAdd);
                    });

                    // The notification, with its edit action, disappears after 5000 ms.
                    snackbar.AutoHide(5000);
                }
            }
            else if (_transaction.TransactionType == TransactionType.BillPayment
                || _transaction.TransactionType == TransactionType.BillPaymentQUAVARIA
                || _transaction.TransactionType == TransactionType.MobileTopup
                || _transaction.TransactionType == TransactionType.TopupeWallet)
            {
                // Add Favorite

                var result = await PrinoMex.Current.Connection.AddFavoriteBiller(_biller.BillerCateE, _transaction.BillerCode, null, _transaction.Ref1, _transaction.Ref2, _transaction.Ref3, _transaction.ToAccNameTH);

                // The biller category comes from _biller, while the biller code, references and
                // Thai name come from the transaction.
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                }
                else
                {
                    added = true;
                    FavoriteActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");

                    var snackbar = TopNotificationView.ShowTopNotification(this, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
                    {
                        #region Bill
                        // The new favorite is fetched again by the ResultID the add call returned,
                        // converted to int.
                        var item = await PrinoMex.Current.Connection.GetFavoriteBiller(Convert.ToInt32(result.ResultID));

                        if (item.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, item);
                            return;
                        }

                        // Base URL for a biller logo path that the server returns as relative.
                        string _serverUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;

                        TransactionFavoriteList a_FavoriteList = new TransactionFavoriteList();

                        a_FavoriteList.FavoriteID = item.BillerId;
                        a_FavoriteList.FavoriteFlow = FavoriteFlow.Billpay;
                        a_FavoriteList.IsPromptPay = false;

                        // The category and biller names follow the current app language. The third
                        // line shows Ref1.
                        a_FavoriteList.FavoriteLine_1 = item.GetCategoryName(PrinoMex.Current.Language);
                        a_FavoriteList.FavoriteLine_2 = item.GetBillerName(PrinoMex.Current.Language);
                        a_FavoriteList.FavoriteLine_3 = item.Ref1;

                        a_FavoriteList.Item = item;

                        a_FavoriteList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();

                        try
                        {
                            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(item.SYRORELLogoPath))
                            {
                                // Leading tildes are removed before the path is joined to the
                                // base. For example, "~/img/x.png" becomes base + "/img/x.png".
                                string _imgFullPath = _serverUrl + (item.SYRORELLogoPath.StartsWith("~") ? item.SYRORELLogoPath.TrimStart('~') : item.SYRORELLogoPath);

                                a_FavoriteList.ImageFavorite = new UriImageSource
                                {
                                    Uri = new Uri(_imgFullPath),
                                    CachingEnabled = true
                                };
                            }
                        }
                        catch
                        {
                            // An invalid URI throws when the Uri is built, and the default
                            // bill-payment image is kept.
                            a_FavoriteList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                        }

                        FavoriteEditPage favoriteEdit = new FavoriteEditPage(FavoriteFlow.Billpay, Convert.ToInt32(result.ResultID), a_FavoriteList);
                        await Navigation.PushModalAsync(favoriteEdit);
                        #endregion
                    });

                    snackbar.AutoHide(5000);
                }
            }

            // Reached after success, after an error dialog, and for types that match neither
            // branch. This always re-enables the icon and clears the in-progress flag.
            FavoriteActionImage.Opacity = 1;
            adding = false;
        }

        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // Sharing needs the path from a successful automatic or manual save. It can be
            // repeated, and each share marks the share icon as used.
            if (String.IsNullOrEmpty(savedPath))
            {
                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
            }
            else
            {
                DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
                ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
            }
        }

        #endregion Event
    }
}
