/*
 * Shows the result screen after a transfer, bill payment or top-up, and handles its save, share,
 * favourite and back-to-messenger actions. InitializeAsync fills the header, date texts and row
 * lists from a TransferResultParam. SaveReceipt captures the receipt view into the photo album and
 * records the path in savedPath. ShareActionExecute depends on that path, so a receipt must be
 * saved before it can be shared. The saved flag also decides whether BackToMessengerCommand can
 * run. FavoriteActionExecute reads the base Parameters to pick the favourite-transfer or
 * favourite-biller service, then offers an edit page through a top notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq.Expressions;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.Common;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    public class CommonTransferResultViewModel : ViewModelBase
    {
        /// <summary>
        /// The save label starts with the "save receipt" text and switches to the "saved" text only
        /// after a manual save succeeds.
        /// </summary>
        private string _saveActionText = TransferResources.result_action_save_receipt;
        /// <summary>
        /// The action starts at 0.6 opacity, the same value used while a save is running.
        /// SaveReceipt raises it to 1 after its first attempt finishes.
        /// </summary>
        private double _saveActionOpacity = 0.6;

        private ImageSource _saveActionImage = ImageSource.FromResource(@"BrasaRex.Images.Transfer.result_save.png");

        /// <summary>
        /// The favourite action also starts dimmed. FavoriteActionExecute sets it to 1 only after
        /// an attempt completes or fails.
        /// </summary>
        private double _favoriteActionOpacity = 0.6;

        private ImageSource _favoriteActionImage =
            ImageSource.FromResource(@"BrasaRex.Images.Transfer.result_favorite.png");

        private ImageSource _shareActionImage = ImageSource.FromResource(@"BrasaRex.Images.Transfer.result_share.png");

        private bool _isShowSaveAction = true;
        /// <summary>
        /// Defaults to false, so the favourite action starts hidden unless something sets this
        /// property.
        /// </summary>
        private bool _isShowFavoriteAction;
        private bool _isShowShareAction = true;


        /// <summary>
        /// saving and adding block re-entry while an async call runs. added stops a second
        /// favourite from being added. manualSaved stops further saves once the user has saved the
        /// receipt explicitly.
        /// </summary>
        private bool saving, adding, added, manualSaved;
        /// <summary>
        /// Set to true on any successful save, including a silent auto-save. It is the only input
        /// to CanBackToMessengerExecute and the value SaveReceipt returns.
        /// </summary>
        public bool saved;

        /// <summary>
        /// Holds the photo-album path from the last successful save. ShareActionExecute refuses to
        /// share while this is null or empty.
        /// </summary>
        private string savedPath;

        private string _headerText;
        private string _transactionDateText;
        private string _receiptTransactionDateText;

        #region Binding Property

        public string SaveActionText
        {
            get => _saveActionText;
            set
            {
                _saveActionText = value;
                RaisePropertyChanged(() => SaveActionText);
            }
        }

        public double SaveActionOpacity
        {
            get => _saveActionOpacity;
            set
            {
                _saveActionOpacity = value;
                RaisePropertyChanged(() => SaveActionOpacity);
            }
        }

        public ImageSource SaveActionImage
        {
            get => _saveActionImage;
            set
            {
                _saveActionImage = value;
                RaisePropertyChanged(() => SaveActionImage);
            }
        }

        public double FavoriteActionOpacity
        {
            get => _favoriteActionOpacity;
            set
            {
                _favoriteActionOpacity = value;
                RaisePropertyChanged(() => FavoriteActionOpacity);
            }
        }

        public ImageSource FavoriteActionImage
        {
            get => _favoriteActionImage;
            set
            {
                _favoriteActionImage = value;
                RaisePropertyChanged(() => FavoriteActionImage);
            }
        }

        public ImageSource ShareActionImage
        {
            get => _shareActionImage;
            set
            {
                _shareActionImage = value;
                RaisePropertyChanged(() => ShareActionImage);
            }
        }

        private ICommand _saveActionCommand;

        /// <summary>
        /// Each read builds a new command bound to SaveActionExecute, whose parameter is the view
        /// to capture.
        /// </summary>
        public ICommand SaveActionCommand
        {
            get
            {
                _saveActionCommand = new Command<View>(SaveActionExecute);
                return _saveActionCommand;
            }
        }

        private ICommand _favoriteActionCommand;

        public ICommand FavoriteActionCommand
        {
            get
            {
                _favoriteActionCommand = new Command(FavoriteActionExecute);
                return _favoriteActionCommand;
            }
        }

        private ICommand _shareActionCommand;

        public ICommand ShareActionCommand
        {
            get
            {
                _shareActionCommand = new Command<View>(ShareActionExecute);
                return _shareActionCommand;
            }
        }

        private Command _backToMessengerCommand;

        /// <summary>
        /// Each read builds a new command whose CanExecute reads saved at that moment. SaveReceipt
        /// raises a change notification for this property so bindings fetch a fresh command and
        /// re-check it.
        /// </summary>
        public Command BackToMessengerCommand
        {
            get
            {
                _backToMessengerCommand =
                    new Command(BackToMessengerExecute, CanBackToMessengerExecute);
                return _backToMessengerCommand;
            }
        }

        /// <summary>
        /// Enables the back-to-messenger action only after a receipt has been saved at least once,
        /// whether manually or automatically.
        /// </summary>
        private bool CanBackToMessengerExecute()
        {
            return saved;
        }

        private List<ResultRowItem> _receiptItems;

        public List<ResultRowItem> ReceiptItems
        {
            get => _receiptItems;
            set
            {
                _receiptItems = value;
                RaisePropertyChanged(() => ReceiptItems);
            }
        }

        private List<ResultRowItem> _resultItems;

        public List<ResultRowItem> ResultItems
        {
            get => _resultItems;
            set
            {
                _resultItems = value;
                RaisePropertyChanged(() => ResultItems);
            }
        }

        public bool IsShowSaveAction
        {
            get => _isShowSaveAction;
            set
            {
                _isShowSaveAction = value;
                RaisePropertyChanged(() => IsShowSaveAction);
            }
        }

        public bool IsShowFavoriteAction
        {
            get => _isShowFavoriteAction;
            set
            {
                _isShowFavoriteAction = value;
                RaisePropertyChanged(() => IsShowFavoriteAction);
            }
        }

        public bool IsShowShareAction
        {
            get => _isShowShareAction;
            set
            {
                _isShowShareAction = value;
                RaisePropertyChanged(() => IsShowShareAction);
            }
        }

        public string HeaderText
        {
            get => _headerText;
            set
            {
                _headerText = value;
                RaisePropertyChanged(() => HeaderText);
            }
        }

        public string TransactionDateText
        {
            get => _transactionDateText;
            set
            {
                _transactionDateText = value;
                RaisePropertyChanged(() => TransactionDateText);
            }
        }

        public string ReceiptTransactionDateText
        {
            get => _receiptTransactionDateText;
            set
            {
                _receiptTransactionDateText = value;
                RaisePropertyChanged(() => ReceiptTransactionDateText);
            }
        }

        #endregion

        /// <summary>
        /// Passes null to the base constructor. All screen data comes later through
        /// InitializeAsync.
        /// </summary>
        public CommonTransferResultViewModel() : base(null)
        {
        }

        /// <summary>
        /// Fills the screen only when navigationData is a TransferResultParam. Null or any other
        /// type leaves every property at its default, but the base initialisation still runs in
        /// every case.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData != null)
            {
                if (navigationData is TransferResultParam param)
                {
                    ResultItems = param.ResultItems;
                    ReceiptItems = param.ReceiptItems;
                    // The back button title is replaced with the back-to-messenger text whenever
                    // result data arrives.
                    PreviousButtonTitle = StringResources.button_back_messenger;

                    HeaderText = param.HeaderText;
                    TransactionDateText = param.TransactionDateText;
                    ReceiptTransactionDateText = param.ReceiptTransactionDateText;
                }
            }

            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Shares the file written by the last successful save together with the given view. It
        /// does not capture the receipt itself, so SaveReceipt has to succeed first.
        /// </summary>
        public void ShareActionExecute(View receiptView)
        {
            try
            {
                if (string.IsNullOrEmpty(savedPath))
                {
                    // The call is not awaited, so the method returns right away while the alert
                    // stays on screen.
                    Application.Current.MainPage.DisplayAlert(null,
                        "Could not share receipt because the receipt has not been saved.",
                        StringResources.button_ok);
                    return;
                }

                DependencyService.Get<ICaptureService>().Share(receiptView, savedPath);
                // The share icon changes to its edited image only after the Share call returns
                // without throwing. Any exception skips the change and is swallowed below.
                ShareActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
            }
            catch (Exception e)
            {
                _ = e;
            }
        }

        /// <summary>
        /// Adds the transaction's counterpart as a favourite, choosing the service by
        /// TransactionType: transfer and PromptPay types go to AddFavoriteTransfer, and bill,
        /// top-up and e-wallet types go to AddFavoriteBiller. Any other type adds nothing but still
        /// restores opacity and clears adding. Because it is async void, exceptions after an await
        /// land in the catch below and never reach the caller.
        /// </summary>
        public async void FavoriteActionExecute()
        {
            try
            {
                // Reads the base Parameters, not the fields copied in InitializeAsync. If
                // Parameters is not a TransferResultParam, nothing happens and opacity stays
                // unchanged.
                if (Parameters is TransferResultParam param)
                {
                    // Makes taps ignored while a request is in flight or after one favourite has
                    // been added. adding is cleared again after the attempt, but added stays set.
                    if (adding || added)
                    {
                        return;
                    }

                    // Set before the first await so that a second tap during the network call hits
                    // the guard above.
                    adding = true;

                    // add favorite service
                    FavoriteActionOpacity = 0.6;

                    if (param.TransactionEntity.TransactionType == TransactionType.TransferFenlarex3rd
                        || param.TransactionEntity.TransactionType == TransactionType.TransferORFT3rd
                        || param.TransactionEntity.TransactionType == TransactionType.LoanOther || AccountUtils.CheckIsPromptpay(param.TransactionEntity.TransactionType))
                    {
                        FavoriteTransferEntity favTransfer = new FavoriteTransferEntity();
                        if (AccountUtils.CheckIsPromptpay(param.TransactionEntity.TransactionType))
                        {
                            // A PromptPay favourite is named after the contact name, and falls
                            // back to the Thai account name when the contact name is empty.
                            string nickname = param.TransactionEntity.NameContact.IsNullOrEmpty() ? param.TransactionEntity.ToAccNameTH : param.TransactionEntity.NameContact;
                            favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(
                            param.TransactionEntity.ToBankCode, param.TransactionEntity.ToAccNo,
                            nickname, null, null, param.IsPrompPay);
                            if (favTransfer != null)
                            {
                                // The local PromptPay image is copied only when the server
                                // returned an AccID, the source path is non-empty and the file
                                // exists. The copy is stored under a name derived from that AccID,
                                // so it can later be found by favourite id.
                                if (favTransfer.AccID != null && !param.TransactionEntity.PathimgProptPay.IsNullOrEmpty() &&
                                    DependencyService.Get<IFileService>().HasFile(param.TransactionEntity.PathimgProptPay.GetValueOrDefault("")))
                                {
                                    string fileName =
                                        AccountUtils.GetImageNameFavoriteTransfer(favTransfer.AccID
                                            .ToString());

                                    byte[] imageBytes =
                                        DependencyService.Get<IFileService>()
                                            .ReadFile(param.TransactionEntity.PathimgProptPay);

                                    DependencyService.Get<IFileService>()
                                        .WriteFile(fileName, imageBytes);
                                }
                            }
                        }
                        else
                        {
                            // A bank transfer favourite uses the English account name, and falls
                            // back to the Thai name when the English one is empty.
                            string acctNickname = param.TransactionEntity.ToAccNameEN.IsNullOrEmpty() ? param.TransactionEntity.ToAccNameTH : param.TransactionEntity.ToAccNameEN;
                            favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(
                            param.TransactionEntity.ToBankCode, param.TransactionEntity.ToAccNo,
                            acctNickname, null, null, false);
                        }
                       
                       // Both branches above meet here, so this error check applies to PromptPay
                       // and bank favourites alike.
                       if (favTransfer.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(
                                    Application.Current
                                        .MainPage, favTransfer);
                            }
                            else
                            {
                                // added is set only on success, so a failed request can be retried
                                // with another tap.
                                added = true;
                                FavoriteActionImage =
                                    ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");

                                // The notification is attached to the page on top of the
                                // navigation stack. Its edit button runs the handler below, which
                                // builds a TransactionFavoriteList from the new favourite and
                                // opens FavoriteEditPage modally.
                                TopNotificationView.ShowTopNotification((ContentPage) Application.Current.MainPage
                                    .Navigation.NavigationStack
                                    .Last(), TransferResources.result_message_added_to_favorite,
                                    TransferResources.result_message_button_edit,
                                    async (sender, e) =>
                                    {
                                        var favoriteTransactionView = new TransactionFavoriteList();

                                        var item = favTransfer;

                                        // Loads the bank list so the favourite can show bank
                                        // names. If the request fails, an error dialog is shown
                                        // and the edit page does not open.
                                        var bachkList = await PrinoMex.Current.Connection.ListBank();

                                    
                                        if (bachkList.IsError())
                                        {
                                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, bachkList);
                                            return;
                                        }

                                        if (bachkList.Bank != null)
                                        {
                                            // Scans the list in order and copies the English and
                                            // Thai names from the first bank whose code matches.
                                            // With no match, the names stay as the server returned
                                            // them.
                                            foreach (var check in bachkList.Bank)
                                            {
                                                if (check.BankCode == item.BankCode)
                                                {
                                                    item.BankNameEN = check.BankNameEN;
                                                    item.BankNameTH = check.BankNameTH;
                                                    break;
                                                }
                                            }
                                        }


                                        // When the server returned no AccID, the favourite id
                                        // falls back to 0.
                                        if (item.AccID.HasValue)
                                        {
                                            favoriteTransactionView.FavoriteID = item.AccID.Value;
                                        }
                                        else
                                        {
                                            favoriteTransactionView.FavoriteID = 0;
                                        }

                                        favoriteTransactionView.FavoriteFlow = FavoriteFlow.Transfer;
                                        favoriteTransactionView.IsPromptPay = param.IsPrompPay;

                                        favoriteTransactionView.Item = item;

                                        if (favoriteTransactionView.IsPromptPay)
                                        {
                                            // The type passed to the default PromptPay image
                                            // depends only on length. For example, a 13-character
                                            // number gives 0 and a 10-character number gives 1.
                                            int typeId = 0;

                                            if (item.AccNo.GetValueOrDefault("").Length > 10)
                                            {
                                                typeId = 0;
                                            }
                                            else
                                            {
                                                typeId = 1;
                                            }

                                            favoriteTransactionView.ImageFavorite =
                                               FavoriteExtention.DefaultImage_FavoriteTransfer(true, typeId, item.AccNo, ModeTransferPromptpay.Favorite.GetHashCode(),
                                                   favoriteTransactionView.FavoriteID.ToString());
                                            
                                            // The first line uses the nickname, with the account
                                            // name and then the account number passed in as
                                            // fallbacks. The second line shows the raw number.
                                            favoriteTransactionView.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));
                                            favoriteTransactionView.FavoriteLine_2 =  item.AccNo;
                                        }
                                        else
                                        {
                                            favoriteTransactionView.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));

                                            // A 10-character account number is shown with dashes.
                                            // Inserting from the rightmost position first keeps
                                            // the earlier indices valid: 1234567890 becomes
                                            // 123456789-0, then 1234-56789-0, then 123-4-56789-0.
                                            // Any other length is shown as it is.
                                            if (item.AccNo.GetValueOrDefault("").Trim().Length == 10)
                                            {
                                                favoriteTransactionView.FavoriteLine_2 = item.AccNo.GetValueOrDefault("").Trim().Insert(9, "-").Insert(4, "-").Insert(3, "-");
                                            }
                                            else
                                            {
                                                favoriteTransactionView.FavoriteLine_2 = item.AccNo;
                                            }

                                            // Starts from the default transfer image. A stored
                                            // local file takes precedence over this default, and
                                            // the bank-code image is used only when no usable
                                            // local file exists.
                                            favoriteTransactionView.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer();

                                            if (!favoriteTransactionView.LocalFilePath.IsNullOrEmptyOrWhiteSpace()
                                                && DependencyService.Get<IFileService>().HasFile(favoriteTransactionView
                                                    .LocalFilePath))
                                            {
                                                favoriteTransactionView.ImageFavorite =
                                                    ImageSource.FromStream(() => new System.IO.MemoryStream(
                                                        DependencyService.Get<IFileService>().ReadFile(
                                                            favoriteTransactionView.LocalFilePath)));
                                            }
                                            else if (!item.BankCode.IsNullOrEmptyOrWhiteSpace())
                                            {
                                                favoriteTransactionView.ImageFavorite =
                                                FavoriteExtention.GetImageFromBankCode(item.BankCode);
                                            }
                                        }

                                        // The page receives the AccID directly, defaulting to 0
                                        // when there is none, which matches the FavoriteID chosen
                                        // above.
                                        var page = new FavoriteEditPage(FavoriteFlow.Transfer, favTransfer.AccID.GetValueOrDefault(), favoriteTransactionView);

                                        await Application.Current.MainPage.Navigation.PushModalAsync(page);
                                    }).AutoHide(5000);
                            }
                    }
                    else if (param.TransactionEntity.TransactionType == TransactionType.BillPayment
                             || param.TransactionEntity.TransactionType == TransactionType.BillPaymentQUAVARIA
                             || param.TransactionEntity.TransactionType == TransactionType.MobileTopup
                             || param.TransactionEntity.TransactionType == TransactionType.MobileTopupPackage
                             || param.TransactionEntity.TransactionType == TransactionType.TopupeWallet)
                    {
                        // The biller favourite uses the biller category from the navigation
                        // parameter, the biller code and the three references from the
                        // transaction, and the Thai account name. The third argument is passed as
                        // null.
                        var result = await PrinoMex.Current.Connection.AddFavoriteBiller(
                            param.Biller.BillerCateE, param.TransactionEntity.BillerCode, null,
                            param.TransactionEntity.Ref1, param.TransactionEntity.Ref2,
                            param.TransactionEntity.Ref3, param.TransactionEntity.ToAccNameTH);

                        if (result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current
                                .MainPage, result);
                        }
                        else
                        {
                            added = true;
                            FavoriteActionImage =
                                ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");

                            TopNotificationView.ShowTopNotification((ContentPage) Application.Current.MainPage
                                                                        .Navigation.NavigationStack
                                                                        .Last(), TransferResources.result_message_added_to_favorite,
                                TransferResources.result_message_button_edit,
                                async (sender, e) =>
                                {
                                    // The edit handler fetches the saved biller again using the id
                                    // from the add result, so the edit page shows server data
                                    // rather than the local transaction.
                                    var item = await PrinoMex.Current.Connection.GetFavoriteBiller(
                                        Convert.ToInt32(result.ResultID));

                                    if (item.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(Application.Current
                                            .MainPage, item);
                                    }
                                    else
                                    {
                                        // Relative logo paths are resolved against the
                                        // connection's server URL joined with its service path.
                                        string serverUrl = PrinoMex.Current.Connection.ServerUrl +
                                                           PrinoMex.Current.Connection.ServicePath;

                                        var favorite =
                                            new TransactionFavoriteList
                                            {
                                                FavoriteID = item.BillerId,
                                                FavoriteFlow = FavoriteFlow.Billpay,
                                                IsPromptPay = false,
                                                FavoriteLine_1 = item.GetCategoryName(
                                                    PrinoMex.Current.Language),
                                                FavoriteLine_2 =
                                                    item.GetBillerName(PrinoMex.Current
                                                        .Language),
                                                FavoriteLine_3 = item.Ref1,
                                                Item = item,
                                                ImageFavorite =
                                                    FavoriteExtention.DefaultImage_FavoriteBillPayment()
                                            };
                                        try
                                        {
                                            // A leading '~' is removed before joining. For
                                            // example, "~/logo/a.png" becomes server URL + service
                                            // path + "/logo/a.png". If building the Uri throws,
                                            // the catch puts the default bill-payment image back.
                                            if (!item.SYRORELLogoPath.IsNullOrEmptyOrWhiteSpace())
                                            {
                                                string syrorelLogo = serverUrl + (item.SYRORELLogoPath.StartsWith("~")
                                                                     ? item.SYRORELLogoPath.TrimStart('~')
                                                                     : item.SYRORELLogoPath);
                                                favorite.ImageFavorite = new UriImageSource
                                                {
                                                    Uri = new Uri(syrorelLogo),
                                                    CachingEnabled = true
                                                };
                                            }
                                        }
                                        catch
                                        {
                                            favorite.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                                        }

                                        // The page uses the same converted ResultID that was used
                                        // to fetch the biller.
                                        var page = new FavoriteEditPage(FavoriteFlow.Billpay,
                                            Convert.ToInt32(result.ResultID), favorite);

                                        await Application.Current.MainPage.Navigation
                                            .PushModalAsync(page);
                                    }
                                }).AutoHide(5000);
                        }
                    }

                    // Restores full opacity and allows another attempt; the catch below does the
                    // same when an exception escapes.
                    FavoriteActionOpacity = 1;
                    // Clearing adding on every completed path lets the user retry after an error.
                    // A success is still blocked later by added.
                    adding = false;
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failure inside the transaction-type checks or a
                // service call, ends here. It restores opacity and clears adding so the action
                // does not stay locked.
                _ = e;
                FavoriteActionOpacity = 1;
                adding = false;
            }
        }

        /// <summary>
        /// Runs a manual save that shows alerts. Exceptions are caught here because an async void
        /// method cannot pass them back to the command.
        /// </summary>
        public async void SaveActionExecute(View receiptView)
        {
            try
            {
                await SaveReceipt(receiptView, false, false);
            }
            catch (Exception e)
            {
                _ = e;
            }
        }

        /// <summary>
        /// Opens the messenger URI scheme on the main thread. Failures are swallowed, so the screen
        /// simply stays where it is.
        /// </summary>
        private void BackToMessengerExecute()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => { Device.OpenUri(new Uri("syrorel-app://")); });
            }
            catch (Exception e)
            {
                _ = e;
            }
        }

        /// <summary>
        /// Runs the base back navigation first and then calls the optional callback with this
        /// instance. If the base call throws, the callback is skipped.
        /// </summary>
        public override void PreviousExecute()
        {
            try
            {
                base.PreviousExecute();
                ViewModelCallback?.Invoke(this);
            }
            catch (Exception e)
            {
                _ = e;
            }
        }

        /// <summary>
        /// Captures receiptView into the photo album. quietMode suppresses the failure alerts.
        /// autoSave marks a save as not manual, so the save button stays available afterwards. The
        /// method returns saved, which reports whether any save has ever succeeded, not only this
        /// call: a call skipped by the guard or a failed call after an earlier success still
        /// returns true.
        /// </summary>
        public async Task<bool> SaveReceipt(View receiptView, bool quietMode, bool autoSave)
        {
            // Skipped while another save is running or after a manual save. An automatic save does
            // not set manualSaved, so the user can still save manually after it.
            if (!saving && !manualSaved)
            {
                saving = true;
                SaveActionOpacity = 0.6;

                try
                {
                    // A null path means the capture service could not save. It is handled the same
                    // way as an exception, except that saving state is left as it was.
                    var path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(receiptView, "Dalviro");
                    if (path == null)
                    {
                        if (!quietMode)
                        {
                            await Application.Current.MainPage.DisplayAlert(null,
                                TransferResources.receipt_message_cannot_save_receipt,
                                StringResources.button_ok);
                        }
                    }
                    else
                    {
                        // The path is stored before any UI update so that sharing works as soon as
                        // saved is true.
                        savedPath = path;
                        saved = true;
                        // Only a manual save changes the button image and text, and only a manual
                        // save blocks later saves through manualSaved.
                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionText = TransferResources.result_action_saved;
                        }

                        // Forces bindings to re-read the command. The getter builds a new one
                        // whose CanExecute now sees saved as true.
                        RaisePropertyChanged(() => BackToMessengerCommand);

                        TopNotificationView.ShowTopNotification((ContentPage)Application.Current.MainPage.Navigation.NavigationStack
                            .Last(), TransferResources.result_message_saved_receipt).AutoHide(5000);
                    }
                }
                catch (Exception e)
                {
                    _ = e;
                    // An exception and a null path show the same message. quietMode hides it in
                    // both cases.
                    if (!quietMode)
                    {
                        await Application.Current.MainPage.DisplayAlert(null,
                            TransferResources.receipt_message_cannot_save_receipt,
                            StringResources.button_ok);
                    }
                }

                // Runs after both success and failure, so the button is always re-enabled visually
                // and saving is cleared for the next attempt.
                SaveActionOpacity = 1;
                saving = false;
            }

            return saved;
        }
    }
}
