/*
 * Shows an intro screen for photographing one required document, then drives the camera capture
 * and the pages that follow it. The constructor reads the document's code and fills an example
 * image, a bullet list of photo tips and, for existing applications only, a bullet list of loan
 * reasons. Tapping next posts an analytics tag, checks storage and camera permissions, and
 * captures a photo either through a MessagingCenter round trip on Android or through IPhotoService
 * elsewhere. A captured photo opens ESignatureTakePhotoSave with this page as its callback, and
 * that page then calls OnRetake, OnSave or OnBack, which reshape the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Resources;
using BrasaRex.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services.OAGService;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.IFin.TakePhoto;

namespace BrasaRex.Views.DigitalLending.ESignature.TakePhoto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureTakePhotoIntro : ContentPage,IDigitalLendingOfPreviewFormBackPageCallback
    {
        private string _txtTitle;
        private bool _isNewApp;
        /// <summary>
        /// Raises PropertyChanged so the bound title label follows the value; the constructor sets
        /// it before BindingContext is assigned.
        /// </summary>
        public string TxtTitle { get => _txtTitle; set { _txtTitle = value; OnPropertyChanged(nameof(TxtTitle)); } }

        /// <summary>
        /// The document being photographed; OnSave replaces it with the matching entry from
        /// IFinDraftModel.Current before opening the image list.
        /// </summary>
        public RequestDocumentModel DocumentModel { get; set; }
        /// <summary>
        /// Not read here except to hand it unchanged to the save page.
        /// </summary>
        public RequestDocumentModelOfImages ImageModel { get; set; }
        /// <summary>
        /// True while a "profile_photo_captured" handler is registered; it stops repeated next taps
        /// from adding a second handler and is reset by that handler once a photo arrives.
        /// </summary>
        private bool takePhotoSubscribed = false;


        /// <summary>
        /// Embedded resource names loaded with ImageSource.FromResource; the default image is used
        /// when the document code matches no case in the constructor switch.
        /// </summary>
        const string PathImgDefault = "BrasaRex.Images.DigitalLending.IFin.take_picture_default.png";
        const string PathImgIdCard = "BrasaRex.Images.DigitalLending.IFin.ifin_idcard.png";
        const string PathImgBookBank = "BrasaRex.Images.DigitalLending.IFin.ifin_bookbank.png";
        const string PathImgSlip = "BrasaRex.Images.DigitalLending.IFin.ifin_slip.png";
        const string PathImgSTM = "BrasaRex.Images.DigitalLending.IFin.ifin_statement.png";
        const string PathImgERL = "BrasaRex.Images.DigitalLending.IFin.ifin_erl.png";
        const string PathImgSTH = "BrasaRex.Images.DigitalLending.IFin.ifin_sth.png";
        const string PathImgCMR = "BrasaRex.Images.DigitalLending.IFin.ifin_cmr.png";
        /// <summary>
        /// Trimmed, uppercased document code, used to match loan reasons and as the key for every
        /// analytics tag posted here.
        /// </summary>
        private string _DocCode;
        /// <summary>
        /// Set on the first back tap and never reset in this class, so later taps on the on-screen
        /// back button do nothing.
        /// </summary>
        private bool buttonClick;
        /// <summary>
        /// Selects the tip text in SetDefaullTextDetail; the constructor switch maps each document
        /// code to one of these values.
        /// </summary>
        enum DocType
        {
            Unknown,
            IdCard,
            Slip,
            BookBank,
            Statement,
            CompanyCertificate,
            ShareHolders,
            CommercialRegistration
        }

        /// <summary>
        /// Builds the whole screen from the document model; isNewApp false adds the loan reason
        /// list, and the flag is passed on to every page opened later.
        /// </summary>
        public ESignatureTakePhotoIntro(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel,bool isNewApp)
        {
            try
            {
                DocumentModel = objDoc;
                ImageModel = imageModel;
                this._isNewApp = isNewApp;
                // Computed before InitializeComponent; the null-conditional chain hands null to
                // Helper.Trim when the model or its RequireDocument is missing instead of failing
                // here.
                _DocCode = Helper.Trim(DocumentModel?.RequireDocument?.DocCode).ToUpper();

                // Must run before any named control such as BackButton, ReasonLayout or the grids
                // is touched below.
                InitializeComponent();

                // The native bar is hidden, so BackButton is the only visible way back.
                NavigationPage.SetHasNavigationBar(this, false);

                BackButton.Text = IFinResources.backbutton;
                TakePhotoBtn.Text = IFinResources.nextbutton;

                if (DocumentModel != null)
                {
                    TxtTitle = DocumentModel.RequireDocument.NameTh;

                    // Reasons are shown only for an existing application; a new one never fills or
                    // shows ReasonLayout in this code.
                    if (!_isNewApp)
                    {
                        List<string> reasonTexts = new List<string>();

                        try
                        {
                            // Needs both the list object and at least one reason; otherwise
                            // reasonTexts stays empty and the finally block hides the layout.
                            if (RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList != null && RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason.Count > 0)
                            {
                                // Compares case-insensitively and skips reasons whose DocType is
                                // null; for example a reason typed "plnecdg001d0008" matches a
                                // _DocCode of "PLNECDG001D0008".
                                var enReason = RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason.Where(o => o.DocType != null && o.DocType.Equals(_DocCode, StringComparison.OrdinalIgnoreCase))?.ToList();

                                if (enReason != null && enReason.Count > 0)
                                {
                                    foreach (var item in enReason)
                                    {
                                        reasonTexts.Add(item.NameDisplay);
                                    }
                                }

                                // Not defined docCode 
                                if (reasonTexts.Count <= 0)
                                {
                                    // When no reason targets this code, every reason is shown
                                    // instead; with three reasons all of other types, all three
                                    // appear.
                                    foreach (var item in RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason)
                                    {
                                        reasonTexts.Add(item.NameDisplay);
                                    }
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // Only logged; whatever reasons were gathered before the error are
                            // still shown by the finally block.
                            Helper.DebugError(this, ex);
                        }
                        finally
                        {
                            // Running in finally keeps the layout's visibility and rows in step
                            // with the collected list even after an exception.
                            ReasonLayout.IsVisible = reasonTexts.Count > 0;

                            // Fresh row definitions give each reason one auto-sized row holding a
                            // bullet label and a word-wrapped text label.
                            GridReason.RowDefinitions = new RowDefinitionCollection();
                            for (int i = 0; i < reasonTexts.Count; i++)
                            {
                                string reasonText = reasonTexts[i];
                                GridReason.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                GridReason.AddChild(new Label() { Text = "•", HorizontalOptions = LayoutOptions.StartAndExpand, HorizontalTextAlignment = TextAlignment.Start, Style = (Style)Application.Current.Resources["Style-Label-MainBody"], }, i, 1, 1, 1);
                                GridReason.AddChild(new Label() { Text = reasonText, LineBreakMode = LineBreakMode.WordWrap, HorizontalOptions = LayoutOptions.StartAndExpand, HorizontalTextAlignment = TextAlignment.Start, Style = (Style)Application.Current.Resources["Style-Label-MainBody"], }, i, 2, 1, 1);
                            }
                        }
                    }



                    // Filled by SetDefaullTextDetail in the switch below and then rendered into
                    // GridDetail.
                    List<string> detailTexts = new List<string>();

                    // Matches the model's own code uppercased, not the trimmed _DocCode; codes
                    // ending in "_1" get the same image and tips as their base code, and any
                    // unmatched code falls to the default image.
                    switch(DocumentModel?.RequireDocument?.DocCode.ToUpper())
                    {
                        case "PLNECDG001D0002":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgIdCard);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.IdCard);

                            break;
                        case "PLNECDG001D0006":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.Slip);

                            break;
                        case "PLNECDG001D0006_1":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.Slip);

                            break;
                        case "PLNECDG001D0008":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgBookBank);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.BookBank);

                            break;
                        case "PLNECDG001D0009":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.Statement);

                            break;
                        case "PLNECDG001D0009_1":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.Statement);

                            break;
                        // The CMR image goes with CommercialRegistration, the ERL image with
                        // CompanyCertificate and the STH image with ShareHolders.
                        case "PLNECDG001D0012":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgCMR);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.CommercialRegistration);

                            break;
                        case "PLNECDG001D0013":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgERL);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.CompanyCertificate);

                            break;
                        case "PLNECDG001D0014":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTH);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.ShareHolders);

                            break;
                        // This code also uses the statement image and Statement tips, like
                        // PLNECDG001D0009.
                        case "PLNECDG001D0015":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.Statement);

                            break;
                        case "PLNECDG001D0015_1":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.Statement);

                            break;
                        // Every case, the default included, sets the same 160 height, so only the
                        // image source and DocType differ.
                        default:
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgDefault);
                            this.ImageIntro.HeightRequest = 160;

                            SetDefaullTextDetail(detailTexts, DocType.Unknown);

                            break;
                    }

                    // Same row pattern as the reason grid; SetDefaullTextDetail always supplies
                    // two tips, so this builds two rows.
                    this.GridDetail.RowDefinitions = new RowDefinitionCollection();
                    for (int i = 0; i < detailTexts.Count; i++)
                    {
                        string detailText = detailTexts[i];
                        GridDetail.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        GridDetail.AddChild(new Label() { Text = "•", HorizontalOptions = LayoutOptions.StartAndExpand, HorizontalTextAlignment = TextAlignment.Start, Style = (Style)Application.Current.Resources["Style-Label-MainBody"], }, i, 1, 1, 1);
                        GridDetail.AddChild(new Label() { Text = detailText, LineBreakMode = LineBreakMode.WordWrap, HorizontalOptions = LayoutOptions.StartAndExpand, HorizontalTextAlignment = TextAlignment.Start, Style = (Style)Application.Current.Resources["Style-Label-MainBody"], }, i, 2, 1, 1);
                    }
                }
                // Assigned last, so the binding reads the TxtTitle already set above.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Constructor failures are only logged; the page still opens in whatever state it
                // reached.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on each appearance, including when the user returns here after a page above is
        /// popped, so the tag can be posted more than once.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The first flag is set here and the sixth in NextButton_Clicked; what each
                // position means is defined by PostAnalyticsTag.
                ESignatureTakePhotoDocList.PostAnalyticsTag(this._DocCode, true, false, false, false, false, false, false, false, false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, leaving BackButton as the way out.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// async void handler: nothing awaits it, so errors from TakePhoto are caught here, logged
        /// and shown in a dialog.
        /// </summary>
        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                ESignatureTakePhotoDocList.PostAnalyticsTag(this._DocCode, false, false, false, false, false, true, false, false, false);

                await TakePhoto();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Pops this page once; the buttonClick guard drops further taps, for instance a quick
        /// double tap during the pop.
        /// </summary>
        public void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (this.buttonClick) return;
                this.buttonClick = true;
                NavigationUtils.PopPage(this);
                
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
            }
        }


        /// <summary>
        /// Checks first and requests only if not granted; if still denied, offers to open app
        /// settings and returns false whatever the user picks, so TakePhoto stops.
        /// </summary>
        private async Task<bool> CheckCameraPermission()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }

            if (status != PermissionStatus.Granted)
            {
                if (await CustomActionAlert.DisplayAlert("", StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as CheckCameraPermission, applied to storage with its own alert text.
        /// </summary>
        private async Task<bool> CheckStoragePermission()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            if (status != PermissionStatus.Granted)
            {
                status = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
            }

            if (status != PermissionStatus.Granted)
            {
                if (await CustomActionAlert.DisplayAlert("", StringResources.permission_folder_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Needs both permissions, then captures by platform; every successful capture path ends in
        /// OnPhotoTaken.
        /// </summary>
        async Task TakePhoto()
        {
            // Storage is asked before camera, and both checks run even when storage is denied, so
            // the user can see two prompts before the return.
            bool storageStatus = await CheckStoragePermission();
            var cameraStatus = await CheckCameraPermission();

            if (!storageStatus || !cameraStatus)
            {
                return;
            }

            if (!takePhotoSubscribed)
            {
                takePhotoSubscribed = true;

                // callback from xamarin
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured", (s, attachment) =>
                {
                    // Unsubscribing is posted to the main thread, while OnPhotoTaken is called at
                    // once on the sender's thread without waiting for it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
                        takePhotoSubscribed = false;
                    });

                    OnPhotoTaken(attachment);
                });
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the capture is started by this message; the photo comes back through
                // the "profile_photo_captured" handler registered above.
                MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
            }
            else
            {
                // Null means the device reports no decided camera status yet; false means it is
                // refused.
                bool? isCameraAuthorization = BrasaRex.SAL.DeviceInfo.Current.IsCameraAuthorizationStatus;

                // An explicit refusal stops here with an alert and no capture.
                if (isCameraAuthorization != null && !((bool)isCameraAuthorization))
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }

                bool isUserAllowCamera = false;
                bool isNeedRequestCameraAuthorize = false;

                //สำหรับ ios13 สามารถเช็คได้ว่าถ้า getCameraAuthorizationStatus เป็น null ให้ requestCameraAuthorizedFromSettings ก่อน
                if (isCameraAuthorization == null && BrasaRex.SAL.DeviceInfo.Current.DevicePlatform == BrasaRex.SAL.DeviceInfo.Platform.iOS && BrasaRex.SAL.DeviceInfo.Current.MajorVersion > 7)
                {
                    // Authorization is requested only when the status is null on iOS with major
                    // version above 7; any other null case goes straight to capture.
                    isUserAllowCamera = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                    isNeedRequestCameraAuthorize = true;
                }
                // Reached only when the request above ran and the user refused.
                if (isNeedRequestCameraAuthorize && !isUserAllowCamera)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }
                // On this path the result comes straight from IPhotoService rather than through
                // MessagingCenter.
                OnPhotoTaken(await DependencyService.Get<IPhotoService>().TakePhoto());
            }
        }

        /// <summary>
        /// async void: called from both the MessagingCenter handler and TakePhoto without being
        /// awaited.
        /// </summary>
        async void OnPhotoTaken(Attachment attachment)
        {
            // A cancelled capture ends quietly, leaving the user on this intro page.
            if (attachment.IsCancel)
            {
                return;
            }

            if (attachment.IsPermission)
            {
                try
                {
                    // Passing this lets the save page call back into OnRetake, OnSave or OnBack;
                    // _isNewApp travels on unchanged.
                    await Navigation.PushAsync(new ESignatureTakePhotoSave(this.DocumentModel, this.ImageModel, attachment, this,false,this._isNewApp));
                }
                catch (Exception ex)
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                }
            }
            else
            {
                // A capture without permission shows the same alert text as the refusals in
                // TakePhoto.
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
            }
        }

        /// <summary>
        /// Called by the save page to capture again; afterwards it runs TakePhoto, which rechecks
        /// permissions and repeats the whole capture flow.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Not awaited: TakePhoto starts right away while the save page is removed about
                // one second later on the main thread, and any removal error is ignored.
                Task.Run(async () =>
                {
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            DigitalLendingPage.RemovePage<ESignatureTakePhotoSave>(this);
                        }
                        catch (Exception)
                        {
                        }
                    });
                });
            }
            else
            {
                // Pops the save page without animation before capturing again.
                await page.Navigation.PopAsync(false);
            }
            await TakePhoto();
        }

        /// <summary>
        /// Called by the save page after a photo is kept; it opens the image list and removes this
        /// page and the save page under it, with a waiting sign shown throughout.
        /// </summary>
        public async void OnSave(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (DocumentModel != null)
                {
                    // Reloads the entry from the draft so the image list sees its saved state;
                    // First throws when no code matches, which skips the removals below and shows
                    // the error dialog.
                    DocumentModel = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
                    ESignatureTakePhotoImageList takePhotoImageList = new ESignatureTakePhotoImageList(DocumentModel, this._isNewApp);
                    await Navigation.PushAsync(takePhotoImageList);
                }

                // Removed after the push so that going back from the image list skips both the
                // save page and this intro.
                DigitalLendingPage.RemovePage<ESignatureTakePhotoSave>(this);
                DigitalLendingPage.RemovePage<ESignatureTakePhotoIntro>(this);
                
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // In finally so the waiting sign is removed on both success and failure.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Called by the save page to leave the flow; it removes every take-photo page type so
        /// navigation lands on whatever sits beneath this intro.
        /// </summary>
        public async void OnBack(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Each page type is removed by type; one that is not on the stack is left to
                // DigitalLendingPage.RemovePage to handle.
                DigitalLendingPage.RemovePage<ESignatureTakePhotoSave>(this);
                DigitalLendingPage.RemovePage<ESignatureTakePhotoImageList>(this);
                DigitalLendingPage.RemovePage<ESignatureTakePhotoViewImage>(this);
                DigitalLendingPage.RemovePage<ESignatureTakePhotoIntro>(this);
                
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Each branch adds the same two resource strings in the same order, so detailTexts always
        /// grows by exactly two entries whatever docType is passed.
        /// </summary>
        private void SetDefaullTextDetail(List<string> detailTexts, DocType docType)
        {
            switch (docType)
            {
                case DocType.IdCard:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;
                case DocType.Slip:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;
                case DocType.BookBank:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;
                case DocType.Statement:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;
                case DocType.CompanyCertificate:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;
                case DocType.ShareHolders:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;
                case DocType.CommercialRegistration:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;

                default: // Unknown
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text); // ตัวอักษรบนเอกสารชัดเจน เห็นได้ชัดทุกข้อความ
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text); // เอกสารต้องไม่หมดอายุ

                    break;
            }
        }

    }
}
