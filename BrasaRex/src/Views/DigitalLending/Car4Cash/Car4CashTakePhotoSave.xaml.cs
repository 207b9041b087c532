/*
 * Shows a captured document photo fitted inside a layout with a watermark drawn over it, and lets
 * the user either retake or save it. Saving snapshots the whole layout, photo and watermark
 * together, into image bytes. It uploads them under a new filename to the file server, keyed by
 * the draft id or the feedback reference depending on the current route, then updates the draft's
 * document list, writes the bytes to the device and persists the draft. Both buttons dispose the
 * attachment and return control to the caller through the callback's OnRetake or OnSave.
 */
using BrasaRex.DPM;
using BrasaRex.DTO;
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DA;
using Xamarin.Essentials;
using BrasaRex.Services;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using System.IO;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoSave : ContentPage
    {
        /// <summary>
        /// Set only by the constructor. When true, the document counter does not count a new slot,
        /// and Save deletes the old server file after the new upload succeeds.
        /// </summary>
        private bool _isRetake;

        private string _detailPreviewPhotoText;
        /// <summary>
        /// The page binds to itself, so this setter raises change notification to refresh the
        /// counter label.
        /// </summary>
        public string DetailPreviewPhotoText
        {
            get { return _detailPreviewPhotoText; }
            set { _detailPreviewPhotoText = value; OnPropertyChanged(nameof(DetailPreviewPhotoText)); }
        }

        /// <summary>
        /// Receives this page in OnRetake or OnSave, and the caller decides where to go next.
        /// </summary>
        private IDigitalLendingOfPreviewFormBackPageCallback Callback { get; set; }

        private Attachment AttachmentObj { get; set; }
        private RequestDocumentModel DocumentModel { get; set; }
        /// <summary>
        /// The image entry being confirmed. A null Sequence marks a new image and a set Sequence
        /// marks an existing one being replaced. Save overwrites its Filename.
        /// </summary>
        private RequestDocumentModelOfImages ImageModel { get; set; }
        /// <summary>
        /// Kept as a member because the watermark's constraints position themselves relative to
        /// this view.
        /// </summary>
        private Image Photo { get; set; }

        public Car4CashTakePhotoSave(RequestDocumentModel objDoc,
                                RequestDocumentModelOfImages imageModel,
                                BrasaRex.DTO.Attachment attachment,
                                IDigitalLendingOfPreviewFormBackPageCallback callback,
                                bool isRetake = false)
        {
            // Any failure during setup is only logged, so the page can still appear partly built.
            try
            {
                DocumentModel = objDoc;
                ImageModel = imageModel;
                AttachmentObj = attachment;
                Callback = callback;

                _isRetake = isRetake;
                InitializeComponent();
                // Only these three codes post a page view; any other code, or a null model or
                // document, posts nothing.
                switch (DocumentModel?.RequireDocument?.DocCode)
                {
                    case "CID": PrinoMex.Current.PostPageView("Car4CashFenlarexTakeCitizenConfirm", "Car4CashApply"); break;
                    case "PSL": PrinoMex.Current.PostPageView("Car4CashFenlarexTakeSlipConfirm", "Car4CashApply"); break;
                    case "BBP": PrinoMex.Current.PostPageView("Car4CashFenlarexTakeLicenseBookConfirm", "Car4CashApply"); break;
                }

                #region โชว์ จำนวนเอกสาร ที่ต้องถ่ายทั้งหมด ณ ตอนนี้
                // The counter shows the existing image count, plus one for a new photo, against
                // MaxNo, or 0 when MaxNo is absent. Example: 2 images and MaxNo 5 give 3 and 5; on
                // a retake they give 2 and 5.
                int _uploadList = 0;
                int _uploadLimit = 0;
                if (DocumentModel != null)
                {
                    _uploadList = DocumentModel.Images.Count;

                    if (DocumentModel.RequireDocument != null)
                    {
                        if (DocumentModel.RequireDocument.MaxNo.HasValue)
                        {
                            _uploadLimit = DocumentModel.RequireDocument.MaxNo.Value;
                        }
                    }
                }
                // A retake replaces an image already in the list, so it adds no slot.
                if (!_isRetake)
                {
                    _uploadList++;
                }
                DetailPreviewPhotoText = string.Format(BrasaRex.Resources.Car4CashResources.car4cashtakephotosave_document_counter_text, _uploadList, _uploadLimit);
                #endregion
                BindingContext = this;
                NavigationPage.SetHasNavigationBar(this, false);

                // The stream factory runs when the image loads. In-memory Data takes precedence
                // over the DataFile path, which is opened through IFileService. With neither set,
                // the factory returns a null stream.
                Photo = new Image()
                {
                    Source = ImageSource.FromStream(() =>
                    {
                        // สร้างภาพ
                        if (AttachmentObj.Data != null)
                        {
                            return new MemoryStream(AttachmentObj.Data);
                        }
                        else if (AttachmentObj.DataFile != null)
                        {
                            var file = DependencyService.Get<IFileService>();

                            return file.OpenFileInput(AttachmentObj.DataFile);
                        }
                        return null;
                    }),
                    Aspect = Aspect.AspectFit
                };
                var watermark = new Image()
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.Car4Cash.DocWatermark.png"),
                    Aspect = Aspect.AspectFit
                };
                // Width over height of the photo, as measured against PhotoLayout's current size.
                // The constraints below use it to fit the photo to the layout's full height.
                Func<RelativeLayout, double> getPhotoAspectRaito = (parent) =>
                {
                    return Photo.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Width /
                        Photo.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Height;
                };
                Func<RelativeLayout, double> getWatermarkAspectRaito = (parent) =>
                {
                    return watermark.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Width /
                        watermark.Measure(PhotoLayout.Width, PhotoLayout.Height).Minimum.Height;
                };

                // The photo takes the full parent height, with its width derived from its ratio,
                // and is centred horizontally. Example: a parent 400 wide and 300 high with ratio
                // 1.0 gives width 300 and X = 200 − 150 = 50.
                PhotoLayout.Children.Add(
                    Photo,
                    // Positioning
                    Constraint.RelativeToParent((parent) => (
                        // X = Width/2 - w/2
                        parent.Width / 2 - (parent.Height * getPhotoAspectRaito(parent) / 2)
                    )),
                    Constraint.RelativeToParent((parent) => (
                        // Y = 0
                        0
                    )),
                    // Sizing
                    Constraint.RelativeToParent((parent) => (
                        // W = w
                        parent.Height * getPhotoAspectRaito(parent)
                    )),
                    Constraint.RelativeToParent((parent) => (
                        // H = Height
                        parent.Height
                    ))
                );
                // The watermark is 75% of the photo's width and is shifted right by 12.5% of that
                // width, which centres it over the photo. Its height comes from its own ratio, and
                // it is centred vertically in the parent. Example: a photo at X 50 and 300 wide
                // gives width 225 and X 87.5; with ratio 1.5 and parent height 300, height is 150
                // and Y is 75.
                PhotoLayout.Children.Add(
                    watermark,
                    // Positioning
                    Constraint.RelativeToView(Photo, (parent, view) => (
                        view.X + (view.Width * 0.25 / 2) 
                    )),
                    Constraint.RelativeToView(Photo, (parent, view) => (
                        parent.Height / 2 - ((view.Width * 0.75) / getWatermarkAspectRaito(parent) / 2)
                    )),
                    // Sizing
                    Constraint.RelativeToView(Photo, (parent, view) => (
                        view.Width * 0.75
                    )),
                    Constraint.RelativeToView(Photo, (parent, view) => (
                        (view.Width * 0.75) / getWatermarkAspectRaito(parent)
                    ))
                );
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Posts the retake event for the three known codes, then releases the attachment and hands
        /// back through OnRetake. Errors are logged and shown in a dialog.
        /// </summary>
        public async void RetakeButton_Clicked(object sender, EventArgs e)
        {
            if (DocumentModel != null)
            {
                if (DocumentModel?.RequireDocument?.DocCode != null)
                {
                    switch (DocumentModel?.RequireDocument?.DocCode)
                    {
                        case "CID": PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmRetake", "Y"); break;
                        case "PSL": PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmRetake", "Y"); break;
                        case "BBP": PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmRetake", "Y"); break;
                    }
                }
            }
            try
            {
                // Disposed before the callback, since this page does not read the attachment after
                // leaving.
                AttachmentObj?.Dispose();
                Callback?.OnRetake(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// The waiting sign is removed in finally whether Save succeeds, fails or throws. Only on
        /// success is the attachment disposed and OnSave called, so after a failure the user stays
        /// here and can press Save again. With a null DocumentModel nothing is saved and the page
        /// stays.
        /// </summary>
        public async void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (DocumentModel != null)
            {
                if (DocumentModel?.RequireDocument?.DocCode != null)
                {
                    switch (DocumentModel?.RequireDocument?.DocCode)
                    {
                        case "CID": PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmSave", "Y"); break;
                        case "PSL": PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmSave", "Y"); break;
                        case "BBP": PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmSave", "Y"); break;
                    }
                }
            }
            var isSuccess = false;
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // บันทึก
                if (DocumentModel != null)
                {
                    isSuccess = await Save();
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
                // กลับไปหน้าที่แล้ว
                if (isSuccess)
                {
                    AttachmentObj?.Dispose();
                    Callback?.OnSave(this);
                }
            }
        }

        /// <summary>
        /// Uploads the composed image, then records it in the shared draft. It returns false, after
        /// restoring the filename and showing the error, when the upload fails.
        /// </summary>
        private async Task<bool> Save()
        {
            var isSuccess = false;
            var docCode = DocumentModel.RequireDocument.DocCode;

            // ตรวจสอบ Sequence เอกสาร
            var sequence = 1;
            // A new image takes the last list entry's sequence plus one, or 1 when the list is
            // empty. Example: if the last entry has sequence 3, the new one gets 4. A retake keeps
            // its own sequence.
            if (ImageModel.Sequence == null)
            {
                if (DocumentModel.Images.Count > 0)
                {
                    sequence = DocumentModel.Images[DocumentModel.Images.Count - 1].Sequence.Value + 1;
                }
            }
            else
            {
                sequence = ImageModel.Sequence.Value;
            }

            // ตรวจสอบไฟล์เอกสาร
            var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(PhotoLayout);

            // Kept so the entry can be restored after a failed upload, and so a retake can delete
            // the previous server and device files.
            var _oldFilename = ImageModel.Filename;
            var _extension = "jpg";
            // Formatted with Helper.CultureInfoEng rather than the device culture.
            var _timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
            var _fileTypeCode = "car4cash";
            // The name joins the MD5 hex of the customer id, the fixed type "car4cash", the
            // timestamp and "jpg", for example "<hash>_car4cash_20240101120000.jpg".
            ImageModel.Filename = string.Format("{0}_{1}_{2}.{3}", BrasaRex.ExtentionStaticClass.ToMD5Hex(PrinoMex.Current.CustomerProfile.CustomerID), _fileTypeCode, _timeStamp, _extension.ToLower());
            // If the route is neither NewApp nor SubmitApp, no upload happens and this fresh
            // instance is what gets checked.
            ResultEntity resultEntity = new ResultEntity();

            // บันทึกไฟล์เอกสาร
            // เลือก Route 
            if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.NewApp)
            {
                // หมายความ ว่ากดเริ่มทำรายการใหม่ หรือ เลือกเปิดดูรายการเอกสารที่มีอยู่
                resultEntity = await PrinoMex.Current.Connection.C4CSaveImageToFileServer(
                Car4CashDraftModel.Current.DraftId,
                sequence,
                fileBytes,
                docCode,
                ImageModel.Filename);
            }
            else if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.SubmitApp)
            {
                // กำลัง Feed Back และ รอถ่าย คือ PENDING การถ่ายภาพ
                // ต้อง ไม่สร้าง draft ใหม่ เพราะอยู่ใน step Feed Back 
                resultEntity = await PrinoMex.Current.Connection.C4CSaveImageToFileServer(
                Car4CashFeedBackModel.FeedBackModel.fenlarexRefNo,
                sequence,
                fileBytes,
                docCode,
                ImageModel.Filename);
            }
            
            // Restoring the filename leaves the entry as it was before, so a later attempt starts
            // clean.
            if (resultEntity.IsError())
            {
                // พบปัญหา ให้ User ถ่ายใหม่
                // บันทึกไม่สำเร็จ ให้ลองใหม่ภายหลัง
                // ดู exception ให้แสดงบนหน้าฟอร์ม
                ImageModel.Filename = _oldFilename;
                await ErrorUtils.ShowErrorDialog(this, resultEntity);
                return false;
            }
            else
            {
                // ตรวจสอบ ต้องลบไฟล์รูปเก่าตอบถ่ายใหม่ทับไปเลย
                if (_isRetake)
                {
                    // หมายความ ว่า Session ใหม่ และ มีการ Retake
                    // ก็ทำการลบรูปเก่า
                    var _filename = _oldFilename;
                    // ลบไฟล์เก่าออกจาก Server หลังบันทึกไฟล์ใหม่สำเร็จ
                    var call = await PrinoMex.Current.Connection.C4CDeleteImageAtFileServer(
                        Car4CashDraftModel.Current.DraftId,
                        _filename
                    );
                    // Logs the delete response for debugging.
                    Helper.PrintDebugJSON("", call);
                    // A failed server delete only shows a dialog. The save still goes ahead.
                    if (call.IsError())
                    {
                        // ดู exception ให้แสดงบนหน้าฟอร์ม
                        await ErrorUtils.ShowErrorDialog(this, call);
                    }
                }
                // บันทึก DocumentModel ทั้งหมด ลง JSON แล้วถ่าย Sequence เพิ่มต่อไป
                foreach (var item in Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList)
                {
                    // Only the first draft entry with the same document code is touched. A new
                    // image gets its sequence and is appended. A retake deletes the old device
                    // file, logging any failure only, then renames the list entry whose sequence
                    // matches.
                    if (DocumentModel.RequireDocument.DocCode == item.RequireDocument.DocCode)
                    {
                        // ตรวจสอบเอกสาร
                        if (ImageModel.Sequence == null)
                        {
                            // The sequence is assigned only after a successful upload, so a failed
                            // upload leaves the entry still marked as new.
                            ImageModel.Sequence = sequence;
                            item.Images.Add(ImageModel);
                            break;
                        }
                        else
                        {
                            // Retake
                            try
                            {
                                var file = DependencyService.Get<IFileService>();
                                file.DeleteFile(_oldFilename);
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                            foreach (var item2 in item.Images)
                            {
                                if (ImageModel.Sequence.Value == item2.Sequence.Value)
                                {
                                    // บันทึกชื่อไฟล์ ใหม่ ด้วย
                                    item2.Filename = ImageModel.Filename;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                // A failed write to the device is only logged; Save still succeeds because the
                // server copy exists.
                try
                {
                    // บันทึกไฟล์ลงเครื่อง User
                    var file = DependencyService.Get<IFileService>();
                    file.WriteFile(ImageModel.Filename, fileBytes);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }

                // Persists the draft, including the updated document list, so the change survives
                // beyond this page.
                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                isSuccess = true;
            }
            return isSuccess;
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the page is left only through the
        /// Retake or Save buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
