/*
 * Shows the loan reasons whose ReasonType is 2 as a numbered list, captures a photo of the
 * requested document, and passes it to a preview page that calls back into OnRetake or OnSave. The
 * constructor copies application and document fields into private state and sets the bound title
 * texts. TakePhoto checks camera and storage permissions and then takes one of two routes. On
 * Android it sends a messaging-center request and waits for a "profile_photo_captured" message;
 * elsewhere it awaits the photo service directly. Both routes end in OnPhotoTaken, which resizes
 * the photo and opens the preview modally. OnSave keeps the chosen file name and bytes on the
 * page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDocumentReasonListPage : ContentPage, IDigitalLendingOfPreviewFormPageCallback
    {
        /// <summary>
        /// The setters raise OnPropertyChanged so bound XAML text refreshes whenever SetTitle or
        /// later code assigns a new value.
        /// </summary>
        private string _textTitle;
        public string TextTitle
        {
            get { return _textTitle; }
            set
            {
                _textTitle = value;
                OnPropertyChanged(nameof(TextTitle));
            }
        }

        private string _header;
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        private string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }

        private RequestDocumentModelOfImages ImageModel { get; set; }

        private DTO.DigitalLending.DGLPLoanReasonList _reasonList { get; set; }

        private string _docName { get; set; }

        private bool _isLoadded { get; set; }

        private DigitalLendingDocumentType _docType { get; set; }

        private DGLApplicationEntity _application { get; set; }

        private int _applyType { get; set; }

        private string _refAppId { get; set; }


        private string _citizenId { get; set; }

        private string _docTypeId { get; set; }

        private string _docCode { get; set; }

        private string _fileName { get; set; }

        private string _docReqId { get; set; }

        private byte[] _data { get; set; }

        private int _sequence { get; set; }

        private DTO.Attachment AttachmentObj { get; set; }
        public RequestDocumentModel DocumentModel { get; set; }

        public DigitalLendingOfRegisterDocumentReasonListPage(DTO.DigitalLending.DGLPLoanReasonList reasonlist, string docName, DigitalLendingDocumentType docType, RequestDocumentModel objDocRequest, DGLApplicationEntity application, DocumentEntity doc)
        {
            DocumentModel = objDocRequest;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _application = application;
            _reasonList = reasonlist;
            _docName = docName;
            _docType = docType;
            // ApplyType 1 takes its reference from SMFRefID; every other value takes
            // ZENVARORefID.
            _docReqId = _application.SMFDocReqId;
            if (_application.ApplyType == 1)
                _refAppId = _application.SMFRefID;
            else
                _refAppId = _application.ZENVARORefID;
            _applyType = _application.ApplyType;
            // The citizen id is read once here, so later changes to the current value are not seen
            // by this page.
            _citizenId = PrinoMex.Current.CitizenId;
            _docTypeId = doc.DocTypeID;
            _docCode = doc.DocCode;
            SetTitle();
            // Bindings resolve against this page, so the values SetTitle assigned just above are
            // picked up when the context is set.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs again each time the page reappears, for example after the modal
            // preview closes; the flag stops the reason labels from being added twice.
            if (_isLoadded == false)
            {
                // Numbering counts only the filtered reasons. With reason types [2, 1, 2], the
                // labels read "1. first" and "2. third".
                var index = 1;
                foreach (var r in _reasonList.DGLPLoanReason.Where(o => o.ReasonType == 2))
                {
                    var text = index.ToString() + ". " + r.NameDisplay;
                    var label = new Label()
                    {
                        Text = text,
                        Margin = new Thickness(20, 4)
                    };

                    // A dynamic resource lets the label follow later changes to the style in the
                    // resource dictionary.
                    label.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                    mainStacklayout.Children.Add(label);

                    index++;
                }

                _isLoadded = true;
            }
        }

        /// <summary>
        /// Set while a capture subscription is active, so repeated calls to TakePhoto do not
        /// register the same handler twice.
        /// </summary>
        private bool takePhotoSubscribed = false;

        private void SetTitle()
        {
            TextTitle = DigitalLendingResources.digital_lending_take_photo + _docName;
            Header = DigitalLendingResources.digital_lending_request_more_doc_because;
            ButtonText = DigitalLendingResources.introduce_photo_next_button;
        }

        public async void OnButtonClicked(object sender, EventArgs e)
        {
            await TakePhoto();
        }

        private async Task TakePhoto()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                // RequestPermissionsAsync returns a map of results, and indexing it by Camera
                // picks the new status.
                cameraStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera))[Permission.Camera];
            }

            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                storageStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage))[Permission.Storage];
            }

            // Both permissions must be granted. If either is missing, the user is alerted and no
            // subscription or capture is started.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            if (takePhotoSubscribed == false)
            {
                takePhotoSubscribed = true;
                // The handler removes itself on the main thread and clears the flag, so each
                // subscription serves one captured photo. OnPhotoTaken runs at once without
                // waiting for that removal.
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
                // Android only sends the capture request with argument 0 and returns; the photo
                // comes back through the subscription above.
                MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
                return;
            }

            // Here the nullable status is read three ways: false means denied and stops, null
            // means undetermined, and true goes straight to capture.
            var cameraPermission = DeviceInfo.Current.IsCameraAuthorizationStatus;
            if (cameraPermission.HasValue && !cameraPermission.Value)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }
            else
            {
                bool isPermission = false;
                bool isAuthorize = false;
                if (!cameraPermission.HasValue)
                {
                    // An explicit request is made only for an undetermined status on iOS with a
                    // major version above 7. isAuthorize records that a request was made, so only
                    // a refused request blocks the capture.
                    if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                    {
                        isPermission = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                        isAuthorize = true;
                    }
                }

                if (isAuthorize && !isPermission)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }

                OnPhotoTaken(await DependencyService.Get<IPhotoService>().TakePhoto());
            }
        }

        /// <summary>
        /// A cancelled capture does nothing. A capture without permission shows the same alert as
        /// the checks above.
        /// </summary>
        private async void OnPhotoTaken(DTO.Attachment attachment)
        {
            if (attachment.IsCancel == false)
            {
                if (attachment.IsPermission == true)
                {
                    // The photo is resized with 1600 given for both width and height before it is
                    // previewed.
                    PhotoService.ResizePhoto(attachment, 1600, 1600);

                    // Passing this page as the callback lets the preview call OnRetake or OnSave.
                    await Navigation.PushModalAsync(new DigitalLendingOfPreviewFormPage(attachment, this));
                }
                else {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);

                }
            }
        }

        /// <summary>
        /// On Android the preview is removed from the navigation stack on the main thread after a
        /// one-second delay, and any error there is ignored. TakePhoto does not wait for that
        /// removal. Other platforms pop the preview without animation before capturing again.
        /// </summary>
        public async void OnRetake(ContentPage previewPage)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(1000);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormPage>(this);
                        }
                        catch (Exception)
                        {
                        }
                    });
                });
            }
            else
            {
                await previewPage.Navigation.PopAsync(false);
            }

            await TakePhoto();
        }

        public async void OnSave(ContentPage previewPage, DTO.Attachment attachment)
        {
            // The waiting sign covers the preview page, since that page is the one on screen while
            // saving.
            FullWaitingSign.ShowWaitingSign(previewPage);

            try
            {
                if (attachment.IsPermission == true)
                {
                    await Task.Run(() =>
                    {
                        // Bytes already in memory are used; otherwise they are read from the file
                        // path in DataFile on the background task.
                        byte[] data = attachment.Data == null ? DependencyService.Get<IFileService>().ReadFile(attachment.DataFile) : attachment.Data;

                        _fileName = attachment.DataFile;
                        _data = data;
                        // Sequence is always 1 here, since each save keeps only the single latest
                        // photo.
                        _sequence = 1;

                        // On success the waiting sign is removed from inside the background task.
                        FullWaitingSign.RemoveWaitingSign(previewPage);
                    });
                }

            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(previewPage);
                // Exceptions thrown while reading the file come back through the awaited task and
                // are shown over this page after the sign is removed.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }


        }
    }
}
