/*
 * Backs a transfer or payment result screen. InitializeAsync takes a TransferResultParam from
 * navigation and copies its header text, amount, fee, account names, masked account numbers,
 * images, result rows and transaction date into bindable properties. Three action commands then
 * drive the receipt area: save captures the receipt view to the photo album through
 * ICaptureService, share sends that saved file, and favourite adds the payee to transfer or biller
 * favourites on the server. Save and share share savedPath and saved, so SaveReceipt must store a
 * path before a share can run. The flags saving, manualSaved, adding and added guard against
 * repeated taps while a request runs or after it has succeeded.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Util;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Favorite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    /// <summary>
    /// Every property with a backing field raises change notification in its setter. Amount, Param,
    /// AmountTitle, Fee, FeetextColor and DoneButtonTitle are plain auto-properties, and HasAmount
    /// is computed, so later changes to them are not announced to bindings.
    /// </summary>
    public class CommonNewTransferResultViewModel : ViewModelBase
    {
        /// <summary>
        /// The save and share actions start visible and favourite starts hidden. No method in this
        /// class changes these three flags.
        /// </summary>
        private bool _isShowSaveAction = true;
        private bool _isShowFavoriteAction;
        private bool _isShowShareAction = true;
        private ImageSource _headerBackground = "";
        private ImageSource _serverBackgroundImage = "";
        /// <summary>
        /// This default success title stays only until InitializeAsync runs with a
        /// TransferResultParam, which overwrites it.
        /// </summary>
        private string _headerTitle = TransferResources.result_transfer_successful;
        private string _transactionDate;
        /// <summary>
        /// Both lists are rebuilt from Param.DataSource in InitializeAsync. The second holds the
        /// masked version of the same rows.
        /// </summary>
        private List<ResultRowItem> _resultRowItems;
        private List<ResultRowItem> _resultMaskRowItems;
        private bool _fromToVisible;
        private string _fromAccName;
        private string _fromAccNo;
        private ImageSource _fromAccImage;
        private string _toAccName;
        private string _toAccNo;
        private ImageSource _toAccImage;
        /// <summary>
        /// saving is true only while a capture is in progress. manualSaved becomes true after the
        /// first user-started save succeeds and then stops SaveReceipt from capturing again. saved
        /// and savedPath are set by any successful save, automatic or manual.
        /// </summary>
        private bool saving = false;
        public bool saved = false;
        private bool manualSaved = false;
        private string savedPath;
        /// <summary>
        /// adding is true while a favourite request runs. added becomes true once the server
        /// accepts the favourite, and from then on every favourite tap returns at once.
        /// </summary>
        private bool adding = false;
        private bool added = false;
        private string _fromAccTitle = TransferResources.result_label_from;
        private string _toAccTitle = TransferResources.result_label_to;
        private string _saveActionText = TransferResources.result_action_save_receipt;
        /// <summary>
        /// Both action buttons start at 0.6, the same opacity used while a request runs. They reach
        /// 1 only after SaveReceipt or FavoriteActionExecute completes a pass.
        /// </summary>
        private double _saveActionOpacity = 0.6;
        /// <summary>
        /// Each of the three default icons is swapped for its "_edited" resource after a successful
        /// save, favourite add or share.
        /// </summary>
        private ImageSource _saveActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save.png");
        private double _favoriteActionOpacity = 0.6;
        private ImageSource _favoriteActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite.png");
        private ImageSource _shareActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share.png");
        private ICommand _saveActionCommand;        
        private ICommand _favoriteActionCommand;
        private ICommand _shareActionCommand;
        private string _billerNameTagEN;

        #region Properties

        public bool IsShowSaveAction
        {
            get { return _isShowSaveAction; }
            set { _isShowSaveAction = value; RaisePropertyChanged(() => IsShowSaveAction); }
        }

        public bool IsShowFavoriteAction
        {
            get { return _isShowFavoriteAction; }
            set { _isShowFavoriteAction = value; RaisePropertyChanged(() => IsShowFavoriteAction); }
        }

        public bool IsShowShareAction
        {
            get { return _isShowShareAction; }
            set { _isShowShareAction = value; RaisePropertyChanged(() => IsShowShareAction); }
        }

        public ImageSource HeaderBackground
        {
            get
            {
                return _headerBackground;
            }
            set
            {
                _headerBackground = value;
                RaisePropertyChanged(() => HeaderBackground);
            }
        }

        public ImageSource ServerBackgroundImage
        {
            get
            {
                return _serverBackgroundImage;
            }
            set
            {
                _serverBackgroundImage = value;
                RaisePropertyChanged(() => ServerBackgroundImage);
            }
        }

        public string HeaderTitle
        {
            get
            {
                return _headerTitle;
            }
            set
            {
                _headerTitle = value;
                RaisePropertyChanged(() => HeaderTitle);
            }
        }

        public string TransactionDate
        {
            get
            {
                return _transactionDate;
            }
            set
            {
                _transactionDate = value;
                RaisePropertyChanged(() => TransactionDate);
            }
        }

        public List<ResultRowItem> ResultRowItems
        {
            get
            {
                return _resultRowItems;
            }
            set
            {
                _resultRowItems = value;
                RaisePropertyChanged(() => ResultRowItems);
            }
        }

        public List<ResultRowItem> ResultMaskRowItems
        {
            get
            {
                return _resultMaskRowItems;
            }
            set
            {
                _resultMaskRowItems = value;
                RaisePropertyChanged(() => ResultMaskRowItems);
            }
        }

        /// <summary>
        /// The result is false before InitializeAsync has set Param, or when TransactionEntity is
        /// null. Because the value is computed, setting Param does not notify bindings of a change
        /// here.
        /// </summary>
        public bool HasAmount
        {
            get
            {
                if (Param != null && Param.TransactionEntity != null)
                    return Param.TransactionEntity.Amount.HasValue;
                return false;
            }
        }

        /// <summary>
        /// Amount is copied from Param.DataSource.Amount, while HasAmount checks
        /// Param.TransactionEntity.Amount, so the two values come from different objects.
        /// </summary>
        public string Amount { get; set; }

        /// <summary>
        /// InitializeAsync sets this from the navigation data. GetFromToAccName dereferences it
        /// without a check and is called only after the assignment.
        /// </summary>
        public TransferResultParam Param { get; set; }

        public string AmountTitle { get; private set; }

        public string Fee { get; private set; }

        /// <summary>
        /// Black stays in place only when no TransferResultParam arrives. Otherwise the colour
        /// comes from Param.DataSource.FeetextColor.
        /// </summary>
        public Color FeetextColor { get; private set; } = Color.Black;

        public string FromAccTitle
        {
            get
            {
                return _fromAccTitle;
            }
            set
            {
                _fromAccTitle = value;
                RaisePropertyChanged(() => FromAccTitle);
            }
        }

        public bool FromToVisible
        {
            get
            {
                return _fromToVisible;
            }
            set
            {
                _fromToVisible = value;
                RaisePropertyChanged(() => FromToVisible);
            }
        }

        public string FromAccName
        {
            get
            {
                return _fromAccName;
            }
            set
            {
                _fromAccName = value;
                RaisePropertyChanged(() => FromAccName);
            }
        }

        public string FromAccNo
        {
            get
            {
                return _fromAccNo;
            }
            set
            {
                _fromAccNo = value;
                RaisePropertyChanged(() => FromAccNo);
            }
        }

        public ImageSource FromAccImage
        {
            get
            {
                return _fromAccImage;
            }
            set
            {
                _fromAccImage = value;
                RaisePropertyChanged(() => FromAccImage);
            }
        }

        public string ToAccName
        {
            get
            {
                return _toAccName;
            }
            set
            {
                _toAccName = value;
                RaisePropertyChanged(() => ToAccName);
            }
        }

        public string ToAccNo
        {
            get
            {
                return _toAccNo;
            }
            set
            {
                _toAccNo = value;
                RaisePropertyChanged(() => ToAccNo);
            }
        }

        public ImageSource ToAccImage
        {
            get
            {
                return _toAccImage;
            }
            set
            {
                _toAccImage = value;
                RaisePropertyChanged(() => ToAccImage);
            }
        }

        public string ToAccTitle
        {
            get
            {
                return _toAccTitle;
            }
            set
            {
                _toAccTitle = value;
                RaisePropertyChanged(() => ToAccTitle);
            }
        }

        public string SaveActionText
        {
            get
            {
                return _saveActionText;
            }
            set
            {
                _saveActionText = value;
                RaisePropertyChanged(() => SaveActionText);
            }
        }

        public double SaveActionOpacity
        {
            get
            {
                return _saveActionOpacity;
            }
            set
            {
                _saveActionOpacity = value;
                RaisePropertyChanged(() => SaveActionOpacity);
            }
        }

        public ImageSource SaveActionImage
        {
            get
            {
                return _saveActionImage;
            }
            set
            {
                _saveActionImage = value;
                RaisePropertyChanged(() => SaveActionImage);
            }
        }

        public double FavoriteActionOpacity
        {
            get
            {
                return _favoriteActionOpacity;
            }
            set
            {
                _favoriteActionOpacity = value;
                RaisePropertyChanged(() => FavoriteActionOpacity);
            }
        }

        public ImageSource FavoriteActionImage
        {
            get
            {
                return _favoriteActionImage;
            }
            set
            {
                _favoriteActionImage = value;
                RaisePropertyChanged(() => FavoriteActionImage);
            }
        }

        public ImageSource ShareActionImage
        {
            get
            {
                return _shareActionImage;
            }
            set
            {
                _shareActionImage = value;
                RaisePropertyChanged(() => ShareActionImage);
            }
        }

        public ICommand SaveActionCommand
        {
            get
            {
                // A new Command is created on every read of this property, so each binding gets
                // its own instance.
                _saveActionCommand = new Command<Xamarin.Forms.View>(SaveActionExecute);
                return _saveActionCommand;
            }
        }

        /// <summary>
        /// Unlike save and share, this command takes no parameter, because adding a favourite needs
        /// only the transaction data.
        /// </summary>
        public ICommand FavoriteActionCommand
        {
            get
            {
                _favoriteActionCommand = new Command(FavoriteActionExecute);
                return _favoriteActionCommand;
            }
        }

        /// <summary>
        /// The command parameter is the receipt view. It is passed on to ICaptureService.Share
        /// together with the path of the saved file.
        /// </summary>
        public ICommand ShareActionCommand
        {
            get
            {
                _shareActionCommand = new Command<Xamarin.Forms.View>(ShareActionExecute);
                return _shareActionCommand;
            }
        }

        public string BillerNameTagEN
        {
            get
            {
                return _billerNameTagEN;
            }
            set
            {
                _billerNameTagEN = value;
                RaisePropertyChanged(() => BillerNameTagEN);
            }
        }

        /// <summary>
        /// ข้อความของ DoneButton ที่จะแสดง
        /// </summary>
        public string DoneButtonTitle { get; set; } = TransferResources.result_button_done;
        #endregion

        /// <summary>
        /// The base constructor receives null. All screen data arrives later through
        /// InitializeAsync.
        /// </summary>
        public CommonNewTransferResultViewModel() : base(null)
        {
        }

        /// <summary>
        /// The header images are set whatever the navigation data is. The rest runs only for a
        /// TransferResultParam, and any other value leaves every default in place. Order matters
        /// here: Param is assigned first because GetFromToAccName and the account lookups read it.
        /// </summary>
        public override System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            // This writes the backing fields by ref, so no change notification is raised for the
            // header images.
            CoverImageUtils.SetCoverImage(ref _headerBackground, ref _serverBackgroundImage);

            if (navigationData is TransferResultParam)
            {
                Param = navigationData as TransferResultParam;
                // HeaderText is taken as is, so a null there replaces the default success title.
                // The from/to titles below fall back to their defaults instead.
                HeaderTitle = Param.HeaderText;
                AmountTitle = Param.AmountTitle;
                // Amount, Fee and FeetextColor are auto-properties, so these assignments raise no
                // change notification. This code assigns them only during initialization.
                Amount = Param.DataSource.Amount;
                Fee = Param.DataSource.Fee;
                FeetextColor = Param.DataSource.FeetextColor;
                // Spaces and underscores are removed because this value is appended to analytics
                // event names.
                BillerNameTagEN = Param.DataSource.BillerNameTagEN.Replace(" ", "").Replace("_", "");
                // A null title from the parameter keeps the default label.
                FromAccTitle = Param.FromAccTitle ?? FromAccTitle;
                ToAccTitle = Param.ToAccTitle ?? ToAccTitle;
                // Item1 holds the source account name and Item2 the destination name, both in the
                // current language.
                var fromToAccName = GetFromToAccName();
                FromAccName = fromToAccName.Item1;
                ToAccName = fromToAccName.Item2;
                // The raw account number and the transaction type go to
                // GetTypeMaskAccountNoHyphen, and GetDisplayAccountNo formats its output. The
                // destination number goes through the same two steps.
                FromAccNo = AccountUtils.GetDisplayAccountNo(AccountUtils.GetTypeMaskAccountNoHyphen(Param.TransactionEntity.FrAccNo,Param.TransactionEntity.TransactionType));
                FromAccImage = AccountUtils.GetCircleAccountImage(Param.DataSource.FromAccount);
                ToAccNo = AccountUtils.GetDisplayAccountNo(AccountUtils.GetTypeMaskAccountNoHyphen(Param.TransactionEntity.ToAccNo, Param.TransactionEntity.TransactionType));
                // Only a null ImagePath selects the default biller image. An empty path is still
                // passed to GetImageResourceFromUrl.
                ToAccImage = Param.DataSource.ToAccount.ImagePath != null ? ImageUtils.GetImageResourceFromUrl(Param.DataSource.ToAccount.ImagePath) : ImageSource.FromResource("BrasaRex.Images.Transfer.result_biller_default.png");
                // The from/to block is shown when at least one of the two names is non-empty.
                FromToVisible = !String.IsNullOrEmpty(FromAccName) || !String.IsNullOrEmpty(ToAccName);
                // Two lists are built: one with plain values and one with masked values
                // (GetResultRowItems(true)).
                ResultRowItems = new List<ResultRowItem>(Param.DataSource.GetResultRowItems(false));
                ResultMaskRowItems = new List<ResultRowItem>(Param.DataSource.GetResultRowItems(true));
                // TranDateTime must have a value here; .Value on a null nullable throws.
                TransactionDate = Param.DataSource.TransactionEntity.TranDateTime.Value.ToDateTimeStringFormat(isShowSecond: true);
                // Param.DoneButtonTitle replaces the default text without a null fallback, unlike
                // the from/to titles.
                DoneButtonTitle = Param.DoneButtonTitle;
            };
            // The base initialization runs for every kind of navigationData, after the fields
            // above have been set.
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Either name may be null or empty. InitializeAsync hides the from/to block only when both
        /// are.
        /// </summary>
        private Tuple<string, string> GetFromToAccName()
        {
            string FromAccNameResult;
            string ToAccNameResult;

            // Only "th" selects the Thai names; any other language uses the English ones.
            if (PrinoMex.Current.Language == "th")
            {
                FromAccNameResult = Param.TransactionEntity.FrAccNameTH;
                ToAccNameResult = Param.TransactionEntity.ToAccNameTH;
            }
            else
            {
                FromAccNameResult = Param.TransactionEntity.FrAccNameEN;
                ToAccNameResult = Param.TransactionEntity.ToAccNameEN;
            }
            return new Tuple<string,string>(FromAccNameResult, ToAccNameResult);
        }

        /// <summary>
        /// Done hands control to the parameter's DoneExecute. Any exception, including one from a
        /// null Param, is caught and ignored, so the page stays as it is.
        /// </summary>
        public override void NextExecute()
        {
            try
            {
                Param.DoneExecute();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns true once any save, manual or automatic, has succeeded.
        /// </summary>
        private bool CanBackToMessengerExecute()
        {
            return saved;
        }

        /// <summary>
        /// The receipt view comes in as ShareActionCommand's parameter.
        /// </summary>
        public void ShareActionExecute(Xamarin.Forms.View receiptView)
        {
            try
            {
                // Sharing reuses the file written by SaveReceipt, so the receipt has to be saved
                // (manually or automatically) before it can be shared.
                if (string.IsNullOrEmpty(this.savedPath))
                {
                    // The alert's task is not awaited, so the method returns as soon as the alert
                    // has started.
                    Application.Current.MainPage.DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
                    return;
                }


                // The event names carry BillerNameTagEN with spaces and underscores removed. For
                // example, "Foo Bar_X" gives "MarketPlacePaymentShareReceiptFooBarX".
                PrinoMex.Current.PostEvent($"MarketPlace{BillerNameTagEN}", $"MarketPlacePaymentShareReceipt{BillerNameTagEN}", "Y");

                // The capture service is looked up through DependencyService on each share, so the
                // platform implementation performs the actual sharing.
                var captureService = DependencyService.Get<ICaptureService>();
                captureService.Share(receiptView, this.savedPath);
                // The icon switches to its edited image only after Share returns without throwing.
                // An exception leaves the icon unchanged and shows no message.
                ShareActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
            }
            catch (Exception ex)
            {

            }
        }
    
        /// <summary>
        /// Adds the transaction's payee to favourites. It reads this.Parameters from the base
        /// class, not the Param property set in InitializeAsync. As an async void method, it
        /// handles exceptions raised after an await only through its own outer catch.
        /// </summary>
        public async void FavoriteActionExecute()
        {
            try
            {
                // Parameters is checked twice: first for null, then as a TransferResultParam. Any
                // other value makes the tap do nothing, with no change to opacity or flags.
                if (this.Parameters != null)
                {
                    var param = this.Parameters as TransferResultParam;
                    if (param != null)
                    {
                        // adding blocks repeat taps while a request runs. added is set only on
                        // success, so after an error reply the user can tap again to retry.
                        if (adding || added)
                            return;
                        // The flag is set before the first await, so a second tap during the
                        // server call sees it and returns.
                        adding = true;

                        // The button is dimmed while the request runs and restored to full opacity
                        // at the end, including when the transaction type matches neither branch.
                        FavoriteActionOpacity = 0.6;
                        // Third-party transfers, other-loan payments and PromptPay go to transfer
                        // favourites. Bill payments and top-ups go to biller favourites. Other
                        // types add nothing.
                        if (param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.TransferFenlarex3rd ||
                            param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.TransferORFT3rd ||
                            param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.LoanOther ||
                            AccountUtils.CheckIsPromptpay(param.TransactionEntity.TransactionType))
                        {
                            var favTransfer = new FavoriteTransferEntity();
                            if (AccountUtils.CheckIsPromptpay(param.TransactionEntity.TransactionType))
                            {
                                // PromptPay favourites take the contact name when present,
                                // otherwise the Thai account name.
                                string accName = param.TransactionEntity.NameContact.IsNullOrEmpty() ? param.TransactionEntity.ToAccNameTH : param.TransactionEntity.NameContact;

                                // The PromptPay call passes param.IsPrompPay as its last argument,
                                // while the other branch below passes false. Both pass null for
                                // the two middle arguments.
                                favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(param.TransactionEntity.ToBankCode, param.TransactionEntity.ToAccNo, accName, null, null, param.IsPrompPay);
                                if(favTransfer != null)
                                {
                                    // When the new favourite has an AccID and the PromptPay image
                                    // file exists locally, the image is copied to the path keyed
                                    // by that AccID, so the favourite shows the same picture.
                                    if (favTransfer.AccID.HasValue && param.TransactionEntity.PathimgProptPay.GetValueOrDefault("").IsNullOrEmpty() == false && DependencyService.Get<IFileService>().HasFile(param.TransactionEntity.PathimgProptPay.GetValueOrDefault("")))
                                    {
                                        // The image is read from PathimgProptPay and written as
                                        // the same bytes under the file name built from the new
                                        // AccID.
                                        var _targetPath_MyShop = AccountUtils.GetImageNameFavoriteTransfer(favTransfer.AccID.ToString());
                                        var result_MyShop = DependencyService.Get<IFileService>().ReadFile(param.TransactionEntity.PathimgProptPay);
                                        DependencyService.Get<IFileService>().WriteFile(_targetPath_MyShop, result_MyShop);
                                    }
                                }                                
                            }
                            else
                            {
                                // Non-PromptPay transfers prefer the English account name and fall
                                // back to the Thai one.
                                string accName = param.TransactionEntity.ToAccNameEN.IsNullOrEmpty() ? param.TransactionEntity.ToAccNameTH : param.TransactionEntity.ToAccNameEN;

                                favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(param.TransactionEntity.ToBankCode, param.TransactionEntity.ToAccNo, accName, null, null, false);
                            }

                            if (favTransfer.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, favTransfer);
                            }
                            else
                            {
                                // On success, added is set so later taps return at once. The icon
                                // is swapped and a top notification appears whose Edit button
                                // opens the favourite editor.
                                added = true;
                                FavoriteActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");
                                // The notification hides after 5000 ms. Its Edit action builds the
                                // favourite item and opens the edit page modally.
                                TopNotificationView.ShowTopNotification(Application.Current.MainPage.Navigation.NavigationStack.Last() as Xamarin.Forms.ContentPage, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
                                {
                                    // The Edit callback runs only when the notification's button
                                    // is tapped, long after the flags below have been reset. It
                                    // builds the list item from the favourite returned by the add
                                    // call.
                                    var transactionFavList = new TransactionFavoriteList();
                                    var item = favTransfer;

                                    // Fill bank names
                                    var bank = await PrinoMex.Current.Connection.ListBank();
                                    // A failed bank list shows the error and returns, so no edit
                                    // page opens.
                                    if (bank.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, bank);
                                        return;
                                    }

                                    if (bank.Bank != null)
                                    {
                                        foreach (var bankEntity in bank.Bank)
                                        {
                                            // The first bank with a matching BankCode supplies
                                            // both names. With no match, the names stay as the add
                                            // call returned them.
                                            if (bankEntity.BankCode == item.BankCode)
                                            {
                                                item.BankNameEN = bankEntity.BankNameEN;
                                                item.BankNameTH = bankEntity.BankNameTH;
                                                break;
                                            }
                                        }
                                    }

                                    // With no AccID the list item gets 0 as FavoriteID.
                                    if (item.AccID.HasValue) { transactionFavList.FavoriteID = item.AccID.Value; }
                                    else { transactionFavList.FavoriteID = 0; }

                                    // The flow is always Transfer in this branch. IsPromptPay
                                    // comes from the parameter and picks which formatting follows.
                                    transactionFavList.FavoriteFlow = BrasaRex.Views.Common.FavoriteFlow.Transfer;
                                    transactionFavList.IsPromptPay = param.IsPrompPay;
                                    transactionFavList.Item = item;

                                    if (transactionFavList.IsPromptPay)
                                    {
                                        int mode = 0;
                                        // Numbers longer than 10 characters use mode 0, all others
                                        // mode 1. A null AccNo counts as length 0 and so gets mode
                                        // 1.
                                        if(item.AccNo.GetValueOrDefault("").Length > 10)
                                        {
                                            mode = 0;
                                        }
                                        else
                                        {
                                            mode = 1;
                                        }

                                        transactionFavList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(true, mode, item.AccNo, ModeTransferPromptpay.Favorite.GetHashCode(), transactionFavList.FavoriteID.ToString());
                                        // Line 1 shows the nickname, else the account name, else
                                        // the number.
                                        transactionFavList.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));
                                        // For PromptPay the second line shows AccNo unformatted,
                                        // without the 10-digit hyphenation used below.
                                        transactionFavList.FavoriteLine_2 = item.AccNo;
                                    }
                                    else
                                    {
                                        transactionFavList.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));
                                        // Only a 10-character number (after trimming) is
                                        // hyphenated; others are shown as stored.
                                        if (item.AccNo.GetValueOrDefault("").Trim().Length == 10)
                                        {
                                            // Hyphens are inserted from the right so earlier
                                            // indexes stay valid. For example, "1234567890"
                                            // becomes "123456789-0", then "1234-56789-0", then
                                            // "123-4-56789-0".
                                            transactionFavList.FavoriteLine_2 = item.AccNo.GetValueOrDefault("").Trim().Insert(9, "-").Insert(4, "-").Insert(3, "-");
                                        }
                                        else
                                        {
                                            transactionFavList.FavoriteLine_2 = item.AccNo;
                                        }

                                        transactionFavList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(false, 0, null, 0, null);
                                        // The default image is replaced first by a local file if
                                        // one exists, otherwise by the bank's logo from its code.
                                        if (!transactionFavList.LocalFilePath.IsNullOrEmptyOrWhiteSpace() && DependencyService.Get<IFileService>().HasFile(transactionFavList.LocalFilePath))
                                        {
                                            // The stream factory reads the file again each time
                                            // the image source asks for a stream.
                                            transactionFavList.ImageFavorite = ImageSource.FromStream(() => new System.IO.MemoryStream(DependencyService.Get<IFileService>().ReadFile(transactionFavList.LocalFilePath)));
                                        }
                                        else if (!item.BankCode.IsNullOrEmptyOrWhiteSpace())
                                        {
                                            transactionFavList.ImageFavorite = FavoriteExtention.GetImageFromBankCode(item.BankCode);
                                        }
                                    }

                                    // The edit page receives the favourite ID, which is 0 when
                                    // AccID was missing, and the prepared list item. It is pushed
                                    // modally on the main page's navigation.
                                    var page = new FavoriteEditPage(FavoriteFlow.Transfer, transactionFavList.FavoriteID, transactionFavList);
                                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                                }).AutoHide(5000);
                            }
                        }
                        else if (param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.BillPayment ||
                                param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.BillPaymentQUAVARIA ||
                                param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.MobileTopup ||
                                param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.MobileTopupPackage ||
                                param.TransactionEntity.TransactionType == BrasaRex.DTO.TransactionType.TopupeWallet)
                        {
                            // The category comes from param.Biller, so a null Biller throws here
                            // and the outer catch resets the button. The Thai destination name is
                            // sent whatever the current language is.
                            var result = await PrinoMex.Current.Connection.AddFavoriteBiller(param.Biller.BillerCateE, param.TransactionEntity.BillerCode, null, param.TransactionEntity.Ref1, param.TransactionEntity.Ref2, param.TransactionEntity.Ref3, param.TransactionEntity.ToAccNameTH);
                            if (result.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result);
                            }
                            else
                            {
                                // Success handling matches the transfer branch: added is set, the
                                // icon is swapped, and a notification offers the Edit action.
                                added = true;
                                FavoriteActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");
                                TopNotificationView.ShowTopNotification(Application.Current.MainPage.Navigation.NavigationStack.Last() as Xamarin.Forms.ContentPage, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
                                {
                                    // The biller favourite is fetched again by the ResultID from
                                    // the add call, converted to int.
                                    var item = await PrinoMex.Current.Connection.GetFavoriteBiller(Convert.ToInt32(result.ResultID));
                                    // If the favourite cannot be read back, the error is shown and
                                    // no edit page opens.
                                    if (item.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, item);
                                        return;
                                    }

                                    // The server URL and service path are joined as plain strings
                                    // to form the base for the logo path below.
                                    var ServerPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;

                                    var transactionFavList = new TransactionFavoriteList();

                                    // The list item takes BillerId from the fetched favourite,
                                    // while the edit page below is given the add call's ResultID.
                                    transactionFavList.FavoriteID = item.BillerId;
                                    transactionFavList.FavoriteFlow = BrasaRex.Views.Common.FavoriteFlow.Billpay;
                                    transactionFavList.IsPromptPay = false;

                                    // The three lines show the category name and biller name in
                                    // the current language, then Ref1.
                                    transactionFavList.FavoriteLine_1 = item.GetCategoryName(PrinoMex.Current.Language);
                                    transactionFavList.FavoriteLine_2 = item.GetBillerName(PrinoMex.Current.Language);
                                    transactionFavList.FavoriteLine_3 = item.Ref1;
                                    transactionFavList.Item = item;
                                    transactionFavList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();

                                    // new Uri throws on a malformed path. The catch then restores
                                    // the default bill-payment image, so the edit page still
                                    // opens.
                                    try
                                    {
                                        if (!item.SYRORELLogoPath.IsNullOrEmptyOrWhiteSpace())
                                        {
                                            // A leading "~" is stripped before joining with the
                                            // server URL and service path. For example,
                                            // "~/logo/a.png" gives ServerPath + "/logo/a.png".
                                            var imgPath = ServerPath + (item.SYRORELLogoPath.StartsWith("~") ? item.SYRORELLogoPath.TrimStart('~') : item.SYRORELLogoPath);
                                            // Caching is turned on so the logo is not downloaded
                                            // again each time the image is shown.
                                            transactionFavList.ImageFavorite = new UriImageSource() { Uri = new Uri(imgPath), CachingEnabled = true };
                                        }
                                    }
                                    catch
                                    {
                                        transactionFavList.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                                    }

                                    var page = new FavoriteEditPage(FavoriteFlow.Billpay, Convert.ToInt32(result.ResultID), transactionFavList);
                                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                                }).AutoHide(5000);
                            }
                        }
                        // These resets run after either branch returns from its await, whether the
                        // add succeeded or failed. The Edit callback does not touch them.
                        FavoriteActionOpacity = 1;
                        adding = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the outer block lands here, including a null TransactionEntity
                // or Biller. The handler resets opacity and adding so the button can be tapped
                // again, and leaves added as it was.
                FavoriteActionOpacity = 1;
                adding = false;
            }
        }

        /// <summary>
        /// A user tap is a save that is neither quiet nor automatic, so failures show an alert and
        /// success marks the button as saved. The returned flag is ignored.
        /// </summary>
        public async void SaveActionExecute(Xamarin.Forms.View receiptView)
        {
            try
            {
                await this.SaveReceipt(receiptView, false, false);
            }
            catch (Exception ex)
            { 
            
            }
        }

        /// <summary>
        /// Back navigation. Exceptions from the base call or the callback are caught and ignored.
        /// </summary>
        public override void PreviousExecute()
        {
            try
            {
                base.PreviousExecute();
                // The callback runs after base navigation, with this view model as its argument.
                this.ViewModelCallback?.Invoke(this);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The save command goes through here, as can any other caller. The guard lets only one
        /// capture run at a time, and once a manual save has succeeded every later call skips the
        /// capture. For example, an auto save followed by a manual tap captures twice. The first
        /// call sets only saved and savedPath. The second also sets manualSaved, the saved icon and
        /// text, and posts the event. Later calls do nothing and return true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SaveReceipt(Xamarin.Forms.View receiptView, bool quietMode, bool autoSave)
        {
            // Disable save button interaction while saving.

            if (!saving && !manualSaved)
            {
                // saving is set before the first await, so a second call made during the capture
                // sees it and skips straight to the return.
                saving = true;
                SaveActionOpacity = 0.6;

                try
                {
                    // This local shadows the field of the same name. The field is only set below,
                    // after a non-null path comes back, so a failed capture never clears an
                    // earlier saved path.
                    var savedPath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(receiptView, "Dalviro");
                    // A null path means the capture service could not save. quietMode only hides
                    // the alert; the button is re-enabled either way.
                    if (savedPath == null)
                    {
                        if (!quietMode)
                            await Application.Current.MainPage.DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                    else
                    {
                        this.savedPath = savedPath;
                        this.saved = true;
                        // Only a save the user starts changes the icon and text, sets manualSaved
                        // and posts the analytics event. Auto saves still set saved and savedPath,
                        // so sharing works after them.
                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionText = TransferResources.result_action_saved;
                            BrasaRex.SAL.PrinoMex.Current.PostEvent($"MarketPlace{BillerNameTagEN}", $"MarketPlacePaymentSaveReceipt{BillerNameTagEN}", "Y");
                        }

                        // The saved notification appears for both automatic and manual saves, even
                        // though only a manual save changes the button.
                        TopNotificationView.ShowTopNotification(Application.Current.MainPage.Navigation.NavigationStack.Last() as Xamarin.Forms.ContentPage, TransferResources.result_message_saved_receipt).AutoHide(5000);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the capture is treated like a null path: an alert unless
                    // quiet, then the button is re-enabled below.
                    if (!quietMode)
                        await Application.Current.MainPage.DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                }

                // This is reached after a success, a null path or a caught exception, so in each
                // of these cases the button becomes usable again.
                SaveActionOpacity = 1;
                saving = false;
            }
            // This returns the saved flag, not the result of this call. If an earlier save
            // succeeded, it returns true even when this call skipped the capture or failed.
            return saved;
        }
    }
}
