/*
 * Drives a page for editing a saved transfer favorite: its nickname and its picture. The
 * constructor binds the supplied view model and subscribes to MessagingCenter messages so that
 * photo-library and camera permission answers, picked or captured photos and crop results all flow
 * back into the page. Picking an image pushes a crop page, and its result sets both the view
 * model's image and the _flagImageProfile field. Saving validates the nickname, calls the view
 * model's update, then writes or deletes the local picture file according to that flag. After a
 * successful save, all five subscriptions are removed and the page is popped.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels.TransferSwift;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwiftFavoriteEditPage : ContentPage
    {
        /// <summary>
        /// View model passed to the constructor; it holds the nickname text, the favorite record
        /// and the displayed bank image.
        /// </summary>
        SwiftFavoriteEditPageViewModel vm;
        /// <summary>
        /// Holds the last UpdateFavorite result, which is checked for null or error before any file
        /// work.
        /// </summary>
        ResultEntity resultEntity;
        bool _initialForm = true;
        /// <summary>
        /// Records the picture choice to apply on save: 0 leaves the file alone, 1 copies
        /// "CorpImage.jpg" over the favorite's local file after a crop, and 2 deletes that file
        /// after the default icon is restored.
        /// </summary>
        int _flagImageProfile;
        /// <summary>
        /// File service resolved once from the DependencyService and used to open a cropped image
        /// when it arrives as a file rather than as bytes.
        /// </summary>
        private readonly IFileService _fileInfo = DependencyService.Get<IFileService>();
        public SwiftFavoriteEditPage(SwiftFavoriteEditPageViewModel viewModel)
        {
            vm = viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = vm;
            SaveButton.IsEnabled = true;
            // Subscriptions are registered here, so a page that is never saved keeps them, because
            // only LogOutAndClose removes them.
            AfterInitialForms();
        }
        private void AfterInitialForms()
        {

            try
            {
                // A picked photo with permission opens the crop page, and the cropped picture
                // comes back through "crop_image_result_fav".
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_selected",
                async (sender, attachment) =>
                {
                    if (attachment.IsPermission)
                    {
                        await Navigation.PushModalAsync(new CropImage(attachment, 3));
                    }
                    else
                    {
                        await DisplayAlert("Select Image",
                            "Photo Library not allow",
                            StringResources.button_ok);
                    }


                });
                // A positive photo-library answer waits half a second before asking for the file
                // picker.
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_photo_library",
                async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await System.Threading.Tasks.Task.Delay(500);
                        MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                    }
                    else
                    {
                        await DisplayAlert("Select Image",
                            "Photo Library not allow",
                            StringResources.button_ok);
                    }


                });
                // Same flow as a picked photo, but for a camera capture.
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured",
                async (sender, attachment) =>
                {
                    if (attachment.IsPermission)
                    {
                        await Navigation.PushModalAsync(new CropImage(attachment, 3));
                    }
                    else
                    {
                        await DisplayAlert("Capture Image",
                            "Camera not allow",
                            StringResources.button_ok);
                    }


                });
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_camera",
                async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await System.Threading.Tasks.Task.Delay(500);
                        // The camera authorization answer sends the capture request
                        // ("profile_photo_cature_image").
                        MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
                    }
                    else
                    {
                        await DisplayAlert("Capture Image",
                            "Camera not allow",
                            StringResources.button_ok);
                    }


                });
                // Every crop result marks the picture for saving, even one that arrives without
                // data bytes and is read from its file path instead.
                MessagingCenter.Subscribe<object, Attachment>(this, "crop_image_result_fav",
                (sender, attachment) =>
                {
                    _flagImageProfile = 1;
                    if (attachment.Data != null)
                    {
                        // The stream factory builds a new MemoryStream on each call, so the image
                        // can be reloaded from the same byte array.
                        vm.FavImageBank = ImageSource.FromStream(() => { return new System.IO.MemoryStream(attachment.Data); });
                    }
                    else
                    {
                        vm.FavImageBank = ImageSource.FromStream(() => { return _fileInfo.OpenFileInput(attachment.DataFile); });
                    }
                });
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Removes all five subscriptions made in AfterInitialForms before popping, so a later page
        /// instance does not share their handlers.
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
        /// Re-registers only the crop handler, clearing any previous one first; unlike the one in
        /// AfterInitialForms, it removes itself after the first result and does not set
        /// _flagImageProfile.
        /// </summary>
        private void RegisSubscribeCorpImageResultxx() {
            UnregisSubscribeCorpImageResult();
            MessagingCenter.Subscribe<object, Attachment>(this, "crop_image_result_fav",
            (sender, attachment) =>
            {
                if (attachment.Data != null)
                {
                    vm.FavImageBank = ImageSource.FromStream(() => { return new System.IO.MemoryStream(attachment.Data); });
                }
                else
                {
                    vm.FavImageBank = ImageSource.FromStream(() => { return _fileInfo.OpenFileInput(attachment.DataFile); });
                }
                UnregisSubscribeCorpImageResult();
            }
            );
        }
        private void UnregisSubscribeCorpImageResult() {
            MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result_fav");
        }
        /// <summary>
        /// The page is removed on the main thread; a pending push-notification target with PushGoto
        /// 39 and the overview flag set first pushes a fresh main page, then clears both values so
        /// the redirect happens once.
        /// </summary>
        public void BackButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Page mainNavigationPage = Application.Current.MainPage;
                    FullWaitingSign.ShowWaitingSign(this);
                    if (PushNotificationInfo.Current != null && PushNotificationInfo.Current.PushGoto == 39 && PrinoMex.Current.IsNewOverviewGridPage)
                    {
                        if (mainNavigationPage != null)
                        {
                            await mainNavigationPage.Navigation.PushAsync(NavigationUtils.CreateMainPage());
                            mainNavigationPage.Navigation.RemovePage(this);
                        }
                        PrinoMex.Current.IsNewOverviewGridPage = false;
                        PushNotificationInfo.Current = null;
                    }
                    else
                    {
                        Navigation.RemovePage(this);
                    }

                });
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Three outcomes are possible: an empty nickname, a nickname with rejected characters, or
        /// a save followed by file updates and closing the page.
        /// </summary>
        public async void Save_OnClicked(object sender, EventArgs e)
        {
            // Allowed characters for the nickname; anything outside this list, apart from the
            // characters excused below, is reported.
            var strAccept = " @1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙๐กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืุู฿ฺเแโใไๅๆ็่้๋๊์ํ๎๏/%*,-:;.()[]_'?&+!=\"\\";

            // Line breaks and tabs are stripped before checking, so they are never reported as
            // invalid.
            var str = vm.FavoriteInfo.AccNickName.Replace(Environment.NewLine, "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
            var strInvalid = String.Empty;
            // Each rejected character is added once; for example "Ab##" gives strInvalid "#",
            // which the alert shows as "[#]". The NUL character, space and code 160 (non-breaking
            // space) are never reported.
            foreach (var a in str.ToCharArray())
            {
                if (strAccept.IndexOf(a) < 0)
                    if (a != 0 && a != ' ' && a != 160 && !strInvalid.Contains(a.ToString()))
                        strInvalid += a.ToString();
            }
            // An empty nickname is reported first, even if invalid characters were also collected.
            if (ExtentionStaticClass.IsNullOrEmpty(vm.FavoriteInfo.AccNickName))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await DisplayAlert(
                      null,
                      BrasaRex.Resources.FavoriteResources.Favorite_validate_acc_nickname_null,
                      BrasaRex.Resources.StringResources.button_ok);

                });
            }
            else if (!ExtentionStaticClass.IsNullOrEmpty(strInvalid))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await DisplayAlert(
                      null,
                        string.Format(BrasaRex.Resources.TransferSwiftResources.swift_invalid_email, "[" + strInvalid + "]"),
                      BrasaRex.Resources.StringResources.button_ok);

                });
            }
            else
            {
                try
                {
                    IFileService _file = DependencyService.Get<IFileService>();
                    resultEntity = new ResultEntity();
                    FullWaitingSign.ShowWaitingSign(this);
                    // The waiting sign is shown before the update and always removed in finally,
                    // including when UpdateFavorite throws.
                    resultEntity = await vm.UpdateFavorite();
                    string strMessage = "   ";
                    if (resultEntity == null || resultEntity.IsError())
                    {
                        // A null result gets the generic unexpected-error text with a suffix,
                        // while an error result shows its own message.
                        strMessage = resultEntity == null ? StringResources.error_message_unexpected + " (X12)" : resultEntity.ErrorMessage;
                        await Application.Current.MainPage.DisplayAlert("  ", strMessage, TravelCardResources.card_cancel_confirm);
                    }
                    else
                    {
                        // File changes happen only after the server update succeeds, so a failed
                        // save leaves the local picture as it was.
                        if (_flagImageProfile == 1)
                        {
                            var path = vm.FavoriteInfo.LocalFilePath;
                            if (_file.HasFile(path))
                            {
                                _file.DeleteFile(path);
                            }
                            // Any existing file at the favorite's path is deleted, then the crop
                            // output saved as "CorpImage.jpg" is copied there.
                            _file.WriteFile(path, _file.ReadFile("CorpImage.jpg"));
                        }
                        else if (_flagImageProfile == 2)
                        {
                            _file.DeleteFile(vm.FavoriteInfo.LocalFilePath);
                        }
                        // Listeners are told about the edit before the page unsubscribes and pops
                        // itself.
                        MessagingCenter.Send<object>(this, "edit-favorite-success");
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await LogOutAndClose();
                        });
                    }
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }

        }
        /// <summary>
        /// Keeps the nickname to at most 20 characters; typing a 23-character name trims it to the
        /// first 20. The trimmed text is copied into the favorite record, and Save is enabled only
        /// while that text is non-empty.
        /// </summary>
        public void Fav_NickName_OnTextChanged(object sender, EventArgs e)
        {
            int maxlenght = 20;
            if (vm.FavNickNameTransfer.Length > maxlenght)
            {
                vm.FavNickNameTransfer = vm.FavNickNameTransfer.Remove(maxlenght);
            }
            vm.FavoriteInfo.AccNickName = vm.FavNickNameTransfer;
            SaveButton.IsEnabled = !String.IsNullOrEmpty(vm.FavoriteInfo.AccNickName);
        }
        /// <summary>
        /// Offers take photo, choose from library or restore default; cancel or any other choice
        /// does nothing.
        /// </summary>
        protected async void SelectImage_OnTapped(object sender, EventArgs e)
        {
            try
            {
                string[] actionImageProfile = {
                StringResources.Action_Image_Choice_take_photo,
                StringResources.Action_Image_Choice_choose_library,
                StringResources.Action_Image_Choice_restore_default_photo
                };
                string strSelect = await DisplayActionSheet(
                    StringResources.Action_Image_Title_change_profile_photo, LoginResources.login_language_cancel,
                    null, actionImageProfile);

                if (strSelect == actionImageProfile[0])
                {
                    // Camera and storage are each checked and requested only when not yet granted,
                    // and the capture request is sent only when both end up granted.
                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        cameraStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera))[Permission.Camera];
                    }
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    if (storageStatus != PermissionStatus.Granted)
                    {
                        storageStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage))[Permission.Storage];
                    }
                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        await DisplayAlert("Capture Image",
                            "Camera not allow",
                            StringResources.button_ok);
                    }
                    else
                    {
                        MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
                    }


                }
                else if (strSelect == actionImageProfile[1])
                {
                    // A null status means unknown, false means denied, and only a definite false
                    // stops here with an alert.
                    bool? isAuth = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
                    bool flg = false;
                    bool isIOS = false;
                    if (isAuth != null && isAuth == false)
                    {
                        await DisplayAlert("Select Image",
                            "Photo Library not allow",
                            StringResources.button_ok);
                    }
                    else
                    {
                        // Android goes straight to the file picker; the platform's own photo
                        // permission answer then comes back through
                        // "response_autherize_photo_library".
                        if (Device.RuntimePlatform == "Android")
                        {
                            MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                        }
                        else
                        {
                            // On iOS with an unknown status and a major version above 7, the
                            // library permission is asked for explicitly, and a refusal shows the
                            // alert; other cases open the picker.
                            if (isAuth == null
                            && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS
                            && DeviceInfo.Current.MajorVersion > 7)
                            {
                                flg = await PhotoService.RequestPhotoLibraryAuthorized();
                                isIOS = true;
                            }
                            if (isIOS && !flg)
                            {
                                await DisplayAlert("Select Image",
                            "Photo Library not allow",
                            StringResources.button_ok);
                            }
                            else
                            {
                                MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                            }
                        }


                    }
                }
                else if (strSelect == actionImageProfile[2])
                {
                    // Restoring the default marks the local file for deletion on save and shows
                    // the bundled icon right away.
                    _flagImageProfile = 2;
                    vm.FavImageBank = ImageSource.FromResource(TransferSwiftResources.swift_transfer_icon);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
