/*
 * Lets the user edit a saved favorite, which is either a transfer favorite or a bill-payment or
 * e-wallet top-up favorite, and binds the page to itself so the XAML reads the properties below.
 * The constructor calls BeforeInitialForms to choose the mode flags and typed entity, then
 * InitializeComponent, then AfterInitialForms to subscribe to the MessagingCenter photo and crop
 * messages. The first OnAppearing fills the fields: transfer values come from the passed list
 * item, while biller values come from two server lookups. Text handlers trim nicknames and
 * recompute the Next button through UpdateNextButton. Save runs NextStateFlow off the UI thread,
 * which validates, sends the update, stores a transfer image, broadcasts "edit-favorite-success"
 * and pops the page after removing the subscriptions.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using System.Text.RegularExpressions;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using System.Threading.Tasks;

namespace BrasaRex.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteEditPage : ContentPage
    {
        #region Const Value

        /// <summary>
        /// These styles are looked up in the application resources when the page object is
        /// constructed, so the keys must already exist in Application.Current.Resources at that
        /// moment.
        /// </summary>
        private Style Style1 = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style Style2 = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        private Style Style3 = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];

        #endregion

        #region Field

        /// <summary>
        /// currentMode picks the branch in BeforeInitialForms, OnAppearing and NextStateFlow.
        /// Billpay and TopupEWallet share one branch, and every other value, through the default
        /// label, takes the transfer branch.
        /// </summary>
        private BrasaRex.Views.Common.FavoriteFlow currentMode;
        /// <summary>
        /// currentFav is the list item passed in. It supplies the transfer display lines,
        /// LocalFilePath for the stored image and FavoriteID for the biller update.
        /// </summary>
        private TransactionFavoriteList currentFav;
        /// <summary>
        /// currentFavBill is set only in the bill modes and only when the item is a
        /// CustFavBillerEntity. While it is null, OnAppearing skips the biller lookup and the
        /// reference fields stay hidden.
        /// </summary>
        private CustFavBillerEntity currentFavBill;
        /// <summary>
        /// currentFavTran is set only in the transfer branch when the item is a
        /// FavoriteTransferEntity. NextStateFlow reads its bank code, account and notification
        /// fields to build the update.
        /// </summary>
        private FavoriteTransferEntity currentFavTran;

        /// <summary>
        /// favoriteID comes from the constructor and is used only to fetch the biller favorite in
        /// OnAppearing.
        /// </summary>
        private int favoriteID;
        private Attachment attachProfile;
        /// <summary>
        /// _flagImageProfile stays 0 when the image is untouched. It becomes 1 after a crop result
        /// arrives and 2 after the user restores the default image. The transfer save reads it to
        /// write or delete the local image file.
        /// </summary>
        private int _flagImageProfile;
        /// <summary>
        /// The file service is resolved once, when the page is built. The crop handler uses it when
        /// a cropped attachment carries a file path instead of in-memory bytes.
        /// </summary>
        private IFileService _fileInfo = DependencyService.Get<IFileService>();

        #endregion

        #region Property

        private String _pageHeader = "";
        /// <summary>
        /// Each property in this region stores the value and then raises PropertyChanged with a
        /// name matching the property, because the page is its own BindingContext. Setters raise
        /// the event even when the value has not changed.
        /// </summary>
        public String Page_Header
        {
            get => _pageHeader;
            set
            {
                _pageHeader = value;
                OnPropertyChanged("Page_Header");
            }
        }

        private bool _isEnable_Button_Next;
        /// <summary>
        /// UpdateNextButton recomputes this value from the nickname and Ref1 fields. Choosing the
        /// restore-default image also forces it true.
        /// </summary>
        public bool IsEnable_Button_Next
        {
            get => _isEnable_Button_Next;
            set
            {
                _isEnable_Button_Next = value;
                OnPropertyChanged("IsEnable_Button_Next");
            }
        }


        private bool _isFavoriteTransfer = true;
        /// <summary>
        /// The bill-payment flag below is always set as the opposite of this one. When both are
        /// set, UpdateNextButton checks the bill-payment flag first.
        /// </summary>
        public bool IsFavoriteTransfer
        {
            get => _isFavoriteTransfer;
            set
            {
                _isFavoriteTransfer = value;
                OnPropertyChanged("IsFavoriteTransfer");
            }
        }
        private bool _isFavoriteBillpayment = false;
        public bool IsFavoriteBillpayment
        {
            get => _isFavoriteBillpayment;
            set
            {
                _isFavoriteBillpayment = value;
                OnPropertyChanged("IsFavoriteBillpayment");
            }
        }

        private ImageSource _fav_ImageBank;
        public ImageSource Fav_ImageBank
        {
            get => _fav_ImageBank;
            set
            {
                _fav_ImageBank = value;
                OnPropertyChanged("Fav_ImageBank");
            }
        }

        /// <summary>
        /// The transfer nickname is cut to 20 characters by Fav_NickName_OnTextChanged. The bill
        /// nickname below is cut to 50.
        /// </summary>
        private String _fav_NickName_Transfer = "";
        public String Fav_NickName_Transfer
        {
            get => _fav_NickName_Transfer;
            set
            {
                _fav_NickName_Transfer = value;
                OnPropertyChanged("Fav_NickName_Transfer");
            }
        }

        private String _fav_NickName_BillPay = "";
        public String Fav_NickName_BillPay
        {
            get => _fav_NickName_BillPay;
            set
            {
                _fav_NickName_BillPay = value;
                OnPropertyChanged("Fav_NickName_BillPay");
            }
        }


        private String _fav_BankName = "";
        public String Fav_BankName
        {
            get => _fav_BankName;
            set
            {
                _fav_BankName = value;
                OnPropertyChanged("Fav_BankName");
            }
        }

        private String _fav_AccountNo = "";
        public String Fav_AccountNo
        {
            get => _fav_AccountNo;
            set
            {
                _fav_AccountNo = value;
                OnPropertyChanged("Fav_AccountNo");
            }
        }


        private ColorLineEntry _lineColor_Fav_NickName;
        public ColorLineEntry LineColor_Fav_NickName
        {
            get => _lineColor_Fav_NickName;
            set
            {
                _lineColor_Fav_NickName = value;
                OnPropertyChanged("LineColor_Fav_NickName");
            }
        }

        /// <summary>
        /// Ref1 must be non-empty to enable Next in the bill modes. Ref2 and Ref3 are optional and
        /// are shown only when the biller has labels for them.
        /// </summary>
        private String _fav_Ref_1 = "";
        public String Fav_Ref_1
        {
            get => _fav_Ref_1;
            set
            {
                _fav_Ref_1 = value;
                OnPropertyChanged("Fav_Ref_1");
            }
        }

        private String _fav_Ref_2 = "";
        public String Fav_Ref_2
        {
            get => _fav_Ref_2;
            set
            {
                _fav_Ref_2 = value;
                OnPropertyChanged("Fav_Ref_2");
            }
        }

        private String _fav_Ref_3 = "";
        public String Fav_Ref_3
        {
            get => _fav_Ref_3;
            set
            {
                _fav_Ref_3 = value;
                OnPropertyChanged("Fav_Ref_3");
            }
        }



        private ColorLineEntry _lineColor_Fav_Ref_1;
        public ColorLineEntry LineColor_Fav_Ref_1
        {
            get => _lineColor_Fav_Ref_1;
            set
            {
                _lineColor_Fav_Ref_1 = value;
                OnPropertyChanged("LineColor_Fav_Ref_1");
            }
        }

        private ColorLineEntry _lineColor_Fav_Ref_2;
        public ColorLineEntry LineColor_Fav_Ref_2
        {
            get => _lineColor_Fav_Ref_2;
            set
            {
                _lineColor_Fav_Ref_2 = value;
                OnPropertyChanged("LineColor_Fav_Ref_2");
            }
        }

        private ColorLineEntry _lineColor_Fav_Ref_3;
        public ColorLineEntry LineColor_Fav_Ref_3
        {
            get => _lineColor_Fav_Ref_3;
            set
            {
                _lineColor_Fav_Ref_3 = value;
                OnPropertyChanged("LineColor_Fav_Ref_3");
            }
        }


        /// <summary>
        /// OnAppearing sets this true only when the biller's Ref2 label text is not null, empty or
        /// whitespace. Is_Fav_Ref_3 follows the same rule for Ref3.
        /// </summary>
        private bool _is_Fav_Ref_2 = false;
        public bool Is_Fav_Ref_2
        {
            get => _is_Fav_Ref_2;
            set
            {
                _is_Fav_Ref_2 = value;
                OnPropertyChanged("Is_Fav_Ref_2");
            }
        }

        private bool _is_Fav_Ref_3 = false;
        public bool Is_Fav_Ref_3
        {
            get => _is_Fav_Ref_3;
            set
            {
                _is_Fav_Ref_3 = value;
                OnPropertyChanged("Is_Fav_Ref_3");
            }
        }



        /// <summary>
        /// OnAppearing builds each placeholder by formatting a localized resource string with the
        /// biller's label text for that reference.
        /// </summary>
        private String _fav_PlaceHolder_Ref_1 = "";
        public String Fav_PlaceHolder_Ref_1
        {
            get => _fav_PlaceHolder_Ref_1;
            set
            {
                _fav_PlaceHolder_Ref_1 = value;
                OnPropertyChanged("Fav_PlaceHolder_Ref_1");
            }
        }

        private String _fav_PlaceHolder_Ref_2 = "";
        public String Fav_PlaceHolder_Ref_2
        {
            get => _fav_PlaceHolder_Ref_2;
            set
            {
                _fav_PlaceHolder_Ref_2 = value;
                OnPropertyChanged("Fav_PlaceHolder_Ref_2");
            }
        }

        private String _fav_PlaceHolder_Ref_3 = "";
        public String Fav_PlaceHolder_Ref_3
        {
            get => _fav_PlaceHolder_Ref_3;
            set
            {
                _fav_PlaceHolder_Ref_3 = value;
                OnPropertyChanged("Fav_PlaceHolder_Ref_3");
            }
        }


        /// <summary>
        /// The indicator starts true so the spinner shows until the first OnAppearing finishes
        /// loading. NextStateFlow turns it on again while a save runs.
        /// </summary>
        private bool _isIndicatorRunning = true;
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        /// <summary>
        /// BeforeInitialForms hides the bank row when the favorite item is marked IsPromptPay.
        /// </summary>
        private bool _isFavBankVisible;
        public bool IsFavBankVisible
        {
            get => _isFavBankVisible;
            set
            {
                _isFavBankVisible = value;
                OnPropertyChanged("IsFavBankVisible");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The mode properties are set before InitializeComponent, and BindingContext is assigned
        /// only afterwards, so the controls pick up the prepared values on their first binding.
        /// AfterInitialForms then registers the message handlers that the close paths later remove.
        /// </summary>
        public FavoriteEditPage(FavoriteFlow mode, int FavID, TransactionFavoriteList favItem)
        {
            this.BeforeInitialForms(mode, FavID, favItem);

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.BindingContext = this;
            AfterInitialForms();
        }

        /// <summary>
        /// Stores the constructor arguments and sets the header and mode flags. Next starts
        /// disabled and the indicator starts running. Any exception raised here is caught, and the
        /// page is still built.
        /// </summary>
        private void BeforeInitialForms(FavoriteFlow mode, int FavID, TransactionFavoriteList favItem)
        {
            try
            {
                IsIndicatorRunning = true;
                currentMode = mode;
                favoriteID = FavID;
                IsEnable_Button_Next = false;
                currentFav = favItem;

                switch (currentMode)
                {
                    case FavoriteFlow.Transfer:
                    // The default label shares the transfer branch, so any mode outside Billpay
                    // and TopupEWallet is edited as a transfer.
                    default:
                        Page_Header = BrasaRex.Resources.FavoriteResources.Favorite_FavoriteTransfer_EditFavorite;
                        IsFavoriteBillpayment = false;
                        IsFavoriteTransfer = true;
                        if(favItem != null)
                        {
                            // A non-null item only sets bank visibility and the typed entity. If
                            // the item is not a FavoriteTransferEntity, currentFavTran stays null.
                            IsFavBankVisible = !favItem.IsPromptPay;
                            if(favItem.Item is FavoriteTransferEntity)
                            {
                                currentFavTran = favItem.Item as FavoriteTransferEntity;
                            }
                        }
                        break;
                    // TopupEWallet is handled exactly like Billpay, with the same header, flags
                    // and CustFavBillerEntity check.
                    case FavoriteFlow.Billpay:
                    case FavoriteFlow.TopupEWallet:
                        Page_Header = BrasaRex.Resources.FavoriteResources.Favorite_FavoriteBillpay_EditFavorite;
                        IsFavoriteBillpayment = true;
                        IsFavoriteTransfer = false;
                        if (favItem != null && favItem.Item is CustFavBillerEntity)
                        {
                            currentFavBill = favItem.Item as CustFavBillerEntity;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Registers five MessagingCenter handlers with this page as subscriber. They stay active
        /// until LogOutAndClose or OnBackButtonPressed unsubscribes the same five message names.
        /// Any exception during subscription is caught.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {               
                IsEnable_Button_Next = false;

                #region Image Profile

                // A selected photo opens the CropImage modal only when the attachment reports
                // permission. Otherwise an alert is shown. The cropped result returns on
                // "crop_image_result_fav".
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_selected", async (sender, attachment) => {
                    if(attachment.IsPermission)
                    {
                        await Navigation.PushModalAsync(new CropImage(attachment, 3));
                    }
                    else
                    {
                        await this.DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
                    }

                });

                // When library authorization comes back granted, the handler waits 500 ms and
                // re-sends "profile_photo_select_file" to start picking a file. A denial shows the
                // same alert as a denied selection.
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_photo_library", async (sender, attachment) => {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                    }
                    else
                    {
                        await this.DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
                    }
                });

                // Captured photos follow the same rule as selected ones: crop when permitted,
                // alert when not.
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured", async (sender, attachment) => {
                    if (attachment.IsPermission)
                    {
                        await Navigation.PushModalAsync(new CropImage(attachment, 3));
                    }
                    else
                    {
                        await this.DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
                    }
                });

                // When camera authorization comes back granted, the handler waits 500 ms and
                // re-sends "profile_photo_cature_image". A denial shows the camera alert.
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_camera", async (sender, attachment) => {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
                    }
                    else
                    {
                        await this.DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
                    }
                });

                #endregion

                // Keeps the cropped attachment, sets the image flag to 1 and updates the preview.
                // In-memory bytes are used when Data is non-null; otherwise the file at DataFile
                // is opened through the file service. The preview changes only the screen. The
                // stored image is written in NextStateFlow after the server accepts the update.
                MessagingCenter.Subscribe<object, Attachment>(this, "crop_image_result_fav", (sender, attachment) =>
                {
                    attachProfile = attachment;
                    _flagImageProfile = 1;
                    if(attachment.Data != null)
                    {
                        this.Fav_ImageBank = ImageSource.FromStream(()
                            => new System.IO.MemoryStream(attachment.Data));
                    }

                    else
                    {
                        this.Fav_ImageBank = ImageSource.FromStream(()
                            => _fileInfo.OpenFileInput(attachment.DataFile));
                    }
                });

            }
            catch (Exception e)
            {
            }
        }

        #endregion

        #region Logic

        /// <summary>
        /// Removes the same five subscriptions added in AfterInitialForms, so a closed page stops
        /// reacting to photo and crop messages, and then pops this page with NavigationUtils. The
        /// back button, the Save success paths and BackButton_OnClicked all close through here.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result_fav");

            return NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// The hardware back button repeats the same five unsubscriptions before the default back
        /// handling runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result_fav");
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Loads the form only while _initialForm is true. Later appearances, for example after the
        /// crop modal closes, skip loading so the user's edits and chosen image are kept.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (_initialForm)
            {
                switch (currentMode)
                {
                    case FavoriteFlow.Transfer:
                    default:
                        // Transfer data comes from the list item: the image, nickname line and
                        // account-number line. The bank name is filled only when the item is a
                        // FavoriteTransferEntity, in the current language.
                        FavoriteTransferEntity favTransfer = null;
                        if(currentFav.Item is FavoriteTransferEntity)
                        {
                            favTransfer = currentFav.Item as FavoriteTransferEntity;
                        }
                        Fav_ImageBank = currentFav.ImageFavorite;

                        Fav_NickName_Transfer = currentFav.FavoriteLine_1;
                        Fav_AccountNo = currentFav.FavoriteLine_2;
                        if(favTransfer != null)
                        {
                            Fav_BankName = favTransfer.GetBankName(PrinoMex.Current.Language);
                        }
                        break;

                    case FavoriteFlow.Billpay:
                    case FavoriteFlow.TopupEWallet:

                        // The favorite is fetched by favoriteID. The biller, which supplies the
                        // reference labels, is fetched only when currentFavBill exists, using its
                        // biller id as a string code.
                        var favBill = await PrinoMex.Current.Connection.GetFavoriteBiller(favoriteID);

                        BillerEntity biller = null;
                        if(currentFavBill != null)
                        {
                            biller = await PrinoMex.Current.Connection.GetBillerByBillerCode(currentFavBill.BRABEDEXBillerId.ToString());
                        }

                        // If either lookup fails, an error dialog is shown and the page is popped.
                        // The code after the switch still runs, so the indicator and _initialForm
                        // are reset.
                        if (favBill.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, favBill);
                            await Navigation.PopAsync();
                        }
                        else if (biller != null && biller.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, biller);
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            Fav_NickName_BillPay = favBill.BillerNickName;
                            Fav_Ref_1 = favBill.Ref1;
                            Fav_Ref_2 = favBill.Ref2;
                            Fav_Ref_3 = favBill.Ref3;

                            // Reference visibility and placeholders depend on the biller. For
                            // example, a blank Ref3 label gives Is_Fav_Ref_3 false, but the Ref3
                            // placeholder is still formatted, with empty text.
                            if(biller != null)
                            {
                                if(!biller.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    Is_Fav_Ref_2 = true;
                                }
                                else
                                {
                                    Is_Fav_Ref_2 = false;
                                }

                                if (!biller.GetRef3Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    Is_Fav_Ref_3 = true;
                                }
                                else
                                {
                                    Is_Fav_Ref_3 = false;
                                }

                                Fav_PlaceHolder_Ref_1 = string.Format(BrasaRex.Resources.FavoriteResources.Favorite_EditFavorite_Enter_your, biller.GetRef1Text(PrinoMex.Current.Language));
                                Fav_PlaceHolder_Ref_2 = string.Format(BrasaRex.Resources.FavoriteResources.Favorite_EditFavorite_Enter_your, biller.GetRef2Text(PrinoMex.Current.Language));
                                Fav_PlaceHolder_Ref_3 = string.Format(BrasaRex.Resources.FavoriteResources.Favorite_EditFavorite_Enter_your, biller.GetRef3Text(PrinoMex.Current.Language));
                            }
                        }

                        break;
                }

                // After loading, the indicator stops and _initialForm is cleared. UpdateNextButton
                // is posted to the main thread, so Next becomes enabled when the loaded values
                // already pass, such as a non-empty transfer nickname.
                IsEnable_Button_Next = false;
                IsIndicatorRunning = false;
                _initialForm = false;

                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateNextButton();
                });
            }
        }

        /// <summary>
        /// _initialForm is true until the first OnAppearing has run its load.
        /// </summary>
        private bool _initialForm = true;

        #endregion

        #region Button Event

        protected async void BackButton_OnClicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }

        /// <summary>
        /// NextStateFlow runs on a thread-pool task and is not awaited, so the tap returns at once.
        /// This is why every UI change inside NextStateFlow goes through
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        protected void Save_OnClicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                await NextStateFlow();
            });
            
        }


        /// <summary>
        /// Any edit longer than 20 characters is cut back with Remove(20). For example, a
        /// 23-character nickname keeps its first 20 characters. Next is then recomputed.
        /// </summary>
        protected void Fav_NickName_OnTextChanged(object sender, EventArgs e)
        {
            var max = 20;

            if (Fav_NickName_Transfer.Length > max)
            {
                Fav_NickName_Transfer = Fav_NickName_Transfer.Remove(max);
            }

            UpdateNextButton();
        }

        /// <summary>
        /// Bill nicknames use a 50-character limit. A 55-character entry is cut to its first 50
        /// characters.
        /// </summary>
        protected void Fav_NickName_BillPay_OnTextChanged(object sender, EventArgs e)
        {
            var max = 50;
            if (Fav_NickName_BillPay.Length > max)
            {
                Fav_NickName_BillPay = Fav_NickName_BillPay.Remove(max);
            }

            UpdateNextButton();
        }

        /// <summary>
        /// Reference edits are not limited in length. They only change whether Next is enabled.
        /// </summary>
        protected void Fav_Ref_OnTextChanged(object sender, EventArgs e)
        {
            UpdateNextButton();
        }

        /// <summary>
        /// In the bill modes, Next needs a non-empty nickname and a non-empty Ref1. For example,
        /// nickname "Home" with an empty Ref1 keeps Next disabled. In transfer mode only the
        /// nickname is checked. Exceptions are caught, and the previous value is kept.
        /// </summary>
        private void UpdateNextButton()
        {
            try
            {
                if (IsFavoriteBillpayment)
                {
                    IsEnable_Button_Next = !string.IsNullOrEmpty(Fav_NickName_BillPay) && !string.IsNullOrEmpty(Fav_Ref_1);
                }
                else if (IsFavoriteTransfer)
                {
                    IsEnable_Button_Next = !string.IsNullOrEmpty(Fav_NickName_Transfer);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Shows a three-option action sheet and compares the returned text with each option.
        /// Cancel or dismissal matches none of them, so nothing happens.
        /// </summary>
        protected async void SelectImage_OnTapped(object sender, EventArgs e)
        {
            try
            {
                var actionImageProfile = new string[] { BrasaRex.Resources.StringResources.Action_Image_Choice_take_photo,
                                                        BrasaRex.Resources.StringResources.Action_Image_Choice_choose_library,
                                                        BrasaRex.Resources.StringResources.Action_Image_Choice_restore_default_photo };

                var actionStr = await this.DisplayActionSheet(BrasaRex.Resources.StringResources.Action_Image_Title_change_profile_photo
                    , BrasaRex.Resources.LoginResources.login_language_cancel, null, actionImageProfile);

                if (actionStr == actionImageProfile[0])
                {
                    // Camera and storage permissions are each checked and requested if not
                    // granted. Both must end as Granted, or the camera alert is shown and the
                    // method returns before asking for a capture.
                    var cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);

                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var permissions = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                        cameraStatus = permissions[Plugin.Permissions.Abstractions.Permission.Camera];
                    }

                    var storageStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    if (storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var permissions = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        storageStatus = permissions[Plugin.Permissions.Abstractions.Permission.Storage];
                    }

                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted
                        || storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted
                        )
                    {
                        await this.DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
                        return;
                    }
                    MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);

                }
                else if (actionStr == actionImageProfile[1])
                {
                    // A null library status means the status is unknown. False is treated as
                    // denied and shows an alert. On Android the file picker is requested without
                    // any further check.
                    var isPhotoLibraryAuthorizationStatus = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
                    if (isPhotoLibraryAuthorizationStatus.HasValue && !isPhotoLibraryAuthorizationStatus.Value)
                    {
                        await this.DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
                        //permission denied
                    }
                    else
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                            return;
                        }

                        var isGranted = false;
                        var requestAuthorize = false;

                        // Only iOS above major version 7 with an unknown status asks for
                        // photo-library authorization. If that request is denied, an alert is
                        // shown. In every other case the picker is requested.
                        if (!isPhotoLibraryAuthorizationStatus.HasValue && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS
                            && DeviceInfo.Current.MajorVersion > 7)
                        {
                            // request permission iOS 8 upto
                            isGranted = await PhotoService.RequestPhotoLibraryAuthorized();
                            requestAuthorize = true;
                        }

                        if (requestAuthorize && !isGranted)
                        {
                            await this.DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);

                        }
                        else
                        {
                            MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                        }
                    }
                }
                else if (actionStr == actionImageProfile[2])
                {
                    // Restoring the default uses the bank's logo when the favorite's bank code is
                    // known, and otherwise the generic transfer image. Next is enabled, and flag 2
                    // makes the transfer save delete the stored image file.
                    ImageSource imgDefaultSourc = FavoriteExtention.DefaultImage_FavoriteTransfer();
                    if (currentFav != null && currentFav.Item != null && currentFav.Item is FavoriteTransferEntity)
                    {
                        var favAcc = currentFav.Item as FavoriteTransferEntity;
                        if (FavoriteExtention.ExistBankCode(favAcc.BankCode))
                        {
                            imgDefaultSourc = FavoriteExtention.GetImageFromBankCode(favAcc.BankCode);
                        }
                        else
                        {
                            imgDefaultSourc = FavoriteExtention.DefaultImage_FavoriteTransfer();
                        }
                    }
                    this.Fav_ImageBank = imgDefaultSourc;

                    IsEnable_Button_Next = true;
                    _flagImageProfile = 2;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Validates the nickname, sends the update for the current mode and, on success,
        /// broadcasts "edit-favorite-success" and closes the page. Validation failures and server
        /// errors are shown as dialogs, and the page stays open. The indicator is cleared at the
        /// end, including after an exception.
        /// </summary>
        private async Task NextStateFlow()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                // A separate file-service instance is resolved for the image writes below.
                var _file = DependencyService.Get<IFileService>();

                bool isPassFlow;
                ResultEntity result = null;

                switch (currentMode)
                {
                    case FavoriteFlow.Transfer:
                    default:

                        {
                            #region Checking Pass Validate

                            /// Validate nickname must be not null
                            isPassFlow = true;
                            // isPassFlow starts true so further checks could be chained. The only
                            // check made is that the transfer nickname is non-empty.
                            if (isPassFlow)
                            {
                                isPassFlow = !string.IsNullOrEmpty(Fav_NickName_Transfer);
                                if (!isPassFlow)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {

                                        await this.DisplayAlert(null, BrasaRex.Resources.FavoriteResources.Favorite_validate_acc_nickname_null, BrasaRex.Resources.StringResources.button_ok);
                                    });
                                }
                            }
                            #endregion

                            if (isPassFlow)
                            {
                                // A null AccID becomes 0, which is sent as "0". This line reads
                                // currentFavTran, so it needs the transfer entity set in
                                // BeforeInitialForms.
                                var accountID = currentFavTran.AccID.GetValueOrDefault(0).ToString();
                                // Only the nickname comes from the page. Bank code, account
                                // number, ToSMS and ToEmail are sent back unchanged from the
                                // existing favorite.
                                var tRes = await PrinoMex.Current.Connection.UpdateFavoriteTransfer(currentFavTran.BankCode
                                    , currentFavTran.AccNo, accountID, Fav_NickName_Transfer, currentFavTran.ToSMS, currentFavTran.ToEmail);
                                result = tRes;
                                if (result.IsError())
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    });
                                }
                                else
                                {
                                    #region Image Profile
                                    // With flag 1, any file at the favorite's LocalFilePath is
                                    // replaced by the bytes read from "CorpImage.jpg". This runs
                                    // only after the server accepted the update.
                                    if (_flagImageProfile == 1)
                                    {
                                        var path = currentFav.LocalFilePath;
                                        if (_file.HasFile(path))
                                        {
                                            _file.DeleteFile(path);
                                        }
                                        _file.WriteFile(path, _file.ReadFile("CorpImage.jpg"));
                                    }

                                    // With flag 2, the stored image file is deleted.
                                    if (_flagImageProfile == 2)
                                    {
                                        _file.DeleteFile(currentFav.LocalFilePath);
                                    }
                                    #endregion

                                    // The success message is sent before the page closes. Closing
                                    // is posted to the main thread because this code runs on the
                                    // Save task.
                                    MessagingCenter.Send<object>(this, "edit-favorite-success");

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await LogOutAndClose();

                                    });
                                }
                            }
                        }

                        break;

                    case FavoriteFlow.Billpay:
                    case FavoriteFlow.TopupEWallet:

                        {
                            #region Checking Pass Validate

                            /// Validate nickname must be not null
                            isPassFlow = true;
                            if (isPassFlow)
                            {
                                isPassFlow = !string.IsNullOrEmpty(Fav_NickName_BillPay);
                                if (!isPassFlow)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await this.DisplayAlert(null, BrasaRex.Resources.FavoriteResources.Favorite_validate_biller_nickname_null, BrasaRex.Resources.StringResources.button_ok);
                                    });
                                }
                            }
                            #endregion

                            if (isPassFlow)
                            {
                                // The biller update uses currentFav.FavoriteID rather than the
                                // favoriteID field, together with the edited nickname and all
                                // three references.
                                var career = await PrinoMex.Current.Connection.UpdateFavoriteBiller(currentFav.FavoriteID, Fav_NickName_BillPay, Fav_Ref_1, Fav_Ref_2, Fav_Ref_3);
                                result = career;
                                if (result.IsError())
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                     {
                                         await ErrorUtils.ShowErrorDialog(this, result);
                                     });
                                }
                                else
                                {
                                    MessagingCenter.Send<object>(this, "edit-favorite-success");

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await LogOutAndClose();
                                    });
                                }
                            }
                        }

                        break;
                }


                // Hides the indicator on both the success and error paths. The catch below does
                // the same, so an exception does not leave the spinner running.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
            catch (Exception e)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
        }

        #endregion
    }
}
