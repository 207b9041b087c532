/*
 * Shows the introduction step for photographing one required loan document, then runs camera
 * capture and hands the result to the next page. The constructor takes the document and image
 * models and normalises the document code. From that code it picks an illustration and fills two
 * bulleted grids: loan reasons, only in the SubmitApp route, and two guidance lines. The next
 * button checks camera and storage permissions. On Android it asks for a capture through
 * MessagingCenter, and on other platforms it calls IPhotoService; both results reach OnPhotoTaken,
 * which resizes the photo and pushes IFinTakePhotoSave. That page later calls back into OnRetake,
 * OnSave or OnBack, which trim the navigation stack.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinTakePhotoIntro : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
    {
        /// <summary>
        /// Picks the guidance texts for a document; SetDefaullTextDetail adds the same two texts
        /// for every value, Unknown included.
        /// </summary>
        private enum DocType
        {
            Unknown = 0,
            IdCard = 1,
            Slip = 2,
            BookBank = 3,
            Statement = 4,
            CompanyCertificate = 5,
            ShareHolders = 6,
            CommercialRegistration = 7
        }

        /// <summary>
        /// Embedded-resource names loaded through ImageSource.FromResource; PathImgDefault is shown
        /// when the document code matches none of the switch cases in the constructor.
        /// </summary>
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.IFin.take_picture_default.png";
        private const string PathImgIdCard = "BrasaRex.Images.DigitalLending.IFin.ifin_idcard.png";
        private const string PathImgBookBank = "BrasaRex.Images.DigitalLending.IFin.ifin_bookbank.png";
        private const string PathImgSlip = "BrasaRex.Images.DigitalLending.IFin.ifin_slip.png";
        private const string PathImgSTM = "BrasaRex.Images.DigitalLending.IFin.ifin_statement.png";
        private const string PathImgERL = "BrasaRex.Images.DigitalLending.IFin.ifin_erl.png";
        private const string PathImgSTH = "BrasaRex.Images.DigitalLending.IFin.ifin_sth.png";
        private const string PathImgCMR = "BrasaRex.Images.DigitalLending.IFin.ifin_cmr.png";

        private string _txtTitle;

        /// <summary>
        /// Raises PropertyChanged so XAML bindings refresh; the constructor sets BindingContext to
        /// the page itself after assigning the title.
        /// </summary>
        public string TxtTitle
        {
            get => _txtTitle;
            set
            {
                _txtTitle = value;
                OnPropertyChanged(nameof(TxtTitle));
            }
        }

        /// <summary>
        /// OnSave can replace this with the matching entry from the draft's document list before
        /// pushing the image list page.
        /// </summary>
        public RequestDocumentModel DocumentModel { get; set; }
        public RequestDocumentModelOfImages ImageModel { get; set; }

        /// <summary>
        /// True from the moment the "profile_photo_captured" handler is registered until a message
        /// arrives and the handler removes itself. Repeated taps on next therefore do not stack
        /// handlers.
        /// </summary>
        private bool takePhotoSubscribed;
        /// <summary>
        /// Trimmed, upper-cased document code, used for matching loan reasons and for every
        /// analytics tag this page posts.
        /// </summary>
        private string _DocCode;

        /// <summary>
        /// Everything runs inside one try block, so an exception part-way through is only logged
        /// and the page is still built, with whatever setup came before the failure.
        /// </summary>
        public IFinTakePhotoIntro(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel)
        {
            try
            {
                this.DocumentModel = objDoc;
                this.ImageModel = imageModel;
                // Computed before InitializeComponent so it exists even if later steps fail. The
                // null-conditional chain passes null to Helper.Trim when the model or its
                // RequireDocument is missing.
                _DocCode = Helper.Trim(this.DocumentModel?.RequireDocument?.DocCode).ToUpper();

                // Must run before the named XAML elements (BackButton, ReasonLayout, GridReason,
                // ImageIntro, GridDetail) are touched below.
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                BackButton.Text = IFinResources.backbutton;
                TakePhotoBtn.Text = IFinResources.nextbutton;

                if (this.DocumentModel != null)
                {
                    // Reads RequireDocument without a null check; a null here throws into the
                    // outer catch and skips the image and both grids.
                    this.TxtTitle = this.DocumentModel.RequireDocument.NameTh;

                    // Loan reasons are built only in the SubmitApp route; in other routes
                    // ReasonLayout and GridReason keep their XAML state.
                    if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.SubmitApp)
                    {
                        var detailTexts = new List<string>();
                        try
                        {
                            if (RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList != null && RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason.Count > 0)
                            {
                                // Matches reasons whose DocType equals the document code ignoring
                                // case. For example, a reason with DocType "plnecdg001d0009"
                                // matches code "PLNECDG001D0009".
                                var selectedLR = RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason
                                    .Where(o => o.DocType != null && o.DocType.Equals(_DocCode, StringComparison.InvariantCultureIgnoreCase))
                                    ?.ToList();
                                if (selectedLR != null && selectedLR.Count > 0)
                                {
                                    foreach (var reason in selectedLR)
                                    {
                                        detailTexts.Add(reason.NameDisplay);
                                    }
                                }
                                // Fallback: when no reason names this document, every loan reason
                                // in the list is shown instead.
                                if (detailTexts.Count <= 0)
                                {
                                    foreach (var reason in RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason)
                                    {
                                        detailTexts.Add(reason.NameDisplay);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                        finally
                        {
                            // Runs even after an exception, using whatever texts were collected so
                            // far; the whole reason block is hidden when the list is empty.
                            ReasonLayout.IsVisible = detailTexts.Count > 0;
                            // Rows are rebuilt from scratch, one Auto-height row per text.
                            // IFinHelper.AddChild gets the loop index with 1 for the bullet label
                            // and 2 for the text label.
                            GridReason.RowDefinitions = new RowDefinitionCollection();
                            for (var iTmp = 0; iTmp < detailTexts.Count; iTmp++)
                            {
                                var tmp = detailTexts[iTmp];
                                GridReason.RowDefinitions.Add(new RowDefinition
                                {
                                    Height = GridLength.Auto
                                });

                                IFinHelper.AddChild(GridReason, new Label
                                {
                                    Text = "•",
                                    Style = (Xamarin.Forms.Style)Application.Current.Resources["Style-Label-MainBody"],
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start
                                }, iTmp, 1, 1, 1);

                                IFinHelper.AddChild(GridReason, new Label
                                {
                                    Text = tmp,
                                    Style = (Xamarin.Forms.Style)Application.Current.Resources["Style-Label-MainBody"],
                                    LineBreakMode = LineBreakMode.WordWrap,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start
                                }, iTmp, 2, 1, 1);
                            }
                        }
                    }

                    // Always ends up with two lines, because SetDefaullTextDetail adds two for
                    // every DocType.
                    var detailTexts2 = new List<string>();
                    // Unlike _DocCode, this value is not trimmed, so a code with surrounding
                    // spaces falls to the default branch. DocCode itself is dereferenced without
                    // ?., so a null code throws into the outer catch.
                    var s = this.DocumentModel?.RequireDocument?.DocCode.ToUpper();
                    switch (s)
                    {
                        // Each known code sets an illustration and a DocType. The "_1" variants
                        // reuse their base code's image, and D0009, D0015 and their "_1" variants
                        // all use the statement image. Every branch sets the same 160 height.
                        case "PLNECDG001D0002":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgIdCard);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.IdCard);
                            break;
                        case "PLNECDG001D0006":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.Slip);
                            break;
                        case "PLNECDG001D0006_1":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.Slip);
                            break;
                        case "PLNECDG001D0008":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgBookBank);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.BookBank);
                            break;
                        case "PLNECDG001D0009":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.Statement);
                            break;
                        case "PLNECDG001D0009_1":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.Statement);
                            break;
                        case "PLNECDG001D0012":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgCMR);
                            ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.CommercialRegistration);
                            break;
                        case "PLNECDG001D0013":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgERL);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.CompanyCertificate);
                            break;
                        case "PLNECDG001D0014":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTH);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.ShareHolders);
                            break;
                        case "PLNECDG001D0015":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.Statement);
                            break;
                        case "PLNECDG001D0015_1":
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgSTM);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.Statement);
                            break;
                        // Any code not listed above, including a lower-case or padded one after
                        // ToUpper, gets the default picture and DocType.Unknown texts.
                        default:
                            this.ImageIntro.Source = ImageSource.FromResource(PathImgDefault);
                            this.ImageIntro.HeightRequest = 160;
                            SetDefaullTextDetail(detailTexts2, DocType.Unknown);
                            break;
                    }

                    // Built the same way as the reason grid: one Auto row per guidance line,
                    // bullet in column 1 and text in column 2.
                    GridDetail.RowDefinitions = new RowDefinitionCollection();
                    for (var iTmp = 0; iTmp < detailTexts2.Count; iTmp++)
                    {
                        var tmp = detailTexts2[iTmp];
                        GridDetail.RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        IFinHelper.AddChild(GridDetail, new Label
                        {
                            Text = "•",
                            Style = (Xamarin.Forms.Style)Application.Current.Resources["Style-Label-MainBody"],
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start
                        }, iTmp, 1, 1, 1);

                        IFinHelper.AddChild(GridDetail, new Label
                        {
                            Text = tmp,
                            Style = (Xamarin.Forms.Style)Application.Current.Resources["Style-Label-MainBody"],
                            LineBreakMode = LineBreakMode.WordWrap,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start
                        }, iTmp, 2, 1, 1);
                    }
                }
                // Set last so bindings read the final TxtTitle; this line is also reached when
                // DocumentModel is null.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // Posts the page-view tag each time the page appears, including when the user
                // returns to it from a pushed page.
                base.OnAppearing();
                //Analytics
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isPage: true);
            }
            catch(Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the hardware back navigation, so the device back button does
            // nothing on this page.
            return true;
        }

        /// <summary>
        /// async void handler, so it catches its own exceptions: a failure in TakePhoto is both
        /// logged and shown in an error dialog.
        /// </summary>
        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                //Analytics
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isClickUpload: true);

                await this.TakePhoto();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async Task TakePhoto()
        {
            // Camera and storage are each checked first and requested only when not yet granted;
            // both must end up Granted to continue.
            PermissionStatus cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                Dictionary<Permission, PermissionStatus> results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                // RequestPermissionsAsync returns a status per requested permission, so the
                // camera's new status is read from the dictionary.
                cameraStatus = results[Permission.Camera];
            }

            PermissionStatus storageStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                Dictionary<Permission, PermissionStatus> results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = results[Permission.Storage];
            }

            //Camera or Gallery
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await this.DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            //Subscribe
            if (!takePhotoSubscribed)
            {
                // Set before subscribing so a second call before a result arrives skips the
                // subscription.
                takePhotoSubscribed = true;
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured", (Action<object, Attachment>)((s, attachment) =>
                {
                    // Removing the handler is posted to the main thread, while OnPhotoTaken runs
                    // straight away on the messaging callback. One subscription therefore serves
                    // exactly one captured photo.
                    Device.BeginInvokeOnMainThread((Action)(() =>
                    {
                        MessagingCenter.Unsubscribe<object, Attachment>((object)this, "profile_photo_captured");
                        takePhotoSubscribed = false;
                    }));

                    OnPhotoTaken(attachment);
                }));
            }

            // On Android, capture is left to whatever subscribes to "profile_photo_cature_image"
            // (spelled as the sender and receiver use it). The photo comes back through the
            // "profile_photo_captured" handler above, so this method returns here.
            if (Device.RuntimePlatform == "Android")
            {
                MessagingCenter.Send<object, int>((object)this, "profile_photo_cature_image", 0);
                return;
            }

            // Nullable: false means camera access is denied and stops here; null means the status
            // is not yet known and is handled next.
            bool? shouldToContinue = DeviceInfo.Current.IsCameraAuthorizationStatus;
            if (shouldToContinue.HasValue && !shouldToContinue.Value)
            {
                await this.DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            bool cameraAllowed = false;
            bool cameraKnowAllow = false;
            //When the authorization status is still unknown on iOS, request it to force the system dialog
            if ((!shouldToContinue.HasValue) &&
                DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS &&
                DeviceInfo.Current.MajorVersion > 7)
            {
                cameraAllowed = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                cameraKnowAllow = true;
            }
            if (cameraKnowAllow && !cameraAllowed)
            {
                await this.DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            // Non-Android capture returns the attachment directly instead of through
            // MessagingCenter.
            Attachment photo = await DependencyService.Get<IPhotoService>().TakePhoto();
            OnPhotoTaken(photo);
        }

        private async void OnPhotoTaken(Attachment attachment)
        {
            // A cancelled capture is ignored silently; only a denied permission shows the alert.
            if (!attachment.IsCancel)
            {
                if (attachment.IsPermission)
                {
                    try
                    {
                        // Shrinks the photo to fit 1600 by 1600 before the save page gets it. This
                        // page is passed as the callback for retake, save and back, along with
                        // false.
                        PhotoService.ResizePhoto(attachment, 1600, 1600);

                        await this.Navigation.PushAsync(new IFinTakePhotoSave(DocumentModel, ImageModel, attachment, this, false));
                    }
                    catch (Exception ex)
                    {
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
                }
                else
                    await this.DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
            }
        }

        /// <summary>
        /// Called by the save page. On Android the save page is removed on the main thread after a
        /// one-second background delay, and any error from RemovePage is swallowed. TakePhoto below
        /// does not wait for that delay, so the new capture request is sent while the save page is
        /// still in the stack. Other platforms pop the given page without animation before
        /// reopening the camera.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            if (Device.RuntimePlatform == "Android")
            {
                _ = Task.Run(async () =>
                {
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            DigitalLendingPage.RemovePage<IFinTakePhotoSave>(this);
                        }
                        catch (Exception)
                        {
                        }
                    });
                });
            }
            else
                await page.Navigation.PopAsync(false);

            try
            {
                await this.TakePhoto();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        public async void OnSave(ContentPage page)
        {
            try
            {
                // The waiting sign is removed in finally, so it disappears on success and on
                // failure alike.
                FullWaitingSign.ShowWaitingSign(this);

                if (this.DocumentModel != null)
                {
                    //จัดเก็บรายการที่ถ่ายภาพเรียบร้อยแล้ว
                    this.DocumentModel = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == this.DocumentModel.RequireDocument.DocCode);
                    var model = new IFinTakePhotoImageList(this.DocumentModel);
                    await this.Navigation.PushAsync(model);
                }
                // The save page and this intro page are removed after the push, so going back from
                // the image list skips both.
                DigitalLendingPage.RemovePage<IFinTakePhotoSave>(this);
                DigitalLendingPage.RemovePage<IFinTakePhotoIntro>(this);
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

        public async void OnBack(ContentPage page)
        {
            try
            {
                // Removes every page of this photo flow that is in the stack, this intro page
                // included, so navigation returns to the page beneath the flow.
                FullWaitingSign.ShowWaitingSign(this);

                DigitalLendingPage.RemovePage<IFinTakePhotoSave>(this);
                DigitalLendingPage.RemovePage<IFinTakePhotoImageList>(this);
                DigitalLendingPage.RemovePage<IFinTakePhotoViewImage>(this);
                DigitalLendingPage.RemovePage<IFinTakePhotoIntro>(this);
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
        /// Appends to the caller's list rather than replacing it. Every branch adds the good-photo
        /// text and then the no-expiry text, so the order is the same for all document types.
        /// </summary>
        private void SetDefaullTextDetail(List<string> detailTexts, IFinTakePhotoIntro.DocType docType)
        {
            switch (docType)
            {
                case DocType.IdCard:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
                case DocType.Slip:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
                case DocType.BookBank:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
                case DocType.Statement:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
                case DocType.CompanyCertificate:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
                case DocType.ShareHolders:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
                case DocType.CommercialRegistration:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
                default:
                    detailTexts.Add(IFinResources.ifintakephotointro_good_photo_detail_text);
                    detailTexts.Add(IFinResources.ifintakephotointro_no_expire_text);
                    break;
            }
        }
    }
}
