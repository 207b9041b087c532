/*
 * Guides the user through photographing one digital-lending document and then hands the captured
 * image to a preview page. The page runs in one of two modes. In intro mode, DocumentModel is set
 * and a sample image is picked by document code. In reason mode, only the status entity is set and
 * the page lists why more documents are requested. OnAppearing rebuilds the content on the main
 * thread. The Next button checks permissions and captures a photo, which OnPhotoTaken resizes and
 * pushes to the preview page with this page as its callback. The preview page then answers through
 * OnRetake, OnSave or OnBack, and these trim the navigation stack.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfIntroducePhotoPage : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
    {
        /// <summary>
        /// Paths of embedded resources that CreateContent loads with ImageSource.FromResource, so
        /// each string must equal an embedded resource name in the assembly or the image stays
        /// blank.
        /// </summary>
        private const string PathImgIdCard = "BrasaRex.Images.DigitalLending.idCard.png";
        private const string PathImgFirstBooking = "BrasaRex.Images.DigitalLending.firstBooking.png";
        private const string PathImgStatement = "BrasaRex.Images.DigitalLending.statement.png";
        private const string PathImgSlip = "BrasaRex.Images.DigitalLending.slip.png";
        private const string PathImgDoc = "BrasaRex.Images.DigitalLending.doc.png";
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png";
        private const string PathImgSupIdCard = "BrasaRex.Images.DigitalLending.sup_idcard.png";
        private const string PathImgSupPassport = "BrasaRex.Images.DigitalLending.sup_passport.png";

        /// <summary>
        /// Backing fields for the bindable properties below. Each setter raises OnPropertyChanged,
        /// even when the value is unchanged, so the XAML bindings refresh.
        /// </summary>
        private string _txtTitle;
        private string _txtDetail;
        private string _txtImageIntro;
        private string _txtReason;
        private string _txtRemarks;
        private bool _isIndicatorRunning;
        private bool _isVisibleReasonGrid;
        private bool _isVisibleRemarks;

        public string TxtTitle
        {
            get => _txtTitle;
            set
            {
                _txtTitle = value;
                OnPropertyChanged(nameof(TxtTitle));
            }
        }
        public string TxtDetail
        {
            get => _txtDetail;
            set
            {
                _txtDetail = value;
                OnPropertyChanged(nameof(TxtDetail));
            }
        }
        public string TxtImageIntro
        {
            get => _txtImageIntro;
            set
            {
                _txtImageIntro = value;
                OnPropertyChanged(nameof(TxtImageIntro));
            }
        }
        public string TxtReason
        {
            get => _txtReason;
            set
            {
                _txtReason = value;
                OnPropertyChanged(nameof(TxtReason));
            }
        }
        public string TxtRemarks
        {
            get => _txtRemarks;
            set
            {
                _txtRemarks = value;
                OnPropertyChanged(nameof(TxtRemarks));
            }
        }
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Starts true, but both the constructor and Loading recompute it from DocumentModel.
        /// </summary>
        private bool _isVisibleIntroGrid = true;
        public bool IsVisibleIntroGrid
        {
            get => _isVisibleIntroGrid;
            set
            {
                _isVisibleIntroGrid = value;
                OnPropertyChanged(nameof(IsVisibleIntroGrid));
            }
        }
        public bool IsVisibleReasonGrid
        {
            get => _isVisibleReasonGrid;
            set
            {
                _isVisibleReasonGrid = value;
                OnPropertyChanged(nameof(IsVisibleReasonGrid));
            }
        }
        public bool IsVisibleRemarks
        {
            get => _isVisibleRemarks;
            set
            {
                _isVisibleRemarks = value;
                OnPropertyChanged(nameof(IsVisibleRemarks));
            }
        }

        /// <summary>
        /// A non-null DocumentModel selects intro mode and a non-null DocumentModelStaus selects
        /// reason mode. ImageModel is only passed on to the preview page.
        /// </summary>
        public RequestDocumentModel DocumentModel { get; set; }
        public DocumentEntity DocumentModelStaus { get; set; }
        public RequestDocumentModelOfImages ImageModel { get; set; }
        
        /// <summary>
        /// Read once in the constructor, so a later change to
        /// RegisterDetailModel.Current.IsThaiOnly does not affect this page instance.
        /// </summary>
        private readonly bool thaiOnly;
        /// <summary>
        /// Keeps repeated Next taps from stacking several MessagingCenter subscriptions before a
        /// captured photo arrives. The subscription handler resets it.
        /// </summary>
        private bool takePhotoSubscribed;


        /// <summary>
        /// Intro-mode shortcut that passes a null status entity to the main constructor.
        /// </summary>
        public DigitalLendingOfIntroducePhotoPage(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel):
            this(objDoc, null, imageModel)
        {   
        }
        /// <summary>
        /// Expects at least one of objDoc or objDocStatus to be non-null. If both are null, the
        /// else branch reads DocumentModelStaus.DisplayNameDisplay and throws. The catch then logs
        /// the error and shows a dialog, and BindingContext is never assigned.
        /// </summary>
        public DigitalLendingOfIntroducePhotoPage(RequestDocumentModel objDoc, DocumentEntity objDocStatus, RequestDocumentModelOfImages imageModel)
        {
            try
            {
                thaiOnly = RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly;
                
                DocumentModel = objDoc;
                DocumentModelStaus = objDocStatus;
                ImageModel = imageModel;
                // These flags are set before BindingContext is assigned at the end, so no binding
                // listens yet. The bindings read the values once BindingContext is set.
                IsVisibleIntroGrid = DocumentModel != null;
                IsVisibleReasonGrid = !IsVisibleIntroGrid;

                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                {
                    TakePhotoBtn.Text = DigitalLendingCreditCardResources.introduce_photo_button;
                }


                // Button texts and detail text by case. A credit card applicant gets the standard
                // back and next texts, or their thai-only variants when thaiOnly is set. Any other
                // apply type gets the thai-only back and next texts with the lending detail.
                // Reason mode gets the standard back text and a title built from the take-photo
                // prefix plus the document's display name.
                if (DocumentModel != null)
                {
                    TxtTitle = DocumentModel.RequireDocument.NameDisplay;

                    if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        BackButton.Text = StringResources.button_back;
                        TakePhotoBtn.Text = DigitalLendingResources.introduce_photo_next_button;
                        TxtDetail =                        
                            DigitalLendingCreditCardResources.introduce_photo_detail;

                        if (thaiOnly)
                        {
                            BackButton.Text = DigitalLendingResources.back_thaionly;
                            TakePhotoBtn.Text =
                                DigitalLendingResources.introduce_photo_next_button_thaionly;
                            TxtDetail =                            
                                DigitalLendingCreditCardResources.introduce_photo_detail_thaionly;
                        }                        
                    }
                    else
                    {
                        BackButton.Text = DigitalLendingResources.back_thaionly;
                        TakePhotoBtn.Text =
                            DigitalLendingResources.introduce_photo_next_button_thaionly;
                        TxtDetail = DigitalLendingResources.introduce_photo_detail;
                    }
                }
                else
                {                    
                    BackButton.Text = StringResources.button_back;
                    TxtTitle = DigitalLendingResources.digital_lending_take_photo + DocumentModelStaus.DisplayNameDisplay;
                    TxtDetail = DigitalLendingResources.digital_lending_request_more_doc_because;
                    TakePhotoBtn.Text =
                        DigitalLendingResources.introduce_photo_next_button;
                }

                // Binds the XAML to this page's own properties rather than a separate view model.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Runs each time the page is shown, including on return from the preview page, so the
        /// content is rebuilt on every appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Not awaited, so an exception inside the queued work never reaches this catch.
                // Loading sends all UI work to the main thread itself.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Queues two main-thread actions in order: the spinner turns on, then the content is
        /// built. It returns a completed task at once, without waiting for either action. The
        /// spinner turns off only after the content task has been awaited.
        /// </summary>
        private Task Loading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsIndicatorRunning = true;
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Recomputed from the current DocumentModel, because the page can reappear after
                // OnSave has replaced it.
                IsVisibleIntroGrid = DocumentModel != null;
                IsVisibleReasonGrid = !IsVisibleIntroGrid;

                if (IsVisibleIntroGrid)
                {
                    await CreateContent();
                }
                else if (IsVisibleReasonGrid)
                {
                    await CreateContentStatus();
                }

                BindingContext = this;
                IsIndicatorRunning = false;
            });

            return Task.FromResult(true);
        }

        /// <summary>
        /// Matches DocCode against fixed groups, ignoring case, and the first group that matches
        /// wins. For example, "bs3" falls into the first-booking group and gets PathImgFirstBooking
        /// at 211 wide by 214 high. A code in no group gets the default image at the same size.
        /// Only the ID-card and codeSup branches set TxtImageIntro.
        /// </summary>
        private Task CreateContent()
        {
            try
            {
                var introType = DocumentModel.RequireDocument.DocCode;
                Helper.ConvertToDigitalLendingType(DocumentModel.RequireDocument.ApplyType.Value);
                var codeIdCard = new[] { "CID", "PLOAN01" };
                var codeFirstBooking = new[] { "PLOAN03", "BBP", "BS3", "BS6" };
                var codeSlip = new[] { "PLOAN02", "PSL" };
                var codeSup = new[] { "SID" };
                // FirstOrDefault(...) != null serves as a case-insensitive "contains" test. A null
                // introType matches nothing, because Equals with a null argument returns false.
                if (codeIdCard.FirstOrDefault(o => o.Equals(introType, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    // Starts with the loan text and switches to the credit card text (thai-only or
                    // not) when the current application is a credit card.
                    TxtImageIntro = DigitalLendingResources.introduce_photo_detail_idcard;
                    if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        TxtImageIntro = thaiOnly ?
                            DigitalLendingCreditCardResources.introduce_photo_detail_idcard_thaionly :
                            DigitalLendingCreditCardResources.introduce_photo_detail_idcard;
                    }

                    ImageIntro.Source = ImageSource.FromResource(PathImgIdCard);
                    ImageIntro.HeightRequest = 157;
                    ImageIntro.WidthRequest = 242;
                }
                else if (codeFirstBooking.FirstOrDefault(o => o.Equals(introType, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    ImageIntro.Source = ImageSource.FromResource(PathImgFirstBooking);
                    ImageIntro.HeightRequest = 214;
                    ImageIntro.WidthRequest = 211;
                }
                else if (codeSlip.FirstOrDefault(o => o.Equals(introType, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
                    ImageIntro.HeightRequest = 214;
                    ImageIntro.WidthRequest = 211;
                    // Only the slip group shows a remarks line. Nothing on this page sets
                    // IsVisibleRemarks back to false.
                    TxtRemarks = DigitalLendingResources.introduce_photo_slip_remarks;
                    IsVisibleRemarks = true;
                }                
                else if(codeSup.FirstOrDefault(o => o.Equals(introType, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    // The codeSup layout hides the first spacer and offers two alternatives, an ID
                    // card image and a passport image. Both are 218 wide by 143 high, with an "or"
                    // label between them.
                    FirstSpace.IsVisible = false;

                    ImageIntro.Source = ImageSource.FromResource(PathImgSupIdCard);
                    ImageIntro.HeightRequest = 143;
                    ImageIntro.WidthRequest = 218;
                    TxtImageIntro = thaiOnly ?
                        DigitalLendingCreditCardResources.introduce_photo_detail_sup_idcard_thaionly :
                        DigitalLendingCreditCardResources.introduce_photo_detail_sup_idcard;

                    OrLabel.IsVisible = true;
                    ImageExtra.IsVisible = true;
                    ImageExtraLabel.IsVisible = true;
                    ImageExtra.Source = ImageSource.FromResource(PathImgSupPassport);
                    ImageExtra.HeightRequest = 143;
                    ImageExtra.WidthRequest = 218;
                    OrLabel.Text = thaiOnly ?
                        DigitalLendingCreditCardResources.introduce_photo_detail_or_thaionly :
                        DigitalLendingCreditCardResources.introduce_photo_detail_or;
                    ImageExtraLabel.Text = thaiOnly ?
                        DigitalLendingCreditCardResources.introduce_photo_detail_sup_passport_thaionly :
                        DigitalLendingCreditCardResources.introduce_photo_detail_sup_passport;
                }
                else
                {
                    ImageIntro.Source = ImageSource.FromResource(PathImgDefault);
                    ImageIntro.HeightRequest = 214;
                    ImageIntro.WidthRequest = 211;
                }
            }
            catch (Exception ex)
            {
                // Any failure falls back to the default image at 211 by 214. Texts already
                // assigned before the failure stay as they are.
                Helper.DebugError(this, ex);
                ImageIntro.Source = ImageSource.FromResource(PathImgDefault);
                ImageIntro.HeightRequest = 214;
                ImageIntro.WidthRequest = 211;
            }

            return Task.FromResult(true);
        }
        /// <summary>
        /// Builds TxtReason as a numbered list. With a non-empty status DocCode, only reasons whose
        /// DocType equals it (case-sensitive) are listed. For example, types A, B, A with code A
        /// give "1. first\n2. third\n". With no code, every reason is listed. If the reason list is
        /// null or empty, TxtReason keeps its previous value. If no reason matches, it becomes
        /// empty. Any exception, such as a null RegisterStatusDetailModel.Current, is only logged.
        /// </summary>
        private Task CreateContentStatus()
        {
            try
            {
                var introType = DocumentModelStaus?.DocCode;
                if (!string.IsNullOrEmpty(introType))
                {
                    if (RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList != null &&
                        RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason.Count > 0)
                    {
                        TxtReason = "";
                        var index = 1;
                        foreach (var item in RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason)
                        {
                            if (item.DocType == introType)
                            {
                                // "#0" prints the index with at least one digit, and each entry
                                // ends with a newline.
                                TxtReason += index.ToString("#0") + ". " + item.NameDisplay + "\n";
                                index++;
                            }
                        }
                    }
                }
                else if (RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList != null &&
                         RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason.Count > 0)
                {
                    TxtReason = "";
                    var index = 1;
                    foreach (var item in RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList.DGLPLoanReason)
                    {

                        TxtReason += index.ToString("#0") + ". " + item.NameDisplay + "\n";
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// async void event handler, so this try/catch is the only place where a failure in
        /// TakePhoto is reported to the user.
        /// </summary>
        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await TakePhoto();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Camera and storage permissions are checked separately, and each is requested only when
        /// it is not already granted. Both must end up granted, or the user sees the "Camera not
        /// allow" alert and nothing is captured.
        /// </summary>
        private async Task TakePhoto()
        {
            var cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if(cameraStatus != PermissionStatus.Granted)
            {
                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                cameraStatus = results[Permission.Camera];
            }

            var storageStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = results[Permission.Storage];
            }

            if (cameraStatus != PermissionStatus.Granted ||
                storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            // Subscribes before the Android capture request is sent, so the reply cannot arrive
            // unheard. The handler queues the unsubscribe and the flag reset on the main thread.
            // It then calls OnPhotoTaken right away on whatever thread delivered the message,
            // without waiting for that queued work.
            if (!takePhotoSubscribed)
            {
                takePhotoSubscribed = true;
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured", (s, attachment) =>
                {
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
                // The Android capture is requested by message with payload 0. The result comes
                // back only through the "profile_photo_captured" subscription above, not as a
                // return value.
                MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
            }
            else
            {
                // IsCameraAuthorizationStatus has three states: false stops with an alert, true
                // proceeds, and null on iOS with major version above 7 asks IPhotoService for
                // access first. A null on other platforms proceeds without asking.
                var cameraAuthorized = DeviceInfo.Current.IsCameraAuthorizationStatus;
                if (cameraAuthorized != null && !(bool)cameraAuthorized)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }

                var photoAuthorized = false;
                var requestPhotoAuthorized = false;
                if (cameraAuthorized == null &&
                    DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                {
                    photoAuthorized = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                    requestPhotoAuthorized = true;
                }
                if (requestPhotoAuthorized && !photoAuthorized)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }

                OnPhotoTaken(await DependencyService.Get<IPhotoService>().TakePhoto());
            }
        }

        /// <summary>
        /// A cancelled attachment is ignored, and one without permission shows an alert. Otherwise
        /// the attachment is resized with 1600 by 1600 bounds and the preview page is pushed. The
        /// back text is the request-document text in reason mode, the thai-only or standard back
        /// text for a credit card intro, and null otherwise. This page goes in as the callback, so
        /// the preview page's choices come back through OnRetake, OnSave and OnBack.
        /// </summary>
        private async void OnPhotoTaken(Attachment attachment)
        {
            if (!attachment.IsCancel)
            {
                if (attachment.IsPermission)
                {
                    try
                    {
                        PhotoService.ResizePhoto(attachment, 1600, 1600);

                        string backButtonText = null;
                        if (DocumentModelStaus != null)
                        {
                            backButtonText = DigitalLendingResources.digital_lending_register_request_document;
                        }
                        else if(RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                        {
                            backButtonText = thaiOnly ?
                                DigitalLendingResources.back_thaionly :
                                StringResources.button_back;
                        }

                        await Navigation.PushAsync(new DigitalLendingOfPreviewFormBackPage(
                            DocumentModel,
                            DocumentModelStaus, 
                            ImageModel, 
                            attachment, 
                            this,
                            backButtonText));
                    }
                    catch (Exception ex)
                    {
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
                }
                else
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                }
            }
        }

        /// <summary>
        /// On Android the preview page is removed only after a one-second background delay, on the
        /// main thread, while the camera opens immediately. Any error from that removal is
        /// swallowed. On other platforms the preview page is popped without animation before the
        /// camera opens. TakePhoto exceptions are not caught in this async void method.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Task.Run(async () => {
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() => {
                        try
                        {
                            DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormBackPage>(this);
                        }
                        catch(Exception) { }
                    });
                });
            }
            else
            {
                await page.Navigation.PopAsync(false);
            }

            await TakePhoto();
        }

        /// <summary>
        /// Replaces the model with the matching entry from shared state, so the list page sees the
        /// updated document. A loan matches by DocMapId in Page0's list and any other apply type in
        /// the credit card list, while status mode matches by DocCode ignoring case. First throws
        /// when nothing matches, and the catch shows an error dialog. RegisterDetailModel.Current
        /// is read here without a null check.
        /// </summary>
        public async void OnSave(ContentPage page)
        {
            try
            {          
                if (DocumentModel != null)
                {
                    DocumentModel = RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan ? 
                        RegisterDetailModel.Current.Page0.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId) :
                        RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);

                    var listPage = new DigitalLendingOfListPhotoPage(DocumentModel, null);
                    await Navigation.PushAsync(listPage);
                }
                else if (DocumentModelStaus != null)
                {
                    DocumentModelStaus = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList.Document.First(o =>
                        o.DocCode.Equals(DocumentModelStaus.DocCode, StringComparison.OrdinalIgnoreCase));

                    var listPage = new DigitalLendingOfListPhotoPage(null, DocumentModelStaus);                    
                    await Navigation.PushAsync(listPage);
                }

                // Runs after the list page has been pushed and removes the preview page and this
                // page from beneath it, so Back from the list page skips the capture flow.
                DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormBackPage>(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfIntroducePhotoPage>(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Removes this page type and every page type of the photo flow from the navigation stack
        /// while a waiting sign is shown. The finally block always removes the sign, even after an
        /// error dialog.
        /// </summary>
        public async void OnBack(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfIntroducePhotoPage>(this);

                DigitalLendingPage.RemovePage<DigitalLendingOfTakePhotoDocPage>(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormPage>(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormBackPage>(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfPhotoViewPage>(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfListPhotoPage>(this);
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
    }
}
