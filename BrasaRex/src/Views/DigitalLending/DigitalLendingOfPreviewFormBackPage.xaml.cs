/*
 * Shows a captured document photo so the user can pan and zoom it, then retake it, go back, or
 * save it, reporting each choice to the caller through a callback. Saving follows one of two paths
 * depending on which model the page was built with: a request-document draft, or a document of an
 * application already submitted. Both paths remove the previously replaced image on the server,
 * upload the new bytes, and merge the returned file name into the shared current model. They then
 * write the bytes to local storage under that name. The attachment is disposed on back, retake,
 * and successful save, just before the callback runs.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfPreviewFormBackPage : ContentPage
    {
        /// <summary>
        /// Receives OnBack, OnRetake and OnSave with this page; each call is skipped when the
        /// callback is null.
        /// </summary>
        IDigitalLendingOfPreviewFormBackPageCallback Callback { get; set; }
        /// <summary>
        /// Gesture state shared by the pinch and pan handlers: imageScale is the running zoom,
        /// startScale is the zoom when a pinch began, and startX and startY are the translation
        /// when a pan began.
        /// </summary>
        private double imageScale = 1, startScale,startX, startY;
        private Attachment AttachmentObj { set; get; }

        /// <summary>
        /// When set, Save is used and takes precedence over DocumentModelStaus in
        /// SaveButton_Clicked.
        /// </summary>
        private RequestDocumentModel DocumentModel { set; get; }

        /// <summary>
        /// Used only when DocumentModel is null; then SaveStatus handles the upload.
        /// </summary>
        public DocumentEntity DocumentModelStaus { set; get; }
        /// <summary>
        /// The image entry being saved; a null Sequence means a new image is appended, and a set
        /// Sequence means the existing image with that sequence is replaced.
        /// </summary>
        private RequestDocumentModelOfImages ImageModel { set; get; }

        /// <summary>
        /// Convenience overload for the draft path; it passes a null status document.
        /// </summary>
        public DigitalLendingOfPreviewFormBackPage(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel, Attachment attachment,IDigitalLendingOfPreviewFormBackPageCallback callback, string backButtonText = null):
            this(objDoc,null,imageModel,attachment, callback, backButtonText)
        { }

        public DigitalLendingOfPreviewFormBackPage(RequestDocumentModel objDoc, DocumentEntity objDocStatus, RequestDocumentModelOfImages imageModel, Attachment attachment, IDigitalLendingOfPreviewFormBackPageCallback callback, string backButtonText = null)
        {
            try
            {
                DocumentModel = objDoc;
                DocumentModelStaus = objDocStatus;
                ImageModel = imageModel;
                AttachmentObj = attachment;
                Callback = callback;
                // The fields are assigned before InitializeComponent so that the image stream
                // lambda below can read AttachmentObj.
                InitializeComponent();
                // Label texts are applied in priority order: credit-card texts first, then
                // Thai-only texts override them, and then an explicit backButtonText overrides the
                // back button label last.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                {
                    DetailPreviewPhoto.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.sign_ploan_capture_form_instruction;
                    RetakeBtn.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.sign_ploan_capture_form_retake_button;
                    SaveBtn.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.sign_ploan_capture_form_save_button;
                    BackButton.Text = BrasaRex.Resources.StringResources.button_back;
                }
                if (RegisterDetailModel.Current != null)
                {
                    if (RegisterDetailModel.Current.IsThaiOnly)
                    {
                        DetailPreviewPhoto.Text = BrasaRex.Resources.DigitalLendingResources.sign_ploan_capture_form_instruction_thaionly;
                        RetakeBtn.Text = BrasaRex.Resources.DigitalLendingResources.sign_ploan_capture_form_retake_button_thaionly;
                        SaveBtn.Text = BrasaRex.Resources.DigitalLendingResources.sign_ploan_capture_form_save_button_thaionly;
                        BackButton.Text = BrasaRex.Resources.DigitalLendingResources.back_thaionly;
                    }
                }
                NavigationPage.SetHasNavigationBar(this, false);

                if (backButtonText != null)
                {
                    this.BackButton.Text = backButtonText;
                }

                // The stream factory prefers in-memory bytes, then the data file. If neither is
                // set, it yields a null stream.
                FormImage.Source = ImageSource.FromStream(() => {
                    if (AttachmentObj.Data != null)
                        return new MemoryStream(AttachmentObj.Data);
                    else if (AttachmentObj.DataFile != null)
                        return  DependencyService.Get<IFileService>().OpenFileInput(AttachmentObj.DataFile);
                    else
                        return null;
                });

            }
            catch (Exception ex)
            {
                // Constructor failures are only logged, so the page can still open with partly set
                // labels or no image.
                Helper.DebugError(this, ex);
            }
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The attachment is disposed before the callback runs, so the callback must not
                // read its data.
                if (AttachmentObj != null)
                {
                    AttachmentObj.Dispose();
                }
                if (Callback != null)
                {
                    Callback.OnBack(this);
                }
                // Hardware back is blocked by OnBackButtonPressed, so this pop is the page's own
                // way out.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // handle error
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        void FormImage_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                // Translation is absolute from where the pan started, e.g. a start of 10 with
                // TotalX 25 gives 35, not a sum of deltas.
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        startX = FormImage.TranslationX;
                        startY = FormImage.TranslationY;
                        break;
                    case GestureStatus.Running:
                        FormImage.TranslationX = startX + e.TotalX;
                        FormImage.TranslationY = startY + e.TotalY;
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        void FormImage_OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            try
            {
                // The event Scale is applied as a relative step on each update. Each step is
                // weighted by the zoom at pinch start: with startScale 2 and e.Scale 1.1,
                // imageScale grows by 0.2 per update.
                switch (e.Status)
                {
                    case GestureStatus.Started:
                        startScale = FormImage.Scale;
                        imageScale = FormImage.Scale;
                        break;
                    case GestureStatus.Running:
                        // Calculate the scale factor to be applied.
                        imageScale += (e.Scale - 1) * startScale;
                        // Zoom is clamped so the image never shrinks below its natural size of 1.
                        imageScale = Math.Max(1, imageScale);
                        FormImage.Scale = imageScale;
                        break;

                }
            }
            catch (Exception)
            {

            }
        }

        public async void RetakeButton_Clicked(object sender, EventArgs e)
        {
            // An analytics event is picked from the upper-cased document code, so matching is
            // case-insensitive. An unmatched or null code posts no event.
            if(DocumentModel != null && DocumentModel.RequireDocument != null )
            {
                var code = DocumentModel.RequireDocument.DocCode?.ToUpperInvariant();
                if (code == "CID" || code == "PLOAN01") 
                {
                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadCitizenIdRetake", "Y");
                }
                else if (code == "PLOAN03" || code == "BBP" || code == "BS3" || code == "BS6")
                {
                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadPassBookRetake", "Y");
                }
                else if (code == "PLOAN02" || code == "PSL")
                {
                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadSalarySlipRetake", "Y");
                }
            }
            // Retake does not pop the page; navigation is left to the callback.
            try
            {
                if (AttachmentObj != null)
                {
                    AttachmentObj.Dispose();
                }
                if (Callback != null)
                {
                    Callback.OnRetake(this);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // handle error
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }



        public async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Posts the same code-based analytics event as retake, but with the Save variants.
            if(DocumentModel != null && DocumentModel.RequireDocument != null )
            {
                var code = DocumentModel.RequireDocument.DocCode?.ToUpperInvariant();
                if (code == "CID" || code == "PLOAN01") 
                {
                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadCitizenIdSave", "Y");
                }
                else if (code == "PLOAN03" || code == "BBP" || code == "BS3" || code == "BS6")
                {
                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadPassBookSave", "Y");
                }
                else if (code == "PLOAN02" || code == "PSL")
                {
                    PrinoMex.Current.PostEvent("ApplyIFin", "UploadSalarySlipSave", "Y");
                }
            }
            // isSuccess stays false if neither model is set, if the save returns false, or if an
            // exception is shown as an error dialog.
            var isSuccess = false;
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if(DocumentModel != null)
                    isSuccess = await Save();
                else if(DocumentModelStaus != null)
                    isSuccess = await SaveStatus();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // handle error
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // The waiting sign is always removed. The attachment is disposed and OnSave is
                // raised only after a successful save, so on failure the user stays on this page
                // with the image intact.
                FullWaitingSign.RemoveWaitingSign(this);
                if(isSuccess)
                {
                    if (AttachmentObj != null)
                    {
                        AttachmentObj.Dispose();
                    }
                    if (Callback != null)
                    {
                        Callback.OnSave(this);
                    }
                }
            }

           
        }

        /// <summary>
        /// Uploads the image into the current draft and then mirrors the result into
        /// RegisterDetailModel.Current. It returns true only when the upload succeeded; an upload
        /// error shows a dialog and returns false.
        /// </summary>
        async Task<bool> Save()
        {
            bool isSuccess = false;
            var applyType = (int)RegisterDetailModel.Current.ApplyType;
            var productId = RegisterDetailModel.Current.Product.ProductId;
            // Fixed values sent with every draft upload.
            var latestSavePoint = 1;
            var docCode = DocumentModel.RequireDocument.DocCode;
            var sequence = 1;

            // A new image takes the sequence after the document's last image, e.g. last sequence 3
            // gives 4. If the document has no images yet, the sequence stays 1. A replacement
            // keeps its own sequence.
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


            byte[] fileBytes;
            // Byte source order: in-memory data, then the data file path if it has a value, then
            // the attachment's FileName.
            if (AttachmentObj.Data != null)
            {
                fileBytes = AttachmentObj.Data;
            }
            else if (!Helper.IsNoValue(AttachmentObj.DataFile))
            {
                fileBytes = DependencyService.Get<IFileService>().ReadFile(AttachmentObj.DataFile);
            }
            else
            {
                fileBytes = DependencyService.Get<IFileService>().ReadFile(AttachmentObj.FileName);
            }
            
            // ตรวจสอบว่า ภาพก่อนหน้าถูกลบหรือไม่
            if (RegisterDetailModel.Current.ImageFileCurrent != null)
            {
                var draftId = RegisterDetailModel.Current.ImageFileCurrent.DraftId;
                var isFromCamera = 0;
                var fileName = RegisterDetailModel.Current.ImageFileCurrent.FileName;

                // แจ้ง HQ ให้ลบภาพที่มีการลบ
                ResultEntity deleteImageResult = await PrinoMex.Current.Connection.DGLDeleteDocImage(draftId, isFromCamera, fileName);
                Helper.PrintDebugJSON("", deleteImageResult);
                if (deleteImageResult.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, deleteImageResult);
                }
                else
                {
                    RegisterDetailModel.Current.ImageFileCurrent = null;
                }

            }
            ResultEntity result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage(applyType
                , productId
                , latestSavePoint
                , RegisterDetailModel.Current.DraftId
                , fileBytes
                , sequence
                , docCode
            );

            if (result.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, result);
            }
            else
            {
                // The result value is read as "draftId|fileName", e.g. "D1|x.jpg" gives draft D1
                // and file x.jpg; a missing part becomes an empty string.
                var resultValue = Helper.Trim(result.ResultValue).Split('|');
                var draftId = resultValue !=null && resultValue.Length > 0 ? Helper.Trim(resultValue[0]) : "";
                var filename = resultValue !=null && resultValue.Length > 1 ? Helper.Trim(resultValue[1]) : "";
                // The draft id returned by the server replaces the current one, so later uploads
                // go to the same draft.
                RegisterDetailModel.Current.DraftId = draftId;
                ImageModel.Filename = filename;
                // If the server returned no file name, a local name is built as an MD5 hex of the
                // customer id, the apply type code, and a timestamp with .jpg. The code is PL for
                // type 1, CC for type 2, otherwise the number followed by N, e.g. 3N.
                if (Helper.IsNoValue(ImageModel.Filename))
                {
                    var fileType = "jpg";
                    var appType = applyType == 1 ? "PL" : (applyType == 2 ? "CC" : applyType + "N");
                    var timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                    var appFileName = string.Format("{0}_{1}_{2}{3}", BrasaRex.SAL.PrinoMex.Current.CustomerProfile.CustomerID.ToMD5Hex(), appType, timeStamp, "."+fileType.ToLower());
                    ImageModel.Filename = appFileName;
                }

                // Loan drafts keep their documents in Page0; every other apply type uses the
                // credit-card document page. Both branches match the document by DocMapId.
                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan)
                {
                    foreach (var objDoc in RegisterDetailModel.Current.Page0.RequestDocumentList)
                    {
                        if (DocumentModel.RequireDocument.DocMapId == objDoc.RequireDocument.DocMapId)
                        {
                            // A new image is given its computed sequence and appended to the
                            // matching document's list.
                            if (ImageModel.Sequence == null)
                            {
                                ImageModel.Sequence = sequence;
                                objDoc.Images.Add(ImageModel);
                                break;
                            }
                            else
                            {
                                try {
                                    // On replacement, the local file under the newly assigned file
                                    // name is deleted before being written again below. A failure
                                    // here is only logged.
                                    DependencyService.Get<IFileService>().DeleteFile(ImageModel.Filename);
                                }
                                catch(Exception ex)
                                {
                                    Helper.DebugError(this, ex);
                                }
                                // Only the file name of the image with the same sequence is
                                // updated; its other fields are kept.
                                foreach (var imageFile in objDoc.Images)
                                {
                                    if (ImageModel.Sequence.Value == imageFile.Sequence.Value)
                                    {
                                        imageFile.Filename = ImageModel.Filename;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var objDoc in RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList)
                    {
                        if (DocumentModel.RequireDocument.DocMapId == objDoc.RequireDocument.DocMapId)
                        {
                            if (ImageModel.Sequence == null)
                            {
                                ImageModel.Sequence = sequence;
                                objDoc.Images.Add(ImageModel);
                                break;
                            }
                            else
                            {
                                try
                                {
                                    DependencyService.Get<IFileService>().DeleteFile(ImageModel.Filename);
                                }
                                catch (Exception ex)
                                {
                                    Helper.DebugError(this, ex);
                                }
                                foreach (var imageFile in objDoc.Images)
                                {
                                    if (ImageModel.Sequence.Value == imageFile.Sequence.Value)
                                    {
                                        imageFile.Filename = ImageModel.Filename;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                try
                {
                    // A local write failure is only logged and does not turn the save into a
                    // failure.
                    DependencyService.Get<IFileService>().WriteFile(ImageModel.Filename, fileBytes);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                // The updated model is persisted as a draft, and the returned draft file model is
                // kept on the current model.
                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                isSuccess = true;

            }
            return isSuccess;
        }

        /// <summary>
        /// Uploads the image for a document of an existing application in
        /// RegisterStatusDetailModel.Current. It returns true only when the upload succeeded; the
        /// sequence and byte source rules match Save.
        /// </summary>
        async Task<bool> SaveStatus()
        {
            bool isSuccess = false;
            var applyType = RegisterStatusDetailModel.Current.ApplicationCurrent.ApplyType;
            var docCode = DocumentModelStaus.DocCode;
            var sequence = 1;

            if (ImageModel.Sequence == null)
            {
                if (DocumentModelStaus.Images.Count > 0)
                {
                    sequence = DocumentModelStaus.Images[DocumentModelStaus.Images.Count - 1].Sequence.Value + 1;
                }
            }
            else
            {
                sequence = ImageModel.Sequence.Value;
            }


            byte[] fileBytes;
            if (AttachmentObj.Data != null)
            {
                fileBytes = AttachmentObj.Data;
            }
            else if (!Helper.IsNoValue(AttachmentObj.DataFile))
            {
                fileBytes = DependencyService.Get<IFileService>().ReadFile(AttachmentObj.DataFile);
            }
            else
            {
                fileBytes = DependencyService.Get<IFileService>().ReadFile(AttachmentObj.FileName);
            }

            var appCur = RegisterStatusDetailModel.Current.ApplicationCurrent;
            var applyTypeStatus = appCur.ApplyType;
            // Apply type 1 uses the SMF reference and any other type uses the ZENVARO reference.
            var refAppId = applyTypeStatus == 1 ? appCur.SMFRefID : appCur.ZENVARORefID;
            // A non-numeric DGLAppId throws here; SaveButton_Clicked catches it and shows an error
            // dialog.
            var appId = int.Parse(appCur.DGLAppId);
            var citizenId = BrasaRex.SAL.PrinoMex.Current.CitizenId;
            var docTypeId = this.DocumentModelStaus.DocTypeID;
            var docCodeStatus = this.DocumentModelStaus.DocCode;

            var fileType = "jpg";
            string fileName = "";
            var statusSequence = sequence;
            // The upload takes a file name without an extension. A new name is built the same way
            // as in Save; an existing name is cut at its first dot, e.g. "a.b.jpg" becomes "a".
            if (Helper.IsNoValue(ImageModel.Filename))
            {
                var appType = (applyType == 1 ? "PL" : (applyType == 2 ? "CC" : applyType + "N"));
                var timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                fileName = string.Format("{0}_{1}_{2}", BrasaRex.SAL.PrinoMex.Current.CustomerProfile.CustomerID.ToMD5Hex(), appType, timeStamp);
                ImageModel.Filename = fileName + "." + fileType.ToLower();
            }
            else
            {
                fileName = ImageModel.Filename.Contains(".") ? ImageModel.Filename.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)[0] : ImageModel.Filename;
            }

            // As in Save, a failed delete of the superseded image shows an error but does not stop
            // the upload.
            if (RegisterStatusDetailModel.Current.ImageFileCurrent != null)
            {
                var imageCur = RegisterStatusDetailModel.Current.ImageFileCurrent;
                ResultEntity deleteImageResult = await BrasaRex.SAL.PrinoMex.Current.Connection.DGLDeleteDocImage(imageCur.RefAppId, imageCur.DGLAppId.Value, imageCur.FileName);
                if (deleteImageResult.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, deleteImageResult);
                }
                else
                {
                    RegisterStatusDetailModel.Current.ImageFileCurrent = null;
                }
            }
            ResultEntity result = await BrasaRex.SAL.PrinoMex.Current.Connection.DGLSaveAppImage(applyTypeStatus
                , refAppId
                , appId
                , citizenId
                , docTypeId
                , docCode
                , fileName
                , fileBytes
                , fileType
                , statusSequence
            );

            if (result.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, result);
            }
            else
            {
                // Only the text after the last '|' is used as the file name. If there is no '|',
                // LastIndexOf gives -1 and the whole value is used.
                var imageFileResult = result.ResultValue.Substring(result.ResultValue.LastIndexOf('|') + 1);

                ImageModel.Filename = imageFileResult;

                foreach (var objDoc in RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList.Document)
                {
                    // Documents are matched by DocCode ignoring case, unlike Save, which matches
                    // by DocMapId.
                    if (objDoc.DocCode.Equals(DocumentModelStaus.DocCode, StringComparison.OrdinalIgnoreCase))
                    {
                        if (ImageModel.Sequence == null)
                        {
                            ImageModel.Sequence = sequence;

                            // Images saved here are flagged as coming from the camera, both when
                            // appended and when replaced.
                            ImageModel.IsFromCamera = true;
                            objDoc.Images.Add(ImageModel);
                            break;
                        }
                        else
                        {
                            // Unlike Save, no local file is deleted before the matching image's
                            // file name is updated.
                            foreach (var imageFile in objDoc.Images)
                            {
                                if (ImageModel.Sequence.Value == imageFile.Sequence.Value)
                                {
                                    imageFile.Filename = ImageModel.Filename;
                                    imageFile.IsFromCamera = true;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                try
                {
                    // As in Save, a local write failure is only logged; no draft is persisted on
                    // this path.
                    DependencyService.Get<IFileService>().WriteFile(ImageModel.Filename, fileBytes);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                isSuccess = true;
            }

            return isSuccess;
        }
        /// <summary>
        /// Returning true swallows the hardware back button, so the page can only be left through
        /// its own buttons or the callbacks.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

    }
}
