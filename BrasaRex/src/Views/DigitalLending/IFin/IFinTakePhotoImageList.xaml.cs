/*
 * Shows the photos captured for one required document of the current draft and lets the user view,
 * add, retake and delete them, then finish. LoadPhotoData turns the images of DocumentModel into
 * DataModel rows in PhotoList for the list view. Add and edit both go through TakePhoto and then
 * OnPhotoTaken, which opens IFinTakePhotoSave with this page as its callback; that page answers
 * through OnSave, OnRetake or OnBack. Deletes and lookups work on the shared
 * IFinDraftModel.Current document list, matched by DocCode, and DocumentModel is re-read from it
 * after changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinTakePhotoImageList : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
    {
        /// <summary>
        /// One list row: the image record it shows, two caption lines and the image source loaded
        /// from the local file.
        /// </summary>
        public class DataModel
        {
            public RequestDocumentModelOfImages Document { set; get; }

            public String PhotoDetailLine_1 { set; get; }
            public String PhotoDetailLine_2 { set; get; }
            public ImageSource ImageShow { set; get; }

        }

        /// <summary>
        /// Backing fields for the bindable texts below; each setter raises OnPropertyChanged so the
        /// XAML bindings refresh.
        /// </summary>
        private string _editBtn;
        private string _deleteBtn;
        private string _photoCounterText;
        private string _txtTitle;

        public string EditBtn
        {
            set
            {
                _editBtn = value;
                OnPropertyChanged(nameof(EditBtn));
            }
            get
            {
                return _editBtn;
            }
        }

        public string DeleteBtn
        {
            set
            {
                _deleteBtn = value;
                OnPropertyChanged(nameof(DeleteBtn));
            }
            get
            {
                return _deleteBtn;
            }
        }

        public string PhotoCounterText
        {
            set
            {
                _photoCounterText = value;
                OnPropertyChanged(nameof(PhotoCounterText));
            }
            get
            {
                return _photoCounterText;
            }
        }

        public string TxtTitle
        {
            set
            {
                _txtTitle = value;
                OnPropertyChanged(nameof(TxtTitle));
            }
            get
            {
                return _txtTitle;
            }
        }
       

        /// <summary>
        /// The required document whose images this page lists; it is replaced by the matching draft
        /// entry after a delete or a save.
        /// </summary>
        public RequestDocumentModel DocumentModel { set; get; }
        /// <summary>
        /// Save point passed to every draft save made from this page.
        /// </summary>
        private const int lastSavePoint = 8;
        /// <summary>
        /// Passed to the save page as the retake flag. Edit_Clicked sets it to true with ImageModel
        /// set to an existing image, and AddButton_Clicked sets it to false with a new, empty
        /// ImageModel.
        /// </summary>
        bool _retake = false; 

        /// <summary>
        /// Image record that the next captured photo belongs to; it is handed to IFinTakePhotoSave
        /// together with the attachment.
        /// </summary>
        public RequestDocumentModelOfImages ImageModel { set; get; }
        public ObservableCollection<DataModel> PhotoList { set; get; } = new ObservableCollection<DataModel>();
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png"; 
        /// <summary>
        /// Guards the MessagingCenter subscription in TakePhoto so the capture handler is
        /// registered once; the handler clears it again.
        /// </summary>
        bool takePhotoSubscribed = false;
        /// <summary>
        /// Trimmed, upper-cased document code, used only to tag analytics events from this page.
        /// </summary>
        private string _DocCode = null;
        /// <summary>
        /// Sets the title before InitializeComponent so the first binding pass sees it. Exceptions
        /// are logged and the page is still created, possibly without a title or menu texts.
        /// </summary>
        public IFinTakePhotoImageList(RequestDocumentModel objDoc)
        {
            try
            {
                this.DocumentModel = objDoc;
                

                if (DocumentModel != null)
                {
                    this.TxtTitle = DocumentModel.RequireDocument.NameTh;
                
                }

                // The null-conditional chain covers a null objDoc, which the if above skips.
                _DocCode = Helper.Trim(DocumentModel?.RequireDocument?.DocCode).ToUpper();
               
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                this.EditBtn = BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_edit_thaionly;
                this.DeleteBtn = BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_thaionly;

                // The page binds to itself, so the XAML reads EditBtn, DeleteBtn,
                // PhotoCounterText, TxtTitle and PhotoList from here.
                this.BindingContext = this;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);

            }

        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Page-view analytics fire on every appearance, including a return from the save
                // or viewer page.
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isPage: true);
                // Loading is started on a worker thread and not awaited, so OnAppearing returns at
                // once.
                Task.Run(Loading);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);

            }
        }

        /// <summary>
        /// Shows the waiting sign and posts LoadPhotoData to the main thread, because it touches
        /// the list view and bound properties. The finally block runs once the post is queued, not
        /// after the posted work has finished.
        /// </summary>
        async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadPhotoData();

                    this.BindingContext = this;
                });
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                await ErrorUtils.ShowErrorDialog(this, e);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Rebuilds PhotoList from DocumentModel.Images, prunes unusable entries, updates the
        /// counter text and scrolls to the newest photo.
        /// </summary>
        private void LoadPhotoData()
        {
            //ListView
           PhotoList?.Clear();

            if (DocumentModel != null)
            {
                // Iterates over a copy from ToArray so that removing from Images inside the loop
                // does not break the enumeration. An image is dropped only when it has neither a
                // server URL nor a local file.
                foreach (RequestDocumentModelOfImages doc in DocumentModel.Images.ToArray())
                {
                    if( string.IsNullOrEmpty(doc.ImageUrl) && !DependencyService.Get<IFileService>().HasFile(doc.Filename) )
                    {
                        DocumentModel.Images.Remove(doc);
                    }
                  
                }


                // Numbering starts at 1 and follows the list order; with three images the second
                // caption line reads the sequence label plus " 1", " 2" and " 3".
                int counter = 0;

                foreach (RequestDocumentModelOfImages doc in DocumentModel.Images)
                {
                    counter++;
                    PhotoList?.Add(new DataModel()
                    {
                        Document = doc,
                        PhotoDetailLine_1 = TxtTitle,
                        PhotoDetailLine_2 = BrasaRex.Resources.IFinResources.ifintakephotoimagelist_photo_sequence + " " + counter.ToString(),
                        ImageShow = this.GetImage(doc.Filename),
                    });
                }

            }

            // Counter text: for example, 2 rows and a MaxNo of 5 give the resource format filled
            // with 2 and 5. Both values fall back to 0 when the list or the document is missing.
            int cnt = PhotoList?.Count ?? 0;
            int tot = DocumentModel?.RequireDocument?.MaxNo ?? 0;
            PhotoCounterText = string.Format(BrasaRex.Resources.IFinResources.ifintakephotoimagelist_photo_counter_text, cnt, tot);

            // Setting ItemsSource to null first makes the list view rebind the collection, even
            // though the same instance is assigned again.
            photoListView.ItemsSource = null;
            photoListView.ItemsSource = PhotoList;

            // When the list is empty, LastOrDefault gives null.
            photoListView.ScrollTo(PhotoList.LastOrDefault(), ScrollToPosition.End, false);
        }

        /// <summary>
        /// Builds an image source for a local file. The stream delegate opens the file only when
        /// the image is loaded; the default resource image is returned only if creating the source
        /// itself throws.
        /// </summary>
        private ImageSource GetImage(string dataFile)
        {

            try
            {
                return ImageSource.FromStream(() => DependencyService.Get<IFileService>().OpenFileInput(dataFile));
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);

                return ImageSource.FromResource(PathImgDefault);
            }
        }

        /// <summary>
        /// Starts capture of an additional image unless the document has already reached MaxNo. The
        /// count comes from the draft's own entry for this DocCode, not from PhotoList; First
        /// throws if there is none, and the catch below reports that.
        /// </summary>
        private async void AddButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isAddMore: true);
                if (DocumentModel != null)
                {
                    RequestDocumentModel request_doc = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
                    // For example, with MaxNo 3 and 3 images stored, the limit alert is shown and
                    // no camera is opened.
                    if (request_doc.Images.Count >= request_doc.RequireDocument.MaxNo)
                    {
                        await CustomActionAlert.DisplayAlert(
                            BrasaRex.Resources.IFinResources.ifin_photo_document_menu_item_popup_maxno_title,
                            BrasaRex.Resources.IFinResources.ifin_photo_document_menu_item_popup_maxno_message,
                            BrasaRex.Resources.IFinResources.ifin_photo_document_menu_item_popup_maxno_btn_ok);

                        return;

                    }
                    ImageModel = new RequestDocumentModelOfImages();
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
        /// Saves the local draft, then leaves the page. The pop is in the finally block, so the
        /// page closes even when saving fails and after the error dialog.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                SaveDraft(lastSavePoint);
               

            
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                await NavigationUtils.PopPage(this);
            }

            return;
        }

        /// <summary>
        /// Finishes this document. The waiting sign is shown before the route switch and removed in
        /// the outer finally.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isDone: true);

                switch( IFinSaveDraftModel.Instance.appRoute )
                {
                    // New application route: stamps the draft with the save point, the time and
                    // the current draft id, then saves the draft to the server before anything is
                    // removed.
                    case IFinRoute.NewApp:
                        {
                            var date = DateTime.Now;

                            IFinDraftModel.Current.LatestSavePoint = lastSavePoint;
                            IFinDraftModel.Current.SaveDateTime = DateTime.Now;
                            IFinDraftModel.Current.DraftId = IFinModel.Instance.DraftId;


                            var result = await PrinoMex.Current.Connection.IFinSaveDraftData(
                                IFinDraftModel.Current.DraftId,
                                IFinDraftModel.Current.LatestSavePoint);

                            try
                            {
                                // The local save and the page removal run on the main thread. The
                                // photo flow pages, including this one, are removed only when the
                                // server save succeeded; otherwise the error is shown and the user
                                // stays here.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.ShowWaitingSign(this);
                                    SaveDraft(lastSavePoint);

                                    if (!result.IsError())
                                    {
                                        DigitalLendingPage.RemovePage<IFinTakePhotoIntro>(this);
                                        DigitalLendingPage.RemovePage<IFinTakePhotoSave>(this);
                                        DigitalLendingPage.RemovePage<IFinTakePhotoViewImage>(this);
                                        DigitalLendingPage.RemovePage<IFinTakePhotoImageList>(this);
                                        
                                    }
                                    else
                                    {
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    }
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            catch (Exception)
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            finally
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        }
                        break;

                    // Submit route: no server save; the photo flow pages are removed directly.
                    case IFinRoute.SubmitApp:
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                DigitalLendingPage.RemovePage<IFinTakePhotoIntro>(this);
                                DigitalLendingPage.RemovePage<IFinTakePhotoSave>(this);
                                DigitalLendingPage.RemovePage<IFinTakePhotoViewImage>(this);
                                DigitalLendingPage.RemovePage<IFinTakePhotoImageList>(this);
                            });
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        break;



                }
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
        /// Handles the row's delete menu item. It acts only when the sender is a destructive
        /// MenuItem whose CommandParameter is a row, and only after the user confirms the dialog.
        /// </summary>
        private async void Delete_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isDelete: true);
                if ((sender as MenuItem)?.IsDestructive == true)
                {
                    DataModel model = (sender as MenuItem)?.CommandParameter as DataModel;

                    if (model != null)
                    {
                        bool answer = await CustomActionAlert.DisplayAlert(
                            BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_title_thaionly,
                            BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_message_thaionly,
                            BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_yes_thaionly,
                            BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_cancel_thaionly,
                            true,
                            DestructionPosition.Left,
                            true, true);

                        if (answer)
                        {
                            FullWaitingSign.ShowWaitingSign(this);

                            // Delete reads DocumentModel.RequireDocument, so it is called only
                            // when a document is loaded.
                            if (DocumentModel != null)
                            {
                                await this.Delete(model);
                            }


                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Removes the waiting sign here as well, because a failure in Delete skips the
                // removal above.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }

        }

        /// <summary>
        /// Retakes an existing image: the new photo is bound to that row's image record, and the
        /// retake flag is passed on to the save page.
        /// </summary>
        async void Edit_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isRetake: true);
                if ((sender as MenuItem)?.CommandParameter is DataModel model)
                {
                    ImageModel = model.Document;
                    _retake = true;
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
        /// Opens the full-screen viewer for the tapped row, with both caption lines and the already
        /// built image source.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                IFinTakePhotoDocList.PostAnalyticsTag(_DocCode, isClickUpload: true);
                DataModel model = e.SelectedItem as DataModel;

                if (model != null)
                {
                    IFinTakePhotoViewImage imageView = new IFinTakePhotoViewImage(model.PhotoDetailLine_1, model.PhotoDetailLine_2, model.ImageShow);

                    await Navigation.PushAsync(imageView);
                }

                // Clearing the selection lets the same row be tapped again; otherwise ItemSelected
                // does not fire for an item that is already selected.
                photoListView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

        }

        /// <summary>
        /// Deletes one image in three places: the file server, the shared draft and the local file,
        /// then reloads the list. A server error is shown, but the local removal still goes ahead.
        /// </summary>
        private async Task Delete(DataModel model)
        {
            // Copies the current draft id into the draft model before it is used for the server
            // call.
            IFinDraftModel.Current.DraftId = IFinModel.Instance.DraftId;

            var id = IFinDraftModel.Current.DraftId;

            var path = model.Document.Filename;

            var result = await PrinoMex.Current.Connection.IFinDeleteImageAtFileServer(
                        IFinDraftModel.Current.DraftId,
                        path);

            Helper.PrintDebugJSON("", result);

            if (result.IsError())
            {
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, result);
            }

            // Looks through every draft entry with this DocCode. It removes the first image whose
            // file name matches, ignoring case, and stops after one removal.
            var requests = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Where(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);

            foreach( var req in requests )
            {
                var img = req.Images.FirstOrDefault(o => model.Document.Filename.Equals(o.Filename, StringComparison.OrdinalIgnoreCase));
                if (img != null)
                {
                    req.Images.Remove(img);
                    break;
                }
            }

            // Failure to delete the local file is only logged, so the list still updates.
            try
            {
                DependencyService.Get<IFileService>().DeleteFile(model.Document.Filename);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }

            // Re-reads DocumentModel from the draft so that LoadPhotoData works on the list that
            // was just changed.
            DocumentModel = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);



            LoadPhotoData();

            this.BindingContext = this;
        }

        /// <summary>
        /// Checks and, if needed, requests the camera and storage permissions, then starts capture.
        /// Either permission missing ends with an alert. Results reach OnPhotoTaken by a message on
        /// Android, or from the photo service's return value otherwise.
        /// </summary>
        private async Task TakePhoto()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                cameraStatus = results[Permission.Camera];
            }

            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = results[Permission.Storage];
            }

            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
                return;
            }

            // The handler unsubscribes and clears the flag on the main thread, so one capture
            // produces one callback. The next TakePhoto subscribes again.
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
                // On Android the capture is started by a message, and the photo comes back through
                // the "profile_photo_captured" subscription above.
                MessagingCenter.Send((object)this, "profile_photo_cature_image", 0);
            }
            else if (DeviceInfo.Current.IsCameraAuthorizationStatus == false)
            {
                await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
                return;
            }
            else
            {
                bool granted = false;

                bool checkAuthorised = false;

                // A null authorization status on iOS above major version 7 means the camera access
                // has not been decided yet, so it is asked for here. Any other null status goes
                // straight to capture.
                if (DeviceInfo.Current.IsCameraAuthorizationStatus == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                {
                    granted = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                    checkAuthorised = true;
                }

                if (checkAuthorised == true && granted == false)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
                    return;
                }


                OnPhotoTaken(await DependencyService.Get<IPhotoService>().TakePhoto());
            }
        }
        /// <summary>
        /// Ignores a cancelled capture and shows an alert when the attachment reports no
        /// permission. Otherwise the photo is resized with 1600 by 1600 passed to
        /// PhotoService.ResizePhoto, and the save page is opened with this page as its callback.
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
                        await Navigation.PushAsync(new IFinTakePhotoSave(DocumentModel, ImageModel, attachment, this, _retake));
                    }
                    catch (Exception e)
                    {

                       await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, e);
                    }
                   
                }
                else
                {
                    await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
                }
            }
        }

        /// <summary>
        /// Called by the save page when the user wants to shoot again. On Android the save page is
        /// removed on the main thread after a one-second delay, with errors ignored, while
        /// TakePhoto starts at once. Other platforms pop the save page without animation before
        /// TakePhoto.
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
            {
                await page.Navigation.PopAsync(false);
            }
            await TakePhoto();
        }

        /// <summary>
        /// Called by the save page after the photo is stored: it saves the local draft, re-reads
        /// DocumentModel from the draft by DocCode and removes the save page. The waiting sign is
        /// cleared in the finally block.
        /// </summary>
        public async void OnSave(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                SaveDraft(lastSavePoint);

                if( DocumentModel != null )
                {
                    DocumentModel = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
                }

                DigitalLendingPage.RemovePage<IFinTakePhotoSave>(this);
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

            return;
        }

        /// <summary>
        /// Writes the local draft through IFinHelper, using the save point given.
        /// </summary>
        void SaveDraft(int _lastSavePoint)
        {
            IFinHelper.SaveDraftData(_lastSavePoint);
        }

        /// <summary>
        /// Part of the preview callback contract; coming back from the preview needs no action
        /// here.
        /// </summary>
        public async void OnBack(ContentPage page)
        {
        }

      

    }
}
