/*
 * Shows an instruction screen before the user photographs one required loan document, then runs
 * the capture flow. The constructor picks the sample image and bullet texts from the document's
 * code and builds one grid row per text. TakePhoto checks camera and storage permissions, then
 * gets a photo. On Android it asks for it by message and receives it through a one-time
 * subscription; on other platforms it calls the photo service directly. Both paths end in
 * OnPhotoTaken, which resizes the photo and opens the save page with this page as its callback.
 * OnRetake, OnSave and OnBack then repeat the capture or clear the pages of this flow from the
 * stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoIntro : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
    {
        /// <summary>
        /// Backing field for TxtTitle; it is read only through the property, so change
        /// notifications are raised.
        /// </summary>
        string _txtTitle;
        /// <summary>
        /// True while a "profile_photo_captured" subscription is active, so repeated taps before a
        /// photo arrives do not add a second handler.
        /// </summary>
        bool takePhotoSubscribed;
        public string TxtTitle
        {
            get
            {
                return _txtTitle;
            }
            set
            {
                _txtTitle = value;
                // The title label is bound through BindingContext = this, so raising the change
                // here is what updates the screen when the title is set.
                OnPropertyChanged(nameof(TxtTitle));
            }
        }
        
        /// <summary>
        /// Embedded resource names loaded with ImageSource.FromResource; each must match a resource
        /// compiled into the assembly, or no image appears.
        /// </summary>
        private const string PathImgIdCard = "BrasaRex.Images.DigitalLending.Car4Cash.c4cidcard.png";
        private const string PathImgBookBank = "BrasaRex.Images.DigitalLending.Car4Cash.c4cbookbank.png";
        private const string PathImgSlip = "BrasaRex.Images.DigitalLending.Car4Cash.c4cslip.png";
        private const string PathImgCarBook = "BrasaRex.Images.DigitalLending.Car4Cash.c4ccarbook.png";

        /// <summary>
        /// Only picks which bullet texts SetDefaullTextDetail adds; the values are not sent
        /// anywhere else.
        /// </summary>
        enum DocType
        {
            IdCard = 0,
            Slip = 1,
            CarBook = 2,
            CarBookOfNonSalary = 3
        }

        public RequestDocumentModel DocumentModel { get; set; }
        public RequestDocumentModelOfImages ImageModel { get; set; }

        /// <summary>
        /// Any exception during setup is logged and swallowed, so the page can still be pushed with
        /// its title, image or bullets missing.
        /// </summary>
        public Car4CashTakePhotoIntro(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel)
        {
            try
            {
                InitializeComponent();

                // The page hides the system navigation bar, so the layout's own back and next
                // buttons are the only navigation shown.
                NavigationPage.SetHasNavigationBar(this, false);

                DocumentModel = objDoc;
                ImageModel = imageModel;

                BackButton.Text = Car4CashResources.backbutton;
                TakePhotoBtn.Text = Car4CashResources.nextbutton;

                // With no document model the page shows only the button texts: no title, no image
                // and no bullet rows.
                if (DocumentModel != null)
                {
                    TxtTitle = DocumentModel.RequireDocument.NameTh;

                    List<string> detailTexts = new List<string>();

                    // A code other than CID, PSL or BBP matches no case, so no image is set and
                    // detailTexts stays empty.
                    switch (DocumentModel?.RequireDocument?.DocCode)
                    {
                        case "CID":
                            PrinoMex.Current.PostPageView("Car4CashFenlarexTakeCitizenInstruction", "Car4CashApply");
                            ImageIntro.Source = ImageSource.FromResource(PathImgIdCard);
                            ImageIntro.HeightRequest = 150;
                            SetDefaullTextDetail(detailTexts, DocType.IdCard);

                            break;
                        case "PSL":
                            PrinoMex.Current.PostPageView("Car4CashFenlarexTakeSlipInstruction", "Car4CashApply");
                            ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
                            ImageIntro.HeightRequest = 150;
                            SetDefaullTextDetail(detailTexts, DocType.Slip);
                            break;
                        case "BBP":
                            // For BBP the texts depend on the slip answer saved on page 3 of the
                            // draft: true gives CarBook, false gives CarBookOfNonSalary. If
                            // HaveSlip is null, neither branch runs and no image or bullets are
                            // added.
                            if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.SubmitApp)
                            {
                                PrinoMex.Current.PostPageView("Car4CashFenlarexTakeLicenseBookInstruction", "Car4CashApply");
                                if (Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip != null && Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip == true)
                                {
                                    ImageIntro.Source = ImageSource.FromResource(PathImgCarBook);
                                    ImageIntro.HeightRequest = 150;
                                    SetDefaullTextDetail(detailTexts, DocType.CarBook);
                                }
                                else if (Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip != null && Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip == false)
                                {
                                    ImageIntro.Source = ImageSource.FromResource(PathImgCarBook);
                                    ImageIntro.HeightRequest = 150;
                                    SetDefaullTextDetail(detailTexts, DocType.CarBookOfNonSalary);
                                }
                            }
                            else if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.SubmitApp)
                            {
                                if (Car4CashDraftModel.Current.ReqDocList.Documents.Count == 3)
                                {
                                    ImageIntro.Source = ImageSource.FromResource(PathImgCarBook);
                                    ImageIntro.HeightRequest = 150;
                                    SetDefaullTextDetail(detailTexts, DocType.CarBook);
                                }
                                else if(Car4CashDraftModel.Current.ReqDocList.Documents.Count == 2)
                                {
                                    ImageIntro.Source = ImageSource.FromResource(PathImgCarBook);
                                    ImageIntro.HeightRequest = 150;
                                    SetDefaullTextDetail(detailTexts, DocType.CarBookOfNonSalary);
                                }
                                else if (Car4CashDraftModel.Current.ReqDocList.Documents.Count == 1)
                                {
                                    ImageIntro.Source = ImageSource.FromResource(PathImgCarBook);
                                    ImageIntro.HeightRequest = 150;
                                    SetDefaullTextDetail(detailTexts, DocType.CarBookOfNonSalary);
                                }


                            }

                            break;
                    }

                    // The row collection is replaced so only the rows added below exist, one per
                    // text.
                    GridDetail.RowDefinitions = new RowDefinitionCollection();
                    int i = 0;
                    // Each text gets an auto-height row, with a bullet in column 1 and the text in
                    // column 2. Example: Slip adds three texts, giving rows 0, 1 and 2.
                    foreach (string detailText in detailTexts)
                    {
                        Label bullet = new Label();
                        bullet.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
                        bullet.Text = "•";
                        bullet.HorizontalOptions = LayoutOptions.StartAndExpand;
                        bullet.HorizontalTextAlignment = TextAlignment.Start;

                        Label descText = new Label();
                        descText.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
                        descText.Text = detailText;
                        GridDetail.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
                        Car4CashHelper.AddChild(GridDetail, bullet, i, 1);
                        Car4CashHelper.AddChild(GridDetail, descText, i, 2);
                        i++;
                    }
                    
                }
                
                // Set after the title is assigned, so the bindings read the final title when they
                // first resolve.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so this page can only be left through
        /// the flow's own buttons and callbacks.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// async void event handler: every exception from TakePhoto has to be caught here, because
        /// the caller cannot observe it.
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
        /// Both permissions are checked first and requested only if not already granted. If either
        /// is still not granted after the request, the alert is shown and no capture starts.
        /// </summary>
        private async System.Threading.Tasks.Task TakePhoto()
        {
            // Get camera permission
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                cameraStatus = results[Permission.Camera];
            }

            // Get storage permission
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = results[Permission.Storage];
            }

            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            // The handler unsubscribes itself on the main thread and clears the flag, so a later
            // capture subscribes again. OnPhotoTaken is called directly in the handler, without
            // waiting for that unsubscription to run.
            if (!takePhotoSubscribed)
            {
                takePhotoSubscribed = true;
                MessagingCenter.Subscribe<object, BrasaRex.DTO.Attachment>(this, "profile_photo_captured", (s, attachment) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Unsubscribe<object, BrasaRex.DTO.Attachment>(this, "profile_photo_captured");
                        takePhotoSubscribed = false;
                    });
                    OnPhotoTaken(attachment);
                });
            }
            // Android capture works by message: sending "profile_photo_cature_image" starts it,
            // and the result comes back through the "profile_photo_captured" subscription above
            // rather than as a return value.
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
            }
            else
            {
                // IsCameraAuthorizationStatus has three states: false means denied and stops here;
                // null on iOS with a major version above 7 leads to a request below; true goes
                // straight to capture.
                if (SAL.DeviceInfo.Current.IsCameraAuthorizationStatus == false)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }
                bool camera_ok = false;
                bool camera_request = false;
                if(SAL.DeviceInfo.Current.IsCameraAuthorizationStatus == null && SAL.DeviceInfo.Current.DevicePlatform == SAL.DeviceInfo.Platform.iOS && SAL.DeviceInfo.Current.MajorVersion > 7)
                {
                    camera_ok = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                    camera_request = true;
                }
                // Stops only when a request was made and refused; if no request was needed,
                // camera_request stays false and capture goes ahead.
                if(camera_request && !camera_ok)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }
                var attachment = await DependencyService.Get<BrasaRex.Services.IPhotoService>().TakePhoto();
                OnPhotoTaken(attachment);
            }
        }

        private async void OnPhotoTaken(BrasaRex.DTO.Attachment attachment)
        {
            // A cancelled capture does nothing, so the user stays on this page. A capture without
            // permission shows the same alert as TakePhoto.
            if (!attachment.IsCancel)
            {
                if (attachment.IsPermission)
                {
                    try
                    {
                        // The photo is resized in place on the attachment, with 1600 by 1600 as
                        // the limits, before it is handed to the save page.
                        PhotoService.ResizePhoto(attachment, 1600, 1600);
                        // The save page receives this page as its callback, which is how OnRetake,
                        // OnSave and OnBack get called on it.
                        await Navigation.PushAsync(new Car4CashTakePhotoSave(DocumentModel, ImageModel, attachment, this, false));
                    }
                    catch(Exception e)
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

        /// <summary>
        /// On Android the save page is removed after a one-second delay on the main thread, with
        /// errors from that removal ignored, while TakePhoto starts at once without waiting. Other
        /// platforms pop the save page without animation first, then start the capture.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                System.Threading.Tasks.Task.Run(async () =>
                {
                    await System.Threading.Tasks.Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
                        }catch(Exception) { }
                    });
                });
            }else
                await page.Navigation.PopAsync(false);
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
        /// Reloads this document from the draft's TakePhotoDocList by matching DocCode, so the
        /// image list page shows the stored state. First throws when no entry matches, and that
        /// error goes to the catch and the error dialog.
        /// </summary>
        public async void OnSave(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (DocumentModel != null)
                {
                    DocumentModel = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
                    Car4CashTakePhotoImageList imageListPage = new Car4CashTakePhotoImageList(DocumentModel);
                    await Navigation.PushAsync(imageListPage);
                }

                // The save page and this intro page are removed only after the image list is
                // pushed, so going back from the list skips both. An exception before these lines
                // leaves them on the stack.
                DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
                DigitalLendingPage.RemovePage<Car4CashTakePhotoIntro>(this);
            }catch(Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this,ex);
            }finally
            {
                // Runs on success and on error, so the waiting sign never stays on screen.
                FullWaitingSign.RemoveWaitingSign(this);
            }
          
        }

        /// <summary>
        /// Removes every page of this capture flow, including the image list and image viewer, so
        /// navigation returns to the page that opened this intro.
        /// </summary>
        public  async void OnBack(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
                DigitalLendingPage.RemovePage<Car4CashTakePhotoImageList>(this);
                DigitalLendingPage.RemovePage<Car4CashTakePhotoViewImage>(this);
                DigitalLendingPage.RemovePage<Car4CashTakePhotoIntro>(this);
            }catch(Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }

        /// <summary>
        /// Only fills the given list and never clears it; the caller passes a new list once. Every
        /// type starts with the good-photo and no-expiry texts. Slip adds the image intro text, and
        /// both car book types add the car owner text.
        /// </summary>
        private void SetDefaullTextDetail(List<string> detailTexts, DocType docType)
        {
            switch (docType)
            {
                case DocType.IdCard:
                    
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_no_expire_text);
                    break;
               
                case DocType.Slip:
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_no_expire_text);
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_image_intro_text);                
                    break;
                case DocType.CarBook:
                    
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_no_expire_text);
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_car_owner);
                    break;
                case DocType.CarBookOfNonSalary:
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_no_expire_text);
                    detailTexts.Add(Car4CashResources.car4cashtakephotointro_car_owner);
                    break;
            }
            
        }
    }
}
