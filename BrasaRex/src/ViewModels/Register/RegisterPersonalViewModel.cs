/*
 * Backs the personal-info page of registration. It holds the parameter object passed in at
 * navigation and enables Next only when a shown email field is filled. On Next it validates the
 * email and hands control to the parameter's success handler. It also drives profile-photo
 * changes: an action sheet picks camera, gallery or default, then permission checks send a
 * MessagingCenter request. Replies come back through subscriptions made in the constructor. A
 * picked or captured image goes to a crop page, and the crop result becomes both the shown image
 * and ProfileImageBase64.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using BrasaRex.Annotations;
using BrasaRex.DTO;
using BrasaRex.Localization;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.AccountInfo.Validation;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Register;
using Plugin.Permissions;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register
{
    public class RegisterPersonalViewModel : ViewModelBase
    {
        /// <summary>
        /// Sent as the mode with every select and capture request from this class.
        /// </summary>
        public const int ProfileImageMode = 1;
        public const int CoverImageMode = 2;

        private RegisterPersonalParam param;

        public ICommand EntryEmailShowErrorCommand { get; set; }
        /// <summary>
        /// Stays null until a crop result arrives and is reset to null when the default photo is
        /// restored. The CASAWOCard register confirm action sends it to the service.
        /// </summary>
        public string ProfileImageBase64 { get; private set; }

        public RegisterPersonalParam Param
        {
            get => param;
            set => SetProperty(ref param, value);
        }
        public ICommand ImageProfileCommand { get; }

        // Images
        private readonly ImageSource defaultImageProfile = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");

        public RegisterPersonalViewModel()
        {
            // The command can run while no parameter is set. Once a parameter is set, it runs only
            // when the parameter allows changing the profile image.
            ImageProfileCommand = new Command(async () => await ImageProfileExecute(), () => Param == null || Param.CanChangeImageProfile);
            // The subscriptions use this instance as subscriber, so photo replies are handled from
            // construction on.
            InitializeProfileImageMessagingCenter();
        }
        public override Task InitializeAsync(object navigationData)
        {
            // Navigation data of any other type leaves Param unset, so CanNextExecute stays false.
            if (navigationData is RegisterPersonalParam param && param != null)
            {
                Param = param;
                // Any property change on the parameter, such as a typed email, re-raises
                // NextCommand so its enabled state is checked again.
                Param.PropertyChanged += (sender, e) => RefreshCanNextExecute();

                // An image supplied by the caller is kept, and the bundled default is used only
                // when none is given.
                if (Param.ImageProfile == null)
                {
                    Param.ImageProfile = defaultImageProfile;
                }
                RefreshCanNextExecute();
            }
            return Task.FromResult(true);
        }

        public override void AppearingExecute()
        {
            // Lets the parameter react to the page appearing. The null-conditional makes this do
            // nothing before InitializeAsync has set a parameter.
            param?.OnPageAppearing(this); 
        }

        public override async void NextExecute()
        {
            // The busy flag stops a second tap from running validation and confirmation twice at
            // the same time.
            if (IsBusy) return;
            IsBusy = true;

            // Show Popup
            FullWaitingSign.ShowWaitingSign(Page);
            // Every exception is caught here, so the waiting sign is still removed and the busy
            // flag cleared afterwards.
            try
            {
                if (await ValidateData())
                {
                    // The success handler is whatever the caller attached to the parameter, such
                    // as the handler that forwards to a confirm action.
                    await Param.OnAfterValidateDataSuccess(Page, this);
                }
            }
            catch (Exception) { }

            // Hide Popup
            FullWaitingSign.RemoveWaitingSign(Page);
            IsBusy = false;
        }

        /// <summary>
        /// Example: with the email field shown and Email empty, Next is disabled. With the field
        /// hidden, Next is enabled as soon as a parameter exists.
        /// </summary>
        public override bool CanNextExecute() => Param != null && (Param.IsShowEntryEmail ? !Param.Email.IsNullOrEmpty() : true);

        private void RefreshCanNextExecute() => OnPropertyChanged(nameof(NextCommand));



        private async Task<bool> ValidateData()
        {
            //Remove ZWSP characters
            Param.Email = !string.IsNullOrEmpty(Param.Email) ? Param.Email.Replace("\u200B", "") : "";

            // The pattern is checked only when the email field is shown, so a hidden field passes
            // even with an empty email.
            if (Param.IsShowEntryEmail && !AccountInfoValidations.PatternEmail.IsMatch(Param.Email))
            {
                // Asks the view to flag the email entry before the alert is shown. Nothing happens
                // if no view has set the command.
                this.EntryEmailShowErrorCommand?.Execute(true);
                await Page.DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                return false;
            }
            return true;
        }

        private async Task ImageProfileExecute()
        {

            try
            {

                var takePhotoChoice = StringResources.Action_Image_Choice_take_photo;
                var choosePhotoChoice = StringResources.Action_Image_Choice_choose_library;
                var restoreDefaultPhotoChoice = StringResources.Action_Image_Choice_restore_default_photo;
                // The sheet returns the chosen button text, so the choice is found by comparing
                // against the same strings. Cancel or dismiss matches none of them and changes
                // nothing.
                var action = await Page.DisplayActionSheet(
                    StringResources.Action_Image_Title_change_profile_photo,
                    LoginResources.login_language_cancel,
                    null,
                    takePhotoChoice,
                    choosePhotoChoice,
                    restoreDefaultPhotoChoice);

                if (action == takePhotoChoice)
                {
                    OpenCamera();
                }
                else if (action == choosePhotoChoice)
                {
                    OpenGallery();
                }
                else if (action == restoreDefaultPhotoChoice)
                {
                    // Restoring the default changes the image and drops any earlier crop.
                    this.Param.ImageProfile = this.defaultImageProfile;
                    this.ProfileImageBase64 = null;
                }
            }
            catch (Exception) { }
        }

        private void InitializeProfileImageMessagingCenter()
        {
            try
            {
                // After a library pick, a permitted attachment opens the crop page modally with
                // mode 1, the same value as ProfileImageMode.
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_selected", async (sender, attachment) =>
                {
                    if (attachment.IsPermission)
                    {
                        await Page.Navigation.PushModalAsync(new CropImage(attachment, 1));
                    }
                    else
                    {
                        await Page.DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                    }
                });

                // Reply to a photo-library authorization request. When access is granted, it waits
                // 500 ms and then sends the select request itself.
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_photo_library", async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send<object, int>(this, "profile_photo_select_file", ProfileImageMode);
                    }
                    else
                    {
                        await Page.DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                    }
                });


                // Works like the library-pick handler, but for a captured photo, with camera
                // wording on refusal.
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured", async (sender, attachment) =>
                {
                    if (attachment.IsPermission)
                    {
                        await Page.Navigation.PushModalAsync(new CropImage(attachment, 1));
                    }
                    else
                    {
                        await Page.DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    }
                });

                // Reply to a camera authorization request. When access is granted, it sends a
                // capture request after a 500 ms wait.
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_camera", async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", ProfileImageMode);
                    }
                    else
                    {
                        await Page.DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    }
                });
            

                // Every crop result, whether from the camera or the library, ends here and
                // replaces the profile image.
                MessagingCenter.Subscribe<object, Attachment>(this, "crop_image_result", (sender, attachment) =>
                {                    
                        SubscribeCorpImageResult(attachment);
                });
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Sets the shown image and the base64 copy from the same source. That source is the
        /// in-memory bytes when Data is set, and otherwise the file named by DataFile, read through
        /// the platform file service.
        /// </summary>
        private async Task SubscribeCorpImageResult(Attachment attachment)
        {
            try
            {


                byte[] imagebyte = null;
                if (attachment.Data != null)
                {
                    // The stream factory creates a new MemoryStream on each call, so the image can
                    // be loaded more than once from the same bytes.
                    Param.ImageProfile = ImageSource.FromStream(() => new MemoryStream(attachment.Data));
                    imagebyte = attachment.Data;
                }
                else
                {
                    var ServiceFile = DependencyService.Get<IFileService>();
                    // The shown image reopens the file on each load, while the bytes for upload
                    // are read once below.
                    Param.ImageProfile = ImageSource.FromStream(() => 
                    {
                        return ServiceFile.OpenFileInput(attachment.DataFile);
                    });
                    imagebyte = ServiceFile.ReadFile(attachment.DataFile);
                }
                // Base64 encoding runs on a worker thread, and ProfileImageBase64 is assigned
                // there once encoding finishes.
                await Task.Run(() => {
                    ProfileImageBase64 = Convert.ToBase64String(imagebyte);

                }).ConfigureAwait(false);

            }
            catch (Exception) { }
        }

        private async void OpenGallery()
        {
            // A status of false shows the alert at once. True or null go on to send the request.
            var photoAuthen = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
            if (photoAuthen != null && photoAuthen == false)
            {
                await Page.DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
            }
            else
            {
                // On Android the select request is sent without further checks.
                if (Device.RuntimePlatform == Device.Android)
                {
                    MessagingCenter.Send<object, int>(this, "profile_photo_select_file", ProfileImageMode);
                }
                else
                {
                    var isSubscribered = false;
                    bool isPhotoLibraryAuthorized = false;
                    // Authorization is requested only when the status is null, the platform is iOS
                    // and the major version is above 7.
                    if (photoAuthen == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                    {
                        isPhotoLibraryAuthorized = await PhotoService.RequestPhotoLibraryAuthorized();
                        isSubscribered = true;
                    }
                    // Example: on iOS 10 with a null status, a refused request shows the alert. A
                    // granted request, or any case where no request was made, sends the select
                    // request.
                    if (isSubscribered && !isPhotoLibraryAuthorized)
                    {
                        await Page.DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                    }
                    else
                    {
                        MessagingCenter.Send<object, int>(this, "profile_photo_select_file", ProfileImageMode);
                    }
                }
            }
        }

        private async void OpenCamera()
        {
            // Camera and storage are each checked and, if not granted, requested. Both must end
            // granted for the capture request to be sent.
            var statusCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
            if (statusCamera != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var statusCameraResult = await CrossPermissions.Current.RequestPermissionsAsync(
                    Plugin.Permissions.Abstractions.Permission.Camera);
                // The status returned by the request replaces the earlier check for the final
                // decision.
                statusCamera = statusCameraResult[Plugin.Permissions.Abstractions.Permission.Camera];
            }
            var statusStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            if (statusStorage != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var statusStorageResult = await CrossPermissions.Current.RequestPermissionsAsync(
                    Plugin.Permissions.Abstractions.Permission.Storage);
                statusStorage = statusStorageResult[Plugin.Permissions.Abstractions.Permission.Storage];
            }
            if (statusCamera != Plugin.Permissions.Abstractions.PermissionStatus.Granted || statusStorage != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await Page.DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
            }
            else
            {
                MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", ProfileImageMode);
            }
        }
    }
}
