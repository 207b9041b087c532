/*
 * Shows a captured document photo that the user can pan and pinch-zoom, then either retake it or
 * save it. Saving works out the image's sequence number, reads the photo bytes and uploads them
 * under a fresh timestamped file name through TryUploadDocToDestination. That upload polls the
 * server while it keeps answering X09. After a successful upload, a retake also deletes the old
 * server file. The shared draft document list is then updated, the draft is saved for new
 * applications, and the bytes are written locally before the callback's OnSave runs. Retake only
 * disposes the attachment and hands control back through OnRetake.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using File = System.IO.File;

namespace BrasaRex.Views.DigitalLending.ESignature.TakePhoto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureTakePhotoSave
    {
        /// <summary>
        /// Passed as the save-point argument to IFinHelper.IFinSaveDraft, but only when _isNewApp
        /// is true.
        /// </summary>
        private const int lastSavePoint = 31;
        private string _detailPreviewPhotoText;
        private readonly string _docCode;
        private readonly bool _isRetake;
        private bool _isNewApp;
        
        /// <summary>
        /// Callback and the three model properties are get-only and set once in the constructor, so
        /// every handler works on the same document, image and attachment.
        /// </summary>
        private IDigitalLendingOfPreviewFormBackPageCallback Callback { get; }
        private Attachment AttachmentObj { get; }
        private RequestDocumentModel DocumentModel { get; }
        private RequestDocumentModelOfImages ImageModel { get; }
        /// <summary>
        /// Gesture state shared across successive events of the pan and pinch handlers. Each
        /// handler resets it when its gesture starts.
        /// </summary>
        private double _imageScale;
        private double _startScale;
        private double _startX;
        private double _startY;

        public ESignatureTakePhotoSave(RequestDocumentModel objDoc,
            RequestDocumentModelOfImages imageModel, Attachment attachment,
            IDigitalLendingOfPreviewFormBackPageCallback callback,
            bool isRetake,
            bool isNewApp)
        {
            try
            {
                DocumentModel = objDoc;
                ImageModel = imageModel;
                // The trimmed, upper-cased code is used for analytics tags and as the doc code
                // actually sent in every upload.
                _docCode = Helper.Trim(DocumentModel?.RequireDocument?.DocCode).ToUpper();
                AttachmentObj = attachment;
                Callback = callback;
                _isRetake = isRetake;
                _isNewApp = isNewApp;

                InitializeComponent();
                
                // Builds the counter text. Existing images count as taken, and a new (non-retake)
                // photo adds one. For example, 2 images with MaxNo 5 gives arguments 3 and 5,
                // while a retake gives 2 and 5.
                int currentPreview = 0;
                int maxPreview = 0;
                if (DocumentModel != null)
                {
                    currentPreview = DocumentModel.Images.Count;
                    if (DocumentModel.RequireDocument != null)
                    {
                        // MaxNo is nullable. When it or RequireDocument is missing, the maximum
                        // stays 0.
                        if (DocumentModel.RequireDocument.MaxNo != null)
                        {
                            maxPreview = (int) DocumentModel.RequireDocument.MaxNo;
                        }
                    }
                }

                if (!_isRetake)
                {
                    currentPreview += 1;
                }

                DetailPreviewPhotoText = string.Format(
                    IFinResources.ifintakephotosave_document_counter_text,
                    currentPreview, maxPreview);
                    
                // Makes the page its own binding source so the XAML can bind
                // DetailPreviewPhotoText.
                BindingContext = this;

                NavigationPage.SetHasNavigationBar(this, false);
                // The stream factory prefers in-memory Data, then falls back to the file behind
                // DataFile. It yields null when neither is set.
                FormImage.Source = ImageSource.FromStream(() => {
                    if (AttachmentObj.Data != null) {
                        return new MemoryStream(AttachmentObj.Data);
                    }
                    if (AttachmentObj.DataFile != null) {
                        return DependencyService.Get<IFileService>().OpenFileInput(AttachmentObj.DataFile);
                    }
                    return null;
                });
            }
            catch (Exception e)
            {
                // Constructor failures are only logged, so the page can still be shown with fields
                // that were never assigned.
                Helper.DebugError(this, e);
            }
        }

        public string DetailPreviewPhotoText
        {
            get { return _detailPreviewPhotoText; }
            // The literal name must match the property name, or the bound counter label will not
            // refresh.
            set { _detailPreviewPhotoText = value; OnPropertyChanged("DetailPreviewPhotoText");
            }
        }

        /// <summary>
        /// TotalX and TotalY are measured from the gesture's start, so they are added to the
        /// translation saved at Started. For example, start 10 with TotalX 25 gives 35.
        /// </summary>
        private void FormImage_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        _startX = FormImage.TranslationX;
                        _startY = FormImage.TranslationY;
                        break;

                    case GestureStatus.Running:
                        FormImage.TranslationX = _startX + e.TotalX;
                        FormImage.TranslationY = _startY + e.TotalY;
                        break;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Each Running update adds (Scale − 1) times the scale at gesture start, and the result is
        /// clamped so the image never shrinks below scale 1. For example, start 2 with an update of
        /// 1.1 gives 2 + 0.1 × 2 = 2.2.
        /// </summary>
        private void FormImage_OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            try
            {
                switch (e.Status)
                {
                    case GestureStatus.Started:
                        _startScale = FormImage.Scale;
                        _imageScale = FormImage.Scale;
                        break;

                    case GestureStatus.Running:
                        _imageScale += (e.Scale - 1) * _startScale;
                        _imageScale = Math.Max(1, _imageScale);
                        FormImage.Scale = _imageScale;
                        break;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Disposes the attachment before notifying the callback, so the callback must not rely on
        /// this attachment's data.
        /// </summary>
        public async void RetakeButton_Clicked(object sender, EventArgs e)
        {

            try
            {
                ESignatureTakePhotoDocList.PostAnalyticsTag(_docCode, false, false, false, true, false, false, false, false, false);
                AttachmentObj?.Dispose();
                Callback?.OnRetake(this);
            }
            catch (Exception exc)
            {
                Helper.DebugError(this, exc);
                await ErrorUtils.ShowErrorDialog(this, exc);
            }
        }

        /// <summary>
        /// The waiting sign is removed in finally on every path. The attachment is disposed and
        /// OnSave is called only when Save reports success. Otherwise the user stays on this page,
        /// including when DocumentModel is null.
        /// </summary>
        public async void SaveButton_Clicked(object sender, EventArgs e)
        {
            bool isSuccess = false;
            try
            {
                ESignatureTakePhotoDocList.PostAnalyticsTag(_docCode, false, false, false, false, false, false, true, false, false);
                FullWaitingSign.ShowWaitingSign(this);
                if (DocumentModel != null)
                {
                    isSuccess = await Save();
                }
            }
            catch (Exception exc)
            {
                Helper.DebugError(this, exc);
                await ErrorUtils.ShowErrorDialog(this, exc);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
                if (isSuccess)
                {
                    AttachmentObj?.Dispose();
                    Callback?.OnSave(this);
                }
            }
        }

        /// <summary>
        /// Returns true only when the upload, the optional draft save and the local write all
        /// succeed. Errors are shown or logged here and turned into false.
        /// </summary>
        private async Task<bool> Save()
        {
            try
            {
                bool isSuccess = false;

                string docCode = DocumentModel.RequireDocument.DocCode;
                int sequence = 1;

                // A new image (null Sequence) takes the last listed image's sequence plus one, or
                // 1 when the list is empty or that sequence is null. For example, a last sequence
                // of 3 gives 4. An existing image keeps its own sequence.
                if (ImageModel.Sequence == null)
                {
                    if (DocumentModel.Images.Count > 0)
                    {
                        var lastImageModel = DocumentModel.Images[
                            DocumentModel.Images.Count - 1];
                        if (lastImageModel.Sequence != null)
                        {
                            sequence = (int)lastImageModel.Sequence + 1;
                        }
                    }
                }
                else
                {
                    sequence = (int) ImageModel.Sequence;
                }

                // Bytes come from Data first, then from the path in DataFile, and finally from
                // FileName.
                byte[] fileBytes = null;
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

                // On retake, the old file name is kept so the old server and local copies can be
                // removed once the new upload succeeds.
                string oldFileName = ImageModel.Filename;

                string fileExt = "jpg";
                // The timestamp is formatted with the English culture, so the name is always 14
                // plain digits in the form refID_iFIN_timestamp_DocCode.jpg.
                string idPart = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                // New applications use the draft id. Existing ones use the current application's
                // SMFRefID, and this same value is sent as the draft id argument of the upload.
                string refID = _isNewApp
                    ? IFinModel.Instance.DraftId
                    : RegisterStatusDetailModel.Current.ApplicationCurrent.SMFRefID.GetValueOrDefault("");
                // The new name is applied to Filename only after the upload succeeds, so on
                // retake, the local delete below targets the old name.
                string newFileName = refID + "_iFIN_" + idPart + "_" + docCode + "." + fileExt.ToLower();
                
                var resultEntity = await TryUploadDocToDestination(
                    refID, sequence, fileBytes, docCode,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO,
                    newFileName);
                
                // An upload error is shown and Save returns false without touching the draft list
                // or local files.
                if (resultEntity.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, resultEntity);
                }
                else
                {
                    // On retake, the old server file is deleted after the new upload. A delete
                    // error is only shown, and the save still goes ahead.
                    if (_isRetake)
                    {
                        string fileName = oldFileName;
                        
                        // The server delete always passes IFinModel.Instance.DraftId, whatever
                        // _isNewApp is.
                        var deleteImgResultEntity =
                            await PrinoMex.Current.Connection
                                .IFinDeleteImageAtFileServer(IFinModel.Instance.DraftId,
                                    fileName);
                        Helper.PrintDebugJSON(
                            "", deleteImgResultEntity);

                        if (deleteImgResultEntity.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, deleteImgResultEntity);
                        }
                    }

                    // The new name is set before the list update, so an appended entry or the
                    // copied name already carries it.
                    ImageModel.Filename = newFileName;
                    // Only the first document in the shared draft list with the same doc code is
                    // updated, because the loop breaks after handling it.
                    foreach (var documentModel in IFinDraftModel.Current
                        .TakePhotoDocList.RequestDocumentList)
                    {
                        if (DocumentModel.RequireDocument.DocCode ==
                            documentModel.RequireDocument.DocCode)
                        {
                            // A new image is given its sequence and the ImageModel object itself
                            // is appended. An existing one gets its old local file deleted and the
                            // new name copied onto the entry with the same sequence.
                            if (ImageModel.Sequence == null)
                            {
                                ImageModel.Sequence = sequence;
                                documentModel.Images.Add(ImageModel);
                            }
                            else
                            {
                                try
                                {
                                    // A failed local delete is only logged and does not stop the
                                    // save.
                                    DependencyService.Get<IFileService>().DeleteFile(oldFileName);
                                }
                                catch (Exception exception)
                                {
                                    Helper.DebugError(this, exception);
                                }

                                foreach (var documentModelOfImages in documentModel.Images)
                                {
                                    if (documentModelOfImages.Sequence != null && ImageModel.Sequence == documentModelOfImages.Sequence)
                                    {
                                        documentModelOfImages.Filename = ImageModel.Filename;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }

                    // Starts as true so that existing applications skip the draft save and go
                    // straight to the local write.
                    bool isSaveDraftSuccess = true;

                    if (isSaveDraftSuccess && _isNewApp)
                    {
                        isSaveDraftSuccess = await IFinHelper.IFinSaveDraft(this, true,
                            IFinModel.Instance.DraftId, lastSavePoint,
                            IFinSaveDraftModel.Instance);
                    }

                    // The local copy is written only after a successful draft save. If the draft
                    // save fails, the in-memory list already holds the new name, but Save returns
                    // false.
                    if (isSaveDraftSuccess)
                    {
                        DependencyService.Get<IFileService>().
                            WriteFile(ImageModel.Filename, fileBytes);
                        isSuccess = true;
                    }
                    
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                return false;
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page can be left only through
        /// Retake or Save.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Uploads once. On X09 it keeps polling until the interval call reports "10" or the
        /// timeout set by DELAY_TIMEOUT_MIN passes, with 5 as the fallback given to
        /// Helper.ObjToInt.
        /// </summary>
        private async Task<ResultEntity> TryUploadDocToDestination(
            string draftIdX, int sequenceX, byte[] fileBytesX,
            string docCodeX, string cifNoX, string fileNameX
        )
        {
            string strIntervalTimeout = await IFinHelper.GetSysConfigValue(
                "DELAY_TIMEOUT_MIN", false);
            DateTime expireTime = DateTime.Now.AddMinutes(
                Helper.ObjToInt(strIntervalTimeout, 5));

            string draftId = draftIdX;
            int sequence = sequenceX;
            byte[] fileBytes = fileBytesX;
            // Uses the trimmed, upper-cased field rather than the docCodeX argument.
            string docCode = _docCode;
            string cifNo = cifNoX;
            string fileName = fileNameX;

            var resultEntity = await PrinoMex.Current.Connection
                .IFinSaveImageToFileServer(draftId,
                    sequence, fileBytes, docCode, cifNo, fileName);

            // An M0507 error is returned at once without any polling.
            if (resultEntity.IsError() && resultEntity.ErrorCode.ToUpper() == "M0507")
            {
                return resultEntity;
            }

            // Polls every 5 seconds, so a 5-minute timeout allows about 60 polls. A ResultValue of
            // "-1" triggers a fresh upload and the loop then keeps polling. Any other value except
            // "10" just waits for the next poll. Exceptions inside the loop are swallowed and
            // polling continues. After expiry, the result is replaced with an X09 network error.
            if (resultEntity.IsError() && resultEntity.ErrorCode == "X09")
            {
                while (true)
                {
                    try
                    {
                        if (DateTime.Now > expireTime)
                        {
                            resultEntity = new ResultEntity()
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)"
                            };
                            break;
                        }

                        await Task.Delay(1000 * 5);

                        resultEntity = await PrinoMex.Current.Connection
                            .IFinUploadDocumentToDestinationInterval();

                        if (resultEntity.ResultValue == "-1")
                        {
                            resultEntity = await PrinoMex.Current.Connection
                                .IFinSaveImageToFileServer(draftId,
                                    sequence, fileBytes, docCode, cifNo, fileName);
                        } 
                        else if (resultEntity.ResultValue == "10")
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            // After successful polling this is the interval call's result, not the upload's, and
            // the caller only checks IsError on it.
            return resultEntity;
        }
    }
}
