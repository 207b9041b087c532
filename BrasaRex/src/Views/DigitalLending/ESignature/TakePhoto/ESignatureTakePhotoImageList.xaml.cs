/*
 * Shows the photos captured for one required document of a lending application, and lets the user
 * add, retake, view and delete them. The photos come from DocumentModel.Images. LoadPhotoData
 * turns them into DataModel rows in PhotoList, which the list view displays. Adding and editing go
 * through TakePhoto, which checks permissions and then captures a photo: on Android through a
 * MessagingCenter message, elsewhere through IPhotoService. OnPhotoTaken then pushes
 * ESignatureTakePhotoSave and passes this page as its callback. After a save or a delete,
 * DocumentModel is read again from the shared IFinDraftModel.Current.TakePhotoDocList by DocCode.
 * For an ID card document in a new application, the page allows at most one photo and locks it
 * once it exists.
 */
using BrasaRex.DB;
using BrasaRex.DTO;
using BrasaRex.DTO.IFin;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.Folder;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views;
using System.Runtime.CompilerServices;

namespace BrasaRex.Views.DigitalLending.ESignature.TakePhoto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureTakePhotoImageList : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
    {
        /// <summary>
        /// Row items for the list view; cleared and rebuilt on each LoadPhotoData call.
        /// </summary>
        public ObservableCollection<DataModel> PhotoList { get; set; } = new ObservableCollection<DataModel>();

        /// <summary>
        /// The document whose photos are listed; after a save or delete it is replaced by the entry
        /// with the same DocCode from the draft's document list.
        /// </summary>
        public RequestDocumentModel DocumentModel { get; set; }

        /// <summary>
        /// The image being captured: a new empty model when adding, or the row's existing model
        /// when editing. It is handed to the save page.
        /// </summary>
        public RequestDocumentModelOfImages  ImageModel { get; set; }

        /// <summary>
        /// Save point passed to IFinHelper.IFinSaveDraft on back and on save, only for a new
        /// application.
        /// </summary>
        private const int lastSavePoint = 30;

        /// <summary>
        /// Embedded resource shown when an image source cannot be created.
        /// </summary>
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png";

        /// <summary>
        /// False for a new photo, true for a retake of an existing one; forwarded to the save page.
        /// </summary>
        private bool _retake;

        /// <summary>
        /// Set while a handler for "profile_photo_captured" is registered, so repeated TakePhoto
        /// calls do not subscribe twice.
        /// </summary>
        private bool takePhotoSubscribed;

        /// <summary>
        /// Trimmed, upper-cased DocCode, used only to tag analytics events.
        /// </summary>
        private string _DocCode;

        private string _editBtn;
        /// <summary>
        /// Text of the row's edit menu item; set to empty when the photo is locked.
        /// </summary>
        public string EditBtn
        {
            get { return _editBtn; }
            set
            {
                _editBtn = value;
                OnPropertyChanged(nameof(EditBtn));
            }
        }

        private string _deleteBtn;
        /// <summary>
        /// Text of the row's delete menu item; set to empty when the photo is locked.
        /// </summary>
        public string DeleteBtn
        {
            get { return _deleteBtn; }
            set
            {
                _deleteBtn = value;
                OnPropertyChanged(nameof(DeleteBtn));
            }
        }

        /// <summary>
        /// Whether this is a new application. It enables draft saving and, together with the ID
        /// card flag, the one-photo lock.
        /// </summary>
        private bool _isNewApp;

        private bool _isDocCodeIdCard;

        private string _photoCounterText;
        /// <summary>
        /// Counter line built from the resource format with the photo count and the document's
        /// MaxNo.
        /// </summary>
        public string PhotoCounterText
        {
            get { return _photoCounterText; }
            set
            {
                _photoCounterText = value;
                OnPropertyChanged(nameof(PhotoCounterText));
            }
        }

        private string _txtTitle;
        public string TxtTitle
        {
            get { return _txtTitle; }
            set
            {
                _txtTitle = value;
                OnPropertyChanged(nameof(TxtTitle));
            }
        }

        private bool _isVisibleAddButton = true;
        /// <summary>
        /// Bound to the add button; hidden in the constructor when the ID card photo is locked.
        /// </summary>
        public bool IsVisibleAddButton
        {
            get
            {
                return _isVisibleAddButton;
            }
            set
            {
                _isVisibleAddButton = value;
                OnPropertyChanged(nameof(IsVisibleAddButton));
            }
        }

        /// <summary>
        /// Fills the bound properties first and sets BindingContext last, so the bindings read
        /// values that are already set. If DocumentModel is null, TxtTitle stays null and the ID
        /// card flag stays false. Any exception is logged and the page is still built.
        /// </summary>
        public ESignatureTakePhotoImageList(RequestDocumentModel objDoc, bool isNewApp)
        {
            try
            {
                DocumentModel = objDoc;
                _isNewApp = isNewApp;
                if (DocumentModel != null)
                {
                    TxtTitle = DocumentModel.RequireDocument.NameTh;
                    _isDocCodeIdCard = ESignatureTakePhotoDocList.IsDocCodeIdCard(DocumentModel.RequireDocument.DocCode);
                }
                _DocCode = Helper.Trim(DocumentModel?.RequireDocument?.DocCode).ToUpper();
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                this.EditBtn = DigitalLendingResources.photo_document_menu_item_edit_thaionly;
                this.DeleteBtn = DigitalLendingResources.photo_document_menu_item_delete_thaionly;

                // An ID card in a new application that already has an image is locked: no add
                // button and blank menu texts. The add, edit and delete handlers repeat this
                // check, so the lock holds even if a control is still reachable.
                if (isNewApp && _isDocCodeIdCard)
                {
                    if (DocumentModel?.Images?.Count > 0)
                    {
                        IsVisibleAddButton = false;
                        this.EditBtn = "";
                        this.DeleteBtn = "";
                    }
                }

                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs each time the page is shown again, so returning from the save or view pages reloads
        /// the list.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Each handler on this page posts the DocCode with a different single flag set
                // among the nine booleans.
                ESignatureTakePhotoDocList.PostAnalyticsTag(_DocCode, true, false, false, false, false, false, false, false, false);
           
                #region Initialize data
                // Loading is started on the thread pool and is not awaited, so OnAppearing returns
                // at once.
                Task.Run(async () =>
                {
                    await Loading();
                });
                #endregion
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        #region Initialize
        /// <summary>
        /// Shows the waiting sign and queues the list rebuild on the main thread.
        /// BeginInvokeOnMainThread does not wait, so the finally block can remove the sign before
        /// the queued rebuild runs.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadPhotoData();
                    BindingContext = this;
                });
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

        
        #endregion

        #region Photo UI
        /// <summary>
        /// First prunes images that have neither a URL nor a local file. The loop walks a ToArray
        /// copy because removing from the list it is enumerating would throw. The rows are then
        /// numbered from 1. Example: three images, where the second has no URL and no file. It is
        /// removed, the other two become "… 1" and "… 2", and the counter shows 2 against MaxNo.
        /// </summary>
        private void LoadPhotoData()
        {
            PhotoList?.Clear();
            if (DocumentModel != null)
            {
                foreach (var Image in DocumentModel.Images.ToArray())
                {
                    if (string.IsNullOrEmpty(Image.ImageUrl) && !DependencyService.Get<IFileService>().HasFile(Image.Filename))
                        DocumentModel.Images.Remove(Image);
                }

                int counter = 0;

                foreach (var image in DocumentModel.Images)
                {
                    counter++;
                    PhotoList?.Add(new DataModel
                    {
                        Document = image,
                        PhotoDetailLine_1 = TxtTitle,
                        PhotoDetailLine_2 = $"{IFinResources.ifintakephotoimagelist_photo_sequence} {counter.ToString()}",
                        ImageShow = image.ImageData != null ? GetImage(image.ImageData) : GetImage(image.Filename)
                    });
                }
            }
            var photoCount = PhotoList?.Count ?? 0;
            var maximumPhotoCount = DocumentModel?.RequireDocument?.MaxNo ?? 0;
            PhotoCounterText = string.Format(IFinResources.ifintakephotoimagelist_photo_counter_text, photoCount, maximumPhotoCount);

            // Clearing ItemsSource before setting it again makes the list view rebind, even though
            // the collection instance is the same.
            photoListView.ItemsSource = null;
            photoListView.ItemsSource = PhotoList;
            // Scrolls to the newest photo; with an empty list, LastOrDefault gives null.
            photoListView.ScrollTo(PhotoList.LastOrDefault(), ScrollToPosition.End, false);
        }

        /// <summary>
        /// The stream factory only runs when the image is loaded. Errors from opening the file
        /// therefore happen at load time, outside this try; the fallback covers only failures in
        /// creating the source.
        /// </summary>
        private ImageSource GetImage(string dataFile)
        {
            try
            {
                return ImageSource.FromStream(() =>
                {
                    return DependencyService.Get<IFileService>().OpenFileInput(dataFile);
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return ImageSource.FromResource(PathImgDefault);
            }
        }

        /// <summary>
        /// A new MemoryStream is made on each factory call, so the image can be loaded more than
        /// once from the same bytes.
        /// </summary>
        private ImageSource GetImage(byte[] dataFile)
        {
            try
            {
                return ImageSource.FromStream(() =>
                {
                    return new MemoryStream(dataFile);
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return ImageSource.FromResource(PathImgDefault);
            }
        }

        #endregion

        #region Take photo UI
        /// <summary>
        /// Uses the draft's shared entry for this DocCode to check the limit. First throws if there
        /// is no entry, which the catch shows as an error. Example: MaxNo 3 with 3 images shows the
        /// max-number alert, and no capture starts.
        /// </summary>
        private async void AddButton_Clicked(object sender, EventArgs e)
        {
            var ck =false;
            try
            {
                if (_isNewApp && _isDocCodeIdCard)
                {
                    if (DocumentModel?.Images?.Count > 0)
                    {
                        return;
                    }
                }
                ESignatureTakePhotoDocList.PostAnalyticsTag(_DocCode, false, false, false, false, false, true, false, false, false);
                if (DocumentModel != null)
                {
                    var doc = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
                    if (doc.Images.Count >= doc.RequireDocument.MaxNo)
                    {
                        ck = true;
                        await CustomActionAlert.DisplayAlert(IFinResources.ifin_photo_document_menu_item_popup_maxno_title, IFinResources.ifin_photo_document_menu_item_popup_maxno_message, IFinResources.ifin_photo_document_menu_item_popup_maxno_btn_ok);
                    }
                }

                if (DocumentModel != null && ck == false)
                {
                    // A fresh image model with _retake false makes the save page treat the capture
                    // as an added photo.
                    this.ImageModel = new RequestDocumentModelOfImages();
                    _retake = false;
                    await TakePhoto();
                }
               
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// For a new application, saves the draft before leaving. The pop is in finally, so the
        /// page closes even when the save fails.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (_isNewApp)
                {
                    await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance, null, null);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Navigate to previous page
                await NavigationUtils.PopPage(this);

                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Removes the intro, save, view-image pages and this list page from the navigation stack,
        /// on the main thread. The waiting sign is removed both in the queued action and in
        /// finally.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                ESignatureTakePhotoDocList.PostAnalyticsTag(_DocCode, false, false, false, false, false, false, false, false, true);
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        DigitalLendingPage.RemovePage<ESignatureTakePhotoIntro>(this);
                        DigitalLendingPage.RemovePage<ESignatureTakePhotoSave>(this);
                        DigitalLendingPage.RemovePage<ESignatureTakePhotoViewImage>(this);
                        DigitalLendingPage.RemovePage<ESignatureTakePhotoImageList>(this);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// The row's DataModel arrives as the menu item's CommandParameter. Its existing image
        /// model is reused and _retake is set, so the capture replaces that photo.
        /// </summary>
        private async void Edit_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_isNewApp && _isDocCodeIdCard)
                {
                    if (DocumentModel?.Images?.Count > 0)
                    {
                        return;
                    }
                }
                ESignatureTakePhotoDocList.PostAnalyticsTag(_DocCode, false, false, false, false, true, false, false, false, false);

                MenuItem menuItem = sender as MenuItem;
                if (menuItem != null)
                {
                    DataModel data = menuItem.CommandParameter as DataModel;
                    if (data != null)
                    {
                        ImageModel = data.Document;
                        _retake = true;
                        await TakePhoto();
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
       
        /// <summary>
        /// Opens a full view of the tapped photo. Resetting SelectedItem to null lets the same row
        /// be tapped again; the event raised by the reset has a null item, which the check skips.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                ESignatureTakePhotoDocList.PostAnalyticsTag(_DocCode, false, false, true, false, false, false, false, false, false);
                DataModel selectedData = e.SelectedItem as DataModel;
                if (selectedData != null)
                {
                    ESignatureTakePhotoViewImage viewImagePage = new ESignatureTakePhotoViewImage(selectedData.PhotoDetailLine_1, selectedData.PhotoDetailLine_2, selectedData.ImageShow);
                    await Navigation.PushAsync(viewImagePage);
                }
                photoListView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// One list row: the underlying image model, two caption lines and the image source shown.
        /// </summary>
        public class DataModel
        {
            public RequestDocumentModelOfImages Document { get; set; }
            public string PhotoDetailLine_1 { get; set; }
            public string PhotoDetailLine_2 { get; set; }
            public ImageSource ImageShow{ get; set; }
        }

        /// <summary>
        /// The lock check sits before the try. Deletion runs only for a destructive menu item and
        /// only after the user confirms in the dialog.
        /// </summary>
        private async void Delete_Clicked(object sender, EventArgs e)
        {
            if (_isNewApp && _isDocCodeIdCard)
            {
                if (DocumentModel?.Images?.Count > 0)
                {
                    return;
                }
            }
            try
            {
                ESignatureTakePhotoDocList.PostAnalyticsTag(_DocCode, false, false, false, false, false, false, false, true, false);
                MenuItem menuItem = sender as MenuItem;
                if (menuItem != null && menuItem.IsDestructive)
                {
                    DataModel model = menuItem.CommandParameter as DataModel;
                    if (model != null)
                    {
                        var answer = await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_delete_confirm_title_thaionly, DigitalLendingResources.photo_document_menu_item_delete_confirm_message_thaionly, DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_yes_thaionly, DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_cancel_thaionly, true, DestructionPosition.Left);
                        if (answer)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            if (DocumentModel != null)
                            {
                                await Delete(model);
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Copies the draft id from IFinModel before asking the file server to delete the image. An
        /// error result is shown, and the local removal below still runs.
        /// </summary>
        private async Task Delete(DataModel model)
        {
            IFinDraftModel.Current.DraftId = IFinModel.Instance.DraftId;
            var DraftId = IFinDraftModel.Current.DraftId;
            var Filename = model.Document.Filename;

            var result = await PrinoMex.Current.Connection.IFinDeleteImageAtFileServer(IFinDraftModel.Current.DraftId, Filename);
            Helper.PrintDebugJSON("", result);
            
            if (result.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, result);
            }
             
            // Removes only the first image whose filename matches, ignoring case, among the
            // entries for this DocCode, then stops.
            foreach (var doc in IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Where(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode))
            {
                var image = doc.Images.FirstOrDefault(o => model.Document.Filename.Equals(o.Filename, StringComparison.OrdinalIgnoreCase));
                if (image != null)
                {
                    doc.Images.Remove(image);
                    break;
                }
            }

            try
            {
                // A failure to delete the local copy is only logged.
                DependencyService.Get<IFileService>().DeleteFile(model.Document.Filename);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }

            // Re-reads the document from the shared draft list so the rebuilt rows match what
            // remains there.
            DocumentModel = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
            LoadPhotoData();
            BindingContext = this;
        }

        #endregion

        #region FunctionAddPhoto
        /// <summary>
        /// Checks camera and then storage permission, requesting each one only if it is not yet
        /// granted. If either ends up not granted, an alert is shown and no capture starts.
        /// </summary>
        async Task TakePhoto()
        {
            PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                cameraStatus = results[Permission.Camera];
            }

            PermissionStatus photoStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (photoStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                photoStatus = results[Permission.Storage];
            }

            if (cameraStatus != PermissionStatus.Granted || photoStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            // The handler unsubscribes itself and clears the flag on the main thread, so each
            // subscription delivers one capture. OnPhotoTaken is called directly from the message
            // callback.
            if (!takePhotoSubscribed)
            {
                takePhotoSubscribed = true;
                MessagingCenter.Subscribe<Object, Attachment>(this, "profile_photo_captured", (s, attachment) =>
                {
                    // Will be called & executed only once.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Unsubscribe<Object, Attachment>(this, "profile_photo_captured");
                        takePhotoSubscribed = false;
                    });
                    OnPhotoTaken(attachment);
                });
            }
            // On Android, the capture is started by a message carrying 0, and the photo comes back
            // through the subscription above. On other platforms, IPhotoService returns it
            // directly.
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Send<Object, int>(this, "profile_photo_cature_image", 0);
            }
            else
            {
                var isAuthorized = DeviceInfo.Current.IsCameraAuthorizationStatus;
                if (isAuthorized != null && !isAuthorized.Value)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                }
                else
                {
                    var isAllow = false;
                    var isExec = false;
                    // A null status is treated as not yet decided. A request is made only on iOS
                    // with a major version above 7; otherwise isExec stays false and the capture
                    // goes ahead.
                    if (isAuthorized == null)
                    {
                        //  1st time must request
                        if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                        {
                            isAllow = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                            isExec = true;
                        }
                    }

                    if (isExec && !isAllow)
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    }
                    else
                    {
                        OnPhotoTaken(await DependencyService.Get<IPhotoService>().TakePhoto());
                    }
                }
            }
        }

        /// <summary>
        /// A cancelled capture is ignored without a message. A granted capture is resized to fit
        /// within 1600 by 1600, then the save page is opened with this page as its callback and the
        /// current ImageModel and retake flag.
        /// </summary>
        private async void OnPhotoTaken(Attachment attachment)
        {
            if (!attachment.IsCancel)
            {
                if (attachment.IsPermission)
                {
                    try
                    {
                        PhotoService.ResizePhoto(attachment, maxWidth: 1600, maxHeight: 1600);

                        await Navigation.PushAsync(new ESignatureTakePhotoSave(DocumentModel, ImageModel, attachment, this, _retake, _isNewApp));
                    }
                    catch (Exception e)
                    {
                        await ErrorUtils.ShowErrorDialog(this, e);
                    }
                }
                else
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                }
            }
        }
        #endregion

        #region ICallback
        /// <summary>
        /// ImageModel and _retake keep their values, so the retake replaces the same photo. On
        /// Android the save page is removed after a one-second delay in the background, while the
        /// capture starts at once. Elsewhere the save page is popped without animation before
        /// capturing.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Task.Run(async () => 
                { 
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try { DigitalLendingPage.RemovePage<ESignatureTakePhotoSave>(this); } catch (Exception) { }
                    });
                });
            }
            else
            {
                await page.Navigation.PopAsync(false);
            }
            await this.TakePhoto();
        }

        /// <summary>
        /// Saves the draft for a new application, re-reads DocumentModel from the draft list, then
        /// removes the save page. The list itself is rebuilt by OnAppearing.
        /// </summary>
        public async void OnSave(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (_isNewApp)
                {
                    await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance, null, null);
                }
                if (DocumentModel != null)
                {
                    DocumentModel = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument?.DocCode);
                }

                DigitalLendingPage.RemovePage<ESignatureTakePhotoSave>(this);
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
        /// Empty: a back callback leaves this page unchanged.
        /// </summary>
        public async void OnBack(ContentPage page)
        {
        }
        #endregion

    }


}
