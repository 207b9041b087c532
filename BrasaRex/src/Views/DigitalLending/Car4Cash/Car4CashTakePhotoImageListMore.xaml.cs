/*
 * A page that lists the photos captured so far for one required document of a Car4Cash draft, and
 * lets the user add, retake, delete and preview them before saving the draft and moving on.
 * LoadPhotoData rebuilds PhotoList from DocumentModel.Images whenever the page appears and after a
 * delete. Add and Edit set ImageModel and _retake, then call TakePhoto. TakePhoto checks
 * permissions and captures through a MessagingCenter round trip on Android, or through
 * IPhotoService on other platforms. OnPhotoTaken pushes the save page with this page as its
 * callback, and OnSave, OnRetake and OnBack implement that callback. Delete and OnSave re-read
 * DocumentModel from the shared Car4CashDraftModel.Current list by DocMapId, so the page follows
 * the draft's copy of the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Resources;
using System.IO;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoImageListMore : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
    {
        /// <summary>
        /// Embedded resource image shown when a local file is missing or fails to load. It is also
        /// the fallback passed when loading an image from a URL.
        /// </summary>
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png";
        /// <summary>
        /// True when the next capture replaces an existing image (Edit) and false when it adds a
        /// new one (Add). The value is handed to the save page and is left unchanged by OnRetake,
        /// so a retake keeps the mode it started in.
        /// </summary>
        private bool _retake;
        private string _editBtn;
        private string _deleteBtn;
        private string _photoCounterText;
        private string _txtTitle;
        /// <summary>
        /// Stops TakePhoto from subscribing to the capture message twice while an Android capture
        /// is still pending. The message handler clears it after the first delivery.
        /// </summary>
        private bool takePhotoSubscribed;
        /// <summary>
        /// The page is its own BindingContext, so these properties raise OnPropertyChanged with
        /// their own names for the XAML bindings to refresh.
        /// </summary>
        public string EditBtn { get => _editBtn; set { _editBtn = value; OnPropertyChanged("EditBtn"); } }
        public string DeleteBtn { get => _deleteBtn; set { _deleteBtn = value; OnPropertyChanged("DeleteBtn"); } }
        public string PhotoCounterText { get => _photoCounterText; set { _photoCounterText = value; OnPropertyChanged("PhotoCounterText"); } }

        public string TxtTitle
        {
            get => _txtTitle;
            set
            {
                _txtTitle = value;
                OnPropertyChanged("TxtTitle");
            }
        }

        /// <summary>
        /// One row of the photo list. It pairs the draft's image entry with the two caption lines
        /// and with the image source chosen when LoadPhotoData built the row.
        /// </summary>
        public class DataModel
        {
            public RequestDocumentModelOfImages Document { get; set; }
            public string PhotoDetailLine_1 { get; set; }
            public string PhotoDetailLine_2 { get; set; }
            public ImageSource ImageShow { get; set; }
        }

        /// <summary>
        /// The required document whose images are listed. Delete and OnSave may replace it with the
        /// entry from the draft list that has the same DocMapId.
        /// </summary>
        public RequestDocumentModel DocumentModel { get; set; }
        /// <summary>
        /// The image entry the next capture is for: a new empty entry on Add, or the tapped row's
        /// existing entry on Edit.
        /// </summary>
        public RequestDocumentModelOfImages ImageModel { get; set; }
        public ObservableCollection<DataModel> PhotoList { get; set; } = new ObservableCollection<DataModel>();

        /// <summary>
        /// The title is taken from RequireDocument.NameTh only when objDoc is not null. Any
        /// exception here is only logged, so the page is still constructed.
        /// </summary>
        public Car4CashTakePhotoImageListMore(RequestDocumentModel objDoc)
        {
            try
            {
                this.DocumentModel = objDoc;
                if (DocumentModel != null)
                    this.TxtTitle = DocumentModel.RequireDocument.NameTh;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                EditBtn = DigitalLendingResources.photo_document_menu_item_edit_thaionly;
                DeleteBtn = DigitalLendingResources.photo_document_menu_item_delete_thaionly;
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
                base.OnAppearing();
                // Each of the three document codes posts its own page-view name. Any other code,
                // or a null document, posts nothing.
                switch (DocumentModel?.RequireDocument?.DocCode)
                {
                    case "CID":
                        PrinoMex.Current.PostPageView("Car4CashFenlarexTakeCitizenList", "Car4CashApply");
                        break;
                    case "PSL":
                        PrinoMex.Current.PostPageView("Car4CashFenlarexTakeSlipList", "Car4CashApply");
                        break;
                    case "BBP":
                        PrinoMex.Current.PostPageView("Car4CashFenlarexTakeLicenseBookList", "Car4CashApply");
                        break;

                }
                // Not awaited, so the list is rebuilt in the background each time the page
                // appears, including on return from the save or preview page.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        /// <summary>
        /// Shows the waiting sign and queues LoadPhotoData to the main thread, because it touches
        /// the list view. The finally block runs as soon as the work is queued, not when loading
        /// finishes.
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

        private void LoadPhotoData()
        {
            PhotoList?.Clear();
            if (DocumentModel != null)
            {
                // Iterates over an array copy so that entries can be removed from Images inside
                // the loop. An entry is dropped when it has no ImageUrl and no local file, since
                // no image could be shown for it.
                foreach (RequestDocumentModelOfImages doc in DocumentModel.Images.ToArray())
                {
                    if (string.IsNullOrEmpty(doc.ImageUrl) && !DependencyService.Get<IFileService>().HasFile(doc.Filename))
                        DocumentModel.Images.Remove(doc);
                }
                foreach (RequestDocumentModelOfImages doc in DocumentModel.Images)
                {
                    // The URL is used only when ImageUrl is set and no local file exists;
                    // otherwise the local file is read through GetImage. Example: URL set and file
                    // present gives the local file; URL set and file absent gives the URL; neither
                    // was pruned above.
                    PhotoList?.Add(new DataModel
                    {
                        Document = doc,
                        PhotoDetailLine_1 = TxtTitle,
                        PhotoDetailLine_2 = Car4CashResources.car4cashtakephotoimagelist_photo_sequence + " " + doc.Sequence.Value.ToString("N0"),
                        ImageShow = !string.IsNullOrEmpty(doc.ImageUrl) && !DependencyService.Get<IFileService>().HasFile(doc.Filename) ? Helper.GetImageSourceByUrl(doc.ImageUrl, PathImgDefault, false) : GetImage(doc.Filename),
                    });
                }
            }

            // Null PhotoList or MaxNo count as 0. Example: two rows with MaxNo 3 fill the counter
            // format with 2 and 3.
            int? photoCount = PhotoList?.Count ?? 0;
            int? photoMax = DocumentModel?.RequireDocument?.MaxNo ?? 0;

            this.PhotoCounterText = string.Format(Car4CashResources.car4cashtakephotoimagelist_photo_counter_text, photoCount, photoMax);

            // Setting ItemsSource to null first makes the list view rebind, even though the same
            // collection instance is assigned again.
            this.photoListView.ItemsSource = null;
            this.photoListView.ItemsSource = PhotoList;
        }

        /// <summary>
        /// Returns a lazy stream source for an existing local file. A missing file, or any
        /// exception, gives the default resource instead.
        /// </summary>
        private ImageSource GetImage(string dataFile)
        {
            try
            {
                // The stream factory runs only when the image is rendered, so a missing file is
                // checked here and gets the default image.
                if (!DependencyService.Get<IFileService>().HasFile(dataFile))
                {
                    return ImageSource.FromResource(PathImgDefault);
                }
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

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Posts the add event for the document code. The photo limit is then checked against the
        /// draft list's entry with the same DocMapId, not against DocumentModel. Example: with
        /// MaxNo 3 and three images already present, the alert is shown and no capture starts.
        /// First throws if no entry matches, and that error is shown by the catch.
        /// </summary>
        private async void AddButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (DocumentModel != null)
                {

                    switch (DocumentModel?.RequireDocument?.DocCode)
                    {
                        case "CID":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenListAddMore", "Y");
                            break;
                        case "PSL":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipListAddMore", "Y");
                            break;
                        case "BBP":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookListAddMore", "Y");
                            break;
                    }
                    RequestDocumentModel objDocOfList = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);
                    if (objDocOfList.Images.Count >= objDocOfList.RequireDocument.MaxNo)
                    {
                        await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_popup_maxno_title_thaionly, DigitalLendingResources.photo_document_menu_item_popup_maxno_message_thaionly, DigitalLendingResources.photo_document_menu_item_popup_maxno_btn_ok);
                        return;
                    }
                    // A fresh entry with _retake false tells the save page that this is a new
                    // photo, not a replacement.
                    ImageModel = new RequestDocumentModelOfImages();
                    this._retake = false;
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
        /// Posts the next event, saves the draft on the server, then finishes on the main thread.
        /// On success, the earlier photo pages beneath this one are removed; on failure, the
        /// unsuccessful result page is pushed.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (DocumentModel != null)
                {
                    switch (DocumentModel?.RequireDocument?.DocCode)
                    {
                        case "CID":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenListNext", "Y");
                            break;
                        case "PSL":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipListNext", "Y");
                            break;
                        case "BBP":
                            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookListNext", "Y");
                            break;
                    }
                }
                // The save point and timestamp are set on the shared draft before the server call,
                // which sends the same save point value.
                Car4CashDraftModel.Current.LatestSavePoint = 7;
                Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;

                ResultEntity ret = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);
                // Captured in a local so the queued main-thread block reads this result.
                var result = ret;
                try
                {
                    // Queued to the main thread, so the outer removal runs right after queuing;
                    // the queued block shows the waiting sign again and removes it once it is
                    // done. The local draft list is saved even when the server save failed.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                        if (!result.IsError())
                        {
                            // Removes the earlier take-photo pages from the navigation stack. This
                            // page itself stays.
                            DigitalLendingPage.RemovePage<Car4CashTakePhotoIntro>(this);
                            DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
                            DigitalLendingPage.RemovePage<Car4CashTakePhotoViewImage>(this);
                            DigitalLendingPage.RemovePage<Car4CashTakePhotoImageList>(this);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, "", "", true, true));
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                finally
                {
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Acts only for a destructive menu item whose CommandParameter is a row, and only after
        /// the user confirms. The waiting sign covers the delete. Delete runs only when
        /// DocumentModel is set, and a failure clears the sign in the catch before the error is
        /// shown.
        /// </summary>
        private async void Delete_Clicked(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                if (menuItem != null && menuItem.IsDestructive)
                {
                    DataModel model = menuItem.CommandParameter as DataModel;
                    if (model != null)
                    {
                        bool response = await CustomActionAlert.DisplayAlert(DigitalLendingResources.photo_document_menu_item_delete_confirm_title_thaionly, DigitalLendingResources.photo_document_menu_item_delete_confirm_message_thaionly, DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_yes_thaionly, DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_cancel_thaionly, true, DestructionPosition.Left, true, true);
                        if (response)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            if (DocumentModel != null)
                            {

                                switch (DocumentModel?.RequireDocument?.DocCode)
                                {
                                    case "CID":
                                        PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmDelete", "Y");
                                        break;
                                    case "PSL":
                                        PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmDelete", "Y");
                                        break;
                                    case "BBP":
                                        PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmDelete", "Y");
                                        break;
                                }
                                await Delete(model);

                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Edit makes the tapped row's existing entry the capture target and sets _retake, so the
        /// save page replaces that image instead of adding one.
        /// </summary>
        private async void Edit_Clicked(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                DataModel model = menuItem?.CommandParameter as DataModel;
                if (model != null)
                {
                    ImageModel = model.Document;
                    if (DocumentModel != null)
                    {

                        switch (DocumentModel?.RequireDocument?.DocCode)
                        {
                            case "CID":
                                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmEdit", "Y");
                                break;
                            case "PSL":
                                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmEdit", "Y");
                                break;
                            case "BBP":
                                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmEdit", "Y");
                                break;
                        }
                    }
                    this._retake = true;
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
        /// Opens the preview with the row's captions and the image source already resolved. The
        /// selection is cleared afterwards so the same row can be tapped again; the event that
        /// clearing raises carries a null item, which the null check ignores.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                DataModel model = e.SelectedItem as DataModel;
                if (model != null)
                {
                    if (DocumentModel != null)
                    {

                        switch (DocumentModel?.RequireDocument?.DocCode)
                        {
                            case "CID":
                                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmSelected", "Y");
                                break;
                            case "PSL":
                                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmSelected", "Y");
                                break;
                            case "BBP":
                                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmSelected", "Y");
                                break;
                        }
                    }
                    Car4CashTakePhotoViewImageMore preview = new Car4CashTakePhotoViewImageMore(model.PhotoDetailLine_1, model.PhotoDetailLine_2, model.ImageShow);
                    await Navigation.PushAsync(preview);
                }
                photoListView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Deletes the image on the file server first. A server error is shown, but the local
        /// removal still goes ahead.
        /// </summary>
        private async Task Delete(DataModel model)
        {
            string filename = model.Document.Filename;

            //Remove File Server
            var ret = await PrinoMex.Current.Connection.C4CDeleteImageAtFileServer(Car4CashDraftModel.Current.DraftId, filename);
            Helper.PrintDebugJSON("", ret);
            if (ret.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, ret);
            }

            // Removes only the first image whose file name matches, ignoring case, across the
            // draft entries with the same DocMapId; the break stops after one removal.
            foreach (RequestDocumentModel obj in Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Where(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId))
            {
                RequestDocumentModelOfImages tempImage = obj.Images.FirstOrDefault(o => model.Document.Filename.Equals(o.Filename, StringComparison.OrdinalIgnoreCase));
                if (tempImage != null)
                {
                    obj.Images.Remove(tempImage);
                    break;
                }
            }
            try
            {
                // A failure to delete the local file is only logged, so the row still disappears.
                DependencyService.Get<IFileService>().DeleteFile(model.Document.Filename);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            // Re-reads the document from the draft list so the reload below shows the list the
            // image was just removed from.
            DocumentModel = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);
            LoadPhotoData();
            BindingContext = this;
        }

        /// <summary>
        /// Camera and storage permissions are each requested only if they are not already granted,
        /// and capture needs both. On Android the photo arrives later through the subscribed
        /// message; on other platforms it is awaited from IPhotoService. Either way it ends in
        /// OnPhotoTaken.
        /// </summary>
        private async Task TakePhoto()
        {
            #region CHECK AUTH CAMERA
            PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                cameraStatus = results[Permission.Camera];
            }
            PermissionStatus storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                storageStatus = results[Permission.Storage];
            }
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }
            #endregion CHECK AUTH CAMERA

            if (!takePhotoSubscribed)
            {
                takePhotoSubscribed = true;
                // The handler unsubscribes and resets the flag on the main thread, so one capture
                // request gets one delivery. OnPhotoTaken is called directly on the thread that
                // sent the message.
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured",
                    (s, attachment) =>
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
                // Starts the Android capture. The result comes back only through the
                // "profile_photo_captured" subscription above.
                MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
            }
            else
            {
                // False means camera access was refused, so capture stops. Null means the status
                // is undecided, and on iOS above major version 7 access is requested explicitly.
                // True goes straight to capture.
                bool? authorizedCamera = DeviceInfo.Current.IsCameraAuthorizationStatus;
                if (authorizedCamera.HasValue && !authorizedCamera.Value)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }
                bool rtnCamera = false;
                bool isRequestCamera = false;
                if (!authorizedCamera.HasValue && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                {
                    rtnCamera = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                    isRequestCamera = true;
                }
                if (isRequestCamera == true && rtnCamera == false)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }
                Attachment attachment = await DependencyService.Get<IPhotoService>().TakePhoto();
                OnPhotoTaken(attachment);
            }
        }

        /// <summary>
        /// A cancelled capture does nothing. A capture without permission shows the alert.
        /// Otherwise the photo is resized with 1600 by 1600 bounds and the save page is pushed with
        /// this page as the callback.
        /// </summary>
        private async void OnPhotoTaken(Attachment attachment)
        {
            if (!attachment.IsCancel)
            {
                if (attachment.IsPermission)
                {
                    try
                    {

                        if (attachment != null)
                        {
                            PhotoService.ResizePhoto(attachment, 1600, 1600);
                        }
                        // _retake is passed through so the save page can tell a replacement of
                        // ImageModel from a new photo. It is set to true on edit and cleared on
                        // add.
                        var previewPage = new Car4CashTakePhotoSaveMore(DocumentModel, ImageModel, attachment, this, _retake);
                        await Navigation.PushAsync(previewPage);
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
        /// On Android, capture restarts at once, and the save page is removed one second later on
        /// the main thread; any error from that removal is ignored. On other platforms, the given
        /// page is popped without animation before capture restarts. ImageModel and _retake are
        /// kept, so the retake targets the same entry.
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
                            DigitalLendingPage.RemovePage<Car4CashTakePhotoSaveMore>(this);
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
        /// Re-reads DocumentModel from the draft list so the next LoadPhotoData uses the draft's
        /// current images, then removes the save page. The waiting sign is cleared in finally on
        /// every path.
        /// </summary>
        public async void OnSave(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (DocumentModel != null)
                {
                    DocumentModel = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);
                }
                DigitalLendingPage.RemovePage<Car4CashTakePhotoSaveMore>(this);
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
        /// Does nothing when the save page reports going back.
        /// </summary>
        public async void OnBack(ContentPage page)
        {
        }
    }
}
